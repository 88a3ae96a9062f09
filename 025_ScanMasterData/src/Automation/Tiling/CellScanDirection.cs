/*
 * Four cell scan orders: row or column direction, each with serpentine variant.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum CellScanDirection
    {
        Horizontal,
        HorizontalSerpentine,
        Vertical,
        VerticalSerpentine
    }
}
