using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Inserts a delay at the clicked point.
    /// </summary>
    public class DelayInsertingAction : ScanCommandInsertingAction
    {
        protected override IxtadorShape CreateShape(IxtadorPoint point)
        {
            IxtadorDelay delay = (IxtadorDelay)ShapeFactory.CreateShape(IxtadorShapeType.Delay);
            delay.X = point.X;
            delay.Y = point.Y;
            return delay;
        }
    }

    /// <summary>
    /// Inserts a wait for an input at the clicked point.
    /// </summary>
    public class WaitForIOInsertingAction : ScanCommandInsertingAction
    {
        protected override IxtadorShape CreateShape(IxtadorPoint point)
        {
            IxtadorWaitForIO waitForIO = (IxtadorWaitForIO)ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO);
            waitForIO.X = point.X;
            waitForIO.Y = point.Y;
            return waitForIO;
        }
    }

    /// <summary>
    /// Inserts a port write at the clicked point.
    /// </summary>
    public class WritePortInsertingAction : ScanCommandInsertingAction
    {
        protected override IxtadorShape CreateShape(IxtadorPoint point)
        {
            IxtadorWritePort writePort = (IxtadorWritePort)ShapeFactory.CreateShape(IxtadorShapeType.WritePort);
            writePort.X = point.X;
            writePort.Y = point.Y;
            return writePort;
        }
    }

    /// <summary>
    /// The scan command shapes (delay, wait for input, port write) are placed with one click, as
    /// a dot is: the new shape is added in its own undo step and the action completes.
    /// </summary>
    public abstract class ScanCommandInsertingAction : IAction
    {
        private IActionReceiver actionReceiver;
        private PointGettingAction pointGettingAction;

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        protected abstract IxtadorShape CreateShape(IxtadorPoint point);

        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(pointGettingAction);
            if (e.TerminationOccurred)
            {
                return;
            }
            IxtadorShape shape = CreateShape(pointGettingAction.AcquiredPoint);
            ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, shape.ShapeType.ToString());
            actionReceiver.AddNewShapes(shape);
            actionReceiver.UndoRedoStack.ReturnToken(token);
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            actionReceiver = actReceiver;
            pointGettingAction = actionReceiver.CreatePointGettingAction();
            actionReceiver.PushAction(pointGettingAction);
            pointGettingAction.ActionCompleted += OnPointGettingCompleted;
            pointGettingAction.Initialize(actionReceiver);
        }

        public void Terminate()
        {
            pointGettingAction.Terminate();
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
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
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }
    }
}
