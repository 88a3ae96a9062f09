using System;
using System.Drawing;
using System.IO;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Bitmaps kept as base64 strings (a laser or hatch profile's sample image).
    /// </summary>
    internal static class BitmapUtil
    {
        /// <summary>
        /// The bitmap a base64 string holds; null for a null or empty string (a profile without
        /// an image).
        /// </summary>
        public static Bitmap StringToBitmap(string byteString)
        {
            if (string.IsNullOrEmpty(byteString))
                return null;

            using (var stream = new MemoryStream(Convert.FromBase64String(byteString)))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
