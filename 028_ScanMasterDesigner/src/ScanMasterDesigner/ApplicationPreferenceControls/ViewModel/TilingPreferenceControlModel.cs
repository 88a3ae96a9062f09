/*
 * Edits a grid of per-tile friendly names for the tiling preferences. The user picks a row and
 * column count, chooses a selection scope (one cell, one row, one column, all cells or none) and
 * types one name that is written into every selected cell. The names live in a working grid that
 * starts from defaults and the saved preference, and they reach the preference only when SaveData
 * copies them back. A parallel list of FriendlyRowItem cells carries the visual selection, and a
 * click on a cell reaches the selection indices and mode through CellSelected. Changes of count,
 * index or mode rerun UpdateCellSelection, which recomputes the shown common name and the
 * highlight flags, while mMuteNotification holds back these cascades during bulk updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.EditorPreferences;
using ScanMasterDesigner.Framework.Wpf;

using ScanMaster.Data.Automation.Tiling;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// Properties read and write through GetFromStore and SetToStore of the base class, so their
    /// values live in that store. Only the service, the name grid, the common-name state and the
    /// mute flag are plain fields.
    /// </summary>
    class TilingPreferenceControlModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Supplies the TilingPreferences that Initialize and UpdateSummary read and that SaveData
        /// writes into.
        /// </summary>
        private IApplicationService mApplicationService;
        private TilingPreferenceViewModel mTilingSettings;
        /// <summary>
        /// While true, the index and name setters only store their values, and UpdateCellSelection
        /// and UpdateSelectedCell do nothing. A batch of changes can therefore be made and the
        /// selection refreshed once afterwards. Several methods set it to false on exit rather than
        /// restoring the earlier value.
        /// </summary>
        private bool mMuteNotification;
        private bool mMultipleSame; // if true, a common value IS CommonFriendlyName, else CommonFriendlyName will be empty
        private string mCommonFriendlyName;
        /// <summary>
        /// Working copy of the names, indexed as [row][column] with the same numbers held in
        /// SelectedRowIndex and SelectedColumnIndex. It is edited in place and written to the
        /// preference only by SaveData.
        /// </summary>
        private IList<IList<string>> mOldFriendlyNameData;

        public TilingPreferenceControlModel(IApplicationService applicationService, TilingPreferenceViewModel tilingSettings)
        {
            this.mApplicationService = applicationService;
            mTilingSettings = tilingSettings;
            CellSelectionModes = new Dictionary<CellSelectionMode, string>();
            RowList = new ObservableCollection<int>();
            ColumnList = new ObservableCollection<int>();
            CellSelectionList = new ObservableCollection<FriendlyRowItem>();
            mOldFriendlyNameData = new List<IList<string>>();

            // Muted so the count setters below only store 1 × 1 as the fallback size instead of
            // rebuilding names and cells before the saved preference is read. RefreshCellSelection
            // inside Initialize already clears the flag, so the last selection update of
            // Initialize runs unmuted.
            mMuteNotification = true;
            
            // initial values
            RowCount = 1;
            ColumnCount = 1;
            
            Initialize();
            mMuteNotification = false;
        }

        public CellSelectionMode SelectedMode
        {
            get { return GetFromStore(() => this.SelectedMode); }
            // This setter does not check the mute flag itself: it always stores and raises, and
            // UpdateCellSelection returns without changes when muted.
            set
            {
                SetToStore(() => this.SelectedMode, value);
                this.RaisePropertyChanged(() => this.SelectedRowIndex);
                this.RaisePropertyChanged(() => this.SelectedColumnIndex);
                this.RaisePropertyChanged(() => this.SelectedMode);
                UpdateCellSelection();
            }
        }

        public Dictionary<CellSelectionMode, string> CellSelectionModes // to be bind to a combo, so YES...dictionary or a struct
        {
            get { return GetFromStore(() => this.CellSelectionModes); }
            set { SetToStore(() => this.CellSelectionModes, value); }
        }

        public int SelectedRowIndex
        {
            get { return GetFromStore(() => this.SelectedRowIndex); }
            // The value is stored even while muted; only the refresh is skipped. This lets
            // VerifyAndCorrectRowIndex and CellSelected set indices without redrawing in between.
            set
            {
                bool change =  SetToStore(() => this.SelectedRowIndex, value);
                if (!mMuteNotification)
                {
                    UpdateCellSelection();
                }
            }
        }

        public int SelectedColumnIndex
        {
            get { return GetFromStore(() => this.SelectedColumnIndex); }
            set
            {
                bool change =  SetToStore(() => this.SelectedColumnIndex, value);
                if (!mMuteNotification)
                {
                    UpdateCellSelection();
                }
            }
        }

        public string CommonFriendlyName
        {
            // Empty when the selected cells do not share one name, so the edit box shows nothing
            // rather than a single cell's name.
            get { return mMultipleSame ? mCommonFriendlyName : ""; }
            set
            {
                if (string.IsNullOrEmpty(value) || (value.Equals("")) )
                {
                    // do nothing, user probably backspaced and make it empty
                }
                else
                {
                    // new name received
                    mCommonFriendlyName = value;
                    // When muted, for example if a binding writes the value back during the raise
                    // in UpdateSelectedCell, the name is only remembered and no cell changes.
                    // Otherwise mMultipleSame is set, because every selected cell is about to hold
                    // this one name.
                    if (!mMuteNotification)
                    {
                        mMultipleSame = true;
                        this.RaisePropertyChanged(() => this.CommonFriendlyName);
                        UpdateFriendlyNames(CommonFriendlyName);
                    }
                }
            }
        }

        /// <summary>
        /// Labels 1..RowCount built by VerifyAndCorrectRowIndex; SelectedRowIndex is the zero-based
        /// position in this list.
        /// </summary>
        public ObservableCollection<int> RowList
        {
            get { return GetFromStore(() => this.RowList); }
            set { SetToStore(() => this.RowList, value); }
        }

        public ObservableCollection<int> ColumnList
        {
            get { return GetFromStore(() => this.ColumnList); }
            set { SetToStore(() => this.ColumnList, value); }
        }

        /// <summary>
        /// One FriendlyRowItem per row, in reverse row order: position p holds cells whose RowIndex
        /// is RowCount - (p + 1).
        /// </summary>
        public ObservableCollection<FriendlyRowItem> CellSelectionList
        {
            get { return GetFromStore(() => this.CellSelectionList); }
            set { SetToStore(() => this.CellSelectionList, value); }
        }

        public bool FriendlyNameDataSelected
        {
            get { return GetFromStore(() => this.FriendlyNameDataSelected); }
            set { SetToStore(() => this.FriendlyNameDataSelected, value); }

        }

        public int ColumnCount
        {
            get { return GetFromStore(() => this.ColumnCount); }
            set
            {
                // Names are resized before the tiles are rebuilt. The indices are then reset to 0
                // while muted, and the selection is refreshed once for that cell.
                SetToStore(() => this.ColumnCount, value);
                if (!mMuteNotification)
                {
                    // PopulateFriendlyName must run first because it reads the new count to size
                    // the name grid and keeps the names that still fit. For example, going from 2
                    // × 3 to 2 × 2 drops the third column of names.
                    PopulateFriendlyName();
                    PopulateRowAndColumnLists();
                    // RefreshCellSelection also resets the scope to SpecificCell, so a row or
                    // column scope is lost on every resize.
                    RefreshCellSelection();
                    mMuteNotification = true;
                    this.SelectedRowIndex = 0;
                    this.SelectedColumnIndex = 0;
                    mMuteNotification = false;
                    UpdateCellSelection();
                }
            }
        }

        public int RowCount
        {
            get { return GetFromStore(() => this.RowCount); }
            set
            {
                SetToStore(() => this.RowCount, value);
                // Same sequence as ColumnCount. When muted, as in the constructor and Initialize,
                // only the new count is stored.
                if (!mMuteNotification)
                {
                    PopulateFriendlyName();
                    PopulateRowAndColumnLists();
                    RefreshCellSelection();
                    mMuteNotification = true;
                    this.SelectedRowIndex = 0;
                    this.SelectedColumnIndex = 0;
                    mMuteNotification = false;
                    UpdateCellSelection();
                }

            }
        }

        /// <summary>
        /// Rebuilds the column labels and clamps the index. With ColumnCount shrunk from 4 to 2 and
        /// index 3, 3 &gt;= 2, so the index falls back to 0. It is called only from
        /// SetCellSelectionModes while muted, so the index setter does not refresh the selection
        /// here.
        /// </summary>
        private void VerifyAndCorrectColumnIndex()
        {
            int currColIndex = SelectedColumnIndex;
            int i;

            ColumnList.Clear();
            for (i = 1; i <= ColumnCount; i = i + 1)
            {
                ColumnList.Add(i);
            }
            if (currColIndex < 0 || currColIndex >= ColumnList.Count)
            {
                SelectedColumnIndex = 0;
            }
            else
            {
                SelectedColumnIndex = currColIndex; // otherwise time lag susceptible
            }
        }

        /// <summary>
        /// Row counterpart of VerifyAndCorrectColumnIndex: labels 1..RowCount, and an index outside
        /// 0..RowCount-1 becomes 0.
        /// </summary>
        private void VerifyAndCorrectRowIndex()
        {
            int currRowIndex = SelectedRowIndex;
            int i;

            RowList.Clear();
            for (i = 1; i <= RowCount; i = i + 1)
            {
                RowList.Add(i);
            }
            if (currRowIndex < 0 || currRowIndex >= RowList.Count)
            {
                SelectedRowIndex = 0;
            }
            else
            {
                SelectedRowIndex = currRowIndex; // otherwise time lag susceptible
            }
        }

        /// <summary>
        /// Resets the scope combo to its five entries, selects SpecificCell and revalidates both
        /// index lists, all muted so no selection refresh runs midway. It clears the mute flag at
        /// the end even if the caller had set it.
        /// </summary>
        private void SetCellSelectionModes()
        {
            mMuteNotification = true;
            CellSelectionModes.Clear();

            CellSelectionModes.Add(CellSelectionMode.SpecificCell, "Per Cell");
            CellSelectionModes.Add(CellSelectionMode.SpecificRow, "Per Row");
            CellSelectionModes.Add(CellSelectionMode.SpecificColumn, "Per Column");
            CellSelectionModes.Add(CellSelectionMode.All, "All");
            CellSelectionModes.Add(CellSelectionMode.None, "Empty");

            OnPropertyChanged("CellSelectionMode"); // for the combo
            this.RaisePropertyChanged(() => this.CellSelectionModes); // for the combo
            this.SelectedMode = CellSelectionMode.SpecificCell;
            VerifyAndCorrectRowIndex();
            VerifyAndCorrectColumnIndex();
            mMuteNotification = false;
        }

        /// <summary>
        /// SetCellSelectionModes unmutes on exit, so the following UpdateCellSelection always runs,
        /// even when the caller was muted.
        /// </summary>
        private void RefreshCellSelection()
        {
            SetCellSelectionModes();
            UpdateCellSelection();
        }

        /// <summary>
        /// Sizes the grid from the saved preference: three saved rows of four names give 3 × 4, and
        /// with no saved rows the 1 × 1 set in the constructor stays. The counts are set while the
        /// constructor's mute is on, so the cells, then the names (defaults overlaid with saved
        /// ones), then the scope and selection are built here explicitly in that order.
        /// </summary>
        private void Initialize()
        {
            // ideally call this when load
            CellGridInfo cgi = mApplicationService.ApplicationPreference.TilingPreferences.TilingGrid.CellGridInfo;
            int rowCount = mApplicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count > 0 ?
                mApplicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count :
                RowCount;
            // The column count comes from the first saved row only. Shorter saved rows keep
            // default names for the missing cells. No saved rows keeps the initial grid size.
            int columnCount = mApplicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count > 0 ?
                mApplicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames[0].Count :
                ColumnCount;

            RowCount = rowCount;
            ColumnCount = columnCount;
            
            PopulateRowAndColumnLists();
            UpdateSummary();
            RefreshCellSelection();
        }

        /// <summary>
        /// Writes aValue into the names the scope covers: every name, every name in row
        /// SelectedRowIndex, entry SelectedColumnIndex of each row, or one name. Rows index the
        /// name grid directly, without the reversal used by CellSelectionList.
        /// </summary>
        private void UpdateFriendlyNames(string aValue)
        {
            switch (SelectedMode)
            {
                case CellSelectionMode.All:
                    foreach (IList<string> row in mOldFriendlyNameData)
                    {
                        UpdateSelectedCell(row, aValue);
                    }
                    break;

                case CellSelectionMode.SpecificRow:
                    UpdateSelectedCell(mOldFriendlyNameData[SelectedRowIndex], aValue);
                    break;

                case CellSelectionMode.SpecificColumn:
                    foreach (IList<string> row in mOldFriendlyNameData)
                    {
                        row[SelectedColumnIndex] = aValue;
                    }
                    break;

                case CellSelectionMode.SpecificCell:
                    mOldFriendlyNameData[SelectedRowIndex][SelectedColumnIndex] = aValue;
                    break;

                case CellSelectionMode.None: // no update required
                default:
                    break;
            }
        }

        private void UpdateSelectedCell()
        {
            if(!mMuteNotification)
            {
                // get name in currently selected modal and name in the transitioning mode.
                // if the name in selected modal is empty string OR if multiple cell selections exist in current modal, results to empty
                //  name in selected modal, check if the cell name in transitioning modal is the same as the cell name in selected modal
                //  if same, show the name in current modal, else you must show empty string. OR if the cell name in transitioning modal 
                //  is empty string, for example transition from Single Row to Column which means the cell value is empty when transitioning
                //  modal is 'Row'.
                // if the name in selected modal is NON empty string AND only 1 cell selection exist in current modal, results to the name.
                // have a member string for a placeholder to store the common name if we get CommonFriendlyName that aren't empty/null

                string name = "";
                bool found = true; // assume found

                // Muted for the raise below, so a binding that writes CommonFriendlyName back only
                // stores it and does not rewrite cells.
                mMuteNotification = true;

                CellSelectionMode modal = SelectedMode;

                switch (modal)
                {
                    // Each row must have a single common name and all those names must match. For
                    // example, rows ["A","A"] and ["A","B"] stop at the second row, and the shown
                    // name is empty.
                    case CellSelectionMode.All:
                        found = FindCommonName(mOldFriendlyNameData[0], out name); // assume only 1 cell

                        if (found)
                        {
                            for (int rowIndex = 1; rowIndex < mOldFriendlyNameData.Count; rowIndex++)
                            {
                                string currName = "";
                                bool exist = FindCommonName(mOldFriendlyNameData[rowIndex], out currName);
                                if (exist)
                                {
                                    if (name.Equals(currName))
                                    {
                                        // all other cells has same name so far
                                        ; // do nothing still same
                                    }
                                    else
                                    {
                                        // there is another row with DIFFERENT name.
                                        found = false;
                                        break; // out of for for
                                    }
                                }
                                else
                                {
                                    // there is another row with DIFFERENT name.
                                    found = false;
                                    break; // out of for for
                                }
                            }
                        }
                        else
                        {
                            ; // do nothing
                        }
                        break;

                    case CellSelectionMode.SpecificRow:
                        found = FindCommonName(mOldFriendlyNameData[SelectedRowIndex], out name);
                        break;

                    case CellSelectionMode.SpecificColumn:
                        // With no rows, found stays true and name stays empty, so the shown name
                        // is empty.
                        if (mOldFriendlyNameData.Count > 0)
                        {
                            name = mOldFriendlyNameData[0][SelectedColumnIndex];
                            for (int rowIndex = 1; rowIndex < mOldFriendlyNameData.Count; rowIndex++)
                            {
                                if (name.Equals(mOldFriendlyNameData[rowIndex][SelectedColumnIndex]))
                                {
                                    // all other cells has same name
                                    ; // do nothing
                                }
                                else
                                {
                                    // there is another column with DIFFERENT name.
                                    found = false;
                                    break; // out of for for
                                }
                            }
                        }
                        else
                        {
                            ; // do nothing
                        }
                        break;

                    case CellSelectionMode.SpecificCell:
                        found = true;
                        name = mOldFriendlyNameData[SelectedRowIndex][SelectedColumnIndex];
                        break;

                    // None leaves found true with an empty name, so mMultipleSame becomes true and
                    // the getter returns the empty string.
                    case CellSelectionMode.None:
                    default:
                        ;
                        break;
                }

                if (found)
                {
                    mMultipleSame = true;
                    mCommonFriendlyName = name;
                }
                else
                {
                    mMultipleSame = false;
                }

                this.RaisePropertyChanged(() => this.CommonFriendlyName);
                mMuteNotification = false;
            }
        }

        /// <summary>
        /// Refreshes the common name first, then the highlight flags, and both parts run only when
        /// unmuted at entry. UpdateSelectedCell clears the flag on return, so the second check sees
        /// the same state as the first.
        /// </summary>
        private void UpdateCellSelection()
        {
            UpdateSelectedCell();

            if (!mMuteNotification)
            {
                mMuteNotification = true;

                int rowIndex = 0;
                int columnIndex = 0;
                
                CellSelectionMode modal = SelectedMode;

                switch (modal)
                {
                    case CellSelectionMode.All:
                        foreach (FriendlyRowItem row in CellSelectionList)
                        {
                            UpdateSelectedCell(row.CellList, true);
                        }
                        break;

                    case CellSelectionMode.SpecificRow:
                        rowIndex = 0;
                        foreach (FriendlyRowItem row in CellSelectionList)
                        {
                            // CellSelectionList is stored in reverse row order, so the row to mark
                            // sits at position RowCount - (SelectedRowIndex + 1). With 3 rows,
                            // SelectedRowIndex 0 is position 2; every other row is cleared.
                            UpdateSelectedCell(row.CellList, rowIndex == (RowCount - (SelectedRowIndex + 1)));
                            rowIndex = rowIndex + 1;
                        }
                        break;

                    case CellSelectionMode.SpecificColumn:
                        columnIndex = 0;
                        rowIndex = 0;
                        foreach (FriendlyRowItem row in CellSelectionList)
                        {
                            columnIndex = 0;
                            foreach (FriendlyCellItem item in row.CellList)
                            {
                                // Visits list rows through the same reversed position and marks a
                                // cell only when its column equals SelectedColumnIndex, clearing
                                // the rest. The net result is one highlighted column across all
                                // rows.
                                UpdateSelectedCell(CellSelectionList [RowCount- (rowIndex + 1)].CellList[columnIndex], 
                                    columnIndex == SelectedColumnIndex );
                                columnIndex = columnIndex + 1;
                            }
                            rowIndex = rowIndex + 1;
                        }
                        break;

                    case CellSelectionMode.SpecificCell:
                        foreach (FriendlyRowItem row in CellSelectionList)
                        {
                            // All cells are cleared first so that only the one cell set below,
                            // found by the same reversed row position, stays selected.
                            UpdateSelectedCell(row.CellList, false); // set everything 'not selected' firstly
                        }
                        UpdateSelectedCell(CellSelectionList[RowCount - (SelectedRowIndex + 1)].CellList[SelectedColumnIndex], true);
                        break;

                    case CellSelectionMode.None:
                        foreach (FriendlyRowItem row in CellSelectionList)
                        {
                            UpdateSelectedCell(row.CellList, false); // set everything 'not selected' firstly
                        }
                        break;

                    default:
                        ;
                        break;
                }
                
                // Raised for the whole list so the view picks up the flag changes made on the
                // existing items.
                this.RaisePropertyChanged(() => this.CellSelectionList);
                mMuteNotification = false;
            }
        }

        private void UpdateSelectedCell(FriendlyCellItem aItem, Boolean aSelectedFlag)
        {
            aItem.UpdateCellSelection(aSelectedFlag);
        }

        /// <summary>
        /// Sets the same selection flag on every cell of one row.
        /// </summary>
        private void UpdateSelectedCell(IList<FriendlyCellItem> aRow, Boolean aSelectedFlag)
        {
            for (int columnIndex = 0; columnIndex < aRow.Count; columnIndex++)
            {
                FriendlyCellItem item = aRow[columnIndex];
                UpdateSelectedCell(item, aSelectedFlag);
            }    
            
        }

        /// <summary>
        /// Reports whether every name in aRow equals the first one. For example, ["A","A","B"]
        /// returns false at index 2 with aName still "A", which callers ignore because they then
        /// clear mMultipleSame. An empty row gives "" and true.
        /// </summary>
        private Boolean FindCommonName(IList<string> aRow, out string aName)
        {
            Boolean found = true; // assume found

            if (aRow.Count > 0)
            {
                aName = aRow[0]; // assume only 1 cell
                for (int columnIndex = 1; columnIndex < aRow.Count; columnIndex++)
                {
                    if (aName.Equals(aRow[columnIndex]))
                    {
                        // all other cells has same name so far here for now, keep checking until no more to verify
                        ; // do nothing still same
                    }
                    else
                    {
                        // there is another column with DIFFERENT name.
                        found = false;
                        break; // out of for for
                    }
                }
            }
            else
            {
                aName = "";
            }

            return found;
        }

        /// <summary>
        /// This overload, chosen for a list of strings, overwrites every name in a row with aValue;
        /// the other two overloads set selection flags.
        /// </summary>
        private void UpdateSelectedCell(IList<string> aRow, string aValue)
        {
            for (int columnIndex = 0; columnIndex < aRow.Count; columnIndex++)
            {
                aRow[columnIndex] = aValue;
            }
        }

        /// <summary>
        /// Replaces the contents of aOriginalList with copies of each row of aGivenList. The added
        /// rows are new lists, so later edits to the given rows do not reach them.
        /// </summary>
        private void CopyFriendlyNames(IList<IList<string>> aOriginalList, IList<IList<string>> aGivenList)
        {
            aOriginalList.Clear();
            foreach (IList<string> row in aGivenList)
            {
                List<string> rowList = new List<string>();
                aOriginalList.Add(rowList);
                foreach (string name in row)
                {
                    rowList.Add(name);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid at RowCount × ColumnCount and carries over each old name whose row and
        /// column still exist. Default numbers run down each column as column * RowCount + row.
        /// With 2 rows and 3 columns, row 0 gets Operator0, Operator2, Operator4 and row 1 gets
        /// Operator1, Operator3, Operator5.
        /// </summary>
        private void PopulateFriendlyName()
        {
            string defaultName = "Operator";
            var oldNames = new List<List<string>>();
            int newTotal;
            int loopStartCount;
            int loopStopCount;
            int columnLoopStartCount;


            // A snapshot is taken first because the grid is cleared and rebuilt in place below.
            foreach (var row in mOldFriendlyNameData)
            {
                List<string> rowList = new List<string>();
                oldNames.Add(rowList);
                foreach (string name in row)
                {
                    rowList.Add(name);
                }
            }

            mOldFriendlyNameData.Clear();
            newTotal = RowCount * ColumnCount;
            loopStartCount = 0;
            loopStopCount = 0;

            while (loopStartCount < RowCount) // start from first row
            {
                columnLoopStartCount = 0;
                var row = new List<string>();
                mOldFriendlyNameData.Add(row);

                while (columnLoopStartCount < ColumnCount)
                {
                    loopStopCount = columnLoopStartCount * RowCount + loopStartCount;
                    row.Add(defaultName + loopStopCount.ToString());
                    columnLoopStartCount = columnLoopStartCount + 1;
                    loopStopCount = loopStopCount + 1;
                }

                loopStartCount = loopStartCount + 1;
            }

            // Old names win over defaults only where they fit. Growing from 2 × 2 to 3 × 3 keeps
            // the four old names, including old default numbers, and gives the new row and column
            // fresh defaults. The numbering can therefore stop following the formula after a
            // resize.
            for (int index = 0; index < oldNames.Count; index++)
            {
                if(index < mOldFriendlyNameData.Count)
                {
                    List<string> oldRow = oldNames[index];
                    IList<string> newRow = mOldFriendlyNameData[index];
                    for (int columnIndex = 0; columnIndex < oldRow.Count; columnIndex++)
                    {
                        if (columnIndex < newRow.Count)
                        {
                            string name = oldRow[columnIndex];
                            newRow[columnIndex] = name;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Rebuilds the clickable cells: list position p gets cells with RowIndex RowCount - (p +
        /// 1), the reverse of the row numbers used by the name grid. Each new cell's CellSelected
        /// event is wired to this model.
        /// </summary>
        private void PopulateRowAndColumnLists()
        {
            CellSelectionList.Clear();

            for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
            {
                var item = new FriendlyRowItem();
                CellSelectionList.Add(item);
                for (int columnIndex = 0; columnIndex < ColumnCount; columnIndex++)
                {
                    var cellItem = new FriendlyCellItem(RowCount - (rowIndex + 1), columnIndex );
                    cellItem.CellSelected += this.CellSelected;
                    item.CellList.Add(cellItem);
                }
            }
        }

        /// <summary>
        /// Sets both indices while muted, so neither setter refreshes alone with a half-updated
        /// pair. The mode assignment then raises the index changes and refreshes name and highlight
        /// once, even if the mode was already SpecificCell.
        /// </summary>
        private void CellSelected(object sender, CellItemSelectionArgs e)
        {
            FriendlyCellItem selectedCell = e.SelectedCell;
            mMuteNotification = true;

            this.SelectedRowIndex = selectedCell.RowIndex;
            this.SelectedColumnIndex = selectedCell.ColumnIndex;         
            mMuteNotification = false;

            this.SelectedMode = CellSelectionMode.SpecificCell; //always single when user selected a cell
        }

        /// <summary>
        /// Resets the names to defaults for the current size, then overlays the saved preference
        /// names where they fit. Saved rows longer than the first one are cut to the grid width
        /// chosen in Initialize.
        /// </summary>
        private void UpdateSummary()
        {
            // assume call when prefrence load/has been modified

            PopulateFriendlyName();

            TilingPreference tilePreference= mApplicationService.ApplicationPreference.TilingPreferences;
            IList<IList<string>> existingFriendlyNameData = tilePreference.RowFriendlyNames;
            int i;

            for (i = 0; i < existingFriendlyNameData.Count; i = i + 1)
            {
                // copy the data over.
                if (i < mOldFriendlyNameData.Count)
                {
                    IList<string> oldList = existingFriendlyNameData[i];
                    IList<string> newList = mOldFriendlyNameData[i];
                    int j;
                    for (j = 0; j < oldList.Count; j = j + 1)
                    {
                        if (j < newList.Count)
                        {
                            string oldName = oldList[j];
                            newList[j] = oldName;
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// The only step that writes edits back: the preference's row list is cleared and refilled
        /// with copies of the working grid, so later edits need another call.
        /// </summary>
        public void SaveData()
        {
            CopyFriendlyNames(mApplicationService.ApplicationPreference.TilingPreferences.RowFriendlyNames, mOldFriendlyNameData);
        }
    }
}
