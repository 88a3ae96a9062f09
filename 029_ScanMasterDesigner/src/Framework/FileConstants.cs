namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// The XML element names of a recent item and a reopen item.
    /// </summary>
    internal static class FileConstants
    {
        internal const string RecentItem = "RecentItem";

        internal const string ReopenItem = "ReopenItem";

        internal const string FileName = "FileName";

        internal const string FilePath = "FilePath";

        internal const string Pinned = "Pinned";
    }
}
