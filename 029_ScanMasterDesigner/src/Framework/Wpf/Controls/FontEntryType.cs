namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    /// <summary>
    /// Valid font entry types
    /// </summary>
    public enum FontEntryType
    {
        /// <summary>
        /// Default is TrueType, the zero value, when unset.
        /// </summary>
        TrueType,
        Ovf,
        Hershey,
        /// <summary>
        /// An entry that names no font, which gets no preview.
        /// </summary>
        None,
        Embedded
    }
}
