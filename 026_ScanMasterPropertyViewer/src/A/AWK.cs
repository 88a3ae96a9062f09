namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset through ResourceConstants, which holds the
    /// part's own constant resource (not shipped, so every read throws).
    /// </summary>
    internal static class AWK
    {
        internal static int A(int offset)
        {
            return global::ScanMaster.PropertyViewer.ResourceConstants.ReadInt32(offset);
        }

        internal static float aex(int offset)
        {
            return global::ScanMaster.PropertyViewer.ResourceConstants.ReadSingle(offset);
        }

        internal static double aey(int offset)
        {
            return global::ScanMaster.PropertyViewer.ResourceConstants.ReadDouble(offset);
        }
    }
}
