using System.Threading;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// Hands out process-wide unique ids, such as the id of each camera video source.
    /// </summary>
    internal static class HandleGenerator
    {
        private static int lastHandle;

        internal static int NewHandle()
        {
            return Interlocked.Increment(ref lastHandle);
        }
    }
}
