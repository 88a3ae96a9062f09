namespace A
{
    /// <summary>
    /// Another short name for this part's hidden string reader, ZVK, which reads the part's own
    /// string resource.
    /// </summary>
    internal static class LFK
    {
        internal static string A(int offset)
        {
            return ZVK.A(offset);
        }
    }
}
