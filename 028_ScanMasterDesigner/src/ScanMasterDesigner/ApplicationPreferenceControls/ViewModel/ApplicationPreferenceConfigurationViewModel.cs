
/*
 * Edits a grid of per-cell name strings kept in the application's tiling preferences. The names
 * are copied into a private row-by-column working grid, changed there according to a chosen
 * selection mode, and written back only when ApplyChangesToApplicationPreferenceFriendlyName is
 * called. CommonFriendlyName shows the name shared by the cells the mode covers, and setting it
 * writes a new name to those cells. CellSelectionList holds a parallel grid of FriendlyCellItem
 * objects with the same shape; its rows are stored top-down, so position i holds row index
 * RowCount - (i + 1), and its highlight follows the mode and the selected row and column. Changing
 * RowCount or ColumnCount rebuilds both grids, keeps names that still fit, and resets the mode and
 * selection, while the shared flag mDisablePropertyChangedCallback holds back this cascading
 * refresh work whenever a method sets several properties in turn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// Properties live in the base class store and are reached through GetFromStore and SetToStore
    /// with the property expression. Each accessor's catch block passes the exception and its
    /// context to CBL and then rethrows it with throw;, which keeps the original stack trace.
    /// </summary>
    internal class ApplicationPreferenceConfigurationViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Source of ApplicationPreference. Its TilingPreferences.RowFriendlyNames table is read at
        /// construction and overwritten by ApplyChangesToApplicationPreferenceFriendlyName.
        /// </summary>
        private IApplicationService mApplicationServiceProxy;
        private NameDataCellItemControlViewModel mNameDataCellItemControlViewModel;
        /// <summary>
        /// When true, the setters of SelectedRowIndex, SelectedColumnIndex, RowCount, ColumnCount
        /// and CommonFriendlyName only store their value, and UpdateFriendlyNameText and
        /// UpdateRowColumnFriendlyName do nothing. Code that sets it true must set it back to
        /// false. UpdateUIToMode always ends by clearing it, even if its caller had set it.
        /// </summary>
        private bool mDisablePropertyChangedCallback = false;
        /// <summary>
        /// True when the cells covered by the current mode share one name, held in
        /// mCommonFriendlyName. False makes CommonFriendlyName return the string from
        /// CTranslationWinForm.A(5111) instead.
        /// </summary>
        private bool mCommonFriendlyNameDataSelected = false;
        private string mCommonFriendlyName = null;
        /// <summary>
        /// Working copy of the names, indexed [row][column]. Every edit lands here; the preference
        /// table changes only through ApplyChangesToApplicationPreferenceFriendlyName.
        /// </summary>
        private IList<IList<string>> mDuplicatedFriendlyList;

        public ApplicationPreferenceConfigurationViewModel(IApplicationService applicationService, NameDataCellItemControlViewModel nameDataCellItemControlViewModel)
        {
            mApplicationServiceProxy = applicationService;
            mNameDataCellItemControlViewModel = nameDataCellItemControlViewModel;
            CellSelectionModes = new Dictionary<CellSelectionMode, string>();
            RowList = new ObservableCollection<int>();
            ColumnList = new ObservableCollection<int>();
            CellSelectionList = new ObservableCollection<FriendlyRowItem>();
            mDuplicatedFriendlyList = new List<IList<string>>();
            mDisablePropertyChangedCallback = true;        //prevent updates before Columncount, rowcount and selectedMode are initialized
            // These grid sizes are stored without side effects. InitializeFriendlyNames then sets
            // RowCount and ColumnCount again from the dimensions of RowFriendlyNames, so those are
            // the values the view model ends with.
            this.RowCount = this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.TilingGrid.NumRows;
            this.ColumnCount = this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.TilingGrid.NumColumns;
            // Inside this call UpdateUIToMode clears the flag, so the final
            // UpdateRowColumnFriendlyName already runs with refresh enabled; the assignment after
            // it restates false.
            InitializeFriendlyNames();
            mDisablePropertyChangedCallback = false;
        }

        /// <summary>
        /// Which cells a name edit applies to. The setter refreshes even when the stored value is
        /// unchanged, because the result of SetToStore is not consulted; this lets
        /// FriendlyCellItem_CellSelected reselect Individual and still move the highlight. None and
        /// Selection match no case in UpdateName, so in those modes setting CommonFriendlyName
        /// changes no cells.
        /// </summary>
        public CellSelectionMode SelectedMode
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.SelectedMode);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.SelectedMode, value));
                    RaisePropertyChanged(() => this.SelectedRowIndex);
                    RaisePropertyChanged(() => this.SelectedColumnIndex);
                    RaisePropertyChanged(() => this.SelectedMode);
                    // Recomputes the shared name and the highlight. Both steps are skipped while
                    // the flag is set, as happens when UpdateUIToMode sets the mode to None.
                    UpdateRowColumnFriendlyName();
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps each mode to its label for display. UpdateUIToMode clears and refills the stored
        /// dictionary in place and does not replace it.
        /// </summary>
        public Dictionary<CellSelectionMode, string> CellSelectionModes
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.CellSelectionModes);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.CellSelectionModes, value));
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }
               
        /// <summary>
        /// Zero-based row of the selection, used directly as an index into mDuplicatedFriendlyList.
        /// RowList holds 1-based labels, so index 0 pairs with label 1.
        /// </summary>
        public int SelectedRowIndex
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.SelectedRowIndex);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.SelectedRowIndex, value));
                    // Skipped when the flag is set, so that bulk resets, such as setting both
                    // indices to 0 after a resize, do not refresh once per property with a
                    // half-updated selection.
                    if (!mDisablePropertyChangedCallback)
                    {
                        UpdateRowColumnFriendlyName();
                    }
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Zero-based column of the selection. It follows the same rules as SelectedRowIndex,
        /// checked against ColumnList and the inner lists of mDuplicatedFriendlyList.
        /// </summary>
        public int SelectedColumnIndex
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.SelectedColumnIndex);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.SelectedColumnIndex, value));
                    if (!mDisablePropertyChangedCallback)
                    {
                        UpdateRowColumnFriendlyName();
                    }
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The name shared by the cells the current mode covers. In None mode
        /// UpdateFriendlyNameText records a match with an empty name, so the getter returns an
        /// empty string rather than the fallback text.
        /// </summary>
        public string CommonFriendlyName
        {
            get
            {
                try
                {
                    return mCommonFriendlyNameDataSelected ? mCommonFriendlyName : ScanMaster.CTranslationWinForm.A(5111);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Null, empty and the fallback text are ignored, so the fallback shown for
                    // mixed cells can't be written back as a real name; nothing is stored in that
                    // case.
                    if (!String.IsNullOrEmpty(value) && !value.Equals(ScanMaster.CTranslationWinForm.A(5111)))
                    {
                        mCommonFriendlyName = value;
                        // While the flag is set, the value is only remembered and no cells change.
                        if (!mDisablePropertyChangedCallback)
                        {
                            mCommonFriendlyNameDataSelected = true;
                            RaisePropertyChanged(() => this.CommonFriendlyName);
                            // Reading the property here returns the value just stored, because the
                            // selected flag was set first. UpdateName then writes it to the
                            // covered cells. Example: in mode MultiRow with SelectedRowIndex 1,
                            // the value "A" sets every entry of mDuplicatedFriendlyList[1] to "A".
                            UpdateName(CommonFriendlyName);
                        }
                    }
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// 1-based row labels, 1 through RowCount, rebuilt by UpdateRowList.
        /// </summary>
        public ObservableCollection<int> RowList
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.RowList);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.RowList, value));
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// 1-based column labels, 1 through ColumnCount, rebuilt by UpdateColumnList.
        /// </summary>
        public ObservableCollection<int> ColumnList
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.ColumnList);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.ColumnList, value));
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Selection cells in display order. Position 0 holds the row with index RowCount - 1, so
        /// with 3 rows positions 0, 1 and 2 hold rows 2, 1 and 0. Rebuilt by
        /// PopulateCellSelectionList.
        /// </summary>
        public ObservableCollection<FriendlyRowItem> CellSelectionList
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.CellSelectionList);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.CellSelectionList, value));
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        public bool FriendlyNameDataSelected
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.FriendlyNameDataSelected);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.FriendlyNameDataSelected, value));
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Number of columns. Outside a suppressed section a new value rebuilds the working grid,
        /// keeping names that still fit, and recreates the selection cells. It then resets the mode
        /// to None and the label lists, and finally sets both selected indices to 0 without a
        /// refresh.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.ColumnCount);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.ColumnCount, value));
                    if (!mDisablePropertyChangedCallback)
                    {
                        // The working grid and the selection cells are resized before
                        // ApplyCategoryPreference, so the refresh it runs works on grids of the
                        // new size.
                        UpdateDuplicatedEntryList();
                        PopulateCellSelectionList();
                        ApplyCategoryPreference();
                        // The indices are reset to 0 with the flag set, so the change is silent.
                        // The highlight stays as ApplyCategoryPreference left it, which for mode
                        // None is every cell cleared.
                        mDisablePropertyChangedCallback = true;
                        this.SelectedRowIndex = (0);
                        this.SelectedColumnIndex = (0);
                        mDisablePropertyChangedCallback = false;
                    }
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same handling as ColumnCount. Shrinking from 4 rows to 2, for example, keeps rows 0 and
        /// 1 of the names and drops the rest.
        /// </summary>
        public int RowCount
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => this.RowCount);
                }
                catch(Exception exc)
                {
                    CBL.A(exc, this);
                    throw;
                }
            }
            set
            {
                bool wVal;
                try
                {
                    wVal = (base.SetToStore(() => this.RowCount, value));
                    if (!mDisablePropertyChangedCallback)
                    {
                        UpdateDuplicatedEntryList();
                        PopulateCellSelectionList();
                        ApplyCategoryPreference();
                        mDisablePropertyChangedCallback = true;
                        this.SelectedRowIndex = (0);
                        this.SelectedColumnIndex = (0);
                        mDisablePropertyChangedCallback = false;
                    }
                }
                catch(Exception exc)
                {
                    CBL.D(exc, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Refills ColumnList with 1 through ColumnCount and keeps the selected column if it is
        /// still a valid position. Example: ColumnCount 3 gives 1, 2, 3; a previous
        /// SelectedColumnIndex of 2 stays, while 5 becomes 0. UpdateUIToMode calls it with the flag
        /// set, so the index setter here only stores.
        /// </summary>
        private void UpdateColumnList()
        {
            int wTrackSelectedColumnIndex = default(int);
            int wIncremental = default(int);
            try
            {
                // Read before the list is cleared, so the old choice can be restored afterwards.
                wTrackSelectedColumnIndex = this.SelectedColumnIndex;
                ColumnList.Clear();
                wIncremental = 1;
                while (wIncremental <= ColumnCount)
                {
                    ColumnList.Add(wIncremental);
                    wIncremental += 1;
                }
                
                if (wTrackSelectedColumnIndex >= 0 && wTrackSelectedColumnIndex < ColumnList.Count)
                {
                    this.SelectedColumnIndex = (wTrackSelectedColumnIndex);
                }
                else
                {
                    this.SelectedColumnIndex = (0);
                }
            }
            catch (Exception exc)
            {
                CBL.B(exc, this, wTrackSelectedColumnIndex, wIncremental);
                throw;
            }
        }

        /// <summary>
        /// Row counterpart of UpdateColumnList, working on RowList, RowCount and SelectedRowIndex
        /// with the same clamp to 0.
        /// </summary>
        private void UpdateRowList()
        {
            int wTrackSelectedRowIndex = default(int);
            int wIncremental = default(int);
            try
            {
                wTrackSelectedRowIndex = this.SelectedRowIndex;
                RowList.Clear();
                wIncremental = 1;
                while (wIncremental <= RowCount)
                {
                    RowList.Add(wIncremental);
                    wIncremental += 1;
                }

                if (wTrackSelectedRowIndex >= 0 && wTrackSelectedRowIndex < RowList.Count)
                {
                    this.SelectedRowIndex = (wTrackSelectedRowIndex);
                }
                else
                {
                    this.SelectedRowIndex = (0);
                }
            }
            catch (Exception exc)
            {
                CBL.B(exc, this, wTrackSelectedRowIndex, wIncremental);
                throw;
            }
        }

        /// <summary>
        /// Resets the mode controls. It refills CellSelectionModes with five labelled modes (None
        /// has no entry), forces SelectedMode to None and rebuilds the row and column lists. It
        /// runs with the flag set, so setting None does no refresh, and it always clears the flag
        /// on exit, whatever the flag was on entry.
        /// </summary>
        private void UpdateUIToMode()
        {
            try
            {
                mDisablePropertyChangedCallback = true;
                CellSelectionModes.Clear();
                CellSelectionModes.Add(CellSelectionMode.Individual, ScanMaster.CTranslationWinForm.A(29301));
                CellSelectionModes.Add(CellSelectionMode.MultiColumn, ScanMaster.CTranslationWinForm.A(29308));
                CellSelectionModes.Add(CellSelectionMode.MultiRow, ScanMaster.CTranslationWinForm.A(29339));
                CellSelectionModes.Add(CellSelectionMode.Selection, ScanMaster.CTranslationWinForm.A(29364));
                CellSelectionModes.Add(CellSelectionMode.AllCells, ScanMaster.CTranslationWinForm.A(29272));
                this.OnPropertyChanged(ScanMaster.CTranslationWinForm.A(29391));
                RaisePropertyChanged(() => this.CellSelectionModes);
                SelectedMode = CellSelectionMode.None;
                UpdateRowList();
                UpdateColumnList();
                mDisablePropertyChangedCallback = false;
            }
            catch(Exception exc)
            {
                CBL.A(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Resets the mode and the lists, then recomputes the shared name and the highlight with
        /// the flag now clear. For mode None this leaves the name empty and every cell unselected.
        /// </summary>
        private void ApplyCategoryPreference()
        {
            try
            {
                UpdateUIToMode();
                UpdateRowColumnFriendlyName();
            }
            catch(Exception exc)
            {
                CBL.A(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Sizes the grid from the stored name table: the row count from RowFriendlyNames.Count,
        /// and the column count from the length of its first row, or 0 when the table has no rows.
        /// It runs from the constructor with the flag set, so the count setters only store, and it
        /// then builds the cells, the names and the mode explicitly, in that order.
        /// </summary>
        private void InitializeFriendlyNames()
        {
            int wRowCount = default(int);
            int wColumnCount = default(int);
            try
            {
                wRowCount = (this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count);
                // Only row 0 is measured. When the names are copied, shorter rows keep generated
                // names in their missing cells and longer rows lose their extra entries.
                int wTempColumnCount = (this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.RowFriendlyNames.Count > 0) ? 
                    (this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.RowFriendlyNames[0].Count) : (0);
                
                wColumnCount = wTempColumnCount;
                RowCount = wRowCount;
                ColumnCount = wColumnCount;
                PopulateCellSelectionList();
                // Fills mDuplicatedFriendlyList from the preference table before
                // ApplyCategoryPreference refreshes the display.
                UpdateApplicationPreference();
                ApplyCategoryPreference();
            }
            catch(Exception exc)
            {
                CBL.B(exc, this, wRowCount, wColumnCount);
                throw;
            }
        }

        /// <summary>
        /// Writes one name into the cells of mDuplicatedFriendlyList that the current mode covers:
        /// every entry (AllCells), the selected row (MultiRow), the selected column in every row
        /// (MultiColumn) or the single selected cell (Individual). Other modes change nothing.
        /// SelectedRowIndex and SelectedColumnIndex are used as indices directly, so they must lie
        /// inside the grid.
        /// </summary>
        private void UpdateName(string name)
        {
            CellSelectionMode mode = CellSelectionMode.None;
            IList<string> wItem = null;
            try
            {
                mode = this.SelectedMode;
                switch (mode)
                {
                    case CellSelectionMode.AllCells:
                        //apply to all cells
                        foreach (IList<string> item in mDuplicatedFriendlyList)
                        {
                            wItem = item;
                            UpdateName(item, name);
                        }
                        break;
                    case CellSelectionMode.MultiRow:
                        //apply to all entries of the selected row
                        UpdateName(mDuplicatedFriendlyList[SelectedRowIndex], name);
                        break;
                    case CellSelectionMode.MultiColumn:
                        //apply to all entries of the selected column
                        foreach (IList<string> item in mDuplicatedFriendlyList)
                        {
                            item[SelectedColumnIndex] = name;
                        }
                        break;
                    case CellSelectionMode.Individual:
                        mDuplicatedFriendlyList[SelectedRowIndex][SelectedColumnIndex] = name;
                        break;
                    default:
                        break;
                }
            }
            catch(Exception exc)
            {
                CBL.C(exc, this, name, mode, mDuplicatedFriendlyList, wItem);
                throw;
            }
        }

        /// <summary>
        /// Decides whether the cells covered by the current mode share one name, sets
        /// mCommonFriendlyNameDataSelected and mCommonFriendlyName to match, and announces
        /// CommonFriendlyName. It does nothing while the flag is set, and it sets the flag itself
        /// during the work, so any setter reached through the notification only stores its value.
        /// </summary>
        private void UpdateFriendlyNameText()
        {
            bool wAllMatched = default(bool);
            string wPreviousName = null;
            CellSelectionMode wMode = CellSelectionMode.None;
            int wIncremental = default(int);
            string wCurrentName = null;
            int wIndex = default(int);
            try
            {
                if (!mDisablePropertyChangedCallback)
                {
                    mDisablePropertyChangedCallback = true;
                    wAllMatched = true;
                    wPreviousName = String.Empty;
                    wMode = SelectedMode;
                    switch(wMode)
                    {
                        case CellSelectionMode.AllCells:
                            // Every row must hold a single repeated name, and it must be the same
                            // name as row 0's. Row 0 is read directly, so this mode needs at least
                            // one row. Example: rows {"A","A"} and {"A","B"} fail at the second
                            // row, and rows {"A","A"} and {"B","B"} fail on the name comparison.
                            if (this.AreAllNamesEqual(mDuplicatedFriendlyList[0], ref wPreviousName))
                            {
                                for (wIncremental = 1; wIncremental < mDuplicatedFriendlyList.Count; wIncremental += 1)
                                {
                                    // Reset for each row, so an empty row, which leaves the name
                                    // untouched, compares as an empty string.
                                    wCurrentName = String.Empty;
                                    if (this.AreAllNamesEqual(mDuplicatedFriendlyList[wIncremental], ref wCurrentName))
                                    {
                                        if (!wPreviousName.Equals(wCurrentName))
                                        {
                                            wAllMatched = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        wAllMatched = false;
                                        break;
                                    }

                                }
                            }
                            else
                            {
                                wAllMatched = false;
                            }
                            break;
                        case CellSelectionMode.MultiRow:
                            // A row with no entries counts as a match with an empty name.
                            wAllMatched = this.AreAllNamesEqual(mDuplicatedFriendlyList[SelectedRowIndex], ref wPreviousName);
                            break;
                        case CellSelectionMode.MultiColumn:
                            // With no rows, the match stays true and the name stays empty.
                            if (mDuplicatedFriendlyList.Count > 0)
                            {
                                // Compares the selected column in every row against row 0's entry,
                                // so each row must have at least SelectedColumnIndex + 1 entries.
                                wPreviousName = mDuplicatedFriendlyList[0][SelectedColumnIndex];
                                for (wIndex = 1; wIndex < mDuplicatedFriendlyList.Count; wIndex += 1)
                                {
                                    if (!wPreviousName.Equals(mDuplicatedFriendlyList[wIndex][SelectedColumnIndex]))
                                    {
                                        wAllMatched = false;
                                        break;
                                    }
                                }
                            }
                            break;
                        case CellSelectionMode.Individual:
                            // A single cell always matches itself.
                            wAllMatched = true;
                            wPreviousName = mDuplicatedFriendlyList[SelectedRowIndex][SelectedColumnIndex];
                            break;
                        default:
                            break;
                    }
                    // For None and Selection no case runs, so the result is a match with an empty
                    // name.
                    if (wAllMatched)
                    {
                        mCommonFriendlyNameDataSelected = true;
                        mCommonFriendlyName = wPreviousName;
                    }
                    else
                    {
                        mCommonFriendlyNameDataSelected = false;
                    }
                    RaisePropertyChanged(() => this.CommonFriendlyName);
                    mDisablePropertyChangedCallback = false;
                }
            }
            catch (Exception exc)
            {
                CBL.D(exc, this, wAllMatched, wPreviousName, wMode, wIncremental, wCurrentName, wIndex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes both the shared name and the cell highlight for the current mode and
        /// selection. UpdateFriendlyNameText runs first and restores the flag itself, so the guard
        /// below sees the caller's state.
        /// </summary>
        private void UpdateRowColumnFriendlyName()
        {
            int wIncremental = default(int);
            int wColumnIncremental = default(int);
            CellSelectionMode wMode = CellSelectionMode.None;
            FriendlyRowItem wFriendlyRowItem = null;
            try
            {
                UpdateFriendlyNameText();
                if (!mDisablePropertyChangedCallback)
                {
                    mDisablePropertyChangedCallback = true;
                    wMode = SelectedMode;
                    switch(wMode)
                    {
                        case CellSelectionMode.AllCells:
                            foreach (FriendlyRowItem wRowItem in CellSelectionList)
                            {
                                wFriendlyRowItem = wRowItem;
                                UpdateCellSelection(wRowItem.CellList, true);
                            }
                            break;
                        case CellSelectionMode.MultiRow:
                            wIncremental = 0;
                            foreach (FriendlyRowItem wRowItem in CellSelectionList)
                            {
                                wFriendlyRowItem = wRowItem;
                                // Position wIncremental displays row RowCount - (wIncremental +
                                // 1). Example: with RowCount 3 and SelectedRowIndex 0, only
                                // position 2, the last one, is selected.
                                UpdateCellSelection(wRowItem.CellList, ((RowCount - (wIncremental + 1) == SelectedRowIndex)));
                                wIncremental += 1;
                            }
                            break;
                        case CellSelectionMode.MultiColumn:
                            wColumnIncremental = 0;
                            wIncremental = 0;
                            foreach (FriendlyRowItem wRowItem in CellSelectionList)
                            {
                                wFriendlyRowItem = wRowItem;
                                wColumnIncremental = 0;
                                foreach (FriendlyCellItem wCellItem in wRowItem.CellList)
                                {
                                    // Every row is visited once, though in reverse order through
                                    // the position formula. Each cell ends selected exactly when
                                    // its column equals SelectedColumnIndex.
                                    UpdateCellSelection(CellSelectionList[RowCount - (wIncremental + 1)].CellList[wColumnIncremental], ((wColumnIncremental == SelectedColumnIndex)));
                                    wColumnIncremental += 1;
                                }
                                wIncremental += 1;
                            }
                            break;
                        case CellSelectionMode.Individual:
                            // All cells are cleared first so an earlier selection does not stay
                            // lit. Then the one cell displayed at the selected row and column is
                            // set.
                            foreach (FriendlyRowItem wRowItem in CellSelectionList)
                            {
                                wFriendlyRowItem = wRowItem;
                                UpdateCellSelection(wRowItem.CellList, false);
                            }
                            UpdateCellSelection(CellSelectionList[RowCount - (SelectedRowIndex + 1)].CellList[SelectedColumnIndex], true);
                            break;
                        case CellSelectionMode.None:
                            foreach (FriendlyRowItem wRowItem in CellSelectionList)
                            {
                                wFriendlyRowItem = wRowItem;
                                UpdateCellSelection(wRowItem.CellList, false);
                            }
                            break;
                        default:
                            break;
                    }

                    RaisePropertyChanged(() => this.CellSelectionList);
                    mDisablePropertyChangedCallback = false;
                }
            }
            catch (Exception exc)
            {
                CBL.H(exc, this, wIncremental, wColumnIncremental, wMode, wFriendlyRowItem);
                throw;
            }
        }

        /// <summary>
        /// Passes the state to the cell's own UpdateCellSelection. Used directly for single cells
        /// and by the overload below for whole rows.
        /// </summary>
        private void UpdateCellSelection(FriendlyCellItem cellItem, bool selected)
        {
            try
            {
                cellItem.UpdateCellSelection(selected);
            }
            catch(Exception exc)
            {
                CBL.B(exc, this, cellItem, selected);
                throw;
            }
        }

        /// <summary>
        /// Sets the same selection state on every cell of one displayed row.
        /// </summary>
        private void UpdateCellSelection(IList<FriendlyCellItem> rowList, bool selected)
        {

            int wIndex = default(int);
            FriendlyCellItem wCellItem = null;
            try
            {
                for (wIndex = 0; wIndex < rowList.Count; wIndex += 1)
                {
                    wCellItem = rowList[wIndex];
                    UpdateCellSelection(wCellItem, selected);
                }
            }
            catch (Exception exc)
            {
                CBL.C(exc, this, rowList, selected, wIndex, wCellItem);
                throw;
            }
        }

        /// <summary>
        /// Returns whether every entry equals the first, using the case-sensitive ordinal
        /// comparison of string.Equals, and reports the first entry through previousName. An empty
        /// list returns true and leaves previousName as passed in. Example: {"A","A","B"} gives
        /// false with previousName "A".
        /// </summary>
        private bool AreAllNamesEqual(IList<string> list, ref string previousName)
        {
            bool wAllMatched = default(bool);
            int wIndex = default(int);
            try
            {
                wAllMatched = true;
                if (list.Count > 0)
                {
                    previousName = list[0];
                    for (wIndex = 1; wIndex < list.Count; wIndex += 1)
                    {
                        if (!previousName.Equals(list[wIndex]))
                        {
                            wAllMatched = false;
                            break;
                        }
                    }
                }
                return wAllMatched;
            }
            catch (Exception exc)
            {
                CBL.C(exc, this, list, previousName, wAllMatched, wIndex);
                throw;
            }
        }

        /// <summary>
        /// Overwrites every entry of one row with the name; the row keeps its length.
        /// </summary>
        private void UpdateName(IList<string> list, string name)
        {
            int wIndex = default(int);
            try
            {
                for (wIndex = 0; wIndex < list.Count; wIndex += 1)
                {
                    list[wIndex] = name;
                }
            }
            catch (Exception exc)
            {
                CBL.E(exc, this, list, name, wIndex);
                throw;
            }
        }

        /// <summary>
        /// Clears target and refills it with new lists holding the same strings, so target shares
        /// no inner list with source and later edits to source don't reach it. The target list
        /// object itself is kept, so whoever holds it sees the new contents.
        /// </summary>
        private void DeepCopyToTarget(IList<IList<string>> target, IList<IList<string>> source)
        {

            List<string> wSourceStringList = null;
            string wSourceString = null;
            try
            {
                target.Clear();
                foreach (var sublist in source)
                {
                    wSourceStringList = new List<string>();
                    target.Add(wSourceStringList);
                    foreach (var str in sublist)
                    {
                        wSourceString = str;
                        wSourceStringList.Add(str);
                    }
                }
            }
            catch (Exception exc)
            {
                CBL.D(exc, this, target, source, wSourceStringList, wSourceString);
                throw;
            }
        }

        /// <summary>
        /// Resizes the working grid to RowCount by ColumnCount. Each cell first gets the prefix
        /// from CTranslationWinForm.A(29428) plus a number counted column by column, index = column
        /// * RowCount + row. Names from the previous grid are then copied back wherever their row
        /// and column still exist.
        /// </summary>
        private void UpdateDuplicatedEntryList()
        {
            string wPrefix = null;
            List<List<string>> wPreviousList = null;
            int wRowIndex = default(int);
            int wIndex = default(int);
            int wInner = default(int);
            List<string> wNameList = null;
            string wName = null;
            List<string> wSubNameList = null;
            int wOutter = default(int);
            List<string> wPreviousRow = null;
            IList<string> wCurrentRow = null;
            int wInner2 = default(int);
            string wFriendlyString = null;
            try
            {
                wPrefix = ScanMaster.CTranslationWinForm.A(29428);
                wPreviousList = new List<List<string>>();
                // Takes a snapshot of the current names first, because the rebuild clears and
                // reuses the same list object.
                foreach (var item in mDuplicatedFriendlyList)
                {
                    wNameList = new List<string>();
                    wPreviousList.Add(wNameList);
                    foreach (string name in item)
                    {
                        wName = name;
                        wNameList.Add(name);
                    }
                }

                mDuplicatedFriendlyList.Clear();
                for (wRowIndex = 0; wRowIndex < RowCount; wRowIndex += 1)
                {
                    wSubNameList = new List<string>();
                    mDuplicatedFriendlyList.Add(wSubNameList);
                    for (wInner = 0; wInner < ColumnCount; wInner += 1)
                    {
                        // Example: with 2 rows and 3 columns, row 0 gets the numbers 0, 2 and 4,
                        // and row 1 gets 1, 3 and 5.
                        wIndex = wInner * RowCount + wRowIndex;
                        wSubNameList.Add(String.Concat(wPrefix, wIndex.ToString()));
                    }
                }

                // Old names overwrite the generated ones only where the old and new sizes overlap.
                // Growing from 2x2 to 3x3 keeps the four old names and fills the new row and
                // column with generated names; shrinking drops the names outside the new size.
                for (wOutter = 0; wOutter < wPreviousList.Count; wOutter += 1)
                {
                    if (wOutter < mDuplicatedFriendlyList.Count)
                    {                      
                        wPreviousRow = wPreviousList[wOutter];
                        wCurrentRow = mDuplicatedFriendlyList[wOutter];
                        for (wInner2 = 0; wInner2 < wPreviousRow.Count; wInner2 += 1)
                        {
                            if (wInner2 < wCurrentRow.Count)
                            {
                                wFriendlyString = wPreviousRow[wInner2];
                                wCurrentRow[wInner2] = wFriendlyString;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Collects this and all thirteen locals into one array for the error call.
                object[] wParams = new object[14];
                wParams[0] = this;
                wParams[1] = wPrefix;
                wParams[2] = wPreviousList;
                wParams[3] = wRowIndex;
                wParams[4] = wIndex;
                wParams[5] = wInner;
                wParams[6] = wNameList;
                wParams[7] = wName;
                wParams[8] = wSubNameList;
                wParams[9] = wOutter;
                wParams[10] = wPreviousRow;
                wParams[11] = wCurrentRow;
                wParams[12] = wInner2;
                wParams[13] = wFriendlyString;
                CBL.A(exc, wParams);
                throw;
            }
        }

        /// <summary>
        /// Discards the displayed cells and builds RowCount rows of ColumnCount new
        /// FriendlyCellItem objects. The first row carries row index RowCount - 1, so the highest
        /// row comes first in the list. Each new cell's CellSelected event is routed to
        /// FriendlyCellItem_CellSelected.
        /// </summary>
        private void PopulateCellSelectionList()
        {
            int wRowIndex = default(int);
            FriendlyRowItem wRowItem = null;
            int wColumnIndex = default(int);
            FriendlyCellItem wCellItem = null;
            try
            {
                CellSelectionList.Clear();
                for (wRowIndex = 0; wRowIndex < RowCount; wRowIndex += 1)
                {
                    wRowItem = new FriendlyRowItem();
                    CellSelectionList.Add(wRowItem);
                    for (wColumnIndex = 0; wColumnIndex < ColumnCount; wColumnIndex += 1)
                    {
                        wCellItem = new FriendlyCellItem((RowCount - (wRowIndex + 1)), wColumnIndex);
                        wCellItem.CellSelected += FriendlyCellItem_CellSelected;
                        wRowItem.CellList.Add(wCellItem);
                    }
                }
            }
            catch(Exception exc)
            {
                CBL.C(exc, this, wRowIndex, wRowItem, wColumnIndex, wCellItem);
                throw;
            }
        }

        /// <summary>
        /// Handles a cell's CellSelected event. The cell's RowIndex is already the data row, not
        /// its display position. Both indices are copied with the flag set, so neither setter
        /// refreshes alone; the switch to Individual then refreshes the shared name and the
        /// highlight once, with both indices in place.
        /// </summary>
        private void FriendlyCellItem_CellSelected(object sender, CellItemSelectionArgs e)
        {
            FriendlyCellItem wItem = default(FriendlyCellItem);
            try
            {
                wItem = e.SelectedCell;
                mDisablePropertyChangedCallback = true;
                SelectedRowIndex = (wItem.RowIndex);
                SelectedColumnIndex = (wItem.ColumnIndex);
                mDisablePropertyChangedCallback = false;
                SelectedMode = CellSelectionMode.Individual;
            }
            catch (Exception exc)
            {
                CBL.E(exc, this, sender, e, wItem);
                throw;
            }
        }

        /// <summary>
        /// Loads names from the preference table into the working grid. It first resizes the grid
        /// to the current counts, then copies each name from RowFriendlyNames over the grid
        /// wherever both its row and column fit.
        /// </summary>
        private void UpdateApplicationPreference()
        {
            IList<IList<string>> wFriendlyNameTable = default(IList<IList<string>>);
            int wIndex = default(int);
            IList<string> wFriendlyRow = default(IList<string>);
            IList<string> wRow = default(IList<string>);
            int wIncremental = default(int);
            string wFriendlyName = null;
            try
            {
                // Gives the grid its current size and generated names. The constructor calls this
                // while the grid is still empty, so nothing carries over from an earlier grid.
                UpdateDuplicatedEntryList();
                wFriendlyNameTable = this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.RowFriendlyNames;
                for (wIndex = 0; wIndex < wFriendlyNameTable.Count; wIndex += 1)
                {
                    if (wIndex < mDuplicatedFriendlyList.Count)
                    {
                        wFriendlyRow = wFriendlyNameTable[wIndex];
                        wRow = mDuplicatedFriendlyList[wIndex];
                        for (wIncremental = 0; wIncremental < wFriendlyRow.Count; wIncremental += 1)
                        {
                            if (wIncremental < wRow.Count)
                            {
                                wFriendlyName = wFriendlyRow[wIncremental];
                                wRow[wIncremental] = wFriendlyName;
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                CBL.D(exc, this, wFriendlyNameTable, wIndex, wFriendlyRow, wRow, wIncremental, wFriendlyName);
                throw;
            }
        }



        /// <summary>
        /// Commits the edits. The preference's RowFriendlyNames list is cleared and refilled with
        /// copies of the working rows, so it takes the working grid's size, and later edits stay
        /// local until the next call.
        /// </summary>
        public void ApplyChangesToApplicationPreferenceFriendlyName()
        {
            try
            {
                DeepCopyToTarget(this.mApplicationServiceProxy.ApplicationPreference.TilingPreferences.RowFriendlyNames, mDuplicatedFriendlyList);
            }
            catch(Exception exc)
            {
                CBL.A(exc, this);
                throw;
            }
        }
    }
}
