/*
 * Edits the offsets, angle, marking switch and image inclusion of the cells in the tray held by
 * the tray-marking editor services, for whichever cells the selected adjustment mode and row,
 * column or cell choices pick. RefreshView reads the picked cells into nullable edit properties
 * and rebuilds the image list, using null where the cells disagree. Setting an edit property, or
 * reaching HandleSelectedChanged, calls ApplyChanges unless SuspendObjectUpdate is set, and
 * ApplyChanges dispatches on the mode to a whole-tray, single-cell, pattern or affected-cell
 * writer. Each writer clones the tray object first and writes only non-null values. Changing a
 * row, column or mode only reloads the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Data.Image2D;

namespace A
{
	internal class TrayCellEditorViewModel : PropertyStoreViewModelBase, ImageTemplateColumnResource
	{
		public TrayCellEditorViewModel(ITrayMarkingEditorServices editorServices, IScanProjectContext projectServices)
		{
			this.TrayMarkingEditorServices = editorServices;
			this.projectServices = projectServices;
			this.SelectedCellIndexes = new List<CellIndex>();
			this.RowList = new ObservableCollection<int>();
			this.ColumnList = new ObservableCollection<int>();
			this.ToRowList = new ObservableCollection<int>();
			this.ToColumnList = new ObservableCollection<int>();
			this.TrayCellImageDataCollection = new ObservableCollection<ImageTemplateColumnItem>();
			// Both services and all collections are set up before this call because setting
			// SelectedMode inside it runs RefreshView, which reads the tray through
			// TrayMarkingEditorServices, the scan images through projectServices and refills
			// TrayCellImageDataCollection; RefreshRowLists and RefreshColumnLists then fill the
			// row and column lists.
			this.InitializeModes();
		}

		/// <summary>
		/// Read through TrayMarkingEditorServices on every access, not cached, so each method acts
		/// on whatever object the services hold at the time of the call.
		/// </summary>
		private TrayMarkingAutomationObject TrayMarkingObject
		{
			get
			{
				try
				{
					return this.TrayMarkingEditorServices.TrayMarkingObject;
				}
				catch (Exception exception)
				{
					// Every member of this class follows this pattern: the catch hands the
					// exception, this instance and the locals in scope to QPK, then the bare throw
					// rethrows the same exception with its stack trace kept.
					QPK.A(exception, this);
					throw;
				}
			}
		}

		/// <summary>
		/// When true, RefreshView returns at once, so changes to the selected row, column or mode
		/// neither reload the edit values nor update the tray layout. Held in a plain field, not in
		/// the property store.
		/// </summary>
		public bool SuspendViewUpdate
		{
			get
			{
				try
				{
					return this.suspendViewUpdate;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.suspendViewUpdate = value;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// When true, setting an edit property or reaching HandleSelectedChanged stores the value
		/// without writing anything into the tray. RefreshView saves this flag, assigns it for the
		/// duration of LoadSelectedCellValues and restores it afterwards.
		/// </summary>
		public bool SuspendObjectUpdate
		{
			get
			{
				try
				{
					return this.suspendObjectUpdate;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.suspendObjectUpdate = value;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The list IsCellAffected searches for the one-by-one selection mode. ToggleCellSelection
		/// and ClearCellSelection change it in place, so those edits do not go through this setter.
		/// </summary>
		public List<CellIndex> SelectedCellIndexes
		{
			get
			{
				try
				{
					return base.GetFromStore<List<CellIndex>>(() => this.SelectedCellIndexes);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<List<CellIndex>>(() => this.SelectedCellIndexes, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Null means the picked cells do not share one total horizontal offset; every writer skips
		/// a null value and leaves each cell's own offset alone.
		/// </summary>
		public float? HorizontalOffset
		{
			get
			{
				try
				{
					return base.GetFromStore<float?>(() => this.HorizontalOffset);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<float?>(() => this.HorizontalOffset, value);
					// A null value still reaches ApplyChanges: this field is skipped, but when the
					// mode maps to a writer the other non-null edit values and the image choices
					// are written again and a change is recorded.
					if (!this.SuspendObjectUpdate)
					{
						this.ApplyChanges();
					}
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public float? VerticalOffset
		{
			get
			{
				try
				{
					return base.GetFromStore<float?>(() => this.VerticalOffset);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<float?>(() => this.VerticalOffset, value);
					if (!this.SuspendObjectUpdate)
					{
						this.ApplyChanges();
					}
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public float? CellAngle
		{
			get
			{
				try
				{
					return base.GetFromStore<float?>(() => this.CellAngle);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<float?>(() => this.CellAngle, value);
					if (!this.SuspendObjectUpdate)
					{
						this.ApplyChanges();
					}
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public bool? MarkingEnabled
		{
			get
			{
				try
				{
					return base.GetFromStore<bool?>(() => this.MarkingEnabled);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<bool?>(() => this.MarkingEnabled, value);
					// Unlike the three float setters, a null here does not call ApplyChanges, so
					// loading a mixed marking state writes nothing even when object updates are
					// not suspended.
					if (!this.SuspendObjectUpdate && value != null)
					{
						this.ApplyChanges();
					}
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Changing the selected row only reloads the view for the newly picked cells and writes
		/// nothing into the tray; the other three index properties behave the same way.
		/// </summary>
		public int SelectedRowIndex
		{
			get
			{
				try
				{
					return base.GetFromStore<int>(() => this.SelectedRowIndex);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<int>(() => this.SelectedRowIndex, value);
					this.RefreshView();
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public int SelectedColumnIndex
		{
			get
			{
				try
				{
					return base.GetFromStore<int>(() => this.SelectedColumnIndex);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<int>(() => this.SelectedColumnIndex, value);
					this.RefreshView();
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public int SelectedToRowIndex
		{
			get
			{
				try
				{
					return base.GetFromStore<int>(() => this.SelectedToRowIndex);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<int>(() => this.SelectedToRowIndex, value);
					this.RefreshView();
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public int SelectedToColumnIndex
		{
			get
			{
				try
				{
					return base.GetFromStore<int>(() => this.SelectedToColumnIndex);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<int>(() => this.SelectedToColumnIndex, value);
					this.RefreshView();
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public CellAdjustmentMode SelectedMode
		{
			get
			{
				try
				{
					return base.GetFromStore<CellAdjustmentMode>(() => this.SelectedMode);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					// The mode list is adjusted before the mode is stored: when the new mode
					// equals ROK.A(130590), a key from ROK.A is added with the
					// MJJ.TrayView_MultipleCells label if that key is missing; for any other mode
					// a ROK.A key is removed if present.
					if ((int)value == ROK.A(130590))
					{
						if (!this.CellAdjustmentModes.ContainsKey((CellAdjustmentMode)ROK.A(130594)))
						{
							this.CellAdjustmentModes.Add((CellAdjustmentMode)ROK.A(130598), MJJ.TrayView_MultipleCells);
						}
					}
					else if (this.CellAdjustmentModes.ContainsKey((CellAdjustmentMode)ROK.A(130602)))
					{
						this.CellAdjustmentModes.Remove((CellAdjustmentMode)ROK.A(130606));
					}
					// The dictionary was changed in place, so the store is not set again; this
					// explicit notification makes bindings read the changed entries.
					base.RaisePropertyChanged<Dictionary<CellAdjustmentMode, string>>(() => this.CellAdjustmentModes);
					base.SetToStore<CellAdjustmentMode>(() => this.SelectedMode, value);
					// Runs after the mode is stored, so the reload picks the cells of the new
					// mode.
					this.RefreshView();
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public ITrayMarkingEditorServices TrayMarkingEditorServices
		{
			get
			{
				try
				{
					return this.trayMarkingEditorServices;
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.trayMarkingEditorServices = value;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Rebuilt from the project's scan images on each load; each item carries a tri-state
		/// IsSelected where null means only some of the picked cells include that image.
		/// </summary>
		public ObservableCollection<ImageTemplateColumnItem> TrayCellImageDataCollection
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<ImageTemplateColumnItem>>(() => this.TrayCellImageDataCollection);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<ImageTemplateColumnItem>>(() => this.TrayCellImageDataCollection, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Maps each adjustment mode to its display label from MJJ; built in InitializeModes and
		/// changed by the SelectedMode setter.
		/// </summary>
		public Dictionary<CellAdjustmentMode, string> CellAdjustmentModes
		{
			get
			{
				try
				{
					return base.GetFromStore<Dictionary<CellAdjustmentMode, string>>(() => this.CellAdjustmentModes);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<CellAdjustmentMode, string>>(() => this.CellAdjustmentModes, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Filled by RefreshRowLists with the same values as ToRowList; both are cleared and
		/// refilled in place whenever the row lists are rebuilt.
		/// </summary>
		public ObservableCollection<int> RowList
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<int>>(() => this.RowList);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<int>>(() => this.RowList, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public ObservableCollection<int> ColumnList
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<int>>(() => this.ColumnList);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<int>>(() => this.ColumnList, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public ObservableCollection<int> ToRowList
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<int>>(() => this.ToRowList);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<int>>(() => this.ToRowList, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		public ObservableCollection<int> ToColumnList
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<int>>(() => this.ToColumnList);
				}
				catch (Exception exception)
				{
					QPK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<int>>(() => this.ToColumnList, value);
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Reloads the edit values from the cells the current mode picks, then asks the services to
		/// update the tray layout. The object-update flag is changed around the load because
		/// LoadSelectedCellValues sets the edit properties, whose setters call ApplyChanges unless
		/// SuspendObjectUpdate is set.
		/// </summary>
		public void RefreshView()
		{
			bool wasSuspended = default(bool);
			try
			{
				if (!this.SuspendViewUpdate)
				{
					// The previous value is saved so that a flag the caller had already set is
					// still in place after the reload.
					wasSuspended = this.SuspendObjectUpdate;
					this.SuspendObjectUpdate = ROK.A(130610) != 0;
					this.LoadSelectedCellValues();
					this.TrayMarkingEditorServices.UpdateTrayLayout();
					this.SuspendObjectUpdate = wasSuspended;
				}
			}
			catch (Exception exception)
			{
				QPK.D(exception, this, wasSuspended);
				throw;
			}
		}

		/// <summary>
		/// Adds the cell at row and column to SelectedCellIndexes, or removes it if it is already
		/// listed.
		/// </summary>
		internal void ToggleCellSelection(int row, int column)
		{
			CellIndex existing = default(CellIndex);
			try
			{
				// Outside the matching mode, the cells the current mode affects are copied into
				// the set first. A later toggle then starts from what the user already sees
				// selected. Cells already in the set are not added again.
				if ((int)this.SelectedMode != ROK.A(130614))
				{
					this.SelectedCellIndexes.AddRange(this.TrayMarkingObject.MarkingTray.CellList
						.Where(cell => this.IsCellAffected(cell))
						.Select(cell => TrayMarkingHelper.GetCellIndex(this.TrayMarkingObject, cell))
						.Where(added => !this.SelectedCellIndexes.Any(selected => selected.RowIndex == added.RowIndex && selected.ColumnIndex == added.ColumnIndex))
						.ToList());
				}
				// Entries are matched by their row and column values; FirstOrDefault yields null
				// when none matches, and then a new CellIndex is added. Example: with (1,2)
				// listed, toggling (1,2) removes it and toggling it again adds a fresh (1,2).
				existing = this.SelectedCellIndexes
					.Where(index => index.RowIndex == row ? index.ColumnIndex == column : ROK.A(171133) != 0)
					.FirstOrDefault<CellIndex>();
				if (existing != null)
				{
					this.SelectedCellIndexes.Remove(existing);
					return;
				}
				this.SelectedCellIndexes.Add(new CellIndex(row, column));
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, row, column, existing);
				throw;
			}
		}

		/// <summary>
		/// Empties the list in place without reloading the view, so the edit values shown stay as
		/// they were until the next RefreshView.
		/// </summary>
		internal void ClearCellSelection()
		{
			try
			{
				this.SelectedCellIndexes.Clear();
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		/// <summary>
		/// Rebuilds the row and column lists from the tray's current counts, then reloads the view.
		/// </summary>
		internal void RefreshTrayLayout()
		{
			try
			{
				// Each selected-index assignment inside RefreshRowLists and RefreshColumnLists
				// runs RefreshView itself, so the view reloads several times here; the last call
				// reads the final indexes.
				this.RefreshRowLists();
				this.RefreshColumnLists();
				this.RefreshView();
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		/// <summary>
		/// Fills the mode dictionary with nine labelled entries, then sets SelectedMode, whose
		/// setter may add or remove one more entry and runs RefreshView, and finally builds the row
		/// and column lists, whose index assignments reload the view again.
		/// </summary>
		private void InitializeModes()
		{
			try
			{
				this.CellAdjustmentModes = new Dictionary<CellAdjustmentMode, string>
				{
					{
						(CellAdjustmentMode)ROK.A(130618),
						MJJ.CellAdjustmentMode_All
					},
					{
						(CellAdjustmentMode)ROK.A(130622),
						MJJ.CellAdjustmentMode_EvenColumns
					},
					{
						(CellAdjustmentMode)ROK.A(130626),
						MJJ.CellAdjustmentMode_EvenRows
					},
					{
						(CellAdjustmentMode)ROK.A(130630),
						MJJ.CellAdjustmentMode_OddColumns
					},
					{
						(CellAdjustmentMode)ROK.A(130634),
						MJJ.CellAdjustmentMode_OddRows
					},
					{
						(CellAdjustmentMode)ROK.A(130638),
						MJJ.CellAdjustmentMode_RectangularRegion
					},
					{
						(CellAdjustmentMode)ROK.A(130642),
						MJJ.CellAdjustmentMode_SingleCell
					},
					{
						(CellAdjustmentMode)ROK.A(130646),
						MJJ.CellAdjustmentMode_SpecificColumn
					},
					{
						(CellAdjustmentMode)ROK.A(130650),
						MJJ.CellAdjustmentMode_SpecificRow
					}
				};
				this.SelectedMode = (CellAdjustmentMode)ROK.A(130654);
				this.RefreshRowLists();
				this.RefreshColumnLists();
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		private void RefreshColumnLists()
		{
			int fromColumn = default(int);
			int toColumn = default(int);
			int i = default(int);
			try
			{
				// The current selections are read before the lists are cleared so that, once the
				// lists are refilled, an index still in range can be put back.
				fromColumn = this.SelectedColumnIndex;
				toColumn = this.SelectedToColumnIndex;
				this.ColumnList.Clear();
				this.ToColumnList.Clear();
				// The loop runs up to and including ColumnCount, so the list length depends on the
				// start value from ROK.A(130658) as well as on the count.
				for (i = ROK.A(130658); i <= this.TrayMarkingObject.MarkingTray.ColumnCount; i += ROK.A(130662))
				{
					this.ColumnList.Add(i);
					this.ToColumnList.Add(i);
				}
				// An index below the ROK lower bound, or not below the list's Count, is replaced
				// by a ROK default; otherwise the old value is assigned again, which still runs
				// RefreshView.
				if (fromColumn < ROK.A(130666) || fromColumn >= this.ColumnList.Count)
				{
					this.SelectedColumnIndex = ROK.A(130670);
				}
				else
				{
					this.SelectedColumnIndex = fromColumn;
				}
				if (toColumn < ROK.A(130674) || toColumn >= this.ColumnList.Count)
				{
					this.SelectedToColumnIndex = ROK.A(130678);
				}
				else
				{
					this.SelectedToColumnIndex = toColumn;
				}
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, fromColumn, toColumn, i);
				throw;
			}
		}

		/// <summary>
		/// Mirrors RefreshColumnLists for rows, using RowCount; the first test is written as the
		/// in-range case but has the same effect.
		/// </summary>
		private void RefreshRowLists()
		{
			int fromRow = default(int);
			int toRow = default(int);
			int i = default(int);
			try
			{
				fromRow = this.SelectedRowIndex;
				toRow = this.SelectedToRowIndex;
				this.RowList.Clear();
				this.ToRowList.Clear();
				for (i = ROK.A(130682); i <= this.TrayMarkingObject.MarkingTray.RowCount; i += ROK.A(130686))
				{
					this.RowList.Add(i);
					this.ToRowList.Add(i);
				}
				if (fromRow >= ROK.A(130690) && fromRow < this.RowList.Count)
				{
					this.SelectedRowIndex = fromRow;
				}
				else
				{
					this.SelectedRowIndex = ROK.A(130694);
				}
				if (toRow < ROK.A(130698) || toRow >= this.RowList.Count)
				{
					this.SelectedToRowIndex = ROK.A(130702);
				}
				else
				{
					this.SelectedToRowIndex = toRow;
				}
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, fromRow, toRow, i);
				throw;
			}
		}

		/// <summary>
		/// Reads the values shared by the cells IsCellAffected picks into the four edit properties
		/// and rebuilds the image list; each property gets the common value when all picked cells
		/// agree, and null when they differ.
		/// </summary>
		private void LoadSelectedCellValues()
		{
			IEnumerable<CellBase> cells = default(IEnumerable<CellBase>);
			float? value = default(float?);
			bool? flag = default(bool?);
			IEnumerator<ScanImage> enumerator = default(IEnumerator<ScanImage>);
			ScanImage scanImage = default(ScanImage);
			bool allContain = default(bool);
			ImageTemplateColumnItem imageData = default(ImageTemplateColumnItem);
			try
			{
				// Skipped entirely when the tray holds no more cells than the ROK threshold,
				// leaving the previous edit values and image list in place.
				if (this.TrayMarkingObject.MarkingTray.CellList.Count > ROK.A(130706))
				{
					// The Where is deferred, so IsCellAffected runs again over the whole cell list
					// for every AreAllSame, FirstOrDefault, Any and All below.
					cells = this.TrayMarkingObject.MarkingTray.CellList.Where(cell => this.IsCellAffected(cell));
					// Totals include the row and column shifts. Example: OffsetX 0.5 with column
					// shift 2 and row shift 1 gives 3.5 for that cell; if every picked cell gives
					// 3.5, HorizontalOffset becomes 3.5, else null.
					if (cells.AreAllSame(cell => this.GetTotalHorizontalOffset(cell)))
					{
						value = new float?(this.GetTotalHorizontalOffset(cells.FirstOrDefault<CellBase>()));
					}
					else
					{
						value = null;
					}
					// These setters call ApplyChanges unless SuspendObjectUpdate is set, which is
					// why RefreshView changes that flag around this method.
					this.HorizontalOffset = value;
					if (cells.AreAllSame(cell => this.GetTotalVerticalOffset(cell)))
					{
						value = new float?(this.GetTotalVerticalOffset(cells.FirstOrDefault<CellBase>()));
					}
					else
					{
						value = null;
					}
					this.VerticalOffset = value;
					if (cells.AreAllSame((CellBase cell) => cell.Angle))
					{
						value = new float?(cells.FirstOrDefault<CellBase>().Angle);
					}
					else
					{
						value = null;
					}
					this.CellAngle = value;
					if (cells.AreAllSame((CellBase cell) => cell.Marking))
					{
						flag = new bool?(cells.FirstOrDefault<CellBase>().Marking);
					}
					else
					{
						flag = null;
					}
					this.MarkingEnabled = flag;
					// The collection is cleared and refilled, so items from an earlier load are
					// replaced by new objects.
					this.TrayCellImageDataCollection.Clear();
					enumerator = this.projectServices.ScanProject.ScanImageList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							scanImage = enumerator.Current;
							// Any and All decide the item's tri-state: an image held by some but
							// not all picked cells gets null, which the writers treat as leave
							// unchanged, and an image held by all or by none gets a fixed bool
							// from ROK.
							bool anyContains = cells.Any(cell => CellBaseExtensions.GetInclusionList(cell, this.TrayMarkingObject).Contains(scanImage.Id));
							allContain = cells.All(cell => CellBaseExtensions.GetInclusionList(cell, this.TrayMarkingObject).Contains(scanImage.Id));
							// Each item receives this view model as its
							// ImageTemplateColumnResource, whose HandleSelectedChanged applies
							// changes unless SuspendObjectUpdate is set.
							imageData = new ImageTemplateColumnItem(this)
							{
								Name = scanImage.DocumentName,
								ScanImageId = scanImage.Id
							};
							if (anyContains)
							{
								bool? isSelected;
								if (!allContain)
								{
									flag = null;
									isSelected = flag;
								}
								else
								{
									isSelected = new bool?(ROK.A(130710) != 0);
								}
								imageData.IsSelected = isSelected;
							}
							else
							{
								imageData.IsSelected = new bool?(ROK.A(130714) != 0);
							}
							this.TrayCellImageDataCollection.Add(imageData);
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
			}
			catch (Exception exception)
			{
				QPK.G(exception, this, cells, value, flag, enumerator, scanImage, allContain, imageData);
				throw;
			}
		}

		/// <summary>
		/// Maps the cell to its row and column through TrayMarkingHelper and tests that index.
		/// </summary>
		public bool IsCellAffected(CellBase cell)
		{
			CellIndex cellIndex = default(CellIndex);
			try
			{
				cellIndex = TrayMarkingHelper.GetCellIndex(this.TrayMarkingObject, cell);
				return this.IsCellAffected(cellIndex);
			}
			catch (Exception exception)
			{
				QPK.B(exception, this, cell, cellIndex);
				throw;
			}
		}

		/// <summary>
		/// Decides whether the cell at index belongs to the current mode's selection. The switch
		/// key is the mode minus ROK.A(130718); the remainder cases test a row or column index
		/// against ROK divisors and values, and unmatched modes fall to a ROK default.
		/// </summary>
		internal bool IsCellAffected(CellIndex index)
		{
			int minRow = default(int);
			int maxRow = default(int);
			int minColumn = default(int);
			int maxColumn = default(int);
			CellAdjustmentMode selectedMode = default(CellAdjustmentMode);
			try
			{
				selectedMode = this.SelectedMode;
				switch ((int)selectedMode - ROK.A(130718))
				{
				case 0:
					return ROK.A(130722) != 0;
				case 4:
					return (uint)(index.ColumnIndex % ROK.A(130726)) > (uint)ROK.A(130730);
				case 2:
					return (uint)(index.RowIndex % ROK.A(130734)) > (uint)ROK.A(130738);
				case 5:
					return index.ColumnIndex % ROK.A(130742) == ROK.A(130746);
				case 3:
					return index.RowIndex % ROK.A(130750) == ROK.A(130754);
				case 1:
					// Matches only the one cell at SelectedRowIndex and SelectedColumnIndex.
					if (index.RowIndex == this.SelectedRowIndex && index.ColumnIndex == this.SelectedColumnIndex)
					{
						return ROK.A(130758) != 0;
					}
					return ROK.A(130762) != 0;
				case 7:
					return index.ColumnIndex == this.SelectedColumnIndex;
				case 6:
					return index.RowIndex == this.SelectedRowIndex;
				// A rectangle whose corners may be given in either order, with inclusive bounds.
				// Example: rows 3 and 1 with columns 0 and 2 give rows 1 to 3 and columns 0 to 2,
				// nine cells.
				case 8:
					minRow = Math.Min(this.SelectedRowIndex, this.SelectedToRowIndex);
					maxRow = Math.Max(this.SelectedRowIndex, this.SelectedToRowIndex);
					minColumn = Math.Min(this.SelectedColumnIndex, this.SelectedToColumnIndex);
					maxColumn = Math.Max(this.SelectedColumnIndex, this.SelectedToColumnIndex);
					if (index.RowIndex >= minRow && index.RowIndex <= maxRow && index.ColumnIndex >= minColumn && index.ColumnIndex <= maxColumn)
					{
						return ROK.A(130766) != 0;
					}
					return ROK.A(130770) != 0;
				// Picks the cells listed in SelectedCellIndexes, compared by row and column
				// values.
				case 9:
					if (this.SelectedCellIndexes.Where(selected => selected.RowIndex == index.RowIndex ? selected.ColumnIndex == index.ColumnIndex : ROK.A(171137) != 0).FirstOrDefault<CellIndex>() != null)
					{
						return ROK.A(130774) != 0;
					}
					return ROK.A(130778) != 0;
				default:
					return ROK.A(130782) != 0;
				}
			}
			catch (Exception exception)
			{
				QPK.A(exception, new object[]
				{
					this,
					index,
					minRow,
					maxRow,
					minColumn,
					maxColumn,
					selectedMode
				});
				throw;
			}
		}

		/// <summary>
		/// Returns the offset shown for a cell: its own OffsetX plus the horizontal shifts of its
		/// column and its row. ApplyToCell solves this sum back for OffsetX.
		/// </summary>
		private float GetTotalHorizontalOffset(CellBase cell)
		{
			CellIndex cellIndex = default(CellIndex);
			try
			{
				cellIndex = TrayMarkingHelper.GetCellIndex(this.TrayMarkingObject, cell);
				return cell.OffsetX + TrayExtensions.GetColumn(this.TrayMarkingObject.MarkingTray, cellIndex.ColumnIndex).HorizontalShift + TrayExtensions.GetRow(this.TrayMarkingObject.MarkingTray, cellIndex.RowIndex).HorizontalShift;
			}
			catch (Exception exception)
			{
				QPK.B(exception, this, cell, cellIndex);
				throw;
			}
		}

		/// <summary>
		/// Vertical counterpart of GetTotalHorizontalOffset, adding OffsetY to the vertical shifts
		/// of the cell's column and row.
		/// </summary>
		private float GetTotalVerticalOffset(CellBase cell)
		{
			CellIndex cellIndex = default(CellIndex);
			try
			{
				cellIndex = TrayMarkingHelper.GetCellIndex(this.TrayMarkingObject, cell);
				return cell.OffsetY + TrayExtensions.GetColumn(this.TrayMarkingObject.MarkingTray, cellIndex.ColumnIndex).VerticalShift + TrayExtensions.GetRow(this.TrayMarkingObject.MarkingTray, cellIndex.RowIndex).VerticalShift;
			}
			catch (Exception exception)
			{
				QPK.B(exception, this, cell, cellIndex);
				throw;
			}
		}

		/// <summary>
		/// Applies the edit values using the selected row, column and mode; the end indexes are not
		/// passed because the writer that needs them reaches them through IsCellAffected.
		/// </summary>
		private void ApplyChanges()
		{
			try
			{
				this.ApplyChanges(this.SelectedRowIndex, this.SelectedColumnIndex, this.SelectedMode);
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		private void ApplyChanges(int row, int column, CellAdjustmentMode mode)
		{
			try
			{
				// Cases 6 and 7 pass the selected row or column into ApplyToPattern, the other
				// pattern cases pass only ROK values, and cases 8 and 9 both choose cells through
				// IsCellAffected.
				switch ((int)mode - ROK.A(130786))
				{
				case 0:
					this.ApplyToAllCells();
					break;
				case 1:
					this.ApplyToSingleCell(row, column);
					break;
				case 2:
					this.ApplyToPattern(ROK.A(130790) != 0, ROK.A(130794) != 0, ROK.A(130798) != 0, ROK.A(130802) != 0, ROK.A(130806), ROK.A(130810));
					break;
				case 4:
					this.ApplyToPattern(ROK.A(130814) != 0, ROK.A(130818) != 0, ROK.A(130822) != 0, ROK.A(130826) != 0, ROK.A(130830), ROK.A(130834));
					break;
				case 3:
					this.ApplyToPattern(ROK.A(130838) != 0, ROK.A(130842) != 0, ROK.A(130846) != 0, ROK.A(130850) != 0, ROK.A(130854), ROK.A(130858));
					break;
				case 5:
					this.ApplyToPattern(ROK.A(130862) != 0, ROK.A(130866) != 0, ROK.A(130870) != 0, ROK.A(130874) != 0, ROK.A(130878), ROK.A(130882));
					break;
				case 6:
					this.ApplyToPattern(ROK.A(130886) != 0, ROK.A(130890) != 0, ROK.A(130894) != 0, ROK.A(130898) != 0, row, ROK.A(130902));
					break;
				case 7:
					this.ApplyToPattern(ROK.A(130906) != 0, ROK.A(130910) != 0, ROK.A(130914) != 0, ROK.A(130918) != 0, ROK.A(130922), column);
					break;
				case 8:
				case 9:
					this.ApplyToAffectedCells();
					break;
				}
				// Runs after every case, including a mode that matches none, in which case nothing
				// is written or recorded.
				this.TrayMarkingEditorServices.UpdateTrayLayout();
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, row, column, mode);
				throw;
			}
		}

		/// <summary>
		/// Writes the edit values into each cell IsCellAffected picks, one cell at a time through
		/// ApplyToCell, so offsets are stored relative to each cell's own row and column shifts.
		/// </summary>
		private void ApplyToAffectedCells()
		{
			TrayMarkingAutomationObject previousState = default(TrayMarkingAutomationObject);
			IEnumerator<CellBase> enumerator = default(IEnumerator<CellBase>);
			CellBase cellBase = default(CellBase);
			try
			{
				// The state is cloned before any change, so RecordChange receives both the old and the new
				// tray.
				previousState = (TrayMarkingAutomationObject)((AutomationBase)this.TrayMarkingObject).Clone();
				enumerator = this.TrayMarkingObject.MarkingTray.CellList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						cellBase = enumerator.Current;
						if (this.IsCellAffected(cellBase))
						{
							this.ApplyToCell(cellBase);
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
				// This closing sequence (redraw, mark the project changed, UpdateCanvas, then RecordChange) is the
				// same in every apply path.
				this.TrayMarkingEditorServices.RedrawRequired = ROK.A(130926) != 0;
				this.projectServices.ProjectEditorDirty = ROK.A(130930) != 0;
				this.TrayMarkingEditorServices.UpdateCanvas();
				this.TrayMarkingEditorServices.RecordChange(EMJ.TrayViewer_TrayMarkingPropertyChanged, this.TrayMarkingObject, previousState);
			}
			catch (Exception exception)
			{
				QPK.E(exception, this, previousState, enumerator, cellBase);
				throw;
			}
		}

		/// <summary>
		/// Writes the edit values across the whole tray column by column. A horizontal or vertical
		/// value goes into each column's shift, while every row shift and cell offset on that axis
		/// is set to a ROK.esw value, so a cell's total becomes that column shift plus those
		/// values.
		/// </summary>
		private void ApplyToAllCells()
		{
			TrayMarkingAutomationObject previousState = default(TrayMarkingAutomationObject);
			int columnCount = default(int);
			int rowCount = default(int);
			int column = default(int);
			TrayColumn trayColumn = default(TrayColumn);
			float? value = default(float?);
			int horizontalRow = default(int);
			int verticalRow = default(int);
			int angleRow = default(int);
			bool? flag = default(bool?);
			int markingRow = default(int);
			try
			{
				previousState = (TrayMarkingAutomationObject)((AutomationBase)this.TrayMarkingObject).Clone();
				columnCount = this.TrayMarkingObject.MarkingTray.ColumnCount;
				rowCount = this.TrayMarkingObject.MarkingTray.RowCount;
				for (column = ROK.A(130934); column < columnCount; column += ROK.A(130986))
				{
					trayColumn = this.TrayMarkingObject.MarkingTray.ColumnData[column];
					value = this.HorizontalOffset;
					if (value != null)
					{
						trayColumn.HorizontalShift = this.HorizontalOffset.Value;
						// Row shifts are rewritten once per column; each pass writes the same
						// values.
						for (horizontalRow = ROK.A(130938); horizontalRow < rowCount; horizontalRow += ROK.A(130950))
						{
							this.TrayMarkingObject.MarkingTray.RowData[horizontalRow].HorizontalShift = ROK.esw(130942);
							// CellList is row-major: the cell at column c, row r sits at c + r *
							// columnCount. Example: 5 columns, column 2, row 3 gives index 17.
							this.TrayMarkingObject.MarkingTray.CellList[column + horizontalRow * columnCount].OffsetX = ROK.esw(130946);
						}
					}
					value = this.VerticalOffset;
					if (value != null)
					{
						trayColumn.VerticalShift = this.VerticalOffset.Value;
						for (verticalRow = ROK.A(130954); verticalRow < rowCount; verticalRow += ROK.A(130966))
						{
							this.TrayMarkingObject.MarkingTray.RowData[verticalRow].VerticalShift = ROK.esw(130958);
							this.TrayMarkingObject.MarkingTray.CellList[column + verticalRow * columnCount].OffsetY = ROK.esw(130962);
						}
					}
					value = this.CellAngle;
					if (value != null)
					{
						for (angleRow = ROK.A(130970); angleRow < rowCount; angleRow += ROK.A(130974))
						{
							this.TrayMarkingObject.MarkingTray.CellList[column + angleRow * columnCount].Angle = this.CellAngle.Value;
						}
					}
					flag = this.MarkingEnabled;
					if (flag != null)
					{
						for (markingRow = ROK.A(130978); markingRow < rowCount; markingRow += ROK.A(130982))
						{
							this.TrayMarkingObject.MarkingTray.CellList[column + markingRow * columnCount].Marking = this.MarkingEnabled.Value;
						}
					}
				}
				// Image choices go through the pattern rule with flags and indexes from ROK rather
				// than a plain loop over all cells.
				this.ApplyImageSelection(ROK.A(130990) != 0, ROK.A(130994) != 0, ROK.A(130998) != 0, ROK.A(131002) != 0, ROK.A(131006), ROK.A(131010));
				this.TrayMarkingEditorServices.RedrawRequired = ROK.A(131014) != 0;
				this.projectServices.ProjectEditorDirty = ROK.A(131018) != 0;
				this.TrayMarkingEditorServices.UpdateCanvas();
				this.TrayMarkingEditorServices.RecordChange(EMJ.TrayViewer_TrayMarkingPropertyChanged, this.TrayMarkingObject, previousState);
			}
			catch (Exception exception)
			{
				QPK.A(exception, new object[]
				{
					this,
					previousState,
					columnCount,
					rowCount,
					column,
					trayColumn,
					value,
					horizontalRow,
					verticalRow,
					angleRow,
					flag,
					markingRow
				});
				throw;
			}
		}

		/// <summary>
		/// The four flags together with the row and column indexes choose the cells. TrayCellSelectionRules does the
		/// writing and ApplyImageSelection tests the cells with the same arguments, so offsets and
		/// images reach the same cells.
		/// </summary>
		private void ApplyToPattern(bool firstPattern, bool secondPattern, bool thirdPattern, bool fourthPattern, int rowIndex, int columnIndex)
		{
			TrayMarkingAutomationObject previousState = default(TrayMarkingAutomationObject);
			float? value = default(float?);
			bool? flag = default(bool?);
			try
			{
				previousState = (TrayMarkingAutomationObject)((AutomationBase)this.TrayMarkingObject).Clone();
				// Each value is passed on only when non-null, so a field left mixed keeps every
				// cell's own value.
				value = this.HorizontalOffset;
				if (value != null)
				{
					// TrayCellSelectionRules.SetAngle sets the angle and SetMarkingEnabled sets
					// the marking switch.
					TrayCellSelectionRules.ShiftHorizontally(this.TrayMarkingObject, this.HorizontalOffset.Value, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex);
				}
				value = this.VerticalOffset;
				if (value != null)
				{
					TrayCellSelectionRules.ShiftVertically(this.TrayMarkingObject, this.VerticalOffset.Value, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex);
				}
				value = this.CellAngle;
				if (value != null)
				{
					TrayCellSelectionRules.SetAngle(this.TrayMarkingObject, this.CellAngle.Value, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex);
				}
				flag = this.MarkingEnabled;
				if (flag != null)
				{
					TrayCellSelectionRules.SetMarkingEnabled(this.TrayMarkingObject, this.MarkingEnabled.Value, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex);
				}
				this.ApplyImageSelection(firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex);
				this.TrayMarkingEditorServices.RedrawRequired = ROK.A(131074) != 0;
				this.projectServices.ProjectEditorDirty = ROK.A(131078) != 0;
				this.TrayMarkingEditorServices.UpdateCanvas();
				this.TrayMarkingEditorServices.RecordChange(EMJ.TrayViewer_TrayMarkingPropertyChanged, this.TrayMarkingObject, previousState);
			}
			catch (Exception exception)
			{
				QPK.H(exception, this, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex, previousState, value, flag);
				throw;
			}
		}

		/// <summary>
		/// Walks every cell row by row and, for each one IsCellPicked accepts with these arguments,
		/// adds or removes each image whose item IsSelected is true or false. Items with a null
		/// IsSelected are skipped, so an image held by only some cells stays that way.
		/// </summary>
		private void ApplyImageSelection(bool firstPattern, bool secondPattern, bool thirdPattern, bool fourthPattern, int rowIndex, int columnIndex)
		{
			int row = default(int);
			int column = default(int);
			CellBase cellBase = default(CellBase);
			int i = default(int);
			ImageTemplateColumnItem imageData = default(ImageTemplateColumnItem);
			bool? flag = default(bool?);
			try
			{
				for (row = ROK.A(131082); row < this.TrayMarkingObject.MarkingTray.RowCount; row += ROK.A(131102))
				{
					for (column = ROK.A(131086); column < this.TrayMarkingObject.MarkingTray.ColumnCount; column += ROK.A(131098))
					{
						// Same row-major index as in ApplyToAllCells.
						cellBase = this.TrayMarkingObject.MarkingTray.CellList[column + row * this.TrayMarkingObject.MarkingTray.ColumnCount];
						if (TrayCellSelectionRules.IsCellPicked(row, column, firstPattern, secondPattern, thirdPattern, fourthPattern, rowIndex, columnIndex))
						{
							for (i = ROK.A(131090); i < this.TrayCellImageDataCollection.Count; i += ROK.A(131094))
							{
								imageData = this.TrayCellImageDataCollection[i];
								flag = imageData.IsSelected;
								if (flag != null)
								{
									flag = imageData.IsSelected;
									if (flag.Value)
									{
										CellBaseExtensions.AddImage(cellBase, imageData.ScanImageId);
									}
									else
									{
										CellBaseExtensions.RemoveImage(cellBase, imageData.ScanImageId);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				QPK.A(exception, new object[]
				{
					this,
					firstPattern,
					secondPattern,
					thirdPattern,
					fourthPattern,
					rowIndex,
					columnIndex,
					row,
					column,
					cellBase,
					i,
					imageData,
					flag
				});
				throw;
			}
		}

		/// <summary>
		/// Writes the edit values into the single cell at row and column, wrapped in the same
		/// clone-and-record steps as the other writers.
		/// </summary>
		private void ApplyToSingleCell(int row, int column)
		{
			TrayMarkingAutomationObject previousState = default(TrayMarkingAutomationObject);
			CellBase cellBase = default(CellBase);
			try
			{
				previousState = (TrayMarkingAutomationObject)((AutomationBase)this.TrayMarkingObject).Clone();
				cellBase = TrayExtensions.GetCell(this.TrayMarkingObject.MarkingTray, row, column);
				this.ApplyToCell(cellBase);
				this.TrayMarkingEditorServices.RedrawRequired = ROK.A(131162) != 0;
				this.projectServices.ProjectEditorDirty = ROK.A(131166) != 0;
				this.TrayMarkingEditorServices.UpdateCanvas();
				this.TrayMarkingEditorServices.RecordChange(EMJ.TrayViewer_TrayMarkingPropertyChanged, this.TrayMarkingObject, previousState);
			}
			catch (Exception exception)
			{
				QPK.C(exception, this, row, column, previousState, cellBase);
				throw;
			}
		}

		private void ApplyToCell(CellBase cell)
		{
			int row = default(int);
			int column = default(int);
			float? value = default(float?);
			bool? flag = default(bool?);
			int i = default(int);
			ImageTemplateColumnItem imageData = default(ImageTemplateColumnItem);
			try
			{
				// The cell's own row and column are looked up so the offsets can be made relative
				// to that row's and column's shifts.
				CellIndex cellIndex = TrayMarkingHelper.GetCellIndex(this.TrayMarkingObject, cell);
				row = cellIndex.RowIndex;
				column = cellIndex.ColumnIndex;
				value = this.HorizontalOffset;
				if (value != null)
				{
					// Stores the part of the target not already supplied by the row and column
					// shifts. Example: target 3.5 with row shift 1 and column shift 2 gives
					// OffsetX 0.5, and GetTotalHorizontalOffset then reads back 3.5.
					cell.OffsetX = this.HorizontalOffset.Value - (TrayExtensions.GetRow(this.TrayMarkingObject.MarkingTray, row).HorizontalShift + TrayExtensions.GetColumn(this.TrayMarkingObject.MarkingTray, column).HorizontalShift);
				}
				value = this.VerticalOffset;
				if (value != null)
				{
					cell.OffsetY = this.VerticalOffset.Value - (TrayExtensions.GetRow(this.TrayMarkingObject.MarkingTray, row).VerticalShift + TrayExtensions.GetColumn(this.TrayMarkingObject.MarkingTray, column).VerticalShift);
				}
				flag = this.MarkingEnabled;
				if (flag != null)
				{
					cell.Marking = this.MarkingEnabled.Value;
				}
				value = this.CellAngle;
				if (value != null)
				{
					cell.Angle = this.CellAngle.Value;
				}
				// Same tri-state rule as ApplyImageSelection: true adds the image to this cell,
				// false removes it, null leaves it.
				for (i = ROK.A(131170); i < this.TrayCellImageDataCollection.Count; i += ROK.A(131174))
				{
					imageData = this.TrayCellImageDataCollection[i];
					flag = imageData.IsSelected;
					if (flag != null)
					{
						flag = imageData.IsSelected;
						if (flag.Value)
						{
							CellBaseExtensions.AddImage(cell, imageData.ScanImageId);
						}
						else
						{
							CellBaseExtensions.RemoveImage(cell, imageData.ScanImageId);
						}
					}
				}
			}
			catch (Exception exception)
			{
				QPK.G(exception, this, cell, row, column, value, flag, i, imageData);
				throw;
			}
		}

		/// <summary>
		/// Explicit interface member; like the edit setters, it applies all current edit values,
		/// image choices included, unless SuspendObjectUpdate is set.
		/// </summary>
		void ImageTemplateColumnResource.HandleSelectedChanged()
		{
			try
			{
				if (!this.SuspendObjectUpdate)
				{
					this.ApplyChanges();
				}
			}
			catch (Exception exception)
			{
				QPK.A(exception, this);
				throw;
			}
		}

		/// <summary>
		/// Supplies the scan image list read by LoadSelectedCellValues and the ProjectEditorDirty
		/// flag that every writer sets.
		/// </summary>
		private IScanProjectContext projectServices;

		private bool suspendViewUpdate;

		private bool suspendObjectUpdate;

		private ITrayMarkingEditorServices trayMarkingEditorServices;
	}
}
