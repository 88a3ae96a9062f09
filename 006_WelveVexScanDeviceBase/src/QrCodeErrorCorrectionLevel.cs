namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Error correction level of the Qr code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum QRCodeErrorCorrectionLevel
    {
        /// <summary>
        /// Low error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeErrorCorrectionlevel.L")]
        L,
        /// <summary>
        /// Medium error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeErrorCorrectionlevel.M")]
        M,
        /// <summary>
        /// Quality error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeErrorCorrectionlevel.Q")]
        Q,
        /// <summary>
        /// High error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeErrorCorrectionlevel.H")]
        H,
    }
}
