/*
 * Sequentially laid-out value type that collects the parameters of one text item so it can be
 * marshaled to unmanaged code: a text pointer, the placement on the surface, a font pointer, the
 * character height, anchor origins within the text, the angle, the position corrections, the hatch
 * style and the marking order. The declaration order of the fields fixes the native layout, so
 * reordering them changes what the receiving side reads.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Runtime.InteropServices;

namespace WelveVex.Extension
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CAMText_2
    {
        /// <summary>
        /// Both IntPtr fields hold addresses of unmanaged memory; nothing in this struct allocates
        /// or releases them.
        /// </summary>
        private IntPtr _TextString;
        private float _XOriginOnSurface;
        private float _YOriginOnSurface;
        private IntPtr _FontFace;
        private float _CharacterHeight;
        private TextHorizontalOrigin _XOriginInText;
        private TextVerticalOrigin _YOriginInText;
        private float _Angle;
        private float _XPositionCorrection;
        private float _YPositionCorrection;
        /// <summary>
        /// The nested struct is stored inline, so its three fields take up this position in the
        /// layout.
        /// </summary>
        private HatchLineStyleStruct _HatchLineStyle;
        private MarkingOrder _MarkingOrder;
        /// <summary>
        /// Only the two pointer properties have getters, so the pointers can be read back after
        /// filling the struct; every other value is write-only.
        /// </summary>
        public IntPtr TextString { get { return _TextString; } set { _TextString = value; } }
        public float XOriginOnSurface { set { _XOriginOnSurface = value; } }
        public float YOriginOnSurface { set { _YOriginOnSurface = value; } }
        public IntPtr FontFace { get { return _FontFace; } set { _FontFace = value; } }
        public float CharacterHeight { set { _CharacterHeight = value; } }
        public TextHorizontalOrigin XOriginInText { set { _XOriginInText = value; } }
        public TextVerticalOrigin YOriginInText { set { _YOriginInText = value; } }
        public float Angle { set { _Angle = value; } }
        public float XPositionCorrection { set { _XPositionCorrection = value; } }
        public float YPositionCorrection { set { _YPositionCorrection = value; } }
        public HatchLineStyleStruct HatchLineStyle { set { _HatchLineStyle = value; } }
        public MarkingOrder MarkingOrder { set { _MarkingOrder = value; } }
    }
}
