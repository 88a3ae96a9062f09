/*
 * Lists the linear barcode types as a COM-visible enum. The members from Codabar to
 * Code93FullAscii take implicit values 0 to 22, so reordering them changes their numbers.
 */
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies all possible barcode types. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum BarcodeType
    {
        [SmapiCppIncluded]
        Codabar,
        [SmapiCppIncluded]
        Code39,
        [SmapiCppIncluded]
        Code93,
        [SmapiCppIncluded]
        Ean13,
        [SmapiCppIncluded]
        Msi,
        [SmapiCppIncluded]
        Code128,
        [SmapiCppIncluded]
        Code128A,
        [SmapiCppIncluded]
        Code128B,
        [SmapiCppIncluded]
        Code128C,
        [SmapiCppIncluded]
        Upca,
        [SmapiCppIncluded]
        Upce,
        [SmapiCppIncluded]
        Code11,
        [SmapiCppIncluded]
        Ean8,
        [SmapiCppIncluded]
        UpcaP2,
        [SmapiCppIncluded]
        UpcaP5,
        [SmapiCppIncluded]
        Ean13P2,
        [SmapiCppIncluded]
        Ean13P5,
        [SmapiCppIncluded]
        Ean8P2,
        [SmapiCppIncluded]
        Ean8P5,
        [SmapiCppIncluded]
        UpceP2,
        [SmapiCppIncluded]
        UpceP5,
        [SmapiCppIncluded]
        Code2Of5Interleaved,
        [SmapiCppIncluded]
        Code93FullAscii,
        /// <summary>
        /// The two SEMI members are pinned at 28 and 29, so no member has a value from 23 to 27.
        /// Adding a member above this line shifts only the implicit values before it.
        /// </summary>
        SEMI_T195 = 28,
        SEMI_T7_0516 = 29,
        /// <summary>
        /// Unknown takes 30, one past SEMI_T7_0516.
        /// </summary>
        Unknown
    }
}
