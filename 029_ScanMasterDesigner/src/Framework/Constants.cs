namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Names of the extended properties the designer's actions tag shapes with.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A shape's position in the list it was made from.
        /// </summary>
        public const string IndexPropertyName = "Index";
    }
}
