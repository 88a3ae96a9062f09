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
        /// Reads the preview image a project file holds (null when it holds none): the header of
        /// ScanProject.Serialize, its custom properties (key and length each, then the bytes in
        /// the same order), the preview under ScanProject.PreviewImageId. An older file keeps its
        /// thumbnail right after the header. The width is the one the caller shows it at.
        /// </summary>
        public static Image DeserializeProjectThumbnail(string fileName, int width)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
            {
                float version = reader.ReadSingle();
                if (version > ScanProject.LatestVersion || version < ScanProject.Version1004)
                {
                    return null;
                }
                if (version >= ScanProject.Version1003)
                {
                    reader.ReadUInt32();
                    for (int i = 0; i < 4; i++)
                    {
                        reader.ReadInt32();
                    }
                }
                if (version < ScanProject.Version1200)
                {
                    return DeserializeProjectThumbnailFromBinaryData(reader);
                }
                int count = reader.ReadInt32();
                var properties = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>();
                for (int i = 0; i < count; i++)
                {
                    int key = reader.ReadInt32();
                    properties.Add(new System.Collections.Generic.KeyValuePair<int, int>(key, reader.ReadInt32()));
                }
                foreach (var property in properties)
                {
                    byte[] data = reader.ReadBytes(property.Value);
                    if (property.Key == ScanProject.PreviewImageId)
                    {
                        return Image.FromStream(new MemoryStream(data));
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A copy of the image at the given size (null for no image).
        /// </summary>
        public static Image ResizeBitmap(Image image, int width, int height)
        {
            return image == null ? null : new Bitmap(image, width, height);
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
