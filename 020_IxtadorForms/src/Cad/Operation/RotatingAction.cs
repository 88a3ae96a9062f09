/*
 * Rotates the unlocked selected shapes about a base point the user picks, as one undoable step.
 * Initialize builds preview copies and pushes a point-getting action. OnBasePointGot replaces it
 * with an angle-getting action, and OnAngleGot rotates the real shapes, records one undo command
 * per shape under a single token and completes. While the angle is being chosen, MouseMove turns
 * the previews and Draw paints them. The state field decides which sub-action Escape and Terminate
 * shut down, and Complete disposes the previews and raises ActionCompleted.
 */
using Ixtador.Forms.Cad.Operation;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Hatch;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    public class RotatingAction : IAction, IDisposable
    {
        const string RotationMessageKey = "<rotation message key>";
        const string BasePointMessageKey = "<base point message key>";
        const string AngleInputMessageKey = "<angle input message key>";
        const string RotateTransactionName = "<rotate transaction name>";

        IActionReceiver actionReceiver;
        PointGettingAction pointGettingAction;
        AngleGettingAction angleGettingAction;
        IxtadorPoint basePoint;
        /// <summary>
        /// Angle already applied to previewShapes; MouseMove rotates them only by the difference
        /// from the newly acquired angle, so earlier rotation is never applied twice.
        /// </summary>
        float previousAngle;
        float currentAngle;
        /// <summary>
        /// Selected shapes minus locked ones; these are the document's own shapes and are rotated
        /// in place once the angle is confirmed.
        /// </summary>
        IList<IxtadorShape> targetShapes;
        /// <summary>
        /// Separate copies used only for the live preview; hatches with a solid-fill pattern and
        /// path texts with empty text add nothing here.
        /// </summary>
        List<IxtadorShape> previewShapes;
        IAction previewAction;
        RotatingAction.state currentState;

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public RotatingAction()
        {
        }

        /// <summary>
        /// Runs when the base point sub-action ends, which is always removed first; on cancel
        /// nothing else happens. Otherwise the angle sub-action starts at the base point, with a
        /// reference point one unit along +x (base (5,2) gives (6,2)), and both angles reset to
        /// zero because the previews have not been rotated yet.
        /// </summary>
        void OnBasePointGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(pointGettingAction);
            if (!e.Canceled)
            {
                basePoint = new IxtadorPoint(pointGettingAction.Point);
                angleGettingAction = actionReceiver.CreateAngleGettingAction();
                actionReceiver.PushAction(angleGettingAction);
                IxtadorPoint referencePoint = new IxtadorPoint(basePoint);
                referencePoint.Offset(1f, 0f);
                angleGettingAction.Initialize(actionReceiver, basePoint, referencePoint);
                angleGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnAngleGot);
                angleGettingAction.ShowEndPointDirection = true;
                angleGettingAction.AngleTooltip = actionReceiver.GetLocalizeString(RotationMessageKey);
                angleGettingAction.ReferencePointTooltip = actionReceiver.GetLocalizeString(BasePointMessageKey);
                angleGettingAction.ReferenceDirectionTooltip = actionReceiver.GetLocalizeString(AngleInputMessageKey);
                currentState = RotatingAction.state.figure;
                previousAngle = 0f;
                currentAngle = 0f;
            }
        }

        /// <summary>
        /// Runs when the angle is confirmed; every target shape is rotated in place by the final
        /// angle and adds one command to a single token, so one undo reverses the whole rotation.
        /// </summary>
        void OnAngleGot(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(angleGettingAction);
            if (!e.Canceled)
            {
                // The token is issued only on the non-canceled path, so a canceled angle input
                // never opens a transaction.
                ActionToken transactionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, RotateTransactionName);
                currentAngle = angleGettingAction.AcquiredAngle;
                ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(actionReceiver.Document);
                int num = 0;
                while (num < targetShapes.Count)
                {
                    IxtadorShape ixtadorShape = targetShapes[num];
                    if (ixtadorShape.ShapeType == IxtadorShapeType.Image)
                    {
                        IxtadorImage image = (IxtadorImage)ixtadorShape;
                        // The image command is built before Rotate so it holds the unrotated
                        // image; UpdateImageCommand then records the rotated state.
                        ICommand command = CreateImageCommand(image, searcher);
                        ixtadorShape.Rotate(currentAngle, basePoint);
                        UpdateImageCommand(image, command);
                        transactionToken.AddCommand(command);
                    }
                    else
                    {
                        // The clone taken before rotation serves as the command's before state,
                        // while the rotated original is the after state.
                        IxtadorShape ixtadorShape2 = ixtadorShape.Clone();
                        ixtadorShape.Rotate(currentAngle, basePoint);
                        ICommand command2 = CreateShapeCommand(ixtadorShape2, ixtadorShape, searcher);
                        transactionToken.AddCommand(command2);
                    }
                    num++;
                }
                actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                currentState = RotatingAction.state.idle;
                Complete(new ActionResultEventArgs());
                actionReceiver.ShapePropertyChanged(targetShapes);
                actionReceiver.UndoRedoStack.ReturnToken(transactionToken);
            }
        }

        /// <summary>
        /// Looks up the rotated original, which is the object stored in the document, not the
        /// detached clone; a shape not found throws ArgumentException, which leaves the OnAngleGot
        /// loop before the token is returned.
        /// </summary>
        ICommand CreateShapeCommand(IxtadorShape before, IxtadorShape after, ShapeCompositeIndexSearcher searcher)
        {
            CompositeIndex compositeIndex = searcher.FindShapeIndex(after);
            if (compositeIndex == null)
            {
                throw new ArgumentException("ShapeRotateOperation Error", "RotatingAction");
            }
            return new ShapePropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, after, before, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
        }

        /// <summary>
        /// Same lookup as CreateShapeCommand, but the command is built from the image itself while
        /// it is still unrotated.
        /// </summary>
        ICommand CreateImageCommand(IxtadorImage image, ShapeCompositeIndexSearcher searcher)
        {
            CompositeIndex compositeIndex = searcher.FindShapeIndex(image);
            if (compositeIndex == null)
            {
                throw new ArgumentException("ShapeRotateOperation Error", "RotatingAction");
            }
            return new ImageWithoutRasterPropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, image, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
        }

        /// <summary>
        /// Makes the image command capture the state after rotation; a command of any other type is
        /// left unchanged.
        /// </summary>
        static void UpdateImageCommand(IxtadorImage image, ICommand command)
        {
            ImageWithoutRasterPropertyChangeCmd imageWithoutRasterPropertyChangeCmd = command as ImageWithoutRasterPropertyChangeCmd;
            if (imageWithoutRasterPropertyChangeCmd != null)
            {
                imageWithoutRasterPropertyChangeCmd.UpdateCommandAfterImageChanged(image);
            }
        }

        /// <summary>
        /// Shared finish for success, cancel and termination: disposes previews that implement
        /// IDisposable, ends a preview action if one is set, then raises ActionCompleted with the
        /// given result.
        /// </summary>
        void Complete(ActionResultEventArgs e)
        {
            if (previewShapes != null)
            {
                foreach (IxtadorShape shape in previewShapes)
                {
                    IDisposable disposable = shape as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            if (previewAction != null)
            {
                previewAction.Terminate();
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, e);
            }
        }

        /// <summary>
        /// Previews are drawn only while the angle is being chosen, in the environment's
        /// inserting-shape color.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (previewAction != null)
            {
                previewAction.Draw(graphics);
            }
            if (currentState == RotatingAction.state.figure)
            {
                graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);
                graphics.DrawShapes(previewShapes);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Uses the selection minus locked shapes and completes at once as canceled if none are
        /// left. A hatch previews as clones of its boundary shapes unless any pattern line is solid
        /// fill. A path text is exploded one level into its pieces and is skipped if its text is
        /// null or empty. Every other shape is cloned.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            actionReceiver = actReceiver;
            IList<IxtadorShape> list = actionReceiver.SelectedShapes;
            targetShapes = CanvasUtil.FilterLockedShapes(list, actionReceiver);
            if (targetShapes.Count == 0)
            {
                Complete(new ActionResultEventArgs(true));
                return;
            }
            previewShapes = new List<IxtadorShape>();
            int i = 0;
            while (i < targetShapes.Count)
            {
                if (targetShapes[i].ShapeType == IxtadorShapeType.Hatch)
                {
                    if (!((IxtadorHatch)targetShapes[i]).PatternList.OfType<HatchPatternLine>().Any(p => p.IsSolidFill))
                    {
                        previewShapes.AddRange(((IxtadorHatch)targetShapes[i]).BoundaryShapeList.Select(s => s.Clone()));
                    }
                }
                else if (targetShapes[i].ShapeType == IxtadorShapeType.PathText)
                {
                    if (!string.IsNullOrEmpty(((IxtadorPathText)targetShapes[i]).Text))
                    {
                        ShapeExplodeResult result = ShapeExploder.ExplodeShapes(targetShapes[i], ExplodeOption.OneLevel, true, 1f);
                        previewShapes.AddRange(result.ResultShapes);
                    }
                }
                else
                {
                    previewShapes.Add(targetShapes[i].Clone());
                }
                i++;
            }
            // The point sub-action is pushed on top of this one, and the state becomes
            // pointGetting so that Escape and Terminate know which sub-action to end.
            pointGettingAction = actionReceiver.CreatePointGettingAction();
            pointGettingAction.Tooltip = actionReceiver.GetLocalizeString(BasePointMessageKey);
            actionReceiver.PushAction(pointGettingAction);
            pointGettingAction.Initialize(actionReceiver);
            pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnBasePointGot);
            currentState = RotatingAction.state.pointGetting;
        }

        /// <summary>
        /// Escape ends whichever sub-action the state marks as active, completes as canceled and
        /// repaints the action layers. Delete is only marked handled and has no other effect here.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (currentState == RotatingAction.state.pointGetting)
                {
                    pointGettingAction.Terminate();
                }
                if (currentState == RotatingAction.state.figure)
                {
                    angleGettingAction.Terminate();
                }
                Complete(new ActionResultEventArgs(true));
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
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
        /// Left button presses are marked handled and cause nothing else here.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// In figure state the previews turn only by the change since the last move: with previous
        /// 30 and acquired 45 they rotate by 15, and 45 is stored. Both active states repaint the
        /// action layers.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (currentState == RotatingAction.state.figure)
            {
                currentAngle = angleGettingAction.AcquiredAngle;
                for (int i = 0; i < previewShapes.Count; i++)
                {
                    previewShapes[i].Rotate(currentAngle - previousAngle, basePoint);
                }
                previousAngle = currentAngle;
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
            else if (currentState == RotatingAction.state.pointGetting)
            {
                actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            mouseEventArgs.Handled = true;
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Ends the same sub-action Escape would, then completes with the result flags (true,
        /// false) and repaints the action layers.
        /// </summary>
        public void Terminate()
        {
            if (currentState == RotatingAction.state.pointGetting)
            {
                pointGettingAction.Terminate();
            }
            if (currentState == RotatingAction.state.figure)
            {
                angleGettingAction.Terminate();
            }
            Complete(new ActionResultEventArgs(true, false));
            actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes previews that implement IDisposable and sets the list to null, so later calls
        /// skip the loop.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && previewShapes != null)
            {
                foreach (IxtadorShape shape in previewShapes)
                {
                    IDisposable disposable = shape as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                previewShapes = null;
            }
        }

        /// <summary>
        /// Before Initialize the field holds the default, idle. It is idle again after the rotation
        /// is applied, pointGetting while waiting for the base point, and figure while the angle is
        /// chosen and the previews are shown.
        /// </summary>
        enum state
        {
            idle = 0,
            pointGetting = 1,
            figure = 2,
        }
    }
}
