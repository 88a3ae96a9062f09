/*
 * Three text layout directions; Horizontal is zero, the enum's default.
 */
namespace Ixtador.Framework.Util
{
    public enum TextDirection
    {
        Horizontal,
        Vertical,
        Path
    }
}
