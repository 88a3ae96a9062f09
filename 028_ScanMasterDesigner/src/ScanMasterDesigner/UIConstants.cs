namespace ScanMasterDesigner
{
    /// <summary>
    /// Values the device explorer passes to the scanning service.
    /// </summary>
    internal static class UIConstants
    {
        /// <summary>
        /// The part of the selected device that ResetSelectedDevice resets.
        /// </summary>
        internal static class DeviceResetType
        {
            internal const string Scanhead = "Scanhead";

            internal const string Controller = "Controller";
        }
    }
}
