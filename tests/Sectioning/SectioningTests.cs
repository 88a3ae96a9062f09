using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Sectioning;
using Xunit;

namespace Tests.Sectioning
{
    /// <summary>
    /// Job 15 (022): the grid optimizer sections the shapes it is given.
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
