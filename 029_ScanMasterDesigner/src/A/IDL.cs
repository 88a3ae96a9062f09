namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset through ConstantTable, which holds the
    /// part's own constant resource.
    /// </summary>
    internal static class IDL
    {
        internal static int A(int offset)
        {
            return ConstantTable.GetInt32(offset);
        }

        internal static float afx(int offset)
        {
            return ConstantTable.GetSingle(offset);
        }

        internal static double afy(int offset)
        {
            return ConstantTable.GetDouble(offset);
        }
    }
}
