using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using WelveVex.Extension.SMAPI;
using Xunit;

namespace Tests.Ixtador
{
    /// <summary>
    /// The explode options the shapes' and hatches' callers pass reach the
    /// exploder's work through their callers: a hatch's boundary, a cutter compensation's rings,
    /// the path optimiser's complex shapes, the arcs' transforms and a glyph's arcs.
    /// </summary>
    public class ExplodeOptionTests
    {
        private static IxtadorEllipticalArc Arc(IxtadorManipulatorType manipulator, float ratio, float sweep)
        {
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.Manipulator = ShapeFactory.GetManipulator(manipulator);
            arc.CenterPoint = new IxtadorPoint(0, 0);
            arc.MajorLength = 10;
            arc.RatioMinorMajor = ratio;
            arc.StartAngle = 0;
            arc.SweepAngle = sweep;
            return arc;
        }

        private static IxtadorLine Line(float x1, float y1, float x2, float y2)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x1, y1);
            line.EndPoint = new IxtadorPoint(x2, y2);
            return line;
        }

        // A hatch's boundary circle (SplitCircleAndArcByAngle) is one polyline on the circle, split
        // by the length the spacing gives (20 x 0.01); a line stays a line.
        [Fact]
        public void AHatchBoundaryCircleIsOnePolylineOnTheCircle()
        {
            // The pattern's constructor reads a hidden constant; only its spacing is read here.
            var pattern = (HatchPatternLine)FormatterServices.GetUninitializedObject(typeof(HatchPatternLine));
            pattern.PatternSpacing = 0.01f;

            List<IxtadorShape> pieces = HatchUtil.GetPrimitiveShapeList(
                new IxtadorShape[] { Arc(IxtadorManipulatorType.Circle, 1, (float)(2 * Math.PI)), Line(-10, -10, 10, -10) }, new HatchPattern[] { pattern });

            Assert.Equal(2, pieces.Count);
            IList<IxtadorPoint> vertices = Assert.IsType<IxtadorPolyline>(pieces[0]).Vertices;
            Assert.True(vertices.Count > 8);
            Assert.All(vertices, vertex => Assert.Equal(10f, vertex.Distance(0, 0), 3));
            Assert.True(vertices.First().EqualXY(vertices.Last()));
            Assert.IsType<IxtadorLine>(pieces[1]);
        }

        // The cutter compensation explodes its offset hatch (ExplodeHatches) and trims the rings it
        // gets as polylines: each run of strokes of the hatch's data is one polyline.
        [Fact]
        public void AHatchExplodesIntoItsRingsAsPolylines()
        {
            var hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
            // The offset rings as the hatching engine leaves them: a move, then the draws of a ring.
            float[] rings = { 40, 0, 0, 41, 10, 0, 41, 0, 10, 41, -10, 0, 41, 0, -10, 40, 2, 2, 41, 6, 0, 41, 0, 6, 41, -6, 0, 41, 0, -6 };
            typeof(IxtadorHatch).GetField("_loadedData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hatch, rings);
            typeof(IxtadorHatch).GetField("_needUpdateLoadedData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hatch, false);

            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(hatch, ExplodeOption.ExplodeHatches, true, 0.03f);

            Assert.Equal(2, result.ResultShapes.Count);
            var outer = Assert.IsType<IxtadorPolyline>(result.ResultShapes[0]);
            var inner = Assert.IsType<IxtadorPolyline>(result.ResultShapes[1]);
            Assert.Equal(new[] { "0,0", "10,0", "10,10", "0,10", "0,0" }, outer.Vertices.Select(p => p.X + "," + p.Y));
            Assert.Equal(new[] { "2,2", "8,2", "8,8", "2,8", "2,2" }, inner.Vertices.Select(p => p.X + "," + p.Y));
        }

        // The path optimiser explodes a complex shape with the options' first value (None) and
        // orders the pieces by their end points: a group gives its lines, its arc in chords.
        [Fact]
        public void ThePathOptimizerOrdersTheLinesOfAGroup()
        {
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(Line(0, 0, 10, 0));
            group.ShapeList.Add(Arc(IxtadorManipulatorType.CircularArc, 1, (float)(Math.PI / 2)));
            var layer = new IxtadorLayer();
            layer.ShapeList.Add(group);
            var details = new List<PathOptimizerShapeDetail>();
            var left = new List<IxtadorShape>();

            PathOptimizerHelper.Execute(new[] { layer }, Unit.Millimeters, true, 0.01f, details, left);

            Assert.Empty(left);
            Assert.True(details.Count > 2);
            Assert.All(details, detail => Assert.IsType<IxtadorLine>(detail.Shape));
            Assert.Equal(new[] { 0f, 0f, 10f, 0f }, new[] { details[0].StartPoint.X, details[0].StartPoint.Y, details[0].EndPoint.X, details[0].EndPoint.Y });
            Assert.Equal(10f, details[1].StartPoint.X, 3);
            Assert.Equal(10f, details.Last().EndPoint.Y, 3);
        }

        // Mirroring a circle, a circular arc, an ellipse or an elliptical arc and moving it samples
        // it as one polyline (AllPoints, PointBased, NumberOfPoints, ToPolylines) and maps the
        // points: a circle's arc is fitted back through them, another shape stays those points.
        [Theory]
        [InlineData(IxtadorManipulatorType.Circle, 1f, 2 * Math.PI)]
        [InlineData(IxtadorManipulatorType.CircularArc, 1f, Math.PI / 2)]
        [InlineData(IxtadorManipulatorType.Ellipse, 0.5f, 2 * Math.PI)]
        [InlineData(IxtadorManipulatorType.EllipticalArc, 0.5f, Math.PI)]
        public void AMirroredArcLiesOnTheMirroredShape(IxtadorManipulatorType manipulator, float ratio, double sweep)
        {
            IxtadorEllipticalArc arc = Arc(manipulator, ratio, (float)sweep);

            IxtadorShape moved = arc.Manipulator.Transform(arc, 1, 0, 0, -1, 3, 4);

            var fitted = moved as IxtadorEllipticalArc;
            if (fitted != null)
            {
                Assert.Equal(new[] { 3f, 4f, 10f }, new[] { fitted.CenterPoint.X, fitted.CenterPoint.Y, fitted.MajorLength }.Select(v => (float)Math.Round(v, 2)));
                Assert.Equal(-sweep, fitted.SweepAngle, 3);
            }
            else
            {
                IList<IxtadorPoint> points = ((IxtadorPolyline)moved).Vertices;
                Assert.True(points.Count > 4);
                Assert.All(points, p => Assert.Equal(1, Math.Pow((p.X - 3) / 10, 2) + Math.Pow((p.Y - 4) / (10 * ratio), 2), 3));
                Assert.Equal(13f, points[0].X, 3);
            }
        }

        // A glyph's arc (Default) is drawn as the chords of its polyline, joined end to end.
        [Fact]
        public void AGlyphArcIsDrawnAsChords()
        {
            // An arc record: its end (8, -4) and its centre (5, 0) from the pen at (0, 0).
            int[] glyph = { (int)IxtadorShapeType.EllipticalArc, 8, -4, 5, 0, 0, 0, 0, 0, 0 };
            PointF[] dots;

            PointF[] outline = TextUtil.ConvertTextDataToPoints(glyph, new Matrix(), out dots);

            Assert.True(outline.Length >= 4);
            Assert.Equal(0f, outline.First().X, 3);
            Assert.Equal(8f, outline.Last().X, 3);
            Assert.All(outline, point => Assert.Equal(5f, Math.Sqrt((point.X - 5) * (point.X - 5) + point.Y * point.Y), 3));
        }

        // The options of the callers that do not run here give the pieces those callers read: a
        // thumbnail's and a text's measure lines, a path text's polylines, a hatch boundary's arcs.
        [Theory]
        [InlineData(ExplodeOption.EXPLODE_ALL, IxtadorShapeType.Line)]
        [InlineData(ExplodeOption.StandardLines, IxtadorShapeType.Line)]
        [InlineData(ExplodeOption.PreserveLine, IxtadorShapeType.Polyline)]
        [InlineData(ExplodeOption.Strict, IxtadorShapeType.EllipticalArc)]
        public void EachOptionGivesThePiecesItsCallerReads(ExplodeOption option, IxtadorShapeType piece)
        {
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(Arc(IxtadorManipulatorType.CircularArc, 1, (float)Math.PI), option, false, 0.01f);

            Assert.All(result.ResultShapes, shape => Assert.Equal(piece, shape.ShapeType));
            Assert.NotEmpty(result.ResultShapes);
        }
    }
}
