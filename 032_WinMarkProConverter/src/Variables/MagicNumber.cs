/*
 * Tag values that identify the kind of each command or block. ICommand.CommandType returns one of
 * them. The uint base type allows values above int.MaxValue, such as TextMagicNumber. Each value
 * is a fixed constant, so changing one changes which stored blocks it matches.
 */
namespace WinMarkProConverter.Variables
{
    public enum MagicNumber : uint {
        GroupMagicNumber = 523044604,
        TextMagicNumber = 3071578132,
        PolyMagicNumber = 2691678606,
        BitMapMagicNumber = 1078155573,
        VectorImportMagicNumber = 1762899887,
        ArcMagicNumber = 1704591861,
        BarcodeMagicNumber = 639151326,
        Barcode2DMagicNumber = 823700702,
        SpotMagicNumber = 840202940,
        SurfacePlaneMagicNumber = 2691678592,
        MARKDRAWINGMAGICNUM1 = 2499157962,
        SURFACELISTMAGICNUM1 = 542347556,
        SURFACEENDMAGICNUM1 = 2443644701,
        ENTITYLISTMAGICNUM1 = 542347555,
        FUNCLISTMAGICNUM = 109126746,
        RandomMagicNumber = 3456307993
    }
}
