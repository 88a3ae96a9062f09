using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A hatch of offset rings filling the shape.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternOffset : HatchPattern
    {
        [SmapiCppIncluded]
        public HatchPatternOffset()
        {
        }

        [SmapiCppIgnored]
        public override HatchingStyle Style
        {
            get { return HatchingStyle.OffsetFill; }
        }

        [SmapiCppIncluded]
        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "offset_gap")]
        public float OffsetGap { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchOffsetStyle OffsetStyle { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "enable_random_startings")]
        public bool EnableRandomStartings { get; set; }
    }
}
