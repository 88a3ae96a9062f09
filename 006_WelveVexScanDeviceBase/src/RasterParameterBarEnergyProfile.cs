/*
 * Energy profile made of bar gray-level entries, each holding an intensity, an energy and an
 * overlap flag. It tags itself "Bar" and copies the entries of another bar profile into new
 * objects.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace WelveVex.ScanDevice.Base
{
    public class RasterParameterBarEnergyProfile : RasterParameterEnergyProfile
    {
        #region Property

        /// <summary>
        /// The JSON key is spelled bar_gray_lavels, and stored files are read and written under
        /// exactly that key.
        /// </summary>
        [JsonProperty(PropertyName = "bar_gray_lavels")]
        public Collection<BarGrayLevelValue> EnergyProfile { get; private set; }

        #endregion Property

        #region Constructor

        public RasterParameterBarEnergyProfile() : base()
        {
            EnergyProfileType = "Bar";
            EnergyProfile = new Collection<BarGrayLevelValue>();
        }

        #endregion Constructor

        #region Method

        protected override void CopyEnergyProfile(RasterParameterEnergyProfile source)
        {
            // source must be a bar profile, otherwise this cast throws InvalidCastException.
            RasterParameterBarEnergyProfile barEnergyProfile = (RasterParameterBarEnergyProfile)source;
            foreach (var value in barEnergyProfile.EnergyProfile)
            {
                BarGrayLevelValue barGrayLevelValue = new BarGrayLevelValue()
                {
                    IntensityValue = value.IntensityValue,
                    EnergyValue = value.EnergyValue,
                    OverlapEnabled = value.OverlapEnabled
                };
                // New entries are appended, so any entries already in this list are kept.
                this.EnergyProfile.Add(barGrayLevelValue);
            }
        }
        #endregion Method
    }
}
