using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Ixtador.Framework.Util;
using System.Windows.Media.Imaging;
using System.Windows;

namespace A
{
    /// <summary>
    /// Class to store the resources required by the Smapi
    /// </summary>
    internal static class SmapiResources
    {
        /// <summary>
        /// The cache is keyed by font file name and is not synchronized. Each entry lives for the
        /// life of the process.
        /// </summary>
        private static readonly Dictionary<string, BitmapSource> cache = new Dictionary<string, BitmapSource>();
        /// <summary>
        /// Method to load the resources for a specified <paramref name="resource"/>
        /// </summary>
        /// <returns>Returns the <see cref="BitmapSource"/> resource associated with <paramref name="resource"/></returns>
        public static BitmapSource GetImage(string resource)
        {
            if (!SmapiResources.cache.ContainsKey(resource))
            {
                // Each name is rendered only once, at font size 80 on a 1024x1024 bitmap.
                SmapiResources.cache[resource] = SmapiResources.RenderFontImage(resource, 80.00f, 1024, 1024);
            }
            return SmapiResources.cache[resource];
        }

        /// <summary>
        /// Converts from System.Drawing.Bitmap to System.Windows.Media.Imaging.BitmapSource through the Stream
        /// </summary>
        private static BitmapSource ToBitmapSource(Bitmap source)
        {
            using (var stream = new MemoryStream())
            {
                source.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                stream.Position = 0;
                BitmapImage result = new BitmapImage();
                result.BeginInit();
                // OnLoad reads the whole stream during EndInit, so disposing the stream afterwards
                // is allowed. Freeze makes the image usable from other threads.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                result.Freeze();
                return result;
            }
        }

        private static BitmapSource RenderFontImage(string name, float fontSize, int width, int height)
        {
            TtfReturnType ttfReturnType = TtfReturnType.VECTOR;
            // The same name is used both as the font file, relative to the startup folder, and as
            // the font to select.
            string fontPath = Path.Combine(System.Windows.Forms.Application.StartupPath, name);
            IntPtr intPtr = TtfInterop.Ttfcreate();
            int num = TtfInterop.Ttf_Initialize(intPtr);
            TtfInterop.Ttf_InitializeTtfFont(intPtr, fontPath);
            int fontstyle = TtfInterop.Ttf_EnumerateFonts(intPtr, TtfFontStyle.NONE);
            int fontHeight = TtfInterop.Ttf_SetFontHeight(intPtr, 1f);
            int selected = TtfInterop.Ttf_SelectFont(intPtr, name);
            IntPtr intPtr2 = TtfInterop.Ttf_CreateTtfCharacterInformation(4);
            float[] array = new float[1];
            int num2 = TtfInterop.Ttf_GetGlyphs(intPtr, 4, ttfReturnType, ref intPtr2, array);
            // The return value of Ttf_GetGlyphs is used as the number of ints to copy out of the
            // native buffer.
            int[] array2 = new int[num2];
            System.Runtime.InteropServices.Marshal.Copy(intPtr2, array2, 0, num2);
            TtfInterop.Ttf_ReleaseTtfCharacterInformation(intPtr, intPtr2);
            int status = TtfInterop.Ttf_Unload(intPtr);
            // The native handle is released before drawing. array2 is a managed copy, so it stays
            // valid.
            TtfInterop.Ttfdestroy(intPtr);
            Bitmap bitmap = SmapiResources.DrawGeometry(array2, fontSize, width, height);
            BitmapSource result = SmapiResources.ToBitmapSource(bitmap);
            bitmap.Dispose();
            return result;
        }

        /// <summary>
        /// Takes a given font string and resutrns a bitmap based on the string converted into Line segments within a bounding rectangle based on the supplied properties
        /// </summary>
        private static Bitmap DrawGeometry(int[] geometry, float fontSize, int width, int height)
        {
            // Geometry is read as records of six ints, and each move is relative to the current
            // pen position.
            Bitmap bitmap = new Bitmap(width, height);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Matrix matrix = new Matrix();
            // The translate moves the origin to the bottom edge. The negative Y scale flips the y-up
            // glyph coordinates to screen space. Example: size 80 gives a scale of about 6.58.
            matrix.Translate(0f, (float)height);
            float num = fontSize / 12.1580677f;
            matrix.Scale(num, -num);
            graphics.Transform = matrix;
            float num2 = 0f;
            float num3 = 0f;
            for (int i = 0; i < geometry.Length; i += 6)
            {
                // Code 999999 moves the pen by fields 4 and 5 without drawing. Code 5 draws a line
                // by the deltas in fields 1 and 2. Code 10 marks a dot at the current position and
                // then moves. Other codes are skipped.
                if (geometry[i] == 999999)
                {
                    num2 += (float)geometry[i + 4];
                    num3 += (float)geometry[i + 5];
                }
                else if (geometry[i] == 5)
                {
                    float num4 = num2;
                    float num5 = num3;
                    num2 += (float)geometry[i + 1];
                    num3 += (float)geometry[i + 2];
                    graphics.DrawLine(System.Drawing.Pens.Black, num4, num5, num2, num3);
                }
                else if (geometry[i] == 10)
                {
                    float num6 = num2;
                    float num7 = num3;
                    num2 += (float)geometry[i + 1];
                    num3 += (float)geometry[i + 2];
                    graphics.DrawEllipse(System.Drawing.Pens.Black, num6, num7, 1f, 1f);
                }
            }
            graphics.Dispose();
            return bitmap;
        }
    }
}
