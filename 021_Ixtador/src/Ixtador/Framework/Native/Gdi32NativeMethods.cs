using System;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// P/Invoke declarations of the Windows GDI functions the font measuring code calls
    /// (gdi32.dll, wide-character entry points).
    /// </summary>
    [CLSCompliant(false)]
    public static class Gdi32NativeMethods
    {
        private const string Gdi32 = "gdi32.dll";

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateDC(string driver, string device, string output, IntPtr initData);

        [DllImport(Gdi32)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport(Gdi32)]
        public static extern uint DeleteDC(IntPtr hdc);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFontIndirect(ref LogFont logFont);

        [DllImport(Gdi32)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr gdiObject);

        [DllImport(Gdi32)]
        public static extern uint DeleteObject(IntPtr gdiObject);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern int GetTextMetrics(IntPtr hdc, ref TextMetric textMetric);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern uint GetGlyphOutline(IntPtr hdc, uint character, GlyphOutlineFormat format, out GlyphMetrics glyphMetrics, uint bufferSize, IntPtr buffer, ref Mat2 matrix);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern int GetKerningPairs(IntPtr hdc, int numberOfPairs, [Out] KerningPair[] kerningPairs);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern uint GetOutlineTextMetrics(IntPtr hdc, uint size, ref OutlineTextMetric outlineTextMetric);

        [DllImport(Gdi32)]
        public static extern uint GetFontUnicodeRanges(IntPtr hdc, IntPtr glyphSet);

        [DllImport(Gdi32, CharSet = CharSet.Unicode)]
        public static extern int EnumFontFamiliesEx(IntPtr hdc, IntPtr logFont, EnumFontExDelegate enumFontFamExProc, IntPtr lParam, uint flags);
    }

    /// <summary>
    /// EnumFontFamExProc: called once per font; a nonzero return goes on with the enumeration.
    /// </summary>
    public delegate int EnumFontExDelegate(ref EnumLogFontEx logFont, ref NewTextMetricEx textMetric, int fontType, int lParam);

    /// <summary>
    /// FW_ weights of LOGFONT.
    /// </summary>
    public enum FontWeight
    {
        FW_NORMAL = 400,
        FW_BOLD = 700,
        FW_ULTRABOLD = 800
    }

    /// <summary>
    /// Character sets of LOGFONT.
    /// </summary>
    public enum FontCharSet : byte
    {
        DEFAULT_CHARSET = 1
    }

    /// <summary>
    /// Output quality of LOGFONT.
    /// </summary>
    public enum FontQuality : byte
    {
        DRAFT_QUALITY = 1,
        DEFAULT_QUALITY = 0
    }

    /// <summary>
    /// Pitch and family bits of LOGFONT.
    /// </summary>
    [Flags]
    public enum FontPitchAndFamily : byte
    {
        VARIABLE_PITCH = 2,
        FF_SWISS = 0x20,
        DEFAULT_PITCH = 0,
        FF_DONTCARE = 0
    }

    /// <summary>
    /// Output precision of LOGFONT.
    /// </summary>
    public enum FontOutPrecision : byte
    {
        OUT_STROKE_PRECIS = 3,
        OUT_DEFAULT_PRECIS = 0
    }

    /// <summary>
    /// Clipping precision of LOGFONT.
    /// </summary>
    public enum FontClipPrecision : byte
    {
        CLIP_STROKE_PRECIS = 2,
        CLIP_DEFAULT_PRECIS = 0
    }

    /// <summary>
    /// What GetGlyphOutline returns: GGO_NATIVE is the outline as TrueType polygons and curves.
    /// </summary>
    public enum GlyphOutlineFormat : uint
    {
        GGO_NATIVE = 2
    }

    /// <summary>
    /// LOGFONTW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LogFont
    {
        public int Height;
        public int Width;
        public int Escapement;
        public int Orientation;
        public FontWeight Weight;
        [MarshalAs(UnmanagedType.U1)]
        public bool Italic;
        public byte Underline;
        public byte StrikeOut;
        public byte CharacterSet;
        public FontOutPrecision OutPrecision;
        public FontClipPrecision ClipPrecision;
        public FontQuality Quality;
        public FontPitchAndFamily PitchAndFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FaceName;
    }

    /// <summary>
    /// TEXTMETRICW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TextMetric
    {
        public int TMHeight;
        public int TMAscent;
        public int TMDescent;
        public int TMInternalLeading;
        public int TMExternalLeading;
        public int TMAveCharWidth;
        public int TMMaxCharWidth;
        public int TMWeight;
        public int TMOverhang;
        public int TMDigitizedAspectX;
        public int TMDigitizedAspectY;
        public char TMFirstChar;
        public char TMLastChar;
        public char TMDefaultChar;
        public char TMBreakChar;
        public byte TMItalic;
        public byte TMUnderlined;
        public byte TMStruckOut;
        public byte TMPitchAndFamily;
        public byte TMCharSet;
    }

    /// <summary>
    /// ENUMLOGFONTEXW: the font EnumFontFamiliesEx enumerates, with its full name, style and script.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct EnumLogFontEx
    {
        public LogFont LogFont;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string FullName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Style;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Script;
    }

    /// <summary>
    /// NEWTEXTMETRICEXW: the metrics EnumFontFamiliesEx passes with each font, and its
    /// FONTSIGNATURE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NewTextMetricEx
    {
        public TextMetric TextMetric;
        public uint Flags;
        public uint SizeEM;
        public uint CellHeight;
        public uint AverageWidth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] UnicodeSubsetBitfield;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] CodePageBitfield;
    }

    /// <summary>
    /// FIXED: a 16.16 fixed point number, the fraction first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Fixed
    {
        public ushort Fract;
        public short FixedValue;
    }

    /// <summary>
    /// A point of two FIXED values (POINTFX); it also reads a POINT, whose coordinates then come as
    /// Fract.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FixedPoint
    {
        public Fixed X;
        public Fixed Y;
    }

    /// <summary>
    /// MAT2: the transformation GetGlyphOutline applies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Mat2
    {
        private Fixed eM11;
        private Fixed eM12;
        private Fixed eM21;
        private Fixed eM22;

        public void SetEM11(Fixed value) { eM11 = value; }
        public void SetEM12(Fixed value) { eM12 = value; }
        public void SetEM21(Fixed value) { eM21 = value; }
        public void SetEM22(Fixed value) { eM22 = value; }
    }

    /// <summary>
    /// GLYPHMETRICS.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GlyphMetrics
    {
        public uint BlackBoxX;
        public uint BlackBoxY;
        public FixedPoint GMGlyphOriginPoint;
        public short CellIncX;
        public short CellIncY;
    }

    /// <summary>
    /// KERNINGPAIR.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KerningPair
    {
        public ushort First;
        public ushort Second;
        public int KernAmount;
    }

    /// <summary>
    /// TTPOLYGONHEADER: the start of one closed contour in a GGO_NATIVE buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TTPolygonHeader
    {
        public uint Size;
        public uint Type;
        public FixedPoint Start;
    }

    /// <summary>
    /// OUTLINETEXTMETRICW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OutlineTextMetric
    {
        public uint OtmSize;
        public TextMetric OtmTextMetrics;
        public byte OtmFiller;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] OtmPanoseNumber;
        public uint OtmfsSelection;
        public uint OtmfsType;
        public int OtmsCharSlopeRise;
        public int OtmsCharSlopeRun;
        public int OtmItalicAngle;
        public uint OtmEMSquare;
        public int OtmAscent;
        public int OtmDescent;
        public uint OtmLineGap;
        public uint OtmsCapEmHeight;
        public uint OtmsXHeight;
        public int OtmFontBoxLeft;
        public int OtmFontBoxTop;
        public int OtmFontBoxRight;
        public int OtmFontBoxBottom;
        public int OtmMacAscent;
        public int OtmMacDescent;
        public uint OtmMacLineGap;
        public uint OtmusMinimumPPEM;
        public int OtmSubscriptSizeX;
        public int OtmSubscriptSizeY;
        public int OtmSubscriptOffsetX;
        public int OtmSubscriptOffsetY;
        public int OtmSuperscriptSizeX;
        public int OtmSuperscriptSizeY;
        public int OtmSuperscriptOffsetX;
        public int OtmSuperscriptOffsetY;
        public uint OtmsStrikeoutSize;
        public int OtmsStrikeoutPosition;
        public int OtmsUnderscoreSize;
        public int OtmsUnderscorePosition;
        public IntPtr OtmpFamilyName;
        public IntPtr OtmpFaceName;
        public IntPtr OtmpStyleName;
        public IntPtr OtmpFullName;
    }
}
