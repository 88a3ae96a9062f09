/*
 * Choices when upgrading a grid: expand or contract, or adjust tile boundaries.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum UpgradeGridOption
    {
        ExpandContract,
        AdjustTileBoundaries
    }
}
