using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Reads raster images into logo (CBN) data.
    /// </summary>
    internal static class RWUtilities
    {
        /// <summary>
        /// Traces the dark pixels of a PNG row by row into CBN records: a move record (2, dx, dy)
        /// to the start of each run of dark pixels and a line record (1, dx, dy) along it, one unit
        /// per pixel, with y counted from the bottom row. The rectangle receives the image's extent.
        /// Returns false when the file holds no dark pixel.
        /// </summary>
        internal static bool LoadImageFromPng(string fileName, ref float[] cbnData, IxtadorRectangle rect)
        {
            List<float> records = new List<float>();
            float penX = 0f;
            float penY = 0f;
            using (Bitmap bitmap = new Bitmap(fileName))
            {
                for (int row = 0; row < bitmap.Height; row++)
                {
                    float y = bitmap.Height - 1 - row;
                    int column = 0;
                    while (column < bitmap.Width)
                    {
                        if (!IsDark(bitmap.GetPixel(column, row)))
                        {
                            column++;
                            continue;
                        }
                        int start = column;
                        while (column < bitmap.Width && IsDark(bitmap.GetPixel(column, row)))
                        {
                            column++;
                        }
                        records.AddRange(new float[] { 2f, start - penX, y - penY });
                        records.AddRange(new float[] { 1f, column - start, 0f });
                        penX = column;
                        penY = y;
                    }
                }
                rect.LeftBottom = new IxtadorPoint(0f, 0f);
                rect.RightTop = new IxtadorPoint(bitmap.Width, bitmap.Height);
            }
            cbnData = records.ToArray();
            return records.Count > 0;
        }

        /// <summary>
        /// A pixel is dark when it is mostly opaque and its brightness is below one half.
        /// </summary>
        private static bool IsDark(Color color)
        {
            return color.A >= 128 && color.GetBrightness() < 0.5f;
        }
    }
}
