namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// Checks licence features through the runtime licence's licensed functions. With no licence
    /// mode enabled nothing is licensed; otherwise the runtime licence answers, and refuses when
    /// there is no licence.
    /// </summary>
    internal static class LicenseVerification
    {
        internal static bool IsLicensed(int feature)
        {
            if (LicenseManager.ActiveLicenseMode == LicenseMode.Invalid)
            {
                LicenseManager.SetLastLicenseCheck(LicenseStatus.LicenseFileMissing, "No licence mode is enabled.");
                return false;
            }
            return (bool)CryptoLicense.Instance.ExecuteLicensedFunction("IsLicensed", LicenseManager.ActiveLicenseMode, feature);
        }

        /// <summary>
        /// Gives the network licence back to the licence service; returns the service's message,
        /// or the refusal's.
        /// </summary>
        internal static string CommitLicenseService()
        {
            try
            {
                return (string)CryptoLicense.Instance.ExecuteLicensedFunction("CommitLicenseService", LicenseManager.IPAddressFromLicenseService, LicenseManager.PortNumber);
            }
            catch (LicenseException ex)
            {
                return ex.Message;
            }
        }
    }

    internal static class DeviceBasedLicenseVerification
    {
        /// <summary>
        /// Empty when the runtime licence refuses.
        /// </summary>
        internal static string GetLicenseRequestCode()
        {
            try
            {
                return (string)CryptoLicense.Instance.ExecuteLicensedFunction("GetLicenseRequestCode");
            }
            catch (LicenseException)
            {
                return string.Empty;
            }
        }
    }
}
