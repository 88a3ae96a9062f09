/*
 * Keeps a tiling grid's layout, names, cell selection, views and commands in step with the images
 * it tiles. GetBoundingRectangle joins the filtered shape bounds of every associated 2D image, in
 * the project's default unit; SetScaleForTilingCell fits the grid to that box and
 * SetRectangularColumnsRows turns it into a total part size. Tile names are reset to "C" plus the
 * scanning-order number, then overwritten by position with the previous names and, in the
 * preference overload, with preference names. View switching shows one image layer and picks the
 * undo stack, and IInvokeCanExecuteChanged decides command availability. Most methods log their
 * locals through ExceptionLogger and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.EditorPreferences;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace ScanMaster.Automation.Tiling
{
	sealed partial class TilingAutomationObjectViewVM
	{
		/// <summary>
		/// Method to update the tiling grid based on the tiling preferences
		/// </summary>
		private void SetTilingGridBasedOnTilingPreferences()
		{
			// Locals are declared before the try so the catch block can log their values as they
			// stood when the failure happened; the same pattern recurs throughout.
			ScanMaster.Data.Automation.Tiling.TilingGridBase grid = null;
			ScanMaster.Data.Automation.Tiling.CellGridInfo cellGridInfo = null;
			ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid tilingGrid = null, newGrid = null;

			try
			{
				// If the automation object has no grid, reading CellGridInfo on the next line
				// throws, and the exception is logged and rethrown.
				grid = this.TilingAutomationObject.TilingGrid;
				cellGridInfo = grid.CellGridInfo;

				// Only rectangular grids are rearranged by the tiling preferences
				if (grid.TilingGridType == TilingGridType.Rectangular || grid.TilingGridType == TilingGridType.RectangularCommon)
				{
					// Both rectangular grid types are handled through RectangularCellTilingGrid;
					// the as cast yields null for any other runtime type.
					tilingGrid = grid as ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid;

					// ColumnsAndRows and PercentageSize act on the live grid; every other mode
					// falls to the else branch.
					if (cellGridInfo.Mode == TilingMode.ColumnsAndRows)
					{
						// Set the tiling setting mode to column and row
						this.SetColumnsAndRows(this.TilingAutomationObject, tilingGrid, cellGridInfo.Columns, cellGridInfo.Rows, this.A);
					}
					else if (cellGridInfo.Mode == TilingMode.PercentageSize)
					{
						// Set the tiling setting mode to percentage size
						this.SetPercentageSize(this.TilingAutomationObject, tilingGrid, cellGridInfo.CellWidthPercentage, cellGridInfo.CellHeightPercentage, this.A, cellGridInfo.CellArrangeMode);
					}
					else
					{
						// SetSize is given a copy made by TilingGridBase.Clone, not the live grid,
						// and the copy is not assigned back to the automation object here.
						newGrid = (ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid)((ScanMaster.Data.Automation.Tiling.TilingGridBase)tilingGrid).Clone();
						this.SetSize(this.TilingAutomationObject, newGrid, cellGridInfo.CellWidthValue, cellGridInfo.CellHeightValue, this.A, cellGridInfo.CellArrangeMode);
					}
					// Runs after whichever branch ran, and is passed the live grid rather than the
					// copy.
					UndoRedoService.ClearTable(tilingGrid);
				}

				// The redraw happens for every grid type, including mosaic grids that skipped the
				// rearrangement above.
				this.InvalidateVisual();
			}
			catch (Exception ex)
			{
				ExceptionLogger.Log(ex, this, grid, cellGridInfo, tilingGrid, newGrid);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
		}
		
		/// <summary>
		/// Method to set the scale for tiling cell based on the sizing grid
		/// </summary>
		private void SetScaleForTilingCell()
		{
			ScanMaster.Data.Automation.Tiling.TilingGridBase grid = null;
			IxtadorRectangle screenTileRect1 = null;
			IxtadorPoint tileRectCentroid1 = null, screenCentroid1 = null;
			float scale = 0.0f;
			float dx = 0.0f, dy = 0.0f;
			IxtadorRectangle screenTileRect = null;
			float scaleX = 0.0f, scaleY = 0.0f;
			float offsetX = 0.0f, offsetY = 0.0f;

			try
			{
				grid = this.TilingAutomationObject.TilingGrid;

				if (grid.TilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.Rectangular || grid.TilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.RectangularCommon)
				{

					// If no associated image yields a box this is null, and the width read below
					// throws into the catch block.
					screenTileRect1 = GetBoundingRectangle();
					tileRectCentroid1 = GetTileRectCentroid();
					screenCentroid1 = GetObjectCentroid();

					// The scale is the bounding-box width over the horizontal distance between the
					// object centroid and the tile rectangle centroid. If both centroids share the
					// same X, the scaling is skipped.
					if (screenCentroid1.X != tileRectCentroid1.X)
					{
						// Example: box width 40, object centroid X 30, tile centroid X 10 gives
						// scale 40 / 20 = 2. A tile centroid right of the object centroid gives a
						// negative scale.
						scale = (screenTileRect1.UpperRightPoint.X - screenTileRect1.LowerLeftPoint.X) /
								(screenCentroid1.X - tileRectCentroid1.X);

						grid.Scale(scale);
					}

					// Both centroids are read again because scaling the grid moved its tile
					// centroid.
					tileRectCentroid1 = GetTileRectCentroid();
					screenCentroid1 = GetObjectCentroid();

					// Shifts the grid so its tile centroid lands on the object centroid.
					dx = screenCentroid1.X - tileRectCentroid1.X;
					// Example: tile centroid (12, 5) and object centroid (30, 20) move the grid by
					// (18, 15).
					dy = screenCentroid1.Y - tileRectCentroid1.Y;

					grid.Move(dx, dy);
					this.InvalidateVisual();
					// Rectangular grids return here, so the mosaic branch is never evaluated for
					// them.
					return;
				}

				if (grid.TilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.Mosaic)
				{
					screenTileRect = GetBoundingRectangle();
					
					// When the box or this.dlj is missing, nothing changes and no redraw occurs. A
					// zero-sized this.dlj does not throw, because float division yields infinity
					// or NaN.
					if (screenTileRect != null && this.dlj != null && this.dlj.LowerLeftPoint != null)
					{

						// Each axis gets its own factor. Example: box 100 x 50 over this.dlj 25 x
						// 25 gives scaleX 4 and scaleY 2.
						scaleX = (screenTileRect.UpperRightPoint.X - screenTileRect.LowerLeftPoint.X) /
									(this.dlj.UpperRightPoint.X - this.dlj.LowerLeftPoint.X);
						scaleY = (screenTileRect.UpperRightPoint.Y - screenTileRect.LowerLeftPoint.Y) /
									(this.dlj.UpperRightPoint.Y - this.dlj.LowerLeftPoint.Y);

						// Only the lower-left corner of this.dlj is scaled, in place, before the
						// offset is taken. Example: (5, 5) becomes (20, 10), and a box corner at
						// (30, 40) then gives an offset of (10, 30).
						this.dlj.LowerLeftPoint.Scale(scaleX, scaleY);

						offsetX = screenTileRect.LowerLeftPoint.X - this.dlj.LowerLeftPoint.X;
						offsetY = screenTileRect.LowerLeftPoint.Y - this.dlj.LowerLeftPoint.Y;

						((ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid)grid).Scale(scaleX, scaleY);
						grid.Move(offsetX, offsetY);
						this.InvalidateVisual();
					}
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, grid, screenTileRect1, tileRectCentroid1, screenCentroid1, scale, dx, dy, screenTileRect, scaleX, scaleY, offsetX, offsetY); throw; }
		}
	
		/// <summary>
		/// Method to put the last used values in the tiling property view box
		/// </summary>
		private void RestoreProperties()
		{
			try
			{
				// Passing false writes the size to the automation object and raises a change
				// notification, rather than setting only the view model property.
				this.SetRectangularColumnsRows(false);
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this); throw; }
		}
		
		/// <summary>
		/// Method to set the name of all the columns and rows of tiling grid
		/// </summary>
		private static void InitializeNewTilingGridNames(ScanMaster.Data.Automation.Tiling.TilingAutomationObject tilingAutomationObjectNew)
		{
			ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid gridRectangular = null;
			ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid gridMosaic = null;
			IList<IList<String>> currentRowFriendlyNames = null;
			String cTileName = null;
			int[][] arrTilesToBeScanned = null;
			IEnumerator<IList<String>> rowEnumerator = null;
			List<String> list = null;
			IEnumerator<String> nameEnumerator = null;
			String i = null;
			int k = 0;
			int[] tileRow = null;
			List<String> newRowNames = null;
			int m = 0;
			String newRowName = null;
			IList<String> cellFriendlyNames = null;
			String mosaicTileName = null;
			Collection<Int32> collection = null;
			String j = null;
			int cellIndex = 0;
			String newCellName = null;
			int cellNumber = 0;
			try
			{
				// At most one of the two casts succeeds. Rectangular is checked first, and a grid
				// of neither type is left untouched.
				gridRectangular = tilingAutomationObjectNew.TilingGrid as ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid;
				gridMosaic = tilingAutomationObjectNew.TilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;
				if (gridRectangular != null)
				{
					// Takes a row-by-row copy of the current names into new lists, so clearing the
					// grid's list below does not lose them. The explicit enumerators with
					// try/finally behave like nested foreach loops.
					currentRowFriendlyNames = new List<IList<String>>();
					rowEnumerator = gridRectangular.RowFriendlyNames.GetEnumerator();
					try
					{
						while (rowEnumerator.MoveNext())
						{
							IList<String> elem = rowEnumerator.Current;
							list = new List<string>();
							currentRowFriendlyNames.Add(list);
							nameEnumerator = elem.GetEnumerator();
							try
							{
								while (nameEnumerator.MoveNext())
								{
									i = nameEnumerator.Current;
									list.Add(i);
								}
							}
							finally
							{
								if (nameEnumerator != null)
								{
									nameEnumerator.Dispose();
								}
							}
						}
					}
					finally
					{
						if (rowEnumerator != null)
						{
							rowEnumerator.Dispose();
						}
					}
					// Default names are "C" plus the tile number from the scanning order. Example:
					// a row {3, 1} becomes "C3", "C1".
					cTileName = "C";
					gridRectangular.RowFriendlyNames.Clear();
					// The jagged array has one inner array per row, so the rebuilt names follow
					// its shape.
					arrTilesToBeScanned = gridRectangular.GetTileScanningOrder();
					for (k = 0; k < arrTilesToBeScanned.Length; ++k)
					{
						tileRow = arrTilesToBeScanned[k];
						newRowNames = new List<string>();
						gridRectangular.RowFriendlyNames.Add(newRowNames);
						for (m = 0; m < tileRow.Length; ++m)
						{
							newRowName = cTileName + tileRow[m].ToString();
							newRowNames.Add(newRowName);
						}
					}
					// The saved names overwrite the defaults wherever a row and column exist in
					// both. Example: an old 2 x 2 grid grown to 2 x 3 keeps "C" defaults only in
					// the third column.
					InitializeNewTilingGridNames(gridRectangular, currentRowFriendlyNames);
					// Returning here keeps the mosaic branch from running for a rectangular grid.
					return;
				}
				if (gridMosaic != null)
				{
					// Mosaic names are one flat list, so a single-level copy suffices.
					cellFriendlyNames = new List<String>();
					nameEnumerator = gridMosaic.CellFriendlyNames.GetEnumerator();
					try
					{
						while (nameEnumerator.MoveNext())
						{
							j = nameEnumerator.Current;
							cellFriendlyNames.Add(j);
						}
					}
					finally
					{
						if (nameEnumerator != null)
						{
							nameEnumerator.Dispose();
						}
					}
					mosaicTileName = "C";
					gridMosaic.CellFriendlyNames.Clear();
					// Each entry is one cell number. Example: order [2, 0, 1] gives "C2", "C0",
					// "C1".
					collection = gridMosaic.ScanningOrder;
					for (cellIndex = 0; cellIndex < collection.Count; ++cellIndex)
					{
						cellNumber = collection[cellIndex];
						newCellName = mosaicTileName + cellNumber.ToString();
						gridMosaic.CellFriendlyNames.Add(newCellName);
					}
					// As with rectangular grids, the saved names replace the defaults position by
					// position.
					InitializeNewTilingGridNames(gridMosaic, cellFriendlyNames);
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, tilingAutomationObjectNew, gridRectangular, gridMosaic, currentRowFriendlyNames, cTileName, arrTilesToBeScanned, rowEnumerator, list, nameEnumerator, i, k, tileRow, newRowNames, m, newRowName, cellFriendlyNames, mosaicTileName, collection, j, cellIndex, newCellName, cellNumber); throw; }
		}

		/// <summary>	   
		/// Method to set the name of all the columns and rows of tiling grid
		/// </summary>
		private static void InitializeNewTilingGridNames(ScanMaster.Data.Automation.Tiling.TilingAutomationObject tilingAutomationObjectNew, ScanMasterDesigner.Framework.EditorPreferences.TilingPreference tilingPreference, int tilingRows, int tilingColumns)
		{
			try
			{
				// Order matters: defaults come first, then the previous names, then preference
				// names here, so a later step wins at any position it covers. Grid types other
				// than the three below keep only the first step.
				InitializeNewTilingGridNames(tilingAutomationObjectNew);
				if (tilingAutomationObjectNew.TilingGrid.TilingGridType == TilingGridType.Rectangular)
				{
					// These direct casts throw InvalidCastException if the runtime type does not
					// match the reported grid type.
					InitializeNewTilingGridNames((ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid)tilingAutomationObjectNew.TilingGrid, tilingPreference.RowFriendlyNames);
				}
				else if (tilingAutomationObjectNew.TilingGrid.TilingGridType == TilingGridType.Mosaic)
				{
					// Mosaic grids take the preference's row lists flattened through the transpose
					// overload, which needs the row and column counts.
					InitializeNewTilingGridNames(((ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid)tilingAutomationObjectNew.TilingGrid).CellFriendlyNames, tilingPreference.RowFriendlyNames, tilingRows, tilingColumns);
				}
				else if (tilingAutomationObjectNew.TilingGrid.TilingGridType == TilingGridType.RectangularCommon)
				{
					InitializeNewTilingGridNames((ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid)tilingAutomationObjectNew.TilingGrid, tilingPreference.RowFriendlyNames);
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, tilingAutomationObjectNew, tilingPreference, tilingRows, tilingColumns); throw; }
		}
		
		/// <summary>
		/// Method to assign values from source to destination list
		/// </summary>
		/// <param name="destList"></param>
		/// <param name="sourceList"></param>
		private static void UpdateTilingGridRectangularRowFriendlyNames(IList<IList<String>> destList, IList<IList<String>> sourceList)
		{
			IEnumerator<IList<String>> rowEnumerator = null;
			List<String> destRow = null;
			IEnumerator<String> nameEnumerator = null;
			String name = null;
			try
			{
				// Makes a deep copy: each row is a new List, so later edits to the source rows do
				// not reach destList.
				destList.Clear();
				rowEnumerator = sourceList.GetEnumerator();
				try
				{
					while (rowEnumerator.MoveNext())
					{
						IList<String> destRowList = rowEnumerator.Current;
						destRow = new List<string>();
						destList.Add(destRow);
						nameEnumerator = destRowList.GetEnumerator();
						try
						{
							while (nameEnumerator.MoveNext())
							{
								name = nameEnumerator.Current;
								destRow.Add(name);
							}
						}
						finally
						{
							if (nameEnumerator != null)
							{
								nameEnumerator.Dispose();
							}
						}
					}
				}
				finally
				{
					if (rowEnumerator != null)
					{
						rowEnumerator.Dispose();
					}
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, destList, sourceList, rowEnumerator, destRow, nameEnumerator, name); throw; }
		}
		
		/// <summary>
		/// Method to update the count of tiling grid rows and columns 
		/// </summary>
		private static void InitializeNewTilingGridNames(IList<String> destList, IList<IList<String>> sourceList, int tilingRows, int tilingColumns)
		{
			int row = 0, col = 0, count = 0;
			IList<String> list = null;
			try
			{
				// Tranpose the array
				row = 0;
				col = 0;
				count = 0;
				// Source rows are read beyond neither tilingRows nor the source count, and entries
				// beyond neither tilingColumns nor the row length.
				while (row < tilingRows && row < sourceList.Count)
				{
					count = 0;
					list = sourceList[row];
					while (count < tilingColumns && count < list.Count)
					{
						// Row-major source, column-major target. Example: tilingRows 2,
						// source[1][2] goes to index 2 * 2 + 1 = 5.
						col = count * tilingRows + row;
						// The indexer assigns and does not add, so destList must already hold an
						// entry at every computed index.
						destList[col] = list[count];
						count++;
					}
					row++;
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, destList, sourceList, tilingRows, tilingColumns, row, col, count, list); throw; }
		}
		
		/// <summary>
		/// Method to initialize rectangular row friendly names
		/// </summary>
		private static void InitializeNewTilingGridNames(ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid rectTilingGrid, IList<IList<String>> temporaryRowTilingList)
		{
			int row = 0;
			IList<string> currentRowList = null, previousRowList = null;
			int w = 0;
			string temp = null;
			try
			{
				row = 0;
				// Copies only where both the row and the column exist in the grid. Extra source
				// rows or entries are ignored, and the grid's name layout never changes size.
				// Example: three source rows over a two-row grid leave the third unused.
				while (row < temporaryRowTilingList.Count)
				{
					if (row < rectTilingGrid.RowFriendlyNames.Count)
					{
						currentRowList = temporaryRowTilingList[row];
						previousRowList = rectTilingGrid.RowFriendlyNames[row];
						w = 0;
						while (w < currentRowList.Count)
						{
							if (w < previousRowList.Count)
							{
								temp = currentRowList[w];
								previousRowList[w] = temp;
							}
							w += 1;
						}
					}
					row += 1;
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, rectTilingGrid, temporaryRowTilingList, row, currentRowList, previousRowList, w, temp); throw; }
		}

		/// <summary>
		/// Method to initialize mosaic row friendly names
		/// </summary>
		private static void InitializeNewTilingGridNames(ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid mosaicTilingGrid, IList<String> cellFriendlyNames)
		{
			int col = 0;
			String temp = null;
			try
			{
				col = 0;
				// Same position-by-position overwrite for a flat list; surplus source names are
				// ignored.
				while (col < cellFriendlyNames.Count)
				{
					if (col < mosaicTilingGrid.CellFriendlyNames.Count)
					{
						temp = cellFriendlyNames[col];
						mosaicTilingGrid.CellFriendlyNames[col] = temp;
					}
					col += 1;
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, mosaicTilingGrid, cellFriendlyNames, col, temp); throw; }
		}
		
		/// <summary>
		/// Method to end the current editing session of the grid in the cell editing tile tab
		/// </summary>
		private void EndActiveGridEditing()
		{
			try
			{
				// With no cell editing view model this does nothing.
				if (this.CellEditingVM != null)
				{
					this.CellEditingVM.EndActiveGridEditing();
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this); throw; }
		}

		/// <summary>
		/// Method to init the laser variable service in the laser power vm
		/// </summary>
		private static void LaserVariableServiceRefresh(ScanMaster.Data.Automation.Tiling.TilingAutomationObject tilingAutomationObject, CanvasOperationUIElement canvasOperationUIElement, ScanMaster.Data.Laser.ILaserVariableService laserVariableService, bool forNewTilingVariable)
		{
			try
			{
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, tilingAutomationObject, canvasOperationUIElement, laserVariableService, forNewTilingVariable); throw; }
		}

		/// <summary>
		/// Method to update the active view
		/// </summary>
		private void UpdateActiveView()
		{
			try
			{
				// Workspace 2D visibility changes
				this.A.TwoDScanProjectService.Workspace2DVM.GetImageLayer<TilingImageLayer>().IsVisible = this.SelectedIndex == 0;
				this.A.TwoDScanProjectService.Workspace2DVM.GetImageLayer<InputOutputImageLayer>().IsVisible = this.SelectedIndex == 1;
				this.A.TwoDScanProjectService.Workspace2DVM.GetImageLayer<CustomShapeImageLayer>().IsVisible = this.SelectedIndex == 2;

				// Update the undo/redo stack
				if (this.SelectedIndex == 3) this.dlg = this.CellEditingVM.UndoRedoStack;
				else this.dlg = this.dkw.UndoRedoStack;
				
				// Refresh the undo/redo history and the commands
				this.InvokeRefreshUndoRedoHistoryTable();
				this.dky.InvokeCanExecuteChanged();
				this.dla.InvokeCanExecuteChanged();
				this.dkz.InvokeCanExecuteChanged();
				this.dlb.InvokeCanExecuteChanged();
				this.dld.InvokeCanExecuteChanged();
				this.dlc.InvokeCanExecuteChanged();
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this); throw; }
		}
		
		/// <summary>
		/// Callback method to indicate that automation selection process has ended
		/// </summary>
		private void CellSelectionEndedCallback(object sender, ScanMaster.Automation.Tiling.CellSelctionData cellSeletionData)
		{
			try
			{
				// The selection is copied before the redraw so the repaint shows it.
				this.AssignTilingGridCellSelection(cellSeletionData);
				this.InvalidateVisual();
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, sender, cellSeletionData); throw; }
		}

		/// <summary>
		/// Method to copy the cell selection from cell selction data to tiling automation object
		/// </summary>
		public void AssignTilingGridCellSelection(ScanMaster.Automation.Tiling.CellSelctionData cellSelctionData)
		{
			ScanMaster.Data.Automation.Tiling.TilingGridBase tilingGrid = null;
			ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid rectTilingGrid = null;
			ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid mosaicTilingGrid = null;
			int cellIndex = 0;
			try
			{
				// When SelectionDataIgnore is set, the grid keeps its previous selection entirely.
				if (!cellSelctionData.SelectionDataIgnore)
				{
					tilingGrid = this.TilingAutomationObject.TilingGrid;
					rectTilingGrid = tilingGrid as ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid;
					mosaicTilingGrid = tilingGrid as ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid;

					if (rectTilingGrid != null)
					{
						rectTilingGrid.MarkingHeadSelectionMode = cellSelctionData.SelectionMode;
						rectTilingGrid.MarkingHeadSelectedRowIndex = cellSelctionData.SelectionRowIndex;
						rectTilingGrid.MarkingHeadSelectedColumnIndex = cellSelctionData.SelectionColumnIndex;
					}
					else if (mosaicTilingGrid != null)
					{
						// A mosaic grid keeps a single selected cell index, the first in the list,
						// and leaves it unchanged when the list is empty.
						mosaicTilingGrid.MarkingHeadSelectionMode = cellSelctionData.SelectionMode;

						if (cellSelctionData.SelectedCellList.Count > 0)
							mosaicTilingGrid.MarkingHeadSelectedCellIndex = cellSelctionData.SelectedCellList[0];
					}

					// Runs for any grid type. The list is replaced in selection order and
					// duplicates are kept. Example: [4, 7] gives [4, 7], and a mosaic index of 4.
					tilingGrid.MarkingHeadSelectedFaceNumberList.Clear();

					cellIndex = 0;
					while (cellIndex < cellSelctionData.SelectedCellList.Count)
					{
						tilingGrid.MarkingHeadSelectedFaceNumberList.Add(cellSelctionData.SelectedCellList[cellIndex]);
						cellIndex = cellIndex + 1;
					}
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, cellSelctionData, tilingGrid, rectTilingGrid, mosaicTilingGrid, cellIndex); throw; }
		}
		
		/// <summary>
		/// Update the total part size from the bounding box of the associated images
		/// </summary>
		private void SetRectangularColumnsRows(bool forNewTilingGrid)
		{
			IxtadorRectangle tileBoundingRect = null;
			float totalPartSize = 1.0f;
			try
			{
				// Example: a 120 x 80 box in OuterCellHeight mode gives 80, and any arrange mode
				// other than the two outer ones gives 0.
				tileBoundingRect = GetBoundingRectangle();

				if (tileBoundingRect != null)
				{
					if (this.TilingAutomationObject.TilingGrid.CellGridInfo.CellArrangeMode == TilingCellSizeMode.OuterCellWidth)
					{
						totalPartSize = tileBoundingRect.Width;
					}
					else if (this.TilingAutomationObject.TilingGrid.CellGridInfo.CellArrangeMode == TilingCellSizeMode.OuterCellHeight)
					{
						totalPartSize = tileBoundingRect.Height;
					}
					else
					{
						totalPartSize = 0.0f;
					}
				}
				else
				{
					// With no associated bounds the size falls back to 1.
					totalPartSize = 1.0f;
				}

				// Assign to public property
				if (forNewTilingGrid)
				{
					this.TotalPartSize = totalPartSize;
					return;
				}

				this.TilingAutomationObject.TotalPartSize = totalPartSize;
				this.RaisePropertyChanged<float>(() => this.TotalPartSize);
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, forNewTilingGrid, tileBoundingRect, totalPartSize); throw; }
		}

		/// <summary>
		/// Method to get the bounding rectangle of the associated images
		/// </summary>
		/// <returns></returns>
		private IxtadorRectangle GetBoundingRectangle()
		{
			IxtadorRectangle boundingRect = null;
			List<ScanMaster.Data.Image2D.ScanImage> list = null;
			int iter = 0;
			IxtadorRectangle rectangle = null;
			float scaleFactor = 0.0f;

			try
			{
				boundingRect = null;
				// Returns null when the list is empty or no image yields a box.
				list = AutomationObjectExtension.GetAssociatedImages2dForTiling(this.TilingAutomationObject, this.A.ScanProject);
				
				// Get the bounding box for each associated image2D and combine them to form the max bounding box
				for (iter = 0; iter < list.Count; iter++)
				{
					rectangle = ScanMaster.Automation.Tiling.TilingUtil.CalculateBoundingBoxForFilteredShapes(list[iter].ShapeDocument);
					if (rectangle != null)
					{
						// Compute the scale factor to convert it to the project's default unit
						scaleFactor = Unit.ConvertToUnits(list[iter].ShapeDocument.Units, this.A.ScanProject.ProjectSettings.DefaultUnit, 1);

						// Scale the bounding box to the project's default unit
						rectangle.LowerLeftPoint.Scale(scaleFactor);
						rectangle.UpperRightPoint.Scale(scaleFactor);

						// The first non-null box seeds the result, and continue avoids joining it
						// with itself.
						if (boundingRect == null)
						{
							boundingRect = rectangle;
							continue;
						}

						// The box grows by union, image by image.
						boundingRect = boundingRect.Union(rectangle);
					}
				}

				return boundingRect;
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, boundingRect, list, iter, rectangle, scaleFactor); throw; }
		}

		/// <summary>
		/// Method to update the canvas when an application preference has changed
		/// </summary>
		private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
		{
			try
			{
				// Passes the changed property's name together with this.dkw.
				CanvasConfigurationUtility.UpdateCanvasProperties(this.dkw, e.ChangedPropertyName);
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, sender, e); throw; }
		}

		/// <summary>
		/// Method to react on a change of the canvas viewport
		/// </summary>
		private void OnViewportChanged(object sender, ViewportChangeEventArgs e)
		{
			try
			{
				this.RefreshViewport();
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, sender, e); throw; }
		}

		/// <summary>
		/// Method to attach the tiling shapes and operation factories to the canvases
		/// </summary>
		public bool InitializeTilingCanvases(ScanMaster.Data.Automation.Tiling.TilingAutomationObject tilingAutomationObject)
		{
			try
			{
				// Two shapes are created: one in Tiling mode on this.dkw, and one in CellEditing
				// mode on the cell editor's canvas.
				this.TilingShapesView = new TilingCustomShape(this, TilingEditMode.Tiling, this.A);
				this.dkw.AddCustomShape(this.TilingShapesView);
				this.dle = new TilingCustomShape(this, TilingEditMode.CellEditing, this.A);
				this.CellEditingVM.TilingCellEditorControl.Canvas.AddCustomShape(this.dle);
				// Each canvas gets its own factory instance, built from the same arguments.
				this.dkw.SetCanvasOperationActionFactory(new TilingCanvasOperationActionFactory(this, this.A, this.dkw, this.dkv));
				this.CellEditingVM.TilingCellEditorControl.Canvas.SetCanvasOperationActionFactory(new TilingCanvasOperationActionFactory(this, this.A, this.dkw, this.dkv));
				// Shapes and factories are attached first, so the update, event registration,
				// command states and refresh that follow find them in place.
				this.UpdateTilingShapes(true);
				this.RegisterCanvasEvents();
				this.UpdateCommandStates();
				this.RefreshTilingView();
				// Failures throw instead of returning false.
				return true;
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, tilingAutomationObject); throw; }
		}

		/// <summary>
		/// Method to check whether an automation command can be executed
		/// </summary>
		public override bool IInvokeCanExecuteChanged(AutomationCommandType code, object parameter)
		{
			try
			{
				switch (code)
				{
					case AutomationCommandType.RefreshAutomationSelection:
						// Example: RefreshAutomationSelection is enabled only while the code view
						// is selected.
						if (this.CodeViewSelected) return true;
						else return false;

					case AutomationCommandType.RefreshUndoRedoHistoryTable:
					case AutomationCommandType.AssignActiveImageData:
						return true;

					case AutomationCommandType.Undo:
						return this.CanUndo;

					case AutomationCommandType.Redo:
						return this.CanRedo;

					case AutomationCommandType.FitToScreen:
					case AutomationCommandType.WorkspaceRefresh:
					case AutomationCommandType.CenterOnAutomationObject:
					case AutomationCommandType.ShowOrigin:
					case AutomationCommandType.ZoomIn:
					case AutomationCommandType.ZoomOut:
					case AutomationCommandType.ZoomToSelection:
						// View commands need an active tiling view and a selected canvas
						// container.
						if (this.IsTilingViewActive) return this.SelectedCanvasContainer != null;
						return false;

					case AutomationCommandType.TilingCommand:
						// The parameter is unboxed to TilingCommandType. A null or differently
						// typed value throws, and is logged and rethrown.
						switch ((TilingCommandType)parameter)
						{
							case TilingCommandType.EnterEditMode:
							case TilingCommandType.RefreshTilingGridCellSelection:
								return this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.TilingView;

							case TilingCommandType.LeaveEditMode:
							case TilingCommandType.BackToTiling:
								return this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.CellEditModeView;

							case TilingCommandType.EnableCell:
							case TilingCommandType.DisableCell:
								return this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.CellEditModeView;

							case TilingCommandType.AddRow:
							case TilingCommandType.AddColumn:
							case TilingCommandType.DeleteRow:
							case TilingCommandType.DeleteColumn:
							case TilingCommandType.DuplicateTile:
							case TilingCommandType.RevertGridName:
								// Grid editing needs the tiling modify permission and the cell
								// edit view. Example: AddRow with permission gives true in
								// CellEditModeView and false in TilingView.
								if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify))
								{
									return this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.CellEditModeView;
								}
								else return false;

							case TilingCommandType.InsertTiling:
								if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify))
								{
									return this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.TilingView;
								}
								else return false;
						}

						// Reached for tiling commands not listed above: disabled in cell edit view
						// or for any grid type other than Rectangular, including RectangularCommon
						// and Mosaic; otherwise the modify permission decides.
						if (this.TilingViewMode == ScanMaster.Automation.Tiling.TilingViewType.CellEditModeView || this.TilingAutomationObject.TilingGrid.TilingGridType != ScanMaster.Data.Automation.Tiling.TilingGridType.Rectangular)
						{
							return false;
						}
						return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify);

					default:
						// Command types not listed are always disabled.
						return false;
				}
			}
			catch (Exception ex) { ExceptionLogger.Log(ex, this, code, parameter); throw; }
		}
	}
}
