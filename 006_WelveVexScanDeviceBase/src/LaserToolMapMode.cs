namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// This enum has no ComVisible attribute, unlike the other enums here, and its values start at
    /// 0 with LayerColor.
    /// </summary>
    public enum LaserToolMapMode
    {
        /// <summary>
        /// Maps CAD color to laser tool.
        /// </summary>
        [SmapiCppIncluded]
        LayerColor,

        /// <summary>
        /// Maps CAD color name to laser tool.
        /// </summary>
        [SmapiCppIncluded]
        LayerName,

        /// <summary>
        /// The designer's names for mapping by CAD color.
        /// </summary>
        Color = LayerColor,
        BYCOLOR = LayerColor,

        /// <summary>
        /// Maps a laser recipe name to laser tool; new mapping files start in this mode.
        /// </summary>
        LaserRecipe = 2,
    }
}
