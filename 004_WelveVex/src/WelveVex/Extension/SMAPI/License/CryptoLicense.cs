using System;
using A;

namespace WelveVex.Extension.SMAPI.License
{
    /// <summary>
    /// Runs the functions that the runtime licence protects. The runtime licence is loaded once,
    /// from the licence code the assembly carries; its licensed functions are built and registered
    /// by the licensing library. Without a licence nothing can be loaded and every call is refused
    /// with a LicenseException.
    /// </summary>
    internal sealed class CryptoLicense
    {
        private static CryptoLicense instance;

        private bool loaded;

        private CryptoLicense()
        {
        }

        internal static CryptoLicense Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CryptoLicense();
                }
                return instance;
            }
        }

        internal object ExecuteLicensedFunction(string name, params object[] args)
        {
            if (!loaded)
            {
                try
                {
                    RuntimeLicense.Initialize();
                }
                catch (Exception ex)
                {
                    LicenseManager.SetLastLicenseCheck(LicenseStatus.LicenseFileMissing, "No runtime licence could be loaded: " + ex.Message);
                    throw new LicenseException(LicenseManager.LastLicenseCheckStatusMessage, ex);
                }
                loaded = true;
            }
            return RuntimeLicense.Instance.Invoke(name, args);
        }
    }
}
