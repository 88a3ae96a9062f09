/*
 * Tray scan orders: row-wise vertically or column-wise horizontally, both ways.
 */
namespace ScanMaster.Automation.TrayMarking
{
    enum TrayScanningDirection
    {
        RowWiseBottomToTop,
        RowWiseTopToBottom,
        ColumnWiseLeftToRight,
        ColumnWiseRightToLeft
    }
}
