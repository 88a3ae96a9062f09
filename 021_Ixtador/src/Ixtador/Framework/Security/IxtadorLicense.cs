using System.ComponentModel;

namespace Ixtador.Framework.Security
{
	/// <summary>
	/// The licence IxtadorLicenseProvider grants once a signed licence file matches this machine.
	/// </summary>
	public class IxtadorLicense : License
	{
		private IxtadorLicenseProvider provider;
		private DataSetAuthorizationInfo authInfo;
		private LicenseCategory category;

		public IxtadorLicense(IxtadorLicenseProvider provider, DataSetAuthorizationInfo authInfo, LicenseCategory category)
		{
			this.provider = provider;
			this.authInfo = authInfo;
			this.category = category;
		}

		public LicenseCategory Category
		{
			get { return category; }
		}

		/// <summary>
		/// The machine fingerprint the licence file was granted for.
		/// </summary>
		public override string LicenseKey
		{
			get { return ((DataSetAuthorizationInfo.CustomerInfoRow)authInfo.CustomerInfo.Rows[0]).FingerPrint; }
		}

		public override void Dispose()
		{
			authInfo = null;
		}
	}
}
