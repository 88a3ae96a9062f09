using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A hatch of parallel lines.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternLine : HatchPattern
    {
        [SmapiCppIncluded]
        public HatchPatternLine()
        {
            WithOffset = true;
            IncrementalStepCount = 1;
        }

        [SmapiCppIgnored]
        public override HatchingStyle Style
        {
            get { return HatchingStyle.Line; }
        }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "border_gap")]
        public float BorderGap { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "hatch_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchLineStyle LineStyle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "with_offset")]
        public bool WithOffset { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "border_gap_direction")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchLineBorderGapDirection BorderGapDirection { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "line_gap")]
        public float Spacing { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "line_angle")]
        public float Angle { get; set; }

        /// <summary>
        /// The base point travels in JSON as the array [x, y].
        /// </summary>
        [JsonProperty(PropertyName = "base")]
        private float[] BasePoint
        {
            get { return new[] { BaseX, BaseY }; }
            set
            {
                if (value != null && value.Length > 1)
                {
                    BaseX = value[0];
                    BaseY = value[1];
                }
            }
        }

        [SmapiCppIncluded]
        public float BaseX { get; set; }

        [SmapiCppIncluded]
        public float BaseY { get; set; }

        [SmapiCppIncluded]
        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "is_incremental_rotation_enabled")]
        public bool IsIncrementalRotationEnabled { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "incremental__start_angle")]
        public float IncrementalStartAngle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "incremental__step_angle")]
        public float IncrementalStepAngle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "incremental_step_count")]
        public int IncrementalStepCount { get; set; }

        /// <summary>
        /// Whether the outline is marked before the hatch lines (SMAPI's hatch operations set it).
        /// </summary>
        public bool OutlineFirst { get; set; }

        /// <summary>
        /// Whether the hatch lines are optimised (SMAPI's hatch operation sets it for the line
        /// patterns it makes).
        /// </summary>
        public bool OptimizerHatch { get; set; }
    }
}
