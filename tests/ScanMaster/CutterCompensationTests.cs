using System.Collections.Generic;
using System.Reflection;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Customize;
using ScanMaster.Data.Shapes;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Optimise shapes, cutter compensation: the 2D ribbon's Optimize.CutterCompensation
    /// reaches the cutter compensation of the selected shapes (A.FYJ) through the image canvas's
    /// factory (A.ScanImageOperationActionFactory), and the action asks the canvas's dialog factory for its dialog. The dialog is a WPF window and the
    /// action reads its property's name as a hidden string, so the test runs its offset and commit
    /// steps on shapes of its own, with the 2D project's shape factory registered as the type
    /// manager registers it.
    /// </summary>
    public class CutterCompensationTests
    {
        static CutterCompensationTests()
        {
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
        }

        private static IxtadorEllipticalArc Circle(float radius)
        {
            var circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.CenterPoint = new IxtadorPoint(0, 0);
            circle.MajorLength = radius;
            circle.RatioMinorMajor = 1;
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            return circle;
        }

        // The commit step: a selected plain shape becomes a cutter compensated shape around its
        // clone, which takes the dialog's values only when they leave an outline.
        [Theory]
        [InlineData(CutterCompensationDirection.Outer, 2f, true, 12f)]
        [InlineData(CutterCompensationDirection.Inner, 2f, true, 8f)]
        [InlineData(CutterCompensationDirection.Inner, 10f, false, 0f)]
        public void ACircleTakesTheValuesOnlyWhenTheyLeaveAnOutline(CutterCompensationDirection side, float width, bool applied, float radius)
        {
            var shape = (CutterCompensatedShape)ShapeFactory.CreateShape(CutterCompensatedShape.CutterCompensatedShapeType);
            shape.OriginalShape = Circle(10).Clone();
            var values = new CutterCompensationProperties { Width = width, Direction = side };

            object result = typeof(A.FYJ).GetMethod("ApplyProperties", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { shape, values });

            Assert.Equal(applied, result);
            Assert.Equal(applied ? width : 0f, shape.CutterCompensationInfo.Width);
            if (applied)
            {
                Assert.Equal(radius, ((IxtadorEllipticalArc)Assert.Single(shape.ResultedCutterShapeList)).MajorLength, 3);
            }
        }

        // The preview step: a circle's outline is the circle moved out or in by the width, and a
        // group gives the outline of each of its shapes. (Other outlines come from the offset
        // generator, whose hatch pattern reads 021's hidden constants.)
        [Fact]
        public void AGroupGivesAnOutlineOfEachOfItsShapes()
        {
            var group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            group.ShapeList.Add(Circle(3));
            group.ShapeList.Add(Circle(5));
            var outlines = new List<IxtadorShape>();

            typeof(A.FYJ).GetMethod("GenerateCutterCompensation", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new A.FYJ(null), new object[] { group, 1f, CutterCompensationDirection.Inner, CutterCompensationExtensionStyle.ExtendToClosingSegment, outlines });

            Assert.Equal(2, outlines.Count);
            Assert.Equal(2f, ((IxtadorEllipticalArc)outlines[0]).MajorLength, 3);
            Assert.Equal(4f, ((IxtadorEllipticalArc)outlines[1]).MajorLength, 3);
        }
    }
}
