namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// Specifies the size of a <see cref="RibbonButton"/> or <see cref="RibbonToggleButton"/> 
    /// on a <see cref="RibbonGroup"/>.
    /// </summary>
    public enum RibbonItemSize
    {
        /// <summary>
        /// Large image with text.
        /// </summary>
        LargeImageAndText,
        /// <summary>
        /// Large image.
        /// </summary>
        LargeImage,
        /// <summary>
        /// Small image with text.
        /// </summary>
        SmallImageAndText,
        /// <summary>
        /// Small image.
        /// </summary>
        SmallImage,
        /// <summary>
        /// Text.
        /// </summary>
        Text
    }
}
