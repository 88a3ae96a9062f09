/*
 * Whether tiling data is given as absolute or relative values.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum TilingDataMode
    {
        Absolute,
        Relative
    }
}
