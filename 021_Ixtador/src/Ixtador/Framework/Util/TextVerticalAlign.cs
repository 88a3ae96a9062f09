/*
 * Four vertical alignments for text; Top is zero, the enum's default.
 */
namespace Ixtador.Framework.Util
{
    public enum TextVerticalAlign
    {
        Top,
        Center,
        Bottom,
        Baseline
    }
}
