namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Mask pattern of the Qr code, which aims to achieve an ideal data masking.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum QRCodeMaskPattern
    {
        /// <summary>
        /// Mask pattern 0.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask0")]
        Mask0 = 0,
        /// <summary>
        /// Mask pattern 1.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask1")]
        Mask1,
        /// <summary>
        /// Mask pattern 2.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask2")]
        Mask2,
        /// <summary>
        /// Mask pattern 3.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask3")]
        Mask3,
        /// <summary>
        /// Mask pattern 4.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask4")]
        Mask4,
        /// <summary>
        /// Mask pattern 5.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask5")]
        Mask5,
        /// <summary>
        /// Mask pattern 6.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask6")]
        Mask6,
        /// <summary>
        /// the mask pattern 7.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Mask7")]
        Mask7,
        /// <summary>
        /// Default 8bit mask pattern.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeMaskPattern.Default")]
        DefaultMaskPattern
    }
}
