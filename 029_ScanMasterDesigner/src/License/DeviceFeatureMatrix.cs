/*
 * Exposes the device-control license features as properties. Each one is a FeatureInfo with the
 * category "Device Control", a fixed id and a display name.
 */
namespace ScanMasterDesigner.License
{
    public sealed class DeviceFeatureMatrix
    {
        internal DeviceFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("Device Control", featureId, featureName);
        }

        /// <summary>
        /// Each getter calls Generate on every read, so every access returns a new FeatureInfo. The
        /// ids here run from 1 to 6.
        /// </summary>
        public FeatureInfo Scanning => Generate(1, "Scanning");
        public FeatureInfo Tracing => Generate(2, "Tracing");
        public FeatureInfo PartAlign => Generate(3, "Part Align");
        public FeatureInfo ConnectDisconnect => Generate(4, "Connect / Disconnect");
        public FeatureInfo UploadJob => Generate(5, "Upload Job");
        public FeatureInfo ManageJobs => Generate(6, "Manage Job Files");
    }
}
