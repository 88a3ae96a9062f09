/*
 * Extension methods that edit and query a rectangular tiling grid held as two lists of boundary
 * values, XPositions for column edges and YPositions for row edges, so n+1 values on an axis give
 * n cells on that axis. Edits that change the cell count (insert and delete) rebuild the scanning
 * order through UpdateScanningOrder, while moves, resizes and respacing only shift values and
 * leave that order alone. Moves and resizes first ask CanMoveRow or CanMoveColumn, which treat the
 * lists as ascending and keep a boundary at least a margin (0.1 by default) away from its
 * neighbours, so a move never lets a boundary reach or pass one. Centre and name lists are built
 * column by column with rows inner, and the scan-order variants reorder them through the grid's
 * scanning order. Every method declares its locals before the try so the catch can pass them, with
 * the exception and arguments, to a QPK method and then rethrow with throw;, which keeps the
 * original stack trace.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace A
{
	internal static class RectangularCellTilingGridHelper
	{
		/// <summary>
		/// Accepts a position for boundary rowIndex only if it lies strictly inside the gap to its
		/// neighbours shrunk by margin on each side; the first and last boundaries have one
		/// neighbour, so only that side is checked. Example with YPositions [0, 10, 20] and margin
		/// 0.1: boundary 1 at 15 passes (14.9 &gt; 0 and 15.1 &lt; 20), at 19.95 fails. With a
		/// single boundary, index 0 reads YPositions[1] and throws.
		/// </summary>
		public static bool CanMoveRow(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex, float position, float margin)
		{
			bool result = false;
			try
			{
				if (rowIndex == 0)
				{
					if (position + margin < grid.YPositions[rowIndex + 1])
					{
						result = true;
					}
				}
				else if (rowIndex == grid.YPositions.Count - 1)
				{
					if (position - margin > grid.YPositions[rowIndex - 1])
					{
						result = true;
					}
				}
				else if (position - margin > grid.YPositions[rowIndex - 1] && position + margin < grid.YPositions[rowIndex + 1])
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, rowIndex, position, margin, result);
				throw;
			}
		}

		/// <summary>
		/// True only when the point is strictly inside the outer boundaries shrunk by margin; inner
		/// boundaries are not consulted. Example with XPositions [0, 10, 30] and margin 0.1: x =
		/// 0.05 is outside, x = 0.2 is inside, and y is tested the same way.
		/// </summary>
		public static bool ContainsPoint(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, float x, float y, float margin)
		{
			bool result = false;
			try
			{
				if (x - margin > grid.XPositions[0] && x + margin < grid.XPositions[grid.XPositions.Count - 1] && y - margin > grid.YPositions[0] && y + margin < grid.YPositions[grid.YPositions.Count - 1])
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, x, y, margin, result);
				throw;
			}
		}

		/// <summary>
		/// Same rule as CanMoveRow, applied to XPositions.
		/// </summary>
		public static bool CanMoveColumn(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex, float position, float margin)
		{
			bool result = false;
			try
			{
				if (columnIndex == 0)
				{
					if (position + margin < grid.XPositions[columnIndex + 1])
					{
						result = true;
					}
				}
				else if (columnIndex == grid.XPositions.Count - 1)
				{
					if (position - margin > grid.XPositions[columnIndex - 1])
					{
						result = true;
					}
				}
				else if (position - margin > grid.XPositions[columnIndex - 1] && position + margin < grid.XPositions[columnIndex + 1])
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, columnIndex, position, margin, result);
				throw;
			}
		}

		/// <summary>
		/// Cell counts per axis are boundary counts minus one, passed columns first here; for
		/// example 4 X values and 3 Y values give 3 columns and 2 rows. The grid's CellScanInfo is
		/// reached through the TilingGridBase cast.
		/// </summary>
		private static int[][] GetCellIndexes(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			int rowCount = default(int);
			try
			{
				int columnCount = grid.XPositions.Count - 1;
				rowCount = grid.YPositions.Count - 1;
				return CellScanInfo.GetCellIndexes(columnCount, rowCount, ((TilingGridBase)grid).CellScanInfo);
			}
			catch (Exception ex)
			{
				QPK.D(ex, grid, rowCount);
				throw;
			}
		}

		public static void InsertColumn(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex)
		{
			float width = default(float);
			try
			{
				// The last boundary has no cell to its right, so the index is stepped back one to
				// split the last column instead.
				if (columnIndex == grid.XPositions.Count - 1)
				{
					columnIndex--;
				}
				width = grid.XPositions[columnIndex + 1] - grid.XPositions[columnIndex];
				// Inserts the midpoint of the column between boundaries columnIndex and
				// columnIndex + 1. Example: XPositions [0, 10, 30] with index 1 or 2 gives width
				// 20 and inserts 20, yielding [0, 10, 20, 30].
				grid.XPositions.Insert(columnIndex + 1, grid.XPositions[columnIndex] + width * 0.5f);
				// The column count grew by one, so the scanning order is rebuilt after the insert
				// to cover the new cells.
				grid.UpdateScanningOrder();
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, columnIndex, width);
				throw;
			}
		}

		public static void InsertRow(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex)
		{
			float height = default(float);
			try
			{
				// Same step-back and midpoint split as InsertColumn, on the row boundaries.
				if (rowIndex == grid.YPositions.Count - 1)
				{
					rowIndex--;
				}
				height = grid.YPositions[rowIndex + 1] - grid.YPositions[rowIndex];
				grid.YPositions.Insert(rowIndex + 1, grid.YPositions[rowIndex] + height * 0.5f);
				grid.UpdateScanningOrder();
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, rowIndex, height);
				throw;
			}
		}

		public static void DeleteColumn(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex)
		{
			try
			{
				// Two boundaries, one column, are always kept: with only two the call does
				// nothing. Removing an inner boundary merges the columns on either side; removing
				// the first or last drops that outer column.
				if (grid.XPositions.Count > 2)
				{
					grid.XPositions.RemoveAt(columnIndex);
					grid.UpdateScanningOrder();
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, grid, columnIndex);
				throw;
			}
		}

		public static void DeleteRow(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex)
		{
			try
			{
				// Same rule as DeleteColumn: one row is kept, and removing a boundary merges or
				// drops rows.
				if (grid.YPositions.Count > 2)
				{
					grid.YPositions.RemoveAt(rowIndex);
					grid.UpdateScanningOrder();
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, grid, rowIndex);
				throw;
			}
		}

		public static void MoveRow(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex, float offset)
		{
			Collection<float> positions = default(Collection<float>);
			int positionIndex = default(int);
			try
			{
				// The candidate is the current value plus offset, checked with the 0.1 margin; a
				// move that would come within 0.1 of a neighbour is dropped, not clamped. Example:
				// YPositions [0, 10, 20], row 1, offset 9.95 gives 19.95, which fails, so nothing
				// moves.
				if (grid.CanMoveRow(rowIndex, grid.YPositions[rowIndex] + offset))
				{
					positions = grid.YPositions;
					positionIndex = rowIndex;
					positions[positionIndex] += offset;
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, rowIndex, offset, positions, positionIndex);
				throw;
			}
		}

		public static void MoveColumn(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex, float offset)
		{
			Collection<float> positions = default(Collection<float>);
			int positionIndex = default(int);
			try
			{
				// Same check and in-place offset as MoveRow, on the column boundaries.
				if (grid.CanMoveColumn(columnIndex, grid.XPositions[columnIndex] + offset))
				{
					positions = grid.XPositions;
					positionIndex = columnIndex;
					positions[positionIndex] += offset;
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, columnIndex, offset, positions, positionIndex);
				throw;
			}
		}

		public static void SetRowHeight(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex, float height)
		{
			float position = default(float);
			try
			{
				position = grid.YPositions[rowIndex];
				// Index 0 moves boundary 0 to sit height below boundary 1; any other index moves
				// its boundary to sit height above the previous one, so index k sizes the cell
				// ending at boundary k. Example: YPositions [0, 10, 20], index 2, height 5 gives
				// [0, 10, 15]; index 0, height 4 gives [6, 10, 20].
				if (rowIndex == 0)
				{
					position = grid.YPositions[1] - height;
				}
				else
				{
					position = grid.YPositions[rowIndex - 1] + height;
				}
				// A height that brings the boundary within 0.1 of a neighbour, which includes zero
				// or negative heights, leaves the grid unchanged without any signal.
				if (grid.CanMoveRow(rowIndex, position))
				{
					grid.YPositions[rowIndex] = position;
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, grid, rowIndex, height, position);
				throw;
			}
		}

		public static void SetColumnWidth(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex, float width)
		{
			float position = default(float);
			try
			{
				position = grid.XPositions[columnIndex];
				// Mirrors SetRowHeight on XPositions.
				if (columnIndex == 0)
				{
					position = grid.XPositions[1] - width;
				}
				else
				{
					position = grid.XPositions[columnIndex - 1] + width;
				}
				if (grid.CanMoveColumn(columnIndex, position))
				{
					grid.XPositions[columnIndex] = position;
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, grid, columnIndex, width, position);
				throw;
			}
		}

		public static void UpdateScanningOrder(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			try
			{
				// Derives cell indexes from the current column and row counts and passes them to
				// SetTileScanningOrder, so it must run after the boundary list has its new length.
				grid.SetTileScanningOrder(grid.GetCellIndexes());
			}
			catch (Exception ex)
			{
				QPK.A(ex, grid);
				throw;
			}
		}

		public static bool CanMoveRow(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex, float position)
		{
			try
			{
				// The fixed 0.1 margin used by the move, resize and set-position methods.
				return grid.CanMoveRow(rowIndex, position, 0.1f);
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, rowIndex, position);
				throw;
			}
		}

		public static bool CanMoveColumn(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex, float position)
		{
			try
			{
				return grid.CanMoveColumn(columnIndex, position, 0.1f);
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, columnIndex, position);
				throw;
			}
		}

		public static bool SetColumnPosition(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int columnIndex, float position)
		{
			try
			{
				// Unlike MoveColumn, takes an absolute position and reports whether it was
				// accepted; on false the list is untouched.
				if (grid.CanMoveColumn(columnIndex, position))
				{
					grid.XPositions[columnIndex] = position;
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, columnIndex, position);
				throw;
			}
		}

		public static bool SetRowPosition(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, int rowIndex, float position)
		{
			try
			{
				if (grid.CanMoveRow(rowIndex, position))
				{
					grid.YPositions[rowIndex] = position;
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.B(ex, grid, rowIndex, position);
				throw;
			}
		}

		public static void SpaceRowsEvenly(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, float spacing)
		{
			float first = default(float);
			float count = default(float);
			int i = default(int);
			try
			{
				first = grid.YPositions[0];
				count = grid.YPositions.Count;
				// Spacing 0 keeps both outer boundaries and divides the span equally; any other
				// spacing keeps only the first boundary, and the last moves to first + spacing ×
				// (count − 1). Example: [0, 4, 20] with 0 gives spacing 10 and [0, 10, 20]; with 5
				// it gives [0, 5, 10].
				if (spacing == 0f)
				{
					spacing = (grid.YPositions[grid.YPositions.Count - 1] - first) / (count - 1f);
				}
				// first and count were read before Clear because the old values are gone
				// afterwards; the rebuilt list has the same length, so the cell count is
				// unchanged.
				grid.YPositions.Clear();
				for (i = 0; i < count; i++)
				{
					grid.YPositions.Add(first + spacing * (float)i);
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, spacing, first, count, i);
				throw;
			}
		}

		public static void SpaceColumnsEvenly(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, float spacing)
		{
			float first = default(float);
			float count = default(float);
			int i = default(int);
			try
			{
				first = grid.XPositions[0];
				count = grid.XPositions.Count;
				if (spacing == 0f)
				{
					// Same rebuild as SpaceRowsEvenly, on the column boundaries.
					spacing = (grid.XPositions[grid.XPositions.Count - 1] - first) / (count - 1f);
				}
				grid.XPositions.Clear();
				for (i = 0; i < count; i++)
				{
					grid.XPositions.Add(first + spacing * (float)i);
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, spacing, first, count, i);
				throw;
			}
		}

		public static IxtadorPoint GetTopRight(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			try
			{
				// There is no empty-list guard here, unlike GetBottomLeft; an empty list makes the
				// indexer throw ArgumentOutOfRangeException, which is rethrown.
				return new IxtadorPoint(grid.XPositions[grid.XPositions.Count - 1], grid.YPositions[grid.YPositions.Count - 1]);
			}
			catch (Exception ex)
			{
				QPK.A(ex, grid);
				throw;
			}
		}

		/// <summary>
		/// Lists the cells' centre X values, one per cell, column by column (rows inner), the order
		/// the scanning order list is read in.
		/// </summary>
		public static List<float> GetColumnCenters(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			List<float> centers = default(List<float>);
			int column = default(int);
			int row = default(int);
			float center = default(float);
			try
			{
				centers = new List<float>();
				for (column = 0; column < grid.XPositions.Count - 1; column++)
				{
					for (row = 0; row < grid.YPositions.Count - 1; row++)
					{
						// Each column's centre is written once per row, giving (X count − 1) × (Y
						// count − 1) entries. Example: XPositions [0, 10, 30] and YPositions [0,
						// 5, 15] give [5, 5, 20, 20].
						center = (grid.XPositions[column] + grid.XPositions[column + 1]) * 0.5f;
						centers.Add(center);
					}
				}
				return centers;
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, centers, column, row, center);
				throw;
			}
		}

		/// <summary>
		/// Lists the cells' centre Y values in the same order as the X list, so the two lists pair
		/// up by index.
		/// </summary>
		public static List<float> GetRowCenters(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			List<float> centers = default(List<float>);
			int column = default(int);
			int row = default(int);
			float center = default(float);
			try
			{
				centers = new List<float>();
				for (column = 0; column < grid.XPositions.Count - 1; column++)
				{
					for (row = 0; row < grid.YPositions.Count - 1; row++)
					{
						// With the same grid this gives [2.5, 10, 2.5, 10], pairing index by index
						// with the X list.
						center = (grid.YPositions[row] + grid.YPositions[row + 1]) * 0.5f;
						centers.Add(center);
					}
				}
				return centers;
			}
			catch (Exception ex)
			{
				QPK.C(ex, grid, centers, column, row, center);
				throw;
			}
		}

		public static List<float> GetColumnCentersInScanOrder(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			List<int> scanningOrder = default(List<int>);
			List<float> centers = default(List<float>);
			List<float> orderedCenters = default(List<float>);
			int i = default(int);
			int target = default(int);
			try
			{
				scanningOrder = grid.GetScanningOrder();
				centers = grid.GetColumnCenters();
				// Scatters rather than gathers: cell i in column-major order lands at slot
				// scanningOrder[i], and the copy only sizes the result, so a slot no entry targets
				// keeps its unordered value. Example: order [2, 0, 1] with centres [a, b, c] gives
				// [b, c, a]. The order needs an in-range entry for every cell or the loop throws.
				orderedCenters = new List<float>(centers);
				for (i = 0; i < centers.Count; i++)
				{
					target = scanningOrder[i];
					orderedCenters[target] = centers[i];
				}
				return orderedCenters;
			}
			catch (Exception ex)
			{
				QPK.F(ex, grid, scanningOrder, centers, orderedCenters, i, target);
				throw;
			}
		}

		public static List<float> GetRowCentersInScanOrder(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			List<int> scanningOrder = default(List<int>);
			List<float> centers = default(List<float>);
			List<float> orderedCenters = default(List<float>);
			int i = default(int);
			int target = default(int);
			try
			{
				scanningOrder = grid.GetScanningOrder();
				centers = grid.GetRowCenters();
				// Same scatter as GetColumnCentersInScanOrder, so both lists stay paired by scan
				// position.
				orderedCenters = new List<float>(centers);
				for (i = 0; i < centers.Count; i++)
				{
					target = scanningOrder[i];
					orderedCenters[target] = centers[i];
				}
				return orderedCenters;
			}
			catch (Exception ex)
			{
				QPK.F(ex, grid, scanningOrder, centers, orderedCenters, i, target);
				throw;
			}
		}

		public static List<int> GetScanningOrder(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			try
			{
				// Row count is passed before column count here, the reverse of GetCellIndexes.
				// Wrapping the result in a new List gives the caller its own copy to change.
				return new List<int>(CellScanInfo.GetScanningOrderAsList(grid.GetTileScanningOrder(), grid.YPositions.Count - 1, grid.XPositions.Count - 1));
			}
			catch (Exception ex)
			{
				QPK.A(ex, grid);
				throw;
			}
		}

		public static void SetDefiningPoints(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid, IxtadorPoint origin, int columnCount, int rowCount, float columnWidth, float rowHeight)
		{
			int row = default(int);
			int column = default(int);
			try
			{
				grid.XPositions.Clear();
				grid.YPositions.Clear();
				// Counts are cells, so each axis gets count + 1 boundaries from the origin.
				// Example: origin (2, 3) with two columns of width 5 gives XPositions [2, 7, 12].
				// The scanning order is not rebuilt here.
				for (row = 0; row <= rowCount; row++)
				{
					grid.YPositions.Add(origin.Y + rowHeight * (float)row);
				}
				for (column = 0; column <= columnCount; column++)
				{
					grid.XPositions.Add(origin.X + columnWidth * (float)column);
				}
			}
			catch (Exception ex)
			{
				QPK.G(ex, grid, origin, columnCount, rowCount, columnWidth, rowHeight, row, column);
				throw;
			}
		}

		public static IxtadorPoint GetBottomLeft(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			try
			{
				// With either list empty there is no corner, so a default-constructed point is
				// returned instead of throwing.
				if (grid.XPositions.Count > 0 && grid.YPositions.Count > 0)
				{
					return new IxtadorPoint(grid.XPositions[0], grid.YPositions[0]);
				}
				return new IxtadorPoint();
			}
			catch (Exception ex)
			{
				QPK.A(ex, grid);
				throw;
			}
		}

		public static MosaicCellTilingGrid ConvertToMosaic(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			MosaicCellTilingGrid mosaicGrid = default(MosaicCellTilingGrid);
			float[] rowPositions = default(float[]);
			float[] columnPositions = default(float[]);
			int row = default(int);
			int column = default(int);
			try
			{
				mosaicGrid = new MosaicCellTilingGrid();
				// The boundaries are copied into arrays for GridInitialize, which takes columns
				// first, then rows; InitialRowCount is the row cell count, one less than the row
				// boundaries.
				rowPositions = new float[grid.YPositions.Count];
				columnPositions = new float[grid.XPositions.Count];
				for (row = 0; row < grid.YPositions.Count; row++)
				{
					rowPositions[row] = grid.YPositions[row];
				}
				for (column = 0; column < grid.XPositions.Count; column++)
				{
					columnPositions[column] = grid.XPositions[column];
				}
				mosaicGrid.InitialRowCount = grid.YPositions.Count - 1;
				mosaicGrid.HalfEdgeStructure.GridInitialize(columnPositions, rowPositions);
				// The new grid gets a reset scanning order; this grid's order is not passed to it.
				mosaicGrid.ResetTileScanningOrder();
				return mosaicGrid;
			}
			catch (Exception ex)
			{
				QPK.F(ex, grid, mosaicGrid, rowPositions, columnPositions, row, column);
				throw;
			}
		}

		public static LinearCellTilingGrid ConvertToLinear(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			try
			{
				return new LinearCellTilingGrid(grid);
			}
			catch (Exception ex)
			{
				QPK.A(ex, grid);
				throw;
			}
		}

		/// <summary>
		/// Collects the cells' friendly names from the name table ([row][column]), column by column
		/// like the centre lists. Returns an empty list when there are no name rows; every row is
		/// assumed to be as long as the first.
		/// </summary>
		public static IList<string> GetCellFriendlyNames(this ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid grid)
		{
			IList<string> names = default(IList<string>);
			int nameRowCount = default(int);
			int nameColumnCount = default(int);
			int column = default(int);
			int row = default(int);
			try
			{
				names = new List<string>();
				if (grid.RowFriendlyNames.Count > 0)
				{
					nameRowCount = grid.RowFriendlyNames.Count;
					nameColumnCount = grid.RowFriendlyNames[0].Count;
					for (column = 0; column < nameColumnCount; column++)
					{
						for (row = 0; row < nameRowCount; row++)
						{
							// Names are read [row][column] but emitted column by column: [[a, b],
							// [c, d]] gives [a, c, b, d], matching the centre lists' order.
							names.Add(grid.RowFriendlyNames[row][column]);
						}
					}
				}
				return names;
			}
			catch (Exception ex)
			{
				QPK.F(ex, grid, names, nameRowCount, nameColumnCount, column, row);
				throw;
			}
		}
	}
}
