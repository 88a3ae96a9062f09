using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Shape operations that a client can take over for its custom shapes.
    /// </summary>
    public interface ICustomShapeOperations
    {
        /// <summary>
        /// Reverses a custom shape, or reports that the default reverse is to be used.
        /// </summary>
        ReverseCustomShapeDetails ReverseCustomShape(IxtadorShape shape);

        /// <summary>
        /// Returns the reversed shape.
        /// </summary>
        IxtadorShape ReverseShape(IxtadorShape shape);
    }
}
