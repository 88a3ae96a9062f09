/*
 * Supplies the user license file, an RSA public key as XML, and hash contents.
 */
namespace Ixtador.Framework.Security
{
	public interface ILicenseParameters
	{
		string UserLicenseFile { get; }
		string RsaPublicKeyXml { get; }
		string HashContents { get; }
	}
}
