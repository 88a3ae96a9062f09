using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// A line hatch for rectangles, with offsets at the start and the end of the lines.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchPatternRectLine : HatchPatternLine
    {
        [SmapiCppIncluded]
        public HatchPatternRectLine()
        {
        }

        [SmapiCppIgnored]
        public override HatchingStyle Style
        {
            get { return HatchingStyle.Rectangular; }
        }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "start_offset")]
        public float StartOffset { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "end_offset")]
        public float EndOffset { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "line_reduction")]
        public float LineReduction { get; set; }

        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "equalize_distance")]
        public bool EqualizeDistance { get; set; }
    }
}
