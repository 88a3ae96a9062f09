/*
 * Declares the managed bindings to a native TrueType text library. Each extern method forwards one
 * call to a named export of that DLL, and three factory methods build a ready-to-use text handle.
 * CreateTextHandle returns an opaque IntPtr, and every other native method takes that handle as
 * its first argument. The factories follow one sequence: create the handle, initialise it with the
 * static IntegerScale value, then set the arc conversion style to ArcsAsLines. IntegerScale is the
 * only managed state, a single static value shared by every caller in the process.
 */
using System;
using System.Runtime.InteropServices;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// The class is marked non-CLS-compliant because SetNurbPathPolyline exposes a float* parameter
    /// in a public signature, and the CLS does not allow pointer types. That method also means the
    /// assembly must be compiled with unsafe code enabled.
    /// </summary>
    [CLSCompliant(false)]
    public static class TextNativeMethods
    {
        /// <summary>
        /// DllImport needs a compile-time constant, which is why this is a const. The runtime loads
        /// the library on the first call to an extern method, not when the class is first used, so
        /// a missing DLL shows up as a DllNotFoundException at that first call.
        /// </summary>
        public const string TtfDllName = @"Ixtador.Ttf.DLL";

        /// <summary>
        /// The returned IntPtr is not wrapped in a SafeHandle, so nothing on the managed side
        /// releases it automatically. Its value means nothing to managed code; it is only passed
        /// back into the other exports.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "CreateTextHandle")]
        public static extern IntPtr CreateTextHandle();

        /// <summary>
        /// Third initialisation variant, called within this class only by
        /// CreateAndInitializeTTFForWinMarkConversionHandle. Like InitializeTtf, it receives the
        /// scale as a plain float value.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InitializeTTFForWinMarkConversion")]
        public static extern void InitializeTTFForWinMarkConversion(IntPtr handle, float integerScale);
        
        /// <summary>
        /// Default scale passed to all three native initialisers. Because it is passed by value,
        /// changing it later does not reach handles that are already initialised; only factory
        /// calls made afterwards see the new value.
        /// </summary>
        private static float integerScale = 10000;
        public static float IntegerScale  
        {
            get { return integerScale; }
            // Assigning the current value leaves the field as it is. Any other value, including
            // zero or a negative number, is stored as given, and it is visible to every thread
            // that calls a factory afterwards.
            set
            {
                if (integerScale != value)
                {
                    integerScale = value;
                }
            }
        }

        /// <summary>
        /// Creates a handle, runs InitializeTtf with the current IntegerScale, and then sets
        /// ArcsAsLines. Because the conversion mode is set after initialisation, it is the last
        /// setting applied to the new handle before it is returned.
        /// </summary>
        public static IntPtr CreateAndInitializeTextHandle()
        {
            IntPtr textHandle = CreateTextHandle();

            InitializeTtf(textHandle, IntegerScale);

            int errorCode = SetFntConversionMode(textHandle, FontArcConversionStyle.ArcsAsLines);

            return textHandle;
        }

        /// <summary>
        /// Follows the same sequence as CreateAndInitializeTextHandle, except that the middle step
        /// calls InitializeTTFWithOutputMode. The three factories differ only in that step, so a
        /// change to the shared steps has to be repeated in each of them.
        /// </summary>
        public static IntPtr CreateAndInitializeTextHandleWithOutputMode()
        {
            IntPtr textHandle = CreateTextHandle();

            InitializeTTFWithOutputMode(textHandle, IntegerScale);

            int errorCode = SetFntConversionMode(textHandle, FontArcConversionStyle.ArcsAsLines);

            return textHandle;
        }

        /// <summary>
        /// Follows the same sequence again, with InitializeTTFForWinMarkConversion as the
        /// initialisation step.
        /// </summary>
        public static IntPtr CreateAndInitializeTTFForWinMarkConversionHandle()
        {
            IntPtr textHandle = CreateTextHandle();

            InitializeTTFForWinMarkConversion(textHandle, IntegerScale);

            int errorCode = SetFntConversionMode(textHandle, FontArcConversionStyle.ArcsAsLines);

            return textHandle;
        }

        /// <summary>
        /// Takes the same handle form that CreateTextHandle returns. Managed code does not clear
        /// the caller's variable, so it still holds the old pointer value after this call.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReleaseTextHandle")]
        public static extern void ReleaseTextHandle(IntPtr textHandle);

        /// <summary>
        /// EntryPoint maps this name to the export InitializeTTF. The loader looks up the string,
        /// not the method name, so renaming the managed method is harmless but the string must
        /// match the export exactly. The same applies to AppendCharacters (AppendCharactersEx),
        /// GetOutLines (GetOutLinesEx), SetModeNoScript (SetModeNoscript), SetFntConversionMode,
        /// ClearTtfHatchPatterns and DeleteTtfData.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InitializeTTF")]
        public static extern void InitializeTtf(IntPtr textHandle, float integerScale);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InitializeTTFWithOutputMode")]
        public static extern void InitializeTTFWithOutputMode(IntPtr handle, float integerScale);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetDefaults")]
        public static extern int SetDefaults(IntPtr textHandle);

        /// <summary>
        /// CharSet.Unicode marshals faceName as a null-terminated UTF-16 string. The same
        /// marshalling applies to every string parameter in this class.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetFontFace")]
        public static extern int SetFontFace(IntPtr textHandle, string faceName);

        /// <summary>
        /// The enum value crosses the boundary as its underlying integer, so the managed member
        /// values must match what the export expects.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetFontStyle")]
        public static extern int SetFontStyle(IntPtr textHandle, TtfFontStyle style);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextHeight")]
        public static extern int SetTextHeight(IntPtr textHandle, float height);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetHorizontalCharGap")]
        public static extern int SetHorizontalCharGap(IntPtr textHandle, float gap);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetVerticalCharGap")]
        public static extern int SetVerticalCharGap(IntPtr textHandle, float gap);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetCharacterAngle")]
        public static extern int SetCharacterAngle(IntPtr textHandle, float angle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetObliqueAngle")]
        public static extern int SetObliqueAngle(IntPtr textHandle, float angle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetCharacterScale")]
        public static extern int SetCharacterScale(IntPtr textHandle, float scaleX, float scaleY);

        /// <summary>
        /// MarshalAs(UnmanagedType.Bool) sends the flag as a 4-byte Win32 BOOL (zero or non-zero)
        /// rather than a single byte. Every bool parameter in this class uses the same marshalling.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetAutoKern")]
        public static extern int SetAutoKern(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool autoKern);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPropsSubscript")]
        public static extern int SetPropsSubscript(IntPtr textHandle, float percentageSize, float percentageLowered);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPropsSuperscript")]
        public static extern int SetPropsSuperscript(IntPtr textHandle, float percentageSize, float percentageRaised);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeHorizontal")]
        public static extern int SetModeHorizontal(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeVertical")]
        public static extern int SetModeVertical(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeCharacterForward")]
        public static extern int SetModeCharacterForward(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeCharacterBackward")]
        public static extern int SetModeCharacterBackward(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeCharacterUpside")]
        public static extern int SetModeCharacterUpside(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeCharacterUpsideDown")]
        public static extern int SetModeCharacterUpsideDown(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeSubscript")]
        public static extern int SetModeSubscript(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeSuperscript")]
        public static extern int SetModeSuperscript(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeNoscript")]
        public static extern int SetModeNoScript(IntPtr textHandle);
        
        /// <summary>
        /// The clockwise and counter-clockwise circle setters share one parameter layout and differ
        /// only in the export they call. Both expect the argument order radius, centerX, centerY,
        /// start angle.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetNurbPathCircleCCW")]
        public static extern int SetNurbPathCircleCCW(IntPtr textHandle, float radius, float centerX, float centerY, float startAngleCCW);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetNurbPathCircleCW")]
        public static extern int SetNurbPathCircleCW(IntPtr textHandle, float radius, float centerX, float centerY, float startAngleCW);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModePathText")]
        public static extern int SetModePathText(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetPathLengthOfCharacters")]
        public static extern float GetPathLengthOfCharacters(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "IncludeBorder")]
        public static extern int IncludeBorder(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool includeBorder);

        /// <summary>
        /// The pattern is passed as a raw pointer, so managed code does not marshal or copy its
        /// contents. The caller must supply memory in whatever form the export reads.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AddTTFHatchPattern")]
        public static extern int AddTTFHatchPattern(IntPtr textHandle, IntPtr pattern);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AppendCharactersEx")]
        public static extern int AppendCharacters(IntPtr textHandle, string text);

        /// <summary>
        /// The buffer is passed by reference, so the native side writes a pointer into the caller's
        /// IntPtr. boundingBox is a blittable float array that is pinned for the call, which means
        /// values the export writes land directly in the caller's array. Only the array's address
        /// is passed, so the caller must allocate it at the length the export expects.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetOutLinesEx")]
        public static extern int GetOutLines(IntPtr textHandle, int charPosition, TtfReturnType returnTypeData, ref IntPtr buffer, float[] boundingBox);

        /// <summary>
        /// Only the address of the int array is passed, so the caller must size it before the call,
        /// just as with the bounding box arrays.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetIndexArray")]
        public static extern int GetIndexArray(IntPtr handle, int[] indexArray);

        /// <summary>
        /// pBuf receives a pointer written by the export. DeleteCaretData takes an IntPtr of the
        /// same form after the handle.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCaretPositionData")]
        public static extern int GetCaretPositionData(IntPtr textHandle, ref IntPtr pBuf);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMaximumAscent")]
        public static extern float GetMaximumAscent(IntPtr textHandle);

        /// <summary>
        /// The spelling Decent is part of the export name and must stay as it is for the lookup to
        /// succeed.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMaximumDecent")]
        public static extern float GetMaximumDecent(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMaximumLineGap")]
        public static extern float GetMaximumLineGap(IntPtr textHandle);

        /// <summary>
        /// The export returns nothing and reports only through the caller-allocated float array,
        /// which is pinned so the native writes stay visible after the call.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetTotalBoundingBox")]
        public static extern void GetTotalBoundingBox(IntPtr textHandle, float[] floatBoundingBox);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCustomFontRange")]
        public static extern int GetCustomFontRange(IntPtr textHandle, ref IntPtr characterRange);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "FinishText")]
        public static extern int FinishText(IntPtr textHandle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ClearTTFHatchPatterns")]
        public static extern int ClearTtfHatchPatterns(IntPtr textHandle);

        /// <summary>
        /// Takes the handle plus an IntPtr of the same form that GetOutLines and
        /// GetMultilineOutLines write through their ref buffer parameter.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeleteTTFData")]
        public static extern void DeleteTtfData(IntPtr textHandle, IntPtr ttfDataArray);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeleteCaretData")]
        public static extern void DeleteCaretData(IntPtr textHandle, IntPtr ttfDataArray);

        /// <summary>
        /// This method and the later overload bind the same export with different managed parameter
        /// lists. C# chooses between them by argument types: two ref IntPtr here, versus ref
        /// IntPtr, ref int and ref float in the other.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMultilineCaretPositionData")]
        public static extern int GetMultilineCaretPositionData(IntPtr textHandle, ref IntPtr caretPositions, ref IntPtr textLineEnd);

        /// <summary>
        /// fontFaceName is marshalled as UTF-16, style is passed as a plain int rather than
        /// TtfFontStyle, and fontInfo is passed by reference so the export can fill in its fields.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetFontInformation")]
        public static extern void GetFontInformation(IntPtr textHandle, string fontFaceName, int style, ref FontInformation fontInfo);

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, so their order and types must
        /// mirror the native structure. The struct holds one float and eight ints, all 4 bytes
        /// wide, giving 9 × 4 = 36 bytes with no padding between fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FontInformation
        {
            public float ratioAverage;
            public int ascent;
            public int decent;
            public int lineGap;
            public int emHeight;
            public int fontBoxTop;
            public int fontBoxBottom;
            public int topHeight;
            public int strikeoutPosition;
        }

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextBoxWidth")]
        public static extern int SetTextBoxWidth(IntPtr textHandle, float wordWrapWidth);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextBoxHeight")]
        public static extern int SetTextBoxHeight(IntPtr textHandle, float wordWrapWidth);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetModeWordWrap")]
        public static extern int SetModeWordWrap(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool wordWrapEnabled);

        /// <summary>
        /// Only a pointer to the first element crosses the boundary, so indentPositionLength
        /// carries the count. Passing indentPositions.Length keeps the two consistent; for example,
        /// a three-element array goes with 3.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetIndentPositions")]
        public static extern int SetIndentPositions(IntPtr textHandle, float[] indentPositions, int indentPositionLength);

        /// <summary>
        /// The simple text's settings (TtfFonts): the text's origin, its mirroring and its
        /// characters' orientation.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextOrigin")]
        public static extern int SetTextOrigin(IntPtr textHandle, float[] origin, int originIndex);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextMirror")]
        public static extern int SetTextMirror(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool mirror);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetOrientationAngle")]
        public static extern int SetOrientationAngle(IntPtr textHandle, float angle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextHorizontalAlign")]
        public static extern int SetTextHorizontalAlign(IntPtr textHandle, TextHorizontalAlign alignStyle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTextVerticalAlign")]
        public static extern int SetTextVerticalAlign(IntPtr textHandle, TextVerticalAlign alignStyle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetLineSpacing")]
        public static extern int SetLineSpacing(IntPtr textHandle, float lineSpace);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetLineSpacingStyle")]
        public static extern int SetLineSpacingStyle(IntPtr textHandle, TextLineSpaceStyle lineSpaceStyle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetTextLineCount")]
        public static extern int GetTextLineCount(IntPtr textHandle);

        /// <summary>
        /// Second binding of GetMultilineCaretPositionData. cursorCount and topY are passed by
        /// reference, so values the export writes to them come back to the caller.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMultilineCaretPositionData")]
        public static extern int GetMultilineCaretPositionData(IntPtr textHandle, ref IntPtr caretPositions, ref int cursorCount, ref float topY);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetCharacterLineGapInfo")]
        public static extern int GetCharacterLineGapInfo(IntPtr textHandle, ref CharacterLineGapInfo characterLineGaps);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetMultilineOutLines")]
        public static extern int GetMultilineOutLines(IntPtr textHandle, int charPosition, TtfReturnType returnTypeData, ref IntPtr ptrBuffer, float[] boundingBox);

        /// <summary>
        /// All three factories call this with ArcsAsLines. Calling it again on a handle they
        /// returned replaces that setting.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetFNTConversionMode")]
        public static extern int SetFntConversionMode(IntPtr textHandle, FontArcConversionStyle arcConversionStyle);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPathTextAlign")]
        public static extern int SetPathTextAlign(IntPtr textHandle, Util.PathTextAlign pathTextAlign);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPathTextFlip")]
        public static extern int SetPathTextFlip(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool pathTextFlip);

        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetDeformPathCharacters")]
        public static extern int SetDeformPathCharacters(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)]bool deform);

        /// <summary>
        /// Unlike the other setters, this one takes a double, so the managed type must keep the
        /// same width as the native parameter.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPathTextSpacing")]
        public static extern int SetPathTextSpacing(IntPtr textHandle, double pathTextSpacing);

        /// <summary>
        /// The pointer is passed as is, and nothing is copied or pinned for the caller. The data
        /// must come from a fixed block or from unmanaged memory and must stay valid for the whole
        /// call, while length and startOffset are passed as plain values.
        /// </summary>
        [DllImport(TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetNurbPathPolyline")]
        public unsafe static extern int SetNurbPathPolyline(IntPtr textHandle, float* pointList, int length, float startOffset);
    }
}
