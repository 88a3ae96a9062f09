using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// The canvas's trim, extend, chamfer, fillet, simplify and bridge jobs, through the routines
    /// their actions hand the shapes to (the actions themselves need the canvas, whose environment
    /// holds WPF colours, and most read hidden strings).
    /// </summary>
    public class CanvasOperationTests
    {
        private static IxtadorLine Line(float x1, float y1, float x2, float y2)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x1, y1);
            line.EndPoint = new IxtadorPoint(x2, y2);
            return line;
        }

        private static IxtadorPolyline Polyline(bool closed, params float[] xy)
        {
            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            for (int i = 0; i < xy.Length; i += 2)
                polyline.Vertices.Add(new IxtadorPoint(xy[i], xy[i + 1]));
            polyline.Closed = closed;
            return polyline;
        }

        private static IxtadorEllipticalArc Circle(float radius, float start, float sweep)
        {
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.CenterPoint = new IxtadorPoint(0, 0);
            arc.MajorLength = radius;
            arc.Ratio = 1;
            arc.StartAngle = start;
            arc.SweepAngle = sweep;
            return arc;
        }

        private static string Points(IxtadorShape shape)
        {
            var line = shape as IxtadorLine;
            var points = line != null ? new List<IxtadorPoint> { line.StartPoint, line.EndPoint } : ((IxtadorPolyline)shape).Points;
            return string.Join(" ", points.Select(p => Math.Round(p.X, 3) + "," + Math.Round(p.Y, 3)));
        }

        [Fact]
        public void Trim_FindsWhereTheShapeMeetsItsBoundary()
        {
            var t = new List<float>();
            TrimShape.IntersectTwoShapes(Line(0, 0, 10, 0), Line(5, -5, 5, 5), t);
            Assert.Equal(new[] { 0.5f }, t);

            // Parallel lines never meet; of a circle only the quarter arc the line crosses counts.
            t.Clear();
            TrimShape.IntersectTwoShapes(Line(0, 0, 10, 0), Line(0, 1, 10, 1), t);
            Assert.Empty(t);
            TrimShape.IntersectTwoShapes(Line(-10, 0, 10, 0), Circle(5, 0, (float)(2 * Math.PI)), t);
            Assert.Equal(new[] { 0.25f, 0.75f }, t.OrderBy(v => v));
            t.Clear();
            TrimShape.IntersectTwoShapes(Line(-10, 0, 10, 0), Circle(5, 0, (float)(Math.PI / 2)), t);
            Assert.Equal(new[] { 0.75f }, t);

            // A closed polyline is also cut on its closing segment (index 2).
            var parameters = new List<PolylineParameter>();
            TrimShape.IntersectTwoShapes(Polyline(true, 0, 0, 10, 0, 10, 10), Line(5, -5, 5, 5), parameters);
            Assert.Equal(new[] { "0:0.5", "2:0.5" }, parameters.Select(p => p.Index + ":" + p.Parameter));
        }

        [Fact]
        public void Trim_PolylinePickedBeforeItsFirstCrossingLosesOnlyTheStretchUpToIt()
        {
            // The split step of the polyline trim (the trim's own search for the picked segment
            // needs a line with a manipulator): crossings at x = 22 and x = 26 on the third
            // segment between the start and end marks, and the pick at x = 15 on the second.
            var type = typeof(global::IxtadorForms.Drawing.Editing.IxtadorRemoveBoundaries);
            var valueType = type.GetNestedType("SegmentInterpolationValue", System.Reflection.BindingFlags.NonPublic);
            Func<int, float, object> at = (index, value) =>
            {
                object v = Activator.CreateInstance(valueType);
                valueType.GetField("Index").SetValue(v, index);
                valueType.GetField("InterpolationValue").SetValue(v, value);
                return v;
            };
            var values = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(valueType));
            foreach (object v in new[] { at(0, 0), at(2, 0.2f), at(2, 0.6f), at(2, 1) })
                values.Add(v);
            object[] args = { Polyline(false, 0, 0, 10, 0, 20, 0, 30, 0), values, at(1, 0.5f), null, null };
            Assert.True((bool)type.GetMethod("TrySplit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, args));
            Assert.Equal("22,0 30,0", Points((IxtadorShape)args[3]));
            Assert.Null(args[4]);
        }

        [Fact]
        public void Trim_ACircleDrawnClockwiseThatIsNotCutKeepsItsDirection()
        {
            var circle = Circle(5, 0, (float)(-2 * Math.PI));
            global::Ixtador.Forms.EllipticalArcCutter.Cut(circle, new List<IxtadorShape> { Line(-10, 10, 10, 10) }, new IxtadorPoint(5, 0), out bool cut, out IxtadorShape piece, out IxtadorShape secondPiece);
            Assert.False(cut);
            Assert.Equal(-2 * Math.PI, circle.SweepAngle, 4);
        }

        [Fact]
        public void Extend_ReachesTheBoundaryFromThePickedEnd()
        {
            var boundaries = new List<IxtadorShape> { Line(5, -5, 5, 5) };
            Assert.Equal("0,0 5,0", Points(ExtendAlgorithm.LineIntersection(Line(0, 0, 2, 0), boundaries, new IxtadorPoint(2, 0))));

            // Picked at the start, the line grows away from the boundary and meets nothing.
            Assert.Null(ExtendAlgorithm.LineIntersection(Line(0, 0, 2, 0), boundaries, new IxtadorPoint(0, 0)));

            // An open polyline grows its last segment.
            var top = new List<IxtadorShape> { Line(-5, 5, 5, 5) };
            Assert.Equal("0,0 2,0 2,5", Points(ExtendAlgorithm.PolylineIntersection(Polyline(false, 0, 0, 2, 0, 2, 2), top, new IxtadorPoint(2, 2))));
        }

        [Fact]
        public void Extend_ArcGrowsAlongItsCircleFromEitherEnd()
        {
            // A quarter circle of radius 5 meets x = -3 at the angle pi - acos(3/5).
            float reach = (float)(Math.PI - Math.Acos(0.6));
            var boundaries = new List<IxtadorShape> { Line(-3, -10, -3, 10) };
            var arc = (IxtadorEllipticalArc)ExtendAlgorithm.ArcIntersection(Circle(5, 0, (float)(Math.PI / 2)), boundaries, new IxtadorPoint(0, 5));
            Assert.Equal(0f, arc.StartAngle, 4);
            Assert.Equal(reach, arc.SweepAngle, 4);

            // From the start end the arc grows clockwise until it meets the line below.
            arc = (IxtadorEllipticalArc)ExtendAlgorithm.ArcIntersection(Circle(5, 0, (float)(Math.PI / 2)), boundaries, new IxtadorPoint(5, 0));
            Assert.Equal(-reach, arc.StartAngle, 4);
            Assert.Equal(Math.PI / 2 + reach, arc.SweepAngle, 4);
        }

        [Fact]
        public void Chamfer_CutsTheCornerAtTheGivenLengths()
        {
            var created = new List<IxtadorShape>();
            var replaced = new List<IxtadorShape>();
            IxtadorLine first = Line(2, 0, 10, 0), second = Line(0, 2, 0, 10);
            var cursor = new IxtadorPoint(5, 5);
            IxtadorLine chamfer = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(first, second, 3f, 4f, cursor, cursor, created, replaced, out IntersectionParameters parameters);

            Assert.Equal("3,0 0,4", Points(chamfer));
            Assert.Equal(new[] { "3,0 10,0", "3,0 0,4", "0,4 0,10" }, created.Select(Points));
            Assert.Equal(new IxtadorShape[] { first, second }, replaced);
            Assert.Equal(0f, parameters.IntersectionPoint.X);
            Assert.Equal(0f, parameters.IntersectionPoint.Y);
        }

        [Fact]
        public void Chamfer_LengthsFromTheCursorOrTheVertex_AndTooLongGivesNone()
        {
            var created = new List<IxtadorShape>();
            var replaced = new List<IxtadorShape>();
            var cursor = new IxtadorPoint(5, 5);
            Assert.Null(IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(Line(2, 0, 10, 0), Line(0, 2, 0, 10), 30f, 4f, cursor, cursor, created, replaced, out IntersectionParameters parameters));
            Assert.Empty(created);

            // With no lengths the chamfer passes through the cursor, equally far along both.
            var through = new IxtadorPoint(3, 3);
            Assert.Equal("6,0 0,6", Points(IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(Line(2, 0, 10, 0), Line(0, 2, 0, 10), through, through, created, replaced, out parameters)));

            // On one polyline the corner is the vertex nearest the pick.
            created.Clear();
            IxtadorLine chamfer = IxtadorPolylinesMethods.CalculateChamferSingleLineShapeIntersectionPointBySecondLength(Polyline(false, 10, 0, 0, 0, 0, 10), 2f, 3f, new IxtadorPoint(4, 4), new IxtadorPoint(0, 0), created, replaced, out parameters);
            Assert.Equal("2,0 0,3", Points(chamfer));
            Assert.Equal(new[] { "10,0 2,0 0,3 0,10" }, created.Select(Points));
        }

        [Fact]
        public void Fillet_RoundsTheCornerWithATangentArc()
        {
            var created = new List<IxtadorShape>();
            var replaced = new List<IxtadorShape>();
            var locus = Line(0, 0, 5, 5);
            Assert.True(FilletGeometry.ApplyRadius(Line(2, 0, 10, 0), Line(0, 2, 0, 10), new IxtadorPoint(6, 0), new IxtadorPoint(0, 6), 2f, locus, created, replaced));

            Assert.Equal(3, created.Count);
            Assert.Equal("2,0 10,0", Points(created[0]));
            Assert.Equal("0,2 0,10", Points(created[2]));
            var arc = (IxtadorEllipticalArc)created[1];
            Assert.Equal("2,2", Math.Round(arc.CenterPoint.X, 3) + "," + Math.Round(arc.CenterPoint.Y, 3));
            Assert.Equal(2f, arc.MajorLength, 4);
            Assert.Equal(-Math.PI / 2, arc.StartAngle, 4);
            Assert.Equal(-Math.PI / 2, arc.SweepAngle, 4);
        }

        [Fact]
        public void Fillet_RefusesARadiusThatDoesNotFitAndParallelShapes()
        {
            var created = new List<IxtadorShape>();
            var locus = Line(0, 0, 5, 5);
            Assert.False(FilletGeometry.ApplyRadius(Line(2, 0, 10, 0), Line(0, 2, 0, 10), new IxtadorPoint(6, 0), new IxtadorPoint(0, 6), 20f, locus, created, new List<IxtadorShape>()));
            Assert.False(FilletGeometry.ApplyRadius(Line(2, 0, 10, 0), Line(2, 1, 10, 1), new IxtadorPoint(6, 0), new IxtadorPoint(6, 1), 1f, locus, created, new List<IxtadorShape>()));
            Assert.Empty(created);
        }

        [Fact]
        public void Simplify_DropsVerticesWithinTheToleranceAndKeepsCorners()
        {
            var polyline = Polyline(false, 0, 0, 1, 0.01f, 2, 0, 3, 0.02f, 4, 0, 4, 4);
            PolylineSimplifier.SimplifyPolyline(polyline, 0.1f);
            Assert.Equal("0,0 4,0 4,4", Points(polyline));
        }

        [Fact]
        public void Bridge_CutsBothLinesAcrossTheBandAndJoinsThem()
        {
            // The band is 2 wide around the stroke from one line to the other.
            var pieces = new List<IxtadorShape>();
            Assert.True(A.LineBridge.CreateBridge(Line(0, 0, 10, 0), Line(0, 5, 10, 5), new IxtadorPoint(5, 0), new IxtadorPoint(5, 5), 1f, pieces));
            Assert.Equal(new[] { "0,5 4,5 4,0 0,0", "10,0 6,0 6,5 10,5" }, pieces.Select(Points));
        }

        [Fact]
        public void Bridge_StripWithBothCrossingsInOneCurveSegmentEndsAtTheSecondCrossing()
        {
            // A straight cubic from (0,0) to (3,0): the parameter t lies at x = 3t.
            var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            for (int x = 0; x <= 3; x++)
                curve.ControlPoints.Add(new IxtadorPoint(x, 0));
            var crossings = new List<BezierParameter> { new BezierParameter(0, 0.25), new BezierParameter(0, 0.75) };
            var pieces = new List<IxtadorShape>();
            typeof(A.BezierPathBridge).GetMethod("AddCutStrip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { curve, crossings, pieces });

            Subpath strip = ((IxtadorPath)pieces.Single()).SubpathList.Single();
            Assert.Equal(2.25f, strip.SubpathEndPoint.X, 3);
        }

        [Fact]
        public void Bridge_ClosedCurveCrossedInItsLastAndFirstSegmentsRunsForwardBetweenTheCrossings()
        {
            // A closed square of four straight cubics: (0,0) (3,0) (3,3) (0,3) and back to (0,0).
            var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            float[] corners = { 0, 0, 3, 0, 3, 3, 0, 3, 0, 0 };
            curve.ControlPoints.Add(new IxtadorPoint(0, 0));
            for (int i = 2; i < corners.Length; i += 2)
                for (int k = 1; k <= 3; k++)
                    curve.ControlPoints.Add(new IxtadorPoint(corners[i - 2] + (corners[i] - corners[i - 2]) * k / 3, corners[i - 1] + (corners[i + 1] - corners[i - 1]) * k / 3));
            object[] args = { curve, new BezierParameter(3, 0.5), new BezierParameter(0, 0.5), true, new IxtadorPoint() };
            var segments = (List<BezierSubpath>)typeof(A.BezierPathBridge).GetMethod("BuildClosedBezierSegments", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, args);

            // From (1.5,0) round through (3,0), (3,3) and (0,3) down to (0,1.5), with no step back.
            Assert.Equal(new[] { "3,0", "3,3", "0,3", "0,1.5" }, segments.Select(s => s.SubpathEndPoint.X + "," + s.SubpathEndPoint.Y));
            var last = (IxtadorBezierPath)segments.Last().GetShape(new IxtadorPoint(0, 3));
            Assert.All(last.ControlPoints, p => Assert.InRange(p.Y, 1.5f, 3f));
        }
    }
}
