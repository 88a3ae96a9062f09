/*
 * Implements a canvas action that joins shapes inside tiling grid cells, driven by a tolerance
 * dialog. Initialize clones the grid's cell documents, stamps each shape with its resolved laser
 * properties and opens the dialog. Preview requests run the joining algorithm on those clones,
 * keep per-cell result shapes and conflict markers for Draw, and push elevation and laser findings
 * back to the dialog. Entered values either record the join on the automation object (image
 * synchronizing mode), apply it with an undo entry to the selected cell (cell edit mode), or apply
 * it to every cell inside a scan order change (general mode). Completion, dialog close, Escape and
 * Terminate each raise ActionCompleted and then tell the manager the tiling action ended.
 */
using System;
using System.Collections.Generic;

using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.UndoRedo;

using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Util;

using ScanMaster.PropertyViewer;
using TilingControlManager = global::A.PartSizeTilingPanelVM;
using TilingAutomationViewModel = global::A.IScanProjectContext;

namespace ScanMaster.Automation.Tiling
{
    #region TilingJoinShapesAction class

    /// <summary>
    /// Canvas action whose state lives between Initialize, which sets the receiver and the dialog,
    /// and the dialog's events; Draw and the handlers assume Initialize ran first.
    /// </summary>
    class TilingJoinShapesAction : IAction
    {
        /// <summary>
        /// Source of the current mode, the automation object with its grid, and the end-of-action
        /// notification.
        /// </summary>
        private TilingControlManager _tilingControlManager;
        private TilingAutomationViewModel _tilingAutomationVM;
        /// <summary>
        /// Dialog view model created in Initialize; it stays null when Initialize takes the
        /// toggle-off path, in which case no preview or join handler is wired.
        /// </summary>
        private TilingJoinToleranceVM _tilingJoinToleranceVM;

        /// <summary>
        /// Cloned cell documents used only for previewing, so previews never alter the real grid;
        /// index i is the cell index used by BuildJoiningInfo.
        /// </summary>
        private IList<ShapeDocument> _shapeDocumentList;
        /// <summary>
        /// Preview result shapes per cell, index-aligned with _shapeDocumentList; null until
        /// Initialize clones the grid, which makes Draw skip all preview drawing.
        /// </summary>
        private List<List<JoinResultShapeData>> _joinResultShapeData;

        /// <summary>
        /// Set only in Initialize; the constructor leaves it null, so undo, selection and redraw
        /// calls depend on Initialize having run.
        /// </summary>
        private IActionReceiver _actionReceiver;

        /// <summary>
        /// Conflict edges and intersection points gathered across all previewed cells; cleared at
        /// the start of each preview build.
        /// </summary>
        private JoinConflictDataInfo _joinConflictDataInfo;

        /// <summary>
        /// Stores the collaborators and prepares empty containers; no dialog is shown and no grid
        /// is read until Initialize.
        /// </summary>
        public TilingJoinShapesAction(TilingControlManager tilingControlManager, TilingAutomationViewModel tilingAutomationVM)
        {
            _tilingControlManager = tilingControlManager;
            _tilingAutomationVM = tilingAutomationVM;

            _shapeDocumentList = new List<ShapeDocument>();

            _joinConflictDataInfo = new JoinConflictDataInfo();
        }

        #region private methods

