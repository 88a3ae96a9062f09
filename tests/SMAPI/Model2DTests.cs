using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WelveVex.Extension.SMAPI;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.SMAPI
{
    public class Model2DTests
    {
        // A 20 x 10 box at the origin with a dot on its lower right corner.
        private static Model2D Box()
        {
            var layer = new ScanLayer { LayerName = "Box" };
            var box = new PolylineShape();
            float[] xy = { 0, 0, 20, 0, 20, 10, 0, 10, 0, 0 };
            for (int i = 0; i < xy.Length; i += 2)
            {
                box.AddVertex(new Point3D(xy[i], xy[i + 1], 0));
            }
            layer.AddToShapeList(box);
            layer.AddToShapeList(new DotShape { X = 20, Y = 0 });
            var queue = new OperationQueue();
            queue.SetInput(new List<ScanLayer> { layer });
            return new Model2D(queue);
        }

        /// <summary>
        /// Each transform acts about a point of the transformed job, in output units, whatever
        /// came before it; the units convert by their counts per inch.
        /// </summary>
        [Fact]
        public void ModelTransformsActOnTheOutputAndUnitsConvert()
        {
            Model2D model = Box();
            model.Scale(2f, 2f, ReferencePositionType.CenterMiddle);
            Assert.Equal(new RectangleF(-10, -5, 40, 20), model.BoundingRectangle);
            // The tight boundary is the scaled box, once.
            Assert.Equal(new[] { -10f, -5f, 30f, 15f }, new[] { model.TightBoundary.Min(p => p.X), model.TightBoundary.Min(p => p.Y),
                model.TightBoundary.Max(p => p.X), model.TightBoundary.Max(p => p.Y) });

            model = Box();
            model.Rotate((float)(Math.PI / 2), ReferencePositionType.CenterMiddle);
            Assert.Equal(new RectangleF(5, -5, 10, 20), model.BoundingRectangle);
            DotShape dot = model.ScanLayerList[0].ShapeList.OfType<DotShape>().Single();
            Assert.Equal(new[] { 15f, 15f }, new[] { dot.X, dot.Y });
            // A move after the rotation goes along the output's x axis.
            model.Move(100, 0);
            Assert.Equal(new RectangleF(105, -5, 10, 20), model.BoundingRectangle);

            model = Box();
            model.Move(100, 0);
            model.Scale(new RectangleF(0, 0, 40, 20), false);
            Assert.Equal(new RectangleF(0, 0, 40, 20), model.BoundingRectangle);
            model.Resize(20, 10);
            Assert.Equal(new RectangleF(10, 5, 20, 10), model.BoundingRectangle);

            Assert.Equal(10f, MathUtil.ConvertToDistanceUnit(DistanceUnit.Millimeters, DistanceUnit.Millimeters, 10f));
            Assert.Equal(1f, MathUtil.ConvertToDistanceUnit(DistanceUnit.Millimeters, DistanceUnit.Inches, 25.4f), 5);
            Assert.Equal(10f, MathUtil.ConvertToDistanceUnit(DistanceUnit.Centimeter, DistanceUnit.Millimeters, 1f), 4);
        }

        /// <summary>
        /// A job with no height (a single straight line) fits a rectangle by its width.
        /// </summary>
        [Fact]
        public void FlatJobFitsARectangleByItsWidth()
        {
            var layer = new ScanLayer { LayerName = "Line" };
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(0, 0, 0), EndPoint = new Point3D(10, 0, 0) });
            var queue = new OperationQueue();
            queue.SetInput(new List<ScanLayer> { layer });
            var model = new Model2D(queue);

            model.Scale(new RectangleF(0, 0, 40, 20), false);
            Assert.Equal(new RectangleF(0, 10, 40, 0), model.BoundingRectangle);
        }
    }
}
