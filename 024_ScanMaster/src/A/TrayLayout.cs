/*
 * Builds and rebuilds the cell grid of a marking tray: the row and column metadata lists and a
 * flat cell list stored row by row, ColumnCount cells per row. InitializeCells creates a fresh
 * grid. CopyLayout and Rebuild fill a tray's lists from a source tray, reusing rows, columns and
 * cells where the source has them, converting cells when the cell types differ and creating new
 * ones elsewhere. Every placed cell gets its size from one shared size object and its center from
 * GetCellCenter. GetScanOrder and ConvertScanDirection turn the tray's starting corner and scan
 * direction into a sequence index or a pair of enum values.
 */
using System;

using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Automation.TrayMarking;
using Ixtador.Framework.Shapes;
using System.Drawing;

namespace A
{
    internal static class TrayLayout
    {
		/// <summary>
		/// Replaces the cell list with RowCount by ColumnCount new cells of the tray's
		/// MarkingCellType, added row by row so the row-major lookup in GetCell matches. It then
		/// appends TrayColumn and TrayRow entries built from fixed default values. The new cells
		/// get no size or center here.
		/// </summary>
		internal static void InitializeCells(Tray tray)
		{
			int row = default(int);
			int column = default(int);
			CellBase cell = default(CellBase);
			int columnIndex = default(int);
			int rowIndex = default(int);
			try
			{
				tray.CellList.Clear();
				row = ROK.A(129822);
				while (row < tray.RowCount)
				{
					column = ROK.A(129826);
					while (column < tray.ColumnCount)
					{
						cell = CellBase.CreateCell(tray.MarkingCellType);
						tray.CellList.Add(cell);
						column += ROK.A(129830);
					}
					row += ROK.A(129834);
				}

				columnIndex = ROK.A(129838);
				while (columnIndex < tray.ColumnCount)
				{
					tray.ColumnData.Add(new TrayColumn(columnIndex, ROK.esw(129842), ROK.esw(129846)));
					columnIndex += ROK.A(129850);
				}
				rowIndex = ROK.A(129854);
				while (rowIndex < tray.RowCount)
				{
					tray.RowData.Add(new TrayRow(rowIndex, ROK.esw(129858), ROK.esw(129862)));
					rowIndex += ROK.A(129866);
				}
			}
			catch (Exception ex)
			{
				// The exception and the loop state go to QPK.F, then throw rethrows unchanged, so
				// a failure partway leaves the tray with whatever entries were already added.
				QPK.F(ex, tray, row, column, cell, columnIndex, rowIndex);
				throw;
			}
		}

		/// <summary>
		/// Takes the cell size from the target's first cell and delegates to the three-argument
		/// overload. When the target's cell type equals the constant tested here, the size passed
		/// on is a single value: the first cell's height divided by a constant. Otherwise it is a
		/// SizeF built from that cell's width and height. The object chosen here is handed
		/// unchanged to GeometryUtility.SetCellSize for every cell.
		/// </summary>
		internal static void CopyLayout(Tray source, Tray target)
		{
			float circleSize = default(float);
			SizeF size = default(SizeF);
			SizeF cellSize = default(SizeF);
			try
			{
				if ((int)target.MarkingCellType == ROK.A(129870))
				{
					size = TrayExtensions.GetFirstCellSize(target);
					circleSize = size.Height / ROK.esw(129874);
					CopyLayout(source, target, circleSize);
				}
				else
				{
					size = TrayExtensions.GetFirstCellSize(target);
					float width = size.Width;
					size = TrayExtensions.GetFirstCellSize(target);
					cellSize = new SizeF(width, size.Height);
					CopyLayout(source, target, cellSize);
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, source, target, circleSize, size, cellSize);
				throw;
			}
		}