        /// <summary>
        /// Read from the manager on every access, so each decision below follows the current
        /// synchronizing setting rather than a value captured at start.
        /// </summary>
        private bool _isImageSynchronizingMode
        {
            get
            {
                try
                {
                    return _tilingControlManager.IsSynchronizedWithScanImagesNeed;
                }
                catch (Exception exc)
                {
                    Logger.Log(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Teardown order is fixed: notify listeners, then clear the action. Listeners therefore
        /// see the action finish while it is still the current action.
        /// </summary>
        private void DoTerminatedOperation()
        {
            try
            {
                if (ActionCompleted != null)
                {
                    //notify the action is finished
                    ActionCompleted(this, new ActionResultEventArgs());
                }

                _tilingControlManager.OnTilingActionEnded();
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Runs when the dialog closes without OK and simply ends the action, leaving grid shapes
        /// untouched.
        /// </summary>
        private void _tilingJoinToleranceVM_Terminated(object sender, EventArgs e)
        {
            try
            {
                // Closing the dialog without entering values leaves the join's applied flag as
                // it was; only OK sets it.
                DoTerminatedOperation();
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Applies the entered tolerance, closing option and elevation to the real grid (not the
        /// preview clones) in a way that depends on the mode, then ends the action in every mode.
        /// </summary>
        private void _tilingJoinToleranceVM_ValuesEntered(object sender, EventArgs e)
        {
            try
            {
                TilingJoinOperationInfo operationInfo = new TilingJoinOperationInfo();
                operationInfo.JoiningTolerance = _tilingJoinToleranceVM.JoiningTolerance;
                operationInfo.JoinStyle = _tilingJoinToleranceVM.ClosingOption;
                // Elevation override is always requested; a missing Z value is passed as -1.0f
                // instead of turning the override off.
                operationInfo.IsOverrideElevation = true;
                operationInfo.ElevationValue = (_tilingJoinToleranceVM.ZValue != null)
                    ? (float)_tilingJoinToleranceVM.ZValue
                    : -1.0f;

                // In synchronizing mode no shapes change here: the settings are copied onto the
                // automation object and the join is flagged as applied for later use.
                if(_isImageSynchronizingMode) //synchronize with scan images
                {
                    _tilingControlManager.TilingAutomationObject.TilingJoinOperationInfo.Copy(operationInfo);
                    _tilingControlManager.TilingAutomationObject.IsJoinOperationApplied = true;
                }
                else if(_tilingControlManager.TilingViewMode == TilingEditMode.CellEditMode) //cell mode
                {
                    List<IxtadorShape> changedShapeList = new List<IxtadorShape>();
                    // Fills changedShapeList with the selected cell's shapes and returns that
                    // cell's live document, which is edited in place below.
                    ShapeDocument curShapeDocument = TilingUtil.GetSelectedCellShapes(_tilingControlManager, changedShapeList);

                    // An empty cell produces no undo token, no command and no redraw.
                    if (changedShapeList.Count > 0)
                    {
                        ActionToken actionToken = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, A.MJJ.JoinOperationAction_JoinShapes);

                        // The snapshot must be taken before any stamping or joining, because the
                        // undo command restores this pre-join state.
                        ShapeDocument oldShapeDocument = TilingSupportiveFunctions.CloneShapeDocument(curShapeDocument);

                        // Laser properties are attached to the shapes before joining so each
                        // joined result can carry them.
                        AddOverridingElevation(changedShapeList, curShapeDocument);

                        IList<IxtadorShape> resultShapeList = TilingUtil.JoinShapes(changedShapeList, operationInfo);

                        // The document is emptied and then receives only the join results, all
                        // placed on its first layer, so the original shapes are replaced, not kept
                        // beside the results.
                        TilingUtil.ClearShapeDocument(curShapeDocument);

                        //add result shape
                        curShapeDocument.LayerList[0].AddShapes(resultShapeList);

                        // The command pairs the new document with the snapshot so undo and redo
                        // can swap between them on the cell editor canvas.
                        TilingCellShapeDocumentPropertyChangedCommand command = new TilingCellShapeDocumentPropertyChangedCommand(_tilingControlManager.CellEditingVM.TilingCellEditorControl.Canvas.UndoRedoTargetDocumentId, curShapeDocument, oldShapeDocument);

                        actionToken.AddCommand(command);

                        _actionReceiver.ClearSelectedShapes();

                        // Returning the token after the command is added commits the step to the
                        // undo stack as one entry.
                        _actionReceiver.UndoRedoStack.ReturnToken(actionToken);

                        _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    }
                }
                else if(_tilingControlManager.TilingViewMode == TilingEditMode.GeneralMode)
                {                
                    // General mode joins every cell inside the manager's scan-order change
                    // callback; this path issues no undo token of its own.
                    _tilingControlManager.ChangeScanOrder(new Action(
                    delegate
                    {
                        try
                        {
                            IList<ShapeDocument> shapeDocumentList = TilingUtil.GetCellDocumentList(_tilingControlManager);

                            foreach (ShapeDocument shapeDocument in shapeDocumentList)
                            {
                                IList<IxtadorShape> ixtadorShapeList = TilingUtil.GetShapeList(shapeDocument);

                                // Cells without shapes are skipped so their documents are not
                                // cleared.
                                if (ixtadorShapeList.Count > 0)
                                {
                                    AddOverridingElevation(ixtadorShapeList, shapeDocument);

                                    IList<IxtadorShape> resultShapeList = TilingUtil.JoinShapes(ixtadorShapeList, operationInfo);

                                    TilingUtil.ClearShapeDocument(shapeDocument);

                                    //add result shape
                                    shapeDocument.LayerList[0].AddShapes(resultShapeList);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Logger.Log(exc, this);
                            throw;
                        }
                    }));

                    // All layers are redrawn because every cell may have changed.
                    _actionReceiver.InvalidateView(InvalidateViewLevels.All);
                }

                // Reached after every mode branch, including a cell mode with an empty selection,
                // so the action always ends once values are entered.
                DoTerminatedOperation();
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the preview from the dialog's current values and redraws only the action
        /// layers, which hold the preview drawn by Draw.
        /// </summary>
        private void _tilingJoinToleranceVM_PreviewRequested(object sender, EventArgs e)
        {
            try
            {
                BuildJoiningInfo();

                _actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Runs the join on each relevant cloned cell, gathers conflict markers for Draw, and
        /// reports the combined elevation and laser findings to the dialog through UpdateZValue.
        /// </summary>
        private void BuildJoiningInfo()
        {
            try
            {
                // Clears markers from the previous preview so repeated previews do not pile up
                // edges and points.
                ResetAllDataVariable();

                float? newElevation = null;
                bool isConflicted = false;
                bool isOverrideElevationConflictedWithCurrentTiling = false;
                bool isLaserPropertyConflictedWithCurrentTiling = false;
                bool isElevationChanged = false;
                bool isLaserPropertyFound = false;
                LaserProperties newLaserProperty = null;
                float joiningTolerance = _tilingJoinToleranceVM.JoiningTolerance;
                ClosingOption closingOption = _tilingJoinToleranceVM.ClosingOption;
                // All cells are previewed except in cell edit mode without synchronizing, where
                // only the selected cell is.
                bool isAllCellMode = true;
                
                if(!_isImageSynchronizingMode)
                {
                    if(_tilingControlManager.TilingViewMode == TilingEditMode.CellEditMode) //cell mode
                    {
                        isAllCellMode = false;
                    }
                }
                
                for(int i = 0; i < _shapeDocumentList.Count; i++)
                {
                    // Example: in cell edit mode with selected index 2 and five cells, only i = 2
                    // runs; the other cells' preview lists keep their earlier contents.
                    if (!isAllCellMode && i != _tilingControlManager.CellEditingVM.SelectedCellData.CellIndex)
                    {
                        continue;
                    }

                    float? curElevation = null;
                    bool curIsConflicted = false;
                    bool curIsOverrideElevationConflictedWithCurrentTiling = false;
                    bool curIsLaserPropertyConflictedWithCurrentTiling = false;
                    LaserProperties newSingleLaserProperty = null;

                    // A fresh conflict container per cell, so the elevation and laser lists read
                    // back belong to this cell only.
                    JoinConflictDataInfo joinConflictDataInfo = new JoinConflictDataInfo();

                    // The ref arguments line up with the callee's parameters by position:
                    // curIsConflicted receives the callee's isElevationChanged, and
                    // curIsOverrideElevationConflictedWithCurrentTiling receives its
                    // isElevationConflicted.
                    GetJudgementSingleCellDocument(i,
                                                   ref curElevation,
                                                   ref curIsOverrideElevationConflictedWithCurrentTiling,
                                                   ref newSingleLaserProperty,
                                                   ref curIsLaserPropertyConflictedWithCurrentTiling,
                                                   ref curIsConflicted,
                                                   joinConflictDataInfo,
                                                   joiningTolerance,
                                                   closingOption);

                    _joinConflictDataInfo.ConflictedShapeEdgeList.AddRange(joinConflictDataInfo.ConflictedShapeEdgeList);

                    _joinConflictDataInfo.ConflictedIntersectionPointList.AddRange(joinConflictDataInfo.ConflictedIntersectionPointList);

                    // Across cells, isElevationChanged ends true if any cell's join joined shapes,
                    // and isConflicted ends true if any cell reported a current elevation.
                    isElevationChanged |= curIsConflicted;

                    isConflicted |= curIsOverrideElevationConflictedWithCurrentTiling;

                    isLaserPropertyConflictedWithCurrentTiling |= curIsLaserPropertyConflictedWithCurrentTiling;

                    // The first cell that yields an elevation sets newElevation and marks it as
                    // found; later cells do not replace it. Example: cells giving null, 1.5 and
                    // 2.0 report 1.5.
                    if(curElevation != null)
                    {
                        if(!isOverrideElevationConflictedWithCurrentTiling)
                        {
                            newElevation = curElevation;

                            isOverrideElevationConflictedWithCurrentTiling = true;
                        }
                        else
                        {
                            if(newElevation == null)
                            {
                                newElevation = curElevation;
                            }
                        }
                    }

                    // Same first-found rule for laser properties: the earliest cell with a
                    // reported laser property supplies the value sent to the dialog.
                    if (newSingleLaserProperty != null)
                    {
                        if (!isLaserPropertyFound)
                        {
                            newLaserProperty = newSingleLaserProperty;

                            isLaserPropertyFound = true;
                        }
                        else
                        {
                            if(newLaserProperty == null)
                            {
                                newLaserProperty = newSingleLaserProperty;
                            }
                        }
                    }
                }

                _tilingJoinToleranceVM.UpdateZValue(newElevation, isConflicted, newLaserProperty, isLaserPropertyConflictedWithCurrentTiling, isElevationChanged);
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Joins one cloned cell's shapes with the given tolerance and closing option, then reads
        /// the findings the join left in conflictData and stores the cell's preview results.
        /// </summary>
        private void GetJudgementSingleCellDocument(int cellIndex,
                                                    ref float? newElevation,
                                                    ref bool isElevationConflicted,
                                                    ref LaserProperties newLaserProperties,
                                                    ref bool isLaserPropertyConflicted,
                                                    ref bool isElevationChanged,
                                                    JoinConflictDataInfo conflictData,
                                                    float joiningTolerance,
                                                    ClosingOption closingOption)
        {
            try
            {
                ShapeDocument shapeDocument = _shapeDocumentList[cellIndex];
                
                List<IxtadorShape> shapeList = new List<IxtadorShape>();

                // The document's shapes are copied into a new list so the joining algorithm
                // receives a plain list.
                foreach (var shape in shapeDocument)
                {
                    shapeList.Add(shape);
                }

                var joinResultInfo = JoiningAlgorithm.JoinShapes(shapeList, joiningTolerance, closingOption, conflictData);

                // False when the join yielded no result shape data; otherwise true only if at
                // least one shape was actually joined. Example: three results with zero joined
                // shapes gives false.
                isElevationChanged = joinResultInfo.ResultShapeDataList.Count == 0 ? false
                                                                      : joinResultInfo.JoinedShapes.Count > 0 ? true : false;
                newElevation = null;
                // An elevation counts as found when the join reported at least one current
                // elevation, and the first reported one is returned.
                isElevationConflicted = conflictData.ElevationInfo.CurrentElevationList.Count > 0;

                if (isElevationConflicted)
                {
                    newElevation = conflictData.ElevationInfo.CurrentElevationList[0];
                }

                isLaserPropertyConflicted = conflictData.LaserInfo.CurrentLaserPropertyList.Count > 0;

                // newLaserProperties is written only when a laser property was reported; the
                // caller passes null per cell, so a cell without one leaves it null.
                if (isLaserPropertyConflicted)
                {
                    newLaserProperties = conflictData.LaserInfo.CurrentLaserPropertyList[0];
                }

                BuildResultVariable(cellIndex, joinResultInfo);
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, cellIndex, newElevation, isElevationConflicted,
                    newLaserProperties, isLaserPropertyConflicted, isElevationChanged, conflictData, joiningTolerance,
                    closingOption);
                throw;
            }
        }

        /// <summary>
        /// Replaces the preview list for one cell with the join's result shape data; a null result
        /// leaves that cell with an empty list.
        /// </summary>
        private void BuildResultVariable(int cellIndex, JoinResultInfo joinResultInfo)
        {
            try
            {
                List<JoinResultShapeData> updatedResultShapeDataList = new List<JoinResultShapeData>();

                if (joinResultInfo != null)
                {
                    foreach (var resultShapeInfo in joinResultInfo.ResultShapeDataList)
                    {
                        updatedResultShapeDataList.Add(resultShapeInfo);
                    }
                }

                // The list object is cleared and refilled in place, so _joinResultShapeData keeps
                // the same inner lists that Draw iterates.
                var resultShapeDataList = _joinResultShapeData[cellIndex];
                resultShapeDataList.Clear();
                resultShapeDataList.AddRange(updatedResultShapeDataList);
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, cellIndex, joinResultInfo);
                throw;
            }
        }

        /// <summary>
        /// Draws the rectangular grid's row and column boundaries, each line spanning the bounding
        /// extent of all cell documents.
        /// </summary>
        private void DrawGridAtCellMode(IShapeDraw graphics, RectangularCellTilingGrid rectGrid)
        {
            try
            {
                IxtadorPoint minPt = rectGrid.GetMinPointFromAllCellDocument();
                IxtadorPoint maxPt = rectGrid.GetMaxPointFromAllCellDocument();

                //draw horizontal lines
                for(int i=0;i<rectGrid.YPositions.Count;i++)
                {
                    float yPos = rectGrid.YPositions[i];

                    // Example: with min X 0, max X 100 and Y positions 10 and 20, this draws
                    // (0,10)-(100,10) and (0,20)-(100,20).
                    graphics.DrawLine(minPt.X, yPos, maxPt.X, yPos);
                }

                //draw vertical lines
                for (int i = 0; i < rectGrid.XPositions.Count; i++)
                {
                    float xPos = rectGrid.XPositions[i];

                    graphics.DrawLine(xPos, minPt.Y, xPos, maxPt.Y);
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, graphics, rectGrid);
                throw;
            }
        }

        /// <summary>
        /// Draws the mosaic grid by iterating a clone of its half-edge structure and drawing each
        /// edge from its own vertex to its pair's vertex.
        /// </summary>
        private static void DrawGridAtCellMode(IShapeDraw graphics, MosaicCellTilingGrid mosaicGrid)
        {
            try
            {
                foreach (var edge in mosaicGrid.HalfEdgeStructure.Clone().EdgeList)
                {
                    graphics.DrawLine(edge.Vertex.X, edge.Vertex.Y, edge.Pair.Vertex.X, edge.Pair.Vertex.Y);
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, graphics, mosaicGrid);
                throw;
            }
        }

        /// <summary>
        /// Sets the editing color, then draws the result shape; each combination of the elevation
        /// and laser conflict flags draws it the same way.
        /// </summary>
        private void DrawResultShapeData(JoinResultShapeData joinResultShapeData,
                                                     IShapeDraw graphics)
        {
            try
            {
                graphics.SetDrawingColor(_actionReceiver.Environment.EditingShapeColor);

                if (joinResultShapeData.IsElevationConflicted)
                {
                    if (joinResultShapeData.IsLaserPropertyConflicted)
                    {
                        graphics.DrawShapes(joinResultShapeData.ResultShape);
                    }
                    else
                    {
                        graphics.DrawShapes(joinResultShapeData.ResultShape);
                    }
                }
                else
                {
                    if (joinResultShapeData.IsLaserPropertyConflicted)
                    {
                        graphics.DrawShapes(joinResultShapeData.ResultShape);
                    }
                    else
                    {
                        graphics.DrawShapes(joinResultShapeData.ResultShape);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, joinResultShapeData, graphics);
                throw;
            }
        }
        
        /// <summary>
        /// Resets the shared conflict container to its empty state: lists cleared, elevation 0 with
        /// no override, and new joining info objects.
        /// </summary>
        private void ResetAllDataVariable()
        {
            try
            {
                _joinConflictDataInfo.ConflictedShapeEdgeList.Clear();
                _joinConflictDataInfo.ElevationInfo.CurrentElevationList.Clear();
                _joinConflictDataInfo.ConflictedIntersectionPointList.Clear();

                _joinConflictDataInfo.ElevationInfo.Elevation = 0;
                _joinConflictDataInfo.ElevationInfo.OverrideElevation = false;

                _joinConflictDataInfo.ResultJoiningInfo = new ResultShapeInfo();
                _joinConflictDataInfo.CurrentJoiningInfo = new JoiningInfo();
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this);
                throw;
            }
        }
        #endregion

        #region IAction interface

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Adds no context menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, menus);
                throw;
            }
        }

        /// <summary>
        /// Draws the preview: joined result shapes, conflicted edges, circles at conflicted
        /// intersection points and, outside single-cell editing, the grid lines; nothing is drawn
        /// until Initialize has set _joinResultShapeData.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            try
            {
                graphics.SetDrawingColor(IxtadorColor.Red);

                if (_joinResultShapeData != null)
                {
                    // Line width follows the hotspot's on-screen pixel size converted to real
                    // units, so result outlines keep a steady screen thickness at any zoom.
                    // Example: a hotspot converting to 0.3 units gives a width of 0.1.
                    float hotspotDistance = _actionReceiver.DistanceToReal(_actionReceiver.Environment.HotspotPixelSize);
                    graphics.SetLineThickness(hotspotDistance / 3.0f);

                    //draw result polygon for preivew
                    foreach (var resultShapeDataList in _joinResultShapeData)
                    {
                        foreach (var resultShapeData in resultShapeDataList)
                        {
                            // Text shapes are left out of the preview outline drawing.
                            if (resultShapeData.ResultShape.ShapeType != IxtadorShapeType.Text)
                            {
                                DrawResultShapeData(resultShapeData, graphics);
                            }
                        }
                    }

                    // Width returns to 1 so the conflict markers and grid below are not drawn with
                    // the scaled preview width.
                    graphics.SetLineThickness(1.0f);

                    //draw conflicted edges
                    graphics.SetDrawingColor(IxtadorColor.Red);
                    graphics.DrawShapes(_joinConflictDataInfo.ConflictedShapeEdgeList);

                    float conflictCircleSize = 1.0f;
                    float breakPointCircleSize = _tilingJoinToleranceVM.JoiningTolerance;
                    // The marker size follows the joining tolerance but never drops below 5.
                    // Example: tolerance 2 gives 5, tolerance 8 gives 8.
                    breakPointCircleSize = (breakPointCircleSize < 5.0f) ? 5.0f : breakPointCircleSize;
                    
                    foreach (var point in _joinConflictDataInfo.ConflictedIntersectionPointList)
                    {
                        // Full 0 to 360 degree arc, giving a closed circle at each conflicted
                        // point.
                        graphics.DrawEllipticalArc(point.X, point.Y, breakPointCircleSize, 0.0f, 0.0f, 360.0f, conflictCircleSize);
                    }

                    // The grid is skipped only in cell edit mode without synchronizing, matching
                    // the case where the preview covers a single cell.
                    bool drawingMode = true;
                    if(!_isImageSynchronizingMode)
                    {
                        if(_tilingControlManager.TilingViewMode == TilingEditMode.CellEditMode)
                        {
                            drawingMode = false;
                        }
                    }

                    if (drawingMode)
                    {
                        graphics.SetDrawingColor(_actionReceiver.Environment.InsertingShapeColor);

                        // Only rectangular and mosaic grids are drawn; any other grid type gets no
                        // grid lines.
                        if(_tilingControlManager.TilingAutomationObject.TilingGrid is RectangularCellTilingGrid)
                        {
                            DrawGridAtCellMode(graphics, (RectangularCellTilingGrid)_tilingControlManager.TilingAutomationObject.TilingGrid);
                        }
                        else if(_tilingControlManager.TilingAutomationObject.TilingGrid is MosaicCellTilingGrid)
                        {
                            DrawGridAtCellMode(graphics, (MosaicCellTilingGrid)_tilingControlManager.TilingAutomationObject.TilingGrid);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, graphics);
                throw;
            }
        }

        /// <summary>
        /// Either starts the join session or, when a join is already flagged as applied in
        /// synchronizing mode, clears that flag and ends at once, so the action works as a toggle
        /// in that mode.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                _actionReceiver = actReceiver;

                if (!_isImageSynchronizingMode || (_tilingControlManager.TilingAutomationObject.IsJoinOperationApplied == false))
                {
                    //Copy shape document
                    _shapeDocumentList = _tilingControlManager.TilingAutomationObject.TilingGrid.Clone().TilingGridCellList;

                    _joinResultShapeData = new List<List<JoinResultShapeData>>();

                    for (int i = 0; i < _shapeDocumentList.Count; i++)
                    {
                        // One empty preview list per cell keeps _joinResultShapeData index-aligned
                        // with the cloned cell documents.
                        _joinResultShapeData.Add(new List<JoinResultShapeData>());

                        //get the shape list from cell.
                        ShapeDocument documentFromCell = _shapeDocumentList[i];

                        // Stamps each cloned shape with its resolved laser properties before any
                        // preview join, so the join reports elevation and laser findings from
                        // them.
                        AddOverridingElevation(TilingUtil.GetShapeList(documentFromCell), documentFromCell);
                    }

                    _tilingJoinToleranceVM = new TilingJoinToleranceVM(actReceiver);
                    // The three handlers must be attached before ShowDialog, since the dialog
                    // raises them while it is open.
                    _tilingJoinToleranceVM.ValuesEntered += new EventHandler(_tilingJoinToleranceVM_ValuesEntered);
                    _tilingJoinToleranceVM.Terminated += new EventHandler(_tilingJoinToleranceVM_Terminated);
                    _tilingJoinToleranceVM.PreviewRequested += new EventHandler(_tilingJoinToleranceVM_PreviewRequested);

                    _tilingJoinToleranceVM.ShowDialog();
                }
                else
                {
                    // Clearing the flag before ending means the next start of this action in
                    // synchronizing mode opens the dialog again.
                    if(_tilingControlManager.TilingAutomationObject.IsJoinOperationApplied)
                    {
                        _tilingControlManager.TilingAutomationObject.IsJoinOperationApplied = false;
                        DoTerminatedOperation();
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, actReceiver);
                throw;
            }
        }

        /// <summary>
        /// Escape ends the action with the same two steps, in the same order, as
        /// DoTerminatedOperation.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    //notify the action is finished
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }

                    _tilingControlManager.OnTilingActionEnded();
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, keyEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Key release needs no handling in this action.
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, keyEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Mouse input is not used; the dialog supplies all values.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this, mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Called when the action is cancelled from outside; raises ActionCompleted and then
        /// notifies the manager, as the other exit paths do.
        /// </summary>
        public void Terminate()
        {
            try
            {
                if (ActionCompleted != null)
                {
                    //notify the action is finished
                    ActionCompleted(this, new ActionResultEventArgs());
                }

                _tilingControlManager.OnTilingActionEnded();
            }
            catch (Exception exc)
            {
                Logger.Log(exc, this);
                throw;
            }
        }

        #endregion //IAction interface

        #region static methods

        /// <summary>
        /// Attaches a clone of the laser properties to the shape as an extender property; it
        /// replaces an existing entry, registers a new one if absent, and does nothing for null
        /// properties.
        /// </summary>
        private static void AddOverridingElevation(IxtadorShape ixtadorShape, LaserProperties laserProperties)
        {
            try
            {
                if (laserProperties != null)
                {
                    // A shape without an extender gets one first, so the register or set call
                    // below has a target.
                    if (ixtadorShape.Extender == null)
                    {
                        //add shape property extender
                        ixtadorShape.Extender = new PropertyExtender();
                    }

                    if (ixtadorShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                    {
                        // Storing a clone keeps later edits to one shape's properties from
                        // reaching other shapes that started from the same object.
                        ixtadorShape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                    }
                    else
                    {
                        ixtadorShape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, ixtadorShape, laserProperties);
                throw;
            }
        }

        /// <summary>
        /// Resolves and attaches laser properties for each listed shape, looking each one up within
        /// the given document.
        /// </summary>
        private static void AddOverridingElevation(IList<IxtadorShape> ixtadorShapeList, ShapeDocument curShapeDocument)
        {
            try
            {
                //Set overriding elevation for each shape from shape document list
                LaserProperties initLaserProperties = new LaserProperties();
                // One searcher is built per document and shared by all shapes in the loop instead
                // of being rebuilt per shape.
                ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(curShapeDocument);

                for (int j = 0; j < ixtadorShapeList.Count; j++)
                {
                    var ixtadorShape = ixtadorShapeList[j];

                    // A default LaserProperties instance is passed as the starting value for
                    // resolving each shape's properties within the document.
                    LaserProperties newLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(ixtadorShape, searcher, initLaserProperties, curShapeDocument);
                    AddOverridingElevation(ixtadorShape, newLaserProperties.Clone());
                }
            }
            catch (Exception exc)
            {
                Logger.Log(exc, ixtadorShapeList, curShapeDocument);
                throw;
            }
        }
        #endregion
    }

    #endregion
}
