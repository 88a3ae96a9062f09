/*
 * Edits a working grid of tile friendly names, with one string per row and column. The grid is
 * copied from the tiling preferences and written back only when UpdateDataInController is called.
 * RowCount and ColumnCount set the grid size, and changing either rebuilds friendlyNames, rebuilds
 * the CellSelectionList cell items and refreshes the selection. SelectedMode, SelectedRowIndex and
 * SelectedColumnIndex choose which cells are highlighted and edited, and CommonFriendlyName shows
 * the name shared by that selection or writes a new one into it. Most members share the
 * suspendTrigger flag, which stops nested setters from refreshing the selection while a change is
 * half done.
 */
namespace A
{
    using ScanMaster.Data.Automation.Tiling;
    using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Friendly name configuration view model
    /// </summary>
    internal class FriendlyNameGridViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Source of TilingPreferences.RowFriendlyNames, which is read by LoadData and
        /// UpdateFriendlyRowviewNames and overwritten by UpdateDataInController.
        /// </summary>
        private IApplicationService applicationService;
        private SWK parentPage;
        /// <summary>
        /// Reentrancy guard. While it is true, the index, count and name setters only store their
        /// value, and UpdateCommonName and SelectCellItems return without doing any work. Any code
        /// that raises it must clear it afterwards, or every later refresh stops.
        /// </summary>
        private bool suspendTrigger;
        /// <summary>
        /// True when every selected cell holds the same name or a name was just typed in. When
        /// false, the CommonFriendlyName getter returns the placeholder instead of
        /// commonFriendlyName.
        /// </summary>
        private bool applyToSelection;
        private string commonFriendlyName;
        /// <summary>
        /// Working copy of the names, indexed [row][column] in data order. Edits here do not reach
        /// the preferences until UpdateDataInController copies the grid into new lists.
        /// </summary>
        private IList<IList<string>> friendlyNames;

        /// <summary>
        /// Friendly name configuration view model.
        /// </summary>
        /// <param name="service">designer application service</param>
        /// <param name="page">caller page</param>
        public FriendlyNameGridViewModel(IApplicationService service, SWK page)
        {
            this.applicationService = service;
            this.parentPage = page;

            // load all propetries.
            this.CellSelectionModes = new Dictionary<CellSelectionMode, string>();
            this.RowList = new ObservableCollection<int>();
            this.ColumnList = new ObservableCollection<int>();
            this.CellSelectionList = new ObservableCollection<FriendlyRowItem>();
            this.friendlyNames = new List<IList<string>>();

            // The counts are set to zero with the flag raised, so their setters skip the resize
            // and refresh logic before LoadData has read the preferences.
            this.suspendTrigger = true;
            this.RowCount = 0;
            this.ColumnCount = 0;
            // LoadData reads sizes and names from the preferences. Inside it,
            // UpdateCellSelectionModes clears the flag on return, so the final SelectCellItems
            // call computes the initial highlight and common name.
            this.LoadData();
            this.suspendTrigger = false;
        }

        /// <summary>
        /// Selected cell selection mode
        /// </summary>
        public CellSelectionMode SelectedMode
        {
            get { return this.GetFromStore(() => this.SelectedMode); }
            set
            {
                this.SetToStore(() => this.SelectedMode, value);
                // The index notifications are raised together with the mode, so anything listening
                // re-reads both indices whenever the mode changes.
                this.RaisePropertyChanged(() => this.SelectedRowIndex);
                this.RaisePropertyChanged(() => this.SelectedColumnIndex);
                this.RaisePropertyChanged(() => this.SelectedMode);
                // Called even while suspendTrigger is set. In that case both UpdateCommonName and
                // the guard inside SelectCellItems return without work, which is what happens when
                // UpdateCellSelectionModes resets the mode.
                this.SelectCellItems();
            }
        }

