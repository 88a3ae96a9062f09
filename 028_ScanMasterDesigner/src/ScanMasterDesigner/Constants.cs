namespace ScanMasterDesigner
{
    /// <summary>
    /// The names by which copies of the designer find each other (see InstanceWatcher).
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// "Global\" puts the mutex in the machine-wide namespace, so copies in other sessions see it.
        /// </summary>
        internal const string GLOBAL_MUTEX_NAME = "Global\\ScanMasterDesigner";

        /// <summary>
        /// Command-line prefix followed by the id of a copy that is ending.
        /// </summary>
        internal const string DEVICE = "/device:";

        /// <summary>
        /// The named event: {0} the machine name, {1} INSTANCE_EVENT_NAME.
        /// </summary>
        internal const string INSTANCE_NAME = "{0}_{1}";

        internal const string INSTANCE_EVENT_NAME = "ScanMasterDesignerInstance";

        /// <summary>
        /// The IPC URL of the first copy's proxy: port name machine name plus instance, object URI
        /// the instance, as CreateInstanceProxy registers them.
        /// </summary>
        internal const string CURRENT_SYSTEM_NAME = "ipc://{0}{1}/{1}";

        /// <summary>
        /// The main window's title.
        /// </summary>
        internal const string APPLICATION_NAME = ApplicationConstants.ApplicationName;

        /// <summary>
        /// WS_DISABLED: a window of this process that a modal dialog has disabled.
        /// </summary>
        internal const long LSP = 0x08000000L;

        internal const long PART = 0x08000000L;
    }
}
