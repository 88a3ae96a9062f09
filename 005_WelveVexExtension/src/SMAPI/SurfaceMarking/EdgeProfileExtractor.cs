/*
 * Static entry points that extract profile points for a revolved shape from a file path through
 * the native module, each first requiring the SURFACE_MARKING license feature. The private
 * constructor keeps the class from being instantiated.
 */
using WelveVex.Extension.SMAPI.License;
using System;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class EdgeProfileExtractor
    {
        private EdgeProfileExtractor()
        {

        }

        internal static void ValidateLicense()
        {
            LicenseFeature lf = LicenseFeature.SURFACE_MARKING;

            try
            {
                if (!LicenseValidator.Instance.ValidateFeature(lf))
                {
                    throw new ApplicationException("License error: SURFACE_MARKING is required");
                }
            }
            catch (LicenseException ex)
            {
                // A LicenseException reaches callers as an ApplicationException carrying only its
                // message.
                throw new ApplicationException(ex.Message);
            }
        }

        public static double[,] ExtractRevolvePoints(string path, float smoothness)
        {
            // Runs before the native call, so an unlicensed caller gets an exception and no
            // extraction takes place.
            ValidateLicense();
            return NativeModule.ExtractRevolveProfilePoints(path, smoothness);
        }
        public static double[,] ExtractRevolvePoints(string path, float height, float smoothness)
        {
            ValidateLicense();
            return NativeModule.ExtractRevolveProfilePoints(path, height, smoothness);
        }
    }
}
