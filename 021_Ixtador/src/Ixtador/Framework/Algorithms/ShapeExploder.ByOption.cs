namespace Ixtador.Framework.Algorithms
{
    using Ixtador.Framework.Barcode;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// The explode methods of each option and shape type that ShapeExploder calls.
    /// </summary>
    public sealed partial class ShapeExploder
    {
        /// <summary>
        /// Arcs are a destination type of this option and go into the explosions as they are; every other shape
        /// explodes as for dots and lines.
        /// </summary>
        private static bool ExplodeDotsLinesAndArcs(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                shapeResult.Explosions.Add(shape);
                return true;
            }

            return ExplodeDotsAndLines(shape, shapeResult, filterOffset, forceToExplode);
        }

        /// <summary>
        /// Arcs and polylines go into the explosions as they are, a Bezier path becomes one polyline, and every
        /// other shape explodes as for dots and lines.
        /// </summary>
        private static bool ExplodeDotsLinesPolylinesAndArcs(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.EllipticalArc:
                case IxtadorShapeType.Polyline:
                    shapeResult.Explosions.Add(shape);
                    return true;
                case IxtadorShapeType.BezierPath:
                    shapeResult.Explosions.Add(CreatePolyline(GetBezierPoints((IxtadorBezierPath)shape, filterOffset)));
                    return true;
            }

            return ExplodeDotsAndLines(shape, shapeResult, filterOffset, forceToExplode);
        }

        /// <summary>
        /// Polylines go into the explosions as they are, an arc or a Bezier path becomes one polyline, and every
        /// other shape explodes as for dots and lines.
        /// </summary>
        private static bool ExplodeDotsAndPolylines(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    shapeResult.Explosions.Add(shape);
                    return true;
                case IxtadorShapeType.EllipticalArc:
                    shapeResult.Explosions.Add(CreatePolyline(GetArcPoints((IxtadorEllipticalArc)shape, filterOffset)));
                    return true;
                case IxtadorShapeType.BezierPath:
                    shapeResult.Explosions.Add(CreatePolyline(GetBezierPoints((IxtadorBezierPath)shape, filterOffset)));
                    return true;
            }

            return ExplodeDotsAndLines(shape, shapeResult, filterOffset, forceToExplode);
        }

        /// <summary>
        /// Groups, arrays and paths give their direct member shapes; other shapes go to the
        /// custom exploder when one is set and are otherwise not exploded.
        /// </summary>
        private static bool ExplodeOneLevel(IxtadorShape shape, ShapeExplodeResult shapeResult, float filterOffset)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Group:
                    ExplodeShapeList(((IxtadorGroup)shape).ShapeList, shapeResult.Explosions);
                    return true;
                case IxtadorShapeType.RectangularArray:
                    ExplodeShapeList(((IxtadorRectangularArray)shape).ExplodedArrayShapes, shapeResult.Explosions);
                    return true;
                case IxtadorShapeType.PolarArray:
                    ExplodeShapeList(((IxtadorPolarArray)shape).ExplodedArrayShapes, shapeResult.Explosions);
                    return true;
                case IxtadorShapeType.Path:
                    ExplodeShapeList(ExplodePath((IxtadorPath)shape), shapeResult.Explosions);
                    return true;
            }

            if (shapeExploder != null)
            {
                return shapeExploder.ExplodeOneLevel(shape, ShapeExploder.explodePurpose, shapeResult, filterOffset);
            }

            return false;
        }

        private static bool ExplodeEllipticalArc(IxtadorEllipticalArc arc, IList<IxtadorShape> shapeResult, float filterOffset)
        {
            AddLines(GetArcPoints(arc, filterOffset), shapeResult);
            return true;
        }

        private static bool ExplodePolyline(IxtadorBezierPath bezierPath, IList<IxtadorShape> shapeResult, float filterOffset)
        {
            AddLines(GetBezierPoints(bezierPath, filterOffset), shapeResult);
            return true;
        }

        private static bool ExplodeSpiral(IxtadorSpiral spiral, ShapeExplodeResult shapeResult, float filterOffset)
        {
            AddLines(spiral.GetSpiralPoints(filterOffset), shapeResult.Explosions);
            return true;
        }

        /// <summary>
        /// The path's pieces explode like the members of a group.
        /// </summary>
        private static bool ExplodePath(IxtadorPath path, ShapeExplodeResult shapeResult, float filterOffset, bool forceToExplode)
        {
            foreach (IxtadorShape shape in ExplodePath(path))
            {
                if (!ExplodeChildShape(shape, shapeResult, filterOffset, forceToExplode))
                {
                    shapeResult.Centrelines.Add(shape);
                    if (forceToExplode)
                    {
                        shapeResult.Explosions.Add(shape);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The hatch lines are the hatch's loaded data, a CBN stream in drawing coordinates.
        /// </summary>
        private static bool ExplodeHatch(IxtadorHatch hatch, ShapeExplodeResult shapeResult, float filterOffset)
        {
            return ExplodeChildShapes(LogoUtil.ConvertCbnToShapes(hatch.GetLoadedData(), new Matrix()), shapeResult, filterOffset);
        }

        /// <summary>
        /// The shapes with each hatch replaced by the shapes of its loaded data: a polyline for
        /// each run of strokes (an offset ring is one), its arcs and its dots.
        /// </summary>
        private static List<IxtadorShape> ExplodeHatches(IEnumerable<IxtadorShape> shapeList)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    shapes.AddRange(LogoUtil.ConvertCbnToShapes(((IxtadorHatch)shape).GetLoadedData(), new Matrix()));
                }
                else
                {
                    shapes.Add(shape);
                }
            }

            return shapes;
        }

        private static bool ExplodeText(IxtadorText text, ShapeExplodeResult shapeResult, float filterOffset)
        {
            return ExplodeChildShapes(TextUtil.ConvertTextDataToShapes(text.GetLoadedData(), text.TransformationMatrix, text), shapeResult, filterOffset);
        }

        private static bool ExplodePathText(IxtadorPathText pathText, ShapeExplodeResult shapeResult, float filterOffset)
        {
            return ExplodeChildShapes(TextUtil.ConvertTextDataToShapes(pathText.GetLoadedData(), pathText.TransformationMatrix, pathText), shapeResult, filterOffset);
        }

        /// <summary>
        /// The glyph codes of a simple text are CBN data in the text's own coordinates; they are
        /// placed in the drawing as the simple text manipulator places the text: scaled by its
        /// width and height, sheared by its slant, rotated by its orientation and moved to its
        /// pivot.
        /// </summary>
        private static bool ExplodeSimpletext(IxtadorSimpleText simpleText, ShapeExplodeResult shapeResult, float filterOffset)
        {
            int[] codes = simpleText.GetLoadedData();
            float[] cbnData = new float[codes.Length];
            for (int index = 0; index < codes.Length; index++)
            {
                cbnData[index] = codes[index];
            }

            Matrix matrix = new Matrix();
            matrix.Scale(simpleText.Width / IxtadorSimpleText.UnitSize, simpleText.Height / IxtadorSimpleText.UnitSize, MatrixOrder.Prepend);
            matrix.Shear((float)Math.Tan(simpleText.Slant), 0.0f, MatrixOrder.Append);
            matrix.Rotate(simpleText.Orientation * 180.0f / (float)Math.PI, MatrixOrder.Append);
            matrix.Translate(simpleText.Pivot.X, simpleText.Pivot.Y, MatrixOrder.Append);
            return ExplodeChildShapes(LogoUtil.ConvertCbnToShapes(cbnData, matrix), shapeResult, filterOffset);
        }

        /// <summary>
        /// The logo's loaded data holds the two end points of each line, in drawing coordinates.
        /// </summary>
        private static bool ExplodeLogo(IxtadorLogo logo, ShapeExplodeResult shapeResult, float filterOffset)
        {
            PointF[] points = logo.GetLoadedData();
            for (int index = 0; points != null && index < points.Length - 1; index += 2)
            {
                AddLines(new[] { new IxtadorPoint(points[index].X, points[index].Y), new IxtadorPoint(points[index + 1].X, points[index + 1].Y) }, shapeResult.Explosions);
            }

            return true;
        }

        /// <summary>
        /// The bar and text outlines of the barcode, placed by the barcode's matrix.
        /// </summary>
        private static bool ExplodeBarcode(IxtadorBarcode barcode, ShapeExplodeResult shapeResult)
        {
            int errorIndex;
            BarcodeData barcodeData = barcode.GetBarcodeData(out errorIndex);
            Matrix matrix = GetBarcodeMatrix(barcode);
            List<float> data = new List<float>(BarcodeUtil.GetBarlineOutlineData(barcodeData, barcode.BarcodeSettings));
            data.AddRange(BarcodeUtil.GetTextOutlineData(barcodeData, barcode.BarcodeSettings));
            ExplodeShapeList(LogoUtil.ConvertCbnToShapes(data.ToArray(), matrix), shapeResult.Explosions);
            return true;
        }

        private static bool ExplodeChildShapes(IEnumerable<IxtadorShape> shapes, ShapeExplodeResult shapeResult, float filterOffset)
        {
            foreach (IxtadorShape shape in shapes)
            {
                if (!ExplodeChildShape(shape, shapeResult, filterOffset, false))
                {
                    shapeResult.Centrelines.Add(shape);
                }
            }

            return true;
        }

        /// <summary>
        /// Points of the arc from its start to its end, with as many chords as keep each chord
        /// within the tolerance of the larger radius (sagitta r(1 - cos(a/2))). Angles are in
        /// radians.
        /// </summary>
        private static List<IxtadorPoint> GetArcPoints(IxtadorEllipticalArc arc, float tolerance)
        {
            float radiusX = arc.MajorLength;
            float radiusY = arc.MajorLength * arc.RatioMinorMajor;
            float radius = Math.Max(Math.Abs(radiusX), Math.Abs(radiusY));
            double step = Math.PI / 2;
            if (tolerance > 0f && tolerance < radius)
            {
                step = Math.Min(step, 2 * Math.Acos(1 - tolerance / radius));
            }

            int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(arc.SweepAngle) / step));
            List<IxtadorPoint> points = new List<IxtadorPoint>(count + 1);
            for (int index = 0; index <= count; index++)
            {
                float angle = arc.StartAngle + arc.SweepAngle * index / count;
                points.Add(new IxtadorPoint(angle, arc.AxisAngle, radiusX, radiusY, arc.CenterPoint));
            }

            return points;
        }

        /// <summary>
        /// Points of the cubic segments (start point, then two control points and an end point
        /// each). A segment gets n equal steps with (3/4) d / n² within the tolerance, d being
        /// the larger second difference of its control points.
        /// </summary>
        private static List<IxtadorPoint> GetBezierPoints(IxtadorBezierPath bezierPath, float tolerance)
        {
            IList<IxtadorPoint> controlPoints = bezierPath.ControlPoints;
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            if (controlPoints.Count > 0)
            {
                points.Add(controlPoints[0].Clone());
            }

            for (int index = 0; index + 3 < controlPoints.Count; index += 3)
            {
                IxtadorPoint p0 = controlPoints[index];
                IxtadorPoint p1 = controlPoints[index + 1];
                IxtadorPoint p2 = controlPoints[index + 2];
                IxtadorPoint p3 = controlPoints[index + 3];
                double d = Math.Max(Math.Sqrt(Math.Pow(p0.X - 2 * p1.X + p2.X, 2) + Math.Pow(p0.Y - 2 * p1.Y + p2.Y, 2)),
                                    Math.Sqrt(Math.Pow(p1.X - 2 * p2.X + p3.X, 2) + Math.Pow(p1.Y - 2 * p2.Y + p3.Y, 2)));
                int count = tolerance > 0f ? Math.Max(1, (int)Math.Ceiling(Math.Sqrt(0.75 * d / tolerance))) : 1;
                for (int step = 1; step <= count; step++)
                {
                    float t = (float)step / count;
                    float u = 1f - t;
                    float x = u * u * u * p0.X + 3 * u * u * t * p1.X + 3 * u * t * t * p2.X + t * t * t * p3.X;
                    float y = u * u * u * p0.Y + 3 * u * u * t * p1.Y + 3 * u * t * t * p2.Y + t * t * t * p3.Y;
                    points.Add(new IxtadorPoint(x, y, p3.Z));
                }
            }

            return points;
        }

        private static void AddLines(IList<IxtadorPoint> points, IList<IxtadorShape> shapeResult)
        {
            for (int index = 0; points != null && index < points.Count - 1; index++)
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.StartPoint.SetPoint(points[index]);
                line.EndPoint.SetPoint(points[index + 1]);
                shapeResult.Add(line);
            }
        }

        private static IxtadorPolyline CreatePolyline(List<IxtadorPoint> points)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Closed = false;
            polyline.Vertices.AddRange(points);
            return polyline;
        }
    }
}
