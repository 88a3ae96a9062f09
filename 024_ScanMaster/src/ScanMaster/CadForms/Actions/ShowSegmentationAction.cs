/*
 * Previews how the document's curved and composite shapes will be broken into straight segments at
 * a per-shape maximum gap, lets the user change that gap in a dialog, and writes the result back
 * with undo. Initialize clones every document shape, builds the dialog's view model from the
 * selection, shows the window and pushes a child shape-picking action, which is re-created each
 * time it completes so picking can go on. Gap edits from the dialog touch only the clones, and
 * Draw renders those clones dashed in red over the originals. Saving copies the clones' gaps onto
 * the originals under one undo token. Cancelling, saving or closing the window each terminate the
 * child action and raise ActionCompleted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;

using Ixtador.Forms.Cad;

using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.CadForms;
using Ixtador.Conversion.Files;
using System.Windows;
using System.Windows.Forms;
using Ixtador.Framework.Factory;

namespace ScanMaster.CadForms.Actions
{
    /// <summary>
    /// Canvas action that owns a dialog and a nested ShapeGettingAction. If Initialize returns
    /// early, actionReceiver stays null, and every input handler that checks it does nothing.
    /// </summary>
    internal class ShowSegmentationAction : IAction, IDisposable
    {
        /// <summary>
        /// Tracks whether this action still regards the dialog as open, so the several closing
        /// paths can tell whether a close has already been handled.
        /// </summary>
        private enum DialogState
        {
            Closed,
            Shown
        }

        /// <summary>
        /// Set only when Initialize passes its size check; null means the action never started.
        /// </summary>
        private IActionReceiver actionReceiver;

        private SegmentationErrorView errorView;
        private SegmentationErrorVM errorViewModel;

        /// <summary>
        /// The current child picking action; it is replaced with a fresh one after each completion.
        /// </summary>
        private ShapeGettingAction shapeGettingAction;

        /// <summary>
        /// The shape under the cursor, set by MouseMove and drawn thick by Draw; null when nothing
        /// qualifies.
        /// </summary>
        private IxtadorShape highlightedShape;

        /// <summary>
        /// Mirrors the dialog's marking-paths option: when set, Draw skips the blue originals and
        /// the selection is masked on the canvas.
        /// </summary>
        private bool markingPathsOnly;

        /// <summary>
        /// Maps each document shape present at Initialize to its clone. Preview gap values live on
        /// the clones until they are saved.
        /// </summary>
        private Dictionary<IxtadorShape, IxtadorShape> shapeClones;
        /// <summary>
        /// Holds original document shapes, never clones; GetClones maps them when clone values are
        /// needed.
        /// </summary>
        private List<IxtadorShape> selectedShapes;

        private DialogState dialogState;

        private EventHandler<ActionResultEventArgs> actionCompleted;

        private bool disposed;

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Lock-free subscribe: build the combined delegate from a snapshot, then publish
                // it only if the field still holds that snapshot, retrying otherwise, so a
                // concurrent add or remove is not lost.
                EventHandler<ActionResultEventArgs> eventHandle = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> eventHandle2 = eventHandle;
                    EventHandler<ActionResultEventArgs> eventHandle3 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(eventHandle2, value);
                    eventHandle = Interlocked.CompareExchange(ref this.actionCompleted, eventHandle3, eventHandle2);

                    // CompareExchange returns the value it found; a mismatch means another thread
                    // changed the field, so the loop retries from that newer value.
                    if ((object)eventHandle != eventHandle2) 
                    {
                        continue;
                    }

                    break;
                }
            }
            remove
            {
                // Same retry pattern as add, with Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged.
                EventHandler<ActionResultEventArgs> eventHandle = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> eventHandle2 = eventHandle;
                    EventHandler<ActionResultEventArgs> eventHandle3 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(eventHandle2, value);
                    eventHandle = Interlocked.CompareExchange(ref this.actionCompleted, eventHandle3, eventHandle2);
                    if ((object)eventHandle != eventHandle2) 
                    {
                        continue;
                    }

                    break;
                }
            }
        }

        public void Draw(IShapeDraw graphics)
        {
            // Nothing is drawn when Initialize bailed out.
            if (actionReceiver == null)
            {
                return;
            }

            if (selectedShapes != null) 
            {
                if (selectedShapes.Count > 0) 
                {
                    // Every selected original must be a key in shapeClones; that holds for shapes
                    // that existed at Initialize.
                    foreach (IxtadorShape selectedShape in selectedShapes) 
                    {
                        // With marking paths only, the solid original is left out so just the
                        // dashed segment preview shows.
                        if (!markingPathsOnly) 
                        {
                            graphics.SetDrawingColor(IxtadorColor.Blue);
                            graphics.DrawShapes(selectedShape);
                        }

                        graphics.SetDrawingColor(IxtadorColor.Red);
                        graphics.EnableDashMode();
                        // The clone is drawn rather than the original because unsaved gap changes
                        // exist only on the clone.
                        DrawSegmented(shapeClones[selectedShape], graphics);
                        graphics.DisableDashMode();
                    }
                }
            }

            // The hover highlight is drawn last, on top of the preview, and only when the
            // environment enables it.
            if (actionReceiver.Environment.HighlightTheShapesSelecting && highlightedShape != null)
            {
                graphics.SetDrawingColor(actionReceiver.Environment.ShapeHighlightingColor);
                // Thickness is given in screen units and converted to document distance, so the
                // highlight keeps its on-screen width at any zoom.
                graphics.SetLineThickness(actionReceiver.DistanceToReal(16f));
                graphics.DrawShapes(highlightedShape);
                // Restores a 2-unit thickness for whatever is drawn after this.
                graphics.SetLineThickness(actionReceiver.DistanceToReal(2f));
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {

        }

        public void Initialize(IActionReceiver actReceiver)
        {
            // Counts layers and shapes across the whole document before doing anything else.
            int layerCount = actReceiver.Document.LayerList.Count;
            int shapeCount = 0;
            foreach (IxtadorLayer layer in actReceiver.Document.LayerList)
            {
                shapeCount += layer.ShapeList.Count;
            }

            // With two or fewer layers or two or fewer shapes in total, the action does not start:
            // no fields are set, no dialog is shown and ActionCompleted is not raised here.
            if (layerCount <= 2 || shapeCount <= 2)
            {
                return;
            }

            actionReceiver = actReceiver;
            // Subscribed so the dialog follows the host's global show or hide of action dialogs.
            actionReceiver.ShowAllActionDialogs += OnShowAllActionDialogs;

            selectedShapes = new List<IxtadorShape>();
            shapeClones = new Dictionary<IxtadorShape, IxtadorShape>();
            // Clones must exist before the view model is built, because Draw and later handlers
            // index shapeClones by every selected shape.
            CloneDocumentShapes(actionReceiver);

            bool showForm = true;
            // An existing canvas selection becomes the working selection; otherwise every shape in
            // every layer is used.
            if (actionReceiver.SelectedShapes.Count > 0)
            {
                foreach (IxtadorShape shape in actionReceiver.SelectedShapes)
                {
                    selectedShapes.Add(shape);
                }

                errorView = new SegmentationErrorView();
                // The view model starts with the common gap of the selection and its line count,
                // both read from the originals, which at this point match the clones.
                errorViewModel = new SegmentationErrorVM(actionReceiver, GetCommonCostGap(selectedShapes), actionReceiver.Document.Units, errorView);
                errorViewModel.SetLineCount(CountLines(selectedShapes));
                errorView.DataContext = errorViewModel;

                showForm = true;
            }
            else
            {
                foreach (IxtadorLayer layer in actionReceiver.Document.LayerList)
                {
                    foreach (IxtadorShape shape in layer.ShapeList)
                    {
                        selectedShapes.Add(shape);
                    }
                }

                // The shape count checked above is above two, so this branch has shapes to add.
                if (selectedShapes.Count > 0)
                {
                    errorView = new SegmentationErrorView();
                    errorViewModel = new SegmentationErrorVM(actionReceiver, GetCommonCostGap(selectedShapes), actionReceiver.Document.Units, errorView);
                    errorViewModel.SetLineCount(CountLines(selectedShapes));
                    errorView.DataContext = errorViewModel;

                    showForm = true;
                }
            }

            if (showForm)
            {
                // State is set to Shown before subscribing and showing, so OnClosed and the
                // show/hide handler treat the window as open from the start.
                dialogState = DialogState.Shown;
                errorViewModel.Terminated += OnTerminated;
                errorViewModel.ValueChanged += OnValueChanged;
                errorViewModel.ValueChangedAndSaved += OnValueChangedAndSaved;
                errorViewModel.MarkingPathsVisibleStatusChanged += OnMarkingPathsVisibleStatusChanged;
                errorViewModel.Closed += OnClosed;

                errorViewModel.ShowWindow(errorView);

                // The child action is pushed before it is initialized; OnShapeGettingCompleted
                // repeats this exact setup and the two must stay in step.
                shapeGettingAction = actionReceiver.CreateShapeGettingAction();
                shapeGettingAction.ActionCompleted += OnShapeGettingCompleted;
                actionReceiver.PushAction(shapeGettingAction);

                shapeGettingAction.Initialize(actionReceiver);

                // Picking allows a crossing window or a click, several shapes at once, shapes
                // only, with hover highlighting.
                shapeGettingAction.ValidSelectionMethod = SelectionMethods.CrossingWindow | SelectionMethods.ClickOnTheShape;
                shapeGettingAction.MultipleSelectionEnabled = true;

                shapeGettingAction.HighlightShapesAtMouseMove = true;
                shapeGettingAction.SelectionTypesEnabled = SelectionType.ShapesOnly;

                actionReceiver.InvalidateView(InvalidateViewLevels.All);
            }
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {

        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {

        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Mouse input is ignored when the action never started.
            if (actionReceiver == null)
            {
                return;
            }

            // Marks the press as consumed while this action is active.
            mouseEventArgs.Handled = true;
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (actionReceiver == null)
            {
                return;
            }

            // Cleared first so the highlight disappears when the pointer leaves a qualifying
            // shape.
            highlightedShape = null;
            if (shapeGettingAction != null)
            {
                List<IxtadorShape> shapeList = shapeGettingAction.AcquiredShapes;
                if (shapeList != null && shapeList.Count > 0)
                {
                    // Only the first acquired shape is checked, and only dots, elliptical arcs and
                    // polylines are highlighted.
                    if (shapeList[0].ShapeType == IxtadorShapeType.Dot 
                        || shapeList[0].ShapeType == IxtadorShapeType.EllipticalArc 
                        || shapeList[0].ShapeType == IxtadorShapeType.Polyline)
                    {
                        highlightedShape = shapeList[0];
                    }
                }
            }

            // Redraws on every move so the highlight follows the pointer.
            actionReceiver.InvalidateView(InvalidateViewLevels.All);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {

        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {

        }

        public void Terminate()
        {
            // With a started action, the child picker is stopped, the dialog is closed if still
            // open, masks are cleared and completion is raised.
            if (actionReceiver != null)
            {
                if (shapeGettingAction != null)
                {
                    shapeGettingAction.Terminate();
                }

                if (dialogState == DialogState.Shown)
                {
                    // State is set to Closed before Close, so OnClosed, if triggered by the window
                    // closing, sees Closed and does not raise a second completion; UI events stay
                    // suspended across the close.
                    errorViewModel.SuspendUIEvents = true;
                    dialogState = DialogState.Closed;
                    errorView.Close();
                    errorViewModel.SuspendUIEvents = false;
                }

                if (actionCompleted != null)
                {
                    // Masks are cleared only when a completion handler is attached.
                    actionReceiver.ClearMaskedShapes();
                    actionCompleted(this, new ActionResultEventArgs(false, false));
                }
            }
            else
            {
                // An action that never started still reports completion so the host can drop it.
                if (actionCompleted != null)
                {
                    actionCompleted(this, new ActionResultEventArgs(false, false));
                }
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            // Zero or negative values are ignored; the preview and the line count keep their last
            // state.
            if (errorViewModel.CurrentValue > 0.0f)
            {
                // With a selection, only the clones of the selected shapes get the new gap; with
                // none, every clone does.
                if (this.selectedShapes != null && this.selectedShapes.Count > 0)
                {
                    foreach (IxtadorShape shape in selectedShapes)
                    {
                        // Only arcs, paths, polylines, Bezier paths and spirals take the new
                        // value, and only when their clone already has the gap property
                        // registered; other types keep their own value.
                        if (shape.ShapeType == IxtadorShapeType.EllipticalArc
                            || shape.ShapeType == IxtadorShapeType.Path
                            || shape.ShapeType == IxtadorShapeType.Polyline
                            || shape.ShapeType == IxtadorShapeType.BezierPath
                            || shape.ShapeType == IxtadorShapeType.Spiral)
                        {
                            // shapeClones is indexed by the original, so the change lands on the
                            // clone and the document stays untouched until saved.
                            if (shapeClones[shape].Extender != null)
                            {
                                if (shapeClones[shape].Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                                {
                                    shapeClones[shape].Extender.SetProperty(SegmentationErrorVM.MaximumCostGapProperty, errorViewModel.CurrentValue);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (IxtadorShape shape in shapeClones.Values)
                    {
                        if (shape.ShapeType == IxtadorShapeType.Path
                            || shape.ShapeType == IxtadorShapeType.Polyline
                            || shape.ShapeType == IxtadorShapeType.EllipticalArc
                            || shape.ShapeType == IxtadorShapeType.BezierPath
                            || shape.ShapeType == IxtadorShapeType.Spiral)
                        {
                            if (shape.Extender != null)
                            {
                                if (shape.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                                {
                                    shape.Extender.SetProperty(SegmentationErrorVM.MaximumCostGapProperty, errorViewModel.CurrentValue);
                                }
                            } 
                        }
                    }
                }

                // Recounts from the clones so the count reflects the unsaved value; for example
                // changing a selected arc's gap from 5 to 1 may raise the count the arc
                // contributes.
                errorViewModel.SetLineCount(CountLines(this.GetClones(selectedShapes)));
                // Redraws so Draw shows the clones at the new gap.
                actionReceiver.InvalidateView(InvalidateViewLevels.All, true);
            }
        }

        private void OnTerminated(object sender, EventArgs e)
        {
            if (shapeGettingAction != null)
            {
                shapeGettingAction.Terminate();
            }

            errorViewModel.SuspendUIEvents = true;
            dialogState = DialogState.Closed;
            errorView.Close();
            errorViewModel.SuspendUIEvents = false;

            if (this.actionCompleted != null)
            {
                actionReceiver.ClearMaskedShapes();
                actionCompleted(this, new ActionResultEventArgs(false, false));
            }
        }

        private void OnValueChangedAndSaved(object sender, EventArgs e)
        {
            ActionToken actToken = null;
            List<IxtadorShape> changedShapes = new List<IxtadorShape>();
            // Walks every original in the clone map, not only the selection, and copies each
            // qualifying clone's gap onto its original.
            foreach (IxtadorShape shape in shapeClones.Keys)
            {
                if (shape.ShapeType != IxtadorShapeType.EllipticalArc
                    && shape.ShapeType != IxtadorShapeType.Path
                    && shape.ShapeType != IxtadorShapeType.Polyline
                    && shape.ShapeType != IxtadorShapeType.BezierPath
                    && shape.ShapeType != IxtadorShapeType.Spiral)
                {
                    continue;
                }

                if (shape.Extender != null)
                {
                    if (shape.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        // The undo token is issued only on the first qualifying shape, so a save
                        // with nothing to copy leaves no undo entry.
                        if (actToken == null)
                        {
                            actToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, A.MJJ.ShowSegmentationAction_ChangreMaximumSegmentation);
                        }

                        // The before-state is cloned before the property is set, so the command
                        // can restore the old gap.
                        IxtadorShape beforeShape = shape.Clone();
                        // Reads the preview value from the clone and writes it onto the original
                        // document shape.
                        float costGap = shapeClones[shape].Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        shape.Extender.SetProperty(SegmentationErrorVM.MaximumCostGapProperty, costGap);
                        changedShapes.Add(shape);

                        // Each shape gets its own property command inside the single token, so one
                        // undo reverts the whole save.
                        ICommand command = CreatePropertyChangeCommand(beforeShape, shape);
                        actToken.AddCommand(command);
                    }
                }
            }

            if (changedShapes.Count > 0)
            {
                // One change notification is sent for all modified shapes after the loop.
                actionReceiver.ShapePropertyChanged(changedShapes);
            }

            if (actToken != null)
            {
                // The token is handed back only after all commands are added.
                actionReceiver.UndoRedoStack.ReturnToken(actToken);
            }

            if (shapeGettingAction != null)
            {
                shapeGettingAction.Terminate();
            }

            // The masks are cleared, the window closed and completion raised only when a handler
            // is attached; state is set to Closed before Close so OnClosed does nothing.
            if (this.actionCompleted != null)
            {
                actionReceiver.ClearMaskedShapes();
                dialogState = DialogState.Closed;
                errorView.Close();
                actionCompleted(this, new ActionResultEventArgs(false, false));
            }
        }

        private void OnShapeGettingCompleted(object sender, ActionResultEventArgs e)
        {
            // The finished child is taken off the receiver's stack before a replacement is pushed
            // below.
            actionReceiver.RemoveAction(shapeGettingAction);
            actionReceiver.ClearMaskedShapes();

            // After a termination the selection is left as it was and no new child is pushed, so
            // picking stops.
            if (!e.TerminationOccurred)
            {
                // With Ctrl held, each acquired shape toggles: removed if selected, added if not.
                // For example selection [A, B] and acquired [B, C] gives [A, C].
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    bool b = false;
                    foreach (IxtadorShape shape in shapeGettingAction.AcquiredShapes)
                    {
                        b = false;
                        for (int i = 0; i < selectedShapes.Count; i++)
                        {
                            // Reference comparison, so only the very same shape object is removed;
                            // b records whether it was found.
                            if (selectedShapes[i] == shape)
                            {
                                selectedShapes.RemoveAt(i);
                                b = true;

                                break;
                            }
                        }

                        if (!b)
                        {
                            selectedShapes.Add(shape);
                        }
                    }
                }
                else
                {
                    // Without Ctrl, a non-empty pick replaces the selection with the child's list
                    // itself; an empty pick keeps the old selection.
                    if (shapeGettingAction.AcquiredShapes.Count > 0)
                    {
                        selectedShapes = shapeGettingAction.AcquiredShapes;
                    }
                }

                // The mask is rebuilt from the new selection; it was cleared above.
                if (markingPathsOnly)
                {
                    actionReceiver.AddToMaskedShapes(selectedShapes);
                }

                // Values are pushed into the view model with UI events suspended, then the
                // suspension is lifted.
                errorViewModel.SuspendUIEvents = true;
                // The gap shown is derived from the clones, so unsaved edits of the newly selected
                // shapes are shown.
                errorViewModel.UpdateValue(GetCommonCostGap(this.GetClones(selectedShapes)));

                // An empty selection, reachable by Ctrl-toggling everything off, clears the count
                // instead of showing zero.
                if (selectedShapes.Count > 0)
                {
                    errorViewModel.SetLineCount(CountLines(this.GetClones(selectedShapes)));
                }
                else
                {
                    errorViewModel.ClearLineCount();
                }

                errorViewModel.SuspendUIEvents = false;

                // A fresh child with the same settings as in Initialize, so picking continues
                // after each pick.
                shapeGettingAction = actionReceiver.CreateShapeGettingAction();
                shapeGettingAction.ActionCompleted += OnShapeGettingCompleted;
                actionReceiver.PushAction(shapeGettingAction);

                shapeGettingAction.Initialize(actionReceiver);

                shapeGettingAction.ValidSelectionMethod = SelectionMethods.CrossingWindow | SelectionMethods.ClickOnTheShape;
                shapeGettingAction.MultipleSelectionEnabled = true;

                shapeGettingAction.HighlightShapesAtMouseMove = true;
                shapeGettingAction.SelectionTypesEnabled = SelectionType.ShapesOnly;
            }

            // Redraws in every case, including after termination, so the preview matches the new
            // selection.
            actionReceiver.InvalidateView(InvalidateViewLevels.All, true);
        }

        private void OnMarkingPathsVisibleStatusChanged(object sender, EventArgs e)
        {
            // The flag is read from the view model each time it changes, and Draw reads it on the
            // next redraw.
            markingPathsOnly = errorViewModel.MarkingPathsOnly;

            // Masks are always cleared first, then rebuilt only when marking paths only is on, so
            // turning it off leaves no mask behind.
            actionReceiver.ClearMaskedShapes();
            if (markingPathsOnly)
            {
                actionReceiver.AddToMaskedShapes(selectedShapes);
            }

            actionReceiver.InvalidateView(InvalidateViewLevels.All, true);
        }

        private void OnShowAllActionDialogs(object sender, ActionDialogEventArgs e)
        {
            // The host's show or hide request applies only while this action holds the dialog as
            // open; a closed dialog is not shown again.
            if (errorView != null)
            {
                if (dialogState == DialogState.Shown)
                {
                    if (e.ShowDialog)
                    {
                        errorView.Show();
                    }
                    else
                    {
                        errorView.Hide();
                    }
                }
            }
        }

        private List<IxtadorShape> GetClones(List<IxtadorShape> shapes)
        {
            // Returns clones in the same order as the input. A shape that was not in the document
            // at Initialize is not a key, and the dictionary indexer throws for it.
            List<IxtadorShape> ret = new List<IxtadorShape>();

            foreach (IxtadorShape shape in shapes)
            {
                ret.Add(shapeClones[shape]);
            }

            return ret;
        }

        private static float GetCommonCostGap(List<IxtadorShape> shapes)
        {
            // 20 is the fallback gap, returned for an empty list, when no shape carries a usable
            // value, or when the shapes disagree.
            float prevCostGap = 20f;
            if (shapes.Count > 0)
            {
                int count = 0;
                bool b = false;

                foreach (IxtadorShape shape in shapes)
                {
                    // Only arcs, paths, polylines, Bezier paths and spirals take part; every other
                    // type is skipped.
                    if (shape.ShapeType != IxtadorShapeType.EllipticalArc 
                        && shape.ShapeType != IxtadorShapeType.Path
                        && shape.ShapeType != IxtadorShapeType.Polyline
                        && shape.ShapeType != IxtadorShapeType.BezierPath
                        && shape.ShapeType != IxtadorShapeType.Spiral)
                    {
                        continue;
                    }

                    if (shape.ShapeType == IxtadorShapeType.Text && (shape as IxtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic
                        || shape.ShapeType == IxtadorShapeType.PathText && (shape as IxtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    {
                        prevCostGap = 20.0f;
                        continue;
                    }

                    // Records that at least one qualifying shape was seen.
                    b = true;

                    if (shape.Extender != null)
                    {
                        if (shape.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                        {
                            var value = shape.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                            // The first registered value seeds the result; for a single arc whose
                            // gap is 5 the method returns 5.
                            if (count == 0)
                            {
                                prevCostGap = value;
                                count++;
                            }
                            else
                            {
                                // A later value differing from the seed, such as 5 then 8, drops
                                // the result to the 20 fallback.
                                if (prevCostGap != value)
                                {
                                    prevCostGap = 20.0f;
                                }
                            }
                        }
                    }
                }

                if (b)
                {
                    if (shapes.Count > count)
                    {
                        prevCostGap = 20.0f;
                    }
                }
            }
            else
            {
                prevCostGap = 20.0f;
            }

            return prevCostGap;
        }

        private int CountLines(List<IxtadorShape> shapes)
        {
            // Sums straight segments over every polyline produced by exploding each shape.
            int lineCount = 0;

            foreach (IxtadorShape shape in shapes)
            {
                // Types outside this list are exploded at the document's
                // minimum gap, not their own property. Types inside it use their own property and
                // are skipped if they lack it.
                if (shape.ShapeType != IxtadorShapeType.EllipticalArc
                    && shape.ShapeType != IxtadorShapeType.BezierPath
                    && shape.ShapeType != IxtadorShapeType.Spiral
                    && shape.ShapeType != IxtadorShapeType.Polyline
                    && shape.ShapeType != IxtadorShapeType.Path
                    && shape.ShapeType != IxtadorShapeType.Hatch)
                {
                    // The minimum gap depends on the document's units, so it is recomputed per
                    // shape from the receiver.
                    float minimumCostGap = GetMinimumCostGap(actionReceiver);

                    foreach (IxtadorShape explodeShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, minimumCostGap).ResultShapes)
                    {
                        if (explodeShape.ShapeType == IxtadorShapeType.Polyline)
                        {
                            IxtadorPolyline polyline = explodeShape as IxtadorPolyline;
                            if (polyline.Vertices.Count > 1)
                            {
                                // A polyline whose last vertex repeats its first, such as a square
                                // stored as 5 vertices, counts vertices minus one, 4, whatever its
                                // Closed flag says.
                                if (polyline.Vertices[0].X == polyline.Vertices[polyline.Vertices.Count - 1].X
                                    && polyline.Vertices[0].Y == polyline.Vertices[polyline.Vertices.Count - 1].Y)
                                {
                                    lineCount += polyline.Vertices.Count - 1;
                                    continue;
                                }
                            }

                            // Otherwise a closed polyline has one segment per vertex, so 4
                            // vertices give 4, and an open one has one fewer, so 4 vertices give
                            // 3.
                            if (polyline.Closed)
                            {
                                lineCount += polyline.Vertices.Count;
                            }
                            else
                            {
                                lineCount += polyline.Vertices.Count - 1;
                            }
                        }
                    }

                    continue;
                }

                // Listed types without the registered gap property add nothing to the count.
                if (shape.Extender == null || !shape.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                {
                    continue;
                }

                float costGap = shape.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);

                // Explodes at the shape's own gap, which for clones is the unsaved preview value;
                // the counting rule below matches the one above.
                foreach (IxtadorShape explodeShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                {
                    if (explodeShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline polyline = explodeShape as IxtadorPolyline;
                        if (polyline.Vertices.Count > 1)
                        {
                            if (polyline.Vertices[0].X == polyline.Vertices[polyline.Vertices.Count - 1].X
                                && polyline.Vertices[0].Y == polyline.Vertices[polyline.Vertices.Count - 1].Y)
                            {
                                lineCount += polyline.Vertices.Count - 1;
                                continue;
                            }
                        }

                        if (polyline.Closed)
                        {
                            lineCount += polyline.Vertices.Count;
                        }
                        else
                        {
                            lineCount += polyline.Vertices.Count - 1;
                        }
                    }
                }
            }

            return lineCount;
        }

        private void CloneDocumentShapes(IActionReceiver receiver)
        {
            // Clones every shape in every layer. A shape object present twice in the document
            // would make Add throw for the duplicate key.
            foreach (IxtadorLayer layer in receiver.Document.LayerList)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    shapeClones.Add(shape, shape.Clone());
                }
            }

            // The second pass runs after all clones exist, because a hatch's boundaries may sit in
            // any layer.
            foreach (IxtadorShape shape in shapeClones.Keys)
            {
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch sourceHatch = shape as IxtadorHatch;
                    // An associative hatch clone is re-pointed at the clones of its boundary
                    // shapes, so DrawHatch sees boundaries carrying the preview gaps rather than
                    // the originals'. Every boundary must itself be a document shape, or the
                    // lookup throws.
                    if (sourceHatch.Associativity)
                    {
                        IxtadorHatch dstHatch = shapeClones[shape] as IxtadorHatch;
                        dstHatch.ClearBoundaryShapes();

                        List<IxtadorShape> shapeList = new List<IxtadorShape>();
                        foreach (IxtadorShape boundaryShape in sourceHatch.BoundaryShapeList)
                        {
                            shapeList.Add(shapeClones[boundaryShape]);
                        }

                        dstHatch.AddBoundaryShapes(shapeList);
                    }
                }
            }
        }

        private static void DrawEllipticalArc(IxtadorShape shape, IShapeDraw graphics)
        {
            // The as-cast and null check make a wrongly typed shape draw nothing.
            IxtadorEllipticalArc ellipticalArc = shape as IxtadorEllipticalArc;
            if (ellipticalArc != null)
            {
                if (ellipticalArc.Extender != null)
                {
                    // An arc without the registered gap property draws nothing in the preview.
                    if (ellipticalArc.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = ellipticalArc.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        // Explodes at the shape's own gap and draws only the polyline results;
                        // dots from the explosion are not drawn.
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = exShape as IxtadorPolyline;
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawPath(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorPath path = shape as IxtadorPath;
            if (path != null)
            {
                if (path.Extender != null)
                {
                    // Same pattern as DrawEllipticalArc: nothing is drawn without the registered
                    // gap, and only polyline results are drawn.
                    if (path.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = path.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = exShape as IxtadorPolyline;
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawBezierPath(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorBezierPath bezierPath = shape as IxtadorBezierPath;
            if (bezierPath != null)
            {
                if (bezierPath.Extender != null)
                {
                    // Same pattern as DrawEllipticalArc, for Bezier paths.
                    if (bezierPath.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = bezierPath.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = exShape as IxtadorPolyline;
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawSpiral(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorSpiral spiral = shape as IxtadorSpiral;
            if (spiral != null)
            {
                if (spiral.Extender != null)
                {
                    // Same pattern as DrawEllipticalArc, for spirals.
                    if (spiral.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = spiral.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = exShape as IxtadorPolyline;
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawHatch(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorHatch hatch = shape as IxtadorHatch;
            // Builds a separate hatch with the same patterns so the clone's own boundaries are not
            // replaced.
            IxtadorHatch newHatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
            newHatch.AddHatchPatterns(hatch.PatternList);

            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            newHatch.ClearBoundaryShapes();
            foreach (IxtadorShape boundaryShape in hatch.BoundaryShapeList)
            {
                // Listed boundary types with a registered gap are replaced by their exploded
                // pieces at that gap; all other boundaries are kept as they are.
                if (boundaryShape.ShapeType == IxtadorShapeType.Path
                    || boundaryShape.ShapeType == IxtadorShapeType.EllipticalArc
                    || boundaryShape.ShapeType == IxtadorShapeType.BezierPath
                    || boundaryShape.ShapeType == IxtadorShapeType.Spiral
                    || boundaryShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    if (boundaryShape.Extender != null)
                    {
                        if (boundaryShape.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                        {
                            var costGap = boundaryShape.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                            foreach (IxtadorShape bShape in ShapeExploder.ExplodeShapes(boundaryShape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                            {
                                shapeList.Add(bShape);
                            }

                            continue;
                        } 
                    }

                    shapeList.Add(boundaryShape);
                    continue;
                }

                shapeList.Add(boundaryShape);
            }

            newHatch.AddBoundaryShapes(shapeList);
            // The rebuilt hatch is exploded at the exploder's own minimum gap, not a per-shape
            // value, and only polyline results are drawn.
            foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(newHatch, ExplodeOption.DotsAndPolylines, true, ShapeExploder.MinimumCostGap).ResultShapes)
            {
                if (exShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline poly = exShape as IxtadorPolyline;
                    graphics.DrawPolyline(poly);
                }
            }
        }

        private static void DrawLogo(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorLogo logo = shape as IxtadorLogo;
            if (logo != null)
            {
                if (logo.Extender != null)
                {
                    // A logo without the registered gap draws nothing.
                    if (logo.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = logo.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        // Logo explosion can yield polylines, lines, elliptical arcs and dots;
                        // each is drawn by its own call, and other result types are skipped.
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = exShape as IxtadorPolyline;
                                graphics.DrawPolyline(poly);
                            }
                            else if (exShape.ShapeType == IxtadorShapeType.Line)
                            {
                                IxtadorLine line = exShape as IxtadorLine;
                                graphics.DrawLine(line);
                            }
                            else if (exShape.ShapeType == IxtadorShapeType.EllipticalArc)
                            {
                                // Arcs from the first explosion are exploded again at the same gap
                                // and every result is drawn as a polyline.
                                foreach (IxtadorShape polyline in ShapeExploder.ExplodeShapes(exShape as IxtadorEllipticalArc, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                                {
                                    IxtadorPolyline poly = polyline as IxtadorPolyline;
                                    graphics.DrawPolyline(poly);
                                }
                            }
                            else if (exShape.ShapeType == IxtadorShapeType.Dot)
                            {
                                IxtadorDot dot = exShape as IxtadorDot;
                                graphics.DrawDot(dot);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawText(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorText text = shape as IxtadorText;
            if (text != null)
            {
                if (text.Extender != null)
                {
                    // Text without the registered gap draws nothing.
                    if (text.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = text.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                // Each polyline is copied before simplifying, and the simplifier
                                // gets the same gap value as the explosion.
                                IxtadorPolyline poly = (exShape as IxtadorPolyline).Clone() as IxtadorPolyline;
                                PolylineSimplifier.SimplifyPolyline(poly, costGap);
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        private static void DrawPathText(IxtadorShape shape, IShapeDraw graphics)
        {
            IxtadorPathText pathText = shape as IxtadorPathText;
            if (pathText != null)
            {
                if (pathText.Extender != null)
                {
                    // Same as DrawText: explode at the shape's gap, copy each polyline, simplify
                    // with that gap, draw.
                    if (pathText.Extender.IsPropertyRegistered(SegmentationErrorVM.MaximumCostGapProperty))
                    {
                        var costGap = pathText.Extender.GetProperty<float>(SegmentationErrorVM.MaximumCostGapProperty);
                        foreach (IxtadorShape exShape in ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, costGap).ResultShapes)
                        {
                            if (exShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline poly = (exShape as IxtadorPolyline).Clone() as IxtadorPolyline;
                                PolylineSimplifier.SimplifyPolyline(poly, costGap);
                                graphics.DrawPolyline(poly);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes a clone to the drawer for its type. A polyline is its own segments and is drawn as
        /// it is, like the types without a drawer.
        /// </summary>
        private static void DrawSegmented(IxtadorShape shape, IShapeDraw graphics)
        {
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                DrawEllipticalArc(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.Path)
            {
                DrawPath(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                DrawBezierPath(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.Spiral)
            {
                DrawSpiral(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.Hatch)
            {
                DrawHatch(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.Logo)
            {
                DrawLogo(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.Text)
            {
                DrawText(shape, graphics);
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                DrawPathText(shape, graphics);
            }
            else
            {
                graphics.DrawShapes(shape);
            }
        }

        private static float GetMinimumCostGap(IActionReceiver receiver)
        {
            // Fixed 0.010 scaled by the document unit's CustomUnitsPerInch; a unit with 1000 per
            // inch gives 10.
            const float minCostGap = 0.010f;
            Unit unit = receiver.Document.Units;
            return minCostGap * unit.CustomUnitsPerInch;
        }

        private ICommand CreatePropertyChangeCommand(IxtadorShape beforeShape, IxtadorShape afterShape)
        {
            // Finds the original's layer and shape index in the document; the command needs both
            // to address the shape on undo and redo.
            CompositeIndex foundIndex = new ShapeCompositeIndexSearcher(actionReceiver.Document).FindShapeIndex(afterShape);
            if (foundIndex != null)
            {
                // The after state is the live document shape and the before state the clone taken
                // just before the gap was written.
                return new ShapePropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, afterShape, beforeShape, foundIndex.ShapeIndex, foundIndex.LayerIndex);
            }
            else
            {
                // A shape not found in the document yields no command.
                return null;
            }
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // Acts only when no other closing path has already set Closed, so completion is raised
            // at most once through this handler.
            if (dialogState == DialogState.Shown)
            {
                dialogState = DialogState.Closed;
                if (shapeGettingAction != null)
                {
                    shapeGettingAction.Terminate();
                }

                actionReceiver.InvalidateView(InvalidateViewLevels.All);
                if (actionCompleted != null)
                {
                    // Completion here uses the single-argument ActionResultEventArgs(true), unlike
                    // the (false, false) used by the other closing paths.
                    actionCompleted(this, new ActionResultEventArgs(true));
                }
            } 
        }
        public void Dispose()
        {
            // Standard dispose pattern; the finalizer is suppressed after the first call.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Only records that disposal happened; repeated calls do nothing more, and no fields,
            // events or windows are released here.
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
