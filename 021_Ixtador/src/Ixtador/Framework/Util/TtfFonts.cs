using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The simple text's calls to the font engine (Ixtador.Ttf.DLL), made through the engine's
    /// entry points in TextNativeMethods.
    /// </summary>
    public static class TtfFonts
    {
        public static IntPtr TtfFonts_Create()
        {
            return TextNativeMethods.CreateAndInitializeTextHandle();
        }

        public static void TtfFonts_Destroy(IntPtr handle)
        {
            TextNativeMethods.ReleaseTextHandle(handle);
        }

        public static void TtfFonts_Reset(IntPtr handle)
        {
            TextNativeMethods.SetDefaults(handle);
        }

        public static void TtfFonts_ResetCharScale(IntPtr handle)
        {
            TextNativeMethods.SetCharacterScale(handle, 1f, 1f);
        }

        public static void TtfFonts_SetCharScale(IntPtr handle, float scaleX, float scaleY)
        {
            TextNativeMethods.SetCharacterScale(handle, scaleX, scaleY);
        }

        public static void TtfFonts_ResetCharInterchar(IntPtr handle)
        {
            TextNativeMethods.SetHorizontalCharGap(handle, 0f);
        }

        public static void TtfFonts_SetCharInterchar(IntPtr handle, float gap)
        {
            TextNativeMethods.SetHorizontalCharGap(handle, gap);
        }

        public static void TtfFonts_ResetCharAngle(IntPtr handle)
        {
            TextNativeMethods.SetCharacterAngle(handle, 0f);
        }

        public static void TtfFonts_SetCharAngle(IntPtr handle, float angle)
        {
            TextNativeMethods.SetCharacterAngle(handle, angle);
        }

        public static void TtfFonts_SetTextOrigin(IntPtr handle, float[] origin, int originIndex)
        {
            TextNativeMethods.SetTextOrigin(handle, origin, originIndex);
        }

        public static void TtfFonts_SetTextMirror(IntPtr handle, bool mirror)
        {
            TextNativeMethods.SetTextMirror(handle, mirror);
        }

        public static void TtfFonts_SetOrientationAngle(IntPtr handle, float angle)
        {
            TextNativeMethods.SetOrientationAngle(handle, angle);
        }

        public static void TtfFonts_SetHorizontalAlignment(IntPtr handle, TextHorizontalAlign align)
        {
            TextNativeMethods.SetTextHorizontalAlign(handle, align);
        }

        public static void TtfFonts_SetVerticalAlignment(IntPtr handle, TextVerticalAlign align)
        {
            TextNativeMethods.SetTextVerticalAlign(handle, align);
        }

        public static void TtfFonts_SetFontFaceName(IntPtr handle, string faceName)
        {
            TextNativeMethods.SetFontFace(handle, faceName);
        }

        public static void TtfFonts_SetFontStyle(IntPtr handle, TtfFontStyle style)
        {
            TextNativeMethods.SetFontStyle(handle, style);
        }

        public static void TtfFonts_SetCharacterBorder(IntPtr handle, bool includeBorder)
        {
            TextNativeMethods.IncludeBorder(handle, includeBorder);
        }

        public static void TtfFonts_SetAutoKerning(IntPtr handle, bool autoKern)
        {
            TextNativeMethods.SetAutoKern(handle, autoKern);
        }

        public static void TtfFonts_SetReverse(IntPtr handle)
        {
            TextNativeMethods.SetModeCharacterBackward(handle);
        }

        public static void TtfFonts_ResetReverse(IntPtr handle)
        {
            TextNativeMethods.SetModeCharacterForward(handle);
        }

        public static void TtfFonts_SetUpsideDown(IntPtr handle)
        {
            TextNativeMethods.SetModeCharacterUpsideDown(handle);
        }

        public static void TtfFonts_ResetUpsideDown(IntPtr handle)
        {
            TextNativeMethods.SetModeCharacterUpside(handle);
        }

        public static void TtfFonts_SetTextHeight(IntPtr handle, float height)
        {
            TextNativeMethods.SetTextHeight(handle, height);
        }

        /// <summary>
        /// Replaces the engine's hatch patterns by the text's; patterns the engine can't take
        /// (no native block) and null entries are skipped, as HatchUtil.AddHatchPattern does.
        /// </summary>
        public static void TtfFonts_SetHatchMode(IntPtr handle, List<HatchPattern> hatchPatterns)
        {
            TextNativeMethods.ClearTtfHatchPatterns(handle);
            foreach (HatchPattern pattern in hatchPatterns)
            {
                IntPtr patternHandle = pattern == null ? IntPtr.Zero : HatchUtil.CreateNativeHatchPattern(pattern, 0f);
                if (patternHandle != IntPtr.Zero)
                {
                    TextNativeMethods.AddTTFHatchPattern(handle, patternHandle);
                }
            }
        }

        public static void TtfFonts_SetText(IntPtr handle, string text)
        {
            TextNativeMethods.AppendCharacters(handle, text);
        }

        /// <summary>
        /// The outlines of all the text's characters (-1) in the given form, copied out of the
        /// engine's buffer, which is then released.
        /// </summary>
        public static int[] TtfFonts_Generate(IntPtr handle, float[] textOrigin, TtfReturnType returnType)
        {
            IntPtr buffer = IntPtr.Zero;
            int length = TextNativeMethods.GetOutLines(handle, -1, returnType, ref buffer, textOrigin);
            int[] data = new int[length];
            Marshal.Copy(buffer, data, 0, length);
            TextNativeMethods.DeleteTtfData(handle, buffer);
            return data;
        }

        /// <summary>
        /// The engine's cursor positions, one a character; cursorWidth is the X span they cover,
        /// from the first one's start to the last one's end.
        /// </summary>
        public static CursorPosition[] TtfFonts_GetCharacterPositions(IntPtr handle, out float cursorWidth)
        {
            IntPtr buffer = IntPtr.Zero;
            int count = TextNativeMethods.GetCaretPositionData(handle, ref buffer);
            CursorPosition[] positions = new CursorPosition[count];
            int size = Marshal.SizeOf(typeof(CursorPosition));
            for (int i = 0; i < count; i++)
            {
                positions[i] = (CursorPosition)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + (long)i * size), typeof(CursorPosition));
            }

            TextNativeMethods.DeleteCaretData(handle, buffer);
            cursorWidth = count == 0 ? 0f : positions[count - 1].EndX - positions[0].StartX;
            return positions;
        }
    }
}
