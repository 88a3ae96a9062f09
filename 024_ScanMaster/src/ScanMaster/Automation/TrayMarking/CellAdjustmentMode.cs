/*
 * Which tray cells an adjustment covers, from one cell to rows, columns or regions.
 */
namespace ScanMaster.Automation.TrayMarking
{
    enum CellAdjustmentMode
    {
        None,
        All,
        SingleCell,
        EvenRows,
        OddRows,
        EvenColumns,
        OddColumns,
        SpecificRow,
        SpecificColumn,
        RectangularRegion,
        MultipleCells,
    }
}
