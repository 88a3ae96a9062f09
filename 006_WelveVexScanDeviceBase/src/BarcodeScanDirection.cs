namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the possible directions for barcode scanning. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum BarcodeScanDirection
    {
        /// <summary>
        /// Members take implicit values 0 to 3 in declaration order, so inserting or reordering
        /// members changes the numbers stored or passed on.
        /// </summary>
        [SmapiCppIncluded]
        TopToBottom,
        [SmapiCppIncluded]
        BottomToTop,
        [SmapiCppIncluded]
        RightToLeft,
        [SmapiCppIncluded]
        LeftToRight,
        AlongXAxis,
        AlongYAxis,
        Serpentine
    }
}
