using System;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Drill points: a placed drill shape's outline is its data box taken to the shape's
    /// width, height, angle and location, as the drill manipulator bounds it.
    /// </summary>
    public class DrillShapeManipulatorTests
    {
        [Fact]
        public void ARotatedDrillShapeIsBoundedByItsPlacedDataBox()
        {
            var drill = new DrillShape { Width = 2, Height = 1, DrillShapeAngle = (float)(Math.PI / 2) };
            drill.SetCbnLowerLeftCorner(new IxtadorPoint(10, 20));
            drill.SetCbnUpperRightCorner(new IxtadorPoint(14, 22));
            drill.SetLocation(5, 5, 0);
            var boundary = new IxtadorRectangle();

            Assert.True(new ScanMaster.Misc.DrillShapeManipulator().Boundary(drill, boundary));

            // The 4 x 2 data box becomes 2 x 1, turned a quarter to the left about the location.
            Assert.Equal(4f, boundary.LowerLeftPoint.X, 3);
            Assert.Equal(5f, boundary.LowerLeftPoint.Y, 3);
            Assert.Equal(5f, boundary.UpperRightPoint.X, 3);
            Assert.Equal(7f, boundary.UpperRightPoint.Y, 3);
        }
    }
}
