using System;
using System.Runtime.InteropServices;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
  /// <summary>
  /// The native half of TextUtil: the text engine's entry points it calls, in the TrueType engine
  /// its siblings bind (TextNativeMethods.TtfDllName).
  /// </summary>
  public sealed partial class TextUtil
  {
    /// <summary>
    /// Record codes of the engine's text data: records are typed by the shape they draw
    /// (IxtadorShapeType), so a pen lift, which draws nothing, is None, and an arc record is
    /// EllipticalArc.
    /// </summary>
    private const int LIFT = (int)IxtadorShapeType.None;
    private const int ARC = (int)IxtadorShapeType.EllipticalArc;

    /// <summary>
    /// 0.0123f / MMF is the size of one engine unit in drawing units: the engine writes
    /// 10000 integer units per drawing unit (TextNativeMethods' default IntegerScale).
    /// </summary>
    private const float MMF = 123f;

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCreateTextObject")]
    private static extern IntPtr PROCreateTextObject();

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCreateTextObjectEx")]
    private static extern IntPtr PROCreateTextObjectEx();

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCreateTextObjectV40")]
    private static extern IntPtr PROCreateTextObjectV40();

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PRODeleteTextObject")]
    private static extern void PRODeleteTextObject(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROGetTextStrokeData")]
    private static extern int PROGetTextStrokeData(IntPtr textHandle, int characterIndex, TtfReturnType returnType, out IntPtr data, float[] bounding);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROFreeMemory")]
    private static extern void PROFreeMemory(IntPtr textHandle, IntPtr data);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROGetIndexArrayData")]
    private static extern int PROGetIndexArrayData(IntPtr textHandle, int[] indexArrayData);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROGetCaretPositionData")]
    private static extern int PROGetCaretPositionData(IntPtr textHandle, out IntPtr caretPositions, ref int arrayLength, ref float topY);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearMemory")]
    private static extern void PROClearMemory(IntPtr textHandle, IntPtr data);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROGetCharacterLineGapsSize")]
    private static extern int PROGetCharacterLineGapsSize(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROGetCharacterLineGaps")]
    private static extern int PROGetCharacterLineGaps(IntPtr textHandle, out CharacterLineGapInfo firstInfo);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROAddHatchIndex")]
    private static extern int PROAddHatchIndex(IntPtr textHandle, IntPtr pattern);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearHatchPatterns")]
    private static extern int PROClearHatchPatterns(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearCharacters")]
    private static extern int PROClearCharacters(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearIndentPositions")]
    private static extern int PROClearIndentPositions(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetIndentPositions")]
    private static extern int PROSetIndentPositions(IntPtr textHandle, int count, float[] positions);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetHeight")]
    private static extern int PROSetHeight(IntPtr textHandle, float height);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetWidth")]
    private static extern int PROSetWidth(IntPtr textHandle, float width);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetHorzAlign")]
    private static extern int PROSetHorzAlign(IntPtr textHandle, TextHorizontalAlign align);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetVertAlign")]
    private static extern int PROSetVertAlign(IntPtr textHandle, TextVerticalAlign align);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetWordWrap")]
    private static extern int PROSetWordWrap(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)] bool wordWrap);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetLineSpace")]
    private static extern int PROSetLineSpace(IntPtr textHandle, float lineSpace);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetLineSpaceStyle")]
    private static extern int PROSetLineSpaceStyle(IntPtr textHandle, TextLineSpaceStyle lineSpaceStyle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetHatchOnlyOutput")]
    private static extern int PROSetHatchOnlyOutput(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)] bool hatchOutput);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROAppendString")]
    private static extern int PROAppendString(IntPtr textHandle, string text);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetFontStyle")]
    private static extern int PROSetFontStyle(IntPtr textHandle, TtfFontStyle style);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetFontFile")]
    private static extern int PROSetFontFile(IntPtr textHandle, string fontName);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetTextHeight")]
    private static extern int PROSetTextHeight(IntPtr textHandle, float height);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetAutoKerning")]
    private static extern int PROSetAutoKerning(IntPtr textHandle, [MarshalAs(UnmanagedType.Bool)] bool autoKerning);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetBackwards")]
    private static extern int PROSetBackwards(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearBackwards")]
    private static extern int PROClearBackwards(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetUpsideDown")]
    private static extern int PROSetUpsideDown(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearUpsideDown")]
    private static extern int PROClearUpsideDown(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterObliquing")]
    private static extern int PROCharacterObliquing(IntPtr textHandle, float obliqueAngle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterRotation")]
    private static extern int PROCharacterRotation(IntPtr textHandle, float rotation);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterScaling")]
    private static extern int PROCharacterScaling(IntPtr textHandle, float scaleX, float scaleY);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetGap")]
    private static extern int PROSetGap(IntPtr textHandle, float gap);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearScript")]
    private static extern int PROClearScript(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSubscript")]
    private static extern int PROSetSubscript(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSuperscript")]
    private static extern int PROSetSuperscript(IntPtr textHandle);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSubscriptOffsetScale")]
    private static extern int PROSetSubscriptOffsetScale(IntPtr textHandle, float offsetScale, float sizeScale);

    [DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSuperscriptOffsetScale")]
    private static extern int PROSetSuperscriptOffsetScale(IntPtr textHandle, float offsetScale, float sizeScale);
  }
}
