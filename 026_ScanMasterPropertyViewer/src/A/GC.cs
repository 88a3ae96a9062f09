using System;

namespace A
{
    /// <summary>
    /// Another short name by which this part's pages pass a caught exception and the caller's
    /// values to the error reporter ZWK (the caller rethrows).
    /// </summary>
    internal static class GC
    {
        internal static void AddQEntry(Exception e, params object[] args)
        {
            ZWK.A(e, args);
        }
    }
}
