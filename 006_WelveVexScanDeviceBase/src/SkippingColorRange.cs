namespace WelveVex.ScanDevice.Base
{
	using System.Runtime.InteropServices;
	using Newtonsoft.Json;

	/// <summary>
	///  Represents the COM visible class for skipping the colours to the camera based on representation percentage.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), JsonObject(MemberSerialization.OptIn)]
	public class SkippingColorRange
	{
		/// <summary>
		///  This field represents low value of camera to skip.
		/// </summary>
		int lowValue;

		/// <summary>
		///  This field represents high value of camera to skip.  
		/// </summary>
		int highValue;

		/// <summary>
		///  This property records LowValue.
		/// </summary>
		[JsonProperty(PropertyName = "low")]
		public int LowValue
		{
			// No ordering between low and high is enforced.
			get { return lowValue; }
			set { lowValue = value; }
		}

		/// <summary>
		///  This property records HighValue.
		/// </summary>
		[JsonProperty(PropertyName = "high")]
		public int HighValue
		{
			get { return highValue; }
			set { highValue = value; }
		}
	}
}
