using System.Linq;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Xunit;

namespace Tests.Ixtador
{
    public class RectangularArrayTests
    {
        // The editing handles set XSpacing and YSpacing: each is the distance the copies stand
        // apart along its own axis, as the array lays them out (columns go down from the first).
        [Fact]
        public void XSpacingSpreadsTheCopiesAlongXAndYSpacingAlongY()
        {
            var array = (IxtadorRectangularArray)ShapeFactory.CreateShape(IxtadorShapeType.RectangularArray);
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint = new IxtadorPoint(1, 0);
            array.BasicShapeList.Add(line);
            array.RowCount = 2;
            array.ColumnCount = 2;

            array.XSpacing = 10;
            array.YSpacing = 4;

            var starts = array.ExplodedArrayShapes.Cast<IxtadorLine>().Select(l => (l.StartPoint.X, l.StartPoint.Y)).OrderBy(p => p).ToArray();
            Assert.Equal(new[] { (0f, -4f), (0f, 0f), (10f, -4f), (10f, 0f) }, starts);
        }
    }
}
