/*
 * Choices of tiling grid: rectangular cells, mosaic, or linear cells.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum TilingGridType
    {
        RectangularCell,
        Mosaic,
        LinearCell
    }
}
