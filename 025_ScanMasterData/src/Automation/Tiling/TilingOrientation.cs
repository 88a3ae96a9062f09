/*
 * Vertical or horizontal orientation choice for tiling.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum TilingOrientation
    {
        Vertical,
        Horizontal
    }
}