        /// <summary>
        /// Cell selection modes
        /// </summary>
        public Dictionary<CellSelectionMode, string> CellSelectionModes
        {
            get { return this.GetFromStore(() => this.CellSelectionModes); }
            set { this.SetToStore(() => this.CellSelectionModes, value); }
        }

        /// <summary>
        /// Selected row index.
        /// </summary>
        public int SelectedRowIndex
        {
            get { return this.GetFromStore(() => this.SelectedRowIndex); }
            set
            {
                this.SetToStore(() => this.SelectedRowIndex, value);
                // A new index re-highlights the cells and recomputes the common name. The
                // exception is a caller that sets both indices under suspension and refreshes once
                // afterwards.
                if (!this.suspendTrigger)
                {
                    this.SelectCellItems();
                }
            }
        }

        /// <summary>
        /// Selected column index.
        /// </summary>
        public int SelectedColumnIndex
        {
            get { return this.GetFromStore(() => this.SelectedColumnIndex); }
            set
            {
                this.SetToStore(() => this.SelectedColumnIndex, value);
                if (!this.suspendTrigger)
                {
                    this.SelectCellItems();
                }
            }
        }

        /// <summary>
        /// Common friendly name among the selection
        /// </summary>
        public string CommonFriendlyName
        {
            get
            {
                // The selection has no shared name, so the placeholder "..." is returned in place
                // of the last stored value.
                if (this.applyToSelection)
                {
                    return this.commonFriendlyName;
                }

                return "...";
            }

            set
            {
                // Empty input and the placeholder are ignored, so writing back the "..." that the
                // getter returns for a mixed selection never overwrites any cells.
                if (string.IsNullOrEmpty(value) || value.Equals("..."))
                {
                    return;
                }

                this.commonFriendlyName = value;
                // While suspended, only the backing value changes. Otherwise the name is marked as
                // common and written into every cell the current mode covers, and in Multiple mode
                // nothing is written because ApplyFriendlyName has no case for it.
                if (!this.suspendTrigger)
                {
                    this.applyToSelection = true;
                    this.RaisePropertyChanged(() => this.CommonFriendlyName);
                    this.ApplyFriendlyName(this.CommonFriendlyName);
                }
            }
        }

        /// <summary>
        /// List of rows
        /// </summary>
        public ObservableCollection<int> RowList
        {
            get { return this.GetFromStore(() => this.RowList); }
            set { this.SetToStore(() => this.RowList, value); }
        }

        /// <summary>
        /// List of columns
        /// </summary>
        public ObservableCollection<int> ColumnList
        {
            get { return this.GetFromStore(() => this.ColumnList); }
            set { this.SetToStore(() => this.ColumnList, value); }
        }

        /// <summary>
        /// List of cell selections.
        /// </summary>
        public ObservableCollection<FriendlyRowItem> CellSelectionList
        {
            get { return this.GetFromStore(() => this.CellSelectionList); }
            set { this.SetToStore(() => this.CellSelectionList, value); }
        }

        /// <summary>
        /// Is friendly name selected in preference data.
        /// </summary>
        public bool FriendlyNameDataSelected
        {
            get { return this.GetFromStore(() => this.FriendlyNameDataSelected); }
            set { this.SetToStore(() => this.FriendlyNameDataSelected, value); }
        }

        /// <summary>
        /// Number of columns
        /// </summary>
        public int ColumnCount
        {
            get { return this.GetFromStore(() => this.ColumnCount); }
            set
            {
                this.SetToStore(() => this.ColumnCount, value);
                if (!this.suspendTrigger)
                {
                    // RemoveExcessData resizes friendlyNames to RowCount by ColumnCount, and
                    // UpdateCellSelectionList rebuilds the cell items to match, so both grids have
                    // the same shape before any index is used.
                    this.RemoveExcessData();
                    this.UpdateCellSelectionList();
                    this.suspendTrigger = true;
                    // Both indices return to zero under suspension, so no refresh runs against a
                    // half-updated pair. LoadFromController then resets the mode to Single,
                    // rebuilds RowList and ColumnList, and refreshes the highlight and common name
                    // once.
                    this.SelectedRowIndex = 0;
                    this.SelectedColumnIndex = 0;
                    this.suspendTrigger = false;
                    this.LoadFromController();
                }
            }
        }

