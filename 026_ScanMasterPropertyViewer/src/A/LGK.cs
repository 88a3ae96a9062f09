using System;

namespace A
{
    /// <summary>
    /// Another short name by which this part's code passes a caught exception and the caller's
    /// arguments to the error reporter, ZWK.
    /// </summary>
    internal static class LGK
    {
        internal static void A(Exception e, params object[] args)
        {
            ZWK.A(e, args);
        }

        internal static void C(Exception e)
        {
            ZWK.C(e);
        }
    }
}
