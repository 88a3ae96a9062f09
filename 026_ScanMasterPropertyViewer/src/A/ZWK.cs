using System;
using System.Diagnostics;

namespace A
{
    /// <summary>
    /// The error reporter's short names: each takes the caught exception and the calling method's
    /// arguments and locals (the caller rethrows). The values are kept in the exception's Data
    /// under the calling method's name, so whoever handles the exception can report them.
    /// </summary>
    internal static class ZWK
    {
        internal static void A(Exception e, params object[] args) { Capture(e, args); }

        internal static void B(Exception e, params object[] args) { Capture(e, args); }

        internal static void C(Exception e, params object[] args) { Capture(e, args); }

        internal static void D(Exception e, params object[] args) { Capture(e, args); }

        internal static void E(Exception e, params object[] args) { Capture(e, args); }

        internal static void F(Exception e, params object[] args) { Capture(e, args); }

        internal static void G(Exception e, params object[] args) { Capture(e, args); }

        internal static void H(Exception e, params object[] args) { Capture(e, args); }

        private static void Capture(Exception e, object[] args)
        {
            // Frame 0 is this method, 1 the short name, 2 the method that caught the exception.
            var method = new StackFrame(2, false).GetMethod();
            e.Data[method == null ? string.Empty : method.DeclaringType + "." + method.Name] = args;
        }
    }
}
