/*
 * Three tiling enums: edit mode, view type, and which of width or height is fixed.
 */
namespace ScanMaster.Automation.Tiling
{
    public enum TilingEditMode
    {
        GeneralMode,
        CellEditMode
    }

    public enum TilingViewType
    {
        GeneralView,
        Properties,
        CellEditMode
    }

    public enum WidthHeightAssignType
    {
        VariableWidthHeight,
        FixedWidth,
        FixedHeight
    }
}
