namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset through ConstantTable.
    /// </summary>
    internal static class NAL
    {
        internal static int A(int offset)
        {
            return ConstantTable.GetInt32(offset);
        }

        internal static float afs(int offset)
        {
            return ConstantTable.GetSingle(offset);
        }
    }
}
