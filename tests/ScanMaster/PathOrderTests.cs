using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Optimise shapes: the directional optimisation action sorts the selection's path
    /// details with 021's DirectionalOptimizer. The action gets the details through
    /// ShapeGeometryUtil.CollectPathOptimizerDetails, which reads hidden constants, and its settings
    /// from a WPF dialog, so the test hands the sort the details that step makes (each line with
    /// its end points) and the reversal the action passes.
    /// </summary>
    public class PathOrderTests
    {
        private static PathOptimizerShapeDetail Detail(float x)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x, 0);
            line.EndPoint = new IxtadorPoint(x, 5);
            return new PathOptimizerShapeDetail(line, line.StartPoint.Clone(), line.EndPoint.Clone(), true);
        }

        private static PathOptimizerShapeDetail Detail(float x, float y)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = new IxtadorPoint(x, y);
            line.EndPoint = new IxtadorPoint(x + 1, y);
            return new PathOptimizerShapeDetail(line, line.StartPoint.Clone(), line.EndPoint.Clone(), true);
        }

        private static string Order(List<PathOptimizerShapeDetail> details)
        {
            return string.Join(" ", details.Select(d => d.FirstPoint.X + "," + d.FirstPoint.Y));
        }

        [Fact]
        public void ThreeLinesAreMarkedFromLeftToRight()
        {
            var details = new List<PathOptimizerShapeDetail> { Detail(30), Detail(10), Detail(20) };

            DirectionalOptimizer.Sort(details, 0f, SortDirection.LeftToRight, A.ShapeGeometryUtil.ReverseShape);

            Assert.Equal(new[] { 10f, 20f, 30f }, details.Select(d => ((IxtadorLine)d.Shape).StartPoint.X));
        }
    
        // The nick optimizer starts at ClockwiseUp: around the middle, clockwise from straight up.
        [Fact]
        public void TheNickOptimizersOrderGoesClockwiseFromUp()
        {
            var details = new List<PathOptimizerShapeDetail> { Detail(-10, 0), Detail(0, -10), Detail(0, 10), Detail(7, 7), Detail(10, 0), Detail(-7, 7) };

            DirectionalOptimizer.Sort(details, 0f, SortDirection.ClockwiseUp, A.ShapeGeometryUtil.ReverseShape);

            Assert.Equal("0,10 7,7 10,0 0,-10 -10,0 -7,7", Order(details));
        }

        // The image canvas's directional dialog starts at None: no direction, the order stays.
        [Fact]
        public void NoDirectionKeepsTheOrder()
        {
            var details = new List<PathOptimizerShapeDetail> { Detail(30, 0), Detail(10, 5), Detail(20, 0) };

            DirectionalOptimizer.Sort(details, 0f, SortDirection.None, A.ShapeGeometryUtil.ReverseShape);

            Assert.Equal("30,0 10,5 20,0", Order(details));
        }

        // The tiling's directional dialog starts at TopToBottom, the order that begins at the
        // right bottom: the right column first, each from its bottom.
        [Fact]
        public void TheTilingsStartingDirectionBeginsAtTheRightBottom()
        {
            var details = new List<PathOptimizerShapeDetail> { Detail(0, 0), Detail(10, 10), Detail(0, 10), Detail(10, 0) };

            DirectionalOptimizer.Sort(details, 0f, SortDirection.TopToBottom, A.ShapeGeometryUtil.ReverseShape);

            Assert.Equal("10,0 10,10 0,0 0,10", Order(details));
        }
    }
}
