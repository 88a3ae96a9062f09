using A;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.Tiling;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Job 4, tiling: a grid of 3 columns by 2 rows is laid out from its origin and cell size, its
    // scan order rebuilt, and the cells' centres (where each cell is marked) read back in scan
    // order.
    public class TilingGridTests
    {
        [Fact]
        public void AThreeByTwoGridGivesItsCellCentresInScanOrder()
        {
            var grid = new RectangularCellTilingGrid { CellScanInfo = new CellScanInfo(StartingCell.LowerLeft, CellScanDirection.HorizontalSerpentine) };
            grid.A(new IxtadorPoint(10f, 20f), 3, 2, 5f, 4f);
            grid.fhn();

            Assert.Equal(new[] { 10f, 15f, 20f, 25f }, grid.XPositions);
            Assert.Equal(new[] { 12.5f, 17.5f, 22.5f, 22.5f, 17.5f, 12.5f }, RJK.C(grid));
            Assert.Equal(new[] { 22f, 22f, 22f, 26f, 26f, 26f }, RJK.D(grid));
        }
    }
}
