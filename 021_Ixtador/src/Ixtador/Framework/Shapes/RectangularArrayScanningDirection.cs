/*
 * Whether a rectangular array is scanned by rows or by columns, and from which side.
 */
namespace Ixtador.Framework.Shapes
{
	public enum RectangularArrayScanningDirection
	{
		RowWiseBottomToTop,
		RowWiseTopToBottom,
		ColumnWiseLeftToRight,
		ColumnWiseRightToLeft
	}
}
