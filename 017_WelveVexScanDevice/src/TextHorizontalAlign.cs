using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Defines values for setting horizontal alignment.
	/// </summary>
	[ComVisible(true)]
	public enum
	TextHorizontalAlign
	{
		/// <summary>
		/// Align text to left. 
		/// </summary>
		[SmapiCppIncluded]
		Left,
		/// <summary>
		/// Align text to center. 
		/// </summary>
		[SmapiCppIncluded]
		Center,
		/// <summary>
		/// Align text to right. 
		/// </summary>
		[SmapiCppIncluded]
		Right
	};
}
