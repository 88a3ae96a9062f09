/*
 * Queues driver loading onto a thread-pool thread so the caller returns at once. A separate helper
 * loads a native library by file name from the application's startup folder.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework.Native;
using ScanMaster.Data;

namespace A
{
    /// <summary>
    ///     The device recovery.
    /// </summary>
    internal static class DeviceDriverLoader
    {
        #region Methods

        /// <summary>
        ///     The load device driver.
        /// </summary>
        public static void LoadDeviceDriver()
        {
            try
            {
                // Only a failure to queue the work item reaches this catch. Exceptions raised
                // later inside Load happen on the pool thread.
                ThreadPool.QueueUserWorkItem(state => Load());
            }
            catch (Exception exception)
            {
                HYK.C(exception);
                throw;
            }
        }

        /// <summary>
        /// The load.
        /// </summary>
        private static void Load()
        {
            try
            {
            }
            catch (Exception exception)
            {
                HYK.C(exception);
                throw;
            }
        }

        /// <summary>
        /// The load library.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        private static void LoadLibrary(string fileName)
        {
            try
            {
                // The name is combined with Application.StartupPath, so a bare file name loads
                // from the executable's folder. A failure is passed with the file name to HYK.A
                // and then rethrown.
                var library = Kernel32NativeMethods.LoadLibrary(Path.Combine(Application.StartupPath, fileName));
            }
            catch (Exception exception)
            {
                HYK.A(exception, fileName);
                throw;
            }
        }

        #endregion
    }
}
