/*
 * Base type for hatch outputs; each subclass reports its kind through ShapeType.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
	public abstract class HatchResultShape
	{
		public abstract IxtadorShapeType ShapeType
		{
			get;
		}
	}
}
