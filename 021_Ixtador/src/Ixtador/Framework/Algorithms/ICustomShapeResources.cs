using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Shape names that a client can provide for its custom shapes.
    /// </summary>
    public interface ICustomShapeResources
    {
        /// <summary>
        /// Gets the custom name of a shape, or an empty string for the default name.
        /// </summary>
        string GetCustomShapeName(IxtadorShape shape);

        /// <summary>
        /// Gets the name of a shape.
        /// </summary>
        string GetShapeName(IxtadorShape shape);
    }
}
