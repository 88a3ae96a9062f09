/*
 * Lets the user scale the selected shapes on a canvas by dragging grips, entering a width or
 * height, picking a target rectangle, or typing factors into a dialog, with the mode chosen when
 * the object is built. Initialize filters the selection, records associative hatches, builds
 * preview clones and then starts the step for the chosen mode. The state field decides which
 * handler reacts to mouse moves and to sub-action completion. Mouse moves rescale only the preview
 * clones, using currentRatioX, currentRatioY and lastPivot to keep track of what the clones
 * already carry. A finished pick calls ApplyScaling or ApplyRectangleScaling on the real shapes,
 * which record undo commands in a token taken from the undo stack and returned once the shapes are
 * changed. Non-uniformly scaled path text is replaced by its exploded pieces, hatches bounded by
 * it are rebuilt and reassociated, and OnActionCompleted disposes the clones and raises
 * ActionCompleted.
 */
namespace Ixtador.Forms.Cad.Operation
{
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Barcode;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Associations;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using Ixtador.Framework.Factory;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Dialog;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The canvas host calls Initialize first and then routes key and mouse events and Draw calls
    /// here. Pushed point-getting and length-getting sub-actions do the actual point picking, and
    /// their ActionCompleted handlers commit the result.
    /// </summary>
    public class ScalingAction : IAction, IDisposable
    {
        /// <summary>
        /// Set in Initialize and dereferenced by almost every other member, so Initialize must run
        /// before any event or Draw call.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// The real document shapes that get scaled, after filtering out unscalable and locked
        /// shapes. ApplyScaling and ApplyRectangleScaling change these objects in place.
        /// </summary>
        private IList<IxtadorShape> targetShapes;
        /// <summary>
        /// Clones drawn while the user drags, with path text already exploded into pieces. They are
        /// rebuilt from targetShapes whenever a preview has to start again from the unscaled
        /// shapes.
        /// </summary>
        private List<IxtadorShape> previewShapes;
        /// <summary>
        /// Idle means grips are drawn and a left press may start a grip drag. Each Corner or Edge
        /// value means a grip was hit and cornerPointAction is running, and Terminate relies on
        /// this mapping to know which sub-action to stop.
        /// </summary>
        private ScalingState state = ScalingState.Idle;
        /// <summary>
        /// Point sub-action used while a corner or edge grip is being dragged; its completion is
        /// handled by OnCornerPointGot.
        /// </summary>
        private PointGettingAction cornerPointAction;
        /// <summary>
        /// Point sub-action for rectangle mode; it is replaced by a new instance after the first
        /// point is picked.
        /// </summary>
        private PointGettingAction rectanglePointAction;
        /// <summary>
        /// Length sub-action used by width and height scaling; MouseMove reads its Length on every
        /// move for the preview.
        /// </summary>
        private LengthGettingAction lengthAction;
        /// <summary>
        /// Bounds captured when a drag or length step starts, and all ratios are measured against
        /// it. OnCornerPointGot refreshes it from targetShapes before committing.
        /// </summary>
        private IxtadorRectangle boundingRect;
        /// <summary>
        /// Latest cursor position in grip mode, and the picked point at commit;
        /// TryGetProportionalRatios and the edge branches measure from it.
        /// </summary>
        private IxtadorPoint currentPoint;
        /// <summary>
        /// Scale factor the preview clones currently carry on X, reset to 1 when a drag starts. The
        /// next preview step divides it out, so a preview at 1.5 moving to 2 is scaled by 2 / 1.5 ≈
        /// 1.333 in length mode.
        /// </summary>
        private float currentRatioX;
        /// <summary>
        /// Same as currentRatioX, for the Y axis.
        /// </summary>
        private float currentRatioY;
        /// <summary>
        /// The fixed point opposite the dragged grip, or the first picked point in rectangle mode.
        /// It is the pivot unless Shift is held.
        /// </summary>
        private IxtadorPoint anchorPoint = new IxtadorPoint();
        /// <summary>
        /// Center of the bounds at press time; grip scaling pivots on it while Shift is held.
        /// </summary>
        private IxtadorPoint centerPoint = new IxtadorPoint();
        /// <summary>
        /// Created and shown only in Value mode; Terminate closes it when the state is
        /// ScalingByValue.
        /// </summary>
        private IScaleFactorDialog scaleFactorDialog;
        /// <summary>
        /// When true, edge grips are neither drawn nor hit-tested, so only the proportional corner
        /// grips remain. The flag is also passed to the dialog.
        /// </summary>
        private bool alwaysMaintainAspectRatio;
        /// <summary>
        /// Stored and returned by its property only; nothing else in this class reads it.
        /// </summary>
        private NotApplicableMenuShowingStateInScaling notApplicableMenuShowState;
        /// <summary>
        /// Pivot of the last preview scaling, kept so the next move can undo that scaling about the
        /// same point.
        /// </summary>
        private IxtadorPoint lastPivot = new IxtadorPoint();
        /// <summary>
        /// All means interactive grip scaling; the other modes start their own step from
        /// Initialize.
        /// </summary>
        private ScalingMode scalingMode = ScalingMode.All;
        /// <summary>
        /// Taken in Initialize before anything changes, so ApplyRectangleScaling can build hatch
        /// undo commands that hold the boundary list from before the operation.
        /// </summary>
        private List<HatchBoundarySnapshot> hatchSnapshots = new List<HatchBoundarySnapshot>();

        public ScalingAction()
        {
        }

        /// <summary>
        /// The chosen mode only takes effect when Initialize runs its switch.
        /// </summary>
        public ScalingAction(ScalingMode action) : this()
        {
            scalingMode = action;
        }

        /// <summary>
        /// Stored and returned as set; no member of this class reads it.
        /// </summary>
        public NotApplicableMenuShowingStateInScaling NotApplicableMenuShowState
        {
            get
            {
                return notApplicableMenuShowState;
            }

            set
            {
                notApplicableMenuShowState = value;
            }
        }

        /// <summary>
        /// Read by BeginGripDrag, DrawGrips and ScaleByValue. Value mode opens its dialog inside
        /// Initialize, so the flag has to be set before Initialize to reach the dialog.
        /// </summary>
        public bool AlwaysMaintainAspectRatio
        {
            get
            {
                return alwaysMaintainAspectRatio;
            }

            set
            {
                alwaysMaintainAspectRatio = value;
            }
        }

