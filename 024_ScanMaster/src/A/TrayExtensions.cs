/*
 * Extension methods over a tray whose cells sit in CellList in row-major order, so the cell at
 * (row, column) is at index column + row * ColumnCount. CreateMarkingLayout walks every row and
 * column and asks each cell for a marking shape, passing the tray angle, that row's and column's
 * data, and an edge flag from IsEdgeCell. It then adds a rectangular outline from CreateOutline,
 * which sizes the tray with GetTraySize. The other helpers set offsets, angles or marking flags
 * along one row or column, or move or rotate the whole tray. Every method passes any exception,
 * with its arguments and locals, to a QPK method and then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Data.Automation.TrayMarking;

namespace A;

internal static class TrayExtensions
{
	/// <summary>
	/// cellIndex advances with the nested loops, so CellList must hold at least RowCount *
	/// ColumnCount cells in row order. For example, in a 2x3 tray, row 1, column 2 reads index 5.
	/// </summary>
	internal static TrayMarkingLayout CreateMarkingLayout(this TrayMarkingAutomationObject automationObject, IScanProjectContext options)
	{
		TrayMarkingLayout result = null;
		List<SentinelArguments> cellItems = null;
		int cellIndex = 0;
		Tray markingTray = null;
		List<IxtadorShape> outline = null;
		int row = default(int);
		int column = default(int);
		try
		{
			result = new TrayMarkingLayout();
			cellItems = new List<SentinelArguments>();
			cellIndex = 0;
			markingTray = automationObject.MarkingTray;
			for (row = 0; row < markingTray.RowCount; row++)
			{
				for (column = 0; column < markingTray.ColumnCount; column++)
				{
					cellItems.Add(markingTray.CellList[cellIndex].GetMarkingAlgorithmShape(options, automationObject, markingTray.Angle, markingTray.GetRow(row), markingTray.GetColumn(column), markingTray.IsEdgeCell(row, column)));
					cellIndex += 1;
				}
			}
			// The cells are stored before the outline is built, and the layout is returned holding
			// both.
			result.SetCells(cellItems);
			outline = markingTray.CreateOutline();
			result.SetOutline(outline);
			return result;
		}
		catch (Exception ex)
		{
			QPK.E(ex, automationObject, options, result, cellItems, cellIndex, markingTray, outline, row, column);
			throw;
		}
	}

	/// <summary>
	/// Group gaps are counted as ceil(count / perGroup) - 1. With RowCount 5 and RowsPerGroup 2,
	/// that gives 3 groups and 2 gaps, so height = 2*MarginY + 5*cellHeight + 4*RowGap +
	/// 2*GroupRowGap. A per-group value of 0 or less adds no group gaps. Width follows the same
	/// rule using columns.
	/// </summary>
	internal static SizeF GetTraySize(this Tray tray, SizeF cellSize)
	{
		int rowGroupGaps = default(int);
		int columnGroupGaps = default(int);
		float height = default(float);
		try
		{
			rowGroupGaps = 0;
			if (tray.RowsPerGroup > 0)
			{
				rowGroupGaps = (int)Math.Ceiling((double)tray.RowCount / (double)tray.RowsPerGroup) - 1;
			}
			columnGroupGaps = 0;
			if (tray.ColumnsPerGroup > 0)
			{
				columnGroupGaps = (int)Math.Ceiling((double)tray.ColumnCount / (double)tray.ColumnsPerGroup) - 1;
			}
			height = tray.MarginY * 2f + cellSize.Height * (float)tray.RowCount + tray.RowGap * (float)(tray.RowCount - 1) + (float)rowGroupGaps * tray.GroupRowGap;
			return new SizeF(tray.MarginX * 2f + cellSize.Width * (float)tray.ColumnCount + tray.ColumnGap * (float)(tray.ColumnCount - 1) + (float)columnGroupGaps * tray.GroupColumnGap, height);
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, cellSize, rowGroupGaps, columnGroupGaps, height);
			throw;
		}
	}

	/// <summary>
	/// For one row, each cell's offset is overwritten, not added to, with the negated shift from
	/// that cell's column data. An axis whose flag is false keeps its current offset.
	/// </summary>
	internal static void ApplyRowShifts(this Tray tray, int row, bool applyHorizontal, bool applyVertical)
	{
		int column = default(int);
		int index = default(int);
		CellBase cellBase = default(CellBase);
		try
		{
			for (column = 0; column < tray.ColumnCount; column++)
			{
				index = tray.ColumnCount * row + column;
				cellBase = tray.CellList[index];
				if (applyHorizontal)
				{
					cellBase.OffsetX = -tray.ColumnData[column].HorizontalShift;
				}
				if (applyVertical)
				{
					cellBase.OffsetY = -tray.ColumnData[column].VerticalShift;
				}
			}
		}
		catch (Exception ex)
		{
			QPK.D(ex, tray, row, applyHorizontal, applyVertical, column, index, cellBase);
			throw;
		}
	}

	/// <summary>
	/// This mirrors ApplyRowShifts. Down one column, each cell takes the negated shift of its own
	/// row's data.
	/// </summary>
	internal static void ApplyColumnShifts(this Tray tray, int column, bool applyHorizontal, bool applyVertical)
	{
		int row = default(int);
		int index = default(int);
		CellBase cellBase = default(CellBase);
		try
		{
			row = 0;
			while (row < tray.RowCount)
			{
				index = column + row * tray.ColumnCount;
				cellBase = tray.CellList[index];
				if (applyHorizontal)
				{
					cellBase.OffsetX = -tray.RowData[row].HorizontalShift;
				}
				if (applyVertical)
				{
					cellBase.OffsetY = -tray.RowData[row].VerticalShift;
				}
				row += 1;
			}
		}
		catch (Exception ex)
		{
			QPK.D(ex, tray, column, applyHorizontal, applyVertical, row, index, cellBase);
			throw;
		}
	}

	/// <summary>
	/// Every cell in the row gets the same absolute angle. For example, with ColumnCount 4, row 2
	/// covers indices 8 to 11.
	/// </summary>
	internal static void SetRowAngle(this Tray tray, int row, float angle)
	{
		int column = default(int);
		int index = default(int);
		try
		{
			column = 0;
			while (column < tray.ColumnCount)
			{
				index = column + row * tray.ColumnCount;
				tray.CellList[index].Angle = angle;
				column += 1;
			}
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, row, angle, column, index);
			throw;
		}
	}

	/// <summary>
	/// Steps through the column with a stride of ColumnCount. For example, with ColumnCount 4,
	/// column 1 touches indices 1, 5, 9 and so on.
	/// </summary>
	internal static void SetColumnAngle(this Tray tray, int column, float angle)
	{
		int row = default(int);
		int index = default(int);
		try
		{
			row = 0;
			while (row < tray.RowCount)
			{
				index = column + row * tray.ColumnCount;
				tray.CellList[index].Angle = angle;
				row += 1;
			}
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, column, angle, row, index);
			throw;
		}
	}

	/// <summary>
	/// Sets the Marking flag on every cell of the row, using the same row-major indexing as
	/// SetRowAngle.
	/// </summary>
	internal static void SetRowMarking(this Tray tray, int row, bool marking)
	{
		int column = default(int);
		int index = default(int);
		try
		{
			column = 0;
			while (column < tray.ColumnCount)
			{
				index = column + row * tray.ColumnCount;
				tray.CellList[index].Marking = marking;
				column++;
			}
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, row, marking, column, index);
			throw;
		}
	}

	/// <summary>
	/// Sets the Marking flag on every cell of the column, stepping down the rows.
	/// </summary>
	internal static void SetColumnMarking(this Tray tray, int column, bool marking)
	{
		int row = default(int);
		int index = default(int);
		try
		{
			row = 0;
			while (row < tray.RowCount)
			{
				index = column + row * tray.ColumnCount;
				tray.CellList[index].Marking = marking;
				row += 1;
			}
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, column, marking, row, index);
			throw;
		}
	}

	/// <summary>
	/// A 1x1 tray has a product of 1, so its only cell is not an edge cell. In any tray with at
	/// least 2 cells, a cell in the first or last row or column counts as an edge. In a single-row
	/// tray, every cell is therefore an edge cell.
	/// </summary>
	private static bool IsEdgeCell(this Tray tray, int row, int column)
	{
		try
		{
			if (tray.RowCount * tray.ColumnCount >= 2 && (row == 0 || row == tray.RowCount - 1 || column == 0 || column == tray.ColumnCount - 1))
			{
				return true;
			}
			return false;
		}
		catch (Exception ex)
		{
			QPK.B(ex, tray, row, column);
			throw;
		}
	}

	internal static void MoveBy(this Tray tray, float deltaX, float deltaY)
	{
		try
		{
			// The new location is built from the current X and Y plus the deltas.
			tray.Location = new IxtadorPoint(tray.Location.X + deltaX, tray.Location.Y + deltaY);
		}
		catch (Exception ex)
		{
			QPK.B(ex, tray, deltaX, deltaY);
			throw;
		}
	}

	internal static void RotateBy(this Tray tray, float angle, IxtadorPoint center)
	{
		try
		{
			tray.Location.Rotate(angle, center);
			// Angle adds up across calls, and CreateOutline later rotates the outline by this
			// total.
			tray.Angle += angle;
		}
		catch (Exception ex)
		{
			QPK.B(ex, tray, angle, center);
			throw;
		}
	}

	internal static CellBase GetCell(this Tray tray, int row, int column)
	{
		int index = default(int);
		try
		{
			// The only range check is the list indexer. A column at or past ColumnCount wraps onto
			// the next row's cells.
			index = column + row * tray.ColumnCount;
			return tray.CellList[index];
		}
		catch (Exception ex)
		{
			QPK.E(ex, tray, row, column, index);
			throw;
		}
	}

	internal static TrayRow GetRow(this Tray tray, int row)
	{
		try
		{
			// Returns null when row is at or past RowCount. A negative row is still sent to the
			// RowData indexer.
			if (tray.RowCount > row)
			{
				return tray.RowData[row];
			}
			return null;
		}
		catch (Exception ex)
		{
			QPK.D(ex, tray, row);
			throw;
		}
	}

	internal static TrayColumn GetColumn(this Tray tray, int column)
	{
		try
		{
			// Returns null when column is at or past ColumnCount.
			if (tray.ColumnCount > column)
			{
				return tray.ColumnData[column];
			}
			return null;
		}
		catch (Exception ex)
		{
			QPK.D(ex, tray, column);
			throw;
		}
	}

	internal static List<IxtadorShape> CreateOutline(this Tray tray)
	{
		SizeF cellSize = default(SizeF);
		SizeF traySize = default(SizeF);
		IxtadorPolyline ixtadorPolyline = null;
		try
		{
			cellSize = default(SizeF);
			if (tray.CellList.Count > 0)
			{
				cellSize = tray.CellList[0].GetCellSizeAsSizeF();
			}
			else
			{
				// With no cells, a 10x10 cell size is used, so an empty tray still gets an outline
				// from its margins.
				cellSize = new SizeF(10f, 10f);
			}
			List<IxtadorShape> list = new List<IxtadorShape>();
			traySize = tray.GetTraySize(cellSize);
			ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
			// The corners go from Location across the width, then down the height, then back, and
			// the closed polyline forms the unrotated rectangle.
			ixtadorPolyline.Vertices.Add(new IxtadorPoint(tray.Location.X, tray.Location.Y));
			ixtadorPolyline.Vertices.Add(new IxtadorPoint(tray.Location.X + traySize.Width, tray.Location.Y));
			ixtadorPolyline.Vertices.Add(new IxtadorPoint(tray.Location.X + traySize.Width, tray.Location.Y + traySize.Height));
			ixtadorPolyline.Vertices.Add(new IxtadorPoint(tray.Location.X, tray.Location.Y + traySize.Height));
			ixtadorPolyline.Closed = true;
			((IxtadorShape)ixtadorPolyline).Rotate(tray.Angle, ixtadorPolyline.Vertices[0]);
			list.Add(ixtadorPolyline);
			return list;
		}
		catch (Exception ex)
		{
			QPK.E(ex, tray, cellSize, traySize, ixtadorPolyline);
			throw;
		}
	}

	internal static SizeF GetFirstCellSize(this Tray tray)
	{
		SizeF result = default(SizeF);
		int cellIndex = default(int);
		int row = default(int);
		int column = default(int);
		try
		{
			// cellIndex stays 0, so the result is the size of CellList[0] when there is at least
			// one row and one column. Otherwise it is an empty SizeF.
			result = default(SizeF);
			cellIndex = 0;
			for (row = 0; row < tray.RowCount; row++)
			{
				for (column = 0; column < tray.ColumnCount; column++)
				{
					if (result.IsEmpty)
					{
						result = tray.CellList[cellIndex].GetCellSizeAsSizeF();
						break;
					}
				}
			}
			return result;
		}
		catch (Exception ex)
		{
			QPK.C(ex, tray, result, cellIndex, row, column);
			throw;
		}
	}
}
