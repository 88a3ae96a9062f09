/*
 * Names the corner of the grid where tiling starts.
 */
namespace ScanMaster.Data.Automation.Tiling
{
    public enum StartingCell
    {
        LowerLeft,
        UpperLeft,
        LowerRight,
        UpperRight
    }
}
