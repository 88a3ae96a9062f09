using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Layer.Processing.Tiling.Actions;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace A
{
    /// <summary>
    /// The tiling panel's state: the project it edits a tiling of, its canvas (whose undo stack
    /// holds the panel's grid edits), the cells' cache and editor, the grid's and the cells'
    /// names' view models, and the change counter (changeCount) against the one of the last
    /// recalculation (recalculatedChangeCount).
    /// </summary>
    internal sealed partial class PartSizeTilingPanelVM
    {
        private readonly TwoDScanProjectEditorVM scanProjectEditor;

        private readonly Ixtador.Forms.Canvas panelCanvas;

        private readonly UndoRedoHistoryVM undoHistoryData = new UndoRedoHistoryVM();

        private readonly UndoRedoHistoryVM redoHistoryData = new UndoRedoHistoryVM();

        private int changeCount;

        private int recalculatedChangeCount;

        private bool disposed;

        private TilingJumpsOverlay jumpsOverlay;

        private OriginalOutlineOverlay originalShapesOverlay;

        private IAction runningAction;

        private Ixtador.Forms.Canvas runningActionCanvas;

        private TilingGridEditAction gridEditAction;

        public PartSizeTilingPanelVM(TilingAutomationObject tilingAutomationObject, TwoDScanProjectEditorVM scanProjectVM)
            : base(tilingAutomationObject, scanProjectVM)
        {
            scanProjectEditor = scanProjectVM;
            Name = tilingAutomationObject.VariableName;
            panelCanvas = new Ixtador.Forms.Canvas();
            CellEditingVM = new TilingCellEditingVM();
            GridVM = tilingAutomationObject.TilingGrid is MosaicCellTilingGrid ? new MosaicGridVM(this) : new TilingGridVM();
            TilingCacheDataHolder = new TilingCacheDataHolder(this);
            TilingFrindlyNameData = new TilingCellFriendlyNameVM(this);
            CanvasUndoRedoStack.AfterUndoAction += OnAfterUndoAction;
            CanvasUndoRedoStack.AfterRedoAction += OnAfterRedoAction;
            CanvasUndoRedoStack.ActionTokenIssued += OnActionTokenIssued;
            panelCanvas.ContextMenuRequested += OnContextMenuRequested;
            StartGridEditing();
        }

        public TilingAutomationObject TilingAutomationObject
        {
            get { return (TilingAutomationObject)AutomationBase; }
        }

        /// <summary>
        /// The view model of the grid's lines.
        /// </summary>
        public TilingGridVM GridVM { get; private set; }

        /// <summary>
        /// The cells' names and their selection.
        /// </summary>
        public TilingCellFriendlyNameVM TilingFrindlyNameData { get; private set; }

        public TilingCellEditingVM CellEditingVM { get; private set; }

        /// <summary>
        /// Whether the tiling's commands work on the cell chosen for editing (CellEditMode) or on
        /// all the cells (GeneralMode).
        /// </summary>
        public TilingEditMode TilingViewMode { get; set; }

        /// <summary>
        /// The cells' contents and documents of the last calculation.
        /// </summary>
        public TilingCacheDataHolder TilingCacheDataHolder { get; private set; }

        /// <summary>
        /// Whether a recalculation keeps the path order and parameters edited in the cells.
        /// </summary>
        public bool PreservePathOrderingNParamEdits
        {
            get { return TilingAutomationObject.TilingGrid != null && TilingAutomationObject.TilingGrid.PreservePathOrderingNParamEdits; }
        }

        /// <summary>
        /// Whether the grid's cells follow the scan images (their shapes are optimised, not the
        /// cells' own edits).
        /// </summary>
        public bool IsSynchronizedWithScanImagesNeed
        {
            get { return TilingAutomationObject.TilingGrid != null && TilingAutomationObject.TilingGrid.IsSynchronizedWithScanImages; }
        }

        private UndoRedoStack CanvasUndoRedoStack
        {
            get { return panelCanvas.UndoRedoStack; }
        }

        public override ICanvas Canvas
        {
            get { return panelCanvas; }
        }

        public override UndoRedoHistoryVM UndoHistoryData
        {
            get { return undoHistoryData; }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get { return redoHistoryData; }
        }

        public override EditorKind EditorType
        {
            get { return EditorKind.F; }
        }

        public override bool CodeViewSelected
        {
            get { return GetFromStore(() => CodeViewSelected); }
            set { SetToStore(() => CodeViewSelected, value); }
        }

        public Dictionary<string, LaserVariable> LaserVariables
        {
            get { return ScanProjectServices.ScanProject.LaserVariables; }
        }

        /// <summary>
        /// Number of the canvas's units per project default unit.
        /// </summary>
        public float GetDistanceScaleFactor()
        {
            return Unit.ConvertToUnits(ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, panelCanvas.Document.Units, 1);
        }

        /// <summary>
        /// Activated, the panel is brought up to date with the project.
        /// </summary>
        public override void OnActivated()
        {
            RecalculateIfDue();
            RefreshPanel(true);
            UpdateTilingToggles();
        }

        /// <summary>
        /// Deleted with its automation object, the panel lets go of what it holds.
        /// </summary>
        public override void DeleteEditor()
        {
            Dispose();
        }

        protected override void RenameEditor()
        {
            RaiseNameChanged();
        }

        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            switch (command)
            {
                case EditorCommandType.Undo:
                    return CanvasUndoRedoStack.UndoHistory.Length > 0;
                case EditorCommandType.Redo:
                    return CanvasUndoRedoStack.RedoHistory.Length > 0;
                case EditorCommandType.TilingToolbar:
                    return IsTilingCommandEnabled((TilingCommand)parameter);
                default:
                    return false;
            }
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            switch (command)
            {
                case EditorCommandType.Undo:
                    UndoLastAction();
                    break;
                case EditorCommandType.Redo:
                    RedoLastAction();
                    break;
                case EditorCommandType.TilingToolbar:
                    RunTilingCommand((TilingCommand)parameter);
                    break;
            }
        }

        /// <summary>
        /// The views can always be switched; the other commands need the tiling's grid, and in
        /// cell mode the cell chosen for editing.
        /// </summary>
        private bool IsTilingCommandEnabled(TilingCommand command)
        {
            switch (command)
            {
                case TilingCommand.ShowJumps:
                case TilingCommand.ShowCutterCompensation:
                case TilingCommand.ShowMarkingOrder:
                case TilingCommand.CellModeShowJumps:
                case TilingCommand.CellModeShowCutterCompensation:
                case TilingCommand.CellModeShowMarkingOrder:
                    return true;
                case TilingCommand.DirectionalOptimization:
                case TilingCommand.PathOptimization:
                case TilingCommand.JoinOperation:
                    return TilingAutomationObject.TilingGrid != null;
                default:
                    return TilingAutomationObject.TilingGrid != null && CellEditingVM.SelectedCellData != null;
            }
        }

        /// <summary>
        /// Runs a command of the tiling tab: a cell mode command on the cell chosen for editing,
        /// on its editor's canvas, the others on all the cells, on the panel's canvas. The views
        /// switch the ribbon's tiling view toggles.
        /// </summary>
        private void RunTilingCommand(TilingCommand command)
        {
            bool cellMode = command >= TilingCommand.CellModeDirectionalOptimization;
            Ixtador.Forms.Canvas canvas = cellMode ? CellEditingVM.TilingCellEditorControl.Canvas : panelCanvas;
            TilingViewMode = cellMode ? TilingEditMode.CellEditMode : TilingEditMode.GeneralMode;
            switch (command)
            {
                case TilingCommand.DirectionalOptimization:
                case TilingCommand.CellModeDirectionalOptimization:
                    RunDirectionalOptimization(canvas);
                    break;
                case TilingCommand.PathOptimization:
                case TilingCommand.CellModePathOptimization:
                    RunPathOptimization(canvas);
                    break;
                case TilingCommand.JoinOperation:
                case TilingCommand.CellModeJoinOperation:
                    RunJoinOperation(canvas);
                    break;
                case TilingCommand.CellModeExplode:
                    canvas.StartOperation(CanvasOperation.Explode);
                    break;
                case TilingCommand.ShowJumps:
                case TilingCommand.CellModeShowJumps:
                    Ribbon2DManager ribbon = scanProjectEditor.TwoDScanProjectService.Ribbon2DManager;
                    ribbon.TilingViewFirstEnabled = !ribbon.TilingViewFirstEnabled;
                    AddOverlays();
                    OnTilingActionEnded();
                    break;
                case TilingCommand.ShowCutterCompensation:
                case TilingCommand.CellModeShowCutterCompensation:
                    ribbon = scanProjectEditor.TwoDScanProjectService.Ribbon2DManager;
                    ribbon.TilingViewSecondEnabled = !ribbon.TilingViewSecondEnabled;
                    AddOverlays();
                    OnTilingActionEnded();
                    break;
                case TilingCommand.ShowMarkingOrder:
                case TilingCommand.CellModeShowMarkingOrder:
                    ribbon = scanProjectEditor.TwoDScanProjectService.Ribbon2DManager;
                    ribbon.TilingViewThirdEnabled = !ribbon.TilingViewThirdEnabled;
                    AddOverlays();
                    OnTilingActionEnded();
                    break;
            }
        }

        /// <summary>
        /// The directional optimisation asks its settings in a WPF window; it is made here so that
        /// the panel's other commands do not need WPF loaded.
        /// </summary>
        private void RunDirectionalOptimization(Ixtador.Forms.Canvas canvas)
        {
            DirectionalOptimizationAction action = new DirectionalOptimizationAction(this);
            StartAction(canvas, action);
            action.InitializeWithSynchronizationCheck(canvas);
        }

        private void RunPathOptimization(Ixtador.Forms.Canvas canvas)
        {
            TilingPathOptimizerAction action = new TilingPathOptimizerAction(this);
            StartAction(canvas, action);
            action.Initialize(canvas);
        }

        private void RunJoinOperation(Ixtador.Forms.Canvas canvas)
        {
            TilingJoinShapesAction action = new TilingJoinShapesAction(this, scanProjectEditor);
            StartAction(canvas, action);
            action.Initialize(canvas);
        }

        /// <summary>
        /// The jumps, cutter compensation and marking order overlays join the panel's canvas when
        /// a view is first switched; each draws while its ribbon toggle is on.
        /// </summary>
        private void AddOverlays()
        {
            if (jumpsOverlay == null)
            {
                jumpsOverlay = new TilingJumpsOverlay(this, scanProjectEditor);
                originalShapesOverlay = new OriginalOutlineOverlay(this, scanProjectEditor);
                panelCanvas.AddCustomShape(jumpsOverlay);
                panelCanvas.AddCustomShape(originalShapesOverlay);
                panelCanvas.AddCustomShape(new TilingMarkingOrderOverlay(this, scanProjectEditor));
            }
        }

        /// <summary>
        /// A tiling action takes the canvas it works on until it ends (OnTilingActionEnded).
        /// </summary>
        private void StartAction(Ixtador.Forms.Canvas canvas, IAction action)
        {
            canvas.TerminateCurrentActions();
            runningAction = action;
            runningActionCanvas = canvas;
            canvas.PushAction(action);
        }

        /// <summary>
        /// The tiling action ended or a view was switched: the action's canvas goes back to
        /// picking shapes, and the panel, its overlays and the cell are redrawn.
        /// </summary>
        internal void OnTilingActionEnded()
        {
            if (runningAction != null)
            {
                runningAction = null;
                runningActionCanvas.TerminatePanOrZoom();
                if (runningActionCanvas == panelCanvas)
                {
                    StartGridEditing();
                }
            }
            if (jumpsOverlay != null)
            {
                jumpsOverlay.RequestRebuild();
                originalShapesOverlay.RequestRefresh();
            }
            RedrawCanvas();
            CellEditingVM.TilingCellEditorControl.Redraw();
            UpdateTilingToggles();
        }

        /// <summary>
        /// The ribbon's edit and optimise toggles show whether the join, the directional and the
        /// path optimisation are applied to the tiling.
        /// </summary>
        private void UpdateTilingToggles()
        {
            Ribbon2DManager ribbon = scanProjectEditor.TwoDScanProjectService.Ribbon2DManager;
            ribbon.TilingEditChecked = TilingAutomationObject.IsJoinOperationApplied;
            ribbon.TilingOptimizeFirstChecked = TilingAutomationObject.IsDirectionalOptimizationApplied;
            ribbon.TilingOptimizeSecondChecked = TilingAutomationObject.IsPathOptimizationApplied;
        }

        /// <summary>
        /// Redraws the panel's canvas.
        /// </summary>
        private void RedrawCanvas()
        {
            panelCanvas.InvalidateView(InvalidateViewLevels.All);
        }

        /// <summary>
        /// An undo or redo changed the grid: its lines' and cells' names' views and its edit on
        /// the panel's canvas follow it.
        /// </summary>
        private void RefreshGridAfterUndoRedo()
        {
            RefreshGridViews(true);
            StartGridEditing();
        }

        /// <summary>
        /// A mosaic grid is edited on the panel's canvas, where its cells are chosen for the
        /// marking head and for editing (TilingGridEditAction), above the canvas's picking; the
        /// edit works on a copy of the grid as it stands, its undo steps naming the panel. An
        /// edit of the grid as it stood before ends.
        /// </summary>
        private void StartGridEditing()
        {
            if (gridEditAction != null)
            {
                panelCanvas.TerminatePanOrZoom();
                gridEditAction = null;
            }
            if (TilingAutomationObject.TilingGrid is MosaicCellTilingGrid)
            {
                panelCanvas.TerminatePanOrZoom();
                gridEditAction = new TilingGridEditAction(this, scanProjectEditor, panelCanvas, CanvasUndoRedoStack.RegisterTarget(this));
                panelCanvas.PushAction(gridEditAction);
                gridEditAction.Initialize(panelCanvas);
            }
        }

        /// <summary>
        /// The grid was edited on the panel's canvas: its page and its cells' names are read
        /// again.
        /// </summary>
        internal void OnGridEdited()
        {
            RefreshGridViews(true);
        }

        /// <summary>
        /// Adds a cell to the cells chosen for the marking head.
        /// </summary>
        internal void AddMarkingHeadCell(int cellNumber, List<int> cells)
        {
            if (!cells.Contains(cellNumber))
            {
                cells.Add(cellNumber);
            }
        }

        /// <summary>
        /// Takes a cell out of the cells chosen for the marking head.
        /// </summary>
        internal void RemoveMarkingHeadCell(int cellNumber, List<int> cells)
        {
            cells.Remove(cellNumber);
        }

        /// <summary>
        /// No cell is chosen for the marking head any more.
        /// </summary>
        internal void ClearMarkingHeadCells(IList<int> cells)
        {
            cells.Clear();
        }

        /// <summary>
        /// The cells chosen for the marking head: the tiling's grid keeps them, and so does the
        /// copy the grid's edit works on.
        /// </summary>
        internal void SetMarkingHeadSelection(CellSelctionData selection)
        {
            if (!selection.SelectionDataIgnore)
            {
                AssignCellSelection(TilingAutomationObject.TilingGrid as MosaicCellTilingGrid, selection);
                if (gridEditAction != null)
                {
                    AssignCellSelection(gridEditAction.EditingGrid, selection);
                }
            }
        }

        private static void AssignCellSelection(MosaicCellTilingGrid grid, CellSelctionData selection)
        {
            if (grid != null)
            {
                grid.MarkingHeadSelectionMode = selection.SelectionMode;
                // A mosaic keeps one chosen cell besides the list: the first.
                if (selection.SelectedCellList.Count > 0)
                {
                    grid.MarkingHeadSelectedCellIndex = selection.SelectedCellList[0];
                }
                grid.MarkingHeadSelectedFaceNumberList.Clear();
                foreach (int cell in selection.SelectedCellList)
                {
                    grid.MarkingHeadSelectedFaceNumberList.Add(cell);
                }
            }
        }

        /// <summary>
        /// The cells chosen for the marking head changed: the panel's canvas shows them.
        /// </summary>
        internal void OnMarkingHeadSelectionChanged()
        {
            RedrawCanvas();
        }

        /// <summary>
        /// Marks the project changed, and refreshes the panel's values when asked to.
        /// </summary>
        internal void MarkProjectChanged(bool refreshValues)
        {
            ScanProjectServices.ProjectEditorDirty = true;
            if (refreshValues)
            {
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// After the XY table script: recalculates when due and refreshes the panel.
        /// </summary>
        internal void RecalculateIfDueAndRefresh(bool refreshFriendlyNames)
        {
            RecalculateTilingIfDue();
            RefreshPanel(refreshFriendlyNames);
        }

        /// <summary>
        /// A recalculation is due: the grid changed since the last one, or it has no cells yet (a
        /// tiling opened from a file keeps its cells only with PreservePathOrderingNParamEdits).
        /// </summary>
        public bool IsRecalculationDue()
        {
            return changeCount != recalculatedChangeCount || (TilingAutomationObject.TilingGrid != null && TilingAutomationObject.TilingGrid.TilingGridCellList.Count == 0);
        }

        /// <summary>
        /// Recalculates the tiling now.
        /// </summary>
        public void RecalculateNow()
        {
            RecalculateTiling();
            recalculatedChangeCount = changeCount;
        }

        /// <summary>
        /// After an undo or redo command: recalculates when due and redraws.
        /// </summary>
        private void RecalculateIfDueAndRedraw()
        {
            RecalculateIfDue();
            RedrawCanvas();
        }

        /// <summary>
        /// The XY table reported where it stands: the grid's offsets to its origin.
        /// </summary>
        private void SetXYTableOffset(float x, float y)
        {
            TilingAutomationObject.TilingGrid.XYTableXOffset = x;
            TilingAutomationObject.TilingGrid.XYTableYOffset = y;
            MarkProjectChanged(true);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                CanvasUndoRedoStack.AfterUndoAction -= OnAfterUndoAction;
                CanvasUndoRedoStack.AfterRedoAction -= OnAfterRedoAction;
                CanvasUndoRedoStack.ActionTokenIssued -= OnActionTokenIssued;
                panelCanvas.ContextMenuRequested -= OnContextMenuRequested;
                panelCanvas.Dispose();
                CellEditingVM.TilingCellEditorControl.Canvas.Dispose();
            }
        }

        /// <summary>
        /// A change of the mosaic grid's scan order (MosaicGridVM): made, the project marked changed and
        /// a recalculation due.
        /// </summary>
        internal void ChangeScanOrder(System.Action change)
        {
            change();
            changeCount++;
            MarkProjectChanged(false);
        }

        /// <summary>
        /// After a scan order change (MosaicGridVM): recalculates when due and refreshes the panel.
        /// </summary>
        internal void OnScanOrderChanged()
        {
            RecalculateIfDueAndRefresh(false);
        }
    }
}
