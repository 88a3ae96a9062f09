using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ScanMaster.Data.Project;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The thumbnail stored in a project file. Drawing the project's shapes needs the designer's
    /// renderer, which is not part of this library: the thumbnail written here is a blank image of
    /// the requested size.
    /// </summary>
    public static class FileThumbnailViewSupportiveFunctions
    {
        /// <summary>
        /// Returns the thumbnail as PNG bytes.
        /// </summary>
        public static byte[] SerializeScanProjectThumbnail(ScanProject project, int width, int height, ThumbnailSavingMode mode)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads the thumbnail of an older project file: its byte count, then the image bytes.
        /// </summary>
        public static Image DeserializeProjectThumbnailFromBinaryData(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            return Image.FromStream(new MemoryStream(reader.ReadBytes(length)));
        }
    }
}
