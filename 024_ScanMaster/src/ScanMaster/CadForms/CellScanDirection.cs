namespace ScanMaster.CadForms
{
    /// <summary>
    /// Specifies the scanning direction.
    /// </summary>
    public enum CellScanDirection
    {
        /// <summary>
        /// Serpentine forms alternate direction on each pass.
        /// </summary>
        Horizontal, HorizontalSerpentine, Vertical, VerticalSerpentine
    }
}
