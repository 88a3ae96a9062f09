using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using Xunit;

namespace Tests.Ixtador
{
    public class GeometryUtilTests
    {
        private static IxtadorPolyline Polyline(bool closed, params float[] xy)
        {
            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            for (int i = 0; i < xy.Length; i += 2)
            {
                polyline.Points.Add(new IxtadorPoint(xy[i], xy[i + 1]));
            }
            polyline.Closed = closed;
            return polyline;
        }

        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }

        [Fact]
        public void CutterCompensationFindsCrossingsOnPolylineSidesAndOnALineExtended()
        {
            var axis = new LineEquation(new IxtadorPoint(0, 0), new IxtadorPoint(10, 0));
            var points = new List<IxtadorPoint>();

            IntersectionUtil.FindIntersectionWithLine(axis, Polyline(true, 2, -1, 4, -1, 4, 1, 2, 1), points);
            IntersectionUtil.FindIntersectionWithLine(axis, Line(5, -3, 5, -1), points);

            Assert.Equal(3, points.Count);
            Assert.Equal(4, points[0].X, 4);
            Assert.Equal(2, points[1].X, 4);
            Assert.Equal(5, points[2].X, 4);
            Assert.Equal(0, points[2].Y, 4);
        }

        // A slanted line through the origin stays a line when turned; parallel slanted lines
        // have no crossing.
        [Fact]
        public void SlantedLineEquationsTurnAndMissTheirParallels()
        {
            LineEquation turned = new LineEquation(1, -1, 0).Rotate((float)(Math.PI / 2));

            Assert.Equal(0, turned.SubstitutePoint(new IxtadorPoint(1, -1)), 4);
            Assert.NotEqual(0, turned.SubstitutePoint(new IxtadorPoint(1, 1)), 4);
            Assert.Null(new LineEquation(1, 2, 0).Intersection(new LineEquation(1, 2, 5)));
        }

        // Both crossings of a line through a circle, by the crossing of a line equation and by
        // EllipseUtil's angles on the arc.
        [Theory]
        [InlineData(2, 1, -10, 1, 10, 1, "-3,1 7,1")]
        [InlineData(0, 0, 3, -10, 3, 10, "3,-4 3,4")]
        public void ALineCrossesACircleAtBothItsPoints(float cx, float cy, float x0, float y0, float x1, float y1, string expected)
        {
            var circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.CenterPoint = new IxtadorPoint(cx, cy);
            circle.MajorLength = 5;
            circle.RatioMinorMajor = 1;
            circle.SweepAngle = (float)(2 * Math.PI);
            var points = new List<IxtadorPoint>();

            IntersectionUtil.FindIntersectionWithLine(new LineEquation(new IxtadorPoint(x0, y0), new IxtadorPoint(x1, y1)), circle, points);
            EllipticalArcLineIntersectionInfo[] crossings = EllipseUtil.IntersectionsOfEllipticalArcAndLine(circle, x0, y0, x1, y1);

            Func<IEnumerable<IxtadorPoint>, string> text = list => string.Join(" ", list.Select(p => Math.Round(p.X, 3) + "," + Math.Round(p.Y, 3)).OrderBy(t => t, StringComparer.Ordinal));
            Assert.Equal(expected, text(points));
            Assert.Equal(4, crossings.Length);
            Assert.Equal(expected, text(new[] { crossings[0].Theta, crossings[2].Theta }.Select(t => new IxtadorPoint(cx + 5 * (float)Math.Cos(t), cy + 5 * (float)Math.Sin(t)))));
        }

        [Fact]
        public void DistributingLeftEdgesMovesOnlyTheInnerShapeToEvenSteps()
        {
            var middle = Line(10, 0, 15, 0);
            var shapes = new List<IxtadorShape> { Line(40, 0, 45, 0), middle, Line(0, 0, 5, 0) };
            var details = new List<ShapeArrangeDetails>();

            ShapeArrangeUtil.Distribute(shapes, DistributeStyle.LeftEdgesHorizontally, details);

            var detail = Assert.Single(details);
            Assert.Same(middle, detail.Shape);
            Assert.Equal(10, detail.Dx, 4);
            Assert.Equal(0, detail.Dy, 4);
        }

