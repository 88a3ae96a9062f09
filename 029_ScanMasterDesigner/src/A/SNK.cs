using System;

namespace A
{
    /// <summary>
    /// Another short name by which this part's code passes a caught exception and its object to
    /// the error reporter.
    /// </summary>
    internal static class SNK
    {
        internal static void A(Exception e, object a1)
        {
            HEL.CaptureArguments(e, a1);
        }
    }
}
