using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Only members marked JsonProperty are serialized.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class BarGrayLevelValue
    {
        /// <summary>
        /// Gets/sets the intensity value
        /// </summary>
        [JsonProperty(PropertyName = "intensity")]
        public int IntensityValue { get; set; }

        /// <summary>
        /// Gets/sets the energy value
        /// </summary>
        [JsonProperty(PropertyName = "energy")]
        public float EnergyValue { get; set; }

        /// <summary>
        /// Gets/sets whether overlap is enabled
        /// </summary>
        [JsonProperty(PropertyName = "overlap")]
        public bool OverlapEnabled { get; set; }
    }
}
