/*
 * The order in which cells of a rectangular array are visited, either straight or serpentine.
 */
namespace Ixtador.Framework.Shapes
{
	public enum RectangularArrayCellScanningDirection
	{
		Forward,
		Backward,
		SerpentineForward,
		SerpentineBackward
	}
}
