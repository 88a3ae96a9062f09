namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Mask pattern of the Micro Qr code, which aims to achieve an ideal data masking.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum MicroQRCodeMaskPattern
    {
        /// <summary>
        /// Mask pattern 0.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeMaskPattern.Mask0")]
        Mask0 = 0,
        /// <summary>
        /// Mask pattern 1.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeMaskPattern.Mask1")]
        Mask1,
        /// <summary>
        /// Mask pattern 2.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeMaskPattern.Mask2")]
        Mask2,
        /// <summary>
        /// Mask pattern 3.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeMaskPattern.Mask3")]
        Mask3,
        /// <summary>
        /// Default mask pattern by firmware.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeMaskPattern.Default")]
        Default,
    }
}
