/*
 * Turns a TextStyle3 string into outline shapes. It drives a native TrueType text handle, copies
 * the returned float outline data into managed memory and converts it through a scaling matrix.
 * Horizontal text in every mode except YMirror is shaped as one run. YMirror horizontal text and
 * all vertical text are built one character at a time through CreateCharacterShapes and then
 * placed by ClassicLineFontText or CreateVerticalText. Each path also fills a caller-supplied
 * eight-float boundary, which holds four corner x,y pairs in output units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Native;
using Ixtador.Conversion.Files.Readers.Gcm;
using Ixtador.Framework.Hatch;

namespace App.Fonts
{
    static class TextShapeBuilder
    {
        /// <summary>
        /// Dispatches by alignment and mode, and always takes one of the three branches. boundary
        /// needs at least eight elements and receives the final text box. For XMirror and
        /// XRingMirror, text.Text is reversed on the caller's own object.
        /// </summary>
        public static List<IxtadorShape> CreateTextShapes(TextStyle3 text, GcmTextMode mode, float[] boundary, float originalWidth, float originalHeight)
        {
            //-----------------------------------------------------
            // TTF
            //-----------------------------------------------------
            float skewAngle = text.TextAngle;
            List<IxtadorShape> result = null;

            if (text.Alignment == TextDirection.Horizontal)
            {
                if (mode != GcmTextMode.YMirror)
                {
                    IntPtr pdwOutLines = IntPtr.Zero;
                    int hr = 0;

                    TtfReturnType returnType = TtfReturnType.OutlineOnly;

                    int nPoints = 0;
                    float[] ttfOutLines = null;
                    Matrix m = null;

                    IntPtr hText = TextNativeMethods.CreateAndInitializeTextHandle();

                    // Clear Hatch Patterns
                    hr = TextNativeMethods.ClearTtfHatchPatterns(hText);
                    // Apply Text feature.
                    hr = TextNativeMethods.FinishText(hText);
                    // Set default Font, Font style, Character spacing, etc. for TTF Data
                    hr = TextNativeMethods.SetDefaults(hText);
                    // Set TTF document Font
                    hr = TextNativeMethods.SetFontFace(hText, text.FontName);
                    // Set TTF font style
                    hr = TextNativeMethods.SetFontStyle(hText, text.Text);
                    // Set TTF text height
                    hr = TextNativeMethods.SetTextHeight(hText, text.LineSpacing);
                    // Apply Text Attribute.
                    AddHatchPatterns(hText, text);

                    // -X method(Left to Right)
                    // XMirror ans XRingMirror method(Right to Left)
                    hr = TextNativeMethods.SetModeHorizontal(hText); // Set Horizontal Default mode.
                    // The gap grows with originalHeight: a CharSpace of 0.1 with originalHeight 50
                    // gives a gap of 5.
                    hr = TextNativeMethods.SetHorizontalCharGap(hText, text.CharSpace * originalHeight); // Set Character gap.

                    // Right-to-left modes flip the sign of the slant, switch the handle to
                    // backward character mode and reverse the string, so "abc" becomes "cba". The
                    // reversed string is written back to text.Text, so the caller sees it
                    // afterwards.
                    if (mode == GcmTextMode.XMirror || mode == GcmTextMode.XRingMirror)
                    {
                        string str = string.Empty;
                        char[] charArr = null;
                        skewAngle = -skewAngle;
                        hr = TextNativeMethods.SetModeCharacterBackward(hText);
                        str = text.Text;
                        charArr = str.ToCharArray();
                        str = string.Empty;
                        // Ch Outline is invert direction
                        for (int i = charArr.Length - 1; i >= 0; i--)
                        {
                            char spChr = charArr[i];
                            str += spChr;
                        }
                        text.Text = str;
                    }

                    // Append Character to Text Hold.
                    hr = TextNativeMethods.AppendCharacters(hText, text.Text);

                    // Get Point Lists data from Text Hold.
                    returnType = TtfReturnType.OutlineOnly;

                    // The return value is the number of floats in the native buffer, and boundary
                    // receives the unscaled text box. The buffer has to be copied before
                    // DeleteTtfData frees it, which is why the copy sits between these two calls.
                    nPoints = TextNativeMethods.GetOutLines(hText, -1, returnType, ref pdwOutLines, boundary);

                    // Marshal Ptr data to Float[] 
                    ttfOutLines = new float[nPoints];
                    Marshal.Copy(pdwOutLines, ttfOutLines, 0, nPoints);

                    // Clear TTF
                    TextNativeMethods.DeleteTtfData(hText, pdwOutLines);
                    TextNativeMethods.FinishText(hText);
                    TextNativeMethods.ReleaseTextHandle(hText);

                    // Convert Ptr to Shape.
                    try
                    {
                        m = new Matrix();
                        // Native coordinates are scaled down by 20000, so a width of 40 gives an x
                        // factor of 0.002.
                        m.Scale(originalWidth / 20000f, originalHeight / 20000f);

                        result = TextUtil.ConvertTextDataToShapes(ttfOutLines, m);
                    }
                    finally
                    {
                        if (m != null)
                            m.Dispose();
                    }

                    // Within this branch the flip applies to YRingMirror. It runs before the skew,
                    // so the slant is applied to outlines that are already mirrored.
                    if (mode == GcmTextMode.YMirror || mode == GcmTextMode.YRingMirror)
                    {
                        TextShapeBuilder.MirrorShapes(result);
                    }

                    // Convert Text Boundary
                    TextShapeBuilder.RestoreTextBoundary(boundary, (double)(originalWidth / 20000f), (double)(originalHeight / 20000f));

                    // Slant shapes.
                    ShapeSkew.SkewShapes(result, skewAngle);
                }
                else if (mode == GcmTextMode.YMirror)
                {
                    // YMirror horizontal text is assembled character by character rather than as
                    // one native run.
                    result = ClassicLineFontText(text, boundary, originalWidth, originalHeight);
                }
            }
            else
            {
                // Vertical Text
                result = CreateVerticalText(text, mode, boundary, originalWidth, originalHeight);
            }

            return result;
        }

        // ADD Hatch Pattern.
        public static void AddHatchPatterns(IntPtr hText, TextStyle3 text)
        {
            TextUtil.AddHatchPatternList(hText, text.HatchPatterns);
        }

        /// <summary>
        /// Flips shapes in place across the X axis. Only polylines and lines are handled; any other
        /// type throws NotImplementedException and leaves earlier shapes in the list already
        /// flipped.
        /// </summary>
        public static void MirrorShapes(List<IxtadorShape> shapes)
        {
            IxtadorShape shape;
            IxtadorPolyline polyline;
            IxtadorLine line;

            for (int i = 0; i < shapes.Count; i++)
            {
                shape = shapes[i];

                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        polyline = (IxtadorPolyline)shape;
                        TextShapeBuilder.MirrorPolyline(polyline);
                        break;
                    case IxtadorShapeType.Line:
                        line = (IxtadorLine)shape;
                        TextShapeBuilder.MirrorPointsToX(line);
                        break;
                    default:
                        throw new NotImplementedException("Not suppoted shape : " + shape.ShapeType.ToString());
                }
            }
        }

        public static void MirrorPolyline(IxtadorPolyline polyline)
        {
            foreach (IxtadorPoint point in polyline.Vertices)
            {
                TextShapeBuilder.MirrorPointToX(point);
            }
        }

        /// <summary>
        /// Lays characters left to right on one line. Each character is built alone in YMirror mode
        /// and shifted right by the running advance x, which grows by CharSpace plus that
        /// character's box width. For example, boxes spanning 1–5 and 0–3 with CharSpace 0.5 place
        /// the second glyph at x 4.5 and leave x at 8. CharSpace is added here without the
        /// originalHeight scaling used by the other paths.
        /// </summary>
        private static List<IxtadorShape> ClassicLineFontText(TextStyle3 text, float[] boundary, float originalWidth, float originalHeight)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            float[] charBounday = new float[8];
            float left, bottom, baseLeft, baseTop;
            float charLeft, charTop, charRight = 0, charBottom;
            float x, y;

            left = float.MaxValue;
            bottom = float.MaxValue;
            baseLeft = float.MinValue;
            baseTop = float.MinValue;
            x = 0;
            y = 0;

            for (int i = 0; i < text.Text.Length; i++)
            {
                // charBounday is overwritten by each call, so its values are read immediately
                // afterwards.
                List<IxtadorShape> shape = CreateCharacterShapes(i, text, GcmTextMode.YMirror, charBounday, originalWidth, originalHeight);
                charLeft = charBounday[0];
                charTop = charBounday[1];
                charRight = charBounday[2];
                charBottom = charBounday[5];

                // baseTop keeps the largest index-5 value across all characters, which gives the
                // box edge opposite the first character's index-1 value.
                if (baseTop < charBottom)
                {
                    baseTop = charBottom;
                }

                // Only the first character sets the box origin. With empty text, the box keeps the
                // float.MaxValue and float.MinValue starting values.
                if (i == 0)
                {
                    left = charLeft;
                    bottom = charTop;
                }

                foreach (var sp in shape)
                {
                    // y stays 0, so every glyph is lifted by LineSpacing, the same value that was
                    // given to the native handle as the text height.
                    sp.Move(x, text.LineSpacing - y);
                }

                shapes.AddRange(shape);

                x += text.CharSpace + charRight - charLeft;
            }

            // The right edge is the first left edge plus the total advance, which includes the
            // CharSpace added after the last character.
            baseLeft = left + x;

            boundary[0] = left;
            boundary[1] = bottom;
            boundary[2] = baseLeft;
            boundary[3] = bottom;
            boundary[4] = baseLeft;
            boundary[5] = baseTop;
            boundary[6] = left;
            boundary[7] = baseTop;

            return shapes;
        }

        /// <summary>
        /// Stacks characters downward in a column centred on x = 0, using y as a running offset
        /// that starts at 0. right keeps the widest box edge, while left and bottom come from the
        /// first character.
        /// </summary>
        private static List<IxtadorShape> CreateVerticalText(TextStyle3 text, GcmTextMode mode, float[] boundary, float originalWidth, float originalHeight)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            float[] charBounday = new float[8];

            float left, bottom, right, top;
            float charLeft, charTop, charRight, charBottom, charHeight, charCenter;
            float y;

            left = float.MaxValue;
            bottom = float.MaxValue;
            right = float.MinValue;
            y = 0;

            for (int i = 0; i < text.Text.Length; i++)
            {
                List<IxtadorShape> shape = CreateCharacterShapes(i, text, mode, charBounday, originalWidth, originalHeight);
                charLeft = charBounday[0];
                charTop = charBounday[1];
                charRight = charBounday[2];
                charBottom = charBounday[5];

                if (right < charRight)
                {
                    right = charRight;
                }

                if (i == 0)
                {
                    left = charLeft;
                    bottom = charTop;
                }

                // In vertical mode the box usually comes from SetBoundaryFromShapes, so charTop is
                // the lower Y and charBottom the higher Y.
                charHeight = charBottom - charTop;
                charCenter = (charRight + charLeft) / 2f;

                // A non-space glyph moves down by its height plus its lower edge, which puts its
                // upper edge at the previous y. Starting at y = 0, a glyph spanning 2 to 12 gets y
                // = -12 and ends up spanning -10 to 0. For a space, only the height advances y,
                // and its shapes are first shifted by -bottom.
                if (text.Text[i] != ' ')
                {
                    y += -charHeight - charTop;

                    foreach (var sp in shape)
                    {
                        sp.Move(-charCenter, y);
                    }
                }
                else
                {
                    y += -charHeight;

                    foreach (var sp in shape)
                    {
                        sp.Move(0f, -bottom);
                        sp.Move(-charCenter, y);
                    }
                }

                // The gap between rows is CharSpace scaled by originalHeight, so 0.2 × 10 lowers y
                // by 2.
                y -= text.CharSpace * originalHeight;

                shapes.AddRange(shape);
            }

            // The far edge is bottom plus the accumulated offset y, so for text that moved
            // downward it lies below bottom.
            top = bottom + y;

            boundary[0] = left;
            boundary[1] = bottom;
            boundary[2] = right;
            boundary[3] = bottom;
            boundary[4] = right;
            boundary[5] = top;
            boundary[6] = left;
            boundary[7] = top;

            return shapes;
        }

        /// <summary>
        /// Builds the outline of the single character at index i with its own native handle and
        /// writes that character's box into charBounday. Unlike the whole-run path, no defaults,
        /// horizontal mode or character gap are set on this handle.
        /// </summary>
        public static List<IxtadorShape> CreateCharacterShapes(int i, TextStyle3 text, GcmTextMode mode, float[] charBounday, float originalWidth, float originalHeight)
        {
            #region Prepare

            IntPtr pdwOutLines = IntPtr.Zero;

            int nPoints = 0;
            string ch = text.Text.Substring(i, 1);
            float[] ttfOutLines = null;
            Matrix m = null;
            int hr = 0;

            TtfReturnType returnType = TtfReturnType.OutlineOnly;
            List<IxtadorShape> cShapes = null;

            #endregion

            IntPtr hText = TextNativeMethods.CreateAndInitializeTextHandle();

            // Apply Text feature.
            hr = TextNativeMethods.FinishText(hText);
            // Clear Hatch Patterns
            hr = TextNativeMethods.ClearTtfHatchPatterns(hText);

            // Set TTF document Font
            hr = TextNativeMethods.SetFontFace(hText, text.FontName);
            // Set TTF font style
            hr = TextNativeMethods.SetFontStyle(hText, text.Text);
            // Set TTF text height
            hr = TextNativeMethods.SetTextHeight(hText, text.LineSpacing);

            if (mode == GcmTextMode.XMirror || mode == GcmTextMode.XRingMirror)
            {
                hr = TextNativeMethods.SetModeCharacterBackward(hText);
            }

            // Apply Text Attribute.
            AddHatchPatterns(hText, text);

            // Append Character to Text Hold.
            hr = TextNativeMethods.AppendCharacters(hText, ch);

            // Get Point Lists data from Text Hold.
            nPoints = TextNativeMethods.GetOutLines(hText, -1, returnType, ref pdwOutLines, charBounday);

            // Marshal Ptr data to Float[] 
            ttfOutLines = new float[nPoints];
            Marshal.Copy(pdwOutLines, ttfOutLines, 0, nPoints);

            // Clear TTF
            TextNativeMethods.DeleteTtfData(hText, pdwOutLines);
            int ret = TextNativeMethods.FinishText(hText);
            TextNativeMethods.ReleaseTextHandle(hText);

            // Convert Ptr to Shape.
            try
            {
                m = new Matrix();
                // Maps native integer coordinates to the requested size, scaling width and height
                // independently.
                m.Scale(originalWidth / TextNativeMethods.IntegerScale * 1f, originalHeight / (TextNativeMethods.IntegerScale * 1f));
                
                cShapes = TextUtil.ConvertTextDataToShapes(ttfOutLines, m);
                // For the Y-mirror modes the skew is applied before the flip, so the slant is
                // mirrored along with the outline.
                if (mode == GcmTextMode.YMirror || mode == GcmTextMode.YRingMirror)
                {
                    ShapeSkew.SkewShapes(cShapes, text.TextAngle);
                    TextShapeBuilder.MirrorShapes(cShapes);
                }
                else
                {
                    ShapeSkew.SkewShapes(cShapes, text.TextAngle);
                }

                // A vertical character with outlines takes its box from the transformed shapes,
                // which are already in output units, so it is not rescaled. Every other case uses
                // the native box and rescales it.
                if (cShapes.Count != 0 && text.Alignment == TextDirection.Vertical)
                {
                    TextShapeBuilder.SetBoundaryFromShapes(cShapes, charBounday);
                }
                else
                {
                    // A character with no shapes gets a box whose height equals its width. With
                    // index 0 at 0 and index 4 at 300, indices 5 and 7 become index 1 plus 300.
                    if (cShapes.Count == 0)
                    {
                        float width = charBounday[4] - charBounday[0];

                        charBounday[5] = charBounday[1] + width;
                        charBounday[7] = charBounday[1] + width;
                    }

                    RestoreTextBoundary(charBounday, (double)(originalWidth / 20000f), (double)(originalHeight / 20000f));
                }
            }
            finally
            {
                if (m != null)
                    m.Dispose();
            }

            return cShapes;
        }

        /// <summary>
        /// Writes the bounding rectangle of shapes into the eight-float corner layout. With an
        /// empty list it returns early and leaves boundary unchanged.
        /// </summary>
        private static void SetBoundaryFromShapes(List<IxtadorShape> shapes, float[] boundary)
        {
            float left = float.MaxValue;
            float bottom = float.MaxValue;
            float right = float.MinValue;
            float top = float.MinValue;

            if (shapes.Count == 0)
                return;

            IxtadorRectangle rect = new IxtadorRectangle();
            ShapeUtil.Boundary(shapes, rect);

            left = rect.LowerLeftPoint.X;
            right = rect.UpperRightPoint.X;
            bottom = rect.LowerLeftPoint.Y;
            top = rect.UpperRightPoint.Y;

            boundary[0] = left;
            boundary[1] = bottom;
            boundary[2] = right;
            boundary[3] = bottom;
            boundary[4] = right;
            boundary[5] = top;
            boundary[6] = left;
            boundary[7] = top;
        }

        /// <summary>
        /// Reflects a point across the X axis by negating Y in place; X is left untouched.
        /// </summary>
        private static void MirrorPointToX(IxtadorPoint point)
        {
            point.Y = -point.Y;
        }

        private static void MirrorPointsToX(IxtadorLine line)
        {
            TextShapeBuilder.MirrorPointToX(line.StartPoint);
            TextShapeBuilder.MirrorPointToX(line.EndPoint);
        }

        /// <summary>
        /// Reads only indices 0, 1, 2 and 5 as left, top, right and far edge, scales them by the
        /// rates and rewrites all four corners. The result equals scaling each coordinate directly:
        /// left 1000, right 5000, top 2000 and index 5 at 6000 with both rates 0.001 give corners
        /// from (1, 2) to (5, 6).
        /// </summary>
        private static void RestoreTextBoundary(float[] textBound, double widthRate, double heightRate)
        {
            float fontLeft = textBound[0];
            float fontTop = textBound[1];
            float fontWidth = textBound[2] - fontLeft;
            float fontHeight = textBound[5] - fontTop;

            fontWidth = fontWidth * (float)widthRate;
            fontHeight = fontHeight * (float)heightRate;
            fontLeft = fontLeft * (float)widthRate;
            fontTop = fontTop * (float)heightRate;

            float targetWidth = fontLeft + fontWidth;
            float targetHeight = fontTop + fontHeight;

            textBound[0] = fontLeft;
            textBound[1] = fontTop;

            textBound[2] = targetWidth;
            textBound[3] = fontTop;

            textBound[4] = targetWidth;
            textBound[5] = targetHeight;

            textBound[6] = fontLeft;
            textBound[7] = targetHeight;
        }
    }
}
