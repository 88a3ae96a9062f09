namespace ScanMaster.Data.Automation.Tiling
{
    /// <summary>
    /// Tiling Mode
    /// </summary>
    public enum TilingMode
    {
        /// <summary>
        /// How the tile size is chosen.
        /// </summary>
        FitToContent,
        PercentageOfFOV,
        Value
    }
}
