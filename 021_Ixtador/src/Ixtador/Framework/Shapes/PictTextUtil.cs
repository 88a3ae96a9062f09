using System;
using System.Drawing;
using Ixtador.Framework.Native;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Lays a path text's characters out along its path through the font engine
    /// (Ixtador.Ttf.DLL), with the engine's path text entries in TextNativeMethods, the way
    /// TtfFonts drives it for simple text.
    /// </summary>
    public static class PictTextUtil
    {
        /// <summary>
        /// The CBN codes of the text (an rtf stream) laid out along the flattened path (x, y
        /// pairs, pathLength long). The characters start where the horizontal alignment puts them
        /// on the path, their heights are the text's heights times scaleY (the path text's em
        /// size), and the marking order chooses outlines, hatches or both. coordinates receives
        /// the engine's bounding box.
        /// </summary>
        public static unsafe int[] ByteStreamToPictFormat(string text, IxtadorShape pathShape, PathTextAlign textAlign,
            TextHorizontalAlign horizontalAlign, bool vertical, bool pathTextDeform, float pathTextSpace,
            float[] xComponentOfPath, float pathLength, MarkingOrder markingOrder, float lineSpace,
            TextLineSpaceStyle lineSpaceStyle, TtfConversionMode conversionMode, float[] coordinates, float scaleY)
        {
            IntPtr handle = conversionMode == TtfConversionMode.WinMark
                ? TextNativeMethods.CreateAndInitializeTTFForWinMarkConversionHandle()
                : TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.SetDefaults(handle);
            TextNativeMethods.SetModePathText(handle);
            if (vertical)
            {
                TextNativeMethods.SetModeVertical(handle);
            }
            else
            {
                TextNativeMethods.SetModeHorizontal(handle);
            }
            TextNativeMethods.SetPathTextAlign(handle, textAlign);
            TextNativeMethods.SetDeformPathCharacters(handle, pathTextDeform);
            TextNativeMethods.SetPathTextSpacing(handle, pathTextSpace);
            TextNativeMethods.SetLineSpacing(handle, lineSpace);
            TextNativeMethods.SetLineSpacingStyle(handle, lineSpaceStyle);

            RtfParser parser = new RtfParser();
            parser.TextStateChanged += delegate(object sender, TextStateChangeEventArgs e)
            {
                SetTextState(handle, e, scaleY);
            };
            parser.TextAppended += delegate(object sender, TextAppendEventArgs e)
            {
                TextNativeMethods.AppendCharacters(handle, e.Value);
            };
            parser.Parse(text);

            float startOffset = 0f;
            float charactersLength = TextNativeMethods.GetPathLengthOfCharacters(handle);
            if (horizontalAlign == TextHorizontalAlign.Center)
            {
                startOffset = (pathLength - charactersLength) / 2f;
            }
            else if (horizontalAlign == TextHorizontalAlign.Right)
            {
                startOffset = pathLength - charactersLength;
            }
            fixed (float* points = xComponentOfPath)
            {
                TextNativeMethods.SetNurbPathPolyline(handle, points, xComponentOfPath.Length, Math.Max(0f, startOffset));
            }

            int[] data = TtfFonts.TtfFonts_Generate(handle, coordinates, TextUtil.ConvertMarkingOrderToTtfReturnType(markingOrder));
            TextNativeMethods.ReleaseTextHandle(handle);
            return data;
        }

        /// <summary>
        /// The settings of an rtf group that the path layout takes: font, style, height (times the
        /// em scale), character gap, kerning and border.
        /// </summary>
        private static void SetTextState(IntPtr handle, TextStateChangeEventArgs e, float scaleY)
        {
            switch (e.Property)
            {
                case TextStateProperty.FontFace:
                    TextNativeMethods.SetFontFace(handle, (string)e.Value);
                    break;
                case TextStateProperty.FontStyle:
                    TextNativeMethods.SetFontStyle(handle, (TtfFontStyle)((FontStyle)e.Value & (FontStyle.Bold | FontStyle.Italic)));
                    break;
                case TextStateProperty.TextHeight:
                    TextNativeMethods.SetTextHeight(handle, (float)e.Value * scaleY);
                    break;
                case TextStateProperty.HorizontalCharGap:
                    TextNativeMethods.SetHorizontalCharGap(handle, (float)e.Value);
                    break;
                case TextStateProperty.AutoKerning:
                    TextNativeMethods.SetAutoKern(handle, (bool)e.Value);
                    break;
                case TextStateProperty.IncludeBorder:
                    TextNativeMethods.IncludeBorder(handle, (bool)e.Value);
                    break;
            }
        }
    }
}
