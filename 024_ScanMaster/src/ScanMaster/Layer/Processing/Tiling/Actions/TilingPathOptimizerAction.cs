/*
 * Runs path optimisation for a tiling layer as a canvas action, and all of its work happens in
 * Initialize. Initialize either shows the optimiser dialog and applies the accepted result, or
 * clears the layer's applied flag. When the layer needs synchronising with scan images, an
 * accepted dialog only records the explode choice and marks the optimisation applied. Otherwise
 * shapes are re-sorted by closest path: in the selected cell with one undo step, or in every cell
 * inside the layer's ChangeScanOrder. Initialize, Escape and Terminate each raise ActionCompleted
 * and then call OnTilingActionEnded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework.Wpf;
using TilingProcessingLayer = global::A.PartSizeTilingPanelVM;

namespace ScanMaster.Layer.Processing.Tiling.Actions
{
    internal class TilingPathOptimizerAction : IAction
    {
        private TilingProcessingLayer _layer;

        private ScanMaster.Automation.Tiling.TilingPathOptimizerView _tilingPathOptimizerView;

        /// <summary>
        /// Backing delegate for ActionCompleted, read directly when raising so the event fires only
        /// if there is a subscriber.
        /// </summary>
        private EventHandler<ActionResultEventArgs> _actionCompleted;

        public TilingPathOptimizerAction(TilingProcessingLayer layer)
        {
            this._layer = layer;
        }

        /// <summary>
        /// Reads the layer's flag on every access, so the checks in Initialize see its value at
        /// that moment.
        /// </summary>
        private bool IsSynchronizedWithScanImagesNeed
        {
            get
            {
                return this._layer.IsSynchronizedWithScanImagesNeed;
            }
        }

        #region IAction interface

        /// <summary>
        /// The accessors use a compare-and-swap loop: if another thread changed the delegate
        /// between the read and the swap, CompareExchange returns that newer value and the loop
        /// retries against it, so no concurrent change is lost.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> initial;
                EventHandler<ActionResultEventArgs> comparand;
                EventHandler<ActionResultEventArgs> updated;
                initial = _actionCompleted;
                do
                {
                    comparand = initial;
                    updated = comparand + value;
                    initial = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref _actionCompleted, updated, comparand);
                }
                while (initial != comparand);
            }
            remove
            {
                EventHandler<ActionResultEventArgs> initial;
                EventHandler<ActionResultEventArgs> comparand;
                EventHandler<ActionResultEventArgs> updated;
                initial = _actionCompleted;
                do
                {
                    comparand = initial;
                    // Removing a handler that is not subscribed leaves the delegate unchanged, and
                    // removing the last one sets it to null.
                    updated = comparand - value;
                    initial = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref _actionCompleted, updated, comparand);
                }
                while (initial != comparand);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Trace: not synchronised, dialog shown; synchronised with applied false, dialog shown;
        /// synchronised with applied true, flag cleared and no dialog.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The dialog opens unless synchronised mode already has the optimisation applied. In
            // that case a second invocation clears the flag, acting as a toggle.
            if (!this.IsSynchronizedWithScanImagesNeed
                    || (this._layer.TilingAutomationObject.IsPathOptimizationApplied) == false)
            {
                // Seeds the dialog from the stored explode setting, so it opens showing the last
                // saved choice.
                TilingPathOptimizerVM vm = new TilingPathOptimizerVM(this._layer.TilingAutomationObject.TilingPathOptimizeInfo.IsExplodeComplexShapes);
                this._tilingPathOptimizerView = new ScanMaster.Automation.Tiling.TilingPathOptimizerView(vm);
                bool? result = WindowHelper.ShowDialog(this._tilingPathOptimizerView);
                // A rejected dialog skips every change but still falls through to the completion
                // below.
                if (result.Value)
                {
                    if (this.IsSynchronizedWithScanImagesNeed)
                    {
                        // Nothing is reordered on this path; only the choice and the applied flag
                        // are stored on the automation object.
                        _layer.TilingAutomationObject.TilingPathOptimizeInfo.IsExplodeComplexShapes = vm.ExplodeComplexShapes;
                        this._layer.TilingAutomationObject.IsPathOptimizationApplied = true;
                    }
                    else
                    {
                        if (this._layer.TilingViewMode == TilingEditMode.CellEditMode)
                        {
                            List<IxtadorShape> allShapes = new List<IxtadorShape>();
                            // Fills allShapes with the selected cell's shapes and returns that
                            // cell's document, which is rewritten below.
                            ShapeDocument shapeDoc = TilingUtil.GetSelectedCellShapes(this._layer, allShapes);
                            // One shape has no order to optimise, so no token is issued and
                            // nothing changes.
                            if (allShapes.Count > 1)
                            {
                                // The token is issued before any edit so the whole rewrite becomes
                                // a single undo step, handed back to the stack once its command is
                                // added.
                                ActionToken token = actReceiver.UndoRedoStack.IssueNewToken(actReceiver.CanvasId, A.MJJ.PathOptimizationAction_PathOptimization);

                                // The clone must be taken before the document is cleared, since it
                                // is the state the undo command restores.
                                ShapeDocument oldShapeDoc = TilingSupportiveFunctions.CloneShapeDocument(shapeDoc);

                                IList<IxtadorShape> explodedShapes = TilingUtil.SortShapesByClosestPath(allShapes, vm.ExplodeComplexShapes);

                                // The document is emptied and refilled in sorted order, so the new
                                // shape order is what it stores; every shape goes into the first
                                // layer.
                                TilingUtil.ClearShapeDocument(shapeDoc);

                                shapeDoc.LayerList[0].AddShapes(explodedShapes);
                                // Pairs the edited document with its earlier clone, bound to the
                                // cell editor canvas's undo target.
                                ScanMaster.Automation.Tiling.TilingCellShapeDocumentPropertyChangedCommand oCommand = new ScanMaster.Automation.Tiling.TilingCellShapeDocumentPropertyChangedCommand(this._layer.CellEditingVM.TilingCellEditorControl.Canvas.UndoRedoTargetDocumentId, shapeDoc, oldShapeDoc);
                                token.AddCommand(oCommand);
                                actReceiver.ClearSelectedShapes();
                                actReceiver.UndoRedoStack.ReturnToken(token);
                                actReceiver.InvalidateView(InvalidateViewLevels.All);
                            }
                        }
                        else if (this._layer.TilingViewMode == TilingEditMode.GeneralMode)
                        {
                            // No undo token is issued on this path. Cells with two or fewer shapes
                            // are left untouched, while cell mode rewrites any selection of more
                            // than one.
                            this._layer.ChangeScanOrder(() =>
                            {
                                foreach (var shapeDoc in TilingUtil.GetCellDocumentList(this._layer))
                                {
                                    var allShapes = TilingUtil.GetShapeList(shapeDoc);

                                    if (allShapes.Count > 2)
                                    {
                                        var explodedShapes = TilingUtil.SortShapesByClosestPath(allShapes, vm.ExplodeComplexShapes);

                                        TilingUtil.ClearShapeDocument(shapeDoc);

                                        shapeDoc.LayerList[0].AddShapes(explodedShapes);
                                    }
                                }
                            });
                            actReceiver.InvalidateView(InvalidateViewLevels.All);
                        }
                    }
                }
            }
            else
            {
                // Reached when synchronised and already applied: the applied flag is reset.
                if (this._layer.TilingAutomationObject.IsPathOptimizationApplied)
                    this._layer.TilingAutomationObject.IsPathOptimizationApplied = !this._layer.TilingAutomationObject.IsPathOptimizationApplied;
            }

            // Reached whether the dialog was accepted, rejected or skipped, so the action always
            // completes here.
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs());
            }
            this._layer.OnTilingActionEnded();
        }

        /// <summary>
        /// Escape ends the action the same way Initialize finishes, without touching any shapes;
        /// other keys are ignored.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_actionCompleted != null)
                {
                    _actionCompleted(this, new ActionResultEventArgs());
                }
                this._layer.OnTilingActionEnded();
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
        /// Ends the action exactly as Escape does.
        /// </summary>
        public void Terminate()
        {
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs());
            }
            this._layer.OnTilingActionEnded();
        }
        #endregion
    }
}
