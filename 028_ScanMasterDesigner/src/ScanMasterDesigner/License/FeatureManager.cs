using System.ComponentModel;

namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The licence and its features. No licence of this product can be verified or configured
    /// here, so it is refused.
    /// </summary>
    internal static class FeatureManager
    {
        internal static void Initialize()
        {
            throw new LicenseException(typeof(FeatureManager), null, "The licence could not be verified.");
        }

        internal static void ConfigureLicense()
        {
            throw new LicenseException(typeof(FeatureManager), null, "The licence cannot be configured.");
        }
    }
}
