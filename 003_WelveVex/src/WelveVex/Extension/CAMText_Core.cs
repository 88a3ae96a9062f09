/*
 * Sequentially laid-out value type holding a second form of text parameters for unmanaged code:
 * character height and width, line and character spacing, alignment, two reserved floats, an
 * eight-float transformation block, the hatch style and marking order, and then the font and text
 * pointers. Its field order differs from CAMText_2, so the two structs are not interchangeable.
 * Only the two pointers can be read back.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Runtime.InteropServices;

namespace WelveVex.Extension
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct CAMText_Core
    {
        private float _CharacterHeight;
        private float _CharacterWidth;
        private float _LineSpacing;
        private float _CharacterSpacing;
        private TextAlignment _TextAlignment;
        /// <summary>
        /// The reserved floats have no setters and stay at their default value in the marshaled
        /// layout.
        /// </summary>
        private readonly float _Reserved1;
        private readonly float _Reserved2;
        /// <summary>
        /// ByValArray with SizeConst 8 places exactly eight floats inline in the native layout. No
        /// member here assigns this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        private readonly float[] _Transformation;
        private HatchLineStyleStruct _HatchLineStyle;
        private MarkingOrder _MarkingOrder;
        /// <summary>
        /// Here the pointers come last, after the embedded hatch style, unlike CAMText_2 where the
        /// text pointer comes first.
        /// </summary>
        private IntPtr _FontFace;
        private IntPtr _TextString;
        public IntPtr FontFace
        {
            get
            {
                return _FontFace;
            }
            set
            {
                _FontFace = value;
            }
        }
        public float CharacterHeight
        {
            set
            {
                _CharacterHeight = value;
            }
        }
        public float CharacterWidth
        {
            set
            {
                _CharacterWidth = value;
            }
        }
        public float LineSpacing
        {
            set
            {
                _LineSpacing = value;
            }
        }
        public float CharacterSpacing
        {
            set
            {
                _CharacterSpacing = value;
            }
        }
        public TextAlignment TextAlignment
        {
            set
            {
                _TextAlignment = value;
            }
        }
        public IntPtr TextString
        {
            get
            {
                return _TextString;
            }
            set
            {
                _TextString = value;
            }
        }
        public HatchLineStyleStruct HatchLineStyle
        {
            set
            {
                _HatchLineStyle = value;
            }
        }
        public MarkingOrder MarkingOrder
        {
            set
            {
                _MarkingOrder = value;
            }
        }
    }
}
