/*
 * Lets the user reshape, move and rotate a four-corner IxtadorPolyline on the canvas while keeping
 * its sides square to the direction of edge 0-1. A left press on a corner or an edge midpoint
 * picks one of eight editing states and pushes a PointGettingAction. When that action completes,
 * EditOperationTerminated runs the matching Adjust method, which rewrites the affected corners in
 * a local frame aligned with edge 0-1, and records the change on the undo stack. Draw reads the
 * same state and repeats the same frame math in the Draw*Shadow methods to preview the edit from
 * the point action's current Point. A press on the body starts a move that MouseUp commits, a
 * double click removes or inserts a vertex, and the multi-selection members apply the same corner
 * and midpoint rules to hotspots shifted by an offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Manages editing for rectangle shape.
    /// </summary>

    public class RectangleEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Shape that every handler reads and writes. The parameterless constructor leaves it null,
        /// and almost every member dereferences it without a check, so it must be set before any
        /// event reaches this action.
        /// </summary>
        IxtadorPolyline editingRectangle;   // rectangle being editing

        /// State of a set of finite states.
        private enum EditingState
        {
            /// <summary>
            /// Idle is the only state in which a single left press can start rotating, moving or a
            /// handle edit; a double click, Escape and Terminate all come back here.
            /// </summary>
            Idle,               // Idle.
            EditingPoint0,      // Editing. Point 0
            EditingPoint3,      // Editing. Point 3
            EditingPoint2,      // Editing. Point 2
            EditingPoint1,      // Editing. Point 1
            /// <summary>
            /// Segment states are named by the two corner indices of their edge; each moves both
            /// ends of that edge across it and has its own Adjust and Draw*Shadow method.
            /// </summary>
            EditingSegment30,   // Editing. Segment 3-0
            EditingSegment23,   // Editing. Segment 2-3
            EditingSegment12,   // Editing. Segment 1-2
            EditingSegment01,   // Editing. Segment 0-1
            /// <summary>
            /// Set after an accepted handle edit or a completed rotation; Draw then shows only the
            /// handles, and a press of any non-left button returns to Idle.
            /// </summary>
            EditingDone,        // Editing Done
            /// <summary>
            /// Moving previews through movingStartPose and movingPose and is committed on MouseUp.
            /// </summary>
            Moving,             // Moving
            /// <summary>
            /// While Rotating, Draw shows only the rotation hotspots; RotationCompleted then moves
            /// on to EditingDone.
            /// </summary>
            Rotating,           // Rotating
        }

        /// <summary>
        /// Chooses which Adjust method EditOperationTerminated calls and which preview Draw paints;
        /// the eight point and segment states need editingOperation to be set, because their
        /// previews read its Point.
        /// </summary>
        private EditingState editingState;     // The editing state.
        /// <summary>
        /// Created in OnMouseLeftButtonDown, replaced after a rejected edit, and set to null by
        /// Escape. Its Point is the position that every Adjust method and every point or segment
        /// preview measures against.
        /// </summary>
        PointGettingAction editingOperation;    // The point getting action for editing the rectangle.
        /// <summary>
        /// Set on the press that starts Moving; MouseUp measures the final offset from it.
        /// </summary>
        private IxtadorPoint movingStartPose;    // The starting world position of moving.
        /// <summary>
        /// Updated on each MouseMove while Moving; only the preview uses it, because the committed
        /// move uses the MouseUp position instead.
        /// </summary>
        private IxtadorPoint movingPose;   // The world position of moving.
        /// <summary>
        /// Constructs the rectangle editing action.
        /// </summary>
        public RectangleEditingAction()
        {
            // A new action starts in Idle, so the first left press can choose between rotating, a
            // handle edit and a move.
            editingState = EditingState.Idle;
        }

        /// <summary>
        /// Constructs the rectangle editing action for the given rectangle.
        /// </summary>
        public RectangleEditingAction(IxtadorPolyline rectangle) : this()
        {
            // The rectangle is stored without a check; a null here only fails later, when a
            // handler dereferences it.
            editingRectangle = rectangle;
        }
        /// <summary>
        /// Gets or sets the rectangle being editing.
        /// </summary>
        public IxtadorPolyline EditingRectangle
        {
            get { return editingRectangle; }
            // Setting a new rectangle leaves editingState and editingOperation as they are.
            set { editingRectangle = value; }
        }

        /// <summary>
        /// Gets the rotation reference point.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            // Corner 0 is the rotation reference, handed out through Clone.
            get { return editingRectangle.Points[0].Clone(); }
        }


        /// <summary>
        /// Gets the rotation point.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            // RotationCompleted turns the rectangle about this point, so every interactive
            // rotation pivots on corner 0.
            get { return editingRectangle.Points[0].Clone(); }
        }

        /// <summary>
        /// Gets a value indicating if the shape is able to be rotate.
        /// </summary>
        public override bool ShapeRotatable
        {
            // Always true, so RotateShape is gated only by IsShapeEditable.
            get { return true; }
        }

        /// <summary>
        /// Called when editingOperation is terminated.
        /// </summary>
        /// <param name="sender">The origin of the event.</param>
        /// <param name="e">An ActionResultEventArgs that contains the event data.</param>
        private void EditOperationTerminated(object sender, ActionResultEventArgs e)
        {
            // The point action is taken off the receiver first, whether it finished normally or
            // was terminated.
            IActionReceiver.RemoveAction(editingOperation);

            // Snapshot taken before any Adjust method changes the corners; it becomes the
            // before-state of the undo command.
            IxtadorShape oldShape = editingRectangle.Clone();
            bool isEdited = false;

            // A terminated point action, for example from Escape or Terminate, leaves the shape
            // untouched and records nothing.
            if (e.TerminationOccurred == false)
            {
                // The token is issued before the outcome is known; it is either returned with a
                // command or disposed when the Adjust method rejects the result.
                ActionToken cmdToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId,
                    Strings.AC_RECTANGLE_EDITING_ACTION_NAME);

                // Each point or segment state maps to exactly one Adjust method; any other state
                // leaves isEdited false and takes the retry path below.
                switch (editingState)
                {
                    case EditingState.EditingPoint0:
                        // Corner states keep the diagonally opposite corner fixed: 0 with 2, 3
                        // with 1, 2 with 0 and 1 with 3.
                        isEdited = AdjustPoint0WithFixedPoint2();
                        break;
                    case EditingState.EditingPoint3:
                        isEdited = AdjustPoint3WithFixedPoint1();
                        break;
                    case EditingState.EditingPoint2:
                        isEdited = AdjustPoint2WithFixedPoint0();
                        break;
                    case EditingState.EditingPoint1:
                        isEdited = AdjustPoint1WithFixedPoint3();
                        break;
                    case EditingState.EditingSegment30:
                        // Segment states keep the opposite edge fixed and move only the edited
                        // edge across its own direction.
                        isEdited = AdjustSegment30WithFixedSegment12();
                        break;
                    case EditingState.EditingSegment23:
                        isEdited = AdjustSegment23WithFixedSegment01();
                        break;
                    case EditingState.EditingSegment12:
                        isEdited = AdjustSegment12WithFixedSegment30();
                        break;
                    case EditingState.EditingSegment01:
                        isEdited = AdjustSegment01WithFixedSegment23();
                        break;
                }

                if (isEdited)
                {
                    // Because EditingDone is set first, any redraw from here on takes the default
                    // branch of Draw and paints no shadow from the finished point action.
                    editingState = EditingState.EditingDone;  // Edit confirmed.

                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    // Completion is reported with the same arguments that the double-click path
                    // uses.
                    PerformActionCompleted(new ActionResultEventArgs(false, true));

                    // Receivers are notified while the rectangle already holds its new corners,
                    // before the undo command is built.
                    IActionReceiver.ShapePropertyChanged(editingRectangle);

                    // The command pairs the pre-edit clone with the live rectangle and goes onto
                    // the token, which is then handed back to the undo stack.
                    ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                    cmdToken.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(cmdToken);
                }
                else
                {
                    // A rejected edit, such as one with zero width, zero height or coinciding
                    // corners, records nothing.
                    IActionReceiver.UndoRedoStack.DisposeToken(cmdToken);

                    // A fresh point action replaces the finished one while editingState stays
                    // unchanged, so the user keeps dragging the same handle. Unlike the first one,
                    // it is initialized without an anchor.
                    editingOperation = IActionReceiver.CreatePointGettingAction();
                    editingOperation.ActionCompleted += this.EditOperationTerminated;
                    IActionReceiver.PushAction(editingOperation);
                    editingOperation.Initialize(IActionReceiver);
                }
            }
        }

        /// <summary>
        /// Draws a XOR state for the rectangle being moved.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawMovingShadow(IShapeDraw graphics)
        {
            // Offset between the press and the latest mouse position; a start of (10,10) and a
            // current position of (13,6) give dX=3 and dY=-4.
            float dX = movingPose.X - movingStartPose.X;
            float dY = movingPose.Y - movingStartPose.Y;

            IxtadorPolyline shadowRectangle = new IxtadorPolyline();
            // The preview moves a clone, so the real rectangle is moved only in MouseUp.
            shadowRectangle = (IxtadorPolyline)editingRectangle.Clone();
            shadowRectangle.Move(dX, dY);
            graphics.DrawShapes(shadowRectangle);

        }

        /// <summary>
        /// Draws a XOR state for moving the segment between point 3 and point 0.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawSegment30Shadow(IShapeDraw graphics)
        {
            // Copies of the four corners, so the preview never alters the shape.
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            // The live position of the point action, the point being dragged.
            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 3-0, the handle the user grabbed.
            IxtadorPoint rotationPoint = new IxtadorPoint((point0.X + point3.X) / 2, (point0.Y + point3.Y) / 2);

            // The orientation is the direction of edge 0-1, and every preview and Adjust method
            // uses it, so the frame follows the rectangle however it has been rotated. If corners
            // 0 and 1 coincide, Math.Atan2(0, 0) gives 0 and the world axes are used.
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // After the shift to the midpoint and the turn by -angle, edge 3-0 lies across the
            // local x-axis, so only the x part of the mouse offset matters.
            point0.Move(-rotationPoint.X, -rotationPoint.Y);
            point0.Rotate(-angle);

            point3.Move(-rotationPoint.X, -rotationPoint.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // Both ends of edge 3-0 shift by the mouse's local x. Its local y, which runs along
            // the edge, is dropped, and that keeps the corners square.
            point0.X = point0.X + editingPoint.X;
            point3.X = point3.X + editingPoint.X;

            // Turning back and then shifting back reverses the forward steps in exact reverse
            // order and returns to world coordinates.
            point0.Rotate(angle);
            point0.Move(rotationPoint.X, rotationPoint.Y);
            point3.Rotate(angle);
            point3.Move(rotationPoint.X, rotationPoint.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Corners 1 and 2 are drawn where they were.
            DrawIxtadorRectangle(graphics, point0, point1, point2, point3);

        }

        /// <summary>
        /// Draws a XOR state for moving the segment between point 2 and point 3.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawSegment23Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 2-3.
            IxtadorPoint rotationPoint = new IxtadorPoint((point2.X + point3.X) / 2, (point2.Y + point3.Y) / 2);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point2.Move(-rotationPoint.X, -rotationPoint.Y);
            point2.Rotate(-angle);

            point3.Move(-rotationPoint.X, -rotationPoint.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // Edge 2-3 runs along the local x-axis, so its ends take the mouse's local y and the x
            // part is ignored.
            point2.Y = point2.Y + editingPoint.Y;
            point3.Y = point3.Y + editingPoint.Y;


            point2.Rotate(angle);
            point2.Move(rotationPoint.X, rotationPoint.Y);
            point3.Rotate(angle);
            point3.Move(rotationPoint.X, rotationPoint.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Corners 0 and 1 are drawn where they were.
            DrawIxtadorRectangle(graphics, point0, point1, point2, point3);

        }

        /// <summary>
        /// Draws a XOR state for moving the segment between point 1 and point 2.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawSegment12Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 1-2.
            IxtadorPoint rotationPoint = new IxtadorPoint((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point1.Move(-rotationPoint.X, -rotationPoint.Y);
            point1.Rotate(-angle);

            point2.Move(-rotationPoint.X, -rotationPoint.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // Edge 1-2 lies across the local x-axis, so its ends take the mouse's local x only.
            point1.X = point1.X + editingPoint.X;
            point2.X = point2.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(rotationPoint.X, rotationPoint.Y);
            point2.Rotate(angle);
            point2.Move(rotationPoint.X, rotationPoint.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Corners 0 and 3 are drawn where they were.
            DrawIxtadorRectangle(graphics, point0, point1, point2, point3);

        }

        /// <summary>
        /// Draws a XOR state for moving the segment between point 0 and point 1.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawSegment01Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 0-1.
            IxtadorPoint rotationPoint = new IxtadorPoint((point0.X + point1.X) / 2, (point0.Y + point1.Y) / 2);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point0.Move(-rotationPoint.X, -rotationPoint.Y);
            point0.Rotate(-angle);

            point1.Move(-rotationPoint.X, -rotationPoint.Y);
            point1.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // Edge 0-1 runs along the local x-axis, so its ends take the mouse's local y only.
            point0.Y = point0.Y + editingPoint.Y;
            point1.Y = point1.Y + editingPoint.Y;


            point0.Rotate(angle);
            point0.Move(rotationPoint.X, rotationPoint.Y);
            point1.Rotate(angle);
            point1.Move(rotationPoint.X, rotationPoint.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Corners 2 and 3 are drawn where they were.
            DrawIxtadorRectangle(graphics, point0, point1, point2, point3);

        }

        /// <summary>
        /// Adjusts the segment between point 0 and point 1, keeping the segment between point 2 and point 3.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustSegment01WithFixedSegment23()
        {
            bool isEdited = false;

            // Only the two ends of edge 0-1 are copied, because only they can move.
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame matches DrawSegment01Shadow, so for the same point the committed result
            // matches the last preview.
            IxtadorPoint rotationPoint = new IxtadorPoint((point0.X + point1.X) / 2, (point0.Y + point1.Y) / 2);
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point0.Move(-rotationPoint.X, -rotationPoint.Y);
            point0.Rotate(-angle);

            point1.Move(-rotationPoint.X, -rotationPoint.Y);
            point1.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // Example with corners (0,0),(4,0),(4,2),(0,2): angle is 0 and the origin is (2,0). A
            // release at (3,-1) gives a local y of -1, so corners 0 and 1 become (0,-1) and
            // (4,-1).
            point0.Y = point0.Y + editingPoint.Y;
            point1.Y = point1.Y + editingPoint.Y;

            point0.Rotate(angle);
            point0.Move(rotationPoint.X, rotationPoint.Y);

            point1.Rotate(angle);
            point1.Move(rotationPoint.X, rotationPoint.Y);

            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // The new height runs from the moved corner 0 to the untouched corner 3. In the
            // example it is 3; dragging the edge to y=2 would put corner 0 on corner 3, give 0 and
            // reject the edit.
            if (IsHeightValid(point0, editingRectangle.Points[3]))
            {
                isEdited = true;
                // Corners are written through SetPoint on the existing point objects, and only
                // after the check passes.
                editingRectangle.Points[0].SetPoint(point0);
                editingRectangle.Points[1].SetPoint(point1);
            }
            return isEdited;
        }

        /// <summary>
        /// Adjusts the segment between point 1 and point 2, keeping the segment between point 3 and point 0.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustSegment12WithFixedSegment30()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 1-2.
            IxtadorPoint rotationPoint = new IxtadorPoint((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point1.Move(-rotationPoint.X, -rotationPoint.Y);
            point1.Rotate(-angle);

            point2.Move(-rotationPoint.X, -rotationPoint.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // With the example rectangle the origin is (4,1); a release at (6,1) gives a local x
            // of 2, so corners 1 and 2 become (6,0) and (6,2).
            point1.X = point1.X + editingPoint.X;
            point2.X = point2.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(rotationPoint.X, rotationPoint.Y);

            point2.Rotate(angle);
            point2.Move(rotationPoint.X, rotationPoint.Y);

            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Width runs from the untouched corner 0 to the new corner 1; dragging edge 1-2 onto
            // edge 3-0 makes it zero and rejects the edit.
            if (IsWidthValid(editingRectangle.Points[0], point1))
            {
                isEdited = true;
                editingRectangle.Points[1].SetPoint(point1);
                editingRectangle.Points[2].SetPoint(point2);
            }
            return isEdited;
        }

        /// <summary>
        /// Adjusts the segment between point 2 and point 3, keeping the segment between point 0 and point 1.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustSegment23WithFixedSegment01()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // Where is the rotation point
            IxtadorPoint rotationPoint = new IxtadorPoint((point2.X + point3.X) / 2, (point2.Y + point3.Y) / 2);

            // Same orientation from edge 0-1 as every other edit; the frame origin is the midpoint
            // of edge 2-3.
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point2.Move(-rotationPoint.X, -rotationPoint.Y);
            point2.Rotate(-angle);

            point3.Move(-rotationPoint.X, -rotationPoint.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // With the example rectangle the origin is (2,2); a release at (3,5) gives the local
            // point (1,3), so corners 2 and 3 become (4,5) and (0,5) and the 1 along the edge is
            // discarded.
            point2.Y = point2.Y + editingPoint.Y;
            point3.Y = point3.Y + editingPoint.Y;

            // Regain the original orientation
            point2.Rotate(angle);
            point2.Move(rotationPoint.X, rotationPoint.Y);

            point3.Rotate(angle);
            point3.Move(rotationPoint.X, rotationPoint.Y);

            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Height runs from the untouched corner 0 to the new corner 3; in the example it
            // becomes 5.
            if (IsHeightValid(editingRectangle.Points[0], point3))
            {
                isEdited = true;
                editingRectangle.Points[2].SetPoint(point2);
                editingRectangle.Points[3].SetPoint(point3);
            }

            return isEdited;
        }

        /// <summary>
        /// Adjusts the segment between point 3 and point 0, keeping the segment between point 1 and point 2.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustSegment30WithFixedSegment12()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // The frame origin is the midpoint of edge 3-0.
            IxtadorPoint rotationPoint = new IxtadorPoint((point0.X + point3.X) / 2, (point0.Y + point3.Y) / 2);
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            point0.Move(-rotationPoint.X, -rotationPoint.Y);
            point0.Rotate(-angle);

            point3.Move(-rotationPoint.X, -rotationPoint.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-rotationPoint.X, -rotationPoint.Y);
            editingPoint.Rotate(-angle);

            // With the example rectangle the origin is (0,1); a release at (-1,1) gives a local x
            // of -1, so corners 0 and 3 become (-1,0) and (-1,2).
            point0.X = point0.X + editingPoint.X;
            point3.X = point3.X + editingPoint.X;

            // Rotate back
            point0.Rotate(angle);
            point0.Move(rotationPoint.X, rotationPoint.Y);

            point3.Rotate(angle);
            point3.Move(rotationPoint.X, rotationPoint.Y);

            editingPoint.Rotate(angle);
            editingPoint.Move(rotationPoint.X, rotationPoint.Y);

            // Width runs from the new corner 0 to the untouched corner 1.
            if (IsWidthValid(point0, editingRectangle.Points[1]))
            {
                isEdited = true;
                editingRectangle.Points[0].SetPoint(point0);
                editingRectangle.Points[3].SetPoint(point3);
            }

            return isEdited;
        }

        /// <summary>
        /// Adjusts the rectangle to make point 0 arrive at the editing point, keeping point 2.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustPoint0WithFixedPoint2()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            // Orientation from edge 0-1, measured before any corner moves.
            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // The grabbed corner goes exactly to the release point; this copy is taken before
            // editingPoint is moved into the local frame.
            IxtadorPoint newPoint0 = new IxtadorPoint(editingPoint.X, editingPoint.Y, editingPoint.Z);

            // The origin is the current corner 0; corners 1 and 3 are the neighbours that must
            // follow it, and corner 2 stays put.
            point1.Move(-point0.X, -point0.Y);
            point1.Rotate(-angle);

            point3.Move(-point0.X, -point0.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-point0.X, -point0.Y);
            editingPoint.Rotate(-angle);

            // Corner 1 shares the side along edge 0-1, so it takes the local y offset; corner 3
            // shares the side across it, so it takes the local x offset. With corners
            // (0,0),(4,0),(4,2),(0,2), a release at (1,-1) gives (1,-1),(4,-1),(4,2),(1,2).
            point1.Y = point1.Y + editingPoint.Y;
            point3.X = point3.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(point0.X, point0.Y);

            point3.Rotate(angle);
            point3.Move(point0.X, point0.Y);

            //check if the new polygon is a valid polygon point sequence
            if (IsPointSequenced(newPoint0, point1, point3))
            {
                // This block is reached only when the new corner 0 differs from both new
                // neighbours; a release at (4,1) would move corner 1 to (4,1) as well, leave zero
                // width and skip it.
                isEdited = true;
                editingRectangle.Points[0].SetPoint(newPoint0);
                editingRectangle.Points[3].SetPoint(point3);
                editingRectangle.Points[1].SetPoint(point1);
            }

            return isEdited;
        }

        /// <summary>
        /// Adjusts the rectangle to make point 1 arrive at the editing point, keeping point 3.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustPoint1WithFixedPoint3()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            IxtadorPoint newPoint1 = new IxtadorPoint(editingPoint.X, editingPoint.Y, editingPoint.Z);

            // The origin is the current corner 1; its neighbours 0 and 2 follow it, and corner 3
            // stays put.
            point0.Move(-point1.X, -point1.Y);
            point0.Rotate(-angle);

            point2.Move(-point1.X, -point1.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-point1.X, -point1.Y);
            editingPoint.Rotate(-angle);

            // Corner 0 takes the local y offset and corner 2 the local x offset; with the example
            // rectangle, a release at (5,-1) gives (0,-1),(5,-1),(5,2),(0,2).
            point0.Y = point0.Y + editingPoint.Y;
            point2.X = point2.X + editingPoint.X;

            point0.Rotate(angle);
            point0.Move(point1.X, point1.Y);

            point2.Rotate(angle);
            point2.Move(point1.X, point1.Y);

            //check if the new polygon is a valid polygon point sequence
            if (IsPointSequenced(point0, newPoint1, editingRectangle.Points[3]))
            {
                // The check runs from the new corner 0 to the new corner 1 and the untouched
                // corner 3.
                isEdited = true;
                editingRectangle.Points[1].SetPoint(newPoint1);
                editingRectangle.Points[2].SetPoint(point2);
                editingRectangle.Points[0].SetPoint(point0);
            }

            return isEdited;
        }

        /// <summary>
        /// Adjusts the rectangle to make point 2 arrive at the editing point, keeping point 0.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustPoint2WithFixedPoint0()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            IxtadorPoint newPoint2 = new IxtadorPoint(editingPoint.X, editingPoint.Y, editingPoint.Z);

            // The origin is the current corner 2; its neighbours 1 and 3 follow it, and corner 0
            // stays put.
            point1.Move(-point2.X, -point2.Y);
            point1.Rotate(-angle);

            point3.Move(-point2.X, -point2.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-point2.X, -point2.Y);
            editingPoint.Rotate(-angle);

            // Corner 3 takes the local y offset and corner 1 the local x offset; with the example
            // rectangle, a release at (5,3) gives (0,0),(5,0),(5,3),(0,3).
            point3.Y = point3.Y + editingPoint.Y;
            point1.X = point1.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(point2.X, point2.Y);

            point3.Rotate(angle);
            point3.Move(point2.X, point2.Y);

            //check if the new polygon is a valid polygon point sequence
            if (IsPointSequenced(point0, point1, point3))
            {
                // The check runs from corner 0 to the new corners 1 and 3; newPoint2 is written
                // without being compared.
                isEdited = true;
                editingRectangle.Points[2].SetPoint(newPoint2);
                editingRectangle.Points[3].SetPoint(point3);
                editingRectangle.Points[1].SetPoint(point1);
            }
            return isEdited;
        }

        /// <summary>
        /// Adjusts the rectangle to make point 3 arrive at the editing point, keeping point 1.
        /// </summary>
        /// <returns>true - the rectangle is edited, false - otherwise.</returns>
        private bool AdjustPoint3WithFixedPoint1()
        {
            bool isEdited = false;

            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            IxtadorPoint newPoint3 = new IxtadorPoint(editingPoint.X, editingPoint.Y, editingPoint.Z);

            // The origin is the current corner 3; its neighbours 0 and 2 follow it, and corner 1
            // stays put.
            point0.Move(-point3.X, -point3.Y);
            point0.Rotate(-angle);

            point2.Move(-point3.X, -point3.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-point3.X, -point3.Y);
            editingPoint.Rotate(-angle);

            // Corner 2 takes the local y offset and corner 0 the local x offset; with the example
            // rectangle, a release at (-1,3) gives (-1,0),(4,0),(4,3),(-1,3).
            point2.Y = point2.Y + editingPoint.Y;
            point0.X = point0.X + editingPoint.X;

            point0.Rotate(angle);
            point0.Move(point3.X, point3.Y);

            point2.Rotate(angle);
            point2.Move(point3.X, point3.Y);

            //check if the new polygon is a valid polygon point sequence
            if (IsPointSequenced(point0, point1, newPoint3))
            {
                // The check runs from the new corner 0 to the untouched corner 1 and the new
                // corner 3.
                isEdited = true;
                editingRectangle.Points[3].SetPoint(newPoint3);
                editingRectangle.Points[2].SetPoint(point2);
                editingRectangle.Points[0].SetPoint(point0);
            }

            return isEdited;
        }

        /// <summary>
        /// Draws a XOR state for moving point 0.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawPoint0Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // Same transformation as AdjustPoint0WithFixedPoint2, but on copies and with no
            // validity check, so the preview is drawn even when the shape would collapse.
            point1.Move(-point0.X, -point0.Y);
            point1.Rotate(-angle);

            point3.Move(-point0.X, -point0.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-point0.X, -point0.Y);
            editingPoint.Rotate(-angle);

            point1.Y = point1.Y + editingPoint.Y;
            point3.X = point3.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(point0.X, point0.Y);
            point3.Rotate(angle);
            point3.Move(point0.X, point0.Y);
            editingPoint.Rotate(angle);
            // After the round trip, editingPoint is back in world coordinates; it is drawn in
            // place of corner 0.
            editingPoint.Move(point0.X, point0.Y);

            DrawIxtadorRectangle(graphics, editingPoint, point1, point2, point3);
        }

        /// <summary>
        /// Draws a XOR state for moving point 1.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawPoint1Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // Same transformation as AdjustPoint1WithFixedPoint3, on copies and without the check.
            point0.Move(-point1.X, -point1.Y);
            point0.Rotate(-angle);

            point2.Move(-point1.X, -point1.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-point1.X, -point1.Y);
            editingPoint.Rotate(-angle);

            point0.Y = point0.Y + editingPoint.Y;
            point2.X = point2.X + editingPoint.X;

            point0.Rotate(angle);
            point0.Move(point1.X, point1.Y);
            point2.Rotate(angle);
            point2.Move(point1.X, point1.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(point1.X, point1.Y);

            // The dragged point stands in for corner 1, and corner 3 keeps its place.
            DrawIxtadorRectangle(graphics, point0, editingPoint, point2, point3);
        }

        /// <summary>
        /// Draws a XOR state for moving point 2.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawPoint2Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // Same transformation as AdjustPoint2WithFixedPoint0, on copies and without the check.
            point1.Move(-point2.X, -point2.Y);
            point1.Rotate(-angle);

            point3.Move(-point2.X, -point2.Y);
            point3.Rotate(-angle);

            editingPoint.Move(-point2.X, -point2.Y);
            editingPoint.Rotate(-angle);

            point3.Y = point3.Y + editingPoint.Y;
            point1.X = point1.X + editingPoint.X;

            point1.Rotate(angle);
            point1.Move(point2.X, point2.Y);
            point3.Rotate(angle);
            point3.Move(point2.X, point2.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(point2.X, point2.Y);

            // The dragged point stands in for corner 2, and corner 0 keeps its place.
            DrawIxtadorRectangle(graphics, point0, point1, editingPoint, point3);
        }

        /// <summary>
        /// Draws a XOR state for moving point 3.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private void DrawPoint3Shadow(IShapeDraw graphics)
        {
            IxtadorPoint point0 = new IxtadorPoint(editingRectangle.Points[0]);
            IxtadorPoint point1 = new IxtadorPoint(editingRectangle.Points[1]);
            IxtadorPoint point2 = new IxtadorPoint(editingRectangle.Points[2]);
            IxtadorPoint point3 = new IxtadorPoint(editingRectangle.Points[3]);

            IxtadorPoint editingPoint = new IxtadorPoint(editingOperation.Point);

            float angle = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

            // Same transformation as AdjustPoint3WithFixedPoint1, on copies and without the check.
            point0.Move(-point3.X, -point3.Y);
            point0.Rotate(-angle);

            point2.Move(-point3.X, -point3.Y);
            point2.Rotate(-angle);

            editingPoint.Move(-point3.X, -point3.Y);
            editingPoint.Rotate(-angle);

            point2.Y = point2.Y + editingPoint.Y;
            point0.X = point0.X + editingPoint.X;

            point0.Rotate(angle);
            point0.Move(point3.X, point3.Y);
            point2.Rotate(angle);
            point2.Move(point3.X, point3.Y);
            editingPoint.Rotate(angle);
            editingPoint.Move(point3.X, point3.Y);

            // The dragged point stands in for corner 3, and corner 1 keeps its place.
            DrawIxtadorRectangle(graphics, point0, point1, point2, editingPoint);
        }

        /// <summary>
        /// Draws the four sides of a rectangle.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        private static void DrawIxtadorRectangle(IShapeDraw graphics, IxtadorPoint point0, IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3)
        {
            // Always four lines closing back to the first point, whatever the polyline's point
            // count or IsClosed flag.
            graphics.DrawLine(point0, point1);
            graphics.DrawLine(point1, point2);
            graphics.DrawLine(point2, point3);
            graphics.DrawLine(point3, point0);
        }

        /// <summary>
        /// Starts editing when a corner or a segment middle point of the rectangle is hit.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        private void OnMouseLeftButtonDown(CanvasMouseEventArgs mouseEventArgs)
        {
            bool isHit = false;
            IxtadorPoint anchor = new IxtadorPoint();

            // Each index checks its corner first and then the midpoint of the edge to the next
            // corner, with the last edge wrapping to corner 0; the first hit in that order wins.
            for (int i = 0; i < editingRectangle.Points.Count; i++)
            {
                if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, editingRectangle.Points[i]))
                {
                    // Only corner indices 0 to 3 have a state; a hit at a higher index leaves
                    // editingState unchanged but still counts as a hit.
                    switch (i)
                    {
                        case 0:
                            editingState = EditingState.EditingPoint0;
                            break;
                        case 1:
                            editingState = EditingState.EditingPoint1;
                            break;
                        case 2:
                            editingState = EditingState.EditingPoint2;
                            break;
                        case 3:
                            editingState = EditingState.EditingPoint3;
                            break;
                    }
                    isHit = true;
                    // The anchor is the exact handle position, used below to seed the point action
                    // and place the cursor.
                    anchor.SetPoint(editingRectangle.Points[i]);
                    break;
                }

                IxtadorPoint adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, adjacentPoint))
                {
                    // Midpoint i belongs to the edge from corner i to corner i+1, so 0 is edge 0-1
                    // and 3 is the closing edge 3-0.
                    switch (i)
                    {
                        case 0:
                            editingState = EditingState.EditingSegment01;
                            break;
                        case 1:
                            editingState = EditingState.EditingSegment12;
                            break;
                        case 2:
                            editingState = EditingState.EditingSegment23;
                            break;
                        case 3:
                            editingState = EditingState.EditingSegment30;
                            break;
                    }
                    isHit = true;
                    anchor.SetPoint(adjacentPoint);
                    break;
                }
            }

            if (isHit)
            {
                // The point action is pushed onto the receiver and started at the anchor, and its
                // completion is routed to EditOperationTerminated.
                editingOperation = IActionReceiver.CreatePointGettingAction();
                editingOperation.ActionCompleted += this.EditOperationTerminated;
                IActionReceiver.PushAction(editingOperation);
                editingOperation.Initialize(IActionReceiver, anchor);
                // Its Point starts on the handle itself, so the first preview draws the rectangle
                // unchanged: the local offset is (0,0).
                editingOperation.Point.SetPoint(anchor);
                // The cursor is placed on the handle, so the drag starts exactly there.
                IActionReceiver.SetCursorPosition(anchor.X, anchor.Y);
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Removes the vertex under the mouse, or inserts a vertex on the segment under the mouse.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        private void OnMouseDoubleClick(CanvasMouseEventArgs mouseEventArgs)
        {
            // Half the hotspot size, converted from pixels to world units, limits how far a click
            // may be from a segment for an insert.
            float tolerance = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize) / 2;
            int removedIndex = -1;
            bool isRemoved = false;
            bool isInserted = false;
            int i = 0;
            // Snapshot taken before any removal or insertion; it is the before-state of the undo
            // command.
            IxtadorShape oldShape = editingRectangle.Clone();

            // A vertex is removed only while more than two remain, so a double click never leaves
            // fewer than two points.
            if (editingRectangle.Points.Count > 2)
            {
                // The first vertex whose hotspot contains the click is the one removed.
                while (i < editingRectangle.Points.Count)
                {
                    if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, editingRectangle.Points[i]))
                    {
                        removedIndex = i;
                        break;
                    }
                    i++;
                }

                if (removedIndex >= 0)
                {
                    editingRectangle.Points.RemoveAt(removedIndex);
                    isRemoved = true;
                }
            }

            // Insertion is tried only when nothing was removed, so one double click makes at most
            // one change.
            if (!isRemoved)
            {
                // Open segments from i to i+1 are tested in order, and the first one near enough
                // gets the new vertex between its ends.
                for (i = 0; i < editingRectangle.Points.Count - 1; i++)
                {
                    float segmentX = editingRectangle.Points[i + 1].X - editingRectangle.Points[i].X;
                    float segmentY = editingRectangle.Points[i + 1].Y - editingRectangle.Points[i].Y;
                    float offsetX = mouseEventArgs.WorldX - editingRectangle.Points[i].X;
                    float offsetY = mouseEventArgs.WorldY - editingRectangle.Points[i].Y;
                    // The dot product projects the click onto the segment; it must lie above 0 and
                    // below the squared length so that the foot falls strictly between the two
                    // ends.
                    float dotProduct = segmentX * offsetX + segmentY * offsetY;
                    if (dotProduct > 0)
                    {
                        float squaredLength = segmentX * segmentX + segmentY * segmentY;
                        if (squaredLength > dotProduct)
                        {
                            // Example: segment (0,0)-(4,0) and a click at (1,0.1) give dot 4,
                            // squared length 16, ratio 0.25 and foot (1,0). The foot is 0.1 from
                            // the click and is inserted when the tolerance exceeds that.
                            float ratio = dotProduct / squaredLength;
                            IxtadorPoint footPoint = new IxtadorPoint(ratio * segmentX + editingRectangle.Points[i].X, ratio * segmentY + editingRectangle.Points[i].Y);
                            if (footPoint.Distance(mouseEventArgs.WorldX, mouseEventArgs.WorldY) < tolerance)
                            {
                                // The foot point, not the click, becomes the vertex, so the
                                // outline keeps its path.
                                editingRectangle.Points.Insert(i + 1, footPoint);
                                isInserted = true;
                                break;
                            }
                        }
                    }
                }

                // For a closed polyline, the edge from the last vertex back to vertex 0 is tested
                // last, with the same projection.
                if (editingRectangle.IsClosed && !isInserted)
                {
                    int lastIndex = editingRectangle.Points.Count - 1;
                    float segmentX = editingRectangle.Points[0].X - editingRectangle.Points[lastIndex].X;
                    float segmentY = editingRectangle.Points[0].Y - editingRectangle.Points[lastIndex].Y;
                    float offsetX = mouseEventArgs.WorldX - editingRectangle.Points[lastIndex].X;
                    float offsetY = mouseEventArgs.WorldY - editingRectangle.Points[lastIndex].Y;
                    float dotProduct = segmentX * offsetX + segmentY * offsetY;
                    if (dotProduct > 0)
                    {
                        float squaredLength = segmentX * segmentX + segmentY * segmentY;
                        if (squaredLength > dotProduct)
                        {
                            float ratio = dotProduct / squaredLength;
                            IxtadorPoint footPoint = new IxtadorPoint(ratio * segmentX + editingRectangle.Points[lastIndex].X, ratio * segmentY + editingRectangle.Points[lastIndex].Y);
                            if (footPoint.Distance(mouseEventArgs.WorldX, mouseEventArgs.WorldY) < tolerance)
                            {
                                // Appending puts the vertex after the last one, which places it on
                                // the closing edge between the last vertex and vertex 0.
                                editingRectangle.Points.Add(footPoint);
                                isInserted = true;
                            }
                        }
                    }
                }
            }

            // Both flags are already computed, so the non-short-circuit | behaves like ||.
            if (isInserted | isRemoved)
            {
                ActionToken cmdToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId,
                    Strings.AC_RECTANGLE_EDITING_ACTION_NAME);

                // Every associated hatch is flagged for recalculation and has its boundary list
                // cleared and re-added. The association commands and a HatchAssociationRemoveCmd
                // with the old and new boundary lists go onto the same token as the shape command.
                foreach (IShapeAssociationHandler handler in IActionReceiver.Document.ShapeAssociations.GetHandlers(editingRectangle))
                {
                    if (handler.AssociatedShape.ShapeType == IxtadorShapeType.Hatch)
                    {
                        IxtadorHatch hatch = (IxtadorHatch)handler.AssociatedShape;
                        hatch.Recalculated = false;
                        ReadOnlyCollection<IxtadorShape> oldBoundaries = hatch.BoundaryShapeList;
                        hatch.ClearBoundaryShapes();
                        hatch.AddBoundaryShapes(new List<IxtadorShape>(oldBoundaries));
                        IList<ICommand> associationCommands = IActionReceiver.Document.ShapeAssociations.ShapePropertyChanged(hatch, IActionReceiver.UndoRedoTargetDocumentId);
                        ICommand hatchCommand = new HatchAssociationRemoveCmd(IActionReceiver.UndoRedoTargetDocumentId, IActionReceiver.Document, hatch, oldBoundaries, hatch.BoundaryShapeList);
                        cmdToken.AddCommand(associationCommands);
                        cmdToken.AddCommand(hatchCommand);
                    }
                }

                // A PolylineManipulator is attached after the vertex count changes.
                editingRectangle.Manipulator = new PolylineManipulator();
                mouseEventArgs.Handled = true;
                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                PerformActionCompleted(new ActionResultEventArgs(false, true));
                IActionReceiver.ShapePropertyChanged(editingRectangle);

                // The shape command follows the hatch commands on the same token, so one undo step
                // covers both.
                ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                cmdToken.AddCommand(cmd);
                IActionReceiver.UndoRedoStack.ReturnToken(cmdToken);
            }
        }

        /// <summary>
        /// Checks that the origin differs from both other points.
        /// </summary>
        /// <returns>true - the point sequence is valid, false - otherwise.</returns>
        private static bool IsPointSequenced(IxtadorPoint origin, IxtadorPoint first, IxtadorPoint second)
        {
            bool isSequenced = false;
            // Both distances must be strictly positive, so any nonzero separation passes, however
            // small.
            float firstDistance = Math.Abs(IxtadorPoint.Distance(origin, first));
            float secondDistance = Math.Abs(IxtadorPoint.Distance(origin, second));
            if (firstDistance > 0 && secondDistance > 0)
            {
                isSequenced = true;
            }
            return isSequenced;
        }

        /// <summary>
        /// Checks that the rectangle keeps a width.
        /// </summary>
        /// <returns>true - the width is valid, false - otherwise.</returns>
        private static bool IsWidthValid(IxtadorPoint start, IxtadorPoint end)
        {
            bool isValid = false;
            // Width is the distance between the two ends of a side; only a distance of exactly 0
            // fails.
            if (Math.Abs(IxtadorPoint.Distance(start, end)) > 0)
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Checks that the rectangle keeps a height.
        /// </summary>
        /// <returns>true - the height is valid, false - otherwise.</returns>
        private static bool IsHeightValid(IxtadorPoint start, IxtadorPoint end)
        {
            bool isValid = false;
            // Same test as IsWidthValid; callers pass corners 0 and 3, the side across edge 0-1.
            if (Math.Abs(IxtadorPoint.Distance(start, end)) > 0)
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Moves the selected hotspots by (dx,dy) if the resulting rectangle stays valid.
        /// </summary>
        /// <param name="dx">amount of offset along x-axis in world coordinate</param>
        /// <param name="dy">amount of offset along y-axis in world coordinate</param>
        /// <returns>true - the rectangle is adjusted, false - otherwise.</returns>
        private bool AdjustHotspotsPosition(float dx, float dy)
        {
            bool isAdjusted = false;

            // A shape that IsShapeEditable rejects is left unchanged, and false is returned.
            if (IsShapeEditable(editingRectangle))
            {
                int currentHotSpot;
                bool isValid = false;
                // All corners are cloned into editingPoints, and every selected hotspot edits
                // these clones, so the rectangle changes once at the end and only when the result
                // is valid.
                List<IxtadorPoint> editingPoints = new List<IxtadorPoint>();
                foreach (IxtadorPoint rectanglePoint in editingRectangle.Points)
                {
                    editingPoints.Add(rectanglePoint.Clone());
                }

                // Hotspot indices below the point count are corners; index Count+i is the midpoint
                // of edge i to i+1, so for four points index 5 is edge 1-2.
                for (int i = 0; i < SelectedHotspots.Count; i++)
                {
                    int pointCount = editingRectangle.Points.Count;

                    if (SelectedHotspots[i].Index > pointCount - 1)//adjacent points;
                    {
                        currentHotSpot = SelectedHotspots[i].Index - pointCount;
                        int firstHotSpot = currentHotSpot;
                        int nextHotSpot = (currentHotSpot + 1) % pointCount;

                        // The midpoint comes from the unmodified rectangle, while the angle below
                        // comes from editingPoints, which earlier selected hotspots in this loop
                        // may already have changed.
                        IxtadorPoint midPoint = IxtadorPoint.Middle(editingRectangle.Points[firstHotSpot], editingRectangle.Points[nextHotSpot]);
                        IxtadorPoint editingPoint = midPoint.Clone();
                        editingPoint.Move(dx, dy);

                        float angle = (float)Math.Atan2(editingPoints[1].Y - editingPoints[0].Y, editingPoints[1].X - editingPoints[0].X);

                        editingPoints[firstHotSpot].Move(-midPoint.X, -midPoint.Y);
                        editingPoints[firstHotSpot].Rotate(-angle);

                        editingPoints[nextHotSpot].Move(-midPoint.X, -midPoint.Y);
                        editingPoints[nextHotSpot].Rotate(-angle);

                        editingPoint.Move(-midPoint.X, -midPoint.Y);
                        editingPoint.Rotate(-angle);

                        // Edges 0-1 and 2-3 run along the local x-axis and take the local y
                        // offset; edges 1-2 and 3-0 take the local x offset. With
                        // (0,0),(4,0),(4,2),(0,2), index 6 and offset (1,3) move corners 2 and 3
                        // to (4,5) and (0,5).
                        if (firstHotSpot == 0 || firstHotSpot == 2)
                        {
                            editingPoints[firstHotSpot].Y = editingPoints[firstHotSpot].Y + editingPoint.Y;
                            editingPoints[nextHotSpot].Y = editingPoints[nextHotSpot].Y + editingPoint.Y;
                        }
                        else
                        {
                            editingPoints[firstHotSpot].X = editingPoints[firstHotSpot].X + editingPoint.X;
                            editingPoints[nextHotSpot].X = editingPoints[nextHotSpot].X + editingPoint.X;
                        }

                        editingPoints[firstHotSpot].Rotate(angle);
                        editingPoints[firstHotSpot].Move(midPoint.X, midPoint.Y);

                        editingPoints[nextHotSpot].Rotate(angle);
                        editingPoints[nextHotSpot].Move(midPoint.X, midPoint.Y);

                        editingPoint.Rotate(angle);
                        editingPoint.Move(midPoint.X, midPoint.Y);

                        // The width or height test matches the axis along which the edge moved.
                        if (firstHotSpot == 0 || firstHotSpot == 2)
                        {
                            isValid = IsHeightValid(editingPoints[0], editingPoints[3]);
                        }
                        else
                        {
                            isValid = IsWidthValid(editingPoints[0], editingPoints[1]);
                        }
                    }
                    else//hotspot itself
                    {
                        currentHotSpot = SelectedHotspots[i].Index;

                        IxtadorPoint editingPoint = editingRectangle.Points[currentHotSpot].Clone();
                        editingPoint.Move(dx, dy);

                        // Neighbours wrap around: for corner 0 of four points the previous corner
                        // is 3, and the next corner after 3 is 0.
                        int previousHotSpot = (currentHotSpot + pointCount - 1) % pointCount;
                        int nextHotSpot = (currentHotSpot + 1) % pointCount;

                        float angle = (float)Math.Atan2(editingPoints[1].Y - editingPoints[0].Y, editingPoints[1].X - editingPoints[0].X);

                        editingPoints[previousHotSpot].Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                        editingPoints[previousHotSpot].Rotate(-angle);

                        editingPoints[nextHotSpot].Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                        editingPoints[nextHotSpot].Rotate(-angle);

                        editingPoint.Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                        editingPoint.Rotate(-angle);

                        // When the previous corner is 0 or 2, so the current one is 1 or 3, the
                        // previous corner takes the local y and the next the local x, as in
                        // AdjustPoint1WithFixedPoint3 and AdjustPoint3WithFixedPoint1. Otherwise
                        // the roles swap, as in the point 0 and point 2 methods.
                        if (previousHotSpot == 0 || previousHotSpot == 2)
                        {
                            editingPoints[previousHotSpot].Y = editingPoints[previousHotSpot].Y + editingPoint.Y;
                            editingPoints[nextHotSpot].X = editingPoints[nextHotSpot].X + editingPoint.X;
                        }
                        else
                        {
                            editingPoints[previousHotSpot].X = editingPoints[previousHotSpot].X + editingPoint.X;
                            editingPoints[nextHotSpot].Y = editingPoints[nextHotSpot].Y + editingPoint.Y;
                        }

                        editingPoints[previousHotSpot].Rotate(angle);
                        editingPoints[previousHotSpot].Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                        editingPoints[nextHotSpot].Rotate(angle);
                        editingPoints[nextHotSpot].Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                        editingPoint.Rotate(angle);
                        editingPoint.Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                        // After the round trip, editingPoint sits at the corner's original
                        // position plus (dx, dy), and it replaces that entry.
                        editingPoints[currentHotSpot] = editingPoint;

                        // isValid is reassigned on every pass, so the value tested below comes
                        // from the last selected hotspot.
                        isValid = IsPointSequenced(editingPoints[0], editingPoints[1], editingPoints[3]);
                    }
                }

                if (isValid)
                {
                    // All points are written in one pass with SetPoint once the result is valid.
                    for (int i = 0; i < editingRectangle.Points.Count; i++)
                    {
                        editingRectangle.Points[i].SetPoint(editingPoints[i]);
                    }
                    isAdjusted = true;
                }
            }

            return isAdjusted;
        }

        /// <summary>
        /// Draws a XOR state for the rectangle shape.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        public override void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            // minSize, second and second2 are passed to DrawHotspot: second is the hotspot size in
            // world units, minSize is used for ordinary handles and second2 for the handle being
            // edited.
            int minSize = IActionReceiver.Environment.EditableHotspotColor;
            float second = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            int second2 = IActionReceiver.Environment.EditingSelectedHotspotColor;
            IxtadorPoint anchor = null;
            // While rotating, only the rotation hotspots are drawn, and the outline and handles
            // are skipped.
            if (editingState == EditingState.Rotating)
            {
                DrawRotationSupportedHotspots(graphics, true);
            }
            else
            {
                // cornerPoint holds the midpoint of edge i to i+1, with the last edge wrapping to
                // corner 0; every corner and midpoint handle is drawn before the state-specific
                // part.
                for (int i = 0; i < editingRectangle.Points.Count; i++)
                {
                    graphics.DrawHotspot(editingRectangle.Points[i], second, minSize);
                    IxtadorPoint cornerPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);
                    graphics.DrawHotspot(cornerPoint, second, minSize);
                }
                // Each point or segment state draws its preview from editingOperation.Point and
                // repaints the grabbed handle with second2.
                switch (editingState)
                {
                    case EditingState.EditingPoint0:
                        DrawPoint0Shadow(graphics);
                        graphics.DrawHotspot(editingRectangle.Points[0], second, second2);
                        break;
                    case EditingState.EditingPoint3:
                        DrawPoint3Shadow(graphics);
                        graphics.DrawHotspot(editingRectangle.Points[3], second, second2);
                        break;
                    case EditingState.EditingPoint2:
                        DrawPoint2Shadow(graphics);
                        graphics.DrawHotspot(editingRectangle.Points[2], second, second2);
                        break;
                    case EditingState.EditingPoint1:
                        DrawPoint1Shadow(graphics);
                        graphics.DrawHotspot(editingRectangle.Points[1], second, second2);
                        break;
                    case EditingState.EditingSegment30:
                        DrawSegment30Shadow(graphics);
                        anchor = IxtadorPoint.Middle(editingRectangle.Points[3], editingRectangle.Points[0]);
                        graphics.DrawHotspot(anchor, second, second2);
                        break;
                    case EditingState.EditingSegment23:
                        DrawSegment23Shadow(graphics);
                        anchor = IxtadorPoint.Middle(editingRectangle.Points[2], editingRectangle.Points[3]);
                        graphics.DrawHotspot(anchor, second, second2);
                        break;
                    case EditingState.EditingSegment12:
                        DrawSegment12Shadow(graphics);
                        anchor = IxtadorPoint.Middle(editingRectangle.Points[1], editingRectangle.Points[2]);
                        graphics.DrawHotspot(anchor, second, second2);
                        break;
                    case EditingState.EditingSegment01:
                        DrawSegment01Shadow(graphics);
                        anchor = IxtadorPoint.Middle(editingRectangle.Points[0], editingRectangle.Points[1]);
                        graphics.DrawHotspot(anchor, second, second2);
                        break;
                    // Only Idle draws the shape itself, the rotation hotspots in their inactive
                    // form, and the editing boundary.
                    case EditingState.Idle:
                        graphics.DrawShapes(editingRectangle);
                        DrawRotationSupportedHotspots(graphics, false);
                        DrawEditingShapeBoundary(graphics, editingRectangle);
                        break;
                    case EditingState.Moving:
                        DrawMovingShadow(graphics);
                        break;
                    // EditingDone draws only the handles painted above.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Appends context menus to context menu of 'Minimum Area Rectangle'.
        /// </summary>
        /// <param name="menus">The context menu.</param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds nothing beyond the base menu.
            base.AppendToContextMenu(menus);
        }

        /// <summary>
        /// Handles key down.
        /// </summary>
        /// <param name="keyEventArgs">The event arguments.</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.INPUT_EVENT_ARGUMENTS_MISSING);
            }

            // Escape cancels whatever is in progress; in Idle it is ignored and the event stays
            // unhandled.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (editingState != EditingState.Idle)
                {
                    // Only the eight point and segment states own a live point action that must be
                    // terminated.
                    if (editingState == EditingState.EditingPoint0 || editingState == EditingState.EditingPoint1 || editingState == EditingState.EditingPoint3 || editingState == EditingState.EditingPoint2 || editingState == EditingState.EditingSegment01 || editingState == EditingState.EditingSegment23 || editingState == EditingState.EditingSegment30 || editingState == EditingState.EditingSegment12)
                    {
                        editingOperation.Terminate();
                    }
                    // Completion is reported as terminated, then the state, the point action and
                    // the cursor are reset and the shape layers redrawn.
                    PerformActionCompleted(new ActionResultEventArgs(true));
                    editingState = EditingState.Idle;
                    editingOperation = null;
                    IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    keyEventArgs.Handled = true;
                    return;
                }
            }
            else
            {
                // Any key other than Escape is passed to Nudge with this rectangle.
                Nudge(keyEventArgs, editingRectangle);
            }
        }

        /// <summary>
        /// Handles key up.
        /// </summary>
        /// <param name="keyEventArgs">The event arguments.</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// When mouse down:
        /// If it is left-buttoned:
        ///     If the shape has been placed, check:
        ///         If the double-clicking inserts or removes a vertex.
        ///         If the mouse is clicking within the rotation area, set the state to rotation
        ///         If the mouse is clicking to a hotspot, set the state to editing.
        ///         If the mouse is clicking to the shape, set the state to moving.
        /// Otherwise a finished edit returns to idle.
        /// </summary>
        /// <param name="mouseEventArgs">The arguments.</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.INPUT_EVENT_ARGUMENTS_MISSING);
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // Left presses on a shape that is not editable change nothing here, but
                // base.MouseDown still runs.
                if (this.IsShapeEditable(editingRectangle))
                {
                    // A double click first drops back to Idle, abandoning any pending state, then
                    // tries a vertex removal or insertion.
                    if (mouseEventArgs.Clicks == 2)
                    {
                        editingState = EditingState.Idle;
                        OnMouseDoubleClick(mouseEventArgs);
                    }
                    else
                    {
                        // A single press starts something only from Idle; in any other state it
                        // leaves the state as it is.
                        if (editingState == EditingState.Idle)
                        {
                            // Rotation is tested first, so a press in the rotation area takes
                            // priority over handles and the outline.
                            if (CanRotate(mouseEventArgs))
                            {
                                editingState = EditingState.Rotating;
                                mouseEventArgs.Handled = true;
                            }
                            else
                            {
                                // A press that is both near the outline and on a handle starts a
                                // handle edit.
                                if (OnShape(mouseEventArgs.WorldX, mouseEventArgs.WorldY) &&
                                    OnHotspots(mouseEventArgs.WorldX, mouseEventArgs.WorldY))
                                {
                                    OnMouseLeftButtonDown(mouseEventArgs);
                                }
                                else if ((Control.ModifierKeys & Keys.Shift) == 0)
                                {
                                    // Away from the handles, a press on the outline without Shift
                                    // starts a move; with Shift held, nothing starts.
                                    if (OnShape(mouseEventArgs.WorldX, mouseEventArgs.WorldY))
                                    {
                                        editingState = EditingState.Moving;
                                        movingStartPose = new IxtadorPoint(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
                                        movingPose = new IxtadorPoint(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
                                        mouseEventArgs.Handled = true;
                                        IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                                    }
                                }
                            }
                        }
                    }

                    // This overwrites the Handled values set above: a left press counts as handled
                    // exactly when a state other than Idle is active afterwards.
                    mouseEventArgs.Handled = editingState != EditingState.Idle;
                }
            }


            else if (editingState == EditingState.EditingDone)
            {
                // Any non-left press after a finished edit or rotation returns to Idle.
                editingState = EditingState.Idle;
                mouseEventArgs.Handled = true;
            }

            // The base handler runs for every press, handled or not.
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// When mouse moving:
        ///     If editing state is moving, updates the moving position.
        ///     Sets the cursor to moving when over the movable shape or while moving; otherwise to selecting.
        ///     Redraws the action layers.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.INPUT_EVENT_ARGUMENTS_MISSING);
            }

            if (editingState == EditingState.Moving)
            {
                // Only the preview position changes here; the rectangle itself moves on MouseUp.
                movingPose.SetPoint(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
            }

            // The move cursor shows over the outline away from handles while editing is allowed,
            // and for the whole of a move.
            if ((IActionReceiver.Environment.AllowEditing && OnShape(mouseEventArgs.WorldX, mouseEventArgs.WorldY) &&
                !OnHotspots(mouseEventArgs.WorldX, mouseEventArgs.WorldY)) || editingState == EditingState.Moving)
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }


            // Every mouse move is marked handled and redraws the action layers, so the previews
            // follow the mouse.
            mouseEventArgs.Handled = true;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// When Mouse up happened:
        ///     If Editing State is Moving, moves the object by the new position.
        /// </summary>
        /// <param name="mouseEventArgs">The arguments.</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.INPUT_EVENT_ARGUMENTS_MISSING);
            }

            // A release in Moving commits the move; a release in any other state only redraws.
            if (editingState == EditingState.Moving)
            {
                editingState = EditingState.Idle;
                // The offset uses the release position, not movingPose; a start of (10,10) and a
                // release at (13,6) move the rectangle by (3,-4).
                float dX = mouseEventArgs.WorldX - movingStartPose.X;
                float dY = mouseEventArgs.WorldY - movingStartPose.Y;

                // Snapshot taken before the move for the undo command.
                IxtadorShape oldShape = editingRectangle.Clone();

                ActionToken cmdToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId,
                    Strings.AC_RECTANGLE_MOVING_ACTION_NAME);

                editingRectangle.Move(dX, dY);

                // The shape is invalidated after the move and before receivers are notified.
                editingRectangle.InvalidateShape();

                IActionReceiver.ShapePropertyChanged(editingRectangle);

                ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                cmdToken.AddCommand(cmd);
                IActionReceiver.UndoRedoStack.ReturnToken(cmdToken);

            }

            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Handles mouse scroll.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //Empty
        }

        /// <summary>
        /// Terminates this action.
        /// </summary>
        public override void Terminate()
        {
            // Only point and segment states have a point action to terminate.
            if (editingState == EditingState.EditingPoint0 || editingState == EditingState.EditingPoint1 || editingState == EditingState.EditingPoint3 || editingState == EditingState.EditingPoint2 || editingState == EditingState.EditingSegment01 || editingState == EditingState.EditingSegment23 || editingState == EditingState.EditingSegment30 || editingState == EditingState.EditingSegment12)
            {
                editingOperation.Terminate();
            }

            // Unlike Escape, Terminate leaves editingOperation set.
            editingState = EditingState.Idle;

            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

            // Completion is reported with true and false, whereas Escape uses the single-argument
            // constructor.
            PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        /// <summary>Moves a group of hotspots by (dx,dy).</summary> 
        /// <param name="dx">amount of offset for hostpots along x-axis in world coordinate</param> 
        /// <param name="dy">amount of offset for hostpots along y-axis in world coordinate</param> 
        /// <param name="undoCommands">Recordor command for each change to the shape</param> 
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Snapshot taken before AdjustHotspotsPosition, as the before-state of the command.
            IxtadorShape oldShape = editingRectangle.Clone();

            // A command is added only when the adjustment passed its validity check; otherwise the
            // caller's list is left as it was.
            if (AdjustHotspotsPosition(dx, dy))

            {
                ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                undoCommands.Add(cmd);
            }
        }

        /// <summary>
        /// Moves a group of hotspots by (dx,dy).
        /// </summary>
        /// <param name="dx">amount of offset for hostpots along x-axis in world coordinate</param> 
        /// <param name="dy">amount of offset for hostpots along y-axis in world coordinate</param> 
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            // Same adjustment with nothing recorded for undo; the result is not used.
            bool result = AdjustHotspotsPosition(dx, dy);
        }

        /// <summary>
        /// Toggle group of hotspots selection
        /// </summary>
        /// <param name="x">world coordinate</param>
        /// <param name="y">world coordinate</param>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool isAssociated = false;
            IList<IxtadorPoint> editingShapePoints = editingRectangle.Points;
            if (IsShapeEditable(editingRectangle))
            {
                IxtadorPoint adjacentPoint;
                // With nothing selected, the first corner or midpoint under (x, y) is toggled, and
                // corner i is checked before midpoint i.
                if (SelectedHotspots.Count == 0)
                {
                    for (int i = 0; i < editingShapePoints.Count; i++)
                    {
                        adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                        if (OnHotspot(x, y, editingShapePoints[i]))
                        {
                            ToggleHotspot(i);
                            isAssociated = true;
                            break;
                        }
                        else if (OnHotspot(x, y, adjacentPoint))
                        {
                            // Midpoint hotspots are numbered after the corners, as the point count
                            // plus the edge index.
                            ToggleHotspot(editingRectangle.Points.Count + i);
                            isAssociated = true;
                            break;
                        }
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    // With one hotspot selected, only a click on that same hotspot toggles it, and
                    // a hit on any other handle stops the scan with nothing changed. With two or
                    // more selected, nothing happens and false is returned.
                    for (int i = 0; i < editingShapePoints.Count; i++)
                    {
                        adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                        if (OnHotspot(x, y, editingShapePoints[i]))
                        {
                            if (SelectedHotspots[0].Index != i)
                            {
                                break;
                            }
                            else
                            {
                                ToggleHotspot(i);
                                isAssociated = true;
                                break;
                            }
                        }
                        else if (OnHotspot(x, y, adjacentPoint))
                        {
                            if (SelectedHotspots[0].Index != editingRectangle.Points.Count + i)
                            {
                                break;
                            }
                            else
                            {
                                ToggleHotspot(editingRectangle.Points.Count + i);
                                isAssociated = true;
                                break;
                            }
                        }

                    }
                }
            }
            // True only when a toggle happened.
            return isAssociated;
        }

        /// <summary>
        /// Multiselect group of hotspots selection
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.INPUT_EVENT_ARGUMENTS_MISSING);
            }

            bool isAssociated = false;
            IList<IxtadorPoint> editingShapePoints = editingRectangle.Points;
            if (IsShapeEditable(editingRectangle))
            {
                IxtadorPoint adjacentPoint;
                {
                    // With nothing selected, the first handle under the mouse is added, with the
                    // corner checked before the midpoint for each index.
                    if (SelectedHotspots.Count == 0)
                    {
                        for (int i = 0; i < editingShapePoints.Count; i++)
                        {
                            adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                            if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, editingShapePoints[i]))
                            {
                                AddHotspot(i);
                                isAssociated = true;
                                break;
                            }
                            else if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, adjacentPoint))
                            {
                                AddHotspot(editingRectangle.Points.Count + i);
                                isAssociated = true;
                                break;
                            }
                        }
                    }
                    else if (SelectedHotspots.Count == 1)
                    {
                        // With one hotspot selected, nothing is added, and the result is true only
                        // when the click lands on that same hotspot. Two or more selected give
                        // false.
                        for (int i = 0; i < editingShapePoints.Count; i++)
                        {
                            adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                            if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, editingShapePoints[i]))
                            {
                                if (SelectedHotspots[0].Index != i)
                                {
                                    break;
                                }
                                else
                                {
                                    isAssociated = true;
                                    break;
                                }
                            }
                            else if (OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, adjacentPoint))
                            {
                                if (SelectedHotspots[0].Index != editingRectangle.Points.Count + i)
                                {
                                    break;
                                }
                                else
                                {
                                    isAssociated = true;
                                    break;
                                }
                            }

                        }
                    }
                }
            }




            return isAssociated;
        }

        /// <summary>
        /// Draws the group of editing shapes and their hotspots.
        /// </summary>
        /// <param name="graphics">The canvas to draw.</param>
        /// <param name="dx">amount of offset along x-axis in world coordinate</param>
        /// <param name="dy">amount of offset along y-axis in world coordinate</param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int minSize = IActionReceiver.Environment.EditableHotspotColor;
            float second = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            // The unmodified outline is drawn first, and the preview is drawn over it.
            graphics.DrawShapes(editingRectangle);

            IxtadorPoint point;

            // adjacentPoints collects copies of the corners, not the midpoints; it is drawn only
            // when nothing is selected.
            IxtadorPoint[] adjacentPoints = new IxtadorPoint[editingRectangle.Points.Count];

            for (int i = 0; i < editingRectangle.Points.Count; i++)
            {
                // point is the midpoint of edge i to i+1 and is drawn as a handle alongside corner
                // i.
                point = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                graphics.DrawHotspot(point, second, minSize);
                graphics.DrawHotspot(editingRectangle.Points[i], second, minSize);
                adjacentPoints[i] = new IxtadorPoint(editingRectangle.Points[i].X, editingRectangle.Points[i].Y);
            }

            // The corners are cloned so the preview below can bend them without touching the
            // rectangle.
            List<IxtadorPoint> editingPoints = new List<IxtadorPoint>();
            foreach (IxtadorPoint rectanglePoint in editingRectangle.Points)
            {
                editingPoints.Add(rectanglePoint.Clone());
            }

            // With no selection there is no offset preview, so the corner outline is redrawn and
            // the method returns.
            if (SelectedHotspots.Count == 0)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(adjacentPoints, editingRectangle.IsClosed);
                return;
            }

            int currentHotSpot;
            // Uses the same corner and midpoint rules as AdjustHotspotsPosition, but the changes
            // from each selected hotspot accumulate in editingPoints, and a polyline is drawn
            // after each one with no validity check.
            for (int j = 0; j < SelectedHotspots.Count; j++)
            {
                int pointCount = editingRectangle.Points.Count;

                if (SelectedHotspots[j].Index > pointCount - 1)//adjacent points;
                {
                    currentHotSpot = SelectedHotspots[j].Index - pointCount;
                    int firstHotSpot = currentHotSpot;
                    int nextHotSpot = (currentHotSpot + 1) % pointCount;

                    IxtadorPoint midPoint = IxtadorPoint.Middle(editingRectangle.Points[firstHotSpot], editingRectangle.Points[nextHotSpot]);
                    IxtadorPoint editingPoint = midPoint.Clone();
                    editingPoint.Move(dx, dy);

                    float angle = (float)Math.Atan2(editingPoints[1].Y - editingPoints[0].Y, editingPoints[1].X - editingPoints[0].X);

                    editingPoints[firstHotSpot].Move(-midPoint.X, -midPoint.Y);
                    editingPoints[firstHotSpot].Rotate(-angle);

                    editingPoints[nextHotSpot].Move(-midPoint.X, -midPoint.Y);
                    editingPoints[nextHotSpot].Rotate(-angle);

                    editingPoint.Move(-midPoint.X, -midPoint.Y);
                    editingPoint.Rotate(-angle);

                    if (firstHotSpot == 0 || firstHotSpot == 2)
                    {
                        editingPoints[firstHotSpot].Y = editingPoints[firstHotSpot].Y + editingPoint.Y;
                        editingPoints[nextHotSpot].Y = editingPoints[nextHotSpot].Y + editingPoint.Y;
                    }
                    else
                    {
                        editingPoints[firstHotSpot].X = editingPoints[firstHotSpot].X + editingPoint.X;
                        editingPoints[nextHotSpot].X = editingPoints[nextHotSpot].X + editingPoint.X;
                    }

                    editingPoints[firstHotSpot].Rotate(angle);
                    editingPoints[firstHotSpot].Move(midPoint.X, midPoint.Y);

                    editingPoints[nextHotSpot].Rotate(angle);
                    editingPoints[nextHotSpot].Move(midPoint.X, midPoint.Y);

                    editingPoint.Rotate(angle);
                    editingPoint.Move(midPoint.X, midPoint.Y);

                    // Drawn inside the loop, so with two selected hotspots two polylines appear,
                    // the second including both changes.
                    graphics.DrawPolyline(editingPoints.ToArray(), editingRectangle.IsClosed);
                }
                else//hotspot itself
                {
                    currentHotSpot = SelectedHotspots[j].Index;

                    IxtadorPoint editingPoint = editingRectangle.Points[currentHotSpot].Clone();
                    editingPoint.Move(dx, dy);

                    int previousHotSpot = (currentHotSpot + pointCount - 1) % pointCount;
                    int nextHotSpot = (currentHotSpot + 1) % pointCount;

                    float angle = (float)Math.Atan2(editingPoints[1].Y - editingPoints[0].Y, editingPoints[1].X - editingPoints[0].X);

                    editingPoints[previousHotSpot].Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                    editingPoints[previousHotSpot].Rotate(-angle);

                    editingPoints[nextHotSpot].Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                    editingPoints[nextHotSpot].Rotate(-angle);

                    editingPoint.Move(-editingPoints[currentHotSpot].X, -editingPoints[currentHotSpot].Y);
                    editingPoint.Rotate(-angle);

                    if (previousHotSpot == 0 || previousHotSpot == 2)
                    {
                        editingPoints[previousHotSpot].Y = editingPoints[previousHotSpot].Y + editingPoint.Y;
                        editingPoints[nextHotSpot].X = editingPoints[nextHotSpot].X + editingPoint.X;
                    }
                    else
                    {
                        editingPoints[previousHotSpot].X = editingPoints[previousHotSpot].X + editingPoint.X;
                        editingPoints[nextHotSpot].Y = editingPoints[nextHotSpot].Y + editingPoint.Y;
                    }

                    editingPoints[previousHotSpot].Rotate(angle);
                    editingPoints[previousHotSpot].Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                    editingPoints[nextHotSpot].Rotate(angle);
                    editingPoints[nextHotSpot].Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                    editingPoint.Rotate(angle);
                    editingPoint.Move(editingPoints[currentHotSpot].X, editingPoints[currentHotSpot].Y);

                    // The moved corner replaces its entry before the polyline is drawn.
                    editingPoints[currentHotSpot] = editingPoint;

                    graphics.DrawPolyline(editingPoints.ToArray(), editingRectangle.IsClosed);
                }
            }

        }

        /// <summary>
        /// Draws all selected hotspots.
        /// </summary>
        /// <param name="graphics">The canvas to draw.</param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {

            int second2 = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float second = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            // Selected midpoints are drawn as hotspots with second2, and selected corners as
            // circles of size second in that colour.
            for (int i = 0; i < SelectedHotspots.Count; i++)
            {
                if (SelectedHotspots[i].Index > editingRectangle.Points.Count - 1)//adjacent points;
                {
                    int currentHotSpot = SelectedHotspots[i].Index - editingRectangle.Points.Count;

                    IxtadorPoint adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[currentHotSpot], editingRectangle.Points[(currentHotSpot + 1) % editingRectangle.Points.Count]);
                    graphics.DrawHotspot(adjacentPoint, second, second2);
                }
                else if (SelectedHotspots[i].Index < editingRectangle.Points.Count)
                {
                    int currentHotSpot = SelectedHotspots[i].Index;
                    graphics.SetDrawingColor(second2);
                    graphics.DrawCircle(editingRectangle.Points[currentHotSpot].X, editingRectangle.Points[currentHotSpot].Y, second);
                }
            }


        }

        /// <summary>
        /// Determines if a point is on the shape.
        /// </summary>
        /// <param name="x">x-coordinate of the point.</param>
        /// <param name="y">y-coordinate of the point</param>
        /// <returns>true - the point is on the shape, false - otherwise.</returns>
        public override bool OnShape(float x, float y)
        {
            // A point counts as on the shape when its shortest distance to the polyline is at most
            // half the selection distance, converted from pixels to world units.
            return editingRectangle.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2;
        }

        /// <summary>
        /// Determines if a point has hit on one of hotspots..
        /// </summary>
        /// <param name="x">x-coordinate of the point.</param>
        /// <param name="y">y-coordinate of the point</param>
        /// <returns>true - the point is on a hotspot, false - otherwise.</returns>
        public override bool OnHotspots(float x, float y)
        {
            // Tests the same handles in the same order as OnMouseLeftButtonDown and returns on the
            // first hit.
            for (int i = 0; i < editingRectangle.Points.Count; i++)
            {
                if (OnHotspot(x, y, editingRectangle.Points[i]))
                {
                    return true;
                }

                IxtadorPoint adjacentPoint = IxtadorPoint.Middle(editingRectangle.Points[i], editingRectangle.Points[(i + 1) % editingRectangle.Points.Count]);

                if (OnHotspot(x, y, adjacentPoint))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the rectangle shape by (dx,dy).
        /// </summary>
        /// <param name="dx">Amount of offset along x-axis in world coordinate.</param>
        /// <param name="dy">Amount of offset along y-axis in world coordinate.</param>
        /// 
        /// <param name="undoCommands">Recordor command for each change to the shape.</param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Only an editable shape moves; the command pairs the pre-move clone with the moved
            // rectangle and is appended to the caller's list.
            if (IsShapeEditable(editingRectangle))
            {
                IxtadorShape oldShape = editingRectangle.Clone();
                editingRectangle.Move(dx, dy);

                ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                undoCommands.Add(cmd);
            }
        }

        /// <summary>
        /// Draws the rectangle shape when it is moving as displacement(dx,dy).
        /// </summary>
        /// <param name="graphics">The canvas to draw.</param>
        /// <param name="dx">Amount of offset along the x-axis in world coordinate.</param>
        /// <param name="dy">Amount of offset along the y-axis in world coordinate.</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(editingRectangle))
            {
                // Shifted copies of the corners keep the shape in place; corner (4,2) with offset
                // (1,-1) is drawn at (5,1).
                IxtadorPoint[] points = new IxtadorPoint[editingRectangle.Points.Count];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = new IxtadorPoint(editingRectangle.Points[i].X + dx, editingRectangle.Points[i].Y + dy);
                }

                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(points, editingRectangle.IsClosed);
            }
        }

        /// <summary>
        /// Notifies the completion of rotation.
        /// </summary>
        /// <param name="rotationAngle">Angle of rotation in radius.</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // EditingDone is set first, so the next non-left press returns to Idle.
            editingState = EditingState.EditingDone;
            ActionToken cmdToken = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId,
                Strings.AC_RECTANGLE_ROTATING_ACTION_NAME);

            IxtadorShape oldShape = editingRectangle.Clone();

            // The rectangle turns about RotationPoint, which is corner 0, and the clone taken
            // above is the before-state for undo.
            editingRectangle.Rotate(rotationAngle, RotationPoint);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            editingRectangle.InvalidateShape();

            IActionReceiver.ShapePropertyChanged(editingRectangle);

            ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
            cmdToken.AddCommand(cmd);
            IActionReceiver.UndoRedoStack.ReturnToken(cmdToken);

        }


        /// <summary>
        /// Draws the shape when it is rotating.
        /// </summary>
        /// <param name="graphics">The context for drawing.</param>
        /// <param name="rotationAngle">Angle of rotation in radius.</param>
        /// <param name="rotationRefPoint">The reference point.</param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color = IActionReceiver.Environment.EditingShapeColor;

            // Each entry is replaced by its Clone, and only that clone is rotated about
            // rotationRefPoint.
            List<IxtadorPoint> polyline = new List<IxtadorPoint>(editingRectangle.Points);
            for (int i = 0; i < polyline.Count; i++)
            {
                polyline[i] = polyline[i].Clone();
                polyline[i].Rotate(rotationAngle, rotationRefPoint);
            }

            graphics.SetDrawingColor(color);
            graphics.DrawPolyline(polyline.ToArray(), editingRectangle.IsClosed);
        }

        /// <summary>
        /// Rotates the shape by the rotation angle about the given reference point.
        /// </summary>
        /// <param name="rotationAngle">Angle of rotation in radius.</param>
        /// <param name="rotationRefPoint">The reference point.</param>
        /// <param name="undoCommands">recordor command for each change to the shape</param> 
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Requires an editable shape and ShapeRotatable, which is always true here; the
            // command is appended to the caller's list.
            if (IsShapeEditable(editingRectangle))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape oldShape = editingRectangle.Clone();
                    editingRectangle.Rotate(rotationAngle, rotationRefPoint);

                    ICommand cmd = CreateShapePropertyChangedCmd(oldShape, editingRectangle);
                    undoCommands.Add(cmd);
                }
            }
        }
    }
}
