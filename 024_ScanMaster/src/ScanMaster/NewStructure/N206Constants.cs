namespace ScanMaster.NewStructure
{
    /// <summary>
    /// Constants of the 2D scan project type manager.
    /// </summary>
    internal static class N206Constants
    {
        /// <summary>
        /// The names under which the type manager offers its services in the application's
        /// service catalog.
        /// </summary>
        internal static class ServiceName
        {
            public const string OpenProject = "OpenProject";

            public const string SetAutoStartScan = "SetAutoStartScan";
        }
    }
}
