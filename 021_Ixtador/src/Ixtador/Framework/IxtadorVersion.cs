/*
 * Gathers float version numbers for the framework and its parts in one static-only class that
 * cannot be instantiated. Each constant's value puts the first two digits of its name before the
 * point and the last two after it, so Version3401 is 34.01, and LatestVersion returns the largest
 * of them.
 */
namespace Ixtador.Framework
{
	/// <summary>
	/// Consists of versions of IXTADOR's technology.
	/// </summary>
	public sealed class IxtadorVersion
	{
		// Ixtador.Framework Versions
		public const float Version1000 = 10.00f;
		/// <summary>
		/// A literal such as 10.01f is stored as the nearest float, so equality checks hold only
		/// against these constants or the same literals, not against values built by arithmetic.
		/// </summary>
		public const float Version1001 = 10.01f;
		public const float Version1002 = 10.02f;
		public const float Version1003 = 10.03f;
		public const float Version1004 = 10.04f;
		public const float Version1005 = 10.05f;
		public const float Version1006 = 10.06f;
		public const float Version1007 = 10.07f;    

		// Ixtador.Data.Document Versions
		public const float Version2100 = 21.00f;
		public const float Version2101 = 21.01f;
		public const float Version2102 = 21.02f;
		public const float Version2103 = 21.03f;
		public const float Version2104 = 21.04f;

		// Ixtador.Scan.Control Versions
		public const float Version3000 = 30.00f;
		public const float Version3001 = 30.01f;

		// Ixtador.ImageProcessor.Core Versions
		public const float Version3100 = 31.00f;

		// Ixtador.ImageProcessor.Machinvision Versions
		public const float Version3200 = 32.00f;

		// Ixtador.Document.Control Versions
		public const float Version3300 = 33.00f;
		public const float Version3301 = 33.01f;

		// Ixtador.Printer.Control Versions
		public const float Version3400 = 34.00f;
		public const float Version3401 = 34.01f;
		public const float Version3402 = 34.02f;
		public const float Version3403 = 34.03f;
		public const float Version3404 = 34.04f;
		public const float Version3405 = 34.05f;
		public const float Version3406 = 34.06f;
		public const float Version3407 = 34.07f;
		public const float Version3408 = 34.08f;
		
		// Ixtador.Fax.Control Versions
		public const float Version3500 = 35.00f;
		public const float Version3501 = 35.01f;
		public const float Version3502 = 35.02f;
		
		// Ixtador.Mail.Connect Versions
		public const float Version3600 = 36.00f;
		public const float Version3601 = 36.01f;
		public const float Version3602 = 36.02f;
		
		// Ixtador.Framework.Xps Versions
		public const float Version3700 = 37.00f;
		public const float Version3701 = 37.01f;
		public const float Version3702 = 37.02f;

		// Ixtador.Document.Network.Server Versions
		public const float Version3800 = 38.00f;
		public const float Version3801 = 38.01f;
		public const float Version3802 = 38.02f;
		public const float Version3803 = 38.03f;
		public const float Version3804 = 38.04f;
		public const float Version3805 = 38.05f;
		public const float Version3806 = 38.06f;
		public const float Version3807 = 38.07f;
		// Private constructor is to disallow the creation of instances
		private IxtadorVersion() { }

		/// <summary>
		/// Returns Version3807 (38.07), the highest value declared here; nothing derives it, so a
		/// newer constant needs this getter changed as well.
		/// </summary>
		public static float LatestVersion
		{
			get { return Version3807; }
		}
	}
}
