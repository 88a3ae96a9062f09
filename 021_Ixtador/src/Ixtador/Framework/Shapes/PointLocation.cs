/*
 * Where a point lies relative to a shape, or Nondeterministic when that cannot be decided.
 */
namespace Ixtador.Framework.Shapes
{
	public enum PointLocation
	{
		Inside,
		Outside,
		OnTheShape,
		Nondeterministic
	}
}
