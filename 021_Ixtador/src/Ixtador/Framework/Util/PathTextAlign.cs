/*
 * Five alignment choices for text along a path; Baseline is zero, the enum's default.
 */
namespace Ixtador.Framework.Util
{
    public enum PathTextAlign
    {
        Baseline,
        Ascender,
        Descender,
        Center,
        Left
    }
}
