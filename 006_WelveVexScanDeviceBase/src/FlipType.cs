namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the flip type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum FlipType
    {
        /// <summary>
        /// The image is not flipping.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("FlippingStyle.None")]
        None,
        /// <summary>
        /// The image is flipping in horizontal axis.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("FlippingStyle.Horizontal")]
        Horizontal,
        /// <summary>
        ///  The image is flipping in vertical axis.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("FlippingStyle.Vertical")]
        Vertical,
        /// <summary>
        /// The image is flipping in both horizontal and vertical axis.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("FlippingStyle.HorizontalAndVertical")]
        HorizontalAndVertical,
    }
}
