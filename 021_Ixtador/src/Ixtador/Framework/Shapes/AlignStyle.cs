/*
 * Choices for aligning shapes by one edge or by their centers.
 */
namespace Ixtador.Framework.Shapes
{
	public enum AlignStyle
	{
		LeftEdge,
		RightEdge,
		TopEdge,
		BottomEdge,
		CentersHorizontal,
		CentersVertical,
		CentersHorizontalAndVertical
	}
}
