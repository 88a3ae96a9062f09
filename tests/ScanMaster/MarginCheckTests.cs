using System.Reflection;
using A;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Project;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Marking with the margin warning on: the marking view model ScanDocumentBuilder checks an image's
    // bounds against the scan field, which reaches 32768 bits from the centre, over XFactor bits
    // per millimetre (500 gives 65.5 mm, 2.58 inches) in the document's unit.
    public class MarginCheckTests
    {
        private static bool IsWithinMargins(float left, float bottom, float right, float top, UnitType unit)
        {
            var marking = new ScanDocumentBuilder(null, new ScanProject(), null, null, null);
            MethodInfo check = typeof(ScanDocumentBuilder).GetMethod("IsWithinMargins", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)check.Invoke(marking, new object[] { new IxtadorRectangle(left, right, bottom, top), unit });
        }

        [Fact]
        public void AShapeWithinTheFieldIsInsideAndOneBeyondItOutsideInBothUnits()
        {
            Assert.True(IsWithinMargins(-1, -1, 1, 1, UnitType.Millimeter));
            Assert.True(IsWithinMargins(-65, -65, 65, 65, UnitType.Millimeter));
            Assert.False(IsWithinMargins(0, 0, 70, 10, UnitType.Millimeter));
            Assert.False(IsWithinMargins(-10, -70, 10, 0, UnitType.Millimeter));

            Assert.True(IsWithinMargins(-2.5f, -2.5f, 2.5f, 2.5f, UnitType.Inch));
            Assert.False(IsWithinMargins(-3, -1, 1, 1, UnitType.Inch));
            Assert.False(IsWithinMargins(-1, -1, 1, 3, UnitType.Inch));
        }
    }
}
