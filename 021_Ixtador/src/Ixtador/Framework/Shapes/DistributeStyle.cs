/*
 * Choices for spreading shapes along one axis by an edge, by centers, or overall.
 */
namespace Ixtador.Framework.Shapes
{
	public enum DistributeStyle
	{
		RightEdgesHorizontally,
		LeftEdgesHorizontally,
		CenterHorizontally,
		Horizontally,
		TopEdgesVertically,
		BottomEdgesVertically,
		CenterVertically,
		Vertically
	}
}
