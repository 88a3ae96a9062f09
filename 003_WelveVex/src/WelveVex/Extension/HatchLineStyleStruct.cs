/*
 * Sequential, write-only value type holding a hatch line style selector, its width and a
 * user-defined style value. It is embedded inline in both CAMText structs.
 */
using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.Extension
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct HatchLineStyleStruct
    {
        private HatchLineStyle _LineStyle;
        private float _LineStyleWidth;
        private float _UserDefinedLineStyle;
        /// <summary>
        /// The properties are declared in a different order from the fields, but the layout follows
        /// the fields, so the style comes first.
        /// </summary>
        public float LineStyleWidth { set { _LineStyleWidth = value; } }
        public float UserDefinedLineStyle { set { _UserDefinedLineStyle = value; } }
        public HatchLineStyle LineStyle { set { _LineStyle = value; } }
    }
}
