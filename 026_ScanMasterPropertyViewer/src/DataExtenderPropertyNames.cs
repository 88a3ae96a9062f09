namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Names of the values a shape's extender holds for the property pages.
    /// </summary>
    internal static class DataExtenderPropertyNames
    {
        /// <summary>
        /// The height of a shape that has no Z of its own (the designer keeps a path text's
        /// elevation under this name).
        /// </summary>
        public const string DataExtenderPropertyNameElevation = "Elevation";
    }
}
