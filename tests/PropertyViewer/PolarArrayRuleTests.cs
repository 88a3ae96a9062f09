using ScanMaster.PropertyViewer;
using Xunit;

namespace Tests.PropertyViewer
{
    public class PolarArrayRuleTests
    {
        [Fact]
        public void ALockedTotalKeepsItsValueAndZeroOrTooWideIsRefused()
        {
            // Total angle locked at 120: five items get 30 degrees between them and the total stays.
            int count = 5; float gap = 0, total = 120; string error = null;
            Assert.True(ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(PolarArrayItemState.TotalAngle,
                PolarArrayItemState.NumberOfItems, ref count, ref gap, ref total, ref error));
            Assert.Equal(30f, gap);
            Assert.Equal(120f, total);

            count = 0;
            Assert.False(ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(PolarArrayItemState.TotalAngle,
                PolarArrayItemState.NumberOfItems, ref count, ref gap, ref total, ref error));
            Assert.Equal(A.VPK.ShapeProperty_ErrorMsg_NumberOfItemsCannotBeZero, error);
            Assert.Equal(0, count);

            // The count rule: 2000 items at 30 degrees pass the 36000 limit.
            count = 2000; gap = 30; error = null;
            Assert.False(ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(PolarArrayItemState.NumberOfItems,
                PolarArrayItemState.NumberOfItems, ref count, ref gap, ref total, ref error));
            Assert.Contains("360", error);
        }
    }
}
