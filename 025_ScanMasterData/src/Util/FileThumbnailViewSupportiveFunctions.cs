using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The thumbnail stored in a project file: the images' shapes drawn black on white, each as the
    /// lines and dots the exploder turns it into for marking (a shape it keeps whole as its
    /// bounding box), fitted into the thumbnail.
    /// </summary>
    public static class FileThumbnailViewSupportiveFunctions
    {
        /// <summary>
        /// Returns the thumbnail as PNG bytes: the first image alone, all images over each other,
        /// or each image in its own cell of a square grid (clear view).
        /// </summary>
        public static byte[] SerializeScanProjectThumbnail(ScanProject project, int width, int height, ThumbnailSavingMode mode)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    List<ScanImage> images = new List<ScanImage>(project.ScanImageList);
                    if (mode == ThumbnailSavingMode.AllImagesClearView)
                    {
                        int columns = (int)Math.Ceiling(Math.Sqrt(images.Count));
                        int rows = columns == 0 ? 0 : (images.Count + columns - 1) / columns;
                        for (int index = 0; index < images.Count; index++)
                        {
                            RectangleF cell = new RectangleF((float)width * (index % columns) / columns, (float)height * (index / columns) / rows, (float)width / columns, (float)height / rows);
                            DrawThumbnailShapes(graphics, images[index].ShapeDocument, cell);
                        }
                    }
                    else
                    {
                        List<IxtadorShape> shapes = new List<IxtadorShape>();
                        for (int index = 0; index < images.Count && (index == 0 || mode == ThumbnailSavingMode.AllImagesOverlapped); index++)
                        {
                            shapes.AddRange(images[index].ShapeDocument);
                        }
                        DrawThumbnailShapes(graphics, shapes, new RectangleF(0f, 0f, width, height));
                    }
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Draws the shapes fitted into the cell with a margin of a twentieth, the drawing's Y axis
        /// pointing up, chords within a pixel.
        /// </summary>
        private static void DrawThumbnailShapes(Graphics graphics, IEnumerable<IxtadorShape> shapes, RectangleF cell)
        {
            IxtadorRectangle bounds = new IxtadorRectangle();
            if (!ShapeUtil.Boundary(shapes, bounds))
            {
                return;
            }
            float scale = 0.9f * Math.Min(cell.Width / Math.Max(bounds.width, 1e-6f), cell.Height / Math.Max(bounds.height, 1e-6f));
            float offsetX = cell.X + (cell.Width - bounds.width * scale) / 2f - bounds.LowerLeft.X * scale;
            float offsetY = cell.Y + (cell.Height + bounds.height * scale) / 2f + bounds.LowerLeft.Y * scale;
            Func<IxtadorPoint, PointF> pixel = delegate(IxtadorPoint point) { return new PointF(offsetX + point.X * scale, offsetY - point.Y * scale); };
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shapes, ExplodeOption.DotsAndPolylines, true, 1f / scale);
            using (Pen pen = new Pen(Color.Black))
            {
                foreach (IxtadorShape piece in result.ResultShapes)
                {
                    if (piece.ShapeType == IxtadorShapeType.Line)
                    {
                        graphics.DrawLine(pen, pixel(((IxtadorLine)piece).StartPoint), pixel(((IxtadorLine)piece).EndPoint));
                    }
                    else if (piece.ShapeType == IxtadorShapeType.Polyline && ((IxtadorPolyline)piece).Vertices.Count > 1)
                    {
                        List<PointF> points = new List<PointF>();
                        foreach (IxtadorPoint vertex in ((IxtadorPolyline)piece).Vertices)
                        {
                            points.Add(pixel(vertex));
                        }
                        if (((IxtadorPolyline)piece).Closed)
                        {
                            graphics.DrawPolygon(pen, points.ToArray());
                        }
                        else
                        {
                            graphics.DrawLines(pen, points.ToArray());
                        }
                    }
                    else if (piece.ShapeType == IxtadorShapeType.Dot)
                    {
                        PointF dot = pixel(new IxtadorPoint(((IxtadorDot)piece).X, ((IxtadorDot)piece).Y));
                        graphics.FillRectangle(Brushes.Black, dot.X, dot.Y, 1f, 1f);
                    }
                    else if (piece.Boundary(bounds))
                    {
                        PointF lowerLeft = pixel(bounds.LowerLeft);
                        PointF upperRight = pixel(bounds.UpperRight);
                        graphics.DrawRectangle(pen, lowerLeft.X, upperRight.Y, upperRight.X - lowerLeft.X, lowerLeft.Y - upperRight.Y);
                    }
                }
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
