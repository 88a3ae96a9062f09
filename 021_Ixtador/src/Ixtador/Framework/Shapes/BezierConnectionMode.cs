/*
 * How a Bezier node joins its segments: cusp, smooth or symmetrical.
 */
namespace Ixtador.Framework.Shapes
{
	public enum BezierConnectionMode
	{
		Cusp,
		Smooth,
		Symmetrical
	}
}
