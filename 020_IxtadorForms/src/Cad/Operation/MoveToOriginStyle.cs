/*
 * Chooses whether the center or the base point of a shape is moved to the origin.
 */
namespace Ixtador.Forms.Cad.Operation
{
    public enum MoveToOriginStyle
    {
        CenterMoveToOrigin,
        BaseMoveToOrigin
    }
}
