namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// The feature checks of surface marking and nick marking; each asks LicenseManager.
    /// </summary>
    public sealed class LicenseValidator
    {
        private static readonly LicenseValidator instance = new LicenseValidator();

        private LicenseValidator()
        {
        }

        public static LicenseValidator Instance
        {
            get { return instance; }
        }

        public bool ValidateFeature(LicenseFeature feature)
        {
            return LicenseManager.IsFeatureEnabled(feature);
        }

        public static bool IsLicensed(LicenseFeature feature)
        {
            return LicenseManager.IsFeatureEnabled(feature);
        }

        public static bool IsFeatureLicensed(LicenseFeature feature)
        {
            return LicenseManager.IsFeatureEnabled(feature);
        }

        public static string GetInvalidLicenseMessage()
        {
            return LicenseManager.LastLicenseCheckStatusMessage;
        }
    }
}
