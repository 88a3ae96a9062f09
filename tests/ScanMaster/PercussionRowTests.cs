using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Customize;
using ScanMaster.Misc;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Optimise shapes, percussion: the 2D ribbon's Optimize.PercSupport reaches
    /// PercOptimizeAction through the image canvas's factory (A.ScanImageOperationActionFactory). The action groups the
    /// selection's lines into rows, orders the rows from the dialog's start corner and draws each
    /// row into a one-pixel-high image at the dialog's DPI. Its dialog is a WPF window, and its sorting
    /// of the slanted lines (021's PathOptimizer) and naming of the output layers read hidden
    /// constants, so the test runs the row and image steps on lines of its own.
    /// </summary>
    public class PercussionRowTests
    {
        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x0, y0);
            line.EndPoint = new IxtadorPoint(x1, y1);
            return line;
        }

        // The rows as the action builds them: each line joins the row of its position (start Y for
        // horizontal rows, start X for vertical ones), then the rows are ordered from the corner.
        private static List<PercOptimizeAction.PercScanLine> Rows(string order, PercPositionStyle start, bool serpentine, bool byY, params IxtadorLine[] lines)
        {
            var rows = new List<PercOptimizeAction.PercScanLine>();
            MethodInfo join = typeof(PercOptimizeAction).GetMethod("OrderPercScanLine", BindingFlags.Static | BindingFlags.NonPublic);
            foreach (IxtadorLine line in lines)
            {
                join.Invoke(null, new object[] { rows, byY ? line.StartPoint.Y : line.StartPoint.X, line });
            }
            typeof(PercOptimizeAction).GetMethod(order, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new PercOptimizeAction(null), new object[] { rows, start, serpentine });
            return rows;
        }

        private static float[] Starts(PercOptimizeAction.PercScanLine row, bool x)
        {
            return row.LineList.Select(l => x ? l.StartPoint.X : l.StartPoint.Y).ToArray();
        }

        [Fact]
        public void HorizontalLinesFormRowsFromTheLowerLeftCornerInSerpentineOrder()
        {
            List<PercOptimizeAction.PercScanLine> rows = Rows("OrderHorizontalScanLineStartPosition", PercPositionStyle.LowerLeft, true, true,
                Line(6, 5, 9, 5), Line(0, 0, 3, 0), Line(3, 5, 0, 5), Line(9, 0, 6, 0));

            // The lowest row first, scanned toward +X; the next one back toward -X, each line
            // turned to run the row's way.
            Assert.Equal(2, rows.Count);
            Assert.Equal(0f, rows[0].Parameter);
            Assert.True(rows[0].IsAscending);
            Assert.Equal(new[] { 0f, 6f }, Starts(rows[0], true));
            Assert.Equal(5f, rows[1].Parameter);
            Assert.False(rows[1].IsAscending);
            Assert.Equal(new[] { 9f, 3f }, Starts(rows[1], true));
        }

        [Fact]
        public void FromTheUpperRightVerticalRowsRunDownwardFromTheRightmostRow()
        {
            List<PercOptimizeAction.PercScanLine> rows = Rows("OrderVerticalScanLineStartPosition", PercPositionStyle.UpperRight, false, false,
                Line(0, 0, 0, 8), Line(4, 0, 4, 3), Line(1, 2, 1, 6), Line(4, 5, 4, 8));

            Assert.Equal(new[] { 4f, 1f, 0f }, rows.Select(r => r.Parameter).ToArray());
            Assert.All(rows, r => Assert.Equal(PercOptimizeAction.PercScanLineType.Vertical, r.LineType));
            Assert.All(rows, r => Assert.False(r.IsAscending));
            Assert.Equal(new[] { 8f, 3f }, Starts(rows[0], false));
            Assert.Equal(new[] { 8f }, Starts(rows[2], false));
        }

        [Fact]
        public void FromTheUpperLeftVerticalRowsRunDownwardFromTheLeftmostRow()
        {
            List<PercOptimizeAction.PercScanLine> rows = Rows("OrderVerticalScanLineStartPosition", PercPositionStyle.UpperLeft, false, false,
                Line(0, 0, 0, 8), Line(4, 0, 4, 3), Line(1, 2, 1, 6), Line(4, 5, 4, 8));

            Assert.Equal(new[] { 0f, 1f, 4f }, rows.Select(r => r.Parameter).ToArray());
            Assert.All(rows, r => Assert.False(r.IsAscending));
            Assert.Equal(new[] { 8f, 3f }, Starts(rows[2], false));
        }

        [Fact]
        public void ACircleBecomesShortLinesOnItAndALineStaysAsItIs()
        {
            var circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.CenterPoint = new IxtadorPoint(0, 0);
            circle.MajorLength = 10;
            circle.Ratio = 1;
            circle.StartAngle = 0;
            circle.SweepAngle = (float)(2 * System.Math.PI);
            IxtadorLine line = Line(20, 0, 30, 0);
            MethodInfo interpolate = typeof(PercOptimizeAction).GetMethod("CircleInterpolation", BindingFlags.Static | BindingFlags.NonPublic);

            var lines = (IList<IxtadorShape>)interpolate.Invoke(null, new object[] { new List<IxtadorShape> { circle, line } });

            Assert.Same(line, lines[lines.Count - 1]);
            Assert.True(lines.Count > 8);
            Assert.All(lines.Take(lines.Count - 1), shape =>
            {
                var piece = (IxtadorLine)shape;
                Assert.Equal(10f, (float)System.Math.Sqrt(piece.StartPoint.X * piece.StartPoint.X + piece.StartPoint.Y * piece.StartPoint.Y), 1);
            });
        }

        [Fact]
        public void ARowIsDrawnAsOnePixelLineWithItsGapsLeftWhite()
        {
            var row = new PercOptimizeAction.PercScanLine(0f, Line(0, 0, 2, 0));
            row.LineList.Add(Line(3, 0, 5, 0));
            string notValidSize = null;
            MethodInfo draw = typeof(PercOptimizeAction).GetMethod("CreateBitmapOfPercImage", BindingFlags.Static | BindingFlags.NonPublic);
            // 254 DPI over millimetres is 10 pixels a millimetre: the 5 mm row is 50 pixels wide.
            object[] args = { row, new IxtadorRectangle(0, 5, 0, 0), Unit.Millimeters, 254f, 1, 0.01f, notValidSize };
            using (var bitmap = (Bitmap)draw.Invoke(null, args))
            {
                Assert.Equal(new Size(50, 1), bitmap.Size);
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 0).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(25, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(40, 0).ToArgb());
            }
        }
    }
}
