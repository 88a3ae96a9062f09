using System.ComponentModel;

namespace Ixtador.Framework
{
    /// <summary>
    /// Checks the signed licence that a module library carries as its "ApiLicense" resource. No
    /// licence of this product can be verified here, so every one is refused.
    /// </summary>
    public static class LicenseValidator
    {
        public static void InitializeModuleLibrarySet(string licenseXml, bool isApplication)
        {
            throw new LicenseException(typeof(LicenseValidator), null, "The module licence could not be verified.");
        }
    }
}
