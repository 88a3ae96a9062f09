/*
 * Produces a display name for a shape. A derived class's custom name comes first, and when that is
 * null or empty, a fixed resource constant is chosen by shape type instead. For polylines and
 * elliptical arcs, the constant also depends on the type of the shape's manipulator. GetShapeName
 * is the public entry point, and the static GetIxtadorShapeName is its fallback.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Algorithms
{
	/// <summary>
	/// Defines the abstract class for ShapeResources, that provides the shape related resources of a shape.
	/// </summary>
	public abstract class ShapeResources :ICustomShapeResources 
	{
		#region ICustomShapeResources Members
		/// <summary>
		/// Get the custom name of a shape. Derived classes return an empty string to use the default name.
		/// </summary>
		/// <param name="shape">The shape for which the property is to be retrieved.</param>
		/// <returns>Custom shape name.</returns>
		public abstract string GetCustomShapeName(IxtadorShape shape);

		/// <summary>
		/// Get the Ixtador specific shape name for a shape. Name should use English language and should not contain any special characters.
		/// </summary>
		/// <param name="shape">The shape for which the property is to be retrieved.</param>
		/// <returns>Shape name.</returns>
		public string GetShapeName(IxtadorShape shape)
		{
			string name = string.Empty;
			// The derived class decides first, and any non-empty string it returns is used
			// unchanged, with no check against the naming rule stated above.
			name = GetCustomShapeName(shape);
			// A null return is treated like an empty one, so a derived class returning null also
			// falls back to the default name.
			if(string.IsNullOrEmpty(name))
			{
				// For example, a Line whose custom name is empty gets SHAPE_NAME_LINE here.
				name = GetIxtadorShapeName(shape);
			}
			return name;
		}

		/// <summary>
		/// Reads only the shape, so no instance state is involved; the shape must not be null,
		/// because ShapeType is read directly. Any shape type without a case below leaves the name
		/// empty.
		/// </summary>
		private static string GetIxtadorShapeName(IxtadorShape shape)
		{
			string name = string.Empty;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_DOT;
                    break;
                case IxtadorShapeType.Polyline:
                    // The cast relies on ShapeType matching the runtime class. A polyline whose
                    // manipulator is neither Rectangle nor SymmetricPolygon ends up with an empty
                    // name.
                    IxtadorPolyline polyline = (IxtadorPolyline)shape;
                    // The manipulator is dereferenced without a check, so a polyline that never
                    // got one, for instance through SetBaseManipulator, throws
                    // NullReferenceException here.
                    if (polyline.Manipulator.ManipulatorType == IxtadorManipulatorType.Rectangle)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_RECTANGLE;
                    }
                    else if (polyline.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_NSIDED_POLYGON;
                    }
                    else if(polyline.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_NPOINTED_STAR;
                    }
                  break;
                case IxtadorShapeType.EllipticalArc:
                    // Arcs are named from one of four manipulator kinds; an arc with any other
                    // manipulator keeps the empty name, and a missing manipulator throws as it
                    // does for polylines.
                    IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
                    if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_CIRCLE;
                    }
                    else if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_ELLIPSE;
                    }
                    else if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_CIRCULAR_ARC;
                    }
                    else if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc)
                    {
                        name = IxtadorShapeResourceConstants.SHAPE_NAME_ELLIPTICAL_ARC;
                    }
                    break;
                case IxtadorShapeType.Line:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_LINE;
                    break;
                case IxtadorShapeType.Image:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_IMAGE;
                    break;
                case IxtadorShapeType.Path:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_PATH;
                    break;
                case IxtadorShapeType.BezierPath:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_BEZIERPATH;
                    break;
                case IxtadorShapeType.Group:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_GROUP;
                    break;
                case IxtadorShapeType.Text:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_TEXT;
                    break;
                case IxtadorShapeType.Logo:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_LOGO;
                    break;
                case IxtadorShapeType.Hatch:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_HATCH;
                    break;
                case IxtadorShapeType.RectangularArray:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_RECTANGULAR_ARRAY;
                    break;
                case IxtadorShapeType.PolarArray:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_POLAR_ARRAY;
                    break;
                case IxtadorShapeType.SimpleText:
                    name = IxtadorShapeResourceConstants.SHAPE_NAME_SIMPLETEXT;
                    break;
                // Unlisted types fall through with an empty name, which GetShapeName then returns
                // as is, so callers must allow for an empty result.
                default:
                    break;
            }
            return name;
        }
		#endregion
	}
}
