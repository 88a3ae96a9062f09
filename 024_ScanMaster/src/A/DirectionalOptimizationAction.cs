using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using A;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// This is a canvas action that shows the directional optimization dialog once. It then
    /// optimizes either the edited cell, with undo, or all cells on all sheets, depending on the
    /// cell's view mode. Every path ends by raising ActionCompleted and calling AD.
    /// </summary>
    internal class DirectionalOptimizationAction : IAction
    {
        #region Fields
        private PartSizeTilingPanelVM cmlCell;
        #endregion Fields

        #region Constructors
        public DirectionalOptimizationAction(PartSizeTilingPanelVM cell)
        {
            cmlCell = cell;
        }
        #endregion Constructors

        #region Events
        /// <summary>
        /// Event triggered when the action is completed (thus providing control back to the
        /// CAD canvas control.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;
        #endregion Events

        /// <summary>
        /// This is read again after the dialog closes. The dialog result is then applied according
        /// to the value at that point, not the value when the dialog opened.
        /// </summary>
        private bool IsSynchronizationNeeded => cmlCell.IsSynchronizedWithScanImagesNeed;
        #region Public methods
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Shows the directional optimization dialog and applies the optimization, taking a pending
        /// synchronization with the scan images into account.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        public void InitializeWithSynchronizationCheck(IActionReceiver actReceiver)
        {
            TilingDirectionalOptimizeVM directionalOptimizeVM = default;
            SortDirection sortDirection = default;
            bool? directionalOptimizeDialogForUpdatedRectanglesResult = default;
            IList<IxtadorShape> directionalOptimizeComplexShapes = default;
            ShapeDocument currentShapeDocument = default;
            ActionToken undoRedoToken = default;
            ShapeDocument shapeDocumentClone = default;
            IList<IxtadorShape> directionalOptimizedShapes = default;
            TilingCellShapeDocumentPropertyChangedCommand propertyChangedCommand = default;

            // The dialog opens unless a scan-image synchronization is pending and an optimization
            // has already been applied. In that one case the dialog is skipped and the else branch
            // below clears the applied flag.
            if (!IsSynchronizationNeeded || !cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied)
            {
                //Create a VM that combine IsExplodeComplexShapes, SortDirection and Tolerance
                TilingDirectionalOptimizeWindow directionalOptimizeWindow = new TilingDirectionalOptimizeWindow();
                // The sort direction starts at the right bottom (TopToBottom: the right column
                // first, each from its bottom) until an optimization has been applied. After that
                // the stored direction is used. Explode and tolerance are always taken from the
                // stored info.
                sortDirection = cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied ? cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.SortDirection : SortDirection.TopToBottom;
                directionalOptimizeVM = new TilingDirectionalOptimizeVM(cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.IsExplodeComplexShapes, sortDirection, cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.Tolerance);
                directionalOptimizeWindow.DataContext = directionalOptimizeVM;
                directionalOptimizeDialogForUpdatedRectanglesResult = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(directionalOptimizeWindow);

                //User clicked OK button
                if (directionalOptimizeDialogForUpdatedRectanglesResult.Value)
                {
                    //Synchronization with the scan images is pending: only store the settings
                    if (IsSynchronizationNeeded)
                    {
                        //Update the TilingAutomationObject with latest TilingDirectionalOptimizeInfo 
                        cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.IsExplodeComplexShapes = directionalOptimizeVM.IsExplodeComplexShapes;
                        cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.SortDirection = directionalOptimizeVM.SortDirection;
                        cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.Tolerance = directionalOptimizeVM.TolerancePercentage;
                        cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied = true;
                    }
                    else if (cmlCell.TilingViewMode == TilingEditMode.CellEditMode)
                    {
                        //Get the latest updated rectangles on ShapeDocument for potential wrong optimization
                        directionalOptimizeComplexShapes = new List<IxtadorShape>();
                        // The list is filled by this call and read by the count check below. It
                        // must be a fresh list on each run.
                        currentShapeDocument = TilingUtil.GetSelectedCellShapesIfNotSynchronized(cmlCell, directionalOptimizeComplexShapes);

                        //We should try to perform the directional optimization since there are complex shape(s)
                        if (directionalOptimizeComplexShapes.Count > 0)
                        {
                            // A token is issued only when there are complex shapes. An empty
                            // result leaves the undo stack and the view unchanged.
                            undoRedoToken = actReceiver.UndoRedoStack.IssueNewToken(actReceiver.CanvasId, MJJ.DirectionalOptimizationAction_DirectionalOptimization);

                            //Clone the shape document for undoRedo purpose
                            shapeDocumentClone = ScanMaster.Data.Util.TilingSupportiveFunctions.CloneShapeDocument(currentShapeDocument);

                            //Perform the DirectionalOptimization on all updated rectangles and add its directional optimized results to layer 0
                            directionalOptimizedShapes = TilingUtil.SortShapesDirectional(directionalOptimizeComplexShapes, directionalOptimizeVM.IsExplodeComplexShapes, directionalOptimizeVM.TolerancePercentage, directionalOptimizeVM.SortDirection);
                            // ClearShapeDocument runs on the document before the optimized shapes are added to
                            // layer 0. With the order swapped, it would also act on the newly
                            // added shapes.
                            TilingUtil.ClearShapeDocument(currentShapeDocument);
                            currentShapeDocument.LayerList[0].AddShapes(directionalOptimizedShapes);

                            //Undo/Redo related operations
                            propertyChangedCommand = new TilingCellShapeDocumentPropertyChangedCommand(cmlCell.CellEditingVM.TilingCellEditorControl.Canvas.UndoRedoTargetDocumentId, currentShapeDocument, shapeDocumentClone);
                            undoRedoToken.AddCommand(propertyChangedCommand);
                            // The selection is cleared before the token is returned, because the
                            // selected shapes may no longer exist in the document after the
                            // change.
                            actReceiver.ClearSelectedShapes();
                            actReceiver.UndoRedoStack.ReturnToken(undoRedoToken);
                            actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                    else if (cmlCell.TilingViewMode == TilingEditMode.GeneralMode)
                    {
                        // Every cell on all sheets is processed inside the delegate passed to WE.
                        // This branch issues no undo token, so the layout-wide optimization cannot
                        // be undone through the undo stack.
                        cmlCell.ChangeScanOrder(() =>
                        {
                            foreach (ShapeDocument shapeDocument in TilingUtil.GetCellDocumentListIfNotSynchronized(cmlCell))
                            {
                                IList<IxtadorShape> complexShapes = TilingUtil.GetShapeList(shapeDocument);
                                // Documents without complex shapes are left as they are; ClearShapeDocument is
                                // not run on them.
                                if (complexShapes.Count > 0)
                                {
                                    IList<IxtadorShape> optimizedShapes = TilingUtil.SortShapesDirectional(complexShapes, directionalOptimizeVM.IsExplodeComplexShapes, directionalOptimizeVM.TolerancePercentage, directionalOptimizeVM.SortDirection);
                                    TilingUtil.ClearShapeDocument(shapeDocument);
                                    shapeDocument.LayerList[0].AddShapes(optimizedShapes);
                                }
                            }
                        });
                        actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    }
                }
            }
            else if (cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied)
            {
                // With a synchronization pending and an optimization already applied, no dialog is
                // shown and no shapes change. Only the applied flag is reset, so the next run of
                // this method opens the dialog again.
                cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied = false;
            }

            // This runs on every path, whether the user cancelled, only settings were stored, or
            // shapes were changed. After it, listeners are notified and AD is called.
            cmlCell.RecalculateIfDueAndRefresh(true);

            // The event is raised before AD so that the canvas regains control with the action
            // already reported as finished.
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }

            cmlCell.OnTilingActionEnded();
        }

        /// <summary>
        /// This method will be invoked when the action starts.
        /// It is up to the action to keep a reference to the provided <see cref="IActionReceiver"/>.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            TilingDirectionalOptimizeVM directionalOptimizeVM = default;
            SortDirection sortDirection = default;
            bool? dialogResult = default;
            IList<IxtadorShape> complexShapes = default;
            ShapeDocument currentShapeDocument = default;
            ActionToken undoRedoToken = default;
            ShapeDocument shapeDocumentClone = default;
            IList<IxtadorShape> optimizedShapes = default;
            TilingCellShapeDocumentPropertyChangedCommand propertyChangedCommand = default;

            //Create a VM that combine IsExplodeComplexShapes, SortDirection and Tolerance
            TilingDirectionalOptimizeWindow directionalOptimizeWindow = new TilingDirectionalOptimizeWindow();
            // The sort direction starts at the right bottom (TopToBottom: the right column first,
            // each from its bottom) until an optimization has been applied. Explode and tolerance
            // are always taken from the stored info, whether or not an optimization was applied.
            sortDirection = cmlCell.TilingAutomationObject.IsDirectionalOptimizationApplied ? cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.SortDirection : SortDirection.TopToBottom;
            directionalOptimizeVM = new TilingDirectionalOptimizeVM(cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.IsExplodeComplexShapes, sortDirection, cmlCell.TilingAutomationObject.TilingDirectionalOptimizeInfo.Tolerance);
            directionalOptimizeWindow.DataContext = directionalOptimizeVM;
            dialogResult = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(directionalOptimizeWindow);

            //User clicked OK button
            if (dialogResult.Value)
            {
                //Tiling Cell editor: Perform directional optimization on the current selected cell
                if (cmlCell.TilingViewMode == TilingEditMode.CellEditMode)
                {
                    //Get the latest updated rectangles on ShapeDocument for potential wrong optimization
                    complexShapes = new List<IxtadorShape>();
                    currentShapeDocument = TilingUtil.GetSelectedCellShapes(cmlCell, complexShapes);

                    // With no complex shapes, nothing is changed, no undo entry is created and the
                    // view is not redrawn.
                    if (complexShapes.Count > 0)
                    {
                        undoRedoToken = actReceiver.UndoRedoStack.IssueNewToken(actReceiver.CanvasId, MJJ.DirectionalOptimizationAction_DirectionalOptimization);

                        //Clone the shape document for undoRedo purpose
                        shapeDocumentClone = ScanMaster.Data.Util.TilingSupportiveFunctions.CloneShapeDocument(currentShapeDocument);

                        //Perform the DirectionalOptimization on all updated rectangles and add its directional optimized results to layer 0
                        optimizedShapes = TilingUtil.SortShapesDirectional(complexShapes, directionalOptimizeVM.IsExplodeComplexShapes, directionalOptimizeVM.TolerancePercentage, directionalOptimizeVM.SortDirection);
                        // ClearShapeDocument must come before the new shapes are added to layer 0, so it only
                        // sees the document's earlier content.
                        TilingUtil.ClearShapeDocument(currentShapeDocument);
                        currentShapeDocument.LayerList[0].AddShapes(optimizedShapes);

                        //Undo/Redo related operations
                        propertyChangedCommand = new TilingCellShapeDocumentPropertyChangedCommand(cmlCell.CellEditingVM.TilingCellEditorControl.Canvas.UndoRedoTargetDocumentId, currentShapeDocument, shapeDocumentClone);
                        undoRedoToken.AddCommand(propertyChangedCommand);
                        actReceiver.ClearSelectedShapes();
                        actReceiver.UndoRedoStack.ReturnToken(undoRedoToken);
                        actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    }
                }
                //Tiling to Wafer layout: Perform Directional Optimization on all cells on all sheets
                else if (cmlCell.TilingViewMode == TilingEditMode.GeneralMode)
                {
                    // Every cell on all sheets is processed inside the delegate passed to WE. No
                    // undo token is issued here, unlike the cell-editor branch.
                    cmlCell.ChangeScanOrder(() =>
                    {
                        foreach (ShapeDocument shapeDocument in TilingUtil.GetCellDocumentListIfNotSynchronized(cmlCell))
                        {
                            IList<IxtadorShape> documentComplexShapes = TilingUtil.GetShapeList(shapeDocument);
                            // Documents without complex shapes are skipped entirely, so ClearShapeDocument only
                            // runs where new shapes will be added.
                            if (documentComplexShapes.Count > 0)
                            {
                                IList<IxtadorShape> documentOptimizedShapes = TilingUtil.SortShapesDirectional(documentComplexShapes, directionalOptimizeVM.IsExplodeComplexShapes, directionalOptimizeVM.TolerancePercentage, directionalOptimizeVM.SortDirection);
                                TilingUtil.ClearShapeDocument(shapeDocument);
                                shapeDocument.LayerList[0].AddShapes(documentOptimizedShapes);
                            }
                        }
                    });
                    actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
            }

            // This runs on every path, including a cancelled dialog. It is followed by the
            // completion event and AD.
            cmlCell.RecalculateIfDueAndRefresh(true);

            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }

            cmlCell.OnTilingActionEnded();
        }

        #region CAD Event Handlers
        /// <summary>
        /// Pressing K ends the action without showing the dialog or changing any shape. BF is not
        /// called on this path.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.K)
            {

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }

                cmlCell.OnTilingActionEnded();
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminate ends the action the same way as the K key: the completion event is raised,
        /// then AD is called, with no shape changes.
        /// </summary>
        public void Terminate()
        {
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }

            cmlCell.OnTilingActionEnded();
        }
        #endregion
        #endregion
    }
}
