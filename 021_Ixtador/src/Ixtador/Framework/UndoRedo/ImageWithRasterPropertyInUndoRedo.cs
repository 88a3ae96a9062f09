using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Ixtador.Framework.Shapes;
using System.Runtime.InteropServices;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// The raster/image data stored in undo/redo, especially the image related data is recorded for supporting
    /// complicated undo/redo operation.
    /// </summary>
    public class ImageWithRasterPropertyInUndoRedo : ImageWithoutRasterPropertyInUndoRedo
    {
        /// <summary>
        /// data of image, the memory should not be movable over the time
        /// </summary>
        private byte[] dataBytes;
        /// <summary>
        /// palette data of an indexed image
        /// </summary>
        private byte[] strideDataBytes;
        /// <summary>
        /// image stride and palette entry count
        /// </summary>
        private int stride, odlStride; 
        /// <summary>
        /// image width, height
        /// </summary>
        private int height, width; 
        /// <summary>
        /// pixel format of this image
        /// </summary>
        private PixelFormat pixelFormat;

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageWithRasterPropertyInUndoRedo() : base()
        {
        }

        /// <summary>
        /// Copy image property from the IxtadorImage
        /// </summary>
        /// <param name="sourceImage">source image</param>
        public override void CopyFromIxtadorImage(IxtadorImage sourceImage)
        {
            // Base properties are copied first, then the pixel and palette data held by this
            // class.
            base.CopyFromIxtadorImage(sourceImage);
            CopyPropertyFromIxtadorImage(sourceImage);
        }

        /// <summary>
        /// Copy image property from the IxtadorImage for other properties than base class
        /// </summary>
        /// <param name="sourceImage"></param>
        unsafe private void CopyPropertyFromIxtadorImage(IxtadorImage sourceImage)
        {
            //get the bitmap from the source image
            Bitmap bmp = Ixtador.Framework.Util.ImageUtil.GetBitmap(sourceImage);
            // With no bitmap, dataBytes stays null, and Serialize then records that no pixel data
            // exists.
            if(bmp != null)
            {
                //lock the bitmap
                BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), 
                    ImageLockMode.ReadWrite, bmp.PixelFormat);
                width = bitmapData.Width;
                height = bitmapData.Height;
                stride = bitmapData.Stride;
                pixelFormat = bitmapData.PixelFormat;
                //the number of bytes the image takes. 
                int count = stride * height;
                
                dataBytes = new byte[count];
                IntPtr imagePtr = bitmapData.Scan0;
                Marshal.Copy(imagePtr, dataBytes, 0, count);
                // The pixels are copied out before UnlockBits, after which Scan0 must not be read.
                bmp.UnlockBits(bitmapData);

                if (pixelFormat == PixelFormat.Format8bppIndexed || pixelFormat == PixelFormat.Format4bppIndexed ||
                    pixelFormat == PixelFormat.Format1bppIndexed)
                {
                    //grayscale does not exist in PixelFormat
                    odlStride = bmp.Palette.Entries.Length;
                    // Each palette entry takes 4 bytes, stored in A, R, G, B order; a 256-entry
                    // palette needs 1024 bytes.
                    strideDataBytes = new byte[4 * odlStride];
                    int ind = 0;
                    Color[] entries = bmp.Palette.Entries;
                    for (int i = 0; i < entries.Length; i++)
                    {
                        ind = i * 4;
                        strideDataBytes[ind] = (entries[i].A);
                        strideDataBytes[ind + 1] = (entries[i].R);
                        strideDataBytes[ind + 2] = (entries[i].G);
                        strideDataBytes[ind + 3] = (entries[i].B);

                    }
                    
                } 
            }
        }

        /// <summary>
        /// Copy image property to the IxtadorImage
        /// </summary>
        /// <param name="destinationImage">destination image</param>
        public override void CopyToIxtadorImage(IxtadorImage destinationImage)
        {
            base.CopyToIxtadorImage(destinationImage);
            CopyPropertyToIxtadorImage(destinationImage);
        }

        /// <summary>
        /// Copy image property to the IxtadorImage for other properties than base class
        /// </summary>
        /// <param name="destinationImage"></param>
        private void CopyPropertyToIxtadorImage(IxtadorImage destinationImage)
        {
            //to write the data pointer directly
            int number = stride * height;
            // The unmanaged buffer holds a copy, so the bitmap built on it never points into the
            // managed array, which the garbage collector can move.
            IntPtr bitsPtr = Marshal.AllocHGlobal(number);
            Marshal.Copy(dataBytes, 0, bitsPtr, number);
            //create a new bitmap to protect original data
            Bitmap bitmap = new Bitmap(width, height, stride, pixelFormat, bitsPtr);

            // The palette is rebuilt only for indexed formats, which matches the formats whose
            // palette was captured.
            if (pixelFormat == PixelFormat.Format8bppIndexed || pixelFormat == PixelFormat.Format4bppIndexed ||
                   pixelFormat == PixelFormat.Format1bppIndexed)
            {
                int ind = 0;
                ColorPalette palette = bitmap.Palette;

                // Only as many entries as both the stored palette and the new bitmap's palette
                // hold are copied, so a mismatch in size never indexes past either array.
                int entryCount = Math.Min(odlStride, palette.Entries.Length);
                for (int i = 0; i < entryCount; i++)
                {
                    ind = i*4;
                    palette.Entries[i] = System.Drawing.Color.FromArgb(strideDataBytes[ind],
                        strideDataBytes[ind + 1], strideDataBytes[ind + 2], strideDataBytes[ind + 3]);
                }
                // Bitmap.Palette returns a copy, so the edited palette takes effect only when it
                // is assigned back.
                bitmap.Palette = palette;
            }
            
            // A second Bitmap copies the pixels out of the bitmap built on the unmanaged buffer,
            // so the image handed to destinationImage owns its own pixel data.
            destinationImage.ImageMagickImageData = Ixtador.Framework.Util.ImageUtil.GetMagickImage(new Bitmap(bitmap));
        }

        /// <summary>
        /// Serialize this class when undo/redo serliaztion is needed(when reopening some time after close document).
        /// </summary>
        /// <param name="writer"></param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            //record whether data is null
            if (dataBytes == null)
            {
                // The false flag means no pixel data follows; Deserialize reads this flag first.
                writer.Serialize(false);
                return;
            }
            writer.Serialize(true);

            bool hasStrideData = false;
            //grayscale does not exist in pixel format.
            if (pixelFormat == PixelFormat.Format8bppIndexed || pixelFormat == PixelFormat.Format4bppIndexed ||
                                   pixelFormat == PixelFormat.Format1bppIndexed)
                hasStrideData = true;

            // The field order written here must match the read order in Deserialize: width,
            // height, palette flag, palette, stride, format, data.
            writer.Serialize(width);
            writer.Serialize(height);
            writer.Serialize(hasStrideData);
            if (hasStrideData)
            {
                writer.Serialize(odlStride);
                writer.SerializeByteArray(strideDataBytes);
            }
            writer.Serialize(stride);
            writer.Serialize((int)pixelFormat);
            writer.SerializeByteArray(dataBytes);
        }

        /// <summary>
        /// Deserialize this class when undo/redo serliaztion is needed(when reopening some time after close document).
        /// </summary>
        /// <param name="reader"></param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            // This flag mirrors the null check in Serialize; when it is false, dataBytes is left
            // null.
            if (reader.ReadBoolean())
            {
                //the changed image data is saved
                int padNum = 4;
                width = reader.Deserialize();
                height = reader.Deserialize();
                // The dimensions are checked before any buffer is sized from them.
                if (width <= 0 || height <= 0)
                    throw new InvalidDataException("Invalid image dimensions in undo/redo data.");
                if (reader.ReadBoolean())
                {
                    //for these formats, the palette exists
                    padNum = reader.Deserialize();
                    // The upper bound keeps 4 * padNum from overflowing int when the palette
                    // buffer is sized.
                    if (padNum < 0 || padNum > int.MaxValue / 4)
                        throw new InvalidDataException("Invalid palette entry count in undo/redo data.");
                    strideDataBytes = reader.DeserializeByteArray(4 * padNum);
                    odlStride = padNum;
                }
                //align by DWORD
                stride = reader.Deserialize();
                pixelFormat = (PixelFormat)reader.Deserialize();
                // The minimum row size is width times bits per pixel, rounded up to whole bytes;
                // for example, 10 pixels at 4 bpp gives (40 + 7) / 8 = 5 bytes.
                long minStride = ((long)width * Image.GetPixelFormatSize(pixelFormat) + 7) / 8;
                // The stride times height product is checked as a long so that the int
                // multiplication below cannot overflow.
                if (stride <= 0 || stride < minStride || (long)stride * height > int.MaxValue)
                    throw new InvalidDataException("Invalid image stride in undo/redo data.");
                int number = stride * height;
                dataBytes = reader.DeserializeByteArray(number);

            }
            else
            {
                //the changed image data not saved
                dataBytes = null;
            }
        }

    }
}
