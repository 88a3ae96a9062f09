using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using Ixtador.Forms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// The canvas's GDI+ drawing of shapes whose outline the exploder makes, into a bitmap: one
    /// drawing unit a pixel, the drawing's origin at the bitmap's lower left.
    /// </summary>
    public class CanvasGraphicsTests
    {
        // The canvas's environment holds WPF colours, which Mono does not load, so the canvas is
        // made without its constructor and given only its view: zoom 1, origin at (0, 40) with
        // an empty client area, which puts drawing point (x, y) at pixel (x, 40 - y).
        private static Bitmap Draw(params IxtadorShape[] shapes)
        {
            var canvas = (Canvas)FormatterServices.GetUninitializedObject(typeof(Canvas));
            GC.SuppressFinalize(canvas);
            foreach (string field in new[] { "zoomFactor", "fixedZoomFactor", "viewOriginY" })
                typeof(Canvas).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(canvas, field == "viewOriginY" ? 40f : 1f);
            var bitmap = new Bitmap(40, 40);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                new CanvasGraphics(canvas, graphics).DrawShapes(shapes);
            }
            return bitmap;
        }

        private static bool Inked(Bitmap bitmap, int x, int y)
        {
            return bitmap.GetPixel(x, Math.Min(39, 40 - y)).R < 128;
        }

        [Fact]
        public void PathIsDrawnAlongItsPiecesNotAsItsBox()
        {
            var path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            path.StartPointOfPath = new IxtadorPoint(5, 5);
            path.AddSubpaths(new Subpath[] { new PolylineSubpath(new List<IxtadorPoint> { new IxtadorPoint(5, 5), new IxtadorPoint(30, 5), new IxtadorPoint(30, 30) }) });

            Bitmap bitmap = Draw(path);

            Assert.True(Inked(bitmap, 15, 5));
            Assert.True(Inked(bitmap, 30, 20));
            Assert.False(Inked(bitmap, 5, 20));
            Assert.False(Inked(bitmap, 15, 30));
        }

        [Fact]
        public void HatchIsDrawnAsItsLoadedLines()
        {
            var hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
            // The hatch engine's output for one line from (10, 20) to (30, 20): a move and a draw.
            typeof(IxtadorHatch).GetField("_loadedData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hatch, new float[] { 0x28, 10, 20, 0x29, 20, 0 });
            typeof(IxtadorHatch).GetField("_needUpdateLoadedData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hatch, false);

            Bitmap bitmap = Draw(hatch);

            Assert.True(Inked(bitmap, 20, 20));
            Assert.False(Inked(bitmap, 20, 25));
        }
    }
}
