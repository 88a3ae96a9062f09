using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A hatch of one helix running between the outline and the centre of the shape.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternHelix : HatchPattern
    {
        [SmapiCppIncluded]
        public HatchPatternHelix()
        {
        }

        [SmapiCppIgnored]
        public override HatchingStyle Style
        {
            get { return HatchingStyle.Helix; }
        }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "helix_gap")]
        public float HelixGap { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HelixStyle HelixStyle { get; set; }

        [SmapiCppIncluded]
        public HatchOffsetAlgorithm OffsetAlgorithm { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "corner_style")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HatchCornerStyle CornerStyle { get; set; }
    }
}