        /// <summary>
        /// Number of rows
        /// </summary>
        public int RowCount
        {
            get { return this.GetFromStore(() => this.RowCount); }
            set
            {
                // Same sequence as ColumnCount: resize the names, rebuild the cell items, zero the
                // indices quietly, then reload the lists and the selection.
                this.SetToStore(() => this.RowCount, value);
                if (!this.suspendTrigger)
                {
                    this.RemoveExcessData();
                    this.UpdateCellSelectionList();
                    this.suspendTrigger = true;
                    this.SelectedRowIndex = 0;
                    this.SelectedColumnIndex = 0;
                    this.suspendTrigger = false;
                    this.LoadFromController();
                }
            }
        }

        /// <summary>
        /// Update list of columns based on preference data
        /// </summary>
        private void UpdateColumnList()
        {
            // Refills ColumnList with the labels 1 to ColumnCount, so the entry at position i is i
            // + 1. The previous index is kept only if it still falls inside the new list,
            // otherwise it becomes 0: index 4 with ColumnCount now 3 becomes 0, while index 1
            // stays 1.
            int index = this.SelectedColumnIndex;
            this.ColumnList.Clear();
            for (int i = 1; i <= this.ColumnCount; i++)
            {
                this.ColumnList.Add(i);
            }

            // select first one
            if (index < 0 || index >= this.ColumnList.Count)
            {
                this.SelectedColumnIndex = 0;
            }
            else
            {
                this.SelectedColumnIndex = index;
            }
        }

        /// <summary>
        /// Update list of rows based on preference data
        /// </summary>
        private void UpdateRowList()
        {
            // Row counterpart of UpdateColumnList, with labels 1 to RowCount and the previous
            // index kept only while in range. With RowCount 0 the list is empty and the index
            // becomes 0.
            int index = this.SelectedRowIndex;
            this.RowList.Clear();
            for (int i = 1; i <= this.RowCount; i++)
            {
                this.RowList.Add(i);
            }

            // select first one
            if (index < 0 || index >= this.RowList.Count)
            {
                this.SelectedRowIndex = 0;
            }
            else
            {
                this.SelectedRowIndex = index;
            }
        }

        /// <summary>
        /// Update cell selection modes
        /// </summary>
        private void UpdateCellSelectionModes()
        {
            // set modes
            this.suspendTrigger = true;
            // Cleared before refilling because Dictionary.Add throws on a key that is already
            // present, and this method runs on every resize.
            this.CellSelectionModes.Clear();
            this.CellSelectionModes.Add(CellSelectionMode.Single, "Single");
            this.CellSelectionModes.Add(CellSelectionMode.Row, "Row");
            this.CellSelectionModes.Add(CellSelectionMode.Column, "Column");
            this.CellSelectionModes.Add(CellSelectionMode.Multiple, "Multiple");
            this.CellSelectionModes.Add(CellSelectionMode.All, "All");

            // update UI
            this.OnPropertyChanged("CellSelectionModes");
            this.RaisePropertyChanged(() => this.CellSelectionModes);
            // With the flag raised, this only stores Single and raises notifications. The
            // highlight refresh waits for the SelectCellItems call in LoadFromController.
            this.SelectedMode = CellSelectionMode.Single;
            this.UpdateRowList();
            this.UpdateColumnList();
            this.suspendTrigger = false;
        }

        /// <summary>
        /// Load from controller.
        /// </summary>
        private void LoadFromController()
        {
            // Resets the mode and both lists to their defaults, then refreshes the highlight and
            // common name. SelectCellItems does work only if suspendTrigger is false once
            // UpdateCellSelectionModes has returned.
            this.UpdateCellSelectionModes();
            this.SelectCellItems();
        }

