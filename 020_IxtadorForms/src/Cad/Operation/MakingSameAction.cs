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
        private MakeSameSizeStyle sizeStyle;
        private IActionReceiver actionReceiver;
        private EventHandler<ActionResultEventArgs> actionCompleted;

        public MakingSameAction(MakeSameSizeStyle sizeStyle)
        {
            this.sizeStyle = sizeStyle;
        }

        private void ArrangeShapes(IList<IxtadorShape> shapes)
        {
            IList<ShapeArrangeDetails> detailsList = new List<ShapeArrangeDetails>();
            ShapeArrangeDetailsList.FillSameSize(shapes, this.sizeStyle, detailsList);
            // An empty list means no shape needs changing; no undo action is opened, so nothing
            // empty is recorded.
            if (detailsList.Count > 0)
            {
                // Every resize below is recorded under this one token, so a single undo reverts
                // all shapes at once.
                ActionToken token = UndoRedoUtil.BeginAction(ViewGroupUtil.GetUndoManager(this.actionReceiver), ViewUtil.GetView(this.actionReceiver), AppResources.GetString(50868));
                for (int index = 0; index < detailsList.Count; index++)
                {
                    ShapeArrangeDetails details = detailsList[index];
                    IxtadorShape shape = details.Shape;
                    this.ApplyDetails(shape, details, token);
                }
                // Reselect before ending the undo action so the selection change is part of the
                // same recorded step.
                ViewUtil.SelectShapes(this.actionReceiver, shapes);
                UndoRedoUtil.EndAction(ViewGroupUtil.GetUndoManager(this.actionReceiver), token);
            }
        }

        private void ApplyDetails(IxtadorShape shape, ShapeArrangeDetails details, ActionToken token)
        {
            if (details.DetailType == ShapeDetailType.Size)
            {
                // Size details without an anchor are skipped and leave the shape unchanged.
                if (details.Anchor != null)
                {
                    float width = details.Width;
                    float height = details.Height;
                    if (ShapeUtil.GetShapeType(shape) == IxtadorShapeType.Image)
                    {
                        IxtadorImage image = (IxtadorImage)shape;
                        // The image command must be created before the resize so it captures the
                        // pre-resize image; creating it afterwards would record the new size as
                        // the undo state.
                        ICommand imageCommand = this.CreateImageCommand(image);
                        ShapeUtil.Resize(shape, width, height, details.Anchor);
                        // After the resize the same command is given the new image, so undo and
                        // redo each have their own state.
                        MakingSameAction.UpdateImageCommand(image, imageCommand);
                        UndoManagerAdapter.AddCommand(token, imageCommand);
                    }
                    else
                    {
                        // The clone keeps the pre-resize state that the change command restores on
                        // undo; it must be taken before Resize mutates the shape in place.
                        IxtadorShape oldShape = ShapeUtil.Clone(shape);
                        ShapeUtil.Resize(shape, width, height, details.Anchor);
                        ICommand shapeCommand = this.CreateShapeCommand(oldShape, shape);
                        UndoManagerAdapter.AddCommand(token, shapeCommand);
                    }
                }
            }
        }

        private ICommand CreateImageCommand(IxtadorImage image)
        {
            CompositeIndex index = ZList.FindIndex(ViewUtil.GetZList(this.actionReceiver), image);
            // The image must be in the view's z-list to get a layer and shape index for the undo
            // command; otherwise this throws before any resize happens.
            if (index == null)
            {
                throw NotFound.Create(ExceptionMessageResources.GetString(33967), ExceptionMessageResources.GetString(34155));
            }
            return ShapeCommandFactory.CreateImageChangeCommand(ViewGroupUtil.GetDocument(this.actionReceiver), image, index.LayerIndex, index.ShapeIndex);
        }

        private ICommand CreateShapeCommand(IxtadorShape oldShape, IxtadorShape newShape)
        {
            CompositeIndex index = ViewLayerGroupUtil.FindIndex(this.actionReceiver, newShape);
            // Same rule as for images: the shape needs a layer and shape index, but here the
            // lookup runs after the resize, so a throw leaves the shape already resized.
            if (index == null)
            {
                throw NotFound.Create(ExceptionMessageResources.GetString(36320), ExceptionMessageResources.GetString(36498));
            }
            return ShapeCommandFactory.CreateShapeChangeCommand(ViewGroupUtil.GetDocument(this.actionReceiver), newShape, oldShape, index.LayerIndex, index.ShapeIndex);
        }

        private static void UpdateImageCommand(IxtadorImage image, ICommand command)
        {
            // Only this command type takes the new image; any other type returned by the factory
            // is recorded as created.
            ImageWithoutRasterPropertyChangeCmd imageCommand = command as ImageWithoutRasterPropertyChangeCmd;
            if (imageCommand != null)
            {
                imageCommand.SetNewImage(image);
            }
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> previous = current;
                    EventHandler<ActionResultEventArgs> combined = ((EventHandler<ActionResultEventArgs>)(System.Delegate.Combine(previous, value)));
                    // Lock-free subscribe: if another thread changed the delegate between the read
                    // and the swap, CompareExchange returns that newer value and the loop retries
                    // with it, so no concurrent subscription is lost.
                    current = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, combined, previous);
                    if ((object)current == (object)previous)
                    {
                        break;
                    }
                }
            }
            remove
            {
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> previous = current;
                    EventHandler<ActionResultEventArgs> removed = ((EventHandler<ActionResultEventArgs>)(System.Delegate.Remove(previous, value)));
                    // Same retry loop as add; Delegate.Remove returns the list unchanged when the
                    // handler is not subscribed, so removing an unknown handler is harmless.
                    current = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, removed, previous);
                    if ((object)current == (object)previous)
                    {
                        break;
                    }
                }
            }
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            // The receiver is stored and used by every later step, so it must not be null.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            this.actionReceiver = actReceiver;
            IList<IxtadorShape> shapes = ShapeVectorUtil.ToList(ViewGroupUtil.GetSelectedShapes(ViewUtil.GetSelection(this.actionReceiver), this.actionReceiver));
            // At least two shapes are needed to make them the same size; with one or none,
            // listeners get the (true, true) result and nothing is changed.
            if (shapes.Count > 1)
            {
                this.ArrangeShapes(shapes);
                ViewUtil.Invalidate(this.actionReceiver, InvalidateViewLevels.ShapeLayers);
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

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Marked handled so mouse moves are not passed on while this action is active.
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
        }
    }
}
