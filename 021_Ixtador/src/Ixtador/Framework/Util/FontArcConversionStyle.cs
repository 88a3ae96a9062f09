/*
 * Three choices for handling arcs in font outlines; None is zero, the enum's default.
 */
namespace Ixtador.Framework.Util
{
    public enum FontArcConversionStyle
    {
        None,
        ArcsAsArcs,
        ArcsAsLines
    }
}
