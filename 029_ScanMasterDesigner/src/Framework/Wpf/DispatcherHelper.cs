using System;
using System.Windows.Threading;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Provides helper methods for invoking actions on the main WPF dispatcher.
    /// This class is typically used by callers that are not on the main WPF thread 
    /// and wish to invoke methods on the main WPF thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Set only by Initialize. Every call below goes through it, so Initialize must run on the
        /// UI thread before any of them.
        /// </summary>
        private static Dispatcher _dispatcher;

        /// <summary>
        /// Begins to invoke an action on the main WPF application dispatcher thread.
        /// </summary>
        /// <param name="method">The action to invoke.</param>
        /// <param name="args">The parameters of the method to invoke.</param>
        public static void BeginInvokeOnMain(Delegate method, params object[] args)
        {
            // Returns at once and the method runs later on the dispatcher's thread at Normal
            // priority. The operation is not handed back to the caller.
            DispatcherOperation operation = _dispatcher.BeginInvoke(method, args);
        }

        /// <summary>
        /// Initializes the DispatcherHelper. Should be called on the main WPF thread,
        /// because it will store the WPF thread dispatcher instance and, later on, it will
        /// be used to invoke actions on this main thread. 
        /// </summary>
        public static void Initialize()
        {
            // CurrentDispatcher belongs to the calling thread, so calling this from a worker
            // thread would bind the helper to that thread instead of the UI thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Begins to invoke an action on the main WPF application dispatcher thread.
        /// </summary>
        /// <param name="method">The action to invoke.</param>
        /// <param name="priority">The priority to use when invoking this action.</param>
        /// <param name="args">The parameters of the method to invoke.</param>
        public static void BeginInvokeOnMain(Delegate method, DispatcherPriority priority, params object[] args)
        {
            DispatcherOperation operation = _dispatcher.BeginInvoke(method, priority, args);
        }

        /// <summary>
        /// Invokes an action on the main WPF application dispatcher thread.
        /// </summary>
        /// <param name="method">The action to invoke.</param>
        /// <param name="priority">The priority to use when invoking this action.</param>
        /// <param name="args">The parameters of the method to invoke.</param>
        /// <returns>The result of the method to invoke or null.</returns>
        public static object InvokeOnMain(Delegate method, DispatcherPriority priority, params object[] args)
        {
            // Blocks the calling thread until the method has run on the dispatcher thread, then
            // returns its result.
            return _dispatcher.Invoke(method, priority, args);
        }
    }
}
