using System.ComponentModel;

namespace Ixtador.Framework
{
    /// <summary>
    /// Checks the signed licence that a module library carries as its "ApiLicense" resource;
    /// every one is refused.
    /// </summary>
    public static class LicenseValidator
    {
        public static void InitializeModuleLibrarySet(string licenseXml, bool isApplication)
        {
            throw new LicenseException(typeof(LicenseValidator), null, "The module licence could not be verified.");
        }

        /// <summary>
        /// The external validation mode the designer asks for while debugging its extensions; it
        /// is refused like every licence.
        /// </summary>
        public static void ActivateExternalLicenseValidationMode()
        {
            throw new LicenseException(typeof(LicenseValidator), null, "External licence validation is not available.");
        }
    }
}
