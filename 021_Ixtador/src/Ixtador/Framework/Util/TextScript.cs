/*
 * Script position for text; NoScript is zero, so an unset value means no script.
 */
namespace Ixtador.Framework.Util
{
    public enum TextScript
    {
        NoScript,
        Subscript,
        Superscript
    }
}
