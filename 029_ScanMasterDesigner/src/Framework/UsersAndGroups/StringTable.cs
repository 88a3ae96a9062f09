namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The name by which some feature areas read this part's hidden strings (see A.HDL).
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int offset)
        {
            return A.HDL.A(offset);
        }
    }
}
