using System.Collections.Generic;
using WelveVex.Extension.SMAPI.License;
using WelveVex.Extension.SMAPI.Properties;
using WelveVex.ScanDevice;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
	/// <summary>
	/// Base class of all surface marking operations.
	/// </summary>
	public abstract class SurfaceMarking
	{
		/// <summary>
		/// Perform the surface marking.
		/// </summary>
		/// <returns>List of new scanningLayer objects.</returns>
		public abstract IList<ScanLayer> Perform();

		/// <summary>
		/// Construct a new instance of SurfaceMarking.
		/// </summary>
		protected SurfaceMarking()
		{
		}

		/// <summary>
		/// Verify that surface marking is licensed.
		/// </summary>
		/// <exception cref="WelveVex.Extension.SMAPI.License.LicenseException">Missing valid license.</exception>
		internal void CheckLicense()
		{
			// Only the SurfaceMarking feature is checked; every Perform override calls this first,
			// so no layers are produced without a licence.
			LicenseFeature feature = LicenseFeature.SURFACE_MARKING;
			try
			{
				bool licensed = LicenseValidator.IsLicensed(feature);
				if (!licensed)
				{
					throw new LicenseException(Resources.MissingLicenseMessage);
				}
			}
			catch (LicenseException ex)
			{
				// A LicenseException thrown by the validator or by the check above is rethrown
				// with the same message, so callers only ever see LicenseException from here.
				throw new LicenseException(ex.Message);
			}
		}
	}
}