        /// <summary>
        /// Raised only through OnActionCompleted, after the preview clones have been disposed.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Adds no menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for a null receiver. Finishes at once when nothing scalable
        /// is selected; otherwise builds the preview and starts the step for scalingMode.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14074));
            }
            actionReceiver = actReceiver;
            // Created before either early return, so Draw, Dispose and DisposePreviewShapes always
            // find a list once Initialize has run.
            previewShapes = new List<IxtadorShape>();
            // An empty selection completes the action right away without touching the document.
            if (actionReceiver.SelectedShapes.Count == 0)
            {
                this.OnActionCompleted(new ActionResultEventArgs(true));
                return;
            }
            // Drops dimensions, leaders and MaxiCode barcodes first, then every shape that is
            // locked or lies on a locked layer.
            IList<IxtadorShape> list = FilterScalableShapes(actionReceiver.SelectedShapes).Where(shape => !CanvasUtil.IsShapeIsLockedOrInLockedLayer(shape, actionReceiver.Document)).ToList();
            // Only associative hatches among the targets are recorded; their boundary list is kept
            // as it was before any scaling.
            foreach (IxtadorShape shape in list)
            {
                IxtadorHatch val = shape as IxtadorHatch;
                if (val != null && val.Associativity)
                {
                    hatchSnapshots.Add(new HatchBoundarySnapshot(val));
                }
            }
            targetShapes = new List<IxtadorShape>(list);
            // Completes at once when filtering removed every selected shape.
            if (targetShapes.Count <= 0)
            {
                this.OnActionCompleted(new ActionResultEventArgs(true));
                return;
            }
            // Built before the switch because the Begin methods read their bounds from
            // previewShapes.
            this.RebuildPreviewShapes();
            switch (scalingMode)
            {
                case ScalingMode.Height:
                    BeginHeightScaling();
                    break;
                case ScalingMode.Width:
                    BeginWidthScaling();
                    break;
                case ScalingMode.Rectangle:
                    BeginRectangleScaling();
                    break;
                case ScalingMode.Value:
                    // Value mode shows a modal dialog, so Initialize does not return until the
                    // user closes it.
                    ScaleByValue();
                    break;
                case ScalingMode.All:
                    // Grip mode only changes the cursor here; the work starts when MouseDown hits
                    // a grip.
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    break;
            }
        }

        /// <summary>
        /// Draws nothing when ShapeUtil.Boundary fails to produce bounds for the preview clones.
        /// Both branches draw the clones and a dashed box around them; only the Idle branch adds
        /// the grips, since grips are only clickable before a drag starts.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            var rect = new IxtadorRectangle();
            if (state == ScalingState.Idle)
            {
                if (ShapeUtil.Boundary(previewShapes, rect))
                {
                    graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(previewShapes);
                    graphics.SetDrawingColor(actionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rect);
                    graphics.DisableDashMode();
                    DrawGrips(graphics, rect);
                }
            }
            else if (ShapeUtil.Boundary(previewShapes, rect))
            {
                graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(previewShapes);
                graphics.SetDrawingColor(actionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.EnableDashMode();
                graphics.DrawRectangle(rect);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null arguments.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(27359));
            }
            // Escape cancels through Terminate, which stops the running sub-action.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                keyEventArgs.Handled = true;
                this.Terminate();
            }
            else if (keyEventArgs.KeyCode == Keys.Delete)
            {
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for null arguments. Left presses are always marked handled,
        /// but only in Idle can a press start a grip drag.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (state == ScalingState.Idle)
                {
                    this.BeginGripDrag(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y));
                }
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null arguments. Width and height mode rescale the
        /// preview incrementally, rectangle mode rebuilds it from scratch, and any other non-Idle
        /// state runs the grip preview.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }
            if (state == ScalingState.ScalingHeight || state == ScalingState.ScalingWidth)
            {
                float ratioX = 1f;
                float ratioY = 1f;
                // Comes from GetLengthPivot, so holding Shift moves the pivot to the box center on
                // the fly.
                var pivot = GetLengthPivot();
                if (pivot != null)
                {
                    if (state == ScalingState.ScalingWidth)
                    {
                        // The sign of the length is dropped, so dragging the length either way
                        // never mirrors. A length of -1 keeps the original width, giving ratio 1.
                        // Example: bounding width 40 and length 60 give ratioX = 1.5.
                        var curWidth = Math.Abs(lengthAction.Length);
                        if (lengthAction.Length == -1f)
                        {
                            curWidth = boundingRect.Width;
                        }
                        // Zero length or zero width leaves both ratios at 1.
                        if (curWidth != 0f && boundingRect.Width != 0f)
                        {
                            ratioX = curWidth / boundingRect.Width;
                            ratioY = 1f;
                        }
                    }
                    else if (state == ScalingState.ScalingHeight)
                    {
                        // Same rule as for width: width 25 and length -30 give ratioY = 30 / 25 =
                        // 1.2.
                        var curHeight = Math.Abs(lengthAction.Length);
                        if (lengthAction.Length == -1f)
                        {
                            curHeight = boundingRect.Height;
                        }
                        if (curHeight != 0f && boundingRect.Height != 0f)
                        {
                            ratioX = 1f;
                            ratioY = curHeight / boundingRect.Height;
                        }
                    }
                    for (var i = 0; i < previewShapes.Count; i++)
                    {
                        // Applies only the change since the last move: with currentRatioX 1.5 and
                        // a new ratioX of 2, the clones are scaled by 2 / 1.5 ≈ 1.333.
                        previewShapes[i].Scale(ratioX / currentRatioX, ratioY / currentRatioY, boundingRect, pivot);
                    }
                    // Stored after the loop so the next move divides by the ratio the clones now
                    // carry.
                    currentRatioX = ratioX;
                    currentRatioY = ratioY;
                    lastPivot.CopyFrom(pivot);
                    actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                }
            }
            else if (state == ScalingState.RectangleSecondPoint)
            {
                // The preview is rebuilt from the unscaled shapes on every move, so errors cannot
                // build up between moves.
                PreviewRectangleScaling();
            }
            else if (state != ScalingState.Idle)
            {
                // The Corner and Edge states reach this branch; the position is stored for
                // TryGetProportionalRatios and the edge distance math.
                currentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                PreviewGripScaling();
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Throws ArgumentNullException for null arguments. Releasing the button commits nothing
        /// here; the commit comes from the point sub-action's completion.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Stops the sub-action or dialog that the current state shows as running, then finishes
        /// with a result built from (true, false) and restores the selection cursor.
        /// </summary>
        public void Terminate()
        {
            if (state == ScalingState.EdgeMinX || state == ScalingState.CornerMinMin || state == ScalingState.EdgeMinY || state == ScalingState.CornerMaxMin || state == ScalingState.EdgeMaxX || state == ScalingState.CornerMinMax || state == ScalingState.EdgeMaxY || state == ScalingState.CornerMaxMax)
            {
                cornerPointAction.Terminate();
            }
            if (state == ScalingState.ScalingWidth || state == ScalingState.ScalingHeight)
            {
                lengthAction.Terminate();
            }
            if (state == ScalingState.RectangleFirstPoint || state == ScalingState.RectangleSecondPoint)
            {
                rectanglePointAction.Terminate();
            }
            if (state == ScalingState.ScalingByValue)
            {
                scaleFactorDialog.CloseForm();
            }
            this.OnActionCompleted(new ActionResultEventArgs(true, false));
            actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Standard dispose pattern; the class has no finalizer of its own to suppress.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes any preview clone that implements IDisposable and drops the list, so later
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && previewShapes != null)
            {
                foreach (IxtadorShape previewShape in previewShapes)
                {
                    if (previewShape as IDisposable is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
                previewShapes = null;
            }
        }

        /// <summary>
        /// Corner and Edge names give the grip's position as Min or Max of X, then of Y. For
        /// example, CornerMaxMin is the grip at (max X, min Y), and EdgeMinY is the midpoint of the
        /// min-Y edge.
        /// </summary>
        private enum ScalingState
        {
            Idle,
            CornerMinMin,
            CornerMaxMin,
            CornerMaxMax,
            CornerMinMax,
            EdgeMinY,
            EdgeMaxX,
            EdgeMaxY,
            EdgeMinX,
            ScalingWidth,
            ScalingHeight,
            ScalingByValue,
            RectangleFirstPoint,
            RectangleSecondPoint,
            Completed
        }

        #region Private Methods

        /// <summary>
        /// Keeps every shape except dimensions, leaders and fixed-size barcodes, in their original
        /// order.
        /// </summary>
        private static IList<IxtadorShape> FilterScalableShapes(ReadOnlyCollection<IxtadorShape> shapes)
        {
            var result = new PagedList<IxtadorShape>();
            foreach (IxtadorShape shape in shapes)
            {
                if (shape.ShapeType != IxtadorShapeType.Dimension && shape.ShapeType != IxtadorShapeType.Leader)
                {
                    if (!IsFixedSizeBarcode(shape))
                    {
                        result.Add(shape);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the MaxiCode barcode type counts as fixed-size here; every other barcode can be
        /// scaled.
        /// </summary>
        private static bool IsFixedSizeBarcode(IxtadorShape shape)
        {
            var result = false;
            if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                if (((IxtadorBarcode)shape).BarcodeSettings.BarcodeType == BarcodeType.MaxiCode)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Drops the old clones and clones targetShapes again, so the preview returns to scale 1.
        /// Handlers that compute an absolute scale rather than a change call this first.
        /// </summary>
        private void RebuildPreviewShapes()
        {
            DisposePreviewShapes();
            previewShapes.Clear();
            for (var i = 0; i < targetShapes.Count; i++)
            {
                this.CollectPreviewShapes(targetShapes[i], previewShapes);
            }
        }

        /// <summary>
        /// Scales each target about pivot, handling three cases: path text, images and everything
        /// else. Each change adds an undo command to token, then the receiver is told about
        /// changed, deleted and new shapes, and the selection is reset to the scaled and new
        /// shapes.
        /// </summary>
        private void ApplyScaling(float ratioX, float ratioY, IxtadorRectangle rect, IxtadorPoint pivot, ActionToken token)
        {
            var list = new List<IxtadorShape>();
            var list2 = new List<IxtadorShape>();
            var list3 = new List<IxtadorShape>();
            var searcher = new ShapeCompositeIndexSearcher(actionReceiver.Document);
            for (var i = 0; i < targetShapes.Count; i++)
            {
                if (targetShapes[i].ShapeType == IxtadorShapeType.PathText)
                {
                    var ixtadorPathText = (IxtadorPathText)targetShapes[i];
                    // Any associative path text is cut loose from its path before scaling,
                    // whichever branch follows.
                    this.DetachPathTextPath(ixtadorPathText, token);
                    // Only a uniform, positive scale keeps the shape as path text. Example: (2, 2)
                    // keeps it, while (2, 1) or (-1, -1) replaces it with exploded pieces.
                    if (ratioX == ratioY && ratioX > 0f)
                    {
                        // The clone holds the state before scaling and becomes the old side of the
                        // undo command.
                        var ixtadorShape = targetShapes[i].Clone();
                        targetShapes[i].Scale(ratioX, ratioY, pivot);
                        var compositeIndex = searcher.FindShapeIndex(targetShapes[i]);
                        var command = new PathTextPropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, (IxtadorPathText)targetShapes[i], (IxtadorPathText)ixtadorShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
                        token.AddCommand(command);
                        list.Add(targetShapes[i]);
                    }
                    else
                    {
                        // The original path text is deleted below, and its exploded pieces, scaled
                        // the same way, are added as new shapes.
                        list2.Add(targetShapes[i]);
                        var list4 = new List<IxtadorShape>();
                        this.CollectPreviewShapes(targetShapes[i], list4);
                        for (var j = 0; j < list4.Count; j++)
                        {
                            list4[j].Scale(ratioX, ratioY, pivot);
                        }
                        list3.AddRange(list4);
                    }
                }
                else if (targetShapes[i].ShapeType == IxtadorShapeType.Image)
                {
                    var ixtadorImage = (IxtadorImage)targetShapes[i];
                    // The image command must be created before the image changes and be updated
                    // after, as UpdateImageCommand requires.
                    var command2 = this.CreateImageChangeCommand(ixtadorImage, searcher);
                    ixtadorImage.Scale(ratioX, ratioY, pivot);
                    UpdateImageCommand(ixtadorImage, command2);
                    token.AddCommand(command2);
                    list.Add(targetShapes[i]);
                }
                else
                {
                    // Generic shapes are also given the rect, which the overload without rect used
                    // for path text and images does not take.
                    var ixtadorShape = targetShapes[i].Clone();
                    targetShapes[i].Scale(ratioX, ratioY, rect, pivot);
                    var command3 = this.CreateShapeChangeCommand(ixtadorShape, targetShapes[i], searcher);
                    token.AddCommand(command3);
                    list.Add(targetShapes[i]);
                }
            }
            // Notifications run in this order: changed properties, deletions, additions, then the
            // new selection.
            actionReceiver.ShapePropertyChanged(list);
            actionReceiver.DeleteShapes(list2);
            actionReceiver.AddNewShapes(list3);
            actionReceiver.ClearSelectedShapes();
            actionReceiver.AddToSelectedShapes(list);
            actionReceiver.AddToSelectedShapes(list3);
        }

        /// <summary>
        /// Only acts when the path text is associative. It clears the flag, gives the path text its
        /// own clone of the path, unregisters its associations, and records both the removal and
        /// the unregistration in token.
        /// </summary>
        private void DetachPathTextPath(IxtadorPathText pathText, ActionToken token)
        {
            if (pathText.Associativity)
            {
                pathText.Associativity = false;
                var shape = pathText.Path;
                pathText.Path = shape.Clone();
                var collection = actionReceiver.Document.ShapeAssociations.UnregisterAssociatedShape(pathText, actionReceiver.UndoRedoTargetDocumentId);
                var command = new PathTextAssociationRemoveCmd(actionReceiver.UndoRedoTargetDocumentId, actionReceiver.Document, pathText, shape, pathText.Path);
                token.AddCommand(command);
                token.AddCommand(collection);
            }
        }

        /// <summary>
        /// Moves the shapes so the min corner of rect lands on pivot, then scales about pivot so
        /// the box spans from the first picked point to the second. A uniform ratio takes a short
        /// path; otherwise path text is exploded and any hatches bounded by it are rebuilt.
        /// </summary>
        private void ApplyRectangleScaling(float offsetX, float offsetY, float ratioX, float ratioY, IxtadorPoint pivot, IxtadorRectangle scaleBoundingRect, ActionToken token, IxtadorRectangle rect)
        {
            // In the uniform branch path text is never exploded, and every non-image shape uses
            // the Scale overload without rect.
            if (ratioX == ratioY)
            {
                var list = new List<IxtadorShape>();
                var searcher = new ShapeCompositeIndexSearcher(actionReceiver.Document);
                for (var i = 0; i < targetShapes.Count; i++)
                {
                    if (targetShapes[i].ShapeType == IxtadorShapeType.Image)
                    {
                        var ixtadorImage = (IxtadorImage)targetShapes[i];
                        var command = this.CreateImageChangeCommand(ixtadorImage, searcher);
                        ixtadorImage.Move(offsetX, offsetY);
                        ixtadorImage.Scale(ratioX, ratioY, pivot);
                        UpdateImageCommand(ixtadorImage, command);
                        token.AddCommand(command);
                    }
                    else
                    {
                        var ixtadorShape = targetShapes[i].Clone();
                        targetShapes[i].Move(offsetX, offsetY);
                        targetShapes[i].Scale(ratioX, ratioY, pivot);
                        var command2 = this.CreateShapeChangeCommand(ixtadorShape, targetShapes[i], searcher);
                        token.AddCommand(command2);
                    }
                    list.Add(targetShapes[i]);
                }
                actionReceiver.ShapePropertyChanged(list);
                actionReceiver.ClearSelectedShapes();
                actionReceiver.AddToSelectedShapes(list);
                return;
            }
            var list4 = new List<IxtadorShape>();
            var list5 = new List<IxtadorShape>();
            var list6 = new List<IxtadorShape>();
            var searcher2 = new ShapeCompositeIndexSearcher(actionReceiver.Document);
            // Hatches whose boundary list ReplaceHatchBoundary rebuilt.
            var list7 = new List<IxtadorHatch>();
            // Commands from the hatch rebuilding are collected here and added to token after the
            // per-shape commands.
            var list8 = new List<ICommand>();
            for (var j = 0; j < targetShapes.Count; j++)
            {
                switch (targetShapes[j].ShapeType)
                {
                    case IxtadorShapeType.PathText:
                        {
                            var ixtadorPathText = (IxtadorPathText)targetShapes[j];
                            list5.Add(ixtadorPathText);
                            var list9 = new List<IxtadorShape>();
                            this.CollectPreviewShapes(targetShapes[j], list9);
                            for (var k = 0; k < list9.Count; k++)
                            {
                                list9[k].Move(offsetX, offsetY);
                                list9[k].Scale(ratioX, ratioY, pivot);
                            }
                            list6.AddRange(list9);
                            // Any associative hatch that used this path text as a boundary is
                            // switched to the exploded pieces.
                            this.ReplaceHatchBoundary(ixtadorPathText, list9, list7, list8);
                            break;
                        }
                    case IxtadorShapeType.Image:
                        {
                            var ixtadorImage2 = (IxtadorImage)targetShapes[j];
                            var command3 = this.CreateImageChangeCommand(ixtadorImage2, searcher2);
                            ixtadorImage2.Move(offsetX, offsetY);
                            ixtadorImage2.Scale(ratioX, ratioY, pivot);
                            UpdateImageCommand(ixtadorImage2, command3);
                            token.AddCommand(command3);
                            list4.Add(targetShapes[j]);
                            break;
                        }
                    default:
                        {
                            var ixtadorShape2 = targetShapes[j].Clone();
                            targetShapes[j].Move(offsetX, offsetY);
                            targetShapes[j].Scale(ratioX, ratioY, rect, pivot);
                            var command4 = this.CreateShapeChangeCommand(ixtadorShape2, targetShapes[j], searcher2);
                            token.AddCommand(command4);
                            list4.Add(targetShapes[j]);
                            break;
                        }
                }
            }
            // Only hatches that were both in the original targets and rebuilt here get a removal
            // command holding the boundary list from before and from after the change.
            for (var l = 0; l < hatchSnapshots.Count; l++)
            {
                var hatch = hatchSnapshots[l].Hatch;
                if (list7.Contains(hatch))
                {
                    var shapes = hatchSnapshots[l].BeforeBoundaryList;
                    var command5 = new HatchAssociationRemoveCmd(actionReceiver.UndoRedoTargetDocumentId, actionReceiver.Document, hatch, shapes, hatch.BoundaryShapeList);
                    list8.Add(command5);
                }
            }
            token.AddCommand(list8);
            actionReceiver.ShapePropertyChanged(list4);
            actionReceiver.DeleteShapes(list5);
            actionReceiver.AddNewShapes(list6);
            // Runs after AddNewShapes, so the exploded pieces it associates are already in the
            // document.
            ReassociateHatches(list7, token);
            actionReceiver.ClearSelectedShapes();
            actionReceiver.AddToSelectedShapes(list4);
            actionReceiver.AddToSelectedShapes(list6);
        }

        /// <summary>
        /// Skips null entries. For each boundary shape of each hatch, removes the first existing
        /// handler tying that shape to the hatch and records its deletion, then registers a new
        /// HatchAndShape handler for the pair.
        /// </summary>
        private void ReassociateHatches(IList<IxtadorHatch> hatches, ActionToken token)
        {
            var mediator = actionReceiver.Document.ShapeAssociations;
            foreach (var ixtadorHatch in hatches)
            {
                if (ixtadorHatch != null)
                {
                    // Clears the hatch's loaded data before its associations are rebuilt.
                    ixtadorHatch.InvalidateLoadedData();
                    foreach (var ixtadorShape in ixtadorHatch.BoundaryShapeList)
                    {
                        // ToList takes a copy first, because Unregister changes the handlers that
                        // GetHandlers returns.
                        foreach (var handler in mediator.GetHandlers(ixtadorShape).ToList())
                        {
                            if ((object)handler.AssociatedShape == ixtadorHatch)
                            {
                                mediator.Unregister(handler);
                                token.AddCommand(new ShapeAssociationDeletionCmd(actionReceiver.UndoRedoTargetDocumentId, handler));
                                break;
                            }
                        }
                        var shapeAssociationHandler = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.HatchAndShape, actionReceiver.Document);
                        shapeAssociationHandler.Initialize(ixtadorHatch, ixtadorShape);
                        actionReceiver.AddShapeAssociation(ixtadorShape, shapeAssociationHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Checks every association handler on the path text and only touches associative hatches.
        /// Each such hatch has the path text removed from its boundary list and the exploded pieces
        /// appended. Commands go into the supplied list rather than a token.
        /// </summary>
        private void ReplaceHatchBoundary(IxtadorShape pathText, IList<IxtadorShape> explodedShapes, IList<IxtadorHatch> changedHatches, List<ICommand> commands)
        {
            var mediator = actionReceiver.Document.ShapeAssociations;
            foreach (var shapeAssociationHandler in mediator.GetHandlers(pathText).ToList())
            {
                if (shapeAssociationHandler.AssociatedShape.ShapeType == IxtadorShapeType.Hatch)
                {
                    var ixtadorHatch = (IxtadorHatch)shapeAssociationHandler.AssociatedShape;
                    if (ixtadorHatch.Associativity)
                    {
                        // The boundaries are copied before ClearBoundaryShapes so the list can be
                        // edited and set back.
                        var list2 = new List<IxtadorShape>(ixtadorHatch.BoundaryShapeList);
                        ixtadorHatch.ClearBoundaryShapes();
                        list2.Remove(pathText);
                        list2.AddRange(explodedShapes);
                        ixtadorHatch.AddBoundaryShapes(list2);
                        // The old handler tied the hatch to the deleted path text, so it is
                        // unregistered and its deletion recorded.
                        mediator.Unregister(shapeAssociationHandler);
                        commands.Add(new ShapeAssociationDeletionCmd(actionReceiver.UndoRedoTargetDocumentId, shapeAssociationHandler));
                        changedHatches.Add(ixtadorHatch);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same offset and ratio formula as the rectangle commit, applied to freshly
        /// rebuilt clones. When either offset or either box side is zero, the clones are drawn
        /// unscaled.
        /// </summary>
        private void PreviewRectangleScaling()
        {
            RebuildPreviewShapes();
            var rect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(previewShapes, rect);
            var offsetX = rectanglePointAction.Point.X - anchorPoint.X;
            var offsetY = rectanglePointAction.Point.Y - anchorPoint.Y;
            if (offsetY != 0f && offsetX != 0f && rect.Width != 0f && rect.Height != 0f)
            {
                // Example: box min (10,10), size 20x10, first point (50,50), cursor (90,70). The
                // offsets are 40 and 40, the ratios 2 and 2, and the clones span 50..90 by 50..70.
                // A cursor at (10,30) gives ratios -2 and -2, so the clones mirror across the
                // first point.
                var yv3 = anchorPoint.X - rect.MinPoint.X;
                var yv4 = anchorPoint.Y - rect.MinPoint.Y;
                var ratioX = offsetX / rect.Width;
                var ratioY = offsetY / rect.Height;
                if (flag)
                {
                    for (var i = 0; i < previewShapes.Count; i++)
                    {
                        var shape = previewShapes[i];
                        shape.Move(yv3, yv4);
                        shape.Scale(ratioX, ratioY, rect, anchorPoint);
                    }
                }
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// Ignores null. Path text is exploded one level and each piece is passed back through this
        /// method, so nested path text is exploded too; every other shape is added as a clone.
        /// </summary>
        private void CollectPreviewShapes(IxtadorShape shape, List<IxtadorShape> shapes)
        {
            if (shape != null)
            {
                if (shape.ShapeType == IxtadorShapeType.PathText)
                {
                    foreach (var ixtadorShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.OneLevel, true, 1f).ResultShapes)
                    {
                        this.CollectPreviewShapes(ixtadorShape, shapes);
                    }
                    return;
                }
                shapes.Add(shape.Clone());
            }
        }

        /// <summary>
        /// Hit tolerance is half the hotspot size converted to world units; for example, 4 units
        /// gives ±2 on each axis. The bounds here are inclusive.
        /// </summary>
        private bool IsNearPoint(float x, float y, IxtadorPoint point)
        {
            var num = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize) / 2f;
            return Math.Abs(x - point.X) <= num && Math.Abs(y - point.Y) <= num;
        }

        /// <summary>
        /// Same tolerance as IsNearPoint, but with strict comparisons, so a point exactly on the
        /// tolerance edge does not count.
        /// </summary>
        private bool IsNearPosition(float x, float y, float targetX, float targetY)
        {
            var num = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize) / 2f;
            return Math.Abs(x - targetX) < num && Math.Abs(y - targetY) < num;
        }

        /// <summary>
        /// When the aspect ratio is not locked, the four edge midpoints are tested before the
        /// corners, and the first grip hit wins. Each hit sets the state, anchors the opposite edge
        /// or corner, and starts the point sub-action. A press that hits no grip leaves the state
        /// at Idle.
        /// </summary>
        private void BeginGripDrag(IxtadorPoint point)
        {
            var rect = new IxtadorRectangle();
            if (ShapeUtil.Boundary(previewShapes, rect))
            {
                if (state == ScalingState.Idle)
                {
                    var flag = false;
                    // Captured at press time, so the center used as a Shift pivot does not follow
                    // later preview changes.
                    centerPoint = rect.CenterPoint.Clone();
                    if (!alwaysMaintainAspectRatio)
                    {
                        if (IsNearPosition(point.X, point.Y, (rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MinPoint.Y))
                        {
                            flag = true;
                            state = ScalingState.EdgeMinY;
                            // StartCornerPointGetting does not read anchorPoint, so setting
                            // anchorPoint before or after it gives the same result.
                            StartCornerPointGetting();
                            anchorPoint = new IxtadorPoint((rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MaxPoint.Y);
                        }
                        else if (IsNearPosition(point.X, point.Y, rect.MaxPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f))
                        {
                            flag = true;
                            state = ScalingState.EdgeMaxX;
                            anchorPoint = new IxtadorPoint(rect.MinPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f);
                            StartCornerPointGetting();
                        }
                        else if (IsNearPosition(point.X, point.Y, (rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MaxPoint.Y))
                        {
                            flag = true;
                            state = ScalingState.EdgeMaxY;
                            anchorPoint = new IxtadorPoint((rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MinPoint.Y);
                            StartCornerPointGetting();
                        }
                        else if (IsNearPosition(point.X, point.Y, rect.MinPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f))
                        {
                            flag = true;
                            state = ScalingState.EdgeMinX;
                            anchorPoint = new IxtadorPoint(rect.MaxPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f);
                            StartCornerPointGetting();
                        }
                    }
                    if (!flag)
                    {
                        if (IsNearPoint(point.X, point.Y, rect.MinPoint))
                        {
                            state = ScalingState.CornerMinMin;
                            anchorPoint = new IxtadorPoint(rect.MaxPoint);
                            StartCornerPointGetting();
                        }
                        else if (IsNearPosition(point.X, point.Y, rect.MaxPoint.X, rect.MinPoint.Y))
                        {
                            state = ScalingState.CornerMaxMin;
                            StartCornerPointGetting();
                            anchorPoint = new IxtadorPoint(rect.MinPoint.X, rect.MaxPoint.Y);
                        }
                        else if (IsNearPoint(point.X, point.Y, rect.MaxPoint))
                        {
                            state = ScalingState.CornerMaxMax;
                            anchorPoint = new IxtadorPoint(rect.MinPoint);
                            StartCornerPointGetting();
                        }
                        else if (IsNearPosition(point.X, point.Y, rect.MinPoint.X, rect.MaxPoint.Y))
                        {
                            state = ScalingState.CornerMinMax;
                            anchorPoint = new IxtadorPoint(rect.MaxPoint.X, rect.MinPoint.Y);
                            StartCornerPointGetting();
                        }
                    }
                    return;
                }
                if (state == ScalingState.Completed)
                {
                    state = ScalingState.Idle;
                }
            }
        }

        /// <summary>
        /// Bounds come from the real targets. Pressing OK applies the dialog's factors about the
        /// dialog's location inside a single undo token, while Cancel, or targets with no bounds,
        /// finish without changes.
        /// </summary>
        private void ScaleByValue()
        {
            var rect = new IxtadorRectangle();
            if (ShapeUtil.Boundary(targetShapes, rect))
            {
                state = ScalingState.ScalingByValue;
                scaleFactorDialog = (IScaleFactorDialog)actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.ScaleFactor);
                scaleFactorDialog.ReferencePositionPositionType = ReferencePositionStyle.CenterMiddle;
                scaleFactorDialog.Initialize(actionReceiver, rect.Width, rect.Height, alwaysMaintainAspectRatio);
                scaleFactorDialog.ScaleFactorChanged += OnScaleFactorChanged;
                scaleFactorDialog.ReferanceLocationChanged += OnReferencePositionChanged;
                // The dialog opens centered on the box, which matches CenterMiddle.
                scaleFactorDialog.BoundingBoxStartLocationX = (rect.MinPoint.X + rect.MaxPoint.X) / 2f;
                scaleFactorDialog.BoundingBoxStartLocationY = (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f;
                var dialogResult = scaleFactorDialog.ShowFormModal();
                if (dialogResult == DialogResult.OK)
                {
                    // The dialog's location starts at the box center and is moved by
                    // OnReferencePositionChanged when the user picks another reference position.
                    var center = new IxtadorPoint(scaleFactorDialog.BoundingBoxStartLocationX, scaleFactorDialog.BoundingBoxStartLocationY);
                    if (center != null)
                    {
                        var factorX = scaleFactorDialog.ScaleX;
                        var factorY = scaleFactorDialog.ScaleY;
                        var token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                        // Uses the overall bounds as rect, so shapes that take the rect overload
                        // are scaled against the whole selection's box.
                        ApplyScaling(factorX, factorY, rect, center, token);
                        OnActionCompleted(new ActionResultEventArgs());
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                        actionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                    state = ScalingState.Completed;
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    OnActionCompleted(new ActionResultEventArgs());
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    state = ScalingState.Idle;
                }
            }
            else
            {
                OnActionCompleted(new ActionResultEventArgs());
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                state = ScalingState.Idle;
            }
        }

        /// <summary>
        /// Starts from fresh clones, then scales them by the dialog's current factors about the new
        /// reference point. It also writes that point back to the dialog so the OK branch in
        /// ScaleByValue uses it. Text clones get the rect overload with the targets' bounds.
        /// </summary>
        private void OnReferencePositionChanged(object sender, EventArgs e)
        {
            this.RebuildPreviewShapes();
            var factorX = scaleFactorDialog.ScaleX;
            var factorY = scaleFactorDialog.ScaleY;
            var ixtadorPoint = GetReferencePoint(targetShapes, scaleFactorDialog.ReferencePositionPositionType);
            scaleFactorDialog.BoundingBoxStartLocationX = ixtadorPoint.X;
            scaleFactorDialog.BoundingBoxStartLocationY = ixtadorPoint.Y;
            var rect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(targetShapes, rect);
            if (ixtadorPoint != null)
            {
                for (var i = 0; i < previewShapes.Count; i++)
                {
                    if (previewShapes[i].ShapeType == IxtadorShapeType.Text)
                    {
                        previewShapes[i].Scale(factorX, factorY, rect, ixtadorPoint);
                    }
                    else
                    {
                        previewShapes[i].Scale(factorX, factorY, ixtadorPoint);
                    }
                }
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// Same preview as OnReferencePositionChanged, but leaves the dialog's stored location
        /// unchanged.
        /// </summary>
        private void OnScaleFactorChanged(object sender, EventArgs e)
        {
            this.RebuildPreviewShapes();
            var factorX = scaleFactorDialog.ScaleX;
            var factorY = scaleFactorDialog.ScaleY;
            var ixtadorPoint = GetReferencePoint(targetShapes, scaleFactorDialog.ReferencePositionPositionType);
            var rect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(targetShapes, rect);
            if (ixtadorPoint != null)
            {
                for (var i = 0; i < previewShapes.Count; i++)
                {
                    if (previewShapes[i].ShapeType == IxtadorShapeType.Text)
                    {
                        previewShapes[i].Scale(factorX, factorY, rect, ixtadorPoint);
                    }
                    else
                    {
                        previewShapes[i].Scale(factorX, factorY, ixtadorPoint);
                    }
                }
            }
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// Starts the length sub-action, then takes the bounds from the preview clones, which are
        /// still unscaled at this point. The pivot for this mode comes from GetLengthPivot, not
        /// from anchorPoint.
        /// </summary>
        private void BeginWidthScaling()
        {
            StartLengthGetting();
            boundingRect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(previewShapes, boundingRect);
            anchorPoint = new IxtadorPoint(boundingRect.MinPoint.X, boundingRect.CenterPoint.Y);
            centerPoint = new IxtadorPoint(boundingRect.CenterPoint.X, boundingRect.CenterPoint.Y);
            currentRatioX = 1f;
            currentRatioY = 1f;
            state = ScalingState.ScalingWidth;
        }

        /// <summary>
        /// Height counterpart of BeginWidthScaling.
        /// </summary>
        private void BeginHeightScaling()
        {
            StartLengthGetting();
            boundingRect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(previewShapes, boundingRect);
            anchorPoint = new IxtadorPoint(boundingRect.CenterPoint.X, boundingRect.MinPoint.Y);
            centerPoint = new IxtadorPoint(boundingRect.CenterPoint.X, boundingRect.CenterPoint.Y);
            currentRatioX = 1f;
            currentRatioY = 1f;
            state = ScalingState.ScalingHeight;
        }

        /// <summary>
        /// Starts picking the first rectangle point; OnRectanglePointGot chains the second pick.
        /// </summary>
        private void BeginRectangleScaling()
        {
            RebuildPreviewShapes();
            rectanglePointAction = actionReceiver.CreatePointGettingAction();
            rectanglePointAction.Tooltip = actionReceiver.GetLocalizeString(global::A.VH.A(5275));
            actionReceiver.PushAction(rectanglePointAction);
            rectanglePointAction.Initialize(actionReceiver);
            rectanglePointAction.ActionCompleted += OnRectanglePointGot;
            state = ScalingState.RectangleFirstPoint;
        }

        /// <summary>
        /// AcquiredLength is set before Initialize, and the completion handler is attached after
        /// the action has been pushed and initialized.
        /// </summary>
        private void StartLengthGetting()
        {
            lengthAction = actionReceiver.CreateLengthGettingAction();
            lengthAction.StartPointTooltip = actionReceiver.GetLocalizeString(global::A.VH.A(5214));
            lengthAction.EndPointTooltip = actionReceiver.GetLocalizeString(global::A.VH.A(5157));
            actionReceiver.PushAction(lengthAction);
            lengthAction.AcquiredLength = 0f;
            lengthAction.Initialize(actionReceiver);
            lengthAction.ActionCompleted += OnLengthGot;
        }

        /// <summary>
        /// The finished sub-action is removed in every case. A cancelled pick returns without
        /// changing state or raising ActionCompleted.
        /// </summary>
        private void OnRectanglePointGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(rectanglePointAction);
            if (!e.Canceled)
            {
                if (state == ScalingState.RectangleFirstPoint)
                {
                    // The first point becomes the anchor and the fixed corner of the target
                    // rectangle, and a fresh point action is pushed for the second corner.
                    anchorPoint = new IxtadorPoint(rectanglePointAction.Point);
                    rectanglePointAction = actionReceiver.CreatePointGettingAction();
                    rectanglePointAction.Tooltip = actionReceiver.GetLocalizeString(global::A.VH.A(5342));
                    actionReceiver.PushAction(rectanglePointAction);
                    rectanglePointAction.Initialize(actionReceiver);
                    rectanglePointAction.ActionCompleted += OnRectanglePointGot;
                    state = ScalingState.RectangleSecondPoint;
                    return;
                }
                if (state == ScalingState.RectangleSecondPoint)
                {
                    var rect = new IxtadorRectangle();
                    // The commit uses the real targets' bounds, while the preview used the bounds
                    // of the clones.
                    if (ShapeUtil.Boundary(targetShapes, rect))
                    {
                        var offsetX = rectanglePointAction.Point.X - anchorPoint.X;
                        var offsetY = rectanglePointAction.Point.Y - anchorPoint.Y;
                        if (offsetY != 0f && offsetX != 0f && rect.Width != 0f && rect.Height != 0f)
                        {
                            var yv3 = anchorPoint.X - rect.MinPoint.X;
                            var yv4 = anchorPoint.Y - rect.MinPoint.Y;
                            var ratioX = offsetX / rect.Width;
                            var ratioY = offsetY / rect.Height;
                            var token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                            var scaleBoundingRect = new IxtadorRectangle(anchorPoint, rectanglePointAction.Point);
                            ApplyRectangleScaling(yv3, yv4, ratioX, ratioY, anchorPoint, scaleBoundingRect, token, rect);
                            actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                            actionReceiver.UndoRedoStack.ReturnToken(token);
                        }
                    }
                    // The action completes even when a zero offset or zero size meant nothing was
                    // scaled.
                    state = ScalingState.Completed;
                    OnActionCompleted(new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// Repeats MouseMove's ratio rule on the real shapes inside a single undo token. A null
        /// pivot skips the change, but a non-cancelled result still completes the action.
        /// </summary>
        private void OnLengthGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(lengthAction);
            if (!e.Canceled)
            {
                if (state == ScalingState.ScalingWidth || state == ScalingState.ScalingHeight)
                {
                    var factorX = 1f;
                    var factorY = 1f;
                    var num = lengthAction.Length;
                    var pivot = GetLengthPivot();
                    if (pivot != null)
                    {
                        var command = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                        if (state == ScalingState.ScalingWidth)
                        {
                            // The sign is dropped, and -1 keeps the original size, giving ratio 1.
                            var val = Math.Abs(num);
                            if (num == -1f)
                            {
                                val = boundingRect.Width;
                            }
                            if (val != 0f && boundingRect.Width != 0f)
                            {
                                factorX = val / boundingRect.Width;
                                factorY = 1f;
                            }
                        }
                        else if (state == ScalingState.ScalingHeight)
                        {
                            var val2 = Math.Abs(num);
                            if (num == -1f)
                            {
                                val2 = boundingRect.Height;
                            }
                            if (val2 != 0f && boundingRect.Height != 0f)
                            {
                                factorX = 1f;
                                factorY = val2 / boundingRect.Height;
                            }
                        }
                        ApplyScaling(factorX, factorY, boundingRect, pivot, command);
                        actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                        actionReceiver.UndoRedoStack.ReturnToken(command);
                    }
                }
                state = ScalingState.Completed;
                OnActionCompleted(new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Resets the preview ratios to 1 and captures the clones' bounds, before any preview
        /// scaling, as the reference box for the drag.
        /// </summary>
        private void StartCornerPointGetting()
        {
            currentRatioX = 1f;
            currentRatioY = 1f;
            boundingRect = new IxtadorRectangle();
            var flag = ShapeUtil.Boundary(previewShapes, boundingRect);
            cornerPointAction = actionReceiver.CreatePointGettingAction();
            cornerPointAction.Tooltip = actionReceiver.GetLocalizeString(global::A.VH.A(5098));
            actionReceiver.PushAction(cornerPointAction);
            cornerPointAction.Initialize(actionReceiver);
            cornerPointAction.ActionCompleted += OnCornerPointGot;
        }

        /// <summary>
        /// Measures from the cursor to the opposite corner, then uses whichever axis goes further
        /// relative to the box's aspect ratio, so both ratios get the same size. Each ratio keeps
        /// its own sign, so dragging past the opposite corner mirrors. With Shift held, the
        /// distances are converted for scaling about the center.
        /// </summary>
        private bool TryGetProportionalRatios(IxtadorPoint oppositePoint, IxtadorRectangle rect, out float ratioX, out float ratioY)
        {
            var result = false;
            var num = (Control.ModifierKeys & Keys.Shift) != Keys.None;
            var num2 = oppositePoint.X - currentPoint.X;
            var num3 = oppositePoint.Y - currentPoint.Y;
            ratioX = 1f;
            ratioY = 1f;
            // A box with no width and no height gives no ratios and returns false.
            if (rect.Width == 0f && rect.Height == 0f)
            {
                result = false;
            }
            else if (rect.Height == 0f)
            {
                if (num2 != 0f)
                {
                    num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                    ratioX = num2 / rect.Width;
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else if (rect.Width == 0f)
            {
                if (num3 != 0f)
                {
                    num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                    ratioY = num3 / rect.Height;
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                var flag = false;
                var flag2 = false;
                // The four sign cases pick the dominant axis by comparing |dx| / |dy| with width /
                // height, then derive the other axis from the dominant one so the shape keeps its
                // proportions.
                if (num2 > 0f && num3 > 0f)
                {
                    // Example: box 20x10, opposite corner at (30,20), cursor at (0,14). Then dx =
                    // 30 and dy = 6, and 30 / 6 = 5 > 2, so X dominates with ratioX = 30 / 20 =
                    // 1.5. The block below then gives both ratios a size of 1.5.
                    if (num2 / num3 > rect.Width / rect.Height)
                    {
                        num3 = rect.Height * num2 / rect.Width;
                        num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                        ratioX = num2 / rect.Width;
                        flag = true;
                    }
                    else
                    {
                        num2 = rect.Width * num3 / rect.Height;
                        num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                        ratioY = num3 / rect.Height;
                        flag2 = true;
                    }
                    result = true;
                }
                else if (num2 > 0f && num3 < 0f)
                {
                    if ((0f - num2) / num3 > rect.Width / rect.Height)
                    {
                        num3 = -1f * rect.Height * num2 / rect.Width;
                        num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                        ratioX = num2 / rect.Width;
                        flag = true;
                    }
                    else
                    {
                        num2 = -1f * rect.Width * num3 / rect.Height;
                        num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                        ratioY = num3 / rect.Height;
                        flag2 = true;
                    }
                    result = true;
                }
                else if (num2 < 0f && num3 > 0f)
                {
                    if ((0f - num2) / num3 > rect.Width / rect.Height)
                    {
                        num3 = -1f * rect.Height * num2 / rect.Width;
                        num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                        ratioX = num2 / rect.Width;
                        flag = true;
                    }
                    else
                    {
                        num2 = -1f * rect.Width * num3 / rect.Height;
                        num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                        ratioY = num3 / rect.Height;
                        flag2 = true;
                    }
                    result = true;
                }
                else if (num2 < 0f && num3 < 0f)
                {
                    if (num2 / num3 > rect.Width / rect.Height)
                    {
                        num3 = rect.Height * num2 / rect.Width;
                        num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                        ratioX = num2 / rect.Width;
                        flag = true;
                    }
                    else
                    {
                        num2 = rect.Width * num3 / rect.Height;
                        num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                        ratioY = num3 / rect.Height;
                        flag2 = true;
                    }
                    result = true;
                }
                else
                {
                    // One offset is zero, so it returns false and callers neither preview nor
                    // apply.
                    num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                    ratioX = num2 / rect.Width;
                    flag = true;
                    result = false;
                }
                // The dominant ratio's absolute value becomes the common size, and the other
                // axis's value only decides its sign.
                var num4 = 1f;
                if (flag)
                {
                    num4 = Math.Abs(ratioX);
                    num3 = (num ? ApplyCenterOffset(num3, rect.Height) : num3);
                    ratioY = num3 / rect.Height;
                }
                else if (flag2)
                {
                    num4 = Math.Abs(ratioY);
                    num2 = (num ? ApplyCenterOffset(num2, rect.Width) : num2);
                    ratioX = num2 / rect.Width;
                }
                // Both ratios get the same size, num4, and keep their own sign; a zero or negative
                // ratio is treated as negative.
                ratioX = ((!(ratioX > 0f)) ? (0f - num4) : num4);
                ratioY = ((!(ratioY > 0f)) ? (0f - num4) : num4);
            }
            return result;
        }

        /// <summary>
        /// Commits a grip drag. It refreshes the bounds from the real targets and picks the center
        /// as pivot if Shift is held, otherwise the anchor. Corner states negate the ratios as
        /// needed so that dragging outward gives positive factors. Edge states divide the distance
        /// from the opposite edge by the box size.
        /// </summary>
        private void OnCornerPointGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(cornerPointAction);
            // A cancelled pick returns without finishing, leaving the state unchanged.
            if (e.Canceled)
            {
                return;
            }
            currentPoint = new IxtadorPoint(cornerPointAction.Point);
            // When the targets have no bounds it returns without scaling or completing.
            if (!ShapeUtil.Boundary(targetShapes, boundingRect))
            {
                return;
            }
            var flag = (Control.ModifierKeys & Keys.Shift) != Keys.None;
            var pivot = flag ? centerPoint : anchorPoint;
            float ratioX;
            float ratioY;
            if (state == ScalingState.CornerMinMin)
            {
                if (this.TryGetProportionalRatios(boundingRect.MaxPoint, boundingRect, out ratioX, out ratioY))
                {
                    var token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    ApplyScaling(ratioX, ratioY, boundingRect, pivot, token);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
            else if (state == ScalingState.EdgeMinY)
            {
                // Example: box Y from 0 to 10, bottom grip dragged to y = -5, so distance = 15 and
                // ratioY = 1.5 about the top edge. With Shift held, ApplyCenterOffset turns 15
                // into 20, a ratio of 2 about the center y = 5, which puts the bottom at -5, under
                // the cursor.
                var distance = boundingRect.MaxPoint.Y - currentPoint.Y;
                if (distance != 0f && boundingRect.Height != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Height) : distance);
                    ratioY = distance / boundingRect.Height;
                    ratioX = 1f;
                    var token2 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    ApplyScaling(ratioX, ratioY, boundingRect, pivot, token2);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token2);
                }
            }
            else if (state == ScalingState.CornerMaxMin)
            {
                var ixtadorPoint = new IxtadorPoint(boundingRect.MinPoint.X, boundingRect.MaxPoint.Y);
                if (this.TryGetProportionalRatios(ixtadorPoint, boundingRect, out ratioX, out ratioY))
                {
                    var token3 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    // The opposite corner lies at min X, so an outward drag gives a negative X
                    // offset; negating it makes outward growth positive.
                    ApplyScaling(0f - ratioX, ratioY, boundingRect, pivot, token3);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token3);
                }
            }
            else if (state == ScalingState.EdgeMaxX)
            {
                // The drag is measured from the min-X edge, so a cursor to its right gives a
                // negative distance, and the sign is flipped below.
                var distance = boundingRect.MinPoint.X - currentPoint.X;
                if (distance != 0f && boundingRect.Width != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Width) : distance);
                    ratioX = (0f - distance) / boundingRect.Width;
                    ratioY = 1f;
                    var token4 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    ApplyScaling(ratioX, ratioY, boundingRect, pivot, token4);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token4);
                }
            }
            else if (state == ScalingState.CornerMaxMax)
            {
                if (this.TryGetProportionalRatios(boundingRect.MinPoint, boundingRect, out ratioX, out ratioY))
                {
                    var token5 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    // The opposite corner is MinPoint, so outward drags give negative values on
                    // both axes, and both are negated.
                    ApplyScaling(0f - ratioX, 0f - ratioY, boundingRect, pivot, token5);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token5);
                }
            }
            else if (state == ScalingState.EdgeMaxY)
            {
                var distance = boundingRect.MinPoint.Y - currentPoint.Y;
                if (distance != 0f && boundingRect.Height != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Height) : distance);
                    ratioY = (0f - distance) / boundingRect.Height;
                    ratioX = 1f;
                    var token6 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    ApplyScaling(ratioX, ratioY, boundingRect, pivot, token6);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token6);
                }
            }
            else if (state == ScalingState.CornerMinMax)
            {
                var ixtadorPoint = new IxtadorPoint(boundingRect.MaxPoint.X, boundingRect.MinPoint.Y);
                if (this.TryGetProportionalRatios(ixtadorPoint, boundingRect, out ratioX, out ratioY))
                {
                    var token7 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    // The opposite corner lies at min Y, so only the Y ratio is negated.
                    ApplyScaling(ratioX, 0f - ratioY, boundingRect, pivot, token7);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token7);
                }
            }
            else if (state == ScalingState.EdgeMinX)
            {
                var distance = boundingRect.MaxPoint.X - currentPoint.X;
                if (distance != 0f && boundingRect.Width != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Width) : distance);
                    ratioX = distance / boundingRect.Width;
                    ratioY = 1f;
                    var token8 = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(53623));
                    ApplyScaling(ratioX, ratioY, boundingRect, pivot, token8);
                    actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                    actionReceiver.UndoRedoStack.ReturnToken(token8);
                }
            }
            // Reached even when no scaling was applied, for example after a zero distance, so the
            // action always finishes after a grip pick.
            state = ScalingState.Completed;
            actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers, true);
            OnActionCompleted(new ActionResultEventArgs(true, true));
        }

        /// <summary>
        /// On each move, the clones are first scaled back by the inverse of currentRatio about
        /// lastPivot, then scaled by the new ratio about the current pivot. On the first move both
        /// ratios are 1, so the undo step changes nothing, whatever lastPivot holds. The stored
        /// ratios carry the same sign flips as the ones applied, so the next undo reverses them
        /// exactly.
        /// </summary>
        private void PreviewGripScaling()
        {
            var flag = (Control.ModifierKeys & Keys.Shift) != Keys.None;
            IxtadorPoint ixtadorPoint = flag ? centerPoint : anchorPoint;
            float ratioX;
            float ratioY;
            if (state == ScalingState.CornerMinMin)
            {
                if (this.TryGetProportionalRatios(boundingRect.MaxPoint, boundingRect, out ratioX, out ratioY))
                {
                    for (var i = 0; i < previewShapes.Count; i++)
                    {
                        previewShapes[i].Scale(1f / currentRatioX, 1f / currentRatioY, lastPivot);
                        previewShapes[i].Scale(ratioX, ratioY, ixtadorPoint);
                    }
                    currentRatioX = ratioX;
                    currentRatioY = ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.EdgeMinY)
            {
                var distance = boundingRect.MaxPoint.Y - currentPoint.Y;
                if (distance != 0f && boundingRect.Height != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Height) : distance);
                    ratioY = distance / boundingRect.Height;
                    for (var j = 0; j < previewShapes.Count; j++)
                    {
                        // Edge drags undo and reapply only their own axis; the other axis's
                        // currentRatio stays at 1 during an edge drag.
                        previewShapes[j].Scale(1f, 1f / currentRatioY, lastPivot);
                        previewShapes[j].Scale(currentRatioX, ratioY, ixtadorPoint);
                    }
                    currentRatioY = ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.CornerMaxMin)
            {
                var ixtadorPoint2 = new IxtadorPoint(boundingRect.MinPoint.X, boundingRect.MaxPoint.Y);
                if (this.TryGetProportionalRatios(ixtadorPoint2, boundingRect, out ratioX, out ratioY))
                {
                    for (var k = 0; k < previewShapes.Count; k++)
                    {
                        previewShapes[k].Scale(1f / currentRatioX, 1f / currentRatioY, lastPivot);
                        previewShapes[k].Scale(0f - ratioX, ratioY, ixtadorPoint);
                    }
                    // The negated value is stored because that is the factor the clones now carry.
                    currentRatioX = 0f - ratioX;
                    currentRatioY = ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.EdgeMaxX)
            {
                var distance = boundingRect.MinPoint.X - currentPoint.X;
                if (distance != 0f && boundingRect.Width != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Width) : distance);
                    ratioX = (0f - distance) / boundingRect.Width;
                    for (var l = 0; l < previewShapes.Count; l++)
                    {
                        previewShapes[l].Scale(1f / currentRatioX, 1f, lastPivot);
                        previewShapes[l].Scale(ratioX, currentRatioY, ixtadorPoint);
                    }
                    currentRatioX = ratioX;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.CornerMaxMax)
            {
                if (this.TryGetProportionalRatios(boundingRect.MinPoint, boundingRect, out ratioX, out ratioY))
                {
                    for (var m = 0; m < previewShapes.Count; m++)
                    {
                        previewShapes[m].Scale(1f / currentRatioX, 1f / currentRatioY, lastPivot);
                        previewShapes[m].Scale(0f - ratioX, 0f - ratioY, ixtadorPoint);
                    }
                    currentRatioX = 0f - ratioX;
                    currentRatioY = 0f - ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.EdgeMaxY)
            {
                var distance = boundingRect.MinPoint.Y - currentPoint.Y;
                if (distance != 0f && boundingRect.Height != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Height) : distance);
                    ratioY = (0f - distance) / boundingRect.Height;
                    for (var n = 0; n < previewShapes.Count; n++)
                    {
                        previewShapes[n].Scale(1f, 1f / currentRatioY, lastPivot);
                        previewShapes[n].Scale(currentRatioX, ratioY, ixtadorPoint);
                    }
                    currentRatioY = ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.CornerMinMax)
            {
                var ixtadorPoint3 = new IxtadorPoint(boundingRect.MaxPoint.X, boundingRect.MinPoint.Y);
                if (this.TryGetProportionalRatios(ixtadorPoint3, boundingRect, out ratioX, out ratioY))
                {
                    for (var num = 0; num < previewShapes.Count; num++)
                    {
                        previewShapes[num].Scale(1f / currentRatioX, 1f / currentRatioY, lastPivot);
                        previewShapes[num].Scale(ratioX, 0f - ratioY, ixtadorPoint);
                    }
                    currentRatioX = ratioX;
                    currentRatioY = 0f - ratioY;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
            else if (state == ScalingState.EdgeMinX)
            {
                var distance = boundingRect.MaxPoint.X - currentPoint.X;
                if (distance != 0f && boundingRect.Width != 0f)
                {
                    distance = (flag ? ApplyCenterOffset(distance, boundingRect.Width) : distance);
                    ratioX = distance / boundingRect.Width;
                    for (var num2 = 0; num2 < previewShapes.Count; num2++)
                    {
                        previewShapes[num2].Scale(1f / currentRatioX, 1f, lastPivot);
                        previewShapes[num2].Scale(ratioX, currentRatioY, ixtadorPoint);
                    }
                    currentRatioX = ratioX;
                    lastPivot.CopyFrom(ixtadorPoint);
                }
            }
        }

        /// <summary>
        /// Turns a distance measured from the opposite edge into the new full size when scaling
        /// about the center: the new half size is distance - size / 2, so the full size is 2 *
        /// distance - size. Example: distance 15 and size 10 give 20, and distance -15 gives -20.
        /// </summary>
        private static float ApplyCenterOffset(float distance, float size)
        {
            return distance > 0f ? (2f * distance - size) : (2f * distance + size);
        }

        /// <summary>
        /// All four corners are always drawn, while the edge midpoints are drawn only when the
        /// aspect ratio is not locked, which matches the hit testing in BeginGripDrag.
        /// </summary>
        private void DrawGrips(IShapeDraw graphics, IxtadorRectangle rect)
        {
            var num = actionReceiver.Environment.EditableHotspotColor;
            var num2 = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            graphics.DrawEditableHotspot(rect.MinPoint.X, rect.MinPoint.Y, num2, num);
            graphics.DrawEditableHotspot(rect.MinPoint.X, rect.MaxPoint.Y, num2, num);
            graphics.DrawEditableHotspot(rect.MaxPoint.X, rect.MinPoint.Y, num2, num);
            graphics.DrawEditableHotspot(rect.MaxPoint.X, rect.MaxPoint.Y, num2, num);
            if (!alwaysMaintainAspectRatio)
            {
                graphics.DrawEditableHotspot((rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MinPoint.Y, num2, num);
                graphics.DrawEditableHotspot((rect.MinPoint.X + rect.MaxPoint.X) / 2f, rect.MaxPoint.Y, num2, num);
                graphics.DrawEditableHotspot(rect.MinPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f, num2, num);
                graphics.DrawEditableHotspot(rect.MaxPoint.X, (rect.MinPoint.Y + rect.MaxPoint.Y) / 2f, num2, num);
            }
        }

        /// <summary>
        /// Looks up where the changed shape sits in the document and throws ArgumentException when
        /// it is not found. oldShape must be a clone taken before the change.
        /// </summary>
        private ICommand CreateShapeChangeCommand(IxtadorShape oldShape, IxtadorShape newShape, ShapeCompositeIndexSearcher searcher)
        {
            CompositeIndex val = searcher.FindShapeIndex(newShape);
            if (val == null)
            {
                throw new ArgumentException(global::A.VH.A(36320), global::A.VH.A(36498));
            }
            return new ShapePropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, newShape, oldShape, val.ShapeIndex, val.LayerIndex);
        }

        /// <summary>
        /// Must be called before the image changes; UpdateImageCommand completes the command
        /// afterwards. Throws ArgumentException when the image is not in the document.
        /// </summary>
        private ICommand CreateImageChangeCommand(IxtadorImage image, ShapeCompositeIndexSearcher searcher)
        {
            CompositeIndex val = searcher.FindShapeIndex(image);
            if (val == null)
            {
                throw new ArgumentException(global::A.VH.A(33967), global::A.VH.A(34155));
            }
            return new ImageWithoutRasterPropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, image, val.ShapeIndex, val.LayerIndex);
        }

        /// <summary>
        /// Does nothing unless the command is an ImageWithoutRasterPropertyChangeCmd.
        /// </summary>
        private static void UpdateImageCommand(IxtadorImage image, ICommand command)
        {
            if (command is ImageWithoutRasterPropertyChangeCmd imageWithoutRasterPropertyChangeCmd)
            {
                imageWithoutRasterPropertyChangeCmd.UpdateCommandAfterImageChanged(image);
            }
        }

        /// <summary>
        /// Defaults to the bounds' min corner, and a single target uses its own reference position
        /// instead. Holding Shift overrides both with the bounds' center.
        /// </summary>
        private IxtadorPoint GetLengthPivot()
        {
            var num = (Control.ModifierKeys & Keys.Shift) != Keys.None;
            var ixtadorPoint = boundingRect.MinPoint;
            if (targetShapes.Count == 1)
            {
                var shape = targetShapes[0];
                ixtadorPoint = new IxtadorPoint(ReferencePositionStyleExtender.GetReferencePointOfShape(shape.ReferencePosition, shape));
            }
            if (!num)
            {
                return ixtadorPoint;
            }
            return boundingRect.CenterPoint;
        }

        /// <summary>
        /// A single shape uses its own point for style, while several shapes use the matching point
        /// of their combined bounds.
        /// </summary>
        private static IxtadorPoint GetReferencePoint(IList<IxtadorShape> shapes, ReferencePositionStyle style)
        {
            IxtadorPoint val = null;
            if (shapes.Count == 1)
            {
                var shape = shapes[0];
                val = new IxtadorPoint(ReferencePositionStyleExtender.GetReferencePointOfShape(style, shape));
            }
            else
            {
                var rect = new IxtadorRectangle();
                var flag = ShapeUtil.Boundary(shapes, rect);
                val = new IxtadorPoint(rect.GetReferencePoint(style));
            }
            return val;
        }

        /// <summary>
        /// Disposes the clones but keeps the list. RebuildPreviewShapes clears the list right after
        /// calling this, while OnActionCompleted leaves the disposed clones in it.
        /// </summary>
        private void DisposePreviewShapes()
        {
            if (previewShapes != null)
            {
                foreach (IxtadorShape previewShape in previewShapes)
                {
                    if (previewShape as IDisposable is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The clones are disposed before listeners hear that the action has finished.
        /// </summary>
        private void OnActionCompleted(ActionResultEventArgs args)
        {
            DisposePreviewShapes();
            if (ActionCompleted != null)
            {
                ActionCompleted(this, args);
            }
        }

        #endregion
    }
}
