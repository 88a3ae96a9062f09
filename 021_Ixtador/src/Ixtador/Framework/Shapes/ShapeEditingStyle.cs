/*
 * Whether a shape is edited through its own geometry or through its bounding box.
 */
namespace Ixtador.Framework.Shapes
{
	public enum ShapeEditingStyle
	{
		SpecificShapeEditing,
		BoundingBoxEditing
	}
}
