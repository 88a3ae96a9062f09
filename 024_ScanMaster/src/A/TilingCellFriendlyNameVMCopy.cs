/*
 * View model for a view where the user picks which tiling cells to target: the whole grid, a row,
 * a column, a single element, the faces, or none. It also shows and edits one friendly name shared
 * by those cells. It reads the current grid through the panel view model each time. From that grid
 * it builds the list of offered mode strings and the row, column and cell index lists for
 * rectangular or mosaic grids, and it restores the marking-head selection saved on the grid.
 * Changing the mode or any index stores the value, calls UpdateCellNameList and raises
 * OnCellSelectionChanged with the computed cell numbers. While _updatingView is set, that event
 * and the friendly-name write-back are held back, so PartUpdateSelectionList and
 * UpdateSelectionForChangedTilingObject assign the mode last, with the flag cleared.
 */
using DevComponents.DotNetBar;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace A
{
    [DataTemplateView(typeof(TilingCellFriendlyNameView))]
    internal partial class TilingCellFriendlyNameVMCopy : PropertyStoreViewModelBase
    {

        /// <summary>
        /// Source of the tiling automation object and of ExecuteOnGuiThread and OnSelectionChanged.
        /// Every method reads ViewModelObject.TilingAutomationObject.TilingGrid afresh, so a
        /// replaced grid is picked up at the next refresh.
        /// </summary>
        private PartSizeTilingPanelVM ViewModelObject;
        /// <summary>
        /// True while lists and selection are rebuilt in bulk. While it is set, the index and mode
        /// setters still store values and call UpdateCellNameList, but UpdateEventArgAndCallEvent
        /// raises nothing and CommonFriendlyName only caches. Each method that sets the flag clears
        /// it again at its end.
        /// </summary>
        private bool _updatingView = false;
        private bool _invokingEvent = false;
        /// <summary>
        /// Backing value for CommonFriendlyName, kept in a plain field rather than the property
        /// store. Null or empty reads back as "N/A".
        /// </summary>
        private string commonFriendlyName;


        /// <summary>
        /// Starts every collection empty, so the getters never return null and the Update*List
        /// methods can Clear them before any grid is loaded.
        /// </summary>
        public TilingCellFriendlyNameVMCopy(PartSizeTilingPanelVM viewModelObject)
        {
            this.ViewModelObject = viewModelObject;
            this.CellSelectionModes = new ObservableCollection<string>();
            this.RowList = new ObservableCollection<int>();
            this.ColumnList = new ObservableCollection<int>();
            this.CellList = new ObservableCollection<int>();
        }


        /// <summary>
        /// Raised by UpdateEventArgAndCallEvent, either with the mode, the selected row and column
        /// indices and the selected cell numbers, or with a refresh-only argument. It is never
        /// raised while _updatingView is set.
        /// </summary>
        public event EventHandler<CellSelctionData> OnCellSelectionChanged;

        /// <summary>
        /// Translates the stored mode string into the enum. For Element, a mosaic grid gives
        /// MosaicGridElement, a face grid gives RectangularGridElement, and any other grid type
        /// leaves Undefined. A string matching no constant also gives Undefined.
        /// </summary>
        public CellSelectionMode SelectedModeEnum
        {
            get
            {
                CellSelectionMode cellMode = CellSelectionMode.Undefined;
                string mode = this.GetFromStore(() => this.SelectedMode);
                if (mode == CellSelectionConst.Rectangular)
                    cellMode = CellSelectionMode.Rectangular;
                else if (mode == CellSelectionConst.Row)
                    cellMode = CellSelectionMode.Row;
                else if (mode == CellSelectionConst.Column)
                    cellMode = CellSelectionMode.Column;
                else if (mode == CellSelectionConst.Element)
                {
                    // The grid type is read on each get, so the same Element string can map to a
                    // different enum after the grid changes.
                    var gridType = ViewModelObject.TilingAutomationObject.TilingGrid.TilingGridType;
                    switch (gridType)
                    {
                        case TilingGridType.MosaicGrid:
                            cellMode = CellSelectionMode.MosaicGridElement;
                            break;
                        case TilingGridType.FaceGrid:
                            cellMode = CellSelectionMode.RectangularGridElement;
                            break;
                    }

                }
                else if (mode == CellSelectionConst.Face)
                    cellMode = CellSelectionMode.Face;
                else if (mode == CellSelectionConst.None)
                    cellMode = CellSelectionMode.None;
                else
                    cellMode = CellSelectionMode.Undefined;

                return cellMode;
            }
        }

        public string SelectedMode
        {
            get
            {
                return this.GetFromStore(() => this.SelectedMode);
            }
            set
            {

                // Null is ignored, which leaves the previous mode in place and raises nothing.
                if (value != null)
                {
                    this.SetToStore(() => this.SelectedMode, value);
                    // The index pickers and SelectedModeEnum depend on the mode, so their bindings
                    // are refreshed. The selection event then fires only if _updatingView is
                    // clear, which is why UpdateSelectedMarkingHeadCells assigns SelectedMode
                    // after clearing the flag.
                    this.RaisePropertyChanged(() => this.SelectedRowIndex);
                    this.RaisePropertyChanged(() => this.SelectedColumnIndex);
                    this.RaisePropertyChanged(() => this.SelectedCellIndex);
                    this.RaisePropertyChanged(() => this.SelectedModeEnum);
                    //Notify Change in selection
                    UpdateCellNameList();
                    UpdateEventArgAndCallEvent();
                }
            }
        }

        public ObservableCollection<string> CellSelectionModes
        {
            get
            {
                return this.GetFromStore(() => this.CellSelectionModes);
            }
            set
            {
                this.SetToStore(() => this.CellSelectionModes, value);
            }

        }

        public int SelectedRowIndex
        {
            get
            {
                return this.GetFromStore(() => this.SelectedRowIndex);
            }
            set
            {
                {
                    // There is no equality check, so assigning the same index still calls
                    // UpdateCellNameList and raises the selection event unless _updatingView is
                    // set.
                    this.SetToStore(() => this.SelectedRowIndex, value);

                    UpdateCellNameList();
                    UpdateEventArgAndCallEvent();
                }
            }
        }

        public int SelectedColumnIndex
        {
            get
            {
                return this.GetFromStore(() => this.SelectedColumnIndex);
            }
            set
            {
                {
                    // Same flow as SelectedRowIndex: store, refresh the names, then raise the
                    // event unless a bulk update is running.
                    this.SetToStore(() => this.SelectedColumnIndex, value);

                    UpdateCellNameList();
                    UpdateEventArgAndCallEvent();
                }
            }
        }

        public int SelectedCellIndex
        {
            get
            {
                return this.GetFromStore(() => this.SelectedCellIndex);
            }
            set
            {
                {
                    // Same flow as SelectedRowIndex; this index is used only for mosaic grids.
                    this.SetToStore(() => this.SelectedCellIndex, value);

                    UpdateCellNameList();
                    UpdateEventArgAndCallEvent();
                }
            }
        }

        public string CommonFriendlyName
        {
            get
            {
                // Null or empty is shown as the placeholder "N/A".
                if (!string.IsNullOrEmpty(commonFriendlyName))
                    return commonFriendlyName;
                else
                    return "N/A";
            }
            set
            {
                // Empty text and the placeholder are rejected, so assigning back the "N/A" the
                // getter produced cannot overwrite the cells' names. A rejected value keeps the
                // previous name.
                if (!string.IsNullOrEmpty(value) && !value.Equals("N/A"))
                {
                    {
                        this.commonFriendlyName = value;
                        // During a bulk refresh the value is only cached. Otherwise the write to
                        // the selected cells is queued on the GUI thread through OnViewChanged,
                        // and then the view and the panel are notified.
                        if (!_updatingView)
                        {
                            ViewModelObject.ExecuteOnGuiThread(OnViewChanged);
                            _invokingEvent = true;
                            this.RaisePropertyChanged(() => this.CommonFriendlyName);
                            ViewModelObject.OnSelectionChanged();
                        }
                    }
                }
            }
        }
        public ObservableCollection<int> RowList
        {
            get
            {
                return this.GetFromStore(() => this.RowList);
            }
            set
            {
                this.SetToStore(() => this.RowList, value);
            }
        }


        public ObservableCollection<int> ColumnList
        {
            get
            {
                return this.GetFromStore(() => this.ColumnList);
            }
            set
            {
                this.SetToStore(() => this.ColumnList, value);
            }
        }

        public ObservableCollection<int> CellList
        {
            get
            {
                return this.GetFromStore(() => this.CellList);
            }
            set
            {
                this.SetToStore(() => this.CellList, value);
            }
        }


        private void UpdateColumnList()
        {

            // The old index is saved because Clear empties the list the picker binds to.
            // Afterwards the index is kept if it is still in range, or else reset to 0. Example:
            // XPositions.Count 4 gives entries 0..3, and a previous index of 5 becomes 0. For a
            // non-rectangular grid the list stays empty and the index is left as it was.
            int prevSlctdCol = this.SelectedColumnIndex;
            this.ColumnList.Clear();
            RectangularCellTilingGrid rectGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                                      as RectangularCellTilingGrid;
            if (rectGrid != null)
            {

                for (int ctr = 0; ctr < rectGrid.XPositions.Count; ctr += 1)
                {
                    this.ColumnList.Add(ctr);
                }

                // The index is assigned through the setter, so this calls UpdateCellNameList and,
                // unless _updatingView is set, raises the selection event.
                if (prevSlctdCol < 0 || prevSlctdCol >= this.ColumnList.Count)
                    this.SelectedColumnIndex = 0;
                else
                    this.SelectedColumnIndex = prevSlctdCol;
            }
        }

        private void UpdateRowList()
        {

            // Mirror of UpdateColumnList, with one entry per Y position. Example: YPositions.Count
            // 3 gives 0..2, and a previous index of -1 becomes 0.
            int prevSlctdRow = this.SelectedRowIndex;
            this.RowList.Clear();
            RectangularCellTilingGrid rectGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                                      as RectangularCellTilingGrid;
            if (rectGrid != null)
            {

                for (int ctr = 0; ctr < rectGrid.YPositions.Count; ctr += 1)
                {
                    this.RowList.Add(ctr);
                }

                if (prevSlctdRow < 0 || prevSlctdRow >= this.RowList.Count)
                    this.SelectedRowIndex = 0;
                else
                    this.SelectedRowIndex = prevSlctdRow;
            }
        }

        private void UpdateCellList()
        {

            // Mirror of UpdateColumnList for mosaic grids, with one entry per position in
            // ScanningOrder. For any other grid the list stays empty.
            int prevSlctdCell = this.SelectedCellIndex;
            this.CellList.Clear();
            MosaicCellTilingGrid mosaicGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                                      as MosaicCellTilingGrid;
            if (mosaicGrid != null)
            {

                for (int ctr = 0; ctr < mosaicGrid.ScanningOrder.Count; ctr += 1)
                {
                    this.CellList.Add(ctr);
                }

                if (prevSlctdCell < 0 || prevSlctdCell >= this.CellList.Count)
                    this.SelectedCellIndex = 0;
                else
                    this.SelectedCellIndex = prevSlctdCell;
            }
        }


        private void UpdateSelectionList()
        {

            // Keeps the SelectedMode and index assignments below from raising
            // OnCellSelectionChanged in the middle of the rebuild.
            this._updatingView = true;

            this.CellSelectionModes.Clear();

            // The grid type alone decides which mode strings the picker offers.
            var gridType = ViewModelObject.TilingAutomationObject.TilingGrid.TilingGridType;

            switch (gridType)
            {
                case TilingGridType.RectangularGrid:
                    {
                        // This is a direct cast, so for RectangularGrid the grid object must be a
                        // RectangularCellTilingGrid or an InvalidCastException is thrown. Row is
                        // offered only with more than one X position and Column only with more
                        // than one Y position. Example: XPositions.Count 1 and YPositions.Count 3
                        // offer Rectangular and Column.
                        RectangularCellTilingGrid rectTilGrid =
                            (RectangularCellTilingGrid)ViewModelObject.TilingAutomationObject.TilingGrid;

                        this.CellSelectionModes.Add(CellSelectionConst.Rectangular);

                        if (rectTilGrid.XPositions.Count > 1)
                            this.CellSelectionModes.Add(CellSelectionConst.Row);

                        if (rectTilGrid.YPositions.Count > 1)
                            this.CellSelectionModes.Add(CellSelectionConst.Column);
                        break;
                    }
                case TilingGridType.MosaicGrid:
                    {
                        this.CellSelectionModes.Add(CellSelectionConst.Rectangular);
                        this.CellSelectionModes.Add(CellSelectionConst.Element);
                        break;
                    }
                case TilingGridType.FaceGrid:
                    {
                        this.CellSelectionModes.Add(CellSelectionConst.Rectangular);
                        this.CellSelectionModes.Add(CellSelectionConst.Column);
                        this.CellSelectionModes.Add(CellSelectionConst.Row);
                        this.CellSelectionModes.Add(CellSelectionConst.Element);
                        break;
                    }
            }

            // Face and None are offered for every grid type, after the type-specific entries. An
            // unrecognised grid type gets only these two.
            this.CellSelectionModes.Add(CellSelectionConst.Face);
            this.CellSelectionModes.Add(CellSelectionConst.None);

            this.OnPropertyChanged("CellSelectionModes");
            this.RaisePropertyChanged(() => this.CellSelectionModes);

            // Resets to Rectangular, which every listed grid type offers. The setter calls
            // UpdateCellNameList, but its event stays suppressed.
            this.SelectedMode = CellSelectionConst.Rectangular;

            // The index lists are rebuilt for the current grid, and each keeps its old index when
            // that is still in range.
            UpdateRowList();
            UpdateColumnList();
            UpdateCellList();
            this._updatingView = false;
        }



        /// <summary>
        /// Full rebuild. It builds the mode list, silently resetting to Rectangular, and reapplies
        /// the marking-head selection stored on the grid, whose final SelectedMode assignment
        /// raises a single selection event. It then calls UpdateCellNameList.
        /// </summary>
        public void PartUpdateSelectionList()
        {
            UpdateSelectionList();
            UpdateSelectedMarkingHeadCells();
            UpdateCellNameList();
        }

        /// <summary>
        /// Like PartUpdateSelectionList, but the current mode list is kept. Only the index lists
        /// are resized for the changed grid before the stored marking-head selection is reapplied.
        /// </summary>
        public void UpdateSelectionForChangedTilingObject()
        {
            _updatingView = true;

            UpdateRowList();
            UpdateColumnList();
            UpdateCellList();
            _updatingView = false;
            UpdateSelectedMarkingHeadCells();
            UpdateCellNameList();
        }

        private void UpdateSelectedMarkingHeadCells()
        {
            // Copies the marking-head selection saved on the grid into this view model. The flag
            // suppresses events while the indices are copied.
            this._updatingView = true;

            RectangularCellTilingGrid rectGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                                      as RectangularCellTilingGrid;

            MosaicCellTilingGrid mosaicGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                                      as MosaicCellTilingGrid;

            // Starts at None, so an unmapped mode, or a grid that is neither rectangular nor
            // mosaic, ends as None.
            var mode = CellSelectionConst.None;


            if (rectGrid != null)
            {
                var selectionMode = rectGrid.MarkingHeadSelectionMode;

                switch (selectionMode)
                {
                    case CellSelectionMode.None:
                        mode = CellSelectionConst.None;
                        break;
                    case CellSelectionMode.Rectangular:
                        mode = CellSelectionConst.Rectangular;
                        break;
                    case CellSelectionMode.Column:
                        mode = CellSelectionConst.Column;
                        break;
                    case CellSelectionMode.Row:
                        mode = CellSelectionConst.Row;
                        break;
                    case CellSelectionMode.RectangularGridElement:
                    case CellSelectionMode.MosaicGridElement:
                        {
                            // A plain rectangular grid offers no Element entry. There, element
                            // modes fall back to Row when there are several X positions, to Column
                            // when there are several Y positions, and otherwise stay None.
                            // Example: XPositions.Count 1 and YPositions.Count 4 give Column.
                            // Other grid types keep Element.
                            if (ViewModelObject.TilingAutomationObject.TilingGrid.TilingGridType == TilingGridType.RectangularGrid)
                            {
                                if (rectGrid.XPositions.Count > 1)
                                    mode = CellSelectionConst.Row;
                                else if (rectGrid.YPositions.Count > 1)
                                    mode = CellSelectionConst.Column;
                            }
                            else
                            {
                                mode = CellSelectionConst.Element;
                            }
                            break;
                        }
                    case CellSelectionMode.Face:
                        mode = CellSelectionConst.Face;
                        break;
                    default:
                        break;
                }

                // The indices are copied as stored, without the range check the Update*List
                // methods apply.
                this.SelectedRowIndex = rectGrid.MarkingHeadSelectedRowIndex;
                this.SelectedColumnIndex = rectGrid.MarkingHeadSelectedColumnIndex;
            }
            else if (mosaicGrid != null)
            {
                var selectionMode = mosaicGrid.MarkingHeadSelectionMode;

                // A mosaic grid offers only Rectangular, Element, Face and None, so Row, Column
                // and both element modes collapse to Element.
                switch (selectionMode)
                {
                    case CellSelectionMode.None:
                        mode = CellSelectionConst.None;
                        break;
                    case CellSelectionMode.Rectangular:
                        mode = CellSelectionConst.Rectangular;
                        break;
                    case CellSelectionMode.Column:
                    case CellSelectionMode.Row:
                    case CellSelectionMode.RectangularGridElement:
                    case CellSelectionMode.MosaicGridElement:
                        mode = CellSelectionConst.Element;
                        break;
                    case CellSelectionMode.Face:
                        mode = CellSelectionConst.Face;
                        break;
                    default:
                        break;
                }

                this.SelectedCellIndex = mosaicGrid.MarkingHeadSelectedCellIndex;
            }

            // The flag is cleared before the mode is assigned. That way this single assignment,
            // made after all indices are in place, raises OnCellSelectionChanged with the complete
            // selection.
            this._updatingView = false;
            this.SelectedMode = mode;
        }

        /// <summary>
        /// Returns true only when the list has two or more entries and some entry differs from the
        /// first. Zero or one entry, or all-equal entries, give false. ss receives list[0] whenever
        /// there are two or more entries and is otherwise left unchanged. Example: ["a","a","b"]
        /// sets ss to "a" and returns true. A null first entry throws.
        /// </summary>
        private static bool LastTwoEqual(IList<string> list, ref string ss)
        {
            bool twoEqual = false;
            if (list.Count > 1)
            {
                ss = list[0];
                for (int ctr = 1; ctr < list.Count; ctr++)
                {
                    if (!ss.Equals(list[ctr]))
                    {
                        twoEqual = true;
                        break;
                    }
                }
            }
            return twoEqual;
        }

        /// <summary>
        /// Overwrites every entry in place with str. The count is unchanged, and an empty list is
        /// left as it is.
        /// </summary>
        private static void ListFill(IList<string> list, string str)
        {
            for (int ctr = 0; ctr < list.Count; ctr++)
            {
                list[ctr] = str;
            }
        }



        /// <summary>
        /// Builds the event argument from the current mode and indices and raises
        /// OnCellSelectionChanged. It does nothing while _updatingView is set or when no handler is
        /// attached. With allowRefresh true it sends a CellSelctionData constructed with true
        /// instead of a cell list.
        /// </summary>
        private void UpdateEventArgAndCallEvent(bool allowRefresh = false)
        {
            if (!_updatingView)
            {
                CellSelectionMode currentMode;
                TilingGridBase grid;
                RectangularCellTilingGrid rectagngularGrid;
                MosaicCellTilingGrid mosaicGrid;

                List<int> listofSelectedCells;
                CellSelctionData evntArg;

                if (OnCellSelectionChanged != null)
                {
                    currentMode = CellSelectionMode.Undefined;
                    grid = ViewModelObject.TilingAutomationObject.TilingGrid;
                    rectagngularGrid = grid
                        as  RectangularCellTilingGrid;
                    mosaicGrid = grid
                              as MosaicCellTilingGrid;

                    if (!allowRefresh)
                    {
                        listofSelectedCells = new List<int>();

                        if (rectagngularGrid != null)
                        {
                            // Positions are boundaries, so N positions give N-1 cells. Example:
                            // XPositions.Count 4 and YPositions.Count 3 give 3 cells per row and 2
                            // rows.
                            var numCellsInRow = rectagngularGrid.XPositions.Count - 1;
                            var numCellsInCol = rectagngularGrid.YPositions.Count - 1;

                            switch (this.SelectedMode)
                            {
                                case CellSelectionConst.Rectangular:

                                    currentMode = CellSelectionMode.Rectangular;

                                    // Selects all cells row by row. With the example sizes,
                                    // FindCellIndex is called for
                                    // (0,0),(0,1),(0,2),(1,0),(1,1),(1,2), giving six entries.
                                    for (int ctrRow = 0; ctrRow < numCellsInCol; ctrRow += 1)
                                    {
                                        for (int ctrCol = 0; ctrCol < numCellsInRow; ctrCol += 1)
                                        {
                                            listofSelectedCells.Add(
                                                TilingUtil.FindCellIndex(rectagngularGrid, ctrRow, ctrCol));
                                        }
                                    }

                                    break;
                                case CellSelectionConst.Element:
                                    {
                                        currentMode= (CellSelectionMode.RectangularGridElement);
                                        // The local names are swapped twice, so the call still
                                        // passes SelectedRowIndex and then SelectedColumnIndex,
                                        // the same (row, column) order as the loop above.
                                        int cellRow = this.SelectedColumnIndex;
                                        int cellColumn = this.SelectedRowIndex;
                                        listofSelectedCells.Add(
                                             TilingUtil.FindCellIndex(rectagngularGrid, cellColumn, cellRow));
                                        break;
                                    }
                                case CellSelectionConst.Row:
                                    // The Row choice is sent as CellSelectionMode.Column and
                                    // selects every row at SelectedColumnIndex. Example: with 2
                                    // rows and SelectedColumnIndex 1, the cells at (0,1) and
                                    // (1,1).
                                    currentMode = CellSelectionMode.Column;
                                    for (int ctrRow = 0; ctrRow < numCellsInCol; ctrRow += 1)
                                    {
                                        int cellRow = this.SelectedColumnIndex;
                                        listofSelectedCells.Add(
                                            TilingUtil.FindCellIndex(rectagngularGrid, ctrRow, cellRow));
                                    }
                                    break;
                                case CellSelectionConst.Column:
                                    {
                                        // The Column choice is sent as CellSelectionMode.Row and
                                        // selects every column at SelectedRowIndex. Example: with
                                        // 3 columns and SelectedRowIndex 0, the cells at (0,0),
                                        // (0,1) and (0,2).
                                        currentMode = CellSelectionMode.Row;
                                        int cellColumn = this.SelectedRowIndex;
                                        for (int ctrCol = 0; ctrCol < numCellsInRow; ctrCol += 1)
                                        {
                                            listofSelectedCells.Add(
                                                TilingUtil.FindCellIndex(rectagngularGrid, cellColumn, ctrCol));
                                        }
                                        break;
                                    }
                                case CellSelectionConst.Face:
                                    currentMode = CellSelectionMode.Face;
                                    // Face mode passes the grid's stored face numbers through
                                    // unchanged, rather than cell indices computed here.
                                    for (int ctrCell = 0; ctrCell < grid.MarkingHeadSelectedFaceNumberList.Count; ctrCell++)
                                    {
                                        listofSelectedCells.Add(grid.MarkingHeadSelectedFaceNumberList[ctrCell]);
                                    }
                                    break;
                                // None, or any other string, leaves the mode Undefined and the
                                // list empty, and the event is still raised below.
                                default:
                                    break;

                            }

                        }
                        else if (mosaicGrid != null)
                        {
                            // Mosaic cells are numbered by position in ScanningOrder: Rectangular
                            // selects 0..Count-1, and Element selects the single
                            // SelectedCellIndex. Row and Column strings fall to the default case.
                            switch (this.SelectedMode)
                            {
                                case CellSelectionConst.Rectangular:
                                    currentMode = CellSelectionMode.Rectangular;
                                    for (int ctr = 0; ctr < mosaicGrid.ScanningOrder.Count; ctr++)
                                    {
                                        listofSelectedCells.Add(ctr);
                                    }
                                    break;
                                case CellSelectionConst.Element:
                                    currentMode = CellSelectionMode.MosaicGridElement;
                                    listofSelectedCells.Add(SelectedCellIndex);
                                    break;
                                case CellSelectionConst.Face:
                                    currentMode = CellSelectionMode.Face;
                                    for (int ctrCell = 0; ctrCell < grid.MarkingHeadSelectedFaceNumberList.Count; ctrCell++)
                                    {
                                        listofSelectedCells.Add(grid.MarkingHeadSelectedFaceNumberList[ctrCell]);
                                    }
                                    break;
                                default:
                                    break;

                            }
                        }

                        // A grid that is neither rectangular nor mosaic also reaches this point,
                        // with Undefined and an empty list. The row and column indices are sent in
                        // every mode.
                        evntArg = new CellSelctionData(currentMode, this.SelectedRowIndex, this.SelectedColumnIndex,
                                   listofSelectedCells);

                        this.OnCellSelectionChanged(this, evntArg);
                    }
                    else
                    { 
                        this.OnCellSelectionChanged(this, new CellSelctionData(true));
                    }
                }
            }
        }


        /// <summary>
        /// Checks whether all listed cells share one friendly name and passes that name out through
        /// friendlyName. With zero or one entry, or a grid of neither kind, it returns true with
        /// friendlyName left empty, because names are read only for two or more entries.
        /// </summary>
        private bool IsSameCellSelectionFriendlyName(IList<int> list, ref string friendlyName)
        {
            bool result = true;
            friendlyName = string.Empty;
            RectangularCellTilingGrid rectGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                           as RectangularCellTilingGrid;
            MosaicCellTilingGrid mosaicGrid = ViewModelObject.TilingAutomationObject.TilingGrid
                        as MosaicCellTilingGrid;

            if (list.Count > 1)
            {
                if (rectGrid != null)
                {
                    result = true;
                    int rowIndex = 0, colIndex = 0;
                    // Each cell number is turned back into a row and column to index the two-level
                    // RowFriendlyNames table. The first cell's name is the reference, and the loop
                    // stops at the first cell whose name differs.
                    TilingUtil.FindRowColumnIndex(rectGrid, list[0], ref rowIndex, ref colIndex);

                    friendlyName = rectGrid.RowFriendlyNames[rowIndex][colIndex];

                    for (int ctr = 1; ctr < list.Count; ctr++)
                    {
                        TilingUtil.FindRowColumnIndex(rectGrid, list[ctr], ref rowIndex, ref colIndex);

                        if (!friendlyName.Equals(rectGrid.RowFriendlyNames[rowIndex][colIndex]))
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else if (mosaicGrid != null)
                {
                    result = true;
                    // Friendly names are stored by position in ScanningOrder, so each cell number
                    // is found by searching ScanningOrder. Example: ScanningOrder [2,0,1] with
                    // names ["A","B","A"] and list [2,1] finds "A" at position 0 and "A" at
                    // position 2, so the result is true.
                    for (int ctr = 0; ctr < mosaicGrid.ScanningOrder.Count; ctr++)
                    {
                        if (mosaicGrid.ScanningOrder[ctr] == list[0])
                        {
                            friendlyName = mosaicGrid.CellFriendlyNames[ctr];
                            break;
                        }
                    }

                    // A cell number not present in ScanningOrder is skipped without comparison.
                    // After a mismatch the outer loop keeps going, but the result stays false.
                    for (int ctr = 1; ctr < list.Count; ctr++)
                    {
                        int cellNumber = list[ctr];
                        for (int ctr1 = 0; ctr1 < mosaicGrid.ScanningOrder.Count; ctr1++)
                        {
                            if (mosaicGrid.ScanningOrder[ctr1] == cellNumber)
                            {
                                string cellNameCurrent = mosaicGrid.CellFriendlyNames[ctr1];
                                if (friendlyName.Equals(cellNameCurrent))
                                    break;
                                else
                                {
                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Queued on the GUI thread by the CommonFriendlyName setter. It reads the field when it
        /// runs, so it writes the latest cached name.
        /// </summary>
        private void OnViewChanged()
        {
            WriteFriendlyNameToSelection(this.commonFriendlyName);
        }
    }
}
