/*
 * Turns a GcmText into framework shapes by running the text through a native TrueType engine, then
 * scaling, mirroring and slanting the outlines it returns. Horizontal text in modes other than
 * YMirror is rendered in one native session for the whole string. Horizontal YMirror text and all
 * vertical text are rendered one character at a time through ImportCharacter and placed by
 * advancing an offset. Both native sessions follow the same order: create a handle, set font,
 * style, height and hatch patterns, append characters, fetch outlines, copy them into a managed
 * array, free the native data, finish and release the handle. Bounding boxes are eight-float
 * arrays holding the lower-left, lower-right, upper-right and upper-left corners as X,Y pairs.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Runtime.InteropServices;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    internal static class TtfImpoter
    {
        /// <summary>
        /// boundingBox is an output and must hold at least eight floats, since every path writes
        /// indexes 0 to 7.
        /// </summary>
        public static List<IxtadorShape> ImportTtf(GcmText gcmText,
          GcmTextMode textMode, float[] boundingBox, float xScale, float yScale)
        {
            float slantAngle = gcmText.SlantAngle;
            List<IxtadorShape> shapeList = null;
            if (gcmText.TxtWritingDirection == TextDirection.Horizontal)
            {
                if (textMode != GcmTextMode.YMirror)
                {
                    IntPtr outlines = IntPtr.Zero;
                    TtfReturnType returnType;
                    Matrix scaleMatrix = null;
                    int noOfFloats = 0;
                    float[] textData;
                    IntPtr textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
                    TextNativeMethods.ClearTtfHatchPatterns(textHandle);
                    TextNativeMethods.FinishText(textHandle);
                    TextNativeMethods.SetDefaults(textHandle);
                    TextNativeMethods.SetFontFace(textHandle, gcmText.FontFace);
                    TextNativeMethods.SetFontStyle(textHandle, gcmText.FontStyle);
                    TextNativeMethods.SetTextHeight(textHandle, gcmText.TextHeight);
                    AddHatchPatterns(textHandle, gcmText);
                    TextNativeMethods.SetModeHorizontal(textHandle);
                    // The gap is Spacing times yScale: a spacing of 2 with yScale 0.5 gives a gap
                    // of 1.
                    TextNativeMethods.SetHorizontalCharGap(textHandle,
                      gcmText.Spacing * yScale);
                    if (textMode == GcmTextMode.XMirror ||
                      textMode == GcmTextMode.XRingMirror)
                    {
                        // For XMirror and XRingMirror the slant is negated, the engine's
                        // character-backward mode is set, and the string is reversed, so "ABC" is
                        // sent as "CBA". The reversed text is written back into
                        // gcmText.TextString, so the caller's object changes and a second call
                        // reverses it again.
                        string textString = string.Empty;
                        char[] textStringInArray = null;
                        slantAngle = -slantAngle;
                        TextNativeMethods.SetModeCharacterBackward(textHandle);
                        textString = gcmText.TextString;
                        textStringInArray = textString.ToCharArray();
                        textString = string.Empty;
                        for (int i = textStringInArray.Length - 1; i >= 0; i--)
                        {
                            char c = textStringInArray[i];
                            textString += c.ToString();
                        }
                        gcmText.TextString = textString;
                    }
                    TextNativeMethods.AppendCharacters(textHandle, gcmText.TextString);
                    returnType = TtfReturnType.OutlineAndHatch;
                    // boundingBox is handed to the engine here and is rescaled later by ScaleBBox;
                    // the return value is the number of floats available at outlines.
                    noOfFloats = TextNativeMethods.GetOutLines(textHandle, (-1), 
                        returnType, ref outlines, boundingBox);
                    textData = new float[noOfFloats];
                    // The floats are copied out before the pointer is given to DeleteTtfData, and
                    // the handle is released before conversion, so no native call follows this
                    // block.
                    Marshal.Copy(outlines, textData, 0, noOfFloats);
                    TextNativeMethods.DeleteTtfData(textHandle, outlines);
                    TextNativeMethods.FinishText(textHandle);
                    TextNativeMethods.ReleaseTextHandle(textHandle);
                    try
                    {
                        scaleMatrix = new Matrix();
                        // Outline coordinates are divided by 20000 and multiplied by the scale, so
                        // an xScale of 2 gives a factor of 0.0001; the matrix is disposed in
                        // finally even if conversion throws.
                        scaleMatrix.Scale((xScale / 20000f), (yScale / 20000f));
                        shapeList = TextUtil.ConvertTextDataToShapes(textData, scaleMatrix);
                    }
                    finally
                    {
                        if (scaleMatrix != null)
                        {
                            scaleMatrix.Dispose();
                        }
                    }
                    // YMirror is already excluded by the enclosing check, so only YRingMirror
                    // flips the shapes here, by negating each Y.
                    if (textMode == GcmTextMode.YMirror ||
                      textMode == GcmTextMode.YRingMirror)
                    {
                        GetCharacterUpsideDown(shapeList);
                    }
                    // The box gets the same factors as the matrix, so it matches the shapes; the
                    // slant is applied last, to the already flipped shapes.
                    ScaleBBox(boundingBox, (xScale / 20000f), (yScale / 20000f));
                    Ixtador.Conversion.Files.Readers.Gcm.Slant.GetSlantedObject(shapeList, 
                      slantAngle);
                }
                else if (textMode == GcmTextMode.YMirror)
                {
                    // Horizontal YMirror text is built one character at a time.
                    shapeList = ImportTttfMirrorY(gcmText, boundingBox, xScale, yScale);
                }
            }
            else
            {
                // Vertical text takes this path in every mode.
                shapeList = ImportTtfVertical(gcmText, textMode, boundingBox, xScale, yScale);
            }
            return shapeList;
        }
        public static void AddHatchPatterns(IntPtr textHandle, GcmText gcmText)
        {
            TextUtil.AddHatchPatternList(textHandle, gcmText.HatchPatternList);
        }

        /// <summary>
        /// Negates Y on every vertex of a polyline and on both ends of a line. Any other shape type
        /// throws NotImplementedException, and by then the shapes before it in the list have
        /// already been flipped.
        /// </summary>
        public static void GetCharacterUpsideDown(List<IxtadorShape> shapeList)
        {
            foreach (var item in shapeList)
            {
                if (item.ShapeType == IxtadorShapeType.Polyline)
                {
                    GetCharacterUpsideDown((IxtadorPolyline)item);
                }
                else if (item.ShapeType == IxtadorShapeType.Line)
                {
                    GetCharacterUpsideDown((IxtadorLine)item);
                }
                else
                {
                    throw new NotImplementedException("Not Implimentd yet for " +
                      item.ShapeType.ToString());
                }
            }
        }

        public static void GetCharacterUpsideDown(IxtadorPolyline polyline)
        {
            foreach (IxtadorPoint vertex in polyline.Vertices)
            {
                GetCharacterUpsideDown(vertex);
            }
        }
        /// <summary>
        /// Lays YMirror characters out left to right. Each glyph comes from ImportCharacter already
        /// slanted and flipped, with its box in boundaryBox. It is moved right by the running
        /// advance and up by TextHeight, since yMove stays 0. The advance grows by Spacing plus the
        /// glyph's box width, so widths 5 and 3 with spacing 1 put the second glyph at x 6 and end
        /// the advance at 10.
        /// </summary>
        private static List<IxtadorShape> ImportTttfMirrorY(GcmText gcmText,
          float[] boundingBox, float scaleX, float scaleY)
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            float[] boundaryBox = new float[8];
            float sBoxLowerLeftX = float.MaxValue;
            float sBoxLowerLeftY = float.MaxValue;
            float eBoxUpperRightX = float.MinValue;
            float eBoxUpperRightY = float.MinValue;
            float xMove = 0.0f;
            float yMove = 0.0f;
            for (int i = 0; i < gcmText.TextString.Length; i++)
            {
                List<IxtadorShape> pShList = ImportCharacter(i, gcmText,
                  GcmTextMode.YMirror, boundaryBox, scaleX, scaleY);
                float lowerLeftX = boundaryBox[0];
                float lowerLeftY = boundaryBox[1];
                float lowerRightX = boundaryBox[2];
                float upperLeftY = boundaryBox[5];
                // The top edge is the highest upper Y of any glyph, while the left and bottom
                // edges come from the first glyph only.
                if (eBoxUpperRightY < upperLeftY)
                {
                    eBoxUpperRightY = upperLeftY;
                }
                if (i == 0)
                {
                    sBoxLowerLeftX = lowerLeftX;
                    sBoxLowerLeftY = lowerLeftY;
                }
                for (int ctr = 0; ctr < pShList.Count; ctr++)
                {
                    pShList[ctr].Move(xMove, gcmText.TextHeight - yMove);
                }
                shapeList.AddRange(pShList);
                xMove = xMove + (gcmText.Spacing + lowerRightX - lowerLeftX);
            }
            // The right edge is the first glyph's left X plus the full advance, trailing spacing
            // included. With an empty string the loop never runs, and the box is written from the
            // float.MaxValue and float.MinValue starting values.
            eBoxUpperRightX = sBoxLowerLeftX + xMove;
            boundingBox[0] = sBoxLowerLeftX;
            boundingBox[1] = sBoxLowerLeftY;
            boundingBox[2] = eBoxUpperRightX;
            boundingBox[3] = sBoxLowerLeftY;
            boundingBox[4] = eBoxUpperRightX;
            boundingBox[5] = eBoxUpperRightY;
            boundingBox[6] = sBoxLowerLeftX;
            boundingBox[7] = eBoxUpperRightY;
            return shapeList;
        }
        /// <summary>
        /// Stacks characters downward, centring each glyph on x = 0 by moving it left by the middle
        /// of its box. For each glyph, yMove drops by the glyph height plus its lower-left Y, then
        /// by Spacing times scaleY. Example with scaleY 1 and spacing 1: a glyph boxed (0,0)-(4,10)
        /// is moved by (-2,-10) and yMove becomes -11; a next glyph boxed (0,0)-(6,8) is moved by
        /// (-3,-19), leaving yMove at -20.
        /// </summary>
        private static List<IxtadorShape> ImportTtfVertical(GcmText gcmText,
          GcmTextMode textMode, float[] boundingBox, float scaleX, float scaleY)
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            float[] boundaryBox = new float[8];
            float sBoxLowerLeftX = float.MaxValue;
            float sBoxLowerLeftY = float.MaxValue;
            float eBoxUpperRightX = float.MinValue;
            float eBoxUpperRightY = float.MinValue;
            float yMove = 0.0f;
            for (int i = 0; i < gcmText.TextString.Length; i++)
            {
                List<IxtadorShape> pShList = ImportCharacter(i, gcmText,
                  textMode, boundaryBox, scaleX, scaleY);
                float lowerLeftX = boundaryBox[0];
                float lowerLeftY = boundaryBox[1];
                float lowerRightX = boundaryBox[2];
                float upperLeftY = boundaryBox[5];
                // The right edge is the largest lowerRightX seen, taken from the boxes before
                // centring.
                if (eBoxUpperRightX < lowerRightX)
                {
                    eBoxUpperRightX = lowerRightX;
                }
                if (i == 0)
                {
                    sBoxLowerLeftX = lowerLeftX;
                    sBoxLowerLeftY = lowerLeftY;
                }
                char c = gcmText.TextString[i];
                float movey = upperLeftY - lowerLeftY;
                float movex = (lowerRightX + lowerLeftX) / 2;
                if (c != ' ')
                {
                    yMove = yMove + (-movey - lowerLeftY);
                    for (int ctr = 0; ctr < pShList.Count; ctr++)
                    {
                        pShList[ctr].Move(-movex, yMove);
                    }
                }
                else
                {
                    // A space only drops yMove by its height, without its lower-left Y, and its
                    // shapes are first lowered by the first glyph's lower-left Y.
                    yMove = yMove + (-movey);
                    for (int ctr = 0; ctr < pShList.Count; ctr++)
                    {
                        IxtadorShape tempShape = pShList[ctr];
                        tempShape.Move(0, -sBoxLowerLeftY);
                        tempShape.Move(-movex, yMove);
                    }
                }
                yMove = yMove - (gcmText.Spacing * scaleY);
                shapeList.AddRange(pShList);
            }
            // The last corner Y is the first glyph's bottom plus the accumulated yMove, -20 in the
            // example above.
            eBoxUpperRightY = sBoxLowerLeftY + yMove;
            boundingBox[0] = sBoxLowerLeftX;
            boundingBox[1] = sBoxLowerLeftY;
            boundingBox[2] = eBoxUpperRightX;
            boundingBox[3] = sBoxLowerLeftY;
            boundingBox[4] = eBoxUpperRightX;
            boundingBox[5] = eBoxUpperRightY;
            boundingBox[6] = sBoxLowerLeftX;
            boundingBox[7] = eBoxUpperRightY;
            return shapeList;
        }
        /// <summary>
        /// Renders the single character at charIndex in its own native session, using
        /// TtfReturnType.HatchOnly rather than the OutlineAndHatch used for whole strings, and
        /// writes its box into boundingBox. charIndex must lie inside TextString, or Substring
        /// throws.
        /// </summary>
        public static List<IxtadorShape> ImportCharacter(int charIndex,
          GcmText gcmText, GcmTextMode textMode, float[] boundingBox, 
          float scaleX, float scaleY)
        {
            double slantAngle = gcmText.SlantAngle;
            int noOfFloats = 0;
            string text = gcmText.TextString.Substring(charIndex, 1);
            float[] textData = null;
            Matrix scaleMatrix = null;
            TtfReturnType returnType = TtfReturnType.HatchOnly;
            IntPtr outlines = IntPtr.Zero;
            List<IxtadorShape> shapeList = null;
            IntPtr textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.ClearTtfHatchPatterns(textHandle);
            TextNativeMethods.SetFontFace(textHandle, gcmText.FontFace);
            TextNativeMethods.SetFontStyle(textHandle, gcmText.FontStyle);
            TextNativeMethods.SetTextHeight(textHandle, gcmText.TextHeight);
            if (textMode == GcmTextMode.XMirror ||
              textMode == GcmTextMode.XRingMirror)
            {
                // For X mirroring the slant is negated, and this local value is the slant applied
                // further down.
                slantAngle = -slantAngle;
                TextNativeMethods.SetModeCharacterBackward(textHandle);
            }
            AddHatchPatterns(textHandle, gcmText);
            TextNativeMethods.AppendCharacters(textHandle, text);
            noOfFloats = TextNativeMethods.GetOutLines(textHandle, (-1), 
                returnType, ref outlines, boundingBox);
            textData = new float[noOfFloats];
            Marshal.Copy(outlines, textData, 0, noOfFloats);
            TextNativeMethods.DeleteTtfData(textHandle, outlines);
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.ReleaseTextHandle(textHandle);
            try
            {
                scaleMatrix = new Matrix();
                // Scales by scaleX and scaleY divided by TextNativeMethods.IntegerScale; the
                // multiplications by 1 leave the factors unchanged.
                scaleMatrix.Scale(((scaleX / 
                  TextNativeMethods.IntegerScale) * 1), 
                  ((scaleY / (TextNativeMethods.IntegerScale * 1))));
                shapeList = TextUtil.ConvertTextDataToShapes(textData, scaleMatrix);
                // YMirror modes slant with the text's own angle and then flip, so the slant is
                // mirrored as well. Other modes slant with the local angle, which is negated for X
                // mirroring.
                if (textMode == GcmTextMode.YMirror ||
                  textMode == GcmTextMode.YRingMirror)
                {
                    Ixtador.Conversion.Files.Readers.Gcm.Slant.GetSlantedObject(shapeList, 
                      gcmText.SlantAngle);
                    GetCharacterUpsideDown(shapeList);
                }
                else
                {
                    Ixtador.Conversion.Files.Readers.Gcm.Slant.GetSlantedObject(shapeList, 
                      (float)slantAngle);
                }
                // Vertical text with shapes takes its box from the converted shapes, which are
                // already in final units; otherwise the engine's box is used and rescaled.
                if (shapeList.Count != 0 && gcmText.TxtWritingDirection == 
                  TextDirection.Vertical)
                {
                    CalculateBoundingBox(shapeList, boundingBox);
                }
                else
                {
                    // An empty result gets a square box, with its height set to its width ([4]
                    // minus [0]), so a box spanning X 0 to 300 becomes 300 tall before scaling.
                    if (shapeList.Count == 0)
                    {
                        float bwidth = boundingBox[4] - boundingBox[0];
                        boundingBox[5] = boundingBox[1] + bwidth;
                        boundingBox[7] = boundingBox[1] + bwidth;
                    }
                    // ScaleBBox reads only [0], [1], [2] and [5], so of the two height writes
                    // above only [5] has an effect.
                    ScaleBBox(boundingBox, (scaleX / 20000f), (scaleY / 20000f));
                }
            }
            finally
            {
                if (scaleMatrix != null)
                {
                    scaleMatrix.Dispose();
                }
            }
            return shapeList;
        }
        /// <summary>
        /// Replaces boundingBox with the bounds that ShapeUtil.Boundary finds for the shapes; for
        /// an empty list the array is left as it was.
        /// </summary>
        private static void CalculateBoundingBox(List<IxtadorShape> shapeList, float[] boundingBox)
        {
            float sboxLowerLeftX = float.MaxValue;
            float sboxLowerLeftY = float.MaxValue;
            float eboxUpperRightX = float.MinValue;
            float eboxUpperRightY = float.MinValue;
            if (shapeList.Count != 0)
            {
                IxtadorRectangle shapesBoundary = new IxtadorRectangle();
                ShapeUtil.Boundary(shapeList, shapesBoundary);
				sboxLowerLeftX = shapesBoundary.LowerLeftPoint.X;
				eboxUpperRightX = shapesBoundary.UpperRightPoint.X;
				sboxLowerLeftY = shapesBoundary.LowerLeftPoint.Y;
				eboxUpperRightY = shapesBoundary.UpperRightPoint.Y;

				boundingBox[0] = sboxLowerLeftX;
                boundingBox[1] = sboxLowerLeftY;
                boundingBox[2] = eboxUpperRightX;
                boundingBox[3] = sboxLowerLeftY;
                boundingBox[4] = eboxUpperRightX;
                boundingBox[5] = eboxUpperRightY;
                boundingBox[6] = sboxLowerLeftX;
                boundingBox[7] = eboxUpperRightY;
            }
        }
        /// <summary>
        /// Mirrors a point across the X axis in place: (3, 5) becomes (3, -5).
        /// </summary>
        private static void GetCharacterUpsideDown(IxtadorPoint point)
        {
            point.Y = -(point.Y);
        }
        private static void GetCharacterUpsideDown(IxtadorLine line)
        {
            GetCharacterUpsideDown(line.StartPoint);
            GetCharacterUpsideDown(line.EndPoint);
        }
        /// <summary>
        /// Scales the lower-left corner, width and height by the factors and writes all four
        /// corners back; only [0], [1], [2] and [5] are read. Example with factors 0.5: a
        /// lower-left of (100, 200) with [2] at 300 and [5] at 600 becomes the box (50, 100) to
        /// (150, 300).
        /// </summary>
        private static void ScaleBBox(float[] bbox, double scaleX, double scaleY)
        {
            float sboxLowerLeftX = bbox[0];
            float sboxLowerLeftY = bbox[1];
            float lengthx = bbox[2] - sboxLowerLeftX;
            float lengthy = bbox[5] - sboxLowerLeftY;
            lengthx *= (float)scaleX;
            lengthy *= (float)scaleY;
            sboxLowerLeftX *= (float)scaleX;
            sboxLowerLeftY *= (float)scaleY;
            float eboxUpperRightX = sboxLowerLeftX + lengthx;
            float eboxUpperRightY = sboxLowerLeftY + lengthy;
            bbox[0] = sboxLowerLeftX;
            bbox[1] = sboxLowerLeftY;
            bbox[2] = eboxUpperRightX;
            bbox[3] = sboxLowerLeftY;
            bbox[4] = eboxUpperRightX;
            bbox[5] = eboxUpperRightY;
            bbox[6] = sboxLowerLeftX;
            bbox[7] = eboxUpperRightY;
        }
    }
}