        /// <summary>
        /// Load proeprty from controller
        /// </summary>
        private void LoadData()
        {
            // The column count comes from the first preference row only, or 0 when there are no
            // rows. The constructor has raised the flag, so these assignments only store the
            // counts.
            int rowCount = this.applicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count;
            int columnCount = this.applicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count > 0 ?
                                this.applicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames[0].Count : 0;

            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
            // Cell items and names are built here directly because the count setters skipped that
            // work while suspended.
            this.UpdateCellSelectionList();
            this.UpdateFriendlyRowviewNames();
            this.LoadFromController();
        }

        /// <summary>
        /// Apply friendly name to the selected cells.
        /// </summary>
        /// <param name="name">friendly name</param>
        private void ApplyFriendlyName(string name)
        {
            // The selected indices are used as data coordinates in friendlyNames, unlike
            // CellSelectionList, whose rows are reversed.
            switch (this.SelectedMode)
            {
                case CellSelectionMode.All:
                    {
                        foreach (IList<string> row in this.friendlyNames)
                        {
                            this.ApplyFriendlyName(row, name);
                        }
                    }

                    break;
                case CellSelectionMode.Row:
                    {
                        // Row mode overwrites every entry of the selected data row only.
                        this.ApplyFriendlyName(this.friendlyNames[this.SelectedRowIndex], name);
                        break;
                    }

                case CellSelectionMode.Column:
                    {
                        foreach (IList<string> row in this.friendlyNames)
                        {
                            // RemoveExcessData gives every row ColumnCount entries, so the same
                            // column index fits each row.
                            row[this.SelectedColumnIndex] = name;
                        }
                    }

                    break;

                case CellSelectionMode.Single:
                    {
                        this.friendlyNames[this.SelectedRowIndex][this.SelectedColumnIndex] = name;
                    }

                    break;
            }
        }

