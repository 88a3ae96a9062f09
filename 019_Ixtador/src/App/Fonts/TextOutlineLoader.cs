using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Globalization;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;

namespace App.Fonts
{
    /********************************************************************/
    /// <summary>
    /// Loads glyph outlines of a font as shapes.
    /// </summary>
    internal sealed class TextOutlineLoader : IDisposable
    {
        private const int kTtfPointTypeMoveto = 40;
        private const int kTtfPointTypeLineto = 41;
        /// <summary>
        /// Native outline coordinates are divided by this to give shape units. A raw delta sum of
        /// 20000 becomes 1.0.
        /// </summary>
        private const float kPixelToPointConv = 20000f;

        private IntPtr textHandle;

        #region [Class Constructors]
        /************************************************************/
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TextOutlineLoader()
        {
            // 
            // Create and initialize the text handle.
            // 
            this.textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
        }
       #endregion

        #region [Public Methods]
        /***********************************************/
        /// <summary>
        /// Change the font face and style.
        /// </summary>
        /// <param name="fontFace"></param>
        /// <param name="fontStyle"></param>
        public void SetFont(string fontFace, FontStyle fontStyle)
        {
            // Pending text is flushed before the defaults are reset. Otherwise the new face and
            // style would apply to text that is already appended.
            int finished;
            // 
            // Finish any existing text.
            // 
            finished = TextNativeMethods.FinishText(this.textHandle);

            // 
            // Set the defaults.
            // 
            TextNativeMethods.SetDefaults(this.textHandle);

            // 
            // Set the face of the text.
            // 
            TextNativeMethods.SetFontFace(this.textHandle, fontFace);

            // 
            // Set the style of the text.
            // 
            TextNativeMethods.SetFontStyle(this.textHandle,
                ToTtfFontStyle(fontStyle));

            // 
            // Set the text height to unity, because we don't care about that here.
            // 
            TextNativeMethods.SetTextHeight(this.textHandle, 1f);

            // 
            // Finish the text.
            // 
            finished = TextNativeMethods.FinishText(this.textHandle);
        }

