using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Defines values for subscripting/superscripting for text.
	/// </summary>
	[ComVisible(true)]
	public enum TextScript
	{
		/// <summary>
		/// Text is not subscripted/superscripted. 
		/// </summary>
		NoScript,

		/// <summary>
		/// Text will be subscripted. 
		/// </summary>
		Subscript,

		/// <summary>
		/// Text will be superscripted. 
		/// </summary>
		Superscript
	};
}