		/// <summary>
		/// Rebuilds the target's row data, column data and cells to the target's own RowCount and
		/// ColumnCount, taking content from the source where it exists. Rows and columns are cloned
		/// from the source when TrayExtensions finds one at that index, and are otherwise made from
		/// default values. Grid positions inside both trays reuse or convert the source cell, and
		/// positions beyond the source get a new cell. The target's counts and cell type are only
		/// read, never changed, so they must be set before the call.
		/// </summary>
		internal static void CopyLayout(Tray source, Tray target, object cellSize)
		{
			int rowIndex = default(int);
			TrayRow row = default(TrayRow);
			int columnIndex = default(int);
			TrayColumn column = default(TrayColumn);
			int cellRow = default(int);
			int cellColumn = default(int);
			CellBase sameTypeCell = default(CellBase);
			CellBase convertedCell = default(CellBase);
			CellBase sourceCell = default(CellBase);
			CellBase newCell = default(CellBase);
			try
			{
				// Cleared first so the list holds only the rows added by this loop.
				target.RowData.Clear();
				rowIndex = ROK.A(129878);
				while (rowIndex < target.RowCount)
				{
					row = TrayExtensions.GetRow(source, rowIndex);
					if (row != null)
					{
						target.RowData.Add(row.Clone());
					}
					else
					{
						target.RowData.Add(new TrayRow(rowIndex, ROK.esw(129882), ROK.esw(129886)));
					}
					rowIndex += ROK.A(129890);
				}
				target.ColumnData.Clear();
				columnIndex = ROK.A(129894);
				while (columnIndex < target.ColumnCount)
				{
					column = TrayExtensions.GetColumn(source, columnIndex);
					if (column != null)
					{
						target.ColumnData.Add(column.Clone());
					}
					else
					{
						target.ColumnData.Add(new TrayColumn(columnIndex, ROK.esw(129898), ROK.esw(129902)));
					}
					columnIndex += ROK.A(129906);
				}
				target.CellList.Clear();
				cellRow = ROK.A(129910);
				while (cellRow < target.RowCount)
				{
					cellColumn = ROK.A(129914);
					while (cellColumn < target.ColumnCount)
					{
						// Both bounds are checked against the source so GetCell never searches
						// beyond the source grid. When the target is larger, the extra positions
						// fall through to a fresh cell.
						if (cellRow < source.RowCount && cellColumn < source.ColumnCount)
						{
							if (target.MarkingCellType == source.MarkingCellType)
							{
								// GetCell returns the list element itself, so the source's own
								// cell object is resized, re-centred for the target grid and added
								// to the target list.
								sameTypeCell = GetCell(source, cellRow, cellColumn);
								GeometryUtility.SetCellSize(sameTypeCell, cellSize);
								sameTypeCell.CenterPoint = GetCellCenter(target, GeometryUtility.GetCellSizeAsSizeF(sameTypeCell), cellRow, cellColumn);
								target.CellList.Add(sameTypeCell);
							}
							else
							{
								// Conversion keeps only OffsetX, OffsetY, Marking and Angle from
								// the source cell. The size comes from cellSize and the center is
								// recomputed.
								convertedCell = CellBase.CreateCell(target.MarkingCellType);
								sourceCell = GetCell(source, cellRow, cellColumn);
								convertedCell.OffsetX = sourceCell.OffsetX;
								convertedCell.OffsetY = sourceCell.OffsetY;
								convertedCell.Marking = sourceCell.Marking;
								convertedCell.Angle = sourceCell.Angle;
								GeometryUtility.SetCellSize(convertedCell, cellSize);
								convertedCell.CenterPoint = GetCellCenter(target, GeometryUtility.GetCellSizeAsSizeF(convertedCell), cellRow, cellColumn);
								target.CellList.Add(convertedCell);
							}
						}
						else
						{
							// Positions outside the source grid start as blank cells of the target
							// type, sized and placed like the others.
							newCell = CellBase.CreateCell(target.MarkingCellType);
							GeometryUtility.SetCellSize(newCell, cellSize);
							newCell.CenterPoint = GetCellCenter(target, GeometryUtility.GetCellSizeAsSizeF(newCell), cellRow, cellColumn);
							target.CellList.Add(newCell);
						}
						cellColumn += ROK.A(129918);
					}
					cellRow += ROK.A(129922);
				}
			}
			catch (Exception ex)
			{
				// The call context is packed into an object array, one slot per parameter and
				// local, and handed to QPK.A before throw rethrows the original exception.
				object[] values = new object[ROK.A(129926)];
				values[ROK.A(129930)] = source;
				values[ROK.A(129934)] = target;
				values[ROK.A(129938)] = cellSize;
				values[ROK.A(129942)] = rowIndex;
				values[ROK.A(129946)] = row;
				values[ROK.A(129950)] = columnIndex;
				values[ROK.A(129954)] = column;
				values[ROK.A(129958)] = cellRow;
				values[ROK.A(129962)] = cellColumn;
				values[ROK.A(129966)] = sameTypeCell;
				values[ROK.A(129970)] = convertedCell;
				values[ROK.A(129974)] = sourceCell;
				values[ROK.A(129978)] = newCell;
				QPK.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// Resizes the tray in place to rowCount by columnCount cells of cellType, all sized from
		/// cellSize. Old content is read from a clone taken first, since the tray's own row, column
		/// and cell lists are cleared before the refill loops. Reuse, conversion and fresh-cell
		/// rules match CopyLayout, with the clone as the source.
		/// </summary>
		internal static void Rebuild(Tray tray, CellType cellType, object cellSize, int rowCount, int columnCount)
		{
			Tray original = default(Tray);
			int rowIndex = default(int);
			TrayRow row = default(TrayRow);
			int columnIndex = default(int);
			TrayColumn column = default(TrayColumn);
			int cellRow = default(int);
			int cellColumn = default(int);
			CellBase sameTypeCell = default(CellBase);
			CellBase convertedCell = default(CellBase);
			CellBase sourceCell = default(CellBase);
			CellBase newCell = default(CellBase);
			try
			{
				original = tray.Clone();
				tray.RowData.Clear();
				for (rowIndex = ROK.A(129982); rowIndex < rowCount; rowIndex += ROK.A(129994))
				{
					row = TrayExtensions.GetRow(original, rowIndex);
					if (row != null)
					{
						tray.RowData.Add(row.Clone());
					}
					else
					{
						tray.RowData.Add(new TrayRow(rowIndex, ROK.esw(129986), ROK.esw(129990)));
					}
				}
				tray.ColumnData.Clear();
				for (columnIndex = ROK.A(129998); columnIndex < columnCount; columnIndex += ROK.A(130010))
				{
					column = TrayExtensions.GetColumn(original, columnIndex);
					if (column != null)
					{
						tray.ColumnData.Add(column.Clone());
					}
					else
					{
						tray.ColumnData.Add(new TrayColumn(columnIndex, ROK.esw(130002), ROK.esw(130006)));
					}
				}
				tray.CellList.Clear();
				for (cellRow = ROK.A(130014); cellRow < rowCount; cellRow += ROK.A(130026))
				{
					for (cellColumn = ROK.A(130018); cellColumn < columnCount; cellColumn += ROK.A(130022))
					{
						// A position is reused only when both its row and column lie inside the
						// original grid. Otherwise control falls out of the nested ifs to the
						// fresh-cell code below.
						if (cellRow < original.RowCount)
						{
							if (cellColumn < original.ColumnCount)
							{
								if (cellType == original.MarkingCellType)
								{
									sameTypeCell = GetCell(original, cellRow, cellColumn);
									GeometryUtility.SetCellSize(sameTypeCell, cellSize);
									sameTypeCell.CenterPoint = GetCellCenter(tray, GeometryUtility.GetCellSizeAsSizeF(sameTypeCell), cellRow, cellColumn);
									tray.CellList.Add(sameTypeCell);
									// continue skips the fresh-cell code that follows, so each
									// iteration adds one cell.
									continue;
								}
								convertedCell = CellBase.CreateCell(cellType);
								sourceCell = GetCell(original, cellRow, cellColumn);
								convertedCell.OffsetX = sourceCell.OffsetX;
								convertedCell.OffsetY = sourceCell.OffsetY;
								convertedCell.Marking = sourceCell.Marking;
								convertedCell.Angle = sourceCell.Angle;
								GeometryUtility.SetCellSize(convertedCell, cellSize);
								convertedCell.CenterPoint = GetCellCenter(tray, GeometryUtility.GetCellSizeAsSizeF(convertedCell), cellRow, cellColumn);
								tray.CellList.Add(convertedCell);
								continue;
							}
						}
						newCell = CellBase.CreateCell(cellType);
						GeometryUtility.SetCellSize(newCell, cellSize);
						newCell.CenterPoint = GetCellCenter(tray, GeometryUtility.GetCellSizeAsSizeF(newCell), cellRow, cellColumn);
						tray.CellList.Add(newCell);
					}
				}
				// Written after the lists, so a failure in the loops leaves the tray's type and
				// counts unchanged even though its lists may be partly rebuilt.
				tray.MarkingCellType = cellType;
				tray.RowCount = rowCount;
				tray.ColumnCount = columnCount;
			}
			catch (Exception ex)
			{
				object[] values = new object[ROK.A(130030)];
				values[ROK.A(130034)] = tray;
				values[ROK.A(130038)] = cellType;
				values[ROK.A(130042)] = cellSize;
				values[ROK.A(130046)] = rowCount;
				values[ROK.A(130050)] = columnCount;
				values[ROK.A(130054)] = original;
				values[ROK.A(130058)] = rowIndex;
				values[ROK.A(130062)] = row;
				values[ROK.A(130066)] = columnIndex;
				values[ROK.A(130070)] = column;
				values[ROK.A(130074)] = cellRow;
				values[ROK.A(130078)] = cellColumn;
				values[ROK.A(130082)] = sameTypeCell;
				values[ROK.A(130086)] = convertedCell;
				values[ROK.A(130090)] = sourceCell;
				values[ROK.A(130094)] = newCell;
				QPK.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// Re-lays out the automation object's MarkingTray with its current type and dimensions and
		/// keeps the existing cell size via GetCellSize. It reapplies that size to every cell and
		/// recomputes every center from the tray's current spacing, margins, grouping, angle and
		/// location.
		/// </summary>
		internal static void Rebuild(TrayMarkingAutomationObject automationObject)
		{
			Tray tray = default(Tray);
			try
			{
				tray = automationObject.MarkingTray;
				Rebuild(tray, tray.MarkingCellType, GetCellSize(tray, tray.MarkingCellType), tray.RowCount, tray.ColumnCount);
			}
			catch (Exception ex)
			{
				QPK.D(ex, automationObject, tray);
				throw;
			}
		}

		/// <summary>
		/// Uses the first cell's size as the common size for the whole tray. Only when the tray has
		/// no cells does it fall back to GetDefaultCellSize, which is the sole use of cellType. The
		/// result is an untyped object and can be null in that empty case for a type
		/// GetDefaultCellSize does not handle.
		/// </summary>
		internal static object GetCellSize(Tray tray, CellType cellType)
		{
			try
			{
				if (tray.CellList.Count > ROK.A(130098))
				{
					return GeometryUtility.GetCellSize(tray.CellList[ROK.A(130102)]);
				}
				return GetDefaultCellSize(cellType);
			}
			catch (Exception ex)
			{
				QPK.D(ex, tray, cellType);
				throw;
			}
		}

		/// <summary>
		/// Returns the negated total grid extent on each axis, each divided by a constant. The
		/// extent is cell width times ColumnCount and cell height times RowCount; gaps, group gaps
		/// and margins are not added in.
		/// </summary>
		internal static IxtadorPoint GetCenteringOffset(Tray tray)
		{
			SizeF size = default(SizeF);
			float height = default(float);
			try
			{
				// The size is applied to a cell of the tray's own type, so a float size is read
				// back as that cell's extent.
				CellBase sizedCell = CellBase.CreateCell(tray.MarkingCellType);
				GeometryUtility.SetCellSize(sizedCell, GetCellSize(tray, tray.MarkingCellType));
				size = GeometryUtility.GetCellSizeAsSizeF(sizedCell);
				float width = size.Width * tray.ColumnCount;
				height = size.Height * tray.RowCount;
				return new IxtadorPoint(-width / ROK.esw(130106), -height / ROK.esw(130110));
			}
			catch (Exception ex)
			{
				QPK.B(ex, tray, size, height);
				throw;
			}
		}

		/// <summary>
		/// Rectangular cells get a SizeF built from two constants. The one other type recognised
		/// here gets a single scalar, and any other type gets null, which callers receive unchanged
		/// through GetCellSize.
		/// </summary>
		public static object GetDefaultCellSize(CellType cellType)
		{
			try
			{
				if (cellType != CellType.Rectangular)
				{
					if ((int)cellType == ROK.A(130114))
					{
						return ROK.esw(130126);
					}
					return null;
				}
				return new SizeF(ROK.esw(130118), ROK.esw(130122));
			}
			catch (Exception ex)
			{
				QPK.A(ex, cellType);
				throw;
			}
		}

		/// <summary>
		/// Wraps the coordinates in a CellIndex for the lookup overload.
		/// </summary>
		private static CellBase GetCell(Tray tray, int row, int column)
		{
			try
			{
				return GetCell(tray, new CellIndex(row, column));
			}
			catch (Exception ex)
			{
				QPK.B(ex, tray, row, column);
				throw;
			}
		}

		/// <summary>
		/// Walks the row-major CellList with a running position. Rows before the wanted one each
		/// advance the position by ColumnCount, and within the matching row it advances column by
		/// column until the column matches. It returns the list element itself, or null when no row
		/// and column match within the tray's RowCount and ColumnCount.
		/// </summary>
		private static CellBase GetCell(Tray tray, CellIndex index)
		{
			int listIndex = default(int);
			int row = default(int);
			int column = default(int);
			try
			{
				listIndex = ROK.A(130130);
				row = ROK.A(130134);
				while (row < tray.RowCount)
				{
					if (row == index.RowIndex)
					{
						column = ROK.A(130138);
						while (column < tray.ColumnCount)
						{
							if (column == index.ColumnIndex)
							{
								return tray.CellList[listIndex];
							}
							listIndex += ROK.A(130142);
							column += ROK.A(130146);
						}
					}
					// Skipping a whole row moves the position by one row's worth of cells, since
					// the list stores ColumnCount cells per row.
					listIndex += tray.ColumnCount;
					row += ROK.A(130150);
				}
				return null;
			}
			catch (Exception ex)
			{
				QPK.C(ex, tray, index, listIndex, row, column);
				throw;
			}
		}

		/// <summary>
		/// Uses the tray's current RowCount and ColumnCount as the grid size.
		/// </summary>
		internal static int GetScanOrder(Tray tray, int row, int column)
		{
			try
			{
				return GetScanOrder(tray, row, column, tray.RowCount, tray.ColumnCount);
			}
			catch (Exception ex)
			{
				QPK.B(ex, tray, row, column);
				throw;
			}
		}

		/// <summary>
		/// Maps a grid position to its place in the scan sequence for the tray's StartingCell and
		/// ScanDirection. Horizontal directions treat each row as a block of columnCount cells, and
		/// Vertical directions treat each column as a block of rowCount cells. The row or column
		/// term is mirrored when the start corner is on the far side. Serpentine directions also
		/// mirror the within-block term on blocks chosen by a modulo test.
		/// </summary>
		private static int GetScanOrder(Tray tray, int row, int column, int rowCount, int columnCount)
		{
			ScanStartingCell startingCell = default(ScanStartingCell);
			CellScanDirection direction = default(CellScanDirection);
			try
			{
				startingCell = tray.StartingCell;
				switch (startingCell)
				{
				case ScanStartingCell.UpperLeft:
					direction = tray.ScanDirection;
					switch (direction)
					{
					case CellScanDirection.Horizontal:
						// Row-major from the top left: with 4 columns, row 2 column 1 is 4 × 2 + 1
						// = 9.
						return columnCount * row + column;
					case CellScanDirection.HorizontalSerpentine:
						if (row % ROK.A(130154) == 0)
						{
							return columnCount * row + column;
						}
						return columnCount * row + (columnCount - column - ROK.A(130158));
					case CellScanDirection.Vertical:
						// Column-major: with 3 rows, row 1 column 2 is 3 × 2 + 1 = 7.
						return rowCount * column + row;
					case CellScanDirection.VerticalSerpentine:
						if (column % ROK.A(130162) == 0)
						{
							return rowCount * column + row;
						}
						return rowCount * column + (rowCount - row - ROK.A(130166));
					}
					break;
				case ScanStartingCell.UpperRight:
					direction = tray.ScanDirection;
					switch (direction)
					{
					case CellScanDirection.Horizontal:
						return columnCount * row + (columnCount - column - ROK.A(130170));
					case CellScanDirection.HorizontalSerpentine:
						if (row % ROK.A(130174) == 0)
						{
							return columnCount * row + (columnCount - column - ROK.A(130178));
						}
						return columnCount * row + column;
					case CellScanDirection.Vertical:
						return rowCount * (columnCount - column - ROK.A(130182)) + row;
					case CellScanDirection.VerticalSerpentine:
						// The test is anchored on columnCount rather than on column alone. For the
						// column equal to columnCount minus that constant it holds trivially, so
						// the first scanned column runs top-down whatever the column count.
						if ((columnCount - ROK.A(130186)) % ROK.A(130190) == column % ROK.A(130194))
						{
							return rowCount * (columnCount - column - ROK.A(130198)) + row;
						}
						return rowCount * (columnCount - column - ROK.A(130202)) + (rowCount - row - ROK.A(130206));
					}
					break;
				case ScanStartingCell.LowerLeft:
					direction = tray.ScanDirection;
					switch (direction)
					{
					case CellScanDirection.Horizontal:
						return columnCount * (rowCount - row - ROK.A(130210)) + column;
					case CellScanDirection.HorizontalSerpentine:
						// Anchored the same way on the last row: the row equal to rowCount minus
						// the constant always passes and is scanned left to right.
						if ((rowCount - ROK.A(130214)) % ROK.A(130218) == row % ROK.A(130222))
						{
							return columnCount * (rowCount - row - ROK.A(130226)) + column;
						}
						return columnCount * (rowCount - row - ROK.A(130230)) + (columnCount - column - ROK.A(130234));
					case CellScanDirection.Vertical:
						return rowCount * column + (rowCount - row - ROK.A(130238));
					case CellScanDirection.VerticalSerpentine:
						if (column % ROK.A(130242) == 0)
						{
							return rowCount * column + (rowCount - row - ROK.A(130246));
						}
						return rowCount * column + row;
					}
					break;
				case ScanStartingCell.LowerRight:
					direction = tray.ScanDirection;
					switch (direction)
					{
					case CellScanDirection.Horizontal:
						return columnCount * (rowCount - row - ROK.A(130250)) + (columnCount - column - ROK.A(130254));
					case CellScanDirection.HorizontalSerpentine:
						// The row equal to rowCount minus the constant gives 0 here and so passes.
						// It takes the mirrored column term, running right to left from the
						// starting corner.
						if ((rowCount - row - ROK.A(130262)) % ROK.A(130258) == 0)
						{
							return columnCount * (rowCount - row - ROK.A(130262)) + (columnCount - column - ROK.A(130266));
						}
						return columnCount * (rowCount - row - ROK.A(130270)) + column;
					case CellScanDirection.Vertical:
						return rowCount * (columnCount - column - ROK.A(130274)) + (rowCount - row - ROK.A(130278));
					case CellScanDirection.VerticalSerpentine:
						if ((columnCount - ROK.A(130282)) % ROK.A(130286) == column % ROK.A(130290))
						{
							return rowCount * (columnCount - column - ROK.A(130294)) + (rowCount - row - ROK.A(130298));
						}
						return rowCount * (columnCount - column - ROK.A(130302)) + row;
					}
					break;
				}
				// Reached only when the corner or direction matches no case above.
				return ROK.A(130306);
			}
			catch (Exception ex)
			{
				QPK.D(ex, tray, row, column, rowCount, columnCount, startingCell, direction);
				throw;
			}
		}

		/// <summary>
		/// Local x is the cell width divided by a constant, plus column times cell width, plus
		/// column times ColumnGap, plus the column group offset and MarginX. Local y is built the
		/// same way from heights, RowGap, the row group offset and MarginY. The local point is then
		/// rotated about the tray origin by tray.Angle, in radians as Math.Cos and Math.Sin take
		/// it, and translated by tray.Location.
		/// </summary>
		private static IxtadorPoint GetCellCenter(Tray tray, SizeF cellSize, int row, int column)
		{
			float groupOffsetX = default(float);
			float groupOffsetY = default(float);
			float y = default(float);
			float rotatedX = default(float);
			float rotatedY = default(float);
			try
			{
				groupOffsetX = ROK.esw(130310);
				// When ColumnsPerGroup is not above the constant, the offset keeps its initial
				// constant value. Otherwise, for example, column 5 with 2 columns per group floors
				// to 2 and gives 2 × GroupColumnGap.
				if (tray.ColumnsPerGroup > ROK.A(130314))
				{
					groupOffsetX = (float)Math.Floor((float)(column / tray.ColumnsPerGroup)) * tray.GroupColumnGap;
				}
				groupOffsetY = ROK.esw(130318);
				if (tray.RowsPerGroup > ROK.A(130322))
				{
					// Same grouping rule for rows, using RowsPerGroup and GroupRowGap.
					groupOffsetY = (float)Math.Floor((float)(row / tray.RowsPerGroup)) * tray.GroupRowGap;
				}
				float x = cellSize.Width / ROK.esw(130326) + tray.ColumnGap * column + cellSize.Width * column + groupOffsetX + tray.MarginX;
				y = cellSize.Height / ROK.esw(130330) + tray.RowGap * row + cellSize.Height * row + groupOffsetY + tray.MarginY;
				// Standard 2D rotation, x·cos − y·sin and x·sin + y·cos, followed by adding the
				// tray's Location, so an Angle of zero only translates the point.
				rotatedX = x * (float)Math.Cos(tray.Angle) - y * (float)Math.Sin(tray.Angle) + tray.Location.X;
				rotatedY = x * (float)Math.Sin(tray.Angle) + y * (float)Math.Cos(tray.Angle) + tray.Location.Y;
				return new IxtadorPoint(rotatedX, rotatedY);
			}
			catch (Exception ex)
			{
				QPK.E(ex, tray, cellSize, row, column, groupOffsetX, groupOffsetY, y, rotatedX, rotatedY);
				throw;
			}
		}

		/// <summary>
		/// Translates the starting corner and cell scan direction into one fixed pair of
		/// TrayScanningDirection and CellScanningDirection values per combination. Both outputs are
		/// first set to constant values, so a corner or direction with no case returns that default
		/// pair.
		/// </summary>
		internal static void ConvertScanDirection(ScanStartingCell startingCell, CellScanDirection cellDirection, out TrayScanningDirection trayScanningDirection, out CellScanningDirection cellScanningDirection)
		{
			// The out parameters are assigned before try because C# requires definite assignment
			// on every path, and the catch block reads them.
			trayScanningDirection = default(TrayScanningDirection);
			cellScanningDirection = default(CellScanningDirection);
			try
			{
				trayScanningDirection = (TrayScanningDirection)ROK.A(130334);
				cellScanningDirection = (CellScanningDirection)ROK.A(130338);
				switch (startingCell)
				{
				default:
					return;
				case ScanStartingCell.UpperLeft:
					switch (cellDirection)
					{
					default:
						return;
					case CellScanDirection.Horizontal:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130342);
						cellScanningDirection = (CellScanningDirection)ROK.A(130346);
						return;
					case CellScanDirection.HorizontalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130350);
						cellScanningDirection = (CellScanningDirection)ROK.A(130354);
						return;
					case CellScanDirection.Vertical:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130358);
						cellScanningDirection = (CellScanningDirection)ROK.A(130362);
						return;
					case CellScanDirection.VerticalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130366);
						cellScanningDirection = (CellScanningDirection)ROK.A(130370);
						return;
					}
				case ScanStartingCell.UpperRight:
					switch (cellDirection)
					{
					default:
						return;
					case CellScanDirection.Horizontal:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130374);
						cellScanningDirection = (CellScanningDirection)ROK.A(130378);
						return;
					case CellScanDirection.HorizontalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130382);
						cellScanningDirection = (CellScanningDirection)ROK.A(130386);
						return;
					case CellScanDirection.Vertical:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130390);
						cellScanningDirection = (CellScanningDirection)ROK.A(130394);
						return;
					case CellScanDirection.VerticalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130398);
						cellScanningDirection = (CellScanningDirection)ROK.A(130402);
						return;
					}
				case ScanStartingCell.LowerLeft:
					switch (cellDirection)
					{
					default:
						return;
					case CellScanDirection.Horizontal:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130406);
						cellScanningDirection = (CellScanningDirection)ROK.A(130410);
						return;
					case CellScanDirection.HorizontalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130414);
						cellScanningDirection = (CellScanningDirection)ROK.A(130418);
						return;
					case CellScanDirection.Vertical:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130422);
						cellScanningDirection = (CellScanningDirection)ROK.A(130426);
						return;
					case CellScanDirection.VerticalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130430);
						cellScanningDirection = (CellScanningDirection)ROK.A(130434);
						return;
					}
				case ScanStartingCell.LowerRight:
					switch (cellDirection)
					{
					default:
						return;
					case CellScanDirection.Horizontal:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130438);
						cellScanningDirection = (CellScanningDirection)ROK.A(130442);
						return;
					case CellScanDirection.HorizontalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130446);
						cellScanningDirection = (CellScanningDirection)ROK.A(130450);
						return;
					case CellScanDirection.Vertical:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130454);
						cellScanningDirection = (CellScanningDirection)ROK.A(130458);
						return;
					case CellScanDirection.VerticalSerpentine:
						trayScanningDirection = (TrayScanningDirection)ROK.A(130462);
						cellScanningDirection = (CellScanningDirection)ROK.A(130466);
						return;
					}
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, startingCell, cellDirection, trayScanningDirection, cellScanningDirection);
				throw;
			}
		}
    }
}
