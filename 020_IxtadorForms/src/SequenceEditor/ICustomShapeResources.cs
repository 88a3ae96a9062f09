using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.SequenceEditor
{
    /// <summary>
    /// The CustomShapeResource class, implements the interface ICustomShapeResources, which is used for getting the 
    /// locally specific shape name specific to the shape type.
    /// </summary>
    public interface ICustomShapeResources
    {
        /// <summary>
        /// Function is used for getting the shape name specific to the shape type.
        /// This technique will be employed by those clients who handles custom shapes.
        /// E.g 
        /// case IxtadorShapeType.CustomShape:
        ///     return CustomShapeResources.CustomShapeName
        /// </summary>
        /// <param name="shapeType">Shape type</param>
        /// <returns>Shape name</returns>
        string GetShapeName(IxtadorShapeType shapeType);
    }
}
