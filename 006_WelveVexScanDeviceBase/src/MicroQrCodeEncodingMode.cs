using System;
using System.Text;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the encoding mode fr the Micro QR code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum MicroQRCodeEncodingMode
    {
        /// <summary>
        /// Default encoding mode for MicroQrCode.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeEncodingMode.Default")]
        DefaultEncodingMode = 0,

        /// <summary>
        /// Numeric Only Encoding mode supported by Micro QR Code.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeEncodingMode.Numeric")]
        Numeric,

        /// <summary>
        /// Alphanumeric Encoding mode supported by Micro QR Code.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeEncodingMode.Alphanumeric")]
        Alphanumeric,

        /// <summary>
        /// Byte Encoding mode supported by Micro QR Code.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeEncodingMode.Byte")]
        Byte,

        /// <summary>
        /// Kanji Encoding mode supported by Micro QR Code.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("MicroQRCodeEncodingMode.Kanji")]
        Kanji
    }
}
