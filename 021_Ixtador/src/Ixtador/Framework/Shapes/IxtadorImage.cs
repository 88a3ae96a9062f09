/*
 * Holds an image shape's placement values (location, width, height, angle and italic skew)
 * together with its pixels as an ImageMagick image, and writes them to and reads them from a
 * binary stream. For version v1_10_3 and later, the pixels are stored as PNG bytes compressed with
 * Deflate behind a length prefix. Older data holds a raw GDI+ bitmap with an optional palette,
 * which Deserialize rebuilds and converts. Assigning a different image through
 * ImageMagickImageData draws a new sequence id from IdFactory, so holders can detect new pixels by
 * comparing ids. Dispose hands the shape to the ResourceHandler, if one is set, and drops the
 * image.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;
using ImageMagick;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Represents an image shape.
    /// </summary>
    public class IxtadorImage : IxtadorShape, IBinarySerializable, IDisposable
    {
        #region Fields

        float width;
        float height;
        float angle;
        IxtadorPoint location;
        float italicAngle;
        private int imageDataChangeSequenceId;

        private MagickImage imageData;

        private object syncRoot;

        private IResourceHandler resourceHandler;

        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// ResourceHandler starts as null, so Dispose skips deallocation until a handler is
        /// assigned.
        /// </summary>
        public IxtadorImage()
        {
            Manipulator = new ImageManipulator();
            location = new IxtadorPoint();
            ItalicCharactersVertically = false;
            resourceHandler = null;
        }

        #endregion

        #region Properties

        public float ImageWidth
        {
            get { return width; }
            set { width = value; }
        }

        public float ImageHeight
        {
            get { return height; }
            set { height = value; }
        }

        public float ImageAngle
        {
            get { return angle; }
            set { angle = value; }
        }

        public IxtadorPoint Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// The image's values under the names the image manipulator gives them; AuxY is the skew.
        /// </summary>
        public IxtadorPoint InsertionPoint { get { return Location; } set { Location = value; } }
        public float Angle { get { return ImageAngle; } set { ImageAngle = value; } }
        public float Width { get { return ImageWidth; } set { ImageWidth = value; } }
        public float Height { get { return ImageHeight; } set { ImageHeight = value; } }
        public float AuxY { get { return ItalicAngle; } set { ItalicAngle = value; } }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Image; }
        }

        /// <summary>
        /// ImageMagickImageData and CopyShape draw new values from IdFactory. This setter stores
        /// whatever it is given without drawing one.
        /// </summary>
        public int ImageDataChangeSequenceId
        {
            get { return imageDataChangeSequenceId; }
            set { imageDataChangeSequenceId = value; }
        }

        public float ItalicAngle
        {
            get { return italicAngle; }
            set { italicAngle = value; }
        }

        public bool ItalicCharactersVertically { get; set; }

        public object SyncRoot
        {
            get
            {
                // The object is created lazily under concurrent first calls. CompareExchange
                // stores newValue only if syncRoot is still null, so when two threads race, one
                // object is discarded and both return the single stored one.
                if (syncRoot == null)
                {
                    object newValue = new object();
                    object value = System.Threading.Interlocked.CompareExchange<object>(ref syncRoot, newValue, null);
                }
                return syncRoot;
            }
        }

        public MagickImage ImageMagickImageData
        {
            get { return imageData; }

            //Changing the image data "can" notify those who are interested by using the
            //property version
            set
            {
                // This is a reference comparison. Assigning the same object again keeps the old
                // id, while any different reference, including null, draws a new id.
                if (imageData != value)
                {
                    imageDataChangeSequenceId = Ixtador.Framework.Factory.IdFactory.GetUniqueId();
                    imageData = value;
                }
            }
        }

        private static MagickImage GetMagickNetImage(IxtadorImage picture)
        {
            MagickImage image = picture.ImageMagickImageData;
            MagickImage copy = null;
            if (image != null)
            {
                // This returns a Clone of the source's image, or null when the source has none, so
                // the copy and the source never hold the same MagickImage object.
                copy = (MagickImage)image.Clone();
            }
            return copy;
        }

        public IResourceHandler ResourceHandler
        {
            get { return resourceHandler; }
            set { resourceHandler = value; }
        }

        #endregion

        #region Methods


        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorImage source = (IxtadorImage)sourceShape;

            // Only the placement values and pixels are copied; ItalicCharactersVertically and
            // ResourceHandler keep this shape's own values. Location is copied into this shape's
            // existing point object.
            Location.CopyFrom(source.Location);
            height = source.height;
            width = source.width;
            angle = source.angle;
            italicAngle = source.italicAngle;
            // A fresh id is drawn even when the source has no image. The setter below draws
            // another one when the clone is a different reference from the current image.
            imageDataChangeSequenceId = Ixtador.Framework.Factory.IdFactory.GetUniqueId();

            ImageMagickImageData = GetMagickNetImage(source);
        }

        #endregion

        #region IIxtadorSerialize Members

        /// <summary>
        /// Serializes the image shape.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="serializeVersion">The serialize version.</param>
        public override void Serialize(BinaryWriter writer,
                                                    float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // The four floats go in the order angle, height, width, italic angle, and Deserialize
            // reads them in the same order.
            IxtadorBinaryIO.WriteFloat(writer, angle);
            IxtadorBinaryIO.WriteFloat(writer, height);
            IxtadorBinaryIO.WriteFloat(writer, width);
            IxtadorBinaryIO.WriteFloat(writer, italicAngle);
            // A presence flag goes before the point, so a null location round-trips as null.
            if (location == null)
            {
                IxtadorBinaryIO.WriteBool(writer, false);
            }
            else
            {
                IxtadorBinaryIO.WriteBool(writer, true);
                ((IBinarySerializable)location).Serialize(writer, serializeVersion);
            }

            //Version 1.10.2 is when the image data was serialized as a .Net bitmap object
            //in a custom compression algorithm.

            //As of v1.10.3, this changes to compressing the image data in a stream form.
            if (serializeVersion >= IxtadorCurrentBinaryVersion.v1_10_3)
            {
                // A length of 0 stands for no image. Deserialize turns any length that is not
                // positive into a null image.
                if (imageData != null)
                {
                    using (MemoryStream compressedStream = new MemoryStream())
                    {
                        
                        // The DeflateStream writes into compressedStream at the fastest level. It
                        // must be disposed, which flushes its final block, before
                        // compressedStream.ToArray is called below, or the stored bytes would be
                        // cut short.
                        using (DeflateStream subscribedCompressionStream = new DeflateStream(compressedStream, CompressionLevel.Fastest))
                        {

                            using (MemoryStream pngStream = new MemoryStream())
                            {
                                //Getting the raw data of the magick image in the ".png" format.  It is a lossless format.
                                imageData.Write(pngStream, MagickFormat.Png);

                                // CopyTo reads from the current position, which sits at the end of
                                // the PNG after writing, so the stream is rewound first.
                                pngStream.Seek(0, SeekOrigin.Begin);
                                pngStream.CopyTo(subscribedCompressionStream);
                            }
                        }

                        byte[] buffer = compressedStream.ToArray();

                        if (buffer != null)
                        {
                            // The length prefix lets Deserialize read exactly the compressed bytes
                            // before whatever follows.
                            IxtadorBinaryIO.WriteInt(writer, buffer.Length);
                            writer.Write(buffer, 0, buffer.Length);
                        }
                        else
                        {
                            IxtadorBinaryIO.WriteInt(writer, 0);
                        }
                    }
                }
                else
                {
                    IxtadorBinaryIO.WriteInt(writer, 0);
                }
            }
        }

        public override void Deserialize(BinaryReader reader,
                                                        float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            angle = IxtadorBinaryIO.ReadFloat(reader);
            height = IxtadorBinaryIO.ReadFloat(reader);
            width = IxtadorBinaryIO.ReadFloat(reader);
            italicAngle = IxtadorBinaryIO.ReadFloat(reader);
            if (IxtadorBinaryIO.ReadBool(reader))
            {
                ((IBinarySerializable)location).Deserialize(reader, deserializeVersion);
            }
            else
            {
                location = null;
            }

            //Versions less than 1.10.3 use a standard Bitmap object and compression
            //was using a special unsafe algorithm specific to IXTADOR
            if (deserializeVersion < IxtadorCurrentBinaryVersion.v1_10_3)
            {
                // The legacy layout is a present flag, width, height, an indexed flag, an optional
                // palette, pChannels, the pixel format and then the pixel rows.
                Bitmap image = null;

                if (IxtadorBinaryIO.ReadBool(reader))
                {
                    //if the image is indexed-colored, then read the color table.
                    int colorCount = 0;
                    byte[] colorData = null;

                    int imageWidth = IxtadorBinaryIO.ReadInt(reader);
                    int imageHeight = IxtadorBinaryIO.ReadInt(reader);
                    bool indexed = IxtadorBinaryIO.ReadBool(reader);
                    if (indexed)
                    {
                        colorCount = IxtadorBinaryIO.ReadInt(reader);
                        //Indexed pixel formats hold at most 256 palette entries.
                        if (colorCount < 0 || colorCount > 256)
                        {
                            throw new InvalidDataException("Invalid image palette size.");
                        }
                        // Each palette entry takes four bytes, in the order alpha, red, green,
                        // blue as passed to Color.FromArgb below, so 256 entries take 1024 bytes.
                        colorData = IxtadorBinaryIO.ReadBytes(reader, 4 * colorCount);
                        if (colorData == null || colorData.Length < 4 * colorCount)
                        {
                            throw new InvalidDataException("Image palette data is incomplete.");
                        }
                    }
                    // pChannels is used as the row stride in bytes. It sizes the pixel buffer and
                    // is passed to the Bitmap constructor as the stride.
                    int pChannels = IxtadorBinaryIO.ReadInt(reader);

                    PixelFormat format = (PixelFormat)IxtadorBinaryIO.ReadInt(reader);

                    // GetLegacyPixelDataLength throws InvalidDataException before any allocation
                    // for sizes that are not positive, a stride too small for one row, or more
                    // than int.MaxValue bytes.
                    int len = GetLegacyPixelDataLength(imageWidth, imageHeight, pChannels, format);
                    byte[] pixelData = IxtadorBinaryIO.ReadBytes(reader, len);
                    if (pixelData == null || pixelData.Length < len)
                    {
                        throw new InvalidDataException("Image pixel data is incomplete.");
                    }

                    // The pixels are copied into unmanaged memory because this Bitmap constructor
                    // takes a pointer to the first scan line and uses the memory at that pointer.
                    IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);

                    System.Runtime.InteropServices.Marshal.Copy(pixelData, 0, buffer, len);

                    image = new Bitmap(imageWidth, imageHeight, pChannels, format, buffer);
                    if (indexed)
                    {
                        // Image.Palette returns a copy, so the entries are filled on that copy and
                        // assigned back afterward. Without that assignment the colors would not
                        // reach the bitmap.
                        ColorPalette palette = image.Palette;

                        // The loop stops at whichever is smaller, colorCount or the bitmap's
                        // palette size. For example, 200 colors in a 256-entry palette fill
                        // entries 0 to 199.
                        for (int i = 0; i < colorCount * 4 && i / 4 < palette.Entries.Length; i += 4)
                        {
                            int n = i / 4;
                            palette.Entries[n] = System.Drawing.Color.FromArgb(colorData[i],
                                                                    colorData[i + 1],
                                                                    colorData[i + 2],
                                                                    colorData[i + 3]);
                        }
                        image.Palette = palette;
                    }
                }

                if (image != null)
                {
                    // The bitmap is converted once to a MagickImage. The field is set directly, so
                    // loading does not change ImageDataChangeSequenceId.
                    imageData = Ixtador.Framework.Util.ImageUtil.GetMagickImage(image);
                }
            }
            else if (deserializeVersion >= IxtadorCurrentBinaryVersion.v1_10_3)
            {
                // A positive length is followed by that many Deflate bytes holding a PNG. Zero or
                // a negative value means there is no image.
                int compressedDataLen = IxtadorBinaryIO.ReadInt(reader);

                if (compressedDataLen > 0)
                {
                    using (MemoryStream readerStream = new MemoryStream(IxtadorBinaryIO.ReadBytes(reader, compressedDataLen)))
                    {
                        using (DeflateStream readerSubscribedStream = new DeflateStream(readerStream, CompressionMode.Decompress))
                        {
                            using (MemoryStream decompressedStream = new MemoryStream())
                            {
                                readerSubscribedStream.CopyTo(decompressedStream);

                                // The stream is rewound so MagickImage reads the decompressed PNG
                                // from its start.
                                long cnt = decompressedStream.Seek(0, SeekOrigin.Begin);
                                imageData = new MagickImage(decompressedStream);
                            }
                        }
                    }
                }
                else
                {
                    imageData = null;
                }
            }
        }

        private static int GetLegacyPixelDataLength(int imageWidth, int imageHeight,
                                                    int stride, PixelFormat format)
        {
            // GetPixelFormatSize gives the bits per pixel, for example 24 for 24-bit RGB.
            int bitsPerPixel = Image.GetPixelFormatSize(format);
            if (imageWidth <= 0 || imageHeight <= 0 || stride <= 0 || bitsPerPixel <= 0)
            {
                throw new InvalidDataException("Invalid image dimensions.");
            }
            // This is the smallest stride that holds one row, rounded up to whole bytes and
            // computed in long so large sizes cannot overflow. Width 10 at 24 bits needs (240 + 7)
            // / 8 = 30 bytes; with stride 32 and height 5 the length is 160.
            long minStride = ((long)imageWidth * bitsPerPixel + 7) / 8;
            long len = (long)stride * imageHeight;
            if (stride < minStride || len > int.MaxValue)
            {
                throw new InvalidDataException("Invalid image dimensions.");
            }
            return (int)len;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The handler gets to release what it holds for this shape before the image
                // reference is dropped.
                if (ResourceHandler != null)
                {
                    ResourceHandler.DeallocateResource(this);
                }
                imageData = null;
                // Once this is set, later calls do nothing.
                disposed = true;
            }
        }

        #endregion
    }
}
