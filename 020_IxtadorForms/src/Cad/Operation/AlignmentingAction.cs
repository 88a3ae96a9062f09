using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Ixtador.Framework;
namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Implements the behavior to align shapes
    /// </summary>
    public class AlignmentingAction : IAction
    {
        private IActionReceiver actionReceiver;
        private AlignStyle alignStyle;

        //a delegate for Completed event
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// The constructor for AlignmentingAction
        /// </summary>
        /// <param name="alignStyle"></param>
        public AlignmentingAction(AlignStyle alignStyle)
        {
            this.alignStyle = alignStyle;
        }

        /// <summary>
        /// Within this function we create the arrange plan for the shapes
        /// and apply it to them.
        /// </summary>
        /// <param name="shapes">Shapes to be arranged</param>
        private void ArrangeShapes(IList<IxtadorShape> shapes)
        {
            IList<ShapeArrangeDetails> c = new List<ShapeArrangeDetails>();
            // Here we create the arrange plan for the Align operation
            ShapeArrangeUtil.Align(shapes, alignStyle, c);
            int num = c.Count;
            if (num > 0)
            {
                // All moves are grouped between BeginAction and EndAction, so a single undo
                // reverts the whole alignment. If the plan is empty, no action is opened at all.
                ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(50868));
                for (int i = 0; i < num; i++)
                {
                    ShapeArrangeDetails shapeArrangeDetails2 = c[i];
                    // The plan can hold entries that are not moves. These are skipped
                    // here, so only move entries are moved.
                    if (shapeArrangeDetails2.DetailType == ShapeDetailType.MoveDetail)
                    {
                        IxtadorShape shape = shapeArrangeDetails2.Shape;
                        this.MoveShape(shape, shapeArrangeDetails2.Dx, shapeArrangeDetails2.Dy, actionToken);
                    }
                }
                // The shapes are selected again before the undo action is closed. The receiver may
                // then show the aligned shapes as the current selection.
                actionReceiver.SelectShapes(shapes);
                actionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
        }

        /// <summary>
        /// Image shapes get a command that records their state before the move and their state
        /// after it, through UpdateCommandAfterImageChanged. Every other kind of shape is cloned before the move,
        /// and the clone serves as the old state. Either way, one command per shape goes into the
        /// token, so undo can restore each shape.
        /// </summary>
        private void MoveShape(IxtadorShape shape, float offsetX, float offsetY, ActionToken token)
        {
            if (shape.ShapeType == IxtadorShapeType.Image)
            {
                IxtadorImage image = (IxtadorImage)shape;
                // The command must be created before Move so that it captures the position before
                // the move. Creating it after the move would record the position after the move as
                // the old state.
                ICommand imageCommand = this.CreateImageCommand(image);
                shape.Move(offsetX, offsetY);
                AlignmentingAction.UpdateImageCommand(image, imageCommand);
                token.AddCommand(imageCommand);
                return;
            }
            // The clone must be taken before Move. Otherwise the old and new shapes passed to the
            // command would hold the same position, and undoing would restore nothing.
            IxtadorShape ixtadorShape = shape.Clone();
            shape.Move(offsetX, offsetY);
            ICommand shapeCommand = this.CreateShapeCommand(ixtadorShape, shape);
            token.AddCommand(shapeCommand);
        }

        private ICommand CreateShapeCommand(IxtadorShape oldShape, IxtadorShape newShape)
        {
            // The shape's layer and its position within that layer locate it for undo. A shape
            // that has no index cannot be recorded, so this throws instead of moving the shape
            // without an undo step.
            CompositeIndex c = actionReceiver.FindShapeIndex(newShape);
            if (c == null)
            {
                throw new ArgumentException(global::A.VH.A(36320), global::A.VH.A(36498));
            }
            return new ShapePropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, newShape, oldShape, c.ShapeIndex, c.LayerIndex);
        }

        private ICommand CreateImageCommand(IxtadorImage image)
        {
            CompositeIndex c = actionReceiver.FindShapeIndex(image);
            if (c == null)
            {
                throw new ArgumentException(global::A.VH.A(33967), global::A.VH.A(34155));
            }
            return new ImageWithoutRasterPropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, image, c.ShapeIndex, c.LayerIndex);
        }

        /// <summary>
        /// This does nothing if the command is not an ImageWithoutRasterPropertyChangeCmd.
        /// CreateImageCommand always returns that type, so in practice the state after the move is
        /// always set.
        /// </summary>
        private static void UpdateImageCommand(IxtadorImage image, ICommand command)
        {
            ImageWithoutRasterPropertyChangeCmd imageCommand = command as ImageWithoutRasterPropertyChangeCmd;
            if (imageCommand != null)
            {
                imageCommand.UpdateCommandAfterImageChanged(image);
            }
        }

        #region IAction Members

        /// <summary>
        /// Nothing is drawn while aligning.
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Used to intialize the alignment operation
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14074));
            }
            this.actionReceiver = actReceiver;
            // Only shapes that are both visible and selected take part. Alignment needs at least
            // two shapes, because a single shape has nothing to line up against.
            IList<IxtadorShape> list = this.actionReceiver.SelectedShapes.Where(s => !CanvasUtil.IsShapeIsHiddenOrInHiddenLayer(s, this.actionReceiver.Document, new ShapeCompositeIndexSearcher(this.actionReceiver.Document))).ToList();
            if (list.Count > 1)
            {
                this.ArrangeShapes(list);
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                if (this.actionCompleted != null)
                {
                    // ActionResultEventArgs(false, true) is raised once the shapes have been
                    // arranged and the view refreshed. If fewer than two shapes are selected, the
                    // else branch raises (true, true) instead.
                    this.actionCompleted(this, new ActionResultEventArgs(false, true));
                }
            }
            else if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(true, true));
            }
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Called on Mouse Down
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Called on Mouse Move
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }
            // Moves are marked as handled so the canvas does not act on them while this action is
            // active.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Called on Mouse Up
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Handlers are combined through a CompareExchange retry loop. If another thread
            // changes the delegate between the read and the write, the loop retries, so a
            // concurrent add or remove is not lost.
            add
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Terminate()
        {
        }
        #endregion
    }
}
