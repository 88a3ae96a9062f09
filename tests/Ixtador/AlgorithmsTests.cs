using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Algorithm;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatching;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Customize;
using Xunit;

namespace Tests.Ixtador
{
    public class PolygonClipTests
    {
        private static Polygon Square(double x, double y, double size)
        {
            var polygon = new Polygon(null);
            var noCenter = new NodePoint(double.PositiveInfinity, double.PositiveInfinity);
            polygon.AddNode(new NodePoint(x, y), noCenter, 0);
            polygon.AddNode(new NodePoint(x + size, y), noCenter, 0);
            polygon.AddNode(new NodePoint(x + size, y + size), noCenter, 0);
            polygon.AddNode(new NodePoint(x, y + size), noCenter, 0);
            return polygon;
        }

        /// <summary>The corners of each result ring, as sorted "x,y" strings.</summary>
        private static List<string> Rings(Polygon result)
        {
            var rings = new List<string>();
            for (Polygon ring = result; ring != null; ring = ring.FirstNode.NextPolygon)
            {
                var corners = new List<string>();
                Node node = ring.FirstNode;
                do
                {
                    corners.Add(node.CurrentPoint.X + "," + node.CurrentPoint.Y);
                    node = node.Next;
                } while (node != ring.FirstNode);
                corners.Sort();
                rings.Add(string.Join(" ", corners));
            }
            return rings;
        }

        // Each clip operation on two overlapping squares, once with the first square's first corner
        // outside the second square and once inside it (each ring's entry flags come from a ray
        // test against the other ring).
        [Theory]
        [InlineData(5, ClipOperation.Intersection, "10,10 10,5 5,10 5,5")]
        [InlineData(5, ClipOperation.Union, "0,0 0,10 10,0 10,5 15,15 15,5 5,10 5,15")]
        [InlineData(5, ClipOperation.DifferenceAB, "0,0 0,10 10,0 10,5 5,10 5,5")]
        [InlineData(5, ClipOperation.DifferenceBA, "10,10 10,5 15,15 15,5 5,10 5,15")]
        [InlineData(-5, ClipOperation.Intersection, "0,0 0,5 5,0 5,5")]
        [InlineData(-5, ClipOperation.DifferenceAB, "0,10 0,5 10,0 10,10 5,0 5,5")]
        public void OverlappingSquaresClip(double offset, ClipOperation operation, string expected)
        {
            Polygon result = Square(0, 0, 10).Clip(Square(offset, offset, 10), operation);

            Assert.Equal(new[] { expected }, Rings(result));
        }

        [Fact]
        public void DisjointSquaresLeaveTheFirstForItsDifference()
        {
            Assert.Equal(new[] { "0,0 0,10 10,0 10,10" }, Rings(Square(0, 0, 10).Clip(Square(20, 20, 10), ClipOperation.DifferenceAB)));
            Assert.Empty(Rings(Square(0, 0, 10).Clip(Square(20, 20, 10), ClipOperation.Union)));
        }
    }

