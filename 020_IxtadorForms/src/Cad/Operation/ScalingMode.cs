/*
 * Lists scaling modes by height, width, rectangle, entered value, or all of them.
 */
namespace Ixtador.Forms.Cad.Operation
{
    public enum ScalingMode
    {
        Height,
        Width,
        Rectangle,
        Value,
        All
    }
}
