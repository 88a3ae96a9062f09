using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Job 4 (optimise shapes): the directional optimisation action sorts the selection's path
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

        [Fact]
        public void ThreeLinesAreMarkedFromLeftToRight()
        {
            var details = new List<PathOptimizerShapeDetail> { Detail(30), Detail(10), Detail(20) };

            DirectionalOptimizer.Sort(details, 0f, SortDirection.LeftToRight, A.ShapeGeometryUtil.ReverseShape);

            Assert.Equal(new[] { 10f, 20f, 30f }, details.Select(d => ((IxtadorLine)d.Shape).StartPoint.X));
        }
    }
}
