using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Defines the styles for specifying line space.
	/// </summary>
	[ComVisible(true)]
	public enum TextLineSpaceStyle
	{
		/// <summary>
		/// Sets line space based on multiplicative factor to font height. 
		/// </summary>
		[SmapiCppIncluded]
		Factor,

		/// <summary>
		/// Sets line space to fixed value. 
		/// </summary>
		[SmapiCppIncluded]
		Exactly
	};
}
