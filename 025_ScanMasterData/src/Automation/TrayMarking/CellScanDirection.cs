/*
 * Same four members as the tiling scan direction, but a separate type.
 */
namespace ScanMaster.Data.Automation.TrayMarking
{
    public enum CellScanDirection
    {
        Horizontal,
        HorizontalSerpentine,
        Vertical,
        VerticalSerpentine
    }
}
