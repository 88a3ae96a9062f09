namespace ScanMasterDesigner.Framework.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Texts of the scanning helper's elapsed time display.
        /// </summary>
        internal static class ScanningHelper
        {
            internal static string DaysLabelText => " day(s) ";

            /// <summary>
            /// Hours, minutes, seconds and milliseconds.
            /// </summary>
            internal static string TimeFormatExample => "{0:00}:{1:00}:{2:00}.{3:000}";
        }

        /// <summary>
        /// Messages the scanning helper shows while starting a job on a device.
        /// </summary>
        internal static class Mainframe
        {
            internal static string ErrorMsg_Mainframe_DeviceBusy => "The device is busy.";

            internal static string ErrorMsg_Mainframe_SelectDeviceBeforeScanning => "Select a device before scanning.";

            internal static string ErrorMsg_ScanProjectEditor_DeviceNotConnected => "The device is not connected.";

            internal static string ErrorMsg_ScanProjectEditor_CommunicationFailed => "Communication with the device failed: {0}";

            internal static string ErrorMsg_ScanProjectEditor_FailedToStartMarking => "Failed to start marking: {0}";
        }
    }
}