        // Rectangles drawn as the rectangle insert makes them (a closed polyline with the
        // rectangle manipulator) are bounded by their own corners, and four of them distributed
        // with even gaps, across and up, come out with equal gaps.
        [Fact]
        public void DrawnRectanglesAreBoundedByTheirCornersAndDistributedWithEqualGaps()
        {
            Func<float, float, float, float, IxtadorShape> rectangle = (x0, y0, x1, y1) =>
            {
                IxtadorPolyline drawn = Polyline(true, x0, y0, x1, y0, x1, y1, x0, y1);
                drawn.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
                return drawn;
            };
            var shapes = new List<IxtadorShape> { rectangle(-100, -60, -60, -30), rectangle(-20, 10, 30, 50), rectangle(60, -20, 90, 0), rectangle(120, 70, 130, 90) };
            var bounds = new IxtadorRectangle();
            Assert.True(shapes[2].Boundary(bounds));
            Assert.Equal(new[] { 60f, -20f, 90f, 0f }, new[] { bounds.Left, bounds.Bottom, bounds.Right, bounds.Top });

            foreach (bool across in new[] { true, false })
            {
                var details = new List<ShapeArrangeDetails>();
                ShapeArrangeUtil.Distribute(shapes, across ? DistributeStyle.Horizontally : DistributeStyle.Vertically, details);
                var moved = shapes.Select(shape =>
                {
                    var box = new IxtadorRectangle();
                    shape.Boundary(box);
                    float move = details.Where(detail => detail.Shape == shape).Sum(detail => across ? detail.Dx : detail.Dy);
                    return across ? new[] { box.Left + move, box.Right + move } : new[] { box.Bottom + move, box.Top + move };
                }).OrderBy(edges => edges[0]).ToList();
                var gaps = Enumerable.Range(1, 3).Select(i => Math.Round(moved[i][0] - moved[i - 1][1], 3));
                Assert.Equal(across ? new[] { 33.333, 33.333, 33.333 } : new[] { 13.333, 13.333, 13.333 }, gaps);
            }
        }

        [Fact]
        public void TextDataBecomesAClosedPolylineAfterALift()
        {
            int[] records =
            {
                0, 5, 5, 0, 0,
                2, 10, 0, 0, 0,
                2, 0, 10, 0, 0,
                2, -10, 0, 0, 0,
                2, 0, -10, 0, 0,
            };

            List<IxtadorShape> shapes = TextUtil.ConvertTextDataToShapes(records, new Matrix());

            var polyline = (IxtadorPolyline)Assert.Single(shapes);
            Assert.True(polyline.Closed);
            Assert.Equal(4, polyline.Points.Count);
            Assert.Equal(5, polyline.Points[0].X, 4);
            Assert.Equal(15, polyline.Points[2].Y, 4);
        }

        [Fact]
        public void PathLengthCountsTheClosingSegmentOfAClosedPath()
        {
            Assert.Equal(7, PathTextUtil.FindLengthOfShape((IxtadorShape)Polyline(false, 0, 0, 3, 0, 3, 4)), 3);
            Assert.Equal(12, PathTextUtil.FindLengthOfShape((IxtadorShape)Polyline(true, 0, 0, 3, 0, 3, 4)), 3);
        }

        [Fact]
        public void SquareInnerRadiusAndQuarterCircleLength()
        {
            Assert.Equal(1, SymmetricPolygonUtil.GetInnerRadius(Polyline(true, 1, 1, -1, 1, -1, -1, 1, -1)), 4);
            Assert.Equal(5 * Math.PI / 2, EllipseUtil.FindLengthOfEllipticalArc(0f, (float)(Math.PI / 2), 5f, 5f), 3);
        }
    }
}
