/*
 * Abstract base for energy profiles that holds a type tag, a description and the non-marking gray
 * levels. Copy takes these shared fields and then lets the subclass copy its own list.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace WelveVex.ScanDevice.Base
{
    public abstract class RasterParameterEnergyProfile
    {
        #region Private Member
        private string energyProfileType;
        #endregion Private Member

        #region Property

        [JsonProperty(PropertyName = "type", Order = 1)]
        public string EnergyProfileType
        {
            get { return energyProfileType; }
            // Only subclasses set the tag, and it starts as "None".
            protected set { energyProfileType = value; }
        }

        [JsonProperty(PropertyName = "description", Order = 2)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "non_marking_gray_levels", Order = 3)]
        public string NonMarkingGrayLevels { get; set; }

        #endregion Property

        #region Constructor

        public RasterParameterEnergyProfile()
        {
            energyProfileType = "None";
            Description = string.Empty;
            NonMarkingGrayLevels = string.Empty;
        }

        #endregion Constructor
        #region Method

        /// <summary>
        /// The type tag is not copied, so this object keeps its own tag. The caller must therefore
        /// pick a target of the same subclass as source.
        /// </summary>
        public void Copy(RasterParameterEnergyProfile source)
        {
            this.Description = source.Description;
            this.NonMarkingGrayLevels = source.NonMarkingGrayLevels;
            this.CopyEnergyProfile(source);
        }

        protected abstract void CopyEnergyProfile(RasterParameterEnergyProfile source);

        #endregion  Method
    }
}
