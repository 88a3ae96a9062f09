/*
 * Choices for which tiling cells are selected, from none to custom.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum CellSelectionMode
    {
        None,
        All,
        SpecificRow,
        SpecificColumn,
        SpecificRowColumn,
        SpecificCell,
        Custom
    }
}
