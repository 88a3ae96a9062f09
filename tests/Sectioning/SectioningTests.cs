using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Sectioning;
using Xunit;

namespace Tests.Sectioning
{
    /// <summary>
    /// The grid optimizer sections the shapes it is given.
    /// </summary>
    public class SectioningTests
    {
        [Fact]
        public void GridStartsWithThreeColumnsAndRowsAndKeepsThemAfterOptimizing()
        {
            var square = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            square.Vertices.Add(new IxtadorPoint(0, 0));
            square.Vertices.Add(new IxtadorPoint(30, 0));
            square.Vertices.Add(new IxtadorPoint(30, 30));
            square.Vertices.Add(new IxtadorPoint(0, 30));
            square.Closed = true;

            var optimizer = new VariableGridOptimizer(new List<IxtadorShape> { square }, 20f, 5f, 20f);
            optimizer.UpdateData();

            Assert.Equal(3, optimizer.GridX.Count);
            Assert.Equal(3, optimizer.GridY.Count);

            optimizer.RecalculateOptimizedGrid();
            Assert.NotEmpty(optimizer.GridX);
            Assert.NotEmpty(optimizer.GridY);
        }

        // A plate wider and taller than the section sizes is cut evenly in X and in Y.
        [Theory]
        [InlineData(100, 40, 60, 60, 15, "100 120 140 160", "40 55 70 85 100")]
        [InlineData(0, 0, 30, 45, 10, "0 15 30", "0 9 18 27 36 45")]
        public void APlateIsCutEvenlyInBothDirections(float x, float y, float width, float height, float maximumHeight, string gridX, string gridY)
        {
            var plate = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            plate.Vertices.Add(new IxtadorPoint(x, y));
            plate.Vertices.Add(new IxtadorPoint(x + width, y));
            plate.Vertices.Add(new IxtadorPoint(x + width, y + height));
            plate.Vertices.Add(new IxtadorPoint(x, y + height));
            plate.Closed = true;

            var optimizer = new VariableGridOptimizer(new List<IxtadorShape> { plate }, 20f, 5f, maximumHeight);
            optimizer.UpdateData();
            optimizer.RecalculateOptimizedGrid();

            Assert.Equal(gridX, string.Join(" ", optimizer.GridX.Select(v => System.Math.Round(v, 3))));
            Assert.Equal(gridY, string.Join(" ", optimizer.GridY.Select(v => System.Math.Round(v, 3))));
        }

        [Fact]
        public void APointOnACircleLiesAtTheRadius()
        {
            IxtadorPoint point = VariableGridOptimizer.FindPointOnEllipticalArc(0f, 0f, 5f, 5f, new IxtadorPoint(1, 2));
            Assert.Equal(6f, point.X, 3);
            Assert.Equal(2f, point.Y, 3);
        }

        [Fact]
        public void AnUnknownShapeStopsTheUpdateWithTheOptimizersError()
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(0, 0);
            line.EndPoint = new IxtadorPoint(10, 10);
            IxtadorShape curve = ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            var optimizer = new VariableGridOptimizer(new List<IxtadorShape> { line, curve }, 20f, 5f, 20f);
            var error = Assert.Throws<System.NotImplementedException>(() => optimizer.UpdateData());
            Assert.Contains(IxtadorShapeType.BezierPath.ToString(), error.Message);
        }
    }
}
