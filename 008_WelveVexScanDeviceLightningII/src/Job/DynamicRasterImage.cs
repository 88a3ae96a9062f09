using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// This class contains the raster image data
    /// </summary>
    internal class DynamicRasterImage
    {
        /// <summary>
        /// The id
        /// </summary>
        private int id;

        /// <summary>
        /// The raster scan command
        /// </summary>
        private DynamicRasterImageScanCommand rasterScanCommand;

        /// <summary>
        /// The scan command set
        /// </summary>
        private ScanCommandSet scanCommandSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicRasterImage"/> class.
        /// </summary>
        /// <param name="rasterScanCommand">The raster scan command.</param>
        /// <param name="id">The id.</param>
        /// <param name="scanCommandSet">The scan command set.</param>
        public DynamicRasterImage(DynamicRasterImageScanCommand rasterScanCommand, int id, ScanCommandSet scanCommandSet)
        {
            this.id = id;
            this.rasterScanCommand = rasterScanCommand;
            this.scanCommandSet = scanCommandSet;
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="version">The version.</param>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public unsafe void Serialize(BinaryWriter writer, Version version)
        {
            writer.Write(0xD005);

            Bitmap bitmap = Ixtador.Framework.Util.ImageUtil.GetBitmap(rasterScanCommand.MagickImageData);
            int stride;
            int width;
            int height;
            byte[] pixelBytes = null;
            PixelFormat pixelFormat;
            // The bitmap is locked read-only in its own pixel format, so the bytes are sent
            // unconverted.
            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);

            width = bitmapData.Width;
            height = bitmapData.Height;
            stride = bitmapData.Stride;
            pixelFormat = bitmapData.PixelFormat;

            // The copy size includes each row's stride padding, so the receiver needs stride to
            // find row starts.
            int unsignedImagedataSize = bitmapData.Stride * bitmapData.Height;
            pixelBytes = new byte[unsignedImagedataSize];
            Marshal.Copy((IntPtr)bitmapData.Scan0.ToPointer(), pixelBytes, 0, unsignedImagedataSize);

            // The pixels have been copied by this point, so unlocking first does not affect what
            // is written below.
            bitmap.UnlockBits(bitmapData);

            // The header fields are width, height, stride and pixel format, followed by
            // Stride*Height raw bytes.
            writer.Write(width);
            writer.Write(height);
            writer.Write(stride);
            writer.Write((int)pixelFormat);

            writer.Write(pixelBytes);
        }
    }
}
