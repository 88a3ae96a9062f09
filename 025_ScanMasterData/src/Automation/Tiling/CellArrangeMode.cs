/*
 * Choices for how tiling cells are arranged: grid, horizontal, or vertical.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum CellArrangeMode
    {
        Grid,
        Horizontal,
        Vertical       
    }
}
