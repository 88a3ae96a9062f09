namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Error correction level of the Micro Qr code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum MicroQRCodeErrorCorrectionLevel
    {
        /// <summary>
        /// Low error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeErrorCorrectionLevel.L")]
        L,
        /// <summary>
        /// Medium error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeErrorCorrectionLevel.M")]
        M,
        /// <summary>
        /// Quality error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeErrorCorrectionLevel.Q")]
        Q,
        /// <summary>
        /// High error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeErrorCorrectionLevel.H")]
        H,
    }
}
