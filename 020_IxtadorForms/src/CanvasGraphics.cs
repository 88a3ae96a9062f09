using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms
{
    /// <summary>
    /// Draws on a <see cref="Canvas"/> with GDI+: coordinates are drawing units, turned into
    /// pixels by the canvas's view. Colours are ARGB values (an alpha of 0 counts as opaque).
    /// Lines, polylines, elliptical arcs, beziers, dots and groups are drawn as they are, images as
    /// their bitmap in their frame; the other shapes (paths, hatches, texts, path texts, barcodes,
    /// spirals, arrays) as the lines, arcs and dots the exploder turns them into for marking, and a
    /// shape it keeps whole as its bounding box.
    /// </summary>
    internal sealed class CanvasGraphics : IShapeDraw
    {
        private const int ArcSegments = 64;

        private readonly Canvas canvas;

        private readonly Graphics graphics;

        private Color color = Color.Black;

        private float lineThickness = 1f;

        private float dotSize = 3f;

        private bool dashMode;

        private readonly Stack<Tuple<Color, float, bool>> savedStyles = new Stack<Tuple<Color, float, bool>>();

        public CanvasGraphics(Canvas canvas, Graphics graphics)
        {
            this.canvas = canvas;
            this.graphics = graphics;
        }

        private static Color ToColor(int argb)
        {
            Color value = Color.FromArgb(argb);
            return value.A == 0 ? Color.FromArgb(255, value) : value;
        }

        private PointF Pixel(float x, float y)
        {
            IxtadorPoint point = canvas.ToPixel(x, y);
            return new PointF(point.X, point.Y);
        }

        private Pen CreatePen()
        {
            Pen pen = new Pen(color, Math.Max(1f, lineThickness));
            if (dashMode)
            {
                pen.DashStyle = DashStyle.Dash;
            }
            return pen;
        }

        private void DrawPixelLines(PointF[] points, bool closed)
        {
            if (points.Length < 2)
            {
                return;
            }
            using (Pen pen = CreatePen())
            {
                if (closed)
                {
                    graphics.DrawPolygon(pen, points);
                }
                else
                {
                    graphics.DrawLines(pen, points);
                }
            }
        }

        public float ClippingRectangleTop => canvas.ClippingRectangleTop;

        public float ClippingRectangleBottom => canvas.ClippingRectangleBottom;

        public float ClippingRectangleLeft => canvas.ClippingRectangleLeft;

        public float ClippingRectangleRight => canvas.ClippingRectangleRight;

        public IxtadorPoint ToPixel(float realX, float realY) => canvas.ToPixel(realX, realY);

        public IxtadorPoint ToReal(float pixelX, float pixelY) => canvas.ToReal(pixelX, pixelY);

        public float DistanceToPixel(float realDistance) => canvas.DistanceToPixel(realDistance);

        public float DistanceToReal(float pixelDistance) => canvas.DistanceToReal(pixelDistance);

        public void SetDrawingColor(int drawingColor)
        {
            color = ToColor(drawingColor);
        }

        public void SetLineThickness(float thickness)
        {
            lineThickness = thickness;
        }

        public void EnableDashMode()
        {
            dashMode = true;
        }

        public void DisableDashMode()
        {
            dashMode = false;
        }

        public void SaveLineStyle()
        {
            savedStyles.Push(Tuple.Create(color, lineThickness, dashMode));
        }

        public void RestoreLineStyle()
        {
            if (savedStyles.Count > 0)
            {
                Tuple<Color, float, bool> style = savedStyles.Pop();
                color = style.Item1;
                lineThickness = style.Item2;
                dashMode = style.Item3;
            }
        }

        public void ChangeDotSize(float dotSizeInPixels)
        {
            dotSize = dotSizeInPixels;
        }

        public void DrawDot(float x, float y)
        {
            PointF p = Pixel(x, y);
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillEllipse(brush, p.X - dotSize / 2f, p.Y - dotSize / 2f, dotSize, dotSize);
            }
        }

        public void DrawDotWithoutStyle(float x, float y)
        {
            PointF p = Pixel(x, y);
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, p.X, p.Y, 1f, 1f);
            }
        }

        public void DrawDot(IxtadorDot dot)
        {
            DrawDot(dot.X, dot.Y);
        }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            DrawPixelLines(new[] { Pixel(x1, y1), Pixel(x2, y2) }, false);
        }

        public void DrawLine(IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            DrawLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }

        public void DrawLine(IxtadorLine line)
        {
            DrawLine(line.StartPoint, line.EndPoint);
        }

        public void DrawDashLine(float x1, float y1, float x2, float y2, float dashDistance, float spaceDistance)
        {
            using (Pen pen = CreatePen())
            {
                float dash = Math.Max(DistanceToPixel(dashDistance), 1f) / pen.Width;
                float space = Math.Max(DistanceToPixel(spaceDistance), 1f) / pen.Width;
                pen.DashPattern = new[] { dash, space };
                graphics.DrawLine(pen, Pixel(x1, y1), Pixel(x2, y2));
            }
        }

        public void DrawDashLine(IxtadorPoint startPoint, IxtadorPoint endPoint, float dashDistance, float spaceDistance)
        {
            DrawDashLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, dashDistance, spaceDistance);
        }

        public void DrawDashLine(IxtadorLine line)
        {
            bool previous = dashMode;
            dashMode = true;
            DrawLine(line);
            dashMode = previous;
        }

        public void DrawCircle(float centerX, float centerY, float radius)
        {
            DrawEllipticalArc(centerX, centerY, radius, 1f, 0f, 0f, (float)(2 * Math.PI));
        }

        /// <summary>
        /// Angles in radians; the sweep is counter-clockwise when positive.
        /// </summary>
        public void DrawEllipticalArc(float centerX, float centerY, float majorLength, float ratioMinorMajor, float axisAngle, float startAngle, float sweepAngle)
        {
            PointF[] points = new PointF[ArcSegments + 1];
            double cos = Math.Cos(axisAngle);
            double sin = Math.Sin(axisAngle);
            for (int i = 0; i <= ArcSegments; i++)
            {
                double angle = startAngle + sweepAngle * i / ArcSegments;
                double x = majorLength * Math.Cos(angle);
                double y = majorLength * ratioMinorMajor * Math.Sin(angle);
                points[i] = Pixel((float)(centerX + x * cos - y * sin), (float)(centerY + x * sin + y * cos));
            }
            DrawPixelLines(points, false);
        }

        public void DrawEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            DrawEllipticalArc(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y, ellipticalArc.MajorLength, ellipticalArc.RatioMinorMajor, ellipticalArc.AxisAngle, ellipticalArc.StartAngle, ellipticalArc.SweepAngle);
        }

        public void DrawPolyline(float[] x, float[] y, bool closed)
        {
            PointF[] points = new PointF[Math.Min(x.Length, y.Length)];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Pixel(x[i], y[i]);
            }
            DrawPixelLines(points, closed);
        }

        public void DrawPolyline(IxtadorPolyline polyline)
        {
            DrawPolyline(polyline.Vertices.ToArray(), polyline.Closed);
        }

        public void DrawPolyline(IxtadorPoint[] vertices, bool closed)
        {
            PointF[] points = new PointF[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                points[i] = Pixel(vertices[i].X, vertices[i].Y);
            }
            DrawPixelLines(points, closed);
        }

        public void DrawPolyline(bool closed, params IxtadorPoint[] vertices)
        {
            DrawPolyline(vertices, closed);
        }

        public void DrawPolyline(bool closed, params float[] vertices)
        {
            PointF[] points = new PointF[vertices.Length / 2];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Pixel(vertices[2 * i], vertices[2 * i + 1]);
            }
            DrawPixelLines(points, closed);
        }

        /// <summary>
        /// The control points run start, control, control, end, control, control, end...
        /// </summary>
        public void DrawBezierPath(IxtadorBezierPath bezierPath)
        {
            IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;
            for (int i = 0; i + 3 < controlPoints.Count; i += 3)
            {
                DrawBezier(controlPoints[i], controlPoints[i + 1], controlPoints[i + 2], controlPoints[i + 3]);
            }
        }

        public void DrawBezier(IxtadorPoint controlPoint1, IxtadorPoint controlPoint2, IxtadorPoint controlPoint3, IxtadorPoint controlPoint4)
        {
            using (Pen pen = CreatePen())
            {
                graphics.DrawBezier(pen, Pixel(controlPoint1.X, controlPoint1.Y), Pixel(controlPoint2.X, controlPoint2.Y), Pixel(controlPoint3.X, controlPoint3.Y), Pixel(controlPoint4.X, controlPoint4.Y));
            }
        }

        public void DrawBezier(IxtadorPoint[] controlPointArray)
        {
            for (int i = 0; i + 3 < controlPointArray.Length; i += 3)
            {
                DrawBezier(controlPointArray[i], controlPointArray[i + 1], controlPointArray[i + 2], controlPointArray[i + 3]);
            }
        }

        public void DrawPath(IxtadorPath path)
        {
            DrawExploded(path);
        }

        public void DrawHatch(IxtadorHatch hatch)
        {
            DrawExploded(hatch);
        }

        /// <summary>
        /// The bitmap fills the image's frame: the width along the image's angle from its
        /// insertion point, the height across it, slanted by the skew (AuxY); an image without
        /// data shows its frame.
        /// </summary>
        public void DrawImage(IxtadorImage image)
        {
            IxtadorPoint insertion = image.InsertionPoint;
            IxtadorPoint widthEnd = new IxtadorPoint(insertion.X + image.Width, insertion.Y);
            IxtadorPoint heightEnd = new IxtadorPoint(insertion.X + (float)(image.Height * Math.Tan(image.AuxY)), insertion.Y + image.Height);
            widthEnd.Rotate(image.Angle, insertion);
            heightEnd.Rotate(image.Angle, insertion);
            Bitmap bitmap = ImageUtil.GetBitmap(image);
            if (bitmap == null)
            {
                PointF corner = Pixel(widthEnd.X + heightEnd.X - insertion.X, widthEnd.Y + heightEnd.Y - insertion.Y);
                DrawPixelLines(new[] { Pixel(insertion.X, insertion.Y), Pixel(widthEnd.X, widthEnd.Y), corner, Pixel(heightEnd.X, heightEnd.Y) }, true);
                return;
            }
            using (bitmap)
            {
                PointF topRight = Pixel(widthEnd.X + heightEnd.X - insertion.X, widthEnd.Y + heightEnd.Y - insertion.Y);
                graphics.DrawImage(bitmap, new[] { Pixel(heightEnd.X, heightEnd.Y), topRight, Pixel(insertion.X, insertion.Y) });
            }
        }

        public void DrawImage(Bitmap bitmap, float x, float y)
        {
            PointF p = Pixel(x, y);
            graphics.DrawImage(bitmap, p.X, p.Y - bitmap.Height);
        }

        public void AllocateResourceForRasterImage(IxtadorImage image)
        {
        }

        public void DeallocateResourceForRasterImage(IxtadorImage image)
        {
        }

        public void DrawRectangle(IxtadorRectangle rect)
        {
            DrawRectangle(rect.LowerLeft, rect.UpperRight);
        }

        public void DrawRectangle(IxtadorPoint lowerLeftPoint, IxtadorPoint upperRightPoint)
        {
            DrawRectangle(lowerLeftPoint.X, lowerLeftPoint.Y, upperRightPoint.X, upperRightPoint.Y);
        }

        public void DrawRectangle(float minX, float minY, float maxX, float maxY)
        {
            DrawPolyline(true, minX, minY, maxX, minY, maxX, maxY, minX, maxY);
        }

        /// <summary>
        /// The shape as the exploder makes it for marking (lines, polylines, arcs and dots, its
        /// chords within a pixel); a member it does not explode (an image in a group or array) is
        /// drawn on its own, and a shape it keeps whole as its bounding box.
        /// </summary>
        private void DrawExploded(IxtadorShape shape)
        {
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, false, Math.Max(DistanceToReal(1f), float.Epsilon));
            foreach (IxtadorShape piece in result.ResultShapes)
            {
                DrawShapes(piece);
            }
            foreach (IxtadorShape member in result.ResultShapesNotMatchingDestinationTypes)
            {
                if (!result.NonExplodedShapes.Contains(member))
                {
                    DrawShapes(member);
                }
            }
            foreach (IxtadorShape whole in result.NonExplodedShapes)
            {
                DrawBoundary(whole);
            }
        }

        private void DrawBoundary(IxtadorShape shape)
        {
            IxtadorRectangle box = new IxtadorRectangle();
            if (shape.Boundary(box))
            {
                DrawRectangle(box);
            }
        }

        public void DrawShapes(IEnumerable<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                DrawShapes(shape);
            }
        }

        public void DrawShapes(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    DrawLine((IxtadorLine)shape);
                    break;
                case IxtadorShapeType.Polyline:
                    DrawPolyline((IxtadorPolyline)shape);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    DrawEllipticalArc((IxtadorEllipticalArc)shape);
                    break;
                case IxtadorShapeType.BezierPath:
                    DrawBezierPath((IxtadorBezierPath)shape);
                    break;
                case IxtadorShapeType.Dot:
                    DrawDot((IxtadorDot)shape);
                    break;
                case IxtadorShapeType.Group:
                    DrawShapes(((IxtadorGroup)shape).ShapeList);
                    break;
                case IxtadorShapeType.Image:
                    DrawImage((IxtadorImage)shape);
                    break;
                default:
                    DrawExploded(shape);
                    break;
            }
        }

        public void DrawShapesWithShapeColors(IEnumerable<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                DrawShapesWithShapeColors(shape);
            }
        }

        public void DrawShapesWithShapeColors(IxtadorShape shape)
        {
            Color previous = color;
            color = ToColor(shape.Color);
            DrawShapes(shape);
            color = previous;
        }

        public void DrawText(string fontFaceName, FontStyle fontStyle, float x, float y, float height, float angle, string text)
        {
            float pixelHeight = Math.Max(DistanceToPixel(height), 1f);
            using (Font font = new Font(fontFaceName, pixelHeight, fontStyle, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
            {
                PointF p = Pixel(x, y);
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(p.X, p.Y);
                graphics.RotateTransform(-(float)(angle * 180.0 / Math.PI));
                graphics.DrawString(text, font, brush, 0f, -pixelHeight);
                graphics.Restore(state);
            }
        }

        public void DrawBorder(Control control, int color)
        {
            using (Pen pen = new Pen(ToColor(color)))
            {
                graphics.DrawRectangle(pen, control.Left - 1, control.Top - 1, control.Width + 1, control.Height + 1);
            }
        }

        public void DrawDashedRectangle(float minX, float minY, float maxX, float maxY, int borderColor, int backgroundColor)
        {
            DrawFramedRectangle(minX, minY, maxX, maxY, borderColor, backgroundColor, true);
        }

        public void DrawNonDashedRectangle(float minX, float minY, float maxX, float maxY, int borderColor, int backgroundColor)
        {
            DrawFramedRectangle(minX, minY, maxX, maxY, borderColor, backgroundColor, false);
        }

        private void DrawFramedRectangle(float minX, float minY, float maxX, float maxY, int borderColor, int backgroundColor, bool dashed)
        {
            RectangleF area = PixelRectangle(minX, minY, maxX, maxY);
            using (Brush brush = new SolidBrush(Color.FromArgb(backgroundColor)))
            {
                graphics.FillRectangle(brush, area);
            }
            using (Pen pen = new Pen(ToColor(borderColor)))
            {
                if (dashed)
                {
                    pen.DashStyle = DashStyle.Dash;
                }
                graphics.DrawRectangle(pen, area.X, area.Y, area.Width, area.Height);
            }
        }

        private RectangleF PixelRectangle(float minX, float minY, float maxX, float maxY)
        {
            PointF a = Pixel(minX, minY);
            PointF b = Pixel(maxX, maxY);
            return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        public void DrawEditableHotspot(float x, float y, float hotspotRealSize, int color)
        {
            float half = hotspotRealSize / 2f;
            RectangleF area = PixelRectangle(x - half, y - half, x + half, y + half);
            using (Brush brush = new SolidBrush(ToColor(color)))
            {
                graphics.FillRectangle(brush, area);
            }
        }

        public void DrawHotspot(float x, float y, float hotspotRealSize, int color) { DrawEditableHotspot(x, y, hotspotRealSize, color); }

        public void DrawHotspot(IxtadorPoint point, float hotspotRealSize, int color) { DrawEditableHotspot(point, hotspotRealSize, color); }

        public void DrawShape(IxtadorShape shape) { DrawShapes(shape); }

        public void DrawEditableHotspot(IxtadorPoint point, float hotspotRealSize, int color)
        {
            DrawEditableHotspot(point.X, point.Y, hotspotRealSize, color);
        }

        public void DrawNonEditableHotspot(float x, float y, float hotspotRealSize, int color)
        {
            float half = hotspotRealSize / 2f;
            RectangleF area = PixelRectangle(x - half, y - half, x + half, y + half);
            using (Pen pen = new Pen(ToColor(color)))
            {
                graphics.DrawRectangle(pen, area.X, area.Y, area.Width, area.Height);
            }
        }

        /// <summary>
        /// A triangle pointing along direction (radians) from the point.
        /// </summary>
        public void DrawHotspotArrow(float x, float y, float direction, float hotspotRealSize, int color)
        {
            float size = hotspotRealSize;
            double side = 2.5;
            PointF tip = Pixel(x + size * (float)Math.Cos(direction), y + size * (float)Math.Sin(direction));
            PointF left = Pixel(x + size / 2f * (float)Math.Cos(direction + side), y + size / 2f * (float)Math.Sin(direction + side));
            PointF right = Pixel(x + size / 2f * (float)Math.Cos(direction - side), y + size / 2f * (float)Math.Sin(direction - side));
            using (Brush brush = new SolidBrush(ToColor(color)))
            {
                graphics.FillPolygon(brush, new[] { tip, left, right });
            }
        }

        public void DrawHotspotArrow(IxtadorPoint point, float direction, float hotspotRealSize, int color)
        {
            DrawHotspotArrow(point.X, point.Y, direction, hotspotRealSize, color);
        }

        public void FillRectangle(float minX, float minY, float maxX, float maxY)
        {
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, PixelRectangle(minX, minY, maxX, maxY));
            }
        }

        public void FillPolygon(float[] x, float[] y)
        {
            PointF[] points = new PointF[Math.Min(x.Length, y.Length)];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Pixel(x[i], y[i]);
            }
            FillPixelPolygon(points);
        }

        public void FillPolygon(IxtadorPolyline polyline)
        {
            FillPolygon(polyline.Vertices.ToArray());
        }

        public void FillPolygon(params IxtadorPoint[] vertices)
        {
            PointF[] points = new PointF[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                points[i] = Pixel(vertices[i].X, vertices[i].Y);
            }
            FillPixelPolygon(points);
        }

        private void FillPixelPolygon(PointF[] points)
        {
            if (points.Length < 3)
            {
                return;
            }
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillPolygon(brush, points);
            }
        }

        /// <summary>
        /// Fills the contours together with the alternate rule, so inner contours make holes.
        /// </summary>
        public void FillRegion(IEnumerable<IxtadorPoint[]> contourCollection)
        {
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            using (Brush brush = new SolidBrush(color))
            {
                foreach (IxtadorPoint[] contour in contourCollection)
                {
                    if (contour.Length < 3)
                    {
                        continue;
                    }
                    PointF[] points = new PointF[contour.Length];
                    for (int i = 0; i < contour.Length; i++)
                    {
                        points[i] = Pixel(contour[i].X, contour[i].Y);
                    }
                    path.AddPolygon(points);
                }
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Draws each point, moved by the matrix, as a dot.
        /// </summary>
        public void DrawPoints(IEnumerable<IxtadorPoint> pointCollection, Matrix matrix)
        {
            foreach (IxtadorPoint point in pointCollection)
            {
                PointF[] transformed = { new PointF(point.X, point.Y) };
                matrix?.TransformPoints(transformed);
                DrawDot(transformed[0].X, transformed[0].Y);
            }
        }
    }
}
