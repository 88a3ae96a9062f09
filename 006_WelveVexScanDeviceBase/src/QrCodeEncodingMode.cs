using System;
using System.Text;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the encoding mode fr the QR code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum QRCodeEncodingMode
    {
        /// <summary>
        /// Default encoding mode.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeEncodingMode.Default")]
        DefaultEncodingMode = 0,

        /// <summary>
        /// Numeric Only Encoding mode
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeEncodingMode.Numeric")]
        Numeric,

        /// <summary>
        /// Alphanumeric Encoding mode
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeEncodingMode.Alphanumeric")]
        Alphanumeric,

        /// <summary>
        /// Byte Encoding mode
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeEncodingMode.Byte")]
        Byte,

        /// <summary>
        /// kanji Encoding mode
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeEncodingMode.Kanji")]
        Kanji
    }
}
