/*
 * Decides whether a tray cell is picked, and applies marking, angle or shift changes to rows and
 * columns of a TrayMarkingAutomationObject's MarkingTray. Each operation takes the same eight-way
 * selection: four row/column filter flags plus a selected row and a selected column. IsCellPicked
 * lets any set filter flag override the selected row and column. The four setters instead apply
 * filter matches first and then the selected row and column on top. Every method passes its inputs
 * to QPK on failure and rethrows, so callers still see the original exception.
 */
using System;
using System.Collections.Generic;
using ScanMaster.Data.Automation.TrayMarking;

namespace A
{
	internal static class TrayCellSelectionRules
	{
		/// <summary>
		/// Reports whether the cell at row and column falls under the current selection, using the
		/// same remainder tests the setters use for rows and columns. All thresholds, divisors and
		/// results come from ROK.A calls, so the shape of the branches, not literal values, decides
		/// each path.
		/// </summary>
		public static bool IsCellPicked(int row, int column, bool oddRows, bool oddColumns, bool evenRows, bool evenColumns, int selectedRow, int selectedColumn)
		{
			try
			{
				// When any filter flag is set, selectedRow and selectedColumn are ignored
				// completely, even if they would match this cell.
				if (oddRows || oddColumns || evenRows || evenColumns)
				{
					// The four tests are joined by OR, so the cell takes this branch's result as
					// soon as any one enabled filter matches its row or column. Disabled flags
					// short-circuit their remainder test away.
					if (oddRows && row % ROK.A(129314) != 0 || (oddColumns && column % ROK.A(129318) != 0) || (evenRows && row % ROK.A(129322) == 0) || (evenColumns && column % ROK.A(129326) == 0))
					{
						return ROK.A(129330) != 0;
					}
					return ROK.A(129334) != 0;
				}
				// The three branches below split on which of selectedRow and selectedColumn pass
				// their >= test. The first covers a row-only selection, the second a column-only
				// selection, the third both, and the final return covers neither.
				if (selectedRow >= ROK.A(129338) && selectedColumn < ROK.A(129342))
				{
					if (row == selectedRow)
					{
						return ROK.A(129346) != 0;
					}
					return ROK.A(129350) != 0;
				}
				if (selectedRow < ROK.A(129354) && selectedColumn >= ROK.A(129358))
				{
					if (column == selectedColumn)
					{
						return ROK.A(129362) != 0;
					}
					return ROK.A(129366) != 0;
				}
				if (selectedRow >= ROK.A(129370) && selectedColumn >= ROK.A(129374))
				{
					// With both a row and a column selected, only the single cell at their
					// intersection takes this result.
					if (row == selectedRow && column == selectedColumn)
					{
						return ROK.A(129378) != 0;
					}
					return ROK.A(129382) != 0;
				}
				return ROK.A(129386) != 0;
			}
			catch (Exception ex)
			{
				// The original inputs are handed to QPK.G before the bare throw, which rethrows
				// the same exception with its stack trace intact.
				QPK.G(ex, row, column, oddRows, oddColumns, evenRows, evenColumns, selectedRow, selectedColumn);
				throw;
			}
		}

