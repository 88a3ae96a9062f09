using System.IO;
using WelveVex.ScanDevice.Base;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The standard logos that a linear barcode's text can carry, in the Logos folder beside the
	/// application.
	/// </summary>
	public static class Logo
	{
		public static string LogoFolderPath
		{
			get { return ApplicationFolders.GetApplicationFolder("Logos"); }
		}

		public static string GSOneLogoPath
		{
			get { return Path.Combine(LogoFolderPath, "GSOne.bmp"); }
		}

		public static string TradeShareLogoPath
		{
			get { return Path.Combine(LogoFolderPath, "TradeShare.bmp"); }
		}
	}
}
