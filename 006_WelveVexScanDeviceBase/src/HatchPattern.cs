using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Base class of the hatch patterns of a hatch profile. Only members marked JsonProperty are
    /// read from or written to the profile file; the units are set from the profile.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class HatchPattern
    {
        protected HatchPattern()
        {
            IndividualHatchLineRepeatCount = 1;
            DistanceUnit = DistanceUnit.Millimeters;
            AngleUnit = AngleUnit.Radians;
        }

        /// <summary>
        /// Gets the hatching style of the pattern.
        /// </summary>
        [SmapiCppIgnored]
        public abstract HatchingStyle Style { get; }

        [SmapiCppIncluded]
        public int ReferenceId { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "is_apply_smoothing")]
        public bool ApplySmoothing { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "individual_hatch_line_repeat_count")]
        public int IndividualHatchLineRepeatCount { get; set; }

        [SmapiCppIncluded]
        public bool IsShapeLevelHatch { get; set; }

        /// <summary>
        /// Gets or sets the name of the laser profile that the pattern is marked with.
        /// </summary>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "laser_profile_name")]
        public string LaserProfileName { get; set; }

        /// <summary>
        /// Gets or sets the laser parameters read from the laser profile.
        /// </summary>
        [SmapiCppIncluded]
        public LaserParameters LaserParameters { get; set; }

        /// <summary>
        /// Gets or sets the unit of the lengths of the pattern.
        /// </summary>
        [SmapiCppIgnored]
        public DistanceUnit DistanceUnit { get; set; }

        /// <summary>
        /// Gets or sets the unit of the angles of the pattern.
        /// </summary>
        [SmapiCppIgnored]
        public AngleUnit AngleUnit { get; set; }

        /// <summary>
        /// Returns a copy of the pattern with its own laser parameters.
        /// </summary>
        [SmapiCppIgnored]
        public HatchPattern Clone()
        {
            HatchPattern clone = (HatchPattern)MemberwiseClone();
            clone.LaserParameters = LaserParameters?.Clone();
            return clone;
        }
    }
}
