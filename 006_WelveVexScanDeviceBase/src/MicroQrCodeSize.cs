namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines the size of a Micro Qr code symbol.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum MicroQRCodeSize
    {
        /// <summary>
        /// No Micro-QRCode
        /// </summary>
        None = 0,
        /// <summary>
        /// The size is 11x11.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeSize.S11x11")]
        S11x11,
        /// <summary>
        /// The size is 13x13.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeSize.S13x13")]
        S13x13,
        /// <summary>
        /// The size is 15x15.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeSize.S15x15")]
        S15x15,
        /// <summary>
        ///  The size is 17x17.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeSize.S17x17")]
        S17x17
    }
}
