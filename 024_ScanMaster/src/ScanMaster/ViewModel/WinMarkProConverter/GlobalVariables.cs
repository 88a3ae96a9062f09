namespace ScanMaster.ViewModel.WinMarkProConverter
{
    /// <summary>
    /// Names the direction of the archive: load or store.
    /// </summary>
    public enum ArchiveOp
    {
        load,
        store
    }
}

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Fixed 32-bit values used as record tags in the imported format; they must not be changed or
    /// they will no longer match the tags in existing files.
    /// </summary>
    public enum MagicNumber : uint
    {
        GroupMagicNumber     = 0x1F2D06FC,
        TextMagicNumber      = 0xB7149014,
        PolyMagicNumber      = 0xA06FC18E,
        BitMapMagicNumber    = 0x40435935,
        VectorImportMagicNumber = 0x6913B7AF,
        ArcMagicNumber       = 0x659A01F5,
        BarcodeMagicNumber   = 0x2618ACDE,
        /// <summary>
        /// The 2D barcode tag differs from BarcodeMagicNumber only in its top byte: 0x31 instead of
        /// 0x26.
        /// </summary>
        Barcode2DMagicNumber = 0x3118ACDE,
        SpotMagicNumber      = 0x32147ABC,
        /// <summary>
        /// This value differs from PolyMagicNumber only in its low byte, 0x80 instead of 0x8E.
        /// </summary>
        SurfacePlaneMagicNumber = 0xA06FC180,
        MARKDRAWINGMAGICNUM1 = 0x94F61FCA,
        SURFACELISTMAGICNUM1 = 0x20539124,
        SURFACEENDMAGICNUM1  = 0x91A70F1D,
        /// <summary>
        /// ENTITYLISTMAGICNUM1 and SURFACELISTMAGICNUM1 are consecutive values, 0x20539123 and
        /// 0x20539124.
        /// </summary>
        ENTITYLISTMAGICNUM1  = 0x20539123,
        FUNCLISTMAGICNUM     = 0x0681245A,
        RandomMagicNumber    = 0xCE031319,
    }
}
