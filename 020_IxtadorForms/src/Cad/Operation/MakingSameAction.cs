/*
 * Resizes the selected shapes to a common size and records the change as one undoable step.
 * Initialize does all the work at once: it stores the receiver and copies the selection. When at
 * least two shapes are selected, it runs ArrangeShapes, redraws the shape layers and raises
 * ActionCompleted. ArrangeShapes gets per-shape details from ShapeArrangeUtil.MakeSameSize, and
 * ApplyDetails scales each shape and adds a command holding its state to a shared undo token. The
 * input handlers are empty except MouseMove, which marks moves as handled.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
namespace Ixtador.Forms.Cad.Operation
{
    public class MakingSameAction : IAction
    {
        private static float tolerance = 5e-06f;
        /// <summary>
        /// The style passed to MakeSameSize, fixed at construction.
        /// </summary>
        private MakeSameSizeStyle sizeStyle;
        /// <summary>
        /// Set by Initialize; ArrangeShapes and both command builders dereference it, so Initialize
        /// must run before any of them.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Backing delegate for ActionCompleted; null while nobody is subscribed.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        public MakingSameAction(MakeSameSizeStyle sizeStyle)
        {
            this.sizeStyle = sizeStyle;
        }

        /// <summary>
        /// If MakeSameSize yields no details, no token is issued and the selection is left as it
        /// was.
        /// </summary>
        private void ArrangeShapes(IList<IxtadorShape> shapes)
        {
            IList<ShapeArrangeDetails> detailsList = new List<ShapeArrangeDetails>();
            ShapeArrangeUtil.MakeSameSize(shapes, this.sizeStyle, detailsList);
            if (detailsList.Count > 0)
            {
                // Every command goes under this one token, so a single undo reverses the whole
                // resize; the token is returned only after all shapes are scaled and reselected.
                ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, global::A.VH.A(50868));
                for (int index = 0; index < detailsList.Count; index++)
                {
                    ShapeArrangeDetails details = detailsList[index];
                    IxtadorShape shape = details.Shape;
                    this.ApplyDetails(shape, details, token);
                }
                this.actionReceiver.SelectShapes(shapes);
                this.actionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// Only ScaleDetail entries are applied; other detail types fall through untouched.
        /// </summary>
        private void ApplyDetails(IxtadorShape shape, ShapeArrangeDetails details, ActionToken token)
        {
            if (details.DetailType == ShapeDetailType.ScaleDetail)
            {
                // Scale details without a reference point are skipped and leave the shape unchanged.
                if (details.ReferencePoint != null)
                {
                    float width = details.ScaleX;
                    float height = details.ScaleY;
                    if (shape.ShapeType == IxtadorShapeType.Image)
                    {
                        IxtadorImage image = (IxtadorImage)shape;
                        // The command is built from the image before scaling and updated from the
                        // same image after it, so it sees the image in both states.
                        ICommand imageCommand = this.CreateImageCommand(image);
                        shape.Scale(width, height, details.ReferencePoint);
                        MakingSameAction.UpdateImageCommand(image, imageCommand);
                        token.AddCommand(imageCommand);
                    }
                    else
                    {
                        // Scale changes the shape in place, so this clone is the only copy of the
                        // pre-scale state, and it becomes the old value in the command.
                        IxtadorShape oldShape = shape.Clone();
                        shape.Scale(width, height, details.ReferencePoint);
                        ICommand shapeCommand = this.CreateShapeCommand(oldShape, shape);
                        token.AddCommand(shapeCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the image's shape and layer index in the receiver; an image it cannot find
        /// raises ArgumentException, which propagates out of ApplyDetails and ArrangeShapes.
        /// </summary>
        private ICommand CreateImageCommand(IxtadorImage image)
        {
            CompositeIndex index = this.actionReceiver.FindShapeIndex(image);
            if (index == null)
            {
                throw new ArgumentException(global::A.VH.A(33967), global::A.VH.A(34155));
            }
            return new ImageWithoutRasterPropertyChangeCmd(this.actionReceiver.UndoRedoTargetDocumentId, image, index.ShapeIndex, index.LayerIndex);
        }

        private ICommand CreateShapeCommand(IxtadorShape oldShape, IxtadorShape newShape)
        {
            // The index is looked up from the live shape, not the clone, because only the live
            // shape is in the document.
            CompositeIndex index = this.actionReceiver.FindShapeIndex(newShape);
            if (index == null)
            {
                throw new ArgumentException(global::A.VH.A(36320), global::A.VH.A(36498));
            }
            return new ShapePropertyChangeCmd(this.actionReceiver.UndoRedoTargetDocumentId, newShape, oldShape, index.ShapeIndex, index.LayerIndex);
        }

        /// <summary>
        /// The as-cast leaves other command types alone; the commands from CreateImageCommand
        /// always match.
        /// </summary>
        private static void UpdateImageCommand(IxtadorImage image, ICommand command)
        {
            ImageWithoutRasterPropertyChangeCmd imageCommand = command as ImageWithoutRasterPropertyChangeCmd;
            if (imageCommand != null)
            {
                imageCommand.UpdateCommandAfterImageChanged(image);
            }
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Compare-exchange loop: build the combined delegate from the value read, and
                // store it only if the field still holds that value. Otherwise retry with the
                // newer value, so a concurrent subscription is not lost.
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> previous = current;
                    EventHandler<ActionResultEventArgs> combined = ((EventHandler<ActionResultEventArgs>)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, combined, previous);
                    if ((object)current == (object)previous)
                    {
                        break;
                    }
                }
            }
            remove
            {
                // Same retry loop as add, removing the handler instead of combining.
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> previous = current;
                    EventHandler<ActionResultEventArgs> removed = ((EventHandler<ActionResultEventArgs>)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, removed, previous);
                    if ((object)current == (object)previous)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing to draw, since the resize has already been applied in Initialize.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            this.actionReceiver = actReceiver;
            // A copy is taken so the list passed to MakeSameSize and SelectShapes is fixed at this
            // point.
            IList<IxtadorShape> shapes = new List<IxtadorShape>(this.actionReceiver.SelectedShapes);
            // With zero or one selected shape there is nothing to match, so nothing changes and
            // only the event fires, with its first flag set to true instead of false.
            if (shapes.Count > 1)
            {
                this.ArrangeShapes(shapes);
                // Redrawn after every arrange, even when no detail was applied.
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                if (this.actionCompleted != null)
                {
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

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Mouse moves are consumed while the action is active; a null argument throws.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Nothing to release; all state was used up in Initialize.
        /// </summary>
        public void Terminate()
        {
        }
    }
}
