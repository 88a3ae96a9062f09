using System.ComponentModel;

namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The licence and its features; the licence is refused.
    /// </summary>
    public static class FeatureManager
    {
        public static void Initialize()
        {
            throw new LicenseException(typeof(FeatureManager), null, "The licence could not be verified.");
        }

        public static void ConfigureLicense()
        {
            throw new LicenseException(typeof(FeatureManager), null, "The licence cannot be configured.");
        }

        /// <summary>
        /// Whether the licence allows the feature: it never does.
        /// </summary>
        public static bool Allows(FeatureInfo feature)
        {
            return false;
        }

        /// <summary>
        /// Whether the licence allows the feature, offering the licence when it does not; with no
        /// licence to offer, the feature is refused.
        /// </summary>
        public static bool PopupLicense(FeatureInfo feature)
        {
            return Allows(feature);
        }

        /// <summary>
        /// Whether the product runs as a demo: with no licence verified, it does.
        /// </summary>
        public static bool IsDemoVersion
        {
            get { return true; }
        }
    }
}
