/*
 * Declares an internal enum of five values, numbered 0 to 4 in order.
 */
namespace ScanMaster.Scan3D.Misc
{
    enum Canvas3DStyle
    {
        ShowGrid,
        Pyramid,
        Blank,
        ShowRuler,
        HideRuler,
    }
}
