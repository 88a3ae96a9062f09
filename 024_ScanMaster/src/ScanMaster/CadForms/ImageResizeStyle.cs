namespace ScanMaster.CadForms
{
    /// <summary>
    /// Image resize style
    /// </summary>
    public enum ImageResizeStyle
    {
        /// <summary>
        /// Units a resize value is given in.
        /// </summary>
        Percentage, Pixels, Dpi
    }
}
