using System.Collections.Generic;
using Ixtador.Framework.Barcode;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Reads the bar data of the barcode engine (BarcodeData): its rectangles are four floats
    /// each, two opposite corners (x1, y1, x2, y2). The results are flat x, y point lists.
    /// </summary>
    public static class BarcodeDataUtil
    {
        /// <summary>
        /// The outlines of the module rectangles, or null when the data has none.
        /// </summary>
        public static float[] GetBarlineOutlineData(BarcodeData barcodeData)
        {
            if (barcodeData == null || barcodeData.Length == 0)
            {
                return null;
            }

            return GetRectangleOutlines(barcodeData.ModuleRectFloats);
        }

        /// <summary>
        /// The module rectangles as the engine gives them (two corner points each), or null when
        /// the data has none.
        /// </summary>
        public static float[] GetBarlineFilledData(BarcodeData barcodeData)
        {
            if (barcodeData == null || barcodeData.Length == 0)
            {
                return null;
            }

            return (float[])barcodeData.ModuleRectFloats.Clone();
        }

        /// <summary>
        /// The four edges of each rectangle as line segments, start and end point each, running
        /// round from the first corner: (x1,y1)-(x2,y1), (x2,y1)-(x2,y2), (x2,y2)-(x1,y2),
        /// (x1,y2)-(x1,y1). Null gives an empty list.
        /// </summary>
        internal static float[] GetRectangleOutlines(float[] rectangles)
        {
            List<float> outlines = new List<float>();
            for (int i = 0; rectangles != null && i + 3 < rectangles.Length; i += 4)
            {
                float x1 = rectangles[i];
                float y1 = rectangles[i + 1];
                float x2 = rectangles[i + 2];
                float y2 = rectangles[i + 3];
                outlines.AddRange(new[] { x1, y1, x2, y1, x2, y1, x2, y2, x2, y2, x1, y2, x1, y2, x1, y1 });
            }

            return outlines.ToArray();
        }
    }
}
