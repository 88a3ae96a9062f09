/*
 * Whether a stroke is drawn solid or dashed.
 */
namespace Ixtador.Framework.Shapes
{
	public enum StrokePatternType
	{
		Solid,
		Dash
	}
}
