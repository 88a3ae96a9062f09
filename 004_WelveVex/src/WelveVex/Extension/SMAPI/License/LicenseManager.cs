/*
 * Keeps process-wide license settings in static fields: the active mode, an optional scan device
 * manager, a license service address and port, and the result of the last check. Each Enable
 * method sets the mode, and the last call wins. Every one except EnableDeviceBasedLicense clears
 * the stored device manager. IsFeatureEnabled maps a feature to a license constant, asks
 * LicenseVerification, and returns false on any exception.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;

namespace WelveVex.Extension.SMAPI.License
{
    public static class LicenseManager
    {
        private static ScanDeviceManager scanDeviceManagerForLicense;
        /// <summary>
        /// Invalid until one of the Enable methods runs.
        /// </summary>
        private static LicenseMode activeLicenseMode = LicenseMode.Invalid;

        private static string lastLicenseCheckStatusMessage = "";
        /// <summary>
        /// Reads as Unknown with an empty message until SetLastLicenseCheck is first called.
        /// </summary>
        private static LicenseStatus lastLicenseCheckStatus = LicenseStatus.Unknown;

        private static string ipAddressFromLicenseService = string.Empty;
        /// <summary>
        /// Defaults to 41200. Only EnableLicenseService changes the address and port, so switching
        /// to another mode keeps the last service values.
        /// </summary>
        private static int portNumber = 41200;

        internal static LicenseMode ActiveLicenseMode
        {
            get { return activeLicenseMode; }
        }

        public static LicenseStatus LastLicenseCheckStatus
        {
            get { return lastLicenseCheckStatus; }
        }

        public static string LastLicenseCheckStatusMessage
        {
            get { return lastLicenseCheckStatusMessage; }
        }

        public static string IPAddressFromLicenseService
        {
            get { return ipAddressFromLicenseService; }
        }

        public static int PortNumber
        {
            get { return portNumber; }
        }

        /// <summary>
        /// Writes status and message together so the two public properties describe the same check.
        /// </summary>
        internal static void SetLastLicenseCheck(LicenseStatus status, string message)
        {
            lastLicenseCheckStatus = status;
            lastLicenseCheckStatusMessage = message;
        }

        /// <summary>
        /// Checks whether the given feature is enabled in the license
        /// </summary>
        public static bool IsFeatureEnabled(LicenseFeature feature)
        {
            // Stays false for features that match no case and when verification throws.
            bool result = false;
            // Any exception from the verification calls is caught and ignored, so a failure reads
            // as not enabled.
            try
            {

                switch (feature)
                {
                    case LicenseFeature.VectorFileReadingApi:
                        result = LicenseVerification.IsLicensed(LicenseConstants.VECTOR_FILE_READING_FEATURE);
                        break;
                    case LicenseFeature.ShapeOperationsApi:
                        result = LicenseVerification.IsLicensed(LicenseConstants.SHAPE_OPERATIONS_FEATURE);
                        break;
                    case LicenseFeature.Canvas:
                        result = LicenseVerification.IsLicensed(LicenseConstants.CANVAS_FEATURE);
                        break;
                    case LicenseFeature.ScanPathOptimizationApi:
                        result = LicenseVerification.IsLicensed(LicenseConstants.SCAN_PATH_OPTIMIZATION_FEATURE);
                        break;
                    case LicenseFeature.ThreeDProcessingApi:
                        result = LicenseVerification.IsLicensed(LicenseConstants.THREED_PROCESSING_FEATURE);
                        break;
                    default:
                        // Other features are checked by their own integer value if it lies in the
                        // inclusive manufacturing range. For example, a value equal to
                        // FIRST_MANUFACTURING_FEATURE is checked, while one just below it returns
                        // false.
                        if ((int)feature >= LicenseConstants.FIRST_MANUFACTURING_FEATURE && (int)feature <= LicenseConstants.LAST_MANUFACTURING_FEATURE)
                        {
                            result = LicenseVerification.IsLicensed((int)feature);
                        }
                        break;
                }
            }
            catch
            {
                // nothing 
            }

            return result;
        }

        [SmapiCppIncludedAttribute]
        public static void EnableDeviceBasedLicense(ScanDeviceManager scanDeviceManager)
        {
            // The only mode that keeps a device manager; every other Enable method sets it to
            // null.
            activeLicenseMode = LicenseMode.DeviceBased;
            scanDeviceManagerForLicense = scanDeviceManager;
        }

        [SmapiCppIncludedAttribute]
        public static void EnableDongleBasedLicense()
        {
            activeLicenseMode = LicenseMode.DongleBased;
            scanDeviceManagerForLicense = null;
        }

        [SmapiCppIncludedAttribute]
        public static void EnableSoftwareLicense()
        {
            activeLicenseMode = LicenseMode.SoftLicense;
            scanDeviceManagerForLicense = null;
        }

        [SmapiCppIncludedAttribute]
        public static void EnableEvaluationLicense()
        {
            activeLicenseMode = LicenseMode.Evaluation;
            scanDeviceManagerForLicense = null;
        }

        /// <summary>
        /// Enables license validation on network license server
        /// </summary>
        /// <param name="ipAddress">The server IP address</param>
        /// <param name="port">The port number</param>
        public static void EnableLicenseService(string ipAddress, int port)
        {
            ipAddressFromLicenseService = ipAddress;
            portNumber = port;
            // The address and port are stored before the mode switches to NetworkLicenseHub.
            activeLicenseMode = LicenseMode.NetworkLicenseHub;
            scanDeviceManagerForLicense = null;
        }

        public static string ReleaseLicenseService()
        {
          // Returns the string from LicenseVerification without changing the active mode, address
          // or port.
          return LicenseVerification.CommitLicenseService();
        }

        /// <summary>
        /// Get license request code (device based licensing only)
        /// </summary>
        /// <returns> non-empty request code in case of success </returns>
        public static string GetLicenseRequestCode()
        {
            // Delegates to DeviceBasedLicenseVerification whatever the active mode is.
            return DeviceBasedLicenseVerification.GetLicenseRequestCode();
        }
    }
}
