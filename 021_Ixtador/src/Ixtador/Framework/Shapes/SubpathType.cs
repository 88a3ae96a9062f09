/*
 * Segment kinds a subpath can be: polyline, elliptical arc or Bezier.
 */
namespace Ixtador.Framework.Shapes
{
	public enum SubpathType
	{
		Polyline,
		EllipticalArc,
		BezierPath
	}
}