        /***********************************************/
        /// <summary>
        /// Gets the outlines for the given text
        /// </summary>
        /// <returns></returns>
        public IList<IxtadorShape> GetGlyphShapes(char text, float[] transMatrix)
        {
            // Appends one character and reads its outline as a polyline stream. Each record is 4
            // ints: a command, dx and dy relative to the previous point, and one unused value.
            // Coordinates accumulate from the origin.
            List<IxtadorShape> pathList = new List<IxtadorShape>();

            // 
            // Convert the text to a string.
            // 
            string theText = Convert.ToString(text, CultureInfo.InvariantCulture);

            // 
            // Append the text.
            // 
            int appended = TextNativeMethods.AppendCharacters(this.textHandle, theText);

            // 
            // Get the ttf data. 
            //
            IntPtr ttfData = IntPtr.Zero;
            TtfReturnType resultType = TtfReturnType.OutlineOnly;
            int len = TextNativeMethods.GetOutLines(this.textHandle, -1, resultType,
                ref ttfData, transMatrix);

            // 
            // Copy over the ttf array into the managed int array.
            // 
            int[] rgTtfReturn = new int[len];
            bool previousBeginType = false;
            int prevX = 0;
            int prevY = 0;
            IxtadorPath currentPath =
                (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorPolyline currPolyline =
                (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            Marshal.Copy(ttfData, rgTtfReturn, 0, len);
            // The native buffer is freed right after the copy. rgTtfReturn is the only data that
            // stays valid after this point.
            TextNativeMethods.DeleteTtfData(textHandle, ttfData);

            // 
            // Finish and flush the text.
            // 
            int finished = TextNativeMethods.FinishText(this.textHandle);

            // 
            // Work with the return array.
            // 
            for (int i = 0; i <= len - 4; i += 4)
            {
                // 
                // Get the command and x,y offsets.
                // 
                int command = rgTtfReturn[i];
                int offX = rgTtfReturn[i + 1];
                int offY = rgTtfReturn[i + 2];

                // A move closes the current polyline into the path. The path itself goes out only
                // when a line came before the move, so moves in a row fold into one point.
                switch (command)
                {
                    case kTtfPointTypeMoveto:
                        if (currentPath != null)
                        {
                            if (currPolyline != null)
                            {
                                if (currPolyline.Vertices.Count > 0)
                                {
                                    currentPath.SubpathList.Add(new PolylineSubpath(currPolyline));
                                    if (currentPath.SubpathList.Count == 1)
                                    {
                                        currentPath.StartPointOfPath = currPolyline.Vertices[0].Clone();
                                        // A fresh polyline is made only after the first subpath.
                                        // Later subpaths keep the same object, so its vertices
                                        // keep growing.
                                        currPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                                    }
                                }
                            }
                            if (!previousBeginType)
                            {
                                if (currentPath.SubpathList.Count > 0)
                                {
                                    pathList.Add(currentPath);
                                    currentPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                                }
                            }
                        }
                        prevX += offX;
                        prevY += offY;
                        previousBeginType = true;
                        break;
                    case kTtfPointTypeLineto: // a drawn line (or beginning)
                        // The first line of a polyline also records the pen position left by the
                        // preceding moves as its start vertex.
                        if (currPolyline.Vertices.Count == 0)
                        {
                            currPolyline.Vertices.Add(new IxtadorPoint(prevX / kPixelToPointConv,
                                prevY / kPixelToPointConv));
                        }
                        prevX += offX;
                        prevY += offY;
                        currPolyline.Vertices.Add(new IxtadorPoint(
                            prevX / kPixelToPointConv,
                            prevY / kPixelToPointConv));
                        previousBeginType = false;
                        break;
                    default:
                        break;
                }
            }
            // Flushes the open polyline and path. When the stream ends with a move, the path is
            // not added.
            if (currPolyline != null)
            {
                if (currPolyline.Vertices.Count > 0)
                {
                    currentPath.SubpathList.Add(new PolylineSubpath(currPolyline));
                    if (currentPath.SubpathList.Count == 1)
                    {
                        currentPath.StartPointOfPath = currPolyline.Vertices[0].Clone();
                    }
                }
            }

            if (!previousBeginType)
            {
                if (currentPath.SubpathList.Count > 0)
                {
                    pathList.Add(currentPath);
                }
            }

            return pathList;
        }

        /// <summary>
        /// Gets the glyph to baseline offset
        /// </summary>
        /// <param name="fontFace"></param>
        /// <param name="scaleFactor"></param>
        public static double MeasureDescent(string fontFace, double scaleFactor)
        {
            // Returns scaleFactor times the ratio of the Fract field of the glyph origin's Y for
            // 'A' to (ascent + descent - internal leading). The font is created 2048 units high on
            // the display DC.
            double offsetFactor = 0.0;

            TextMetric textMetric = new TextMetric();
            GlyphMetrics glyphMetrics = new GlyphMetrics();

            // 
            // Matrix to set up the call, requesting no transformation for the font.
            // An identity matrix, basically.
            // 
            Fixed x = new Fixed();
            // The value 1.0 in 16.16 fixed point means eM11 = eM22 = 1 and eM12 = eM21 = 0, which
            // is the identity.
            x.Fract = 0x0000;
            x.FixedValue = 0x0001;

            Fixed y = new Fixed();
            y.Fract = 0x0000;
            y.FixedValue = 0x0000;

            // 
            // Create a font.
            // 
            LogFont fontSpec = new LogFont();

            // 
            // Construct a font from the font manager
            // 
            fontSpec.Height = 2048;
            fontSpec.Weight = FontWeight.FW_NORMAL;
            fontSpec.Quality = FontQuality.DRAFT_QUALITY;
            fontSpec.PitchAndFamily = FontPitchAndFamily.VARIABLE_PITCH |
                FontPitchAndFamily.FF_SWISS;
            fontSpec.OutPrecision = FontOutPrecision.OUT_STROKE_PRECIS;
            fontSpec.ClipPrecision = FontClipPrecision.CLIP_STROKE_PRECIS;
            fontSpec.FaceName = fontFace;

            Mat2 transformationMatrix = new Mat2();
            transformationMatrix.SetEM11(x);
            transformationMatrix.SetEM22(x);
            transformationMatrix.SetEM12(y);
            transformationMatrix.SetEM21(y);

            // 
            // Get an information context.
            // 
            IntPtr hdc = Gdi32NativeMethods.CreateDC("DISPLAY", null, null, IntPtr.Zero);

            // 
            // Create the font.
            // 
            IntPtr hFont = Gdi32NativeMethods.CreateFontIndirect(ref fontSpec);

            // 
            // Select the font into the DC
            // 
            IntPtr hOldFont = Gdi32NativeMethods.SelectObject(hdc, hFont);

            // 
            // use the DCs font
            // 
            Gdi32NativeMethods.GetTextMetrics(hdc, ref textMetric);

            // 
            // what is the size of the em in displaydriver units
            // 
            int rc = Gdi32NativeMethods.GetTextMetrics(hdc, ref textMetric);

            // read metrics from font
            uint rc2 = Gdi32NativeMethods.GetGlyphOutline(hdc, 'A', GlyphOutlineFormat.GGO_NATIVE,
               out glyphMetrics, 0, IntPtr.Zero, ref transformationMatrix);
            offsetFactor = glyphMetrics.GMGlyphOriginPoint.Y.Fract /
                  ((double)(textMetric.TMAscent + textMetric.TMDescent -
                  textMetric.TMInternalLeading));

            // 
            // Clean up the font creation.
            // 
            IntPtr hr = Gdi32NativeMethods.SelectObject(hdc, hOldFont);
            // The old font is selected back in before the delete, because GDI does not free a font
            // that is still selected into a DC.
            Gdi32NativeMethods.DeleteObject(hFont);

            // 
            // Delete the DC, no longer needed
            // 
            uint delRC = Gdi32NativeMethods.DeleteDC(hdc);
            return scaleFactor * offsetFactor;
        }

        #endregion

        #region [IDisposable Members]
        /***********************************************/
        /// <summary>
        /// Perform a deterministic cleanup
        /// </summary>
        public void Dispose()
        {
            // 
            // Release the text handle.
            // 
            if (textHandle != IntPtr.Zero)
            {
                TextNativeMethods.ReleaseTextHandle(textHandle);
                textHandle = IntPtr.Zero;
            }
        }

        /***********************************************/
        /// <summary>
        /// Converts the given font style to a native TTF expected style.
        /// </summary>
        internal static TtfFontStyle ToTtfFontStyle(FontStyle fontStyle)
        {
            TtfFontStyle style;
            // 
            // Create a new enum for native font styles.
            // 
            if (fontStyle == FontStyle.Bold)
            {
                style = TtfFontStyle.Bold;
            }
            else if (fontStyle == FontStyle.Italic)
            {
                style = TtfFontStyle.Italic;
            }
            else if (fontStyle == (FontStyle.Bold | FontStyle.Italic))
            {
                style = TtfFontStyle.Bold | TtfFontStyle.Italic;
            }
            else
                style = TtfFontStyle.Regular;

            return style;
        }
        #endregion
    }
}
