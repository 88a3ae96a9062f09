using System.Linq;
using A;
using Ixtador.Framework.Factory;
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

        // The tiling's marking order view joins the cells' centres in the order they are marked,
        // for a rectangular grid and a mosaic; a grid without a scan order has none.
        [Fact]
        public void TheMarkingOrderJoinsTheCellCentresInScanOrder()
        {
            var grid = new RectangularCellTilingGrid { CellScanInfo = new CellScanInfo(StartingCell.LowerLeft, CellScanDirection.HorizontalSerpentine) };
            grid.A(new IxtadorPoint(10f, 20f), 3, 2, 5f, 4f);
            Assert.Empty(TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(grid));
            grid.fhn();

            var centres = TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(grid);
            Assert.Equal(RJK.C(grid), centres.Select(centre => centre.X));
            Assert.Equal(RJK.D(grid), centres.Select(centre => centre.Y));

            var mosaic = new MosaicCellTilingGrid();
            mosaic.HalfEdgeStructure.GridInitialize(new[] { 0f, 10f, 20f }, new[] { 0f, 4f });
            mosaic.ScanningOrder.Add(1);
            mosaic.ScanningOrder.Add(0);
            Assert.Equal(new[] { 15f, 5f }, TilingMarkingOrderOverlay.GetCellCentresInMarkingOrder(mosaic).Select(centre => centre.X));
        }

        // The join's preview draws the grid's lines across the shapes of all its cells.
        [Fact]
        public void TheCellsShapesSpanFromTheirLowestToTheirHighestCorner()
        {
            var grid = new RectangularCellTilingGrid();
            grid.TilingGridCellList.Add(Cell(Line(12, 2, 18, 8)));
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList.Add(Cell(Line(21, 12, 29, 18)));

            Assert.Equal(12f, grid.GetMinPointFromAllCellDocument().X);
            Assert.Equal(2f, grid.GetMinPointFromAllCellDocument().Y);
            Assert.Equal(29f, grid.GetMaxPointFromAllCellDocument().X);
            Assert.Equal(18f, grid.GetMaxPointFromAllCellDocument().Y);
        }

        private static ShapeDocument Cell(IxtadorShape shape)
        {
            var cell = new ShapeDocument();
            cell.LayerList.Add(new IxtadorLayer());
            cell.LayerList[0].AddShapes(new[] { shape });
            return cell;
        }

        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }
    }
}
