using System;

namespace A
{
    /// <summary>
    /// Another short name by which this part's code passes a caught exception and the caller's
    /// arguments to the error reporter.
    /// </summary>
    internal static class MBL
    {
        internal static void A(Exception e, params object[] args)
        {
            HEL.CaptureArgumentArray(e, args);
        }

        internal static void B(Exception e, params object[] args)
        {
            HEL.CaptureArgumentArray(e, args);
        }
    }
}
