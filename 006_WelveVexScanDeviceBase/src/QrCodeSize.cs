namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines the size of a qr code symbol.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum QRCodeSize
    {
        /// <summary>
        /// Size of no qr code symbol, used for bypass work piece.
        /// </summary>
        [SmapiCppIncluded]
        None = 0,
        /// <summary>
        /// The size is 21x21.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S21x21")]
        S21x21,
        /// <summary>
        /// The size is 25x25.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S25x25")]
        S25x25,
        /// <summary>
        /// The size is 29x29.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S29x29")]
        S29x29,
        /// <summary>
        /// The size is 33x33.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S33x33")]
        S33x33,
        /// <summary>
        /// The size is 37x37.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S37x37")]
        S37x37,
        /// <summary>
        /// The size is 41x41.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S41x41")]
        S41x41,
        /// <summary>
        /// The size is 45x45.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S45x45")]
        S45x45,
        /// <summary>
        /// The size is 49x49.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S49x49")]
        S49x49,
        /// <summary>
        /// The size is 53x53.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S53x53")]
        S53x53,
        /// <summary>
        /// The size is 57x57.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S57x57")]
        S57x57,
        /// <summary>
        /// The size is 61x61.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S61x61")]
        S61x61,
        /// <summary>
        /// The size is 65x65.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S65x65")]
        S65x65,
        /// <summary>
        /// The size is 69x69.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S69x69")]
        S69x69,
        /// <summary>
        /// The size is 73x73.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S73x73")]
        S73x73,
        /// <summary>
        /// The size is 77x77.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S77x77")]
        S77x77,
        /// <summary>
        /// The size is 81x81.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S81x81")]
        S81x81,
        /// <summary>
        /// The size is 85x85.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S85x85")]
        S85x85,
        /// <summary>
        /// The size is 89x89.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S89x89")]
        S89x89,
        /// <summary>
        /// The size is 93x93.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S93x93")]
        S93x93,
        /// <summary>
        /// The size is 97x97.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S97x97")]
        S97x97,
        /// <summary>
        /// The size is 101x101.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S101x101")]
        S101x101,
        /// <summary>
        /// The size is 105x105.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S105x105")]
        S105x105,
        /// <summary>
        /// The size is 109x109.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S109x109")]
        S109x109,
        /// <summary>
        /// The size is 113x113.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S113x113")]
        S113x113,
        /// <summary>
        /// The size is 117x117.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S117x117")]
        S117x117,
        /// <summary>
        /// The size is 121x121.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S121x121")]
        S121x121,
        /// <summary>
        /// The size is 125x125.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S125x125")]
        S125x125,
        /// <summary>
        /// The size is 129x129.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S129x129")]
        S129x129,
        /// <summary>
        /// The size is 133x133.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S133x133")]
        S133x133,
        /// <summary>
        /// The size is 137x137.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S137x137")]
        S137x137,
        /// <summary>
        /// The size is 141x141.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S141x141")]
        S141x141,
        /// <summary>
        /// The size is 145x145.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S145x145")]
        S145x145,
        /// <summary>
        /// The size is 149x149.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S149x149")]
        S149x149,
        /// <summary>
        /// The size is 153x153.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S153x153")]
        S153x153,
        /// <summary>
        /// The size is 157x157.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S157x157")]
        S157x157,
        /// <summary>
        /// The size is 161x161.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S161x161")]
        S161x161,
        /// <summary>
        /// The size is 165x165.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S165x165")]
        S165x165,
        /// <summary>
        /// The size is 169x169.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S169x169")]
        S169x169,
        /// <summary>
        /// The size is 173x173.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S173x173")]
        S173x173,
        /// <summary>
        /// The size is 177x177.
        /// </summary>
        [SmapiCppIncluded]
        [ScriptField("QRCodeSize.S177x177")]
        S177x177
    }
}
