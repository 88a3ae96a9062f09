/*
 * Renders a font entry's glyph into a small frozen WPF image and caches it by name.
 * GetImageSourceFrom(FontEntry) looks up or creates the image. Creation asks the native text
 * library for the glyph's outline as an int array, draws that array with GDI+ onto a 32 by 32
 * bitmap, and then re-encodes the bitmap as PNG into a WPF BitmapImage. The cache is a static
 * dictionary shared by every caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Util;
using Ixtador.Framework.Native;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    static class YesOrNoControlFenneriaCode
    {
	    static Dictionary<string, BitmapSource> sMemoizedIdeographs = new Dictionary<string,BitmapSource>();

        public static BitmapSource GetImageSourceFrom(this FontEntry fontEntry)
        {
            if(fontEntry.FontEntryType == FontEntryType.None)
                return null;

            // The cache is keyed by Name only, so entries with the same name share one image, and
            // only the first call for each name pays for the native render.
            if(!sMemoizedIdeographs.ContainsKey(fontEntry.Name))
                sMemoizedIdeographs[fontEntry.Name] = YesOrNoControlFenneriaCode.DisplayIdeograph(fontEntry.Name, 32.0f, 32, 32);

            return sMemoizedIdeographs[fontEntry.Name];
        }

        static BitmapSource GetImageSourceFrom(System.Drawing.Bitmap bitmap)
        {
            MemoryStream ms = null;
            BitmapSource retval = default(BitmapSource);


            try
            {

                ms = new MemoryStream();
                bitmap.Save(ms, ImageFormat.Png);
                ms.Position = default(int);

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, which lets the finally block
                // dispose it. Freeze then makes the image read-only and usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
                image.Freeze();
                retval = image;
                return retval;
            }
            finally
            {
                if(ms != null)
                    ms.Dispose();
            }
        }

        private static BitmapSource DisplayIdeograph(string glyph, float height, int width, int lineHeight)
        {
            TtfReturnType lineType = TtfReturnType.OutlineOnly;
            // The same glyph string serves both as the font file name under the fonts folder and
            // as the text appended below.
            String fontFile = Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.Fonts, glyph);
            IntPtr fontData = IntPtr.Zero;
            float[] lineLocations = {};
            int count = 0;
            int[] result = {};

            IntPtr pText = TextNativeMethods.CreateAndInitializeTextHandle();

            TextNativeMethods.SetDefaults(pText);
            TextNativeMethods.SetFontFace(pText, fontFile);
            TextNativeMethods.SetFontStyle(pText, TtfFontStyle.Regular);
            TextNativeMethods.SetTextHeight(pText, lineHeight);
            TextNativeMethods.AppendCharacters(pText, glyph);
            fontData = (IntPtr)default(int);
            lineLocations = new  float[32];
            count = TextNativeMethods.GetOutLines(pText, 1, lineType, ref fontData, lineLocations);
            result = new int[count];

            // The outline is copied into managed memory before DeleteTtfData releases the native
            // buffer; swapping these two steps would read released memory.
            System.Runtime.InteropServices.Marshal.Copy(fontData, result, default(int), count);
            TextNativeMethods.DeleteTtfData(pText, fontData);
            TextNativeMethods.FinishText(pText);
            TextNativeMethods.ReleaseTextHandle(pText);

            Bitmap bmp = DisplayIdeograph(result, height, width, lineHeight);
            BitmapSource bmps = GetImageSourceFrom(bmp);
            bmp.Dispose();
            return bmps;
        }

        private static Bitmap DisplayIdeograph(int[] guts, float height, int width, int lineHeight)
        {
            Bitmap bmp = null;
            Graphics graph = null;
            System.Drawing.Drawing2D.Matrix matrix = default(System.Drawing.Drawing2D.Matrix);
            float invadvn = default(float);
            float xoffset = 0.0f;
            float yoffset = 0.0f;
            float x = default(float);
            float y = default(float);
            int i = default(int);

            bmp = new Bitmap(width, lineHeight);
            graph = Graphics.FromImage(bmp);
            graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            matrix = new System.Drawing.Drawing2D.Matrix();
            // Moves the origin to the bottom pixel row and, together with the negative y scale
            // below, flips the y axis, so outline coordinates that grow upward land higher in the
            // bitmap. With lineHeight 32, an outline point at y 0 is drawn on row 31.
            matrix.Translate(0.0f, lineHeight - 1.0f);

            invadvn = height / (TextNativeMethods.IntegerScale);
            matrix.Scale(invadvn, -invadvn);
            graph.Transform = matrix;
            xoffset = 0.0f;
            yoffset = 0.0f;
            // The array is read as records of five ints. Opcode 0 moves the pen by fields 1 and 2.
            // Opcode 1 draws a line by fields 3 and 4. Opcode 3 marks a one-unit square at the
            // current point, then moves by fields 1 and 2. Other opcodes are skipped.
            for(i = default(int); i < guts.Length; i += 5)
            {
                if(guts[i] == 0)
                {
                    xoffset += guts[i + 1];
                    yoffset += guts[i + 2];
                }
                else if(guts[i] == 1)
                {
                    x = xoffset;
                    y = yoffset;
                    xoffset += guts[i + 3];
                    yoffset += guts[i + 4];
                    graph.DrawLine(Pens.Black, x, y, xoffset, yoffset);
                }
                else if(guts[i] == 3)
                {
                    x = xoffset;
                    y = yoffset;
                    xoffset += guts[i + 1];
                    yoffset += guts[i + 2];
                    graph.DrawRectangle(Pens.Black, x, y, 1.0f, 1.0f);
                }
            }

            graph.Dispose();
            return bmp;
        }
    }
}
