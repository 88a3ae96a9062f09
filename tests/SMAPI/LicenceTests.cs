using WelveVex.Extension.SMAPI;
using WelveVex.Extension.SMAPI.License;
using WelveVex.Extension.SMAPI.Operation;
using Xunit;

namespace Tests.SMAPI
{
    /// <summary>
    /// No licence is present here: every check of the runtime licence must refuse.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void OperationIsRefusedWithoutALicence()
        {
            var error = Assert.Throws<SmapiException>(() => new KeystoneCorrectionOperation(80, 100));
            Assert.Equal(ErrorCodes.LicensingError, error.ErrorCode);
            Assert.IsType<LicenseException>(error.InnerException);
        }

        [Fact]
        public void FeaturesAreRefusedInEveryModeWithoutALicence()
        {
            Assert.False(LicenseManager.IsFeatureEnabled(LicenseFeature.ShapeOperationsApi));
            LicenseManager.EnableSoftwareLicense();
            Assert.False(LicenseManager.IsFeatureEnabled(LicenseFeature.ShapeOperationsApi));
            Assert.Equal(LicenseStatus.LicenseFileMissing, LicenseManager.LastLicenseCheckStatus);
            Assert.False(LicenseValidator.IsLicensed(LicenseFeature.SURFACE_MARKING));
            Assert.Equal(string.Empty, LicenseManager.GetLicenseRequestCode());
        }
    }
}
