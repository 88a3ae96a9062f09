using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.Ixtador
{
    public class SubpathTests
    {
        // As a path in the 1.0 format is read: its Bézier comes as a shape, set into a new subpath.
        [Fact]
        public void BezierSubpathTakesTheEndConnectionModeOfItsShape()
        {
            var saved = new BezierSubpath(new IxtadorPoint(0, 0), new IxtadorPoint(1, 2), new IxtadorPoint(3, 2), new IxtadorPoint(4, 0));
            saved.EndConnectionMode = BezierConnectionMode.Smooth;
            var loaded = new BezierSubpath();

            loaded.SetShape(saved.GetShape(new IxtadorPoint(0, 0)));

            Assert.Equal(BezierConnectionMode.Smooth, loaded.EndConnectionMode);
        }

        [Fact]
        public void HalfCircleArcGetsAHalfTurnSweep()
        {
            var arc = (IxtadorEllipticalArc)new EllipticalArcSubpath(0, (float)Math.PI, new IxtadorPoint(), 0, 15, 1).GetShape(new IxtadorPoint(15, 0));

            Assert.Equal(Math.PI, arc.SweepAngle, 3);
        }

        // A quarter of a 20 x 10 ellipse from its top to its left end, as a rounded corner
        // becomes when its path is stretched.
        [Fact]
        public void QuarterEllipseArcKeepsItsCenterAndAxis()
        {
            var arc = (IxtadorEllipticalArc)new EllipticalArcSubpath((float)(Math.PI / 2), (float)(Math.PI / 2), new IxtadorPoint(), 0, 10, 0.5f).GetShape(new IxtadorPoint(0, 5));

            Assert.Equal(0, arc.CenterPoint.X, 3);
            Assert.Equal(0, arc.AxisAngle, 3);
        }

        [Fact]
        public void CopyingADashedLineIntoASolidOneMakesItDashed()
        {
            var dashed = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.ConstructionLine);
            ((DashStrokeSettings)dashed.LineStrokeSettings).DashDistance = 2;
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            line.Copy(dashed);

            Assert.Equal(StrokePatternType.Dash, line.PatternType);
            Assert.Equal(2, ((DashStrokeSettings)line.LineStrokeSettings).DashDistance);
        }

        // As the metafile reader builds a rounded rectangle's straight edges.
        [Fact]
        public void LineSetIntoAPolylineSubpathEndsAtTheLineEnd()
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(1, 0);
            line.EndPoint.Set(5, 0);
            var subpath = new PolylineSubpath();

            subpath.SetShape(line);

            var polyline = (IxtadorPolyline)subpath.GetShape(line.StartPoint);
            Assert.Equal(5, polyline.Vertices[polyline.Vertices.Count - 1].X);
        }
    }
}