    public class ShapeAlgorithmsTests
    {
        private static IxtadorPolyline Polyline(bool closed, params float[] xy)
        {
            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            for (int i = 0; i < xy.Length; i += 2)
            {
                polyline.Vertices.Add(new IxtadorPoint(xy[i], xy[i + 1]));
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

        private static string Text(IxtadorPoint point)
        {
            return point.X.ToString("0.##") + "," + point.Y.ToString("0.##");
        }

        private static string Text(IxtadorShape shape)
        {
            var line = (IxtadorLine)shape;
            return Text(line.StartPoint) + " " + Text(line.EndPoint);
        }

        [Fact]
        public void PolygonClipperClipsPolylines()
        {
            IxtadorPolyline first = Polyline(true, 0, 0, 10, 0, 10, 10, 0, 10);
            IxtadorPolyline second = Polyline(true, 5, 5, 15, 5, 15, 15, 5, 15);

            IList<IxtadorPolyline> overlap = PolygonClipper.PolygonClip(new List<IxtadorPolyline> { first, second }, ClipOperation.Intersection);
            IList<IxtadorPolyline> rest = PolygonClipper.PolygonClip(new List<IxtadorPolyline> { first }, new List<IxtadorPolyline> { second }, ClipOperation.DifferenceAB);

            Assert.True(overlap.Single().Closed);
            Assert.Equal("10,10 10,5 5,10 5,5", string.Join(" ", overlap.Single().Vertices.Select(Text).OrderBy(s => s)));
            Assert.Equal("0,0 0,10 10,0 10,5 5,10 5,5", string.Join(" ", rest.Single().Vertices.Select(Text).OrderBy(s => s)));
        }

        // The first two outlines lie apart, which gives no union (as for two squares apart); a
        // third outline after them does not fail on it.
        [Fact]
        public void PolygonClipperGivesNoUnionWhenTheFirstOutlinesLieApart()
        {
            var apart = new List<IxtadorPolyline> { Polyline(true, 0, 0, 10, 0, 10, 10, 0, 10), Polyline(true, 20, 0, 30, 0, 30, 10, 20, 10), Polyline(true, 5, 5, 25, 5, 25, 25, 5, 25) };

            Assert.Empty(PolygonClipper.PolygonClip(apart, ClipOperation.Union));
        }

        [Fact]
        public void ExplodeGivesTheLinesOfAGroup()
        {
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.CenterPoint = new IxtadorPoint(0, 0);
            arc.MajorLength = 10;
            arc.RatioMinorMajor = 1;
            arc.StartAngle = 0;
            arc.SweepAngle = (float)(Math.PI / 2);
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(Polyline(true, 0, 0, 4, 0, 4, 3));
            group.ShapeList.Add(arc);

            IList<IxtadorShape> lines = ShapeExploder.ExplodeShapes(group, ExplodeOption.DotsAndLines, true, 0.01f).ResultShapes;
            IList<IxtadorShape> polylines = ShapeExploder.ExplodeShapes(arc, ExplodeOption.DotsAndPolylines, true, 0.01f).ResultShapes;

            Assert.All(lines, shape => Assert.IsType<IxtadorLine>(shape));
            Assert.Equal(new[] { "0,0 4,0", "4,0 4,3", "4,3 0,0" }, lines.Take(3).Select(Text));
            Assert.Equal("10,0", Text(((IxtadorLine)lines[3]).StartPoint));
            Assert.Equal("0,10", Text(((IxtadorLine)lines.Last()).EndPoint));
            // Each chord stays within 0.01 of the arc: its middle lies at least 9.99 from the centre.
            Assert.All(lines.Skip(3).Cast<IxtadorLine>(), line => Assert.True(IxtadorPoint.MidPoint(line.StartPoint, line.EndPoint).Distance(0, 0) > 9.99f));
            Assert.Equal(lines.Count - 2, ((IxtadorPolyline)polylines.Single()).Vertices.Count);
            // A shape that already is a line is a result too.
            Assert.Single(ShapeExploder.ExplodeShapes(Line(0, 0, 1, 1), ExplodeOption.DotsAndLines, true, 0.01f).ResultShapes);
        }

        [Fact]
        public void JoinShapesChainsAndClosesLinesAcrossGaps()
        {
            IxtadorShape[] lines = { Line(0, 0, 10, 0), Line(10, 10, 10, 0.05f), Line(0, 0.02f, 10, 10), Line(50, 50, 60, 50) };

            GapCloseResult result = GapCloser.JoinShapes(lines, 0.1f, ClosingOption.Close, new GapCloserElevationInfo());

            IxtadorPath path = (IxtadorPath)result.ResultShapes.Single();
            Assert.True(path.Closed);
            Assert.Equal(lines.Take(3), result.RemovedShapes.OrderBy(s => Array.IndexOf(lines, s)));
            Assert.Same(lines[3], result.NonJoinedShapes.Single());
            IList<IxtadorShape> outline = ShapeExploder.ExplodeShapes(path, ExplodeOption.DotsAndLines, true, 0.01f).ResultShapes;
            Assert.Equal(new[] { "10,0 0,0", "0,0 0,0.02", "0,0.02 10,10", "10,10 10,0.05", "10,0.05 10,0" }, outline.Select(Text));
        }

        // A layer's chains split into closed and open ones, two shapes as well as more; an arc's
        // length leads back to its angle.
        [Fact]
        public void ClosedAndOpenChainsSplitAndArcLengthsGiveTheirAngles()
        {
            var square = new IxtadorLayer();
            square.ShapeList.Add(Polyline(true, 0, 0, 10, 0, 10, 10, 0, 10));
            square.ShapeList.Add(Line(20, 0, 30, 0));
            var corner = new IxtadorLayer();
            corner.ShapeList.Add(Line(0, 0, 5, 0));
            corner.ShapeList.Add(Line(5, 0, 5, 5));

            Assert.Same(square.ShapeList[0], ClosedShapeExtractor.ExtractClosedShapes(new[] { square }, 0.01f).Single().ShapeList.Single());
            Assert.Same(square.ShapeList[1], ClosedShapeExtractor.ExtractOpenedShapes(new[] { square }, 0.01f).Single().ShapeList.Single());
            Assert.Equal(corner.ShapeList, ClosedShapeExtractor.ExtractOpenedShapes(new[] { corner }, 0.01f).Single().ShapeList);

            // A quarter of a half circle of radius 10 from 0; 2 of a circle's arc from 1; an ellipse.
            Assert.Equal(Math.PI / 2, EllipseUtil.FindAngleForArcLength((float)(5 * Math.PI), 0f, (float)Math.PI, 10f, 10f), 3);
            Assert.Equal(1.2, EllipseUtil.FindAngleForArcLength(2f, 1f, 2f, 10f, 10f), 3);
            float length = EllipseUtil.FindLengthOfEllipticalArc(0f, 0.7f, 20f, 10f);
            Assert.Equal(0.7, EllipseUtil.FindAngleForArcLength(length, 0f, (float)Math.PI, 20f, 10f), 3);
        }

        // A straight Bezier becomes one line, with no arc of zero radius beside it.
        [Fact]
        public void StraightBezierBecomesALineOnly()
        {
            var bezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            foreach (float x in new[] { 0f, 1f, 2f, 3f })
            {
                bezier.ControlPoints.Add(new IxtadorPoint(x, 0));
            }
            var output = new List<IxtadorShape>();

            BezierToArcConverter.ConvertToArcs(new List<IxtadorShape> { bezier }, output, 0.01f);

            Assert.Equal("0,0 3,0", Text(output.Single()));
        }

        // The sequence editor's reverse turns a Bezier path around with all its points and modes.
        [Fact]
        public void ReversedBezierPathKeepsEachPointAndMode()
        {
            var bezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            foreach (float x in new[] { 0f, 1f, 2f, 3f })
            {
                bezier.ControlPoints.Add(new IxtadorPoint(x, x * x));
            }
            bezier.ConnectionModes.Add(BezierConnectionMode.Cusp);
            bezier.ConnectionModes.Add(BezierConnectionMode.Smooth);

            var reversed = (IxtadorBezierPath)new EmptyShapeOperator().ReverseShape(bezier);

            Assert.Equal(new[] { "3,9", "2,4", "1,1", "0,0" }, reversed.ControlPoints.Select(Text));
            Assert.Equal(new[] { BezierConnectionMode.Smooth, BezierConnectionMode.Cusp }, reversed.ConnectionModes);
        }

        [Fact]
        public void RemoveIntersectionCutsOverlapsAndKeepsCrossings()
        {
            var overlaps = new List<IxtadorShape>();

            List<IxtadorShape> overlapping = ShapeIntersectionRemoving.RemoveIntersection(new List<IxtadorShape> { Line(0, 0, 10, 0), Line(5, 0, 15, 0) }, 0.1f, 0.001f, overlaps, false);
            List<IxtadorShape> crossing = ShapeIntersectionRemoving.RemoveIntersection(new List<IxtadorShape> { Line(0, 0, 10, 0), Line(5, -5, 5, 5) }, 0.1f, 0.001f, new List<IxtadorShape>(), false);

            // Which of the two lines gives up the shared stretch (widened by half the beam) is
            // not fixed; either way 14.95 of the 15 stays and 5.05 goes to the overlaps.
            Assert.Equal(14.95, overlapping.Cast<IxtadorLine>().Sum(line => line.StartPoint.Distance(line.EndPoint)), 2);
            Assert.Equal(5.05, overlaps.Cast<IxtadorLine>().Single().StartPoint.Distance(((IxtadorLine)overlaps[0]).EndPoint), 2);
            Assert.Equal(new[] { "0,0 10,0", "5,-5 5,5" }, crossing.Select(Text).OrderBy(s => s));
        }

        // A line's beam covers a quarter arc's end (the line's ends lie half a beam from it, which
        // keeps the root finding to a cubic): the arc gives up the stretch up to its end.
        [Fact]
        public void RemoveIntersectionCutsAnArcUpToItsEnd()
        {
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.CenterPoint = new IxtadorPoint(0, 0);
            arc.MajorLength = 10;
            arc.RatioMinorMajor = 1;
            arc.StartAngle = (float)(Math.PI / 2);
            arc.SweepAngle = (float)(Math.PI / 2);
            var overlaps = new List<IxtadorShape>();

            List<IxtadorShape> result = ShapeIntersectionRemoving.RemoveIntersection(new List<IxtadorShape> { arc, Line(-10, -2.5f, -8, 1.5f) }, 5f, 0.001f, overlaps, false);

            var kept = (IxtadorEllipticalArc)result.Single(shape => shape is IxtadorEllipticalArc);
            var cut = (IxtadorEllipticalArc)overlaps.Single();
            Assert.Equal(kept.StartAngle + kept.SweepAngle, cut.StartAngle, 3);
            Assert.Equal(Math.PI, cut.StartAngle + cut.SweepAngle, 3);
        }
    }

    public class PagedContainerTests
    {
        // The earliest copy is found even after a later bucket was read, past a null; unused
        // slots hold no items; seeking to the end appends and a read past it reads nothing.
        [Fact]
        public void PagedContainersHoldOnlyWhatWasAddedInOrder()
        {
            var list = new PagedList<string>(Enumerable.Range(0, 1200).Select(i => i == 0 ? null : i == 5 || i == 1100 ? "x" : i.ToString()));
            var collection = new PagedGrowOnlyCollection<int> { 1 };
            var stream = new PagedMemoryStream();
            stream.Write(new byte[] { 1, 2, 3 }, 0, 3);

            Assert.Equal("x", list[1100]);
            Assert.Equal(5, list.IndexOf("x"));
            Assert.False(collection.Contains(0));
            Assert.Equal(-1, collection.IndexOf(0));
            stream.Seek(0, System.IO.SeekOrigin.End);
            stream.WriteByte(4);
            Assert.Equal(4, stream.Length);
            stream.Position = 10;
            Assert.Equal(0, stream.Read(new byte[2], 0, 2));
        }
    }

    public class HatchExportTests
    {
        private static HatchResultShape Polyline(params double[] xy)
        {
            Type type = typeof(HatchResultShape).Assembly.GetType("Ixtador.Framework.Hatching.HatchContour");
            var contour = (HatchResultShape)Activator.CreateInstance(type, true);
            type.GetProperty("IsClosed").SetValue(contour, false);
            var vertices = (List<HatchPoint>)type.GetProperty("Vertices").GetValue(contour);
            for (int i = 0; i < xy.Length; i += 2)
            {
                vertices.Add(new HatchPoint(xy[i], xy[i + 1]));
            }
            return contour;
        }

        // Two open polylines of a hatch result: every vertex is drawn, and the second polyline
        // starts with a move from the first one's last point (codes 1 draw, 2 move; relative x, y).
        [Fact]
        public void EachPolylineOfAHatchResultIsExportedFromTheLastDrawnPoint()
        {
            var buffer = new List<double>();
            HatchingCbnHelper.ExportHatchResultToBuffer(buffer,
                new List<HatchResultShape> { Polyline(0, 0, 1, 0, 2, 0), Polyline(5, 0, 6, 0) }, new HatchPoint(0, 0));

            Assert.Equal(new double[] { 1, 1, 0, 1, 1, 0, 2, 3, 0, 1, 1, 0 }, buffer);
        }
    }
}
