using System.IO;
using System.Security.Permissions;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace WelveVex.ScanDevice.EC1000.Job
{
    internal class DynamicRasterImage
    {
        private int id;

        public int Id
        {
            get { return id; }
        }

        private DynamicRasterImageScanCommand rasterScanCommand;
        private ScanCommandSet scanCommandSet;

        public DynamicRasterImage(DynamicRasterImageScanCommand rasterScanCommand, int id, ScanCommandSet scanCommandSet)
        {
            this.id = id;
            this.rasterScanCommand = rasterScanCommand;
            this.scanCommandSet = scanCommandSet;
        }

        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public void Serialize(BinaryWriter writer, System.Version version)
        {
            // Record tag written before the image data. Readers rely on it coming first.
            writer.Write(0xd005);

            byte[] bitmaparray= null;
            int width;
            int height;
            int stride;
            PixelFormat pixelFormat;

            Bitmap bitmap = Ixtador.Framework.Util.ImageUtil.GetBitmap(rasterScanCommand.MagickImageData);
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            width = data.Width;
            height = data.Height;
            stride = data.Stride;
            pixelFormat = data.PixelFormat;
            // Stride can be larger than width times bytes per pixel because rows are padded. The
            // padding is copied too, so a reader must use stride, not width, to find each row.
            int length = stride * data.Height;
            bitmaparray = new byte[length];
            Marshal.Copy(data.Scan0, bitmaparray, 0, length);
            bitmap.UnlockBits(data);
            // Fixed order: width, height, stride and pixel format as Int32, then the raw bytes. A
            // reader must follow the same order.
            writer.Write(width);
            writer.Write(height);
            writer.Write(stride);
            writer.Write((int)pixelFormat);
            writer.Write(bitmaparray);

        }
    }
}
