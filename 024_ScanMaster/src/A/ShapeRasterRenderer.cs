namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Ixtador.Framework;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// Draws shapes into a bitmap for the convert-to-raster action (RasterImageAction): black on
    /// white, the shapes made into polylines and dots within the segmentation error.
    /// </summary>
    internal static class ShapeRasterRenderer
    {
        /// <summary>
        /// The largest side of a bitmap drawn here, in pixels.
        /// </summary>
        private const int MaximumSide = 20000;

        /// <summary>
        /// The shapes inside bounds drawn at resolution (dots per inch): closed outlines filled when
        /// fill holds, lines lineWidth pixels wide. A bounds too large to draw gives no bitmap and
        /// says why in errorMessage.
        /// </summary>
        public static Bitmap Render(IEnumerator<IxtadorShape> shapes, IxtadorRectangle bounds, Unit units, float maximumError, float resolution, bool fill, int lineWidth, ref string errorMessage)
        {
            float pixelsPerUnit = resolution / units.CustomUnitsPerInch;
            int width = (int)Math.Ceiling(bounds.Width * pixelsPerUnit);
            int height = (int)Math.Ceiling(bounds.Height * pixelsPerUnit);
            if (width <= 0 || height <= 0 || width > MaximumSide || height > MaximumSide)
            {
                errorMessage = MJJ.ErrorMessage_RasterImageAction_ImageTooLargeAppMayBecomeUnresponsive;
                return null;
            }
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.Black, Math.Max(1, lineWidth)))
            {
                graphics.Clear(Color.White);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                while (shapes.MoveNext())
                {
                    ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shapes.Current, ExplodeOption.DotsAndPolylines, true, maximumError);
                    if (result == null)
                    {
                        continue;
                    }
                    foreach (IxtadorShape part in result.ResultShapes)
                    {
                        IxtadorPolyline polyline = part as IxtadorPolyline;
                        IxtadorDot dot = part as IxtadorDot;
                        if (polyline != null && polyline.Vertices.Count > 1)
                        {
                            PointF[] points = new PointF[polyline.Vertices.Count];
                            for (int i = 0; i < points.Length; i++)
                            {
                                points[i] = ToPixel(polyline.Vertices[i].X, polyline.Vertices[i].Y, bounds, pixelsPerUnit, height);
                            }
                            if (polyline.Closed && fill)
                            {
                                graphics.FillPolygon(Brushes.Black, points, FillMode.Alternate);
                            }
                            else if (polyline.Closed)
                            {
                                graphics.DrawPolygon(pen, points);
                            }
                            else
                            {
                                graphics.DrawLines(pen, points);
                            }
                        }
                        else if (dot != null)
                        {
                            PointF point = ToPixel(dot.X, dot.Y, bounds, pixelsPerUnit, height);
                            graphics.FillRectangle(Brushes.Black, point.X, point.Y, pen.Width, pen.Width);
                        }
                    }
                }
            }
            return bitmap;
        }

        /// <summary>
        /// The drawn bitmap as the raster image keeps it: each pixel's grey level.
        /// </summary>
        public static Bitmap ToGrayLevels(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }
            Bitmap grey = new Bitmap(bitmap.Width, bitmap.Height);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color color = bitmap.GetPixel(x, y);
                    int level = (int)Math.Round(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);
                    grey.SetPixel(x, y, Color.FromArgb(level, level, level));
                }
            }
            bitmap.Dispose();
            return grey;
        }

        /// <summary>
        /// A document point as a pixel: x from the left of bounds, y down from its top.
        /// </summary>
        private static PointF ToPixel(float x, float y, IxtadorRectangle bounds, float pixelsPerUnit, int height)
        {
            return new PointF((x - bounds.LowerLeftPoint.X) * pixelsPerUnit, height - (y - bounds.LowerLeftPoint.Y) * pixelsPerUnit);
        }
    }
}
