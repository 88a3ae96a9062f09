namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Fixed values the mapping editors give special meaning.
    /// </summary>
    public static class DefaultValueString
    {
        /// <summary>
        /// The tool name of the mapping row that stands for every unmapped layer; it cannot be
        /// deleted.
        /// </summary>
        public const string HASH_TAG_CHARACTER = "#";
    }
}
