/*
 * Draws a closed rectangular polyline around the current selection as soon as the action is
 * initialized, then makes that new outline the selection. Initialize does all the work in one
 * pass: it reads the receiver's selected shapes, gets their bounding rectangle from
 * ShapeUtil.Boundary, builds a four-vertex closed polyline, adds it to the canvas and raises
 * ActionCompleted. The draw, menu, key and mouse hooks do nothing except MouseMove, which only
 * repaints, so the action finishes without any user input.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;


namespace ScanMaster.Actions
{
    internal class SelectionBoundaryAction : IAction 
    {
        /// <summary>
        /// Set only by Initialize; MouseMove dereferences it, so it relies on Initialize having run
        /// first.
        /// </summary>
        private IActionReceiver receiver;

        public SelectionBoundaryAction()
        {
        }

        /// <summary>
        /// Raised once per Initialize call on every path when a handler is attached, including when
        /// nothing is selected or no boundary could be computed.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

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
                throw new ArgumentNullException(nameof(actReceiver));
            }

            receiver = actReceiver;
            IList<IxtadorShape> selectedShapes = receiver.SelectedShapes;
            List<ICommand> list = new List<ICommand>();
            // With nothing selected, no token is issued and no shape is made; only completion is
            // reported.
            if (selectedShapes.Count > 0)
            {
                // The token is issued before the new shape is added, so the add is recorded under
                // it. It is returned once completion has been raised, or disposed when no shape
                // was added.
                ActionToken actionToken = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId, "RectArray");
                actionToken.AddCommand(list);
                IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
                // Fills the rectangle with the selection's extents; a false result skips creating
                // the outline, and the token is disposed below.
                if (ShapeUtil.Boundary(selectedShapes, ixtadorRectangle))
                {
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)(object)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    // Vertices run lower-left, lower-right, upper-right, upper-left: extents
                    // (0,0)-(10,5) give (0,0), (10,0), (10,5), (0,5). The two corners built here
                    // get Z 0, while the cloned corners keep the rectangle's Z.
                    ixtadorPolyline.Vertices.Add(ixtadorRectangle.LowerLeftPoint.Clone());
                    ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.UpperRightPoint.X, ixtadorRectangle.LowerLeftPoint.Y, 0f));
                    ixtadorPolyline.Vertices.Add(ixtadorRectangle.UpperRightPoint.Clone());
                    ixtadorPolyline.Vertices.Add(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X, ixtadorRectangle.UpperRightPoint.Y, 0f));
                    // Marks the outline as closed so the last vertex joins back to the first,
                    // which supplies the fourth edge without a fifth vertex.
                    ixtadorPolyline.Closed = true;
                    ((IxtadorShape)ixtadorPolyline).Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
                    // Called before AddNewShapes, so any layer it activates is already in effect
                    // when the polyline is added.
                    CanvasUtil.GetLayerFromUserAndActivateAsRequired(receiver, receiver.SelectedShapes);
                    receiver.AddNewShapes((IxtadorShape)(object)ixtadorPolyline);
                    // The selection is replaced, not extended: afterwards only the new outline is
                    // selected.
                    receiver.ClearSelectedShapes();
                    receiver.AddToSelectedShapes((IxtadorShape)(object)ixtadorPolyline);
                    receiver.InvalidateView(InvalidateViewLevels.All);
                    // Completion is raised before the token is returned, so handlers run while the
                    // token is still issued.
                    if (this.ActionCompleted != null)
                    {
                        this.ActionCompleted(this, new ActionResultEventArgs());
                    }

                    receiver.UndoRedoStack.ReturnToken(actionToken);
                }
                else
                {
                    if (this.ActionCompleted != null)
                    {
                        this.ActionCompleted(this, new ActionResultEventArgs());
                    }

                    receiver.UndoRedoStack.DisposeToken(actionToken);
                }
            }
            else if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs());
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
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }

            mouseEventArgs.Handled = true;
            // Every mouse move marks the whole view for repainting.
            receiver.InvalidateView(InvalidateViewLevels.All);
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