        /// <summary>
        /// Update common friendly name among the selections
        /// </summary>
        private void UpdateCommonName()
        {
            // Works out whether all cells covered by SelectedMode hold one name and stores the
            // result in applyToSelection and commonFriendlyName. The flag stays raised until the
            // end, so setters reached during the update only store values.
            if (!this.suspendTrigger)
            {
                this.suspendTrigger = true;
                bool valueAvailable = true;
                string commonName = string.Empty;
                switch (this.SelectedMode)
                {
                    case CellSelectionMode.All:
                        // In All mode, each row must be uniform on its own and every row must
                        // match row 0. For rows ["A","A"] and ["A","B"], row 0 gives "A" but row 1
                        // fails GetCommonName, so valueAvailable becomes false and the getter
                        // shows "...".
                        if (this.GetCommonName(this.friendlyNames[0], ref commonName))
                        {
                            for (int i = 1; i < this.friendlyNames.Count; i++)
                            {
                                string newName = string.Empty;
                                if (this.GetCommonName(this.friendlyNames[i], ref newName))
                                {
                                    if (commonName.Equals(newName))
                                    {
                                        continue;
                                    }

                                    valueAvailable = false;
                                    break;
                                }
                                else
                                {
                                    valueAvailable = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            valueAvailable = false;
                        }

                        break;
                    case CellSelectionMode.Row:
                        // Row mode uses the selected row's uniformity directly. An empty row
                        // counts as uniform and leaves commonName empty.
                        valueAvailable = this.GetCommonName(this.friendlyNames[this.SelectedRowIndex], ref commonName);
                        break;

                    case CellSelectionMode.Column:
                        // Column mode compares the selected column of every row with row 0's
                        // entry. With no rows, valueAvailable stays true and the common name is
                        // the empty string.
                        if (this.friendlyNames.Count > 0)
                        {
                            commonName = this.friendlyNames[0][this.SelectedColumnIndex];
                            for (int i = 1; i < this.friendlyNames.Count; i++)
                            {
                                if (!commonName.Equals(this.friendlyNames[i][this.SelectedColumnIndex]))
                                {
                                    valueAvailable = false;
                                    break;
                                }
                            }
                        }

                        break;

                    case CellSelectionMode.Single:
                        valueAvailable = true;
                        // Single mode always has one name, and the guard leaves it empty when the
                        // grid has no rows or no columns. Multiple has no case, so it keeps
                        // valueAvailable true with an empty name.
                        if (this.friendlyNames.Count > 0 && this.friendlyNames[0].Count > 0)
                        {
                            commonName = this.friendlyNames[this.SelectedRowIndex][this.SelectedColumnIndex];
                        }

                        break;
                }

                // update UI interface
                if (valueAvailable)
                {
                    // A shared name is stored for the getter. Otherwise the previous
                    // commonFriendlyName is kept but hidden behind the placeholder.
                    this.applyToSelection = true;
                    this.commonFriendlyName = commonName;
                }
                else
                {
                    this.applyToSelection = false;
                }

                this.RaisePropertyChanged(() => this.CommonFriendlyName);
                this.suspendTrigger = false;
            }
        }

        /// <summary>
        /// Update selected cell item
        /// </summary>
        private void SelectCellItems()
        {
            // UpdateCommonName runs first and raises and clears the flag itself, so the flag is
            // clear again for the check below unless a caller had already raised it.
            this.UpdateCommonName();
            if (!this.suspendTrigger)
            {
                this.suspendTrigger = true;
                switch (this.SelectedMode)
                {
                    case CellSelectionMode.All:
                        foreach (FriendlyRowItem row in this.CellSelectionList)
                        {
                            this.SelectItems(row.CellList, true);
                        }

                        break;
                    case CellSelectionMode.Row:
                        int start = 0;
                        foreach (FriendlyRowItem row in this.CellSelectionList)
                        {
                            // CellSelectionList is in reverse row order, so list position p is
                            // data row RowCount - (p + 1). With RowCount 3 and SelectedRowIndex 0,
                            // only position 2 satisfies 3 - (2 + 1) == 0 and is highlighted.
                            this.SelectItems(row.CellList, this.RowCount - (start + 1) == this.SelectedRowIndex);
                            start++;
                        }

                        break;
                    case CellSelectionMode.Column:
                        start = 0;
                        int end = 0;
                        foreach (FriendlyRowItem row in this.CellSelectionList)
                        {
                            start = 0;
                            foreach (FriendlyCellItem item in row.CellList)
                            {
                                // end counts the rows visited and picks list row RowCount - (end +
                                // 1), so the list is walked from the back. start counts cells, so
                                // cell SelectedColumnIndex of every row is highlighted and every
                                // other cell is cleared. The foreach row variable only sets how
                                // many cells to visit.
                                this.SelectItems(this.CellSelectionList[this.RowCount - (end + 1)].CellList[start], start == this.SelectedColumnIndex);
                                start++;
                            }

                            end++;
                        }

                        break;
                    case CellSelectionMode.Single:
                        foreach (FriendlyRowItem row in this.CellSelectionList)
                        {
                            this.SelectItems(row.CellList, false);
                        }

                        if (this.RowCount > 0 && this.ColumnCount > 0)
                        {
                            // Everything is cleared first, then the single cell at the reversed
                            // row position is highlighted. With RowCount 4 and SelectedRowIndex 1,
                            // that is list row 2.
                            this.SelectItems(this.CellSelectionList[this.RowCount - (this.SelectedRowIndex + 1)].CellList[this.SelectedColumnIndex], true);
                        }
                        break;
                    case CellSelectionMode.Multiple:
                        // Multiple clears every highlight, and no code in this class selects cells
                        // in this mode.
                        foreach (FriendlyRowItem row in this.CellSelectionList)
                        {
                            this.SelectItems(row.CellList, false);
                        }

                        break;
                }

                // Raised once after all cells have changed, then the flag is cleared so later
                // index changes refresh again.
                this.RaisePropertyChanged(() => this.CellSelectionList);
                this.suspendTrigger = false;
            }
        }

        /// <summary>
        /// Select selections.
        /// </summary>
        /// <param name="item">cell item</param>
        /// <param name="newState">new state</param>
        private void SelectItems(FriendlyCellItem item, bool newState)
        {
            // The highlight is held by the cell item through UpdateCellSelection, and this view
            // model keeps no separate record of which cells are selected.
            item.UpdateCellSelection(newState);
        }

        /// <summary>
        /// Select selection item from the selection list.
        /// </summary>
        /// <param name="list">list of items</param>
        /// <param name="newState">new state</param>
        private void SelectItems(IList<FriendlyCellItem> list, bool newState)
        {
            foreach (FriendlyCellItem item in list)
            {
                this.SelectItems(item, newState);
            }
        }

        /// <summary>
        /// Gets common name among the selection set.
        /// </summary>
        /// <param name="row">friendly row list</param>
        /// <param name="name">friendly name in the row</param>
        /// <returns>true, if valid data available for all, false otherwise.</returns>
        private bool GetCommonName(IList<string> row, ref string name)
        {
            bool valueAvailable;
            valueAvailable = true;
            // Returns true when every entry equals the first, using string.Equals, which is
            // ordinal and case-sensitive. name receives row[0] whether or not the row is uniform.
            // An empty row returns true and leaves name as passed, and every caller passes the
            // empty string.
            if (row.Count > 0)
            {
                name = row[0];
                for (int i = 1; i < row.Count; i++)
                {
                    if (!name.Equals(row[i]))
                    {
                        valueAvailable = false;
                        break;
                    }
                }
            }

            return valueAvailable;
        }

        /// <summary>
        /// Apply friendly name for the row.
        /// </summary>
        /// <param name="row">friendly row items</param>
        /// <param name="name">new name</param>
        private void ApplyFriendlyName(IList<string> row, string name)
        {
            int start = 0;
            // Overwrites every entry of the row in place, so the change shows through
            // friendlyNames without reassigning the row.
            while (start < row.Count)
            {
                row[start] = name;
                ++start;
            }
        }

        /// <summary>
        /// Copy friendly names.
        /// </summary>
        /// <param name="copyTo">destination</param>
        /// <param name="copyFrom">source</param>
        private void CopyFriendlyNames(IList<IList<string>> copyTo, IList<IList<string>> copyFrom)
        {
            // Clears the destination and appends a fresh List<string> for each source row. The
            // destination shares no row lists with the source, so later edits to friendlyNames
            // leave it unchanged.
            copyTo.Clear();
            foreach (IList<string> row in copyFrom)
            {
                List<string> rows = new List<string>();
                copyTo.Add(rows);
                foreach (string column in row)
                {
                    rows.Add(column);
                }
            }
        }

        /// <summary>
        /// Updates friendly names from preference data
        /// </summary>
        private void UpdateFriendlyRowviewNames()
        {
            // Resizes friendlyNames first so every cell holds a default, then overlays the
            // preference names that fit inside RowCount by ColumnCount. Preference entries outside
            // that range are ignored, and short preference rows leave defaults in their remaining
            // cells.
            this.RemoveExcessData();

            // preference data
            IList<IList<string>> preferenceData = this.applicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames;
            for (int rowIndex = 0; rowIndex < preferenceData.Count; rowIndex++)
            {
                if (rowIndex < this.friendlyNames.Count)
                {
                    var preferenceRow = preferenceData[rowIndex];
                    var currentRow = this.friendlyNames[rowIndex];
                    for (int i = 0; i < preferenceRow.Count; i++)
                    {
                        if (i < currentRow.Count)
                        {
                            string name = preferenceRow[i];
                            currentRow[i] = name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update cell selection list.
        /// </summary>
        private void UpdateCellSelectionList()
        {
            // Rebuilds the cell items from scratch on every size change: RowCount row items, each
            // holding ColumnCount cells.
            this.CellSelectionList.Clear();
            for (int r = 0; r < this.RowCount; r++)
            {
                FriendlyRowItem row = new FriendlyRowItem();
                this.CellSelectionList.Add(row);
                for (int c = 0; c < this.ColumnCount; c++)
                {
                    // The row index is reversed, so the first list row carries the highest data
                    // row. With RowCount 3, list positions 0, 1 and 2 get row indices 2, 1 and 0,
                    // while column indices are not reversed.
                    FriendlyCellItem item = new FriendlyCellItem((this.RowCount - (r + 1)), c);
                    // Each new cell reports clicks to ViewItem_CellSelected, which switches to
                    // Single mode on that cell.
                    item.CellSelected += this.ViewItem_CellSelected;
                    row.CellList.Add(item);
                }
            }
        }

        /// <summary>
        /// Cell is selected
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">cell item arguments</param>
        private void ViewItem_CellSelected(object sender, CellItemSelectionArgs e)
        {
            // The cell carries data coordinates, so they go straight into the index properties
            // without being reversed.
            FriendlyCellItem cellItem = e.SelectedCell;
            // Both indices are set under suspension so the selection refreshes once with the full
            // pair, through the mode setter below, rather than after each index.
            this.suspendTrigger = true;
            this.SelectedRowIndex = cellItem.RowIndex;
            this.SelectedColumnIndex = cellItem.ColumnIndex;
            this.suspendTrigger = false;
            this.SelectedMode = CellSelectionMode.Single;
        }

        /// <summary>
        /// Remove excess data
        /// </summary>
        private void RemoveExcessData()
        {
            // Rebuilds friendlyNames at RowCount by ColumnCount, filling each cell with a default
            // and then copying back the old names whose row and column still fit. Growing keeps
            // every old name and gives new cells defaults, while shrinking drops names outside the
            // new bounds.
            string namePrefix = "Sample ";

            // previous data 
            List<List<string>> previousData = new List<List<string>>();
            // The snapshot is needed because friendlyNames is cleared below and the old values are
            // copied back afterwards.
            foreach (IList<string> list in this.friendlyNames)
            {
                List<string> data = new List<string>();
                previousData.Add(data);
                foreach (string ee in list)
                {
                    data.Add(ee);
                }
            }

            this.friendlyNames.Clear();
            for (int rowIndex = 0; rowIndex < this.RowCount; rowIndex++)
            {
                int columnIndex = 0;
                List<string> rowData = new List<string>();
                this.friendlyNames.Add(rowData);
                while (columnIndex < this.ColumnCount)
                {
                    // Defaults are numbered down the columns. With RowCount 2 and ColumnCount 3,
                    // row 0 gets Sample 0, Sample 2 and Sample 4, and row 1 gets Sample 1, Sample
                    // 3 and Sample 5.
                    int columnCounter = (columnIndex * this.RowCount) + rowIndex;
                    rowData.Add(namePrefix + (columnCounter).ToString());
                    columnIndex++;
                }
            }

            // Old names are copied only where both indices are inside the new grid. A 3 by 3 grid
            // shrunk to 2 by 2 keeps names [0][0] through [1][1] and drops the rest.
            for (int rowIndex = 0; rowIndex < previousData.Count; rowIndex++)
            {
                if (rowIndex < this.friendlyNames.Count)
                {
                    var previousRow = previousData[rowIndex];
                    var currentRow = this.friendlyNames[rowIndex];
                    for (int i = 0; i < previousRow.Count; i++)
                    {
                        if (i < currentRow.Count)
                        {
                            string name = previousRow[i];
                            currentRow[i] = name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update data in controller.
        /// </summary>
        public void UpdateDataInController()
        {
            // Replaces the contents of the preference RowFriendlyNames with a copy of the working
            // grid. This is the only place the class writes preference data.
            this.CopyFriendlyNames(this.applicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames, this.friendlyNames);
        }
    }
}
