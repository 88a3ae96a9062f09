namespace ScanMasterDesigner
{
    /// <summary>
    /// The names by which copies of the designer find each other (see InstanceWatcher), and the
    /// camera preference page's defaults and limits.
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

        /// <summary>
        /// The unit the camera page keeps the video boundary in, as the marking area page keeps
        /// its limits.
        /// </summary>
        internal const Ixtador.Framework.UnitType CameraPropertyUnitType = Ixtador.Framework.UnitType.Millimeter;

        /// <summary>
        /// The video boundary's corners lie within this distance of the field centre: the marking
        /// area's largest width, 1000 mm.
        /// </summary>
        internal const float CameraMaximumLocationPointBoundary = 1000f;

        /// <summary>
        /// The refresh rate with no camera: 30 frames a second, as the camera preferences start.
        /// </summary>
        internal const float CameraVideoRefreshRateDefault = 30f;

        /// <summary>
        /// The refresh rates offered when no camera format gives its range: from 1 up to the
        /// default rate.
        /// </summary>
        internal const float CameraMinimumRefreshRateDefault = 1f;

        internal const float CameraMaximumRefreshRateDefault = CameraVideoRefreshRateDefault;

        /// <summary>
        /// The capability saved when no video format is chosen: the default format's, 0.
        /// </summary>
        internal const int CameraVideoFormatNumberDefault = 0;
    }
}