		/// <summary>
		/// Sets marking on every row and column matched by a filter flag, then on the selected row
		/// and column. Each change goes through TrayExtensions.SetRowMarking or SetColumnMarking
		/// with the index and the enabled value.
		/// </summary>
		public static void SetMarkingEnabled(TrayMarkingAutomationObject automation, bool enabled, bool oddRows, bool oddColumns, bool evenRows, bool evenColumns, int selectedRow, int selectedColumn)
		{
			// These locals are declared outside the try so the catch can record them. If the
			// failure happens before a loop reaches them, they still hold their defaults.
			IEnumerator<TrayRow> enumerator = default(IEnumerator<TrayRow>);
			TrayRow current = default(TrayRow);
			IEnumerator<TrayColumn> enumerator2 = default(IEnumerator<TrayColumn>);
			TrayColumn current2 = default(TrayColumn);
			try
			{
				// The whole row pass is skipped unless a row filter is on, so RowData is not
				// enumerated at all in that case.
				if (oddRows || evenRows)
				{
					enumerator = automation.MarkingTray.RowData.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							// Casting the remainder to uint makes a negative remainder compare as
							// a very large value. The non-short-circuit & evaluates both sides
							// before combining them with the flag.
							if (((uint)(current.Index % ROK.A(129390)) > (uint)ROK.A(129394)) & oddRows || (current.Index % ROK.A(129398) == ROK.A(129402)) & evenRows)
							{
								TrayExtensions.SetRowMarking(automation.MarkingTray, current.Index, enabled);
							}
						}
					}
					finally
					{
						// The finally disposes the enumerator even when SetRowMarking throws
						// partway through the rows.
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				if (oddColumns || evenColumns)
				{
					enumerator2 = automation.MarkingTray.ColumnData.GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							current2 = enumerator2.Current;
							if (((uint)(current2.Index % ROK.A(129406)) > (uint)ROK.A(129410)) & oddColumns || (current2.Index % ROK.A(129414) == ROK.A(129418)) & evenColumns)
							{
								TrayExtensions.SetColumnMarking(automation.MarkingTray, current2.Index, enabled);
							}
						}
					}
					finally
					{
						if (enumerator2 != null)
						{
							enumerator2.Dispose();
						}
					}
				}
				// The selected row is applied independently of the filter pass. A row matched by
				// both is therefore set twice with the same value, which leaves the same end
				// state.
				if (selectedRow >= ROK.A(129422))
				{
					TrayExtensions.SetRowMarking(automation.MarkingTray, selectedRow, enabled);
				}
				if (selectedColumn >= ROK.A(129426))
				{
					TrayExtensions.SetColumnMarking(automation.MarkingTray, selectedColumn, enabled);
				}
			}
			catch (Exception ex)
			{
				// The array's size and every slot index come from ROK.A. The entries follow the
				// parameter order and then the loop state, so adding a parameter means extending
				// both the size and the slot list.
				object[] values = new object[ROK.A(129430)];
				values[ROK.A(129434)] = automation;
				values[ROK.A(129438)] = enabled;
				values[ROK.A(129442)] = oddRows;
				values[ROK.A(129446)] = oddColumns;
				values[ROK.A(129450)] = evenRows;
				values[ROK.A(129454)] = evenColumns;
				values[ROK.A(129458)] = selectedRow;
				values[ROK.A(129462)] = selectedColumn;
				values[ROK.A(129466)] = enumerator;
				values[ROK.A(129470)] = current;
				values[ROK.A(129474)] = enumerator2;
				values[ROK.A(129478)] = current2;
				QPK.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// Same selection logic as SetMarkingEnabled, but it writes an angle through SetRowAngle
		/// and SetColumnAngle.
		/// </summary>
		public static void SetAngle(TrayMarkingAutomationObject automation, float value, bool oddRows, bool oddColumns, bool evenRows, bool evenColumns, int selectedRow, int selectedColumn)
		{
			IEnumerator<TrayRow> enumerator = default(IEnumerator<TrayRow>);
			TrayRow current = default(TrayRow);
			IEnumerator<TrayColumn> enumerator2 = default(IEnumerator<TrayColumn>);
			TrayColumn current2 = default(TrayColumn);
			try
			{
				if (oddRows || evenRows)
				{
					enumerator = automation.MarkingTray.RowData.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							if (((uint)(current.Index % ROK.A(129482)) > (uint)ROK.A(129486)) & oddRows || (current.Index % ROK.A(129490) == ROK.A(129494)) & evenRows)
							{
								TrayExtensions.SetRowAngle(automation.MarkingTray, current.Index, value);
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				if (oddColumns || evenColumns)
				{
					enumerator2 = automation.MarkingTray.ColumnData.GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							current2 = enumerator2.Current;
							// This column test is the negated form of the row test above, ending
							// in continue. A column is skipped only when it matches neither
							// enabled filter, so the same columns are chosen.
							if (((uint)(current2.Index % ROK.A(129498)) <= (uint)ROK.A(129502) || !oddColumns) && !(current2.Index % ROK.A(129506) == ROK.A(129510) && evenColumns))
							{
								continue;
							}
							TrayExtensions.SetColumnAngle(automation.MarkingTray, current2.Index, value);
						}
					}
					finally
					{
						if (enumerator2 != null)
						{
							enumerator2.Dispose();
						}
					}
				}
				if (selectedRow >= ROK.A(129514))
				{
					TrayExtensions.SetRowAngle(automation.MarkingTray, selectedRow, value);
				}
				if (selectedColumn >= ROK.A(129518))
				{
					TrayExtensions.SetColumnAngle(automation.MarkingTray, selectedColumn, value);
				}
			}
			catch (Exception ex)
			{
				object[] values = new object[ROK.A(129522)];
				values[ROK.A(129526)] = automation;
				values[ROK.A(129530)] = value;
				values[ROK.A(129534)] = oddRows;
				values[ROK.A(129538)] = oddColumns;
				values[ROK.A(129542)] = evenRows;
				values[ROK.A(129546)] = evenColumns;
				values[ROK.A(129550)] = selectedRow;
				values[ROK.A(129554)] = selectedColumn;
				values[ROK.A(129558)] = enumerator;
				values[ROK.A(129562)] = current;
				values[ROK.A(129566)] = enumerator2;
				values[ROK.A(129570)] = current2;
				QPK.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// For each matched row or column, the new vertical shift is stored on that object first.
		/// The matching TrayExtensions Apply call then runs with its index and two flags derived
		/// from ROK.A. The Apply call follows the assignment, so it sees the new value.
		/// </summary>
		public static void ShiftVertically(TrayMarkingAutomationObject automation, float shift, bool oddRows, bool oddColumns, bool evenRows, bool evenColumns, int selectedRow, int selectedColumn)
		{
			IEnumerator<TrayRow> enumerator = default(IEnumerator<TrayRow>);
			TrayRow current = default(TrayRow);
			IEnumerator<TrayColumn> enumerator2 = default(IEnumerator<TrayColumn>);
			TrayColumn current2 = default(TrayColumn);
			try
			{
				if (oddRows || evenRows)
				{
					enumerator = automation.MarkingTray.RowData.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							// A row is skipped unless it matches an enabled odd or even filter,
							// mirroring the positive test used for columns below.
							if (((uint)(current.Index % ROK.A(129574)) <= (uint)ROK.A(129578) || !oddRows) && !(current.Index % ROK.A(129582) == ROK.A(129586) && evenRows))
							{
								continue;
							}
							current.VerticalShift = shift;
							TrayExtensions.ApplyRowShifts(automation.MarkingTray, current.Index, ROK.A(129590) != 0, ROK.A(129594) != 0);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				if (oddColumns || evenColumns)
				{
					enumerator2 = automation.MarkingTray.ColumnData.GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							current2 = enumerator2.Current;
							if (((uint)(current2.Index % ROK.A(129598)) > (uint)ROK.A(129602)) & oddColumns || (current2.Index % ROK.A(129606) == ROK.A(129610)) & evenColumns)
							{
								current2.VerticalShift = shift;
								TrayExtensions.ApplyColumnShifts(automation.MarkingTray, current2.Index, ROK.A(129614) != 0, ROK.A(129618) != 0);
							}
						}
					}
					finally
					{
						if (enumerator2 != null)
						{
							enumerator2.Dispose();
						}
					}
				}
				if (selectedRow >= ROK.A(129622))
				{
					// selectedRow is used directly as an index into RowData. Only the lower
					// threshold is checked here, so a value past the end of the collection fails
					// in the indexer and reaches the catch.
					automation.MarkingTray.RowData[selectedRow].VerticalShift = shift;
					TrayExtensions.ApplyRowShifts(automation.MarkingTray, selectedRow, ROK.A(129626) != 0, ROK.A(129630) != 0);
				}
				if (selectedColumn >= ROK.A(129634))
				{
					automation.MarkingTray.ColumnData[selectedColumn].VerticalShift = shift;
					TrayExtensions.ApplyColumnShifts(automation.MarkingTray, selectedColumn, ROK.A(129638) != 0, ROK.A(129642) != 0);
				}
			}
			catch (Exception ex)
			{
				object[] values = new object[ROK.A(129646)];
				values[ROK.A(129650)] = automation;
				values[ROK.A(129654)] = shift;
				values[ROK.A(129658)] = oddRows;
				values[ROK.A(129662)] = oddColumns;
				values[ROK.A(129666)] = evenRows;
				values[ROK.A(129670)] = evenColumns;
				values[ROK.A(129674)] = selectedRow;
				values[ROK.A(129678)] = selectedColumn;
				values[ROK.A(129682)] = enumerator;
				values[ROK.A(129686)] = current;
				values[ROK.A(129690)] = enumerator2;
				values[ROK.A(129694)] = current2;
				QPK.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// Mirrors ShiftVertically step for step but writes HorizontalShift. The same Apply calls
		/// then run with their own ROK.A-derived flags.
		/// </summary>
		public static void ShiftHorizontally(TrayMarkingAutomationObject automation, float shift, bool oddRows, bool oddColumns, bool evenRows, bool evenColumns, int selectedRow, int selectedColumn)
		{
			IEnumerator<TrayRow> enumerator = default(IEnumerator<TrayRow>);
			TrayRow current = default(TrayRow);
			IEnumerator<TrayColumn> enumerator2 = default(IEnumerator<TrayColumn>);
			TrayColumn current2 = default(TrayColumn);
			try
			{
				if (oddRows || evenRows)
				{
					enumerator = automation.MarkingTray.RowData.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							if (((uint)(current.Index % ROK.A(129698)) <= (uint)ROK.A(129702) || !oddRows) && !(current.Index % ROK.A(129706) == ROK.A(129710) && evenRows))
							{
								continue;
							}
							// The shift is written before ApplyRowShifts so the apply step reads
							// the updated value for this row.
							current.HorizontalShift = shift;
							TrayExtensions.ApplyRowShifts(automation.MarkingTray, current.Index, ROK.A(129714) != 0, ROK.A(129718) != 0);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				if (oddColumns || evenColumns)
				{
					enumerator2 = automation.MarkingTray.ColumnData.GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							current2 = enumerator2.Current;
							if (((uint)(current2.Index % ROK.A(129722)) > (uint)ROK.A(129726)) & oddColumns || (current2.Index % ROK.A(129730) == ROK.A(129734)) & evenColumns)
							{
								current2.HorizontalShift = shift;
								TrayExtensions.ApplyColumnShifts(automation.MarkingTray, current2.Index, ROK.A(129738) != 0, ROK.A(129742) != 0);
							}
						}
					}
					finally
					{
						if (enumerator2 != null)
						{
							enumerator2.Dispose();
						}
					}
				}
				if (selectedRow >= ROK.A(129746))
				{
					// As in ShiftVertically, selectedRow indexes RowData directly, so it must lie
					// within the collection.
					automation.MarkingTray.RowData[selectedRow].HorizontalShift = shift;
					TrayExtensions.ApplyRowShifts(automation.MarkingTray, selectedRow, ROK.A(129750) != 0, ROK.A(129754) != 0);
				}
				if (selectedColumn >= ROK.A(129758))
				{
					automation.MarkingTray.ColumnData[selectedColumn].HorizontalShift = shift;
					TrayExtensions.ApplyColumnShifts(automation.MarkingTray, selectedColumn, ROK.A(129762) != 0, ROK.A(129766) != 0);
				}
			}
			catch (Exception ex)
			{
				object[] values = new object[ROK.A(129770)];
				values[ROK.A(129774)] = automation;
				values[ROK.A(129778)] = shift;
				values[ROK.A(129782)] = oddRows;
				values[ROK.A(129786)] = oddColumns;
				values[ROK.A(129790)] = evenRows;
				values[ROK.A(129794)] = evenColumns;
				values[ROK.A(129798)] = selectedRow;
				values[ROK.A(129802)] = selectedColumn;
				values[ROK.A(129806)] = enumerator;
				values[ROK.A(129810)] = current;
				values[ROK.A(129814)] = enumerator2;
				values[ROK.A(129818)] = current2;
				QPK.A(ex, values);
				throw;
			}
		}
	}
}
