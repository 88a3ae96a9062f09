/*
 * Converts images between System.Drawing bitmaps and Magick.NET images by passing them through an
 * in-memory encoded stream. It also tests two bitmaps for equality by size, pixel format, raw
 * locked pixel bytes and, for indexed formats, palette colours. A null input to either conversion
 * returns null instead of throwing.
 */
using Ixtador.Framework.Shapes;
using ImageMagick;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Ixtador.Framework.Util
{
    public static class ImageUtil
    {
        /// <summary>
        /// Returns false at once if the dimensions or pixel format differ; otherwise it locks both
        /// bitmaps for reading, runs the byte and palette checks below, and unlocks both before
        /// returning.
        /// </summary>
        public static unsafe bool IsEquals(Bitmap bitmap1, Bitmap bitmap2)
        {
            bool result = (bitmap1.Height == bitmap2.Height && bitmap1.Width == bitmap2.Width && bitmap1.PixelFormat == bitmap2.PixelFormat);
            if (result)
            {
                BitmapData data1 = bitmap1.LockBits(new Rectangle(0, 0, bitmap1.Width, bitmap1.Height), ImageLockMode.ReadOnly, bitmap1.PixelFormat);
                BitmapData data2 = bitmap2.LockBits(new Rectangle(0, 0, bitmap2.Width, bitmap2.Height), ImageLockMode.ReadOnly, bitmap2.PixelFormat);
                // Stride is the byte length of one locked row, padding included, so Stride times
                // Height covers the whole buffer; for example, width 3 at 24bpp holds 9 data bytes
                // in a 12-byte stride.
                int length1 = data1.Stride * data1.Height;
                byte[] bytes1 = new byte[length1];
                // Copies the unmanaged pixel memory into a managed array so it can be compared
                // with plain indexing.
                System.Runtime.InteropServices.Marshal.Copy(data1.Scan0, bytes1, 0, length1);

                int length2 = data2.Stride * data2.Height;
                byte[] bytes2 = new byte[length2];
                System.Runtime.InteropServices.Marshal.Copy(data2.Scan0, bytes2, 0, length2);

                if (length1 == length2)
                {
                    // Stops at the first differing byte.
                    for (int x = 0; x < length1; x++)
                    {
                        if (bytes1[x] != bytes2[x])
                        {
                            result = false;
                            break;
                        }
                    }
                }
                if (result)
                {
                    // Indexed formats store palette indices rather than colours, so identical
                    // bytes can still mean different colours; the palette entries are compared as
                    // well.
                    if (data1.PixelFormat == PixelFormat.Format1bppIndexed || data1.PixelFormat == PixelFormat.Format4bppIndexed || data1.PixelFormat == PixelFormat.Format8bppIndexed)
                    {
                        int length = bitmap1.Palette.Entries.Length;
                        var pal1 = bitmap1.Palette;
                        int length2_1 = bitmap2.Palette.Entries.Length;
                        var pal2 = bitmap2.Palette;
                        if (length == length2_1)
                        {
                            // x advances by 4 and y = x / 4, so y visits each palette index from 0
                            // to length - 1 once, and every entry must match on all four channels.
                            for (int x = 0; x < (4 * length); x += 4)
                            {
                                int y = x / 4;
                                result = (pal1.Entries[y].B == pal2.Entries[y].B && pal1.Entries[y].G == pal2.Entries[y].G && pal1.Entries[y].R == pal2.Entries[y].R && pal1.Entries[y].A == pal2.Entries[y].A);
                                if (!result)
                                {
                                    break;
                                }
                            }
                        }

                    }
                }
                // Unlocking happens only after all reads from the locked buffers are finished.
                bitmap1.UnlockBits(data1);
                bitmap2.UnlockBits(data2);
            }
            return result;
        }
        public static Bitmap GetBitmap(MagickImage magickImage)
        {
            Bitmap bmp = null;
            if (magickImage != null)
            {
                // The stream is not disposed here; a Bitmap built from a stream keeps reading from
                // it for its whole lifetime.
                MemoryStream ms = new MemoryStream();
                // Encodes the image in its current format and rewinds the stream so the Bitmap
                // constructor reads from the start.
                magickImage.Write(ms);
                ms.Seek(0, SeekOrigin.Begin);
                bmp = new Bitmap(ms);
            }
            return bmp;
        }

        /// <summary>
        /// A null ImageMagickImageData gives null through the overload above, but a null image
        /// throws when its property is read.
        /// </summary>
        public static Bitmap GetBitmap(IxtadorImage image)
        {
            return GetBitmap(image.ImageMagickImageData);

        }

        public static MagickImage GetMagickImage(Bitmap bitmap)
        {
            MagickImage result = null;
            if (bitmap != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Encodes as BMP and rewinds so Magick.NET decodes from the first byte; the
                    // stream is disposed once the MagickImage has been built.
                    bitmap.Save(ms, ImageFormat.Bmp);
                    ms.Seek(0, SeekOrigin.Begin);
                    result = new MagickImage(ms);
                }
            }
            return result;
        }
    }
}
