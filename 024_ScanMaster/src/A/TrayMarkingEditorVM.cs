namespace A
{
    using System;
    using System.Collections.Generic;
    using Ixtador.Forms.Cad;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Automation.TrayMarking;
    using ScanMaster.Data.Automation.TrayMarking;
    using ScanMaster.View;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

    /// <summary>
    /// The editor of a tray marking object of the project: the project tree selects it, its view
    /// shows the tray's layout values, its cells laid out, the selected cells' content (the cell
    /// editor TrayCellEditorViewModel) and the tray cell editor's canvas (TrayCellEditorControl, with the cell's
    /// outline TrayMarkingOverlayShape and the tray's scan images); it is the services the cell
    /// editor and the canvas ask (ITrayMarkingEditorServices), its undo stack holds their changes.
    /// The marking reads its object (the tray step writes the tray script), and deleting it removes
    /// the object from the project.
    /// </summary>
    [DataTemplateView(typeof(TrayMarkingEditorView))]
    internal sealed class TrayMarkingEditorVM : AutomationObjectVM, ITrayMarkingEditorServices
    {
        private readonly UndoRedoStack undoRedoStack = new UndoRedoStack();

        private readonly int undoRedoTargetId;

        private readonly List<int> selectedCells = new List<int>();

        private TrayCellEditorControl trayCanvas;

        private Ixtador.Forms.Canvas trayLayoutCanvas;

        private TrayCellEditorViewModel cellEditor;

        private TrayMarkingLayout layout;

        private IxtadorPoint referencePoint = new IxtadorPoint();

        public TrayMarkingEditorVM(TrayMarkingAutomationObject trayMarkingObject, IScanProjectContext scanProjectServices)
            : base(trayMarkingObject, scanProjectServices)
        {
            Name = trayMarkingObject.VariableName;
            undoRedoTargetId = undoRedoStack.RegisterTarget(this);
            undoRedoStack.AfterUndoAction += OnUndoneOrRedone;
            undoRedoStack.AfterRedoAction += OnUndoneOrRedone;
        }

        public TrayMarkingAutomationObject TrayMarkingObject
        {
            get { return (TrayMarkingAutomationObject)AutomationBase; }
        }

        public override EditorKind EditorType
        {
            get { return EditorKind.E; }
        }

        public override bool CodeViewSelected
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// The tray cell editor's canvas, made when the view first shows it.
        /// </summary>
        public TrayCellEditorControl TrayCanvas
        {
            get
            {
                try
                {
                    if (trayCanvas == null)
                    {
                        trayCanvas = new TrayCellEditorControl(ScanProjectServices, TrayMarkingObject, this);
                        trayCanvas.AddCustomShape(new TrayMarkingOverlayShape(TrayMarkingObject));
                        trayCanvas.RebuildImageShapes(TrayMarkingObject.ScanImageIds);
                    }
                    return trayCanvas;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The tray laid out on its canvas, made when the view first shows it: the tray layout
        /// action (TrayLayoutAction, of TrayMarkingOperationActionFactory) draws the cells in place and
        /// numbered, picks them, and moves and turns the tray and sets its reference point, each
        /// an undo step on this editor's stack.
        /// </summary>
        public Ixtador.Forms.Canvas TrayLayoutCanvas
        {
            get
            {
                try
                {
                    if (trayLayoutCanvas == null)
                    {
                        trayLayoutCanvas = new Ixtador.Forms.Canvas();
                        trayLayoutCanvas.SetCanvasOperationActionFactory(new TrayMarkingOperationActionFactory(TrayMarkingObject, ScanProjectServices, undoRedoStack, undoRedoTargetId, this));
                        trayLayoutCanvas.StartOperation((CanvasOperation)ROK.A(132850));
                    }
                    return trayLayoutCanvas;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The tray's layout values as the view edits them: each change lays the cells out again
        /// through TrayLayout (new counts and cell types included) and is an undo step; the value
        /// it already has changes nothing.
        /// </summary>
        public CellType MarkingCellType
        {
            get { return TrayMarkingObject.MarkingTray.MarkingCellType; }
            set { if (value != MarkingCellType) ChangeLayout(value, RowCount, ColumnCount, null); }
        }

        public int RowCount
        {
            get { return TrayMarkingObject.MarkingTray.RowCount; }
            set { if (value != RowCount) ChangeLayout(MarkingCellType, value, ColumnCount, null); }
        }

        public int ColumnCount
        {
            get { return TrayMarkingObject.MarkingTray.ColumnCount; }
            set { if (value != ColumnCount) ChangeLayout(MarkingCellType, RowCount, value, null); }
        }

        public float RowGap
        {
            get { return TrayMarkingObject.MarkingTray.RowGap; }
            set { if (value != RowGap) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.RowGap = value); }
        }

        public float ColumnGap
        {
            get { return TrayMarkingObject.MarkingTray.ColumnGap; }
            set { if (value != ColumnGap) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.ColumnGap = value); }
        }

        public float MarginX
        {
            get { return TrayMarkingObject.MarkingTray.MarginX; }
            set { if (value != MarginX) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.MarginX = value); }
        }

        public float MarginY
        {
            get { return TrayMarkingObject.MarkingTray.MarginY; }
            set { if (value != MarginY) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.MarginY = value); }
        }

        public float Angle
        {
            get { return TrayMarkingObject.MarkingTray.Angle; }
            set { if (value != Angle) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.Angle = value); }
        }

        public ScanStartingCell StartingCell
        {
            get { return TrayMarkingObject.MarkingTray.StartingCell; }
            set { if (value != StartingCell) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.StartingCell = value); }
        }

        public CellScanDirection ScanDirection
        {
            get { return TrayMarkingObject.MarkingTray.ScanDirection; }
            set { if (value != ScanDirection) ChangeLayout(MarkingCellType, RowCount, ColumnCount, tray => tray.ScanDirection = value); }
        }

        public Array CellTypes
        {
            get { return Enum.GetValues(typeof(CellType)); }
        }

        public Array StartingCells
        {
            get { return Enum.GetValues(typeof(ScanStartingCell)); }
        }

        public Array ScanDirections
        {
            get { return Enum.GetValues(typeof(CellScanDirection)); }
        }

        public override Ixtador.Forms.Cad.ICanvas Canvas
        {
            get { return trayCanvas == null ? null : ((ITrayCellEditorCanvasHost)trayCanvas).CellCanvas; }
        }

        /// <summary>
        /// The selected cells' content (offsets, angle, marking, scan images), made when the view
        /// first shows it.
        /// </summary>
        public TrayCellEditorViewModel CellEditor
        {
            get
            {
                try
                {
                    if (cellEditor == null)
                    {
                        cellEditor = new TrayCellEditorViewModel(this, ScanProjectServices);
                    }
                    return cellEditor;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The tray laid out: its cells in the row-major order of its cell list, and its outline.
        /// </summary>
        public TrayMarkingLayout Layout
        {
            get
            {
                try
                {
                    if (layout == null)
                    {
                        layout = TrayMarkingHelper.CreateLayout(TrayMarkingObject, ScanProjectServices);
                    }
                    return layout;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public IList<SentinelArguments> Cells
        {
            get { return Layout.Cells; }
        }

        /// <summary>
        /// The cell chosen in the view's cell list (its index in the tray's cell list), -1 for none;
        /// choosing one makes it the only selected cell.
        /// </summary>
        public int SelectedCellIndex
        {
            get { return selectedCells.Count == 0 ? -1 : selectedCells[0]; }
            set
            {
                if (value < 0)
                {
                    ClearSelection();
                }
                else
                {
                    SelectCell(value);
                }
            }
        }

        public UndoRedoStack TrayMarkingEditorUndoRedoStack
        {
            get { return undoRedoStack; }
        }

        public int UndoRedoStackTargetDocumentID
        {
            get { return undoRedoTargetId; }
        }

        public bool IsCellSelected(CellBase cell)
        {
            try
            {
                return selectedCells.Contains(TrayMarkingObject.MarkingTray.CellList.IndexOf(cell));
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, cell);
                throw;
            }
        }

        public bool IsCellSelected(CellIndex cellIndex)
        {
            try
            {
                return selectedCells.Contains(cellIndex.RowIndex * TrayMarkingObject.MarkingTray.ColumnCount + cellIndex.ColumnIndex);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, cellIndex);
                throw;
            }
        }

        public void SelectCell(int index)
        {
            SelectCell(index, false);
        }

        public void SelectCell(int index, bool addToSelection)
        {
            try
            {
                if (!addToSelection)
                {
                    selectedCells.Clear();
                }
                if (index >= 0 && index < TrayMarkingObject.MarkingTray.CellList.Count && !selectedCells.Contains(index))
                {
                    selectedCells.Add(index);
                }
                RefreshCells();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, index, addToSelection);
                throw;
            }
        }

        public void DeselectCell(int index)
        {
            try
            {
                selectedCells.Remove(index);
                RefreshCells();
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, index);
                throw;
            }
        }

        public void ClearSelection()
        {
            try
            {
                selectedCells.Clear();
                RefreshCells();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The selected cells become the cells the cell editor edits (its cells picked one by
        /// one), and the tray is redrawn.
        /// </summary>
        public void RefreshCells()
        {
            List<CellIndex> cellIndexes = default(List<CellIndex>);
            try
            {
                if (cellEditor != null)
                {
                    cellIndexes = new List<CellIndex>();
                    foreach (int index in selectedCells)
                    {
                        cellIndexes.Add(TrayMarkingObject.GetCellIndex(TrayMarkingObject.MarkingTray.CellList[index]));
                    }
                    cellEditor.SelectedCellIndexes = cellIndexes;
                    cellEditor.SelectedMode = CellAdjustmentMode.MultipleCells;
                }
                RaisePropertyChanged(() => SelectedCellIndex);
                RedrawCanvas();
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, cellIndexes);
                throw;
            }
        }

        /// <summary>
        /// Records a change of the tray on the editor's undo stack: the tray as changed and its
        /// state before the change, which undoing restores.
        /// </summary>
        public void RecordChange(string description, TrayMarkingAutomationObject newObject, TrayMarkingAutomationObject oldObject)
        {
            ActionToken token = default(ActionToken);
            try
            {
                token = undoRedoStack.IssueNewToken(undoRedoTargetId, description);
                token.AddCommand(new TrayMarkingObjectPropertyChangedCommand(undoRedoTargetId, newObject, oldObject));
                undoRedoStack.ReturnToken(token);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, description, newObject, oldObject, token);
                throw;
            }
        }

        /// <summary>
        /// The tray is laid out again from its object, and the view's cell list follows.
        /// </summary>
        public void UpdateTrayLayout()
        {
            try
            {
                layout = null;
                RaisePropertyChanged(() => Layout);
                RaisePropertyChanged(() => Cells);
                foreach (string name in new[] { "MarkingCellType", "RowCount", "ColumnCount", "RowGap", "ColumnGap", "MarginX", "MarginY", "Angle", "StartingCell", "ScanDirection" })
                {
                    RaisePropertyChanged(name);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The canvas shows the tray's scan images again and is redrawn.
        /// </summary>
        public void UpdateCanvas()
        {
            try
            {
                if (trayCanvas != null)
                {
                    trayCanvas.RebuildImageShapes(TrayMarkingObject.ScanImageIds);
                }
                RedrawCanvas();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void RedrawCanvas()
        {
            try
            {
                RedrawRequired = true;
                if (trayCanvas != null)
                {
                    ((ITrayCellEditorCanvasHost)trayCanvas).CellCanvas.UpdateDrawing();
                }
                if (trayLayoutCanvas != null)
                {
                    trayLayoutCanvas.InvalidateView(InvalidateViewLevels.All);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void MoveReferencePoint(float x, float y)
        {
            try
            {
                ReferencePoint = new IxtadorPoint(x, y);
                RedrawCanvas();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, x, y);
                throw;
            }
        }

        /// <summary>
        /// The tray is fitted into the canvas's view.
        /// </summary>
        public void ResetView()
        {
            try
            {
                if (trayCanvas != null)
                {
                    ((ITrayCellEditorCanvasHost)trayCanvas).FitTraySizeInView();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A tray cell turns by at most a full turn either way; margins, gaps and positions stay
        /// within the project's canvas.
        /// </summary>
        public float AngleMaximum
        {
            get { return 360f; }
        }

        public float AngleMinimum
        {
            get { return -360f; }
        }

        public float MarginsAndGapsMinimum
        {
            get { return 0f; }
        }

        public float MarginsAndGapsMaximum
        {
            get { return CanvasMaximumLimit; }
        }

        public float CanvasMaximumLimit
        {
            get { return ScanProjectServices.CanvasMaximumValue; }
        }

        public float CanvasMimimumLimit
        {
            get { return -ScanProjectServices.CanvasMaximumValue; }
        }

        public bool RedrawRequired { get; set; }

        public IxtadorPoint ReferencePoint
        {
            get { return referencePoint; }
            set { referencePoint = value; }
        }

        /// <summary>
        /// Activated, the editor lays the tray out again, and its canvas fits the tray when asked
        /// to and shows its zoom on the ribbon.
        /// </summary>
        public override void OnActivated()
        {
            try
            {
                UpdateTrayLayout();
                if (trayCanvas != null)
                {
                    trayCanvas.FitViewIfPending();
                    ((ITrayCellEditorCanvasHost)trayCanvas).UpdateRibbonZoom();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Asked first (unless the deletion is not to be shown), the object leaves the project and
        /// the editor closes.
        /// </summary>
        public override void DeleteEditor()
        {
            if (SuppressDeleteMessageShowToUser || MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, System.Windows.Forms.MessageBoxButtons.YesNo, new object[] { Name }) == System.Windows.Forms.DialogResult.Yes)
            {
                ScanProjectVM.ScanProject.AutomationObjects.Remove(TrayMarkingObject);
                ScanProjectVM.ProjectEditorDirty = true;
                CloseEditor();
            }
        }

        /// <summary>
        /// Closed, the editor lets go of its canvas and its undo stack (whose files it deletes).
        /// </summary>
        public override void OnClosed()
        {
            if (trayLayoutCanvas != null)
            {
                trayLayoutCanvas.Dispose();
                trayLayoutCanvas = null;
            }
            if (trayCanvas != null)
            {
                trayCanvas.Dispose();
                trayCanvas = null;
            }
            undoRedoStack.Dispose();
        }

        /// <summary>
        /// The project's unit changed: the canvas shows the tray's images in the new unit.
        /// </summary>
        public override void OnUnitChanged(Unit unit)
        {
            try
            {
                if (trayCanvas != null)
                {
                    trayCanvas.ChangeUnit(unit, ScanProjectServices.ScanProject.ProjectSettings.XFactor, ScanProjectServices.ScanProject.ProjectSettings.YFactor, TrayMarkingObject.ScanImageIds);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, unit);
                throw;
            }
        }

        public override void ApplyZoom(string zoomText)
        {
            try
            {
                if (trayCanvas != null)
                {
                    ((ITrayCellEditorCanvasHost)trayCanvas).ZoomTo(zoomText);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, zoomText);
                throw;
            }
        }

        /// <summary>
        /// The tray takes undo and redo of its changes, and the view commands of its canvas once
        /// the canvas is shown.
        /// </summary>
        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            switch (command)
            {
                case EditorCommandType.Undo:
                    return undoRedoStack.CanUndo;
                case EditorCommandType.Redo:
                    return undoRedoStack.CanRedo;
                case EditorCommandType.ShowField:
                case EditorCommandType.ZoomIn:
                case EditorCommandType.ZoomOut:
                case EditorCommandType.ZoomWindow:
                case EditorCommandType.ZoomAll:
                case EditorCommandType.Pan:
                    return trayCanvas != null;
                default:
                    return false;
            }
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            try
            {
                switch (command)
                {
                    case EditorCommandType.Undo:
                        undoRedoStack.Undo();
                        break;
                    case EditorCommandType.Redo:
                        undoRedoStack.Redo();
                        break;
                    default:
                        if (CanExecuteEditorCommand(command, parameter))
                        {
                            trayCanvas.ExecuteViewCommand(command);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, command, parameter);
                throw;
            }
        }

        /// <summary>
        /// The tray takes the layout change (if any) and is rebuilt with the cell type and counts
        /// through TrayLayout (a new cell type takes its default cell size); the change is an undo
        /// step, the cells and the canvases follow it and the project holds it.
        /// </summary>
        private void ChangeLayout(CellType cellType, int rowCount, int columnCount, Action<Tray> change)
        {
            TrayMarkingAutomationObject before = default(TrayMarkingAutomationObject);
            try
            {
                Tray tray = TrayMarkingObject.MarkingTray;
                before = (TrayMarkingAutomationObject)TrayMarkingObject.Clone();
                if (change != null)
                {
                    change(tray);
                }
                TrayLayout.Rebuild(tray, cellType, cellType == tray.MarkingCellType ? TrayLayout.GetCellSize(tray, cellType) : TrayLayout.GetDefaultCellSize(cellType), rowCount, columnCount);
                RecordChange(EMJ.TrayViewer_TrayMarkingPropertyChanged, TrayMarkingObject, before);
                OnUndoneOrRedone(this, null);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, cellType, rowCount, columnCount, change, before);
                throw;
            }
        }

        /// <summary>
        /// An undone or redone change of the tray (or one of its layout values): the tray is laid
        /// out again, the cell editor's rows, columns and values follow it, and the project holds
        /// changes not yet saved.
        /// </summary>
        private void OnUndoneOrRedone(object sender, UndoRedoEventArgs e)
        {
            try
            {
                UpdateTrayLayout();
                if (cellEditor != null)
                {
                    cellEditor.RefreshTrayLayout();
                }
                UpdateCanvas();
                ScanProjectServices.ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }
    }
}
