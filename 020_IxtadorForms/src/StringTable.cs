namespace Ixtador.Forms
{
    /// <summary>
    /// The hidden string reader (A.VH) under the name the readable files call it by.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int offset)
        {
            return global::A.VH.A(offset);
        }
    }
}
