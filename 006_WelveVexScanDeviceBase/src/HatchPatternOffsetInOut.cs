using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A hatch of a number of offset rings inside and outside the shape.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternOffsetInOut : HatchPattern
    {
        [SmapiCppIncluded]
        public HatchPatternOffsetInOut()
        {
        }

        [SmapiCppIgnored]
        public override HatchingStyle Style
        {
            get { return HatchingStyle.OffsetInOut; }
        }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "inside_offset_gap")]
        public float InsideOffsetGap { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "inside_offset_count")]
        public int InsideOffsetCount { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "outside_offset_gap")]
        public float OutsideOffsetGap { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "outside_offset_count")]
        public int OutsideOffsetCount { get; set; }

        [SmapiCppIncluded]
        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }
    }
}
