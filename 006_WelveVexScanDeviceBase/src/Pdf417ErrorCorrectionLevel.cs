namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the error correction level.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum Pdf417ErrorCorrectionLevel
    {
        /// <summary>
        /// Default error correction level.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Default")]
        Default = 0,
        /// <summary>
        /// Level 1.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level1")]
        Level1 = 1,
        /// <summary>
        /// Level 2.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level2")]
        Level2 = 2,
        /// <summary>
        /// Level 3.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level3")]
        Level3 = 3,
        /// <summary>
        /// Level 4.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level4")]
        Level4 = 4,
        /// <summary>
        /// Level 5.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level5")]
        Level5 = 5,
        /// <summary>
        /// Level 6.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level6")]
        Level6 = 6,
        /// <summary>
        /// Level 7.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level7")]
        Level7 = 7,
        /// <summary>
        /// Level 8.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level8")]
        Level8 = 8,
        /// <summary>
        /// Level 0.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("Pdf417ErrorCorrectionLevel.Level0")]
        Level0 = 9,
    }
}
