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

    }
}
