using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Defines values for setting vertical alignment.
	/// </summary>
	[ComVisible(true)]
	public enum TextVerticalAlign
	{
		/// <summary>
		/// Align text to top. 
		/// </summary>
		[SmapiCppIncluded]
		Top,
		/// <summary>
		/// Align text to center. 
		/// </summary>
		[SmapiCppIncluded]
		Center,
		/// <summary>
		/// Align text to bottom.
		/// </summary>
		[SmapiCppIncluded]
		Bottom,
		Baseline
	};
}
