using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Customize;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Combines the selected closed polylines by polygon clipping (union, intersection, or the
    /// first selected minus the others) and replaces them with the result in one undo step.
    /// </summary>
    public class ClippingAction : IAction
    {
        private IActionReceiver actionReceiver;
        private ClipOperation clipOperation;

        public ClippingAction(ClipOperation clipOperation)
        {
            this.clipOperation = clipOperation;
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Needs two closed polylines at least; with fewer, or when clipping gives nothing, the
        /// action ends as terminated and the drawing is left as it was.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            actionReceiver = actReceiver;
            List<IxtadorPolyline> polylines = new List<IxtadorPolyline>();
            foreach (IxtadorShape shape in CanvasUtil.FilterLockedShapes(actionReceiver.SelectedShapes, actionReceiver))
            {
                IxtadorPolyline polyline = shape as IxtadorPolyline;
                if (polyline != null && polyline.Closed)
                {
                    polylines.Add(polyline);
                }
            }
            IList<IxtadorPolyline> result = polylines.Count > 1 ? Clip(polylines) : null;
            if (result == null || result.Count == 0)
            {
                OnActionCompleted(new ActionResultEventArgs(true));
                return;
            }
            ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, clipOperation.ToString());
            actionReceiver.DeleteShapes(polylines);
            actionReceiver.AddNewShapes(new List<IxtadorShape>(result));
            actionReceiver.UndoRedoStack.ReturnToken(token);
            actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            OnActionCompleted(new ActionResultEventArgs());
        }

        private IList<IxtadorPolyline> Clip(List<IxtadorPolyline> polylines)
        {
            if (clipOperation == ClipOperation.DifferenceAB || clipOperation == ClipOperation.DifferenceBA)
            {
                List<IxtadorPolyline> first = new List<IxtadorPolyline> { polylines[0] };
                return PolygonClipper.PolygonClip(first, polylines.GetRange(1, polylines.Count - 1), clipOperation);
            }
            return PolygonClipper.PolygonClip(polylines, clipOperation);
        }

        private void OnActionCompleted(ActionResultEventArgs e)
        {
            if (ActionCompleted != null)
            {
                ActionCompleted(this, e);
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

        public void Terminate()
        {
        }
    }
}
