using System;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents general helper methods.
    /// </summary>
    public static class MainUtil
    {
        /// <summary>
        /// Closes a stream or a stream writer, if there is one.
        /// </summary>
        public static void ReleaseStreamObject(IDisposable stream)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }
}
