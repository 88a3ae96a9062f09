/*
 * Supplies no custom names, so ShapeResources.GetShapeName always falls back to its built-in
 * localized name for every shape type.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.SequenceEditor
{
    public class EmptyShapeResource : ShapeResources
    {
        public EmptyShapeResource()
            : base()
        {
        }

        public override string GetCustomShapeName(IxtadorShapeType shapeType)
        {
            return string.Empty;
        }
    }
}
