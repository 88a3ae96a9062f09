/*
 * Names the four edges along which a ruler can be placed.
 */
namespace Ixtador.Forms.Cad.Rulers
{
    public enum RulerEdge
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
