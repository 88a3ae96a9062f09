namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies all possible data matrix size.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DataMatrixSize
    {
        /// <summary>
        /// The size is 10x10.
        /// </summary>
        [ScriptField("DataMatrixSize.S10x10")]
        [SmapiCppIncluded]
        S10x10 = 0xA0A,
        /// <summary>
        /// The size is 12x12.
        /// </summary>
        [ScriptField("DataMatrixSize.S12x12")]
        [SmapiCppIncluded]
        S12x12 = 0xC0C,
        /// <summary>
        /// The size is 14x14.
        /// </summary>
        [ScriptField("DataMatrixSize.S14x14")]
        [SmapiCppIncluded]
        S14x14 = 0xE0E,
        /// <summary>
        /// The size is 16x16.
        /// </summary>
        [ScriptField("DataMatrixSize.S16x16")]
        [SmapiCppIncluded]
        S16x16 = 0x1010,
        /// <summary>
        /// The size is 18x18.
        /// </summary>
        [ScriptField("DataMatrixSize.S18x18")]
        [SmapiCppIncluded]
        S18x18 = 0x1212,
        /// <summary>
        /// The size is 20x20.
        /// </summary>
        [ScriptField("DataMatrixSize.S20x20")]
        [SmapiCppIncluded]
        S20x20 = 0x1414,
        /// <summary>
        /// The size is 22x22.
        /// </summary>
        [ScriptField("DataMatrixSize.S22x22")]
        [SmapiCppIncluded]
        S22x22 = 0x1616,
        /// <summary>
        /// The size is 24x24.
        /// </summary>
        [ScriptField("DataMatrixSize.S24x24")]
        [SmapiCppIncluded]
        S24x24 = 0x1818,
        /// <summary>
        /// The size is 26x26.
        /// </summary>
        [ScriptField("DataMatrixSize.S26x26")]
        [SmapiCppIncluded]
        S26x26 = 0x1A1A,
        /// <summary>
        /// The size is 32x32.
        /// </summary>
        [ScriptField("DataMatrixSize.S32x32")]
        [SmapiCppIncluded]
        S32x32 = 0x2020,
        /// <summary>
        /// The size is 36x36.
        /// </summary>
        [ScriptField("DataMatrixSize.S36x36")]
        [SmapiCppIncluded]
        S36x36 = 0x2424,
        /// <summary>
        /// The size is 40x40.
        /// </summary>
        [ScriptField("DataMatrixSize.S40x40")]
        [SmapiCppIncluded]
        S40x40 = 0x2828,
        /// <summary>
        /// The size is 44x44.
        /// </summary>
        [ScriptField("DataMatrixSize.S44x44")]
        [SmapiCppIncluded]
        S44x44 = 0x2C2C,
        /// <summary>
        /// The size is 48x48.
        /// </summary>
        [ScriptField("DataMatrixSize.S48x48")]
        [SmapiCppIncluded]
        S48x48 = 0x3030,
        /// <summary>
        /// The size is 52x52.
        /// </summary>
        [ScriptField("DataMatrixSize.S52x52")]
        [SmapiCppIncluded]
        S52x52 = 0x3434,
        /// <summary>
        /// The size is 64x64.
        /// </summary>
        [ScriptField("DataMatrixSize.S64x64")]
        [SmapiCppIncluded]
        S64x64 = 0x4040,
        /// <summary>
        /// The size is 72x72.
        /// </summary>
        [ScriptField("DataMatrixSize.S72x72")]
        [SmapiCppIncluded]
        S72x72 = 0x4848,
        /// <summary>
        /// The size is 80x80.
        /// </summary>
        [ScriptField("DataMatrixSize.S80x80")]
        [SmapiCppIncluded]
        S80x80 = 0x5050,
        /// <summary>
        /// The size is 88x88.
        /// </summary>
        [ScriptField("DataMatrixSize.S88x88")]
        [SmapiCppIncluded]
        S88x88 = 0x5858,
        /// <summary>
        /// The size is 96x96.
        /// </summary>
        [ScriptField("DataMatrixSize.S96x96")]
        [SmapiCppIncluded]
        S96x96 = 0x6060,
        /// <summary>
        /// The size is 104x104.
        /// </summary>
        [ScriptField("DataMatrixSize.S104x104")]
        [SmapiCppIncluded]
        S104x104 = 0x6868,
        /// <summary>
        /// The size is 120x120.
        /// </summary>
        [ScriptField("DataMatrixSize.S120x120")]
        [SmapiCppIncluded]
        S120x120 = 0x7878,
        /// <summary>
        /// The size is 132x132.
        /// </summary>
        [ScriptField("DataMatrixSize.S132x132")]
        [SmapiCppIncluded]
        S132x132 = 0x8484,
        /// <summary>
        /// The size is 144x144.
        /// </summary>
        [ScriptField("DataMatrixSize.S144x144")]
        [SmapiCppIncluded]
        S144x144 = 0x9090,
        /// <summary>
        /// The size is 8x18.
        /// </summary>
        [ScriptField("DataMatrixSize.S8x18")]
        [SmapiCppIncluded]
        S8x18 = 0x812,
        /// <summary>
        /// The size is 8x32.
        /// </summary>
        [ScriptField("DataMatrixSize.S8x32")]
        [SmapiCppIncluded]
        S8x32 = 0x820,
        /// <summary>
        /// The size is 12x26.
        /// </summary>
        [ScriptField("DataMatrixSize.S12x26")]
        [SmapiCppIncluded]
        S12x26 = 0xC1A,
        /// <summary>
        /// The size is 12x36.
        /// </summary>
        [ScriptField("DataMatrixSize.S12x36")]
        [SmapiCppIncluded]
        S12x36 = 0xC24,
        /// <summary>
        /// The size is 16x36.
        /// </summary>
        [ScriptField("DataMatrixSize.S16x36")]
        [SmapiCppIncluded]
        S16x36 = 0x1024,
        /// <summary>
        /// The size is 16x48.
        /// </summary>
        [ScriptField("DataMatrixSize.S16x48")]
        [SmapiCppIncluded]
        S16x48 = 0x1030,
        ECC200Auto = 0,
    }
}
