namespace WelveVex.ScanDevice.Base
{
    /// <summary>
	/// Specifies the hatch line border gap direction. 
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
    public enum HatchLineBorderGapDirection
	{
        /// <summary>
        /// Inward is 0 and Outward is 1, following declaration order.
        /// </summary>
        [SmapiCppIncluded] 
        Inward,
        [SmapiCppIncluded] 
        Outward,
	}
}
