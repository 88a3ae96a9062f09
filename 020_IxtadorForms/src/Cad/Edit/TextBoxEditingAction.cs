/*
 * Lets the user resize or move one text shape on the canvas by its outline. A left press is
 * hit-tested against the cached outline in m_vertices. A handle hit records the handle kind in
 * m_EditResizingAction and hands the cursor to a PointGettingAction, and Draw previews the box
 * from that action's point on every redraw. When the sub-action completes, a Resize method
 * rescales Width and Height in the text's rotated frame and a Normalize method resolves negative
 * sizes by moving InsertPt. VertexCalc then rebuilds the outline, and the change is recorded for
 * undo. Initialize and EditingText must both be set before any drawing or mouse event, because
 * every handler reads m_ActReceiver and m_vertices.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Edits one IxtadorText through four outline vertices and eight handles (corners and edge
    /// midpoints). Handle drags are handed to a PointGettingAction and applied when it completes.
    /// Body drags are tracked here through m_DragStartPoint and m_DragCurrPoint. Each applied
    /// change is one undo step holding a before copy and the edited shape.
    /// </summary>
    public class TextBoxEditingAction : IAction
    {
        /// <summary>
        /// Current interaction mode. None is idle and ready for a hit test. Each corner or edge
        /// value names the handle whose PointGettingAction is running. The Flat values are chosen
        /// only when Width or Height is exactly zero. Move is a body drag driven by the mouse
        /// handlers, and Finished is set after a handle resize is applied; the next left press
        /// clears it.
        /// </summary>
        private enum EditingState
        {
            None = 0,
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft,
            TopEdge,
            RightEdge,
            BottomEdge,
            LeftEdge,
            FlatTopRight,
            FlatBottomRight,
            FlatRightEdge,
            FlatBottomLeft,
            FlatBottomEdge,
            Move,
            Finished,
        }

        /// <summary>
        /// Shape being edited. The Resize methods change its Width, Height and InsertPt in place,
        /// so MovingActionCompleted and MouseUp clone it first to keep the state from before the
        /// edit.
        /// </summary>
        private IxtadorText m_EditingText;
        private IActionReceiver m_ActReceiver;
        /// <summary>
        /// Cached outline in canvas coordinates. Index 0 is top-left, 1 top-right, 2 bottom-right
        /// and 3 bottom-left, and index 3 sits on InsertPt. Hit tests, previews and hotspots all
        /// read this array, so VertexCalc must rebuild it after any change to the shape.
        /// </summary>
        private IxtadorPoint[] m_vertices;
        /// <summary>
        /// Read by Draw to pick a preview, and by Terminate, KeyDown and MenuItemClick to decide
        /// whether a running PointGettingAction has to be ended.
        /// </summary>
        private TextBoxEditingAction.EditingState m_EditResizingAction = TextBoxEditingAction.EditingState.None;
        /// <summary>
        /// Sub-action that follows the cursor during a handle drag. Draw reads its Point as the
        /// live handle position, and MovingActionCompleted reads it as the final one. A new
        /// instance is created on each handle drag.
        /// </summary>
        private PointGettingAction m_MovePointGettingAction;
        /// <summary>
        /// Canvas position of the press that began a body drag; MouseUp measures the applied offset
        /// from here.
        /// </summary>
        private IxtadorPoint m_DragStartPoint;
        /// <summary>
        /// Latest cursor position during a body drag, updated by MouseMove and used only for the
        /// Draw preview. The offset that is actually applied comes from the release point instead.
        /// </summary>
        private IxtadorPoint m_DragCurrPoint;
        /// <summary>
        /// Created on the first AppendToContextMenu call and reused on later calls.
        /// </summary>
        private ContextMenuItemInfo m_ContextMenuItemInfo;

        public TextBoxEditingAction()
        {
        }

        /// <summary>
        /// Setting the shape rebuilds m_vertices at once, which is why it has to be assigned before
        /// Draw or any mouse handler runs.
        /// </summary>
        public IxtadorText EditingText
        {
            get => this.m_EditingText;
            set
            {
                this.m_EditingText = value;
                this.VertexCalc();
            }
        }

        /// <summary>
        /// Previews a left edge drag. Copies of the vertices are shifted so the left edge midpoint
        /// sits at the origin, then turned by minus the top edge angle so the box lines up with the
        /// axes. The cursor's local X is added to both left vertices, which are turned and shifted
        /// back before drawing. Example: an unrotated box with its left midpoint at (0, 5) and the
        /// cursor at (-3, 7) gives a local cursor of (-3, 2), so both left vertices move 3 to the
        /// left and the vertical part is ignored.
        /// </summary>
        private void DrawLeftEdgeResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex0.X + vertex3.X) / 2f, (vertex0.Y + vertex3.Y) / 2f);
            // Direction of the top edge from v0 to v1, which matches the text rotation while the
            // width is non-zero. With zero width, v0 and v1 coincide and Math.Atan2(0, 0) returns
            // 0, which is why the Flat variants read Rotation instead.
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            // Only X changes, so the preview keeps the height and stays a rectangle in the text's
            // own frame.
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex3.SetX(vertex3.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Same local-frame preview anchored at the bottom edge midpoint. The cursor's local Y is
        /// added to the two bottom vertices, so only the height changes; any sideways cursor motion
        /// has no effect.
        /// </summary>
        private void DrawBottomEdgeResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex2.X + vertex3.X) / 2f, (vertex2.Y + vertex3.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Same local-frame preview anchored at the right edge midpoint. The cursor's local X is
        /// added to v1 and v2, so only the width changes and the left side stays where it is.
        /// </summary>
        private void DrawRightEdgeResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex1.X + vertex2.X) / 2f, (vertex1.Y + vertex2.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Same local-frame preview anchored at the top edge midpoint. The cursor's local Y is
        /// added to v0 and v1, so the top edge follows the cursor and the bottom edge stays fixed.
        /// </summary>
        private void DrawTopEdgeResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex0.X + vertex1.X) / 2f, (vertex0.Y + vertex1.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex1.SetY(vertex1.Y + ixtadorPoint1.Y);
            vertex0.Rotate(num1);
            vertex0.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Applies a top edge drag. In the frame centred on the top midpoint, v3 lies at local Y =
        /// Hs (the scaled height) and the cursor at py, so the new height is Hs - py. Multiplying
        /// the stored Height by (Hs - py) / Hs leaves HeightFactor untouched. InsertPt is the
        /// bottom-left corner and is not moved, because the bottom edge holds. Example: Hs 10 and a
        /// cursor 2 above the edge (py = -2) give 12 / 10, so a Height of 5 becomes 6.
        /// </summary>
        private void ResizeTopEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex0.X + vertex1.X) / 2f, (vertex0.Y + vertex1.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            // BeginHandleDrag offers this handle only while Height is non-zero, which keeps the
            // divisor, the old scaled height, non-zero as long as HeightFactor is.
            this.m_EditingText.Height *= (vertex3.Y - ixtadorPoint1.Y) / (vertex3.Y - vertex0.Y);
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex1.SetY(vertex1.Y + ixtadorPoint1.Y);
            vertex0.Rotate(num1);
            vertex0.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            // A drag past the bottom edge leaves Height negative. NormalizeSize flips it and moves
            // InsertPt, and only then are the bounding box and cached vertices rebuilt from the
            // final values.
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Applies a right edge drag. In the frame centred on the right midpoint, v0 lies at local
        /// X = -Ws and the cursor at px, so the new width is Ws + px. The stored Width is
        /// multiplied by (Ws + px) / Ws, and the left edge and InsertPt stay. Example: Ws 10 with
        /// the cursor 3 further out gives 13 / 10.
        /// </summary>
        private void ResizeRightEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex1.X + vertex2.X) / 2f, (vertex1.Y + vertex2.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            // After the SetX above, v1.X equals px. The divisor therefore reduces to -v0.X, which
            // is the old scaled width, and the numerator to px + Ws.
            this.m_EditingText.Width *= (vertex1.X - vertex0.X) / (vertex1.X - ixtadorPoint1.X - vertex0.X);
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Applies a bottom edge drag. With v0 at local Y = -Hs, the new height is Hs + py. The
        /// bottom edge carries InsertPt, so the moved bottom-left corner becomes the new InsertPt.
        /// Example: Hs 8 with the cursor 2 below the edge gives 10 / 8.
        /// </summary>
        private void ResizeBottomEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex2.X + vertex3.X) / 2f, (vertex2.Y + vertex3.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            // The numerator adds py to the old distance from v0 to v3, and the divisor is that old
            // distance, so the ratio is (Hs + py) / Hs.
            this.m_EditingText.Height *= (vertex3.Y + ixtadorPoint1.Y - vertex0.Y) / (vertex3.Y - vertex0.Y);
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            // v3 has been shifted by py along the box's vertical axis and turned back to canvas
            // coordinates. Assigning it as InsertPt keeps the top edge where it was.
            this.m_EditingText.InsertPt = vertex3;
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Applies a left edge drag. Once the left vertices move to local X = px, v1 sits at Ws, so
        /// the new width is Ws - px. The moved v3 becomes InsertPt because the left edge carries
        /// it. Example: Ws 10 and px -2 give 12 / 10.
        /// </summary>
        private void ResizeLeftEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex0.X + vertex3.X) / 2f, (vertex0.Y + vertex3.Y) / 2f);
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex3.SetX(vertex3.X + ixtadorPoint1.X);
            // At this point v0.X equals px, so the numerator is px - Ws and the divisor -Ws. The
            // ratio is therefore (Ws - px) / Ws.
            this.m_EditingText.Width *= (vertex0.X - vertex1.X) / (vertex0.X - ixtadorPoint1.X - vertex1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            this.m_EditingText.InsertPt = vertex3;
            this.m_EditingText.MyBoundingBoxCalc();
            this.NormalizeSize();
            this.VertexCalc();
        }

        /// <summary>
        /// Applies a top-left corner drag while keeping the aspect ratio. The frame puts v0 at the
        /// origin, v1 at (Ws, 0) and v3 at (0, Hs), so the fixed opposite corner v2 is at (Ws, Hs).
        /// </summary>
        private void ResizeTopLeft(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex1.Offset(-vertex0.X, -vertex0.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex0.X, -vertex0.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex0.X, -vertex0.Y);
            ixtadorPoint1.Rotate(-num1);
            // Compares the diagonal slope Hs / Ws with the slope from the cursor to v2. It then
            // moves one cursor coordinate onto the diagonal through v0 and v2: Y when the diagonal
            // is steeper, X otherwise. Example: Ws 10, Hs 5 and a cursor at (-2, 1) give slopes
            // 0.5 and 4 / 12, so Y becomes -0.5 * 12 + 5 = -1, which puts the cursor at (-2, -1)
            // on y = x / 2.
            if (Math.Abs(vertex3.Y / vertex1.X) > Math.Abs((vertex3.Y - ixtadorPoint1.Y) / (vertex1.X - ixtadorPoint1.X)))
            {
                ixtadorPoint1.SetY(-vertex3.Y / vertex1.X * (vertex1.X - ixtadorPoint1.X) + vertex3.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-vertex1.X / vertex3.Y * (vertex3.Y - ixtadorPoint1.Y) + vertex1.X);
            }
            // With the cursor on the diagonal, both ratios agree. In the example, (10 + 2) / 10
            // and (5 + 1) / 5 are both 1.2, so the text grows uniformly from the fixed
            // bottom-right corner.
            this.m_EditingText.Width *= (vertex1.X - ixtadorPoint1.X) / vertex1.X;
            this.m_EditingText.Height *= (vertex3.Y - ixtadorPoint1.Y) / vertex3.Y;
            vertex1.SetY(vertex1.Y + ixtadorPoint1.Y);
            // v3 moves only sideways, by the snapped local X, and once turned back it is the new
            // InsertPt.
            vertex3.SetX(vertex3.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex0.X, vertex0.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex0.X, vertex0.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex0.X, vertex0.Y);
            this.m_vertices[0].Set(ixtadorPoint1);
            this.m_EditingText.InsertPt = vertex3;
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Same snapping with the frame on v1. Here v0 is at (-Ws, 0), v2 at (0, Hs) and the fixed
        /// opposite corner v3 at (-Ws, Hs). The new width is Ws + px and the new height Hs - py.
        /// The bottom-left corner does not move, so InsertPt is not reassigned.
        /// </summary>
        private void ResizeTopRight(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-vertex1.X, -vertex1.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex1.X, -vertex1.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex1.X, -vertex1.Y);
            ixtadorPoint1.Rotate(-num1);
            // The right-hand slope runs from v3, whose local X and Y equal v0.X and v2.Y, to the
            // cursor. Example: Ws 10, Hs 5 and a cursor at (2, -3) give 0.5 against 8 / 12. The
            // else branch sets X = 2 * 8 - 10 = 6, which puts (6, -3) on the diagonal, and both
            // ratios come to 1.6.
            if (Math.Abs((vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X)) > Math.Abs((ixtadorPoint1.Y - vertex2.Y) / (ixtadorPoint1.X - vertex0.X)))
            {
                ixtadorPoint1.SetY(-(vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X) * (ixtadorPoint1.X - vertex0.X) + vertex2.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-(vertex2.X - vertex0.X) / (vertex2.Y - vertex0.Y) * (ixtadorPoint1.Y - vertex2.Y) + vertex0.X);
            }
            this.m_EditingText.Width *= (ixtadorPoint1.X - vertex0.X) / (vertex2.X - vertex0.X);
            this.m_EditingText.Height *= (ixtadorPoint1.Y - vertex2.Y) / (vertex0.Y - vertex2.Y);
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex1.X, vertex1.Y);
            this.m_vertices[0].Set(vertex0);
            this.m_EditingText.MyBoundingBoxCalc();
            vertex2.Rotate(num1);
            vertex2.Offset(vertex1.X, vertex1.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex1.X, vertex1.Y);
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Same snapping with the frame on v2. Here v1 is at (0, -Hs), v3 at (-Ws, 0) and the fixed
        /// opposite corner v0 at (-Ws, -Hs). The new width is Ws + px and the new height Hs + py.
        /// </summary>
        private void ResizeBottomRight(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            this.m_vertices[2].Set(ixtadorPoint1);
            vertex1.Offset(-vertex2.X, -vertex2.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex2.X, -vertex2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex2.X, -vertex2.Y);
            ixtadorPoint1.Rotate(-num1);
            // Example: Ws 10, Hs 5 and a cursor at (4, 1) give 0.5 against 6 / 14, so Y = 0.5 * 14
            // - 5 = 2. The resulting (4, 2) scales both sides by 1.4.
            if (Math.Abs((vertex3.Y - vertex1.Y) / (vertex1.X - vertex3.X)) > Math.Abs((ixtadorPoint1.Y - vertex1.Y) / (ixtadorPoint1.X - vertex3.X)))
            {
                ixtadorPoint1.SetY((vertex3.Y - vertex1.Y) / (vertex1.X - vertex3.X) * (ixtadorPoint1.X - vertex3.X) + vertex1.Y);
            }
            else
            {
                ixtadorPoint1.SetX((vertex1.X - vertex3.X) / (vertex3.Y - vertex1.Y) * (ixtadorPoint1.Y - vertex1.Y) + vertex3.X);
            }
            this.m_EditingText.Width *= (ixtadorPoint1.X - vertex3.X) / (vertex1.X - vertex3.X);
            this.m_EditingText.Height *= (ixtadorPoint1.Y - vertex1.Y) / (vertex3.Y - vertex1.Y);
            // v3 takes the new bottom line and, once turned back, becomes InsertPt, so the top
            // edge stays fixed.
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex2.X, vertex2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex2.X, vertex2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex2.X, vertex2.Y);
            this.m_EditingText.InsertPt = vertex3;
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Same snapping with the frame on v3. Here v0 is at (0, -Hs), v2 at (Ws, 0) and the fixed
        /// opposite corner v1 at (Ws, -Hs). The new width is Ws - px and the new height Hs + py.
        /// </summary>
        private void ResizeBottomLeft(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            this.m_vertices[3].Set(ixtadorPoint1);
            vertex0.Offset(-vertex3.X, -vertex3.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex3.X, -vertex3.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex3.X, -vertex3.Y);
            ixtadorPoint1.Rotate(-num1);
            // The right-hand slope runs from v1, whose local X and Y equal v2.X and v0.Y, to the
            // cursor. The line being snapped to passes through v1 and v3.
            if (Math.Abs((vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X)) > Math.Abs((ixtadorPoint1.Y - vertex0.Y) / (ixtadorPoint1.X - vertex2.X)))
            {
                ixtadorPoint1.SetY(-(vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X) * (ixtadorPoint1.X - vertex2.X) + vertex0.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-(vertex2.X - vertex0.X) / (vertex2.Y - vertex0.Y) * (ixtadorPoint1.Y - vertex0.Y) + vertex2.X);
            }
            // Example: Ws 10, Hs 5 and a snapped cursor at (-4, 2) give (-4 - 10) / (0 - 10) = 1.4
            // and (2 + 5) / 5 = 1.4.
            this.m_EditingText.Width *= (ixtadorPoint1.X - vertex2.X) / (vertex0.X - vertex2.X);
            this.m_EditingText.Height *= (ixtadorPoint1.Y - vertex0.Y) / (vertex2.Y - vertex0.Y);
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex3.X, vertex3.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex3.X, vertex3.Y);
            // The snapped cursor is itself the new bottom-left corner, so it becomes InsertPt
            // directly.
            this.m_EditingText.InsertPt = ixtadorPoint1;
            this.m_EditingText.MyBoundingBoxCalc();
            this.NormalizeSize();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Preview for ResizeTopLeft using the same diagonal snapping; the shape itself is not
        /// changed. v1 takes the snapped local Y, v3 the snapped local X, and the snapped cursor is
        /// drawn as the dragged corner.
        /// </summary>
        private void DrawTopLeftResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex1.Offset(-vertex0.X, -vertex0.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex0.X, -vertex0.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex0.X, -vertex0.Y);
            ixtadorPoint1.Rotate(-num1);
            if (Math.Abs(vertex3.Y / vertex1.X) > Math.Abs((vertex3.Y - ixtadorPoint1.Y) / (vertex1.X - ixtadorPoint1.X)))
            {
                ixtadorPoint1.SetY(-vertex3.Y / vertex1.X * (vertex1.X - ixtadorPoint1.X) + vertex3.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-vertex1.X / vertex3.Y * (vertex3.Y - ixtadorPoint1.Y) + vertex1.X);
            }
            vertex1.SetY(vertex1.Y + ixtadorPoint1.Y);
            vertex3.SetX(vertex3.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex0.X, vertex0.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex0.X, vertex0.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex0.X, vertex0.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, ixtadorPoint1, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Preview for ResizeTopRight. After the same snapping, v0 takes the cursor's local Y, v2
        /// its local X, and the cursor is drawn as the top-right corner.
        /// </summary>
        private void DrawTopRightResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-vertex1.X, -vertex1.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex1.X, -vertex1.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex1.X, -vertex1.Y);
            ixtadorPoint1.Rotate(-num1);
            if (Math.Abs((vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X)) > Math.Abs((ixtadorPoint1.Y - vertex2.Y) / (ixtadorPoint1.X - vertex0.X)))
            {
                ixtadorPoint1.SetY(-(vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X) * (ixtadorPoint1.X - vertex0.X) + vertex2.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-(vertex2.X - vertex0.X) / (vertex2.Y - vertex0.Y) * (ixtadorPoint1.Y - vertex2.Y) + vertex0.X);
            }
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex1.X, vertex1.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(vertex1.X, vertex1.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex1.X, vertex1.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, ixtadorPoint1, vertex2, vertex3);
        }

        /// <summary>
        /// Preview for ResizeBottomRight. After snapping onto the diagonal through v0, v3 takes the
        /// cursor's local Y, v1 its local X, and the cursor is drawn as the bottom-right corner.
        /// </summary>
        private void DrawBottomRightResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex1.Offset(-vertex2.X, -vertex2.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex2.X, -vertex2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex2.X, -vertex2.Y);
            ixtadorPoint1.Rotate(-num1);
            if (Math.Abs((vertex3.Y - vertex1.Y) / (vertex1.X - vertex3.X)) > Math.Abs((ixtadorPoint1.Y - vertex1.Y) / (ixtadorPoint1.X - vertex3.X)))
            {
                ixtadorPoint1.SetY((vertex3.Y - vertex1.Y) / (vertex1.X - vertex3.X) * (ixtadorPoint1.X - vertex3.X) + vertex1.Y);
            }
            else
            {
                ixtadorPoint1.SetX((vertex1.X - vertex3.X) / (vertex3.Y - vertex1.Y) * (ixtadorPoint1.Y - vertex1.Y) + vertex3.X);
            }
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex2.X, vertex2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex2.X, vertex2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex2.X, vertex2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, ixtadorPoint1, vertex3);
        }

        /// <summary>
        /// Preview for ResizeBottomLeft. After snapping onto the diagonal through v1, v2 takes the
        /// cursor's local Y, v0 its local X, and the cursor is drawn as the bottom-left corner.
        /// </summary>
        private void DrawBottomLeftResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = (float)Math.Atan2(vertex1.Y - vertex0.Y, vertex1.X - vertex0.X);
            vertex0.Offset(-vertex3.X, -vertex3.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex3.X, -vertex3.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex3.X, -vertex3.Y);
            ixtadorPoint1.Rotate(-num1);
            if (Math.Abs((vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X)) > Math.Abs((ixtadorPoint1.Y - vertex0.Y) / (ixtadorPoint1.X - vertex2.X)))
            {
                ixtadorPoint1.SetY(-(vertex2.Y - vertex0.Y) / (vertex2.X - vertex0.X) * (ixtadorPoint1.X - vertex2.X) + vertex0.Y);
            }
            else
            {
                ixtadorPoint1.SetX(-(vertex2.X - vertex0.X) / (vertex2.Y - vertex0.Y) * (ixtadorPoint1.Y - vertex0.Y) + vertex2.X);
            }
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex3.X, vertex3.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(vertex3.X, vertex3.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex3.X, vertex3.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, ixtadorPoint1);
        }

        /// <summary>
        /// Preview for the free top-right handle of a zero-size box. It is anchored at v1 and
        /// turned by the stored Rotation, because v0 and v1 may coincide. No aspect snapping is
        /// applied: v0 takes the cursor's local Y and v2 its local X.
        /// </summary>
        private void DrawFlatTopRightResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            vertex0.Offset(-vertex1.X, -vertex1.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex1.X, -vertex1.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex1.X, -vertex1.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex1.X, vertex1.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(vertex1.X, vertex1.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex1.X, vertex1.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, ixtadorPoint1, vertex2, vertex3);
        }

        /// <summary>
        /// Free bottom-right preview anchored at v2. v3 takes the cursor's local Y, v1 its local X,
        /// and the cursor is drawn as the corner.
        /// </summary>
        private void DrawFlatBottomRightResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            vertex1.Offset(-vertex2.X, -vertex2.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex2.X, -vertex2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex2.X, -vertex2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex2.X, vertex2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex2.X, vertex2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex2.X, vertex2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, ixtadorPoint1, vertex3);
        }

        /// <summary>
        /// Free bottom-left preview anchored at v3. v2 takes the cursor's local Y, v0 its local X,
        /// and the cursor is drawn as the corner.
        /// </summary>
        private void DrawFlatBottomLeftResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            vertex0.Offset(-vertex3.X, -vertex3.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex3.X, -vertex3.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex3.X, -vertex3.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex3.X, vertex3.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(vertex3.X, vertex3.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex3.X, vertex3.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, ixtadorPoint1);
        }

        /// <summary>
        /// Right edge preview for a zero-width box. It matches DrawRightEdgeResize but takes the
        /// angle from Rotation, since the top edge has no direction when v0 and v1 coincide.
        /// </summary>
        private void DrawFlatRightEdgeResize(IShapeDraw shapeDraw, IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex1.X + vertex2.X) / 2f, (vertex1.Y + vertex2.Y) / 2f);
            float num1 = this.m_EditingText.Rotation;
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            TextBoxEditingAction.RectDraw(shapeDraw, vertex0, vertex1, vertex2, vertex3);
        }

        /// <summary>
        /// Sets Width and Height outright from local distances rather than multiplying them,
        /// because a ratio applied to a zero dimension would leave it at zero. The values come out
        /// in scaled units, since v0 is at (-Ws, 0) and v2 at (0, Hs). NormalizeFlatTopRight then
        /// divides by the factors and fixes the signs. Example: a point box and a cursor at local
        /// (6, -4) give Width 6 and Height -4, which become 6 by 4 with InsertPt unmoved.
        /// </summary>
        private void ResizeFlatTopRight(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            vertex0.Offset(-vertex1.X, -vertex1.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex1.X, -vertex1.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex1.X, -vertex1.Y);
            ixtadorPoint1.Rotate(-num1);
            this.m_EditingText.Width = ixtadorPoint1.X - vertex0.X;
            this.m_EditingText.Height = ixtadorPoint1.Y - vertex2.Y;
            vertex0.SetY(vertex0.Y + ixtadorPoint1.Y);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex1.X, vertex1.Y);
            this.m_vertices[0].Set(vertex0);
            this.m_EditingText.MyBoundingBoxCalc();
            vertex2.Rotate(num1);
            vertex2.Offset(vertex1.X, vertex1.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex1.X, vertex1.Y);
            this.NormalizeFlatTopRight();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Width is px + Ws, from v3 at (-Ws, 0), and Height is py + Hs, from v1 at (0, -Hs), both
        /// in scaled units. InsertPt takes the bottom-left corner after its local Y shift, and
        /// NormalizeFlatBottomRight then converts the units and signs.
        /// </summary>
        private void ResizeFlatBottomRight(IxtadorPoint p)
        {
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            this.m_vertices[2].Set(ixtadorPoint1);
            vertex1.Offset(-vertex2.X, -vertex2.Y);
            vertex1.Rotate(-num1);
            vertex3.Offset(-vertex2.X, -vertex2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex2.X, -vertex2.Y);
            ixtadorPoint1.Rotate(-num1);
            this.m_EditingText.Width = ixtadorPoint1.X - vertex3.X;
            this.m_EditingText.Height = ixtadorPoint1.Y - vertex1.Y;
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex1.Rotate(num1);
            vertex1.Offset(vertex2.X, vertex2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(vertex2.X, vertex2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex2.X, vertex2.Y);
            this.m_EditingText.InsertPt = vertex3;
            this.NormalizeFlatBottomRight();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Width is px - Ws, which is negative while the cursor is left of v2, and Height is py +
        /// Hs. The cursor becomes InsertPt, and NormalizeFlatBottomLeft makes the usual negative
        /// width positive.
        /// </summary>
        private void ResizeFlatBottomLeft(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            float num1 = this.m_EditingText.Rotation;
            this.m_vertices[3].Set(ixtadorPoint1);
            vertex0.Offset(-vertex3.X, -vertex3.Y);
            vertex0.Rotate(-num1);
            vertex2.Offset(-vertex3.X, -vertex3.Y);
            vertex2.Rotate(-num1);
            ixtadorPoint1.Offset(-vertex3.X, -vertex3.Y);
            ixtadorPoint1.Rotate(-num1);
            this.m_EditingText.Width = ixtadorPoint1.X - vertex2.X;
            this.m_EditingText.Height = ixtadorPoint1.Y - vertex0.Y;
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex0.SetX(vertex0.X + ixtadorPoint1.X);
            vertex0.Rotate(num1);
            vertex0.Offset(vertex3.X, vertex3.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(vertex3.X, vertex3.Y);
            this.m_EditingText.InsertPt = ixtadorPoint1;
            this.NormalizeFlatBottomLeft();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Width is v1.X - v0.X after v1 moves, which equals Ws + px in scaled units; with a zero
        /// width that is simply px. The left edge and InsertPt stay, and the Height is left alone.
        /// </summary>
        private void ResizeFlatRightEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex1 = this.m_vertices[1].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex1.X + vertex2.X) / 2f, (vertex1.Y + vertex2.Y) / 2f);
            float num1 = this.m_EditingText.Rotation;
            vertex1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex1.Rotate(-num1);
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex1.SetX(vertex1.X + ixtadorPoint1.X);
            vertex2.SetX(vertex2.X + ixtadorPoint1.X);
            this.m_EditingText.Width = vertex1.X - vertex0.X;
            vertex1.Rotate(num1);
            vertex1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            this.NormalizeFlatRightEdge();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Height is Hs + py, from v0 at local Y = -Hs. InsertPt follows the moved bottom-left
        /// corner, and NormalizeFlatBottomEdge then converts the units and sign.
        /// </summary>
        private void ResizeFlatBottomEdge(IxtadorPoint p)
        {
            IxtadorPoint vertex0 = this.m_vertices[0].Copy();
            IxtadorPoint vertex2 = this.m_vertices[2].Copy();
            IxtadorPoint vertex3 = this.m_vertices[3].Copy();
            IxtadorPoint ixtadorPoint1 = p.Copy();
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint((vertex2.X + vertex3.X) / 2f, (vertex2.Y + vertex3.Y) / 2f);
            float num1 = this.m_EditingText.Rotation;
            vertex2.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex2.Rotate(-num1);
            vertex3.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex3.Rotate(-num1);
            ixtadorPoint1.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(-num1);
            vertex0.Offset(-ixtadorPoint2.X, -ixtadorPoint2.Y);
            vertex0.Rotate(-num1);
            this.m_EditingText.Height = vertex3.Y + ixtadorPoint1.Y - vertex0.Y;
            vertex2.SetY(vertex2.Y + ixtadorPoint1.Y);
            vertex3.SetY(vertex3.Y + ixtadorPoint1.Y);
            vertex2.Rotate(num1);
            vertex2.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            vertex3.Rotate(num1);
            vertex3.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            ixtadorPoint1.Rotate(num1);
            ixtadorPoint1.Offset(ixtadorPoint2.X, ixtadorPoint2.Y);
            this.m_EditingText.InsertPt = vertex3;
            this.NormalizeFlatBottomEdge();
            this.m_EditingText.MyBoundingBoxCalc();
            this.VertexCalc();
        }

        /// <summary>
        /// Converts the scaled Width and Height written by ResizeFlatTopRight back to stored units
        /// and resolves their signs. A negative Width means the cursor went left of the fixed left
        /// side, so InsertPt moves left by that amount. A positive Height means the cursor went
        /// below the fixed bottom, so InsertPt moves down to the cursor's level.
        /// </summary>
        private void NormalizeFlatTopRight()
        {
            float rotation = this.m_EditingText.Rotation;
            // Example: a Width of 6 with a WidthFactor of 2 is stored as 3, which VertexCalc
            // scales back to 6.
            this.m_EditingText.Height = this.m_EditingText.Height / this.m_EditingText.HeightFactor;
            this.m_EditingText.Width = this.m_EditingText.Width / this.m_EditingText.WidthFactor;
            IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
            IxtadorPoint center = origin.Copy();
            if (this.m_EditingText.Width < 0f && this.m_EditingText.Height > 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y + this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            else if (this.m_EditingText.Width < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
            }
            else if (this.m_EditingText.Height > 0f)
            {
                origin.SetY(origin.Y + this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            // center is the unshifted InsertPt, so this turns the shift into the box's rotated
            // axes. The shift is therefore applied along the text's own width and height
            // directions.
            origin.RotatePoint(rotation, center);
            this.m_EditingText.InsertPt = origin;
            if (this.m_EditingText.Width < 0f)
                this.m_EditingText.Width = -this.m_EditingText.Width;
            if (this.m_EditingText.Height < 0f)
                this.m_EditingText.Height = -this.m_EditingText.Height;
        }

        /// <summary>
        /// Sign fix-up for the free bottom-right handle. InsertPt is turned by -Rotation about the
        /// old top-left vertex, shifted along the unrotated axes, and turned back. A negative Width
        /// moves it left. A negative Height, meaning the cursor went above the top line, moves it
        /// down by the scaled height so the new bottom lies on the old top line.
        /// </summary>
        private void NormalizeFlatBottomRight()
        {
            this.m_EditingText.Height = this.m_EditingText.Height / this.m_EditingText.HeightFactor;
            this.m_EditingText.Width = this.m_EditingText.Width / this.m_EditingText.WidthFactor;
            float rotation = this.m_EditingText.Rotation;
            IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
            IxtadorPoint center = this.m_vertices[0].Copy();
            origin.RotatePoint(-rotation, center);
            if (this.m_EditingText.Width < 0f && this.m_EditingText.Height < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            else if (this.m_EditingText.Width < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
            }
            else if (this.m_EditingText.Height < 0f)
            {
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            origin.RotatePoint(rotation, center);
            this.m_EditingText.InsertPt = origin;
            if (this.m_EditingText.Width < 0f)
                this.m_EditingText.Width = -this.m_EditingText.Width;
            if (this.m_EditingText.Height < 0f)
                this.m_EditingText.Height = -this.m_EditingText.Height;
        }

        /// <summary>
        /// Sign fix-up for the free bottom-left handle, where InsertPt is already the cursor.
        /// Example: zero height, Ws 10 and a cursor at local (-3, -2) give Width -13 and Height -2.
        /// The Height branch moves InsertPt 2 down onto the old bottom line, and the flips then
        /// give 13 by 2 reaching up to the cursor.
        /// </summary>
        private void NormalizeFlatBottomLeft()
        {
            this.m_EditingText.Height = this.m_EditingText.Height / this.m_EditingText.HeightFactor;
            this.m_EditingText.Width = this.m_EditingText.Width / this.m_EditingText.WidthFactor;
            float rotation = this.m_EditingText.Rotation;
            IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
            IxtadorPoint center = this.m_vertices[0].Copy();
            origin.RotatePoint(-rotation, center);
            // A positive Width means the cursor went right of v2. InsertPt, which sits at the
            // cursor, then moves left by that amount onto v2's side.
            if (this.m_EditingText.Width > 0f && this.m_EditingText.Height < 0f)
            {
                origin.SetX(origin.X - this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            else if (this.m_EditingText.Width > 0f)
            {
                origin.SetX(origin.X - this.m_EditingText.Width * this.m_EditingText.WidthFactor);
            }
            else if (this.m_EditingText.Height < 0f)
            {
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            origin.RotatePoint(rotation, center);
            this.m_EditingText.InsertPt = origin;
            if (this.m_EditingText.Width < 0f)
                this.m_EditingText.Width = -this.m_EditingText.Width;
            if (this.m_EditingText.Height < 0f)
                this.m_EditingText.Height = -this.m_EditingText.Height;
        }

        /// <summary>
        /// Only Width was written in scaled units, so only Width is divided; Height keeps its
        /// stored value. A negative Width, meaning the cursor went left of the fixed left side,
        /// moves InsertPt left so the box spans from the cursor to the old left side.
        /// </summary>
        private void NormalizeFlatRightEdge()
        {
            this.m_EditingText.Width = this.m_EditingText.Width / this.m_EditingText.WidthFactor;
            float rotation = this.m_EditingText.Rotation;
            IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
            IxtadorPoint center = this.m_vertices[0].Copy();
            origin.RotatePoint(-rotation, center);
            if (this.m_EditingText.Width < 0f && this.m_EditingText.Height < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            else if (this.m_EditingText.Width < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
            }
            else if (this.m_EditingText.Height < 0f)
            {
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            origin.RotatePoint(rotation, center);
            this.m_EditingText.InsertPt = origin;
            if (this.m_EditingText.Width < 0f)
                this.m_EditingText.Width = -this.m_EditingText.Width;
            if (this.m_EditingText.Height < 0f)
                this.m_EditingText.Height = -this.m_EditingText.Height;
        }

        /// <summary>
        /// Only Height is divided. A negative Height means the cursor went above the fixed top
        /// line, so InsertPt moves down by the scaled amount back onto that line before the sign is
        /// flipped.
        /// </summary>
        private void NormalizeFlatBottomEdge()
        {
            this.m_EditingText.Height = this.m_EditingText.Height / this.m_EditingText.HeightFactor;
            float rotation = this.m_EditingText.Rotation;
            IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
            IxtadorPoint center = this.m_vertices[0].Copy();
            origin.RotatePoint(-rotation, center);
            if (this.m_EditingText.Width < 0f && this.m_EditingText.Height < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            else if (this.m_EditingText.Width < 0f)
            {
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
            }
            else if (this.m_EditingText.Height < 0f)
            {
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
            }
            origin.RotatePoint(rotation, center);
            this.m_EditingText.InsertPt = origin;
            if (this.m_EditingText.Width < 0f)
                this.m_EditingText.Width = -this.m_EditingText.Width;
            if (this.m_EditingText.Height < 0f)
                this.m_EditingText.Height = -this.m_EditingText.Height;
        }

        /// <summary>
        /// Square hit test that is true when both axis distances are within half the hotspot size,
        /// converted from pixels by DistanceToReal. Example: a 10 px hotspot that converts to 5
        /// units accepts points up to 2.5 units away on each axis.
        /// </summary>
        private bool DistanceCalc(float aX, float aY, IxtadorPoint aTarget)
        {
            if (aTarget == null)
                throw new ArgumentNullException(Strings.M20L37);
            float num = this.m_ActReceiver.DistanceToReal(this.m_ActReceiver.Environment.HotspotPixelSize) / 2f;
            return Math.Abs(aX - aTarget.X) <= num && Math.Abs(aY - aTarget.Y) <= num;
        }

        /// <summary>
        /// Draws the four sides and closes back to p0, so the points must be passed in outline
        /// order.
        /// </summary>
        private static void RectDraw(IShapeDraw shapeDraw, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3)
        {
            shapeDraw.DrawLine(p0, p1);
            shapeDraw.DrawLine(p1, p2);
            shapeDraw.DrawLine(p2, p3);
            shapeDraw.DrawLine(p3, p0);
        }

        /// <summary>
        /// Works out which handle a press hits, records the edit state and the handle's exact
        /// position, and starts a PointGettingAction from there. Degenerate and thin boxes get
        /// special rules because their handles coincide or crowd together. On a miss nothing
        /// changes here.
        /// </summary>
        private void BeginHandleDrag(CanvasMouseEventArgs mouseEventArgs)
        {
            float num1 = this.m_ActReceiver.Environment.HotspotPixelSize;
            bool flag = false;
            IxtadorPoint ixtadorPoint = new IxtadorPoint();
            // A point box has all four vertices at the same spot, so there is one handle, and it
            // acts as a free top-right corner.
            if (this.m_EditingText.Width == 0f && this.m_EditingText.Height == 0f)
            {
                if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[1]))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatTopRight;
                    flag = true;
                    ixtadorPoint.Set(this.m_vertices[1]);
                }
            }
            else if (this.m_EditingText.Width == 0f)
            {
                IxtadorPoint point = PointUtil.MidPoint(this.m_vertices[1], this.m_vertices[2]);
                if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[1]))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatTopRight;
                    flag = true;
                    ixtadorPoint.Set(this.m_vertices[1]);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[2]))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatBottomRight;
                    flag = true;
                    ixtadorPoint.Set(this.m_vertices[2]);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatRightEdge;
                    flag = true;
                    ixtadorPoint.Set(point);
                }
            }
            else if (this.m_EditingText.Height == 0f)
            {
                IxtadorPoint point = PointUtil.MidPoint(this.m_vertices[2], this.m_vertices[3]);
                if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[2]))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatBottomRight;
                    flag = true;
                    ixtadorPoint.Set(this.m_vertices[2]);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[3]))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatBottomLeft;
                    flag = true;
                    ixtadorPoint.Set(this.m_vertices[3]);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.FlatBottomEdge;
                    flag = true;
                    ixtadorPoint.Set(point);
                }
            }
            else if (this.m_ActReceiver.DistanceToPixel(this.m_EditingText.Height) <= 3f * (num1 - 2f))
            {
                IxtadorPoint point1 = PointUtil.MidPoint(this.m_vertices[2], this.m_vertices[3]);
                IxtadorPoint point2 = PointUtil.MidPoint(this.m_vertices[0], this.m_vertices[1]);
                IxtadorPoint point3 = PointUtil.MidPoint(this.m_vertices[0], this.m_vertices[3]);
                IxtadorPoint point4 = PointUtil.MidPoint(this.m_vertices[1], this.m_vertices[2]);
                // A hit on either left corner or on the left midpoint becomes a left edge drag
                // that starts from the midpoint.
                if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[0]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[3]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point3))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.LeftEdge;
                    flag = true;
                    ixtadorPoint.Set(point3);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[1]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[2]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point4))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.RightEdge;
                    flag = true;
                    ixtadorPoint.Set(point4);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point2))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.TopEdge;
                    flag = true;
                    ixtadorPoint.Set(point2);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point1))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.BottomEdge;
                    flag = true;
                    ixtadorPoint.Set(point1);
                }
            }
            else if (this.m_ActReceiver.DistanceToPixel(this.m_EditingText.Width) <= 3f * (num1 - 2f))
            {
                IxtadorPoint point1 = PointUtil.MidPoint(this.m_vertices[0], this.m_vertices[3]);
                IxtadorPoint point2 = PointUtil.MidPoint(this.m_vertices[1], this.m_vertices[2]);
                IxtadorPoint point3 = PointUtil.MidPoint(this.m_vertices[2], this.m_vertices[3]);
                IxtadorPoint point4 = PointUtil.MidPoint(this.m_vertices[0], this.m_vertices[1]);
                if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[0]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[1]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point4))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.TopEdge;
                    flag = true;
                    ixtadorPoint.Set(point4);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[2]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[3]) || this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point3))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.BottomEdge;
                    flag = true;
                    ixtadorPoint.Set(point3);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point2))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.RightEdge;
                    flag = true;
                    ixtadorPoint.Set(point2);
                }
                else if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, point1))
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.LeftEdge;
                    flag = true;
                    ixtadorPoint.Set(point1);
                }
            }
            else
            {
                // For a normal box, each corner is tested before the midpoint of the side that
                // follows it, and the loop stops at the first hit, so overlapping handles go to
                // the earlier one. Midpoint i lies between vertex i and i + 1, which gives top,
                // right, bottom and left for i = 0 to 3.
                for (int index = 0; index < this.m_vertices.Length; ++index)
                {
                    if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, this.m_vertices[index]))
                    {
                        switch (index)
                        {
                            case 0:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.TopLeft;
                                break;
                            case 1:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.TopRight;
                                break;
                            case 2:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.BottomRight;
                                break;
                            case 3:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.BottomLeft;
                                break;
                        }
                        flag = true;
                        ixtadorPoint.Set(this.m_vertices[index]);
                        break;
                    }
                    // The modulo wraps index 3 back to vertex 0, so the fourth midpoint closes the
                    // left side.
                    IxtadorPoint midpoint = PointUtil.MidPoint(this.m_vertices[index], this.m_vertices[(index + 1) % this.m_vertices.Length]);
                    if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y, midpoint))
                    {
                        switch (index)
                        {
                            case 0:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.TopEdge;
                                break;
                            case 1:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.RightEdge;
                                break;
                            case 2:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.BottomEdge;
                                break;
                            case 3:
                                this.m_EditResizingAction = TextBoxEditingAction.EditingState.LeftEdge;
                                break;
                        }
                        flag = true;
                        ixtadorPoint.Set(midpoint);
                        break;
                    }
                }
            }
            // The sub-action's point is seeded with the handle and the cursor is moved onto it.
            // The first preview therefore shows the box unchanged, and the gap between the press
            // point and the handle centre, up to half a hotspot, does not enter the resize.
            if (flag)
            {
                this.m_MovePointGettingAction = this.m_ActReceiver.CreatePointGettingAction();
                this.m_MovePointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.MovingActionCompleted);
                this.m_ActReceiver.PushAction(this.m_MovePointGettingAction);
                this.m_MovePointGettingAction.Initialize(this.m_ActReceiver);
                this.m_MovePointGettingAction.Point.Set(ixtadorPoint);
                this.m_ActReceiver.SetCursorPosition(ixtadorPoint.X, ixtadorPoint.Y);
                mouseEventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Runs when the handle sub-action ends. It removes the sub-action and snapshots the shape.
        /// Unless the result is cancelled, it applies the resize for the recorded handle inside one
        /// undo token and moves the state to Finished.
        /// </summary>
        private void MovingActionCompleted(object sender, ActionResultEventArgs e)
        {
            this.m_ActReceiver.RemoveAction(this.m_MovePointGettingAction);
            // The clone is taken before any resize so the command holds the earlier state; on
            // cancel it is simply dropped.
            IxtadorShape shape = this.m_EditingText.Clone();
            if (!e.Canceled)
            {
                ActionToken at = this.m_ActReceiver.UndoRedoStack.IssueNewToken(this.m_ActReceiver.CanvasId, Strings.M20L39);
                // Each Resize method rebuilds m_vertices itself, so the hotspots drawn afterwards
                // match the new shape.
                switch (this.m_EditResizingAction)
                {
                    case TextBoxEditingAction.EditingState.TopLeft:
                        this.ResizeTopLeft(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.BottomLeft:
                        this.ResizeBottomLeft(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.BottomRight:
                        this.ResizeBottomRight(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.TopRight:
                        this.ResizeTopRight(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.LeftEdge:
                        this.ResizeLeftEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.BottomEdge:
                        this.ResizeBottomEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.RightEdge:
                        this.ResizeRightEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.TopEdge:
                        this.ResizeTopEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.FlatTopRight:
                        this.ResizeFlatTopRight(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.FlatBottomRight:
                        this.ResizeFlatBottomRight(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.FlatBottomLeft:
                        this.ResizeFlatBottomLeft(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.FlatBottomEdge:
                        this.ResizeFlatBottomEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                    case TextBoxEditingAction.EditingState.FlatRightEdge:
                        this.ResizeFlatRightEdge(this.m_MovePointGettingAction.Point);
                        this.m_EditResizingAction = TextBoxEditingAction.EditingState.Finished;
                        break;
                }
                this.m_ActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                this.m_ActReceiver.ShapePropertyChanged(this.m_EditingText);
                // The command pairs the edited shape with the earlier clone. MakeModifyCommand
                // throws when the shape cannot be found, and in that case the token is not
                // returned.
                ICommand command = this.MakeModifyCommand(shape, this.m_EditingText);
                at.AddCommand(command);
                this.m_ActReceiver.UndoRedoStack.ReturnToken(at);
            }
        }

        /// <summary>
        /// Builds the undo command for a shape changed in place. It looks up the shape's layer and
        /// index and raises ArgumentException when the lookup returns null. The constructor takes
        /// the new shape before the old one.
        /// </summary>
        private ICommand MakeModifyCommand(IxtadorShape aOldShape, IxtadorShape aNewShape)
        {
            CompositeIndex compositeIndex = this.m_ActReceiver.FindShapeIndex(aNewShape);
            if (compositeIndex == null)
                throw new ArgumentException(Strings.M20L35, Strings.M20L36);
            return new ShapePropertyChangeCmd(this.m_ActReceiver.UndoRedoTargetDocumentId, aNewShape, aOldShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
        }

        /// <summary>
        /// True when the point hits any of the eight handles, the corners and side midpoints, using
        /// the same square test. MouseDown uses it to tell a handle press from a body press, and
        /// MouseMove to choose the cursor.
        /// </summary>
        private bool DistanceCalc(float aX, float aY)
        {
            for (int index = 0; index < this.m_vertices.Length; ++index)
            {
                if (this.DistanceCalc(aX, aY, this.m_vertices[index]))
                    return true;
                if (this.DistanceCalc(aX, aY, PointUtil.MidPoint(this.m_vertices[index], this.m_vertices[(index + 1) % this.m_vertices.Length])))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when the point lies within half the selection distance of any of the four sides. It
        /// tests closeness to the outline, so a body drag starts only near the frame and not from
        /// the middle of the box. Example: a 6 px selection distance gives a 3 px band around each
        /// side.
        /// </summary>
        private bool Inside(float aX, float aY)
        {
            float num = this.m_ActReceiver.DistanceToReal(this.m_ActReceiver.Environment.SelectionPixelDistance) / 2f;
            IxtadorPoint aFirstPoint = new IxtadorPoint(aX, aY);
            for (int index = 0; index < this.m_vertices.Length; ++index)
            {
                if (aFirstPoint.DistanceToSegment(this.m_vertices[index], this.m_vertices[(index + 1) % this.m_vertices.Length]) < num)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Draws a box given in the text's local frame. Each corner is turned by Rotation and then
        /// shifted to InsertPt, which amounts to turning it about InsertPt. Draw passes (0, 0) and
        /// (W * WF, -H * HF), so the frame follows the same outline as m_vertices.
        /// </summary>
        private void DrawFrame(IShapeDraw graphics, float aX1, float aY1, float aX2, float aY2)
        {
            IxtadorPoint p0 = new IxtadorPoint(aX1, aY1);
            IxtadorPoint p1 = new IxtadorPoint(aX2, aY1);
            IxtadorPoint p2 = new IxtadorPoint(aX2, aY2);
            IxtadorPoint p3 = new IxtadorPoint(aX1, aY2);
            p0.Rotate(this.m_EditingText.Rotation);
            p0.Offset(this.m_EditingText.InsertPt.X, this.m_EditingText.InsertPt.Y);
            p1.Rotate(this.m_EditingText.Rotation);
            p1.Offset(this.m_EditingText.InsertPt.X, this.m_EditingText.InsertPt.Y);
            p2.Rotate(this.m_EditingText.Rotation);
            p2.Offset(this.m_EditingText.InsertPt.X, this.m_EditingText.InsertPt.Y);
            p3.Rotate(this.m_EditingText.Rotation);
            p3.Offset(this.m_EditingText.InsertPt.X, this.m_EditingText.InsertPt.Y);
            graphics.DrawPolyline(true, new IxtadorPoint[] { p0, p1, p2, p3 });
        }

        /// <summary>
        /// Body drag preview: the cached outline shifted by the drag offset. The shape is not
        /// changed until MouseUp.
        /// </summary>
        private void DrawMoving(IShapeDraw shapeDraw, float aX, float aY)
        {
            IxtadorPoint[] points = new IxtadorPoint[4];
            for (int index = 0; index < 4; ++index)
            {
                points[index] = this.m_vertices[index].Copy();
                points[index].Offset(aX, aY);
            }
            TextBoxEditingAction.RectDraw(shapeDraw, points[0], points[1], points[2], points[3]);
        }

        /// <summary>
        /// Turns a negative Width or Height, left by a drag past the opposite side, into a positive
        /// one and moves InsertPt to the new bottom-left. The shift is added straight to InsertPt's
        /// X and Y. Example: Width -4, WidthFactor 1 and an InsertPt X of 10 give X 6 and Width 4.
        /// Height -3, HeightFactor 1 and a Y of 20 give Y 23 and Height 3, since the top lies at Y
        /// - Height.
        /// </summary>
        private void NormalizeSize()
        {
            if (this.m_EditingText.Width < 0f && this.m_EditingText.Height < 0f)
            {
                IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
                this.m_EditingText.InsertPt = origin;
                this.m_EditingText.Width = -this.m_EditingText.Width;
                this.m_EditingText.Height = -this.m_EditingText.Height;
                return;
            }
            if (this.m_EditingText.Width < 0f)
            {
                IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
                origin.SetX(origin.X + this.m_EditingText.Width * this.m_EditingText.WidthFactor);
                this.m_EditingText.InsertPt = origin;
                this.m_EditingText.Width = -this.m_EditingText.Width;
                return;
            }
            if (this.m_EditingText.Height < 0f)
            {
                IxtadorPoint origin = new IxtadorPoint(this.m_EditingText.InsertPt);
                origin.SetY(origin.Y - this.m_EditingText.Height * this.m_EditingText.HeightFactor);
                this.m_EditingText.InsertPt = origin;
                this.m_EditingText.Height = -this.m_EditingText.Height;
            }
        }

        /// <summary>
        /// Rebuilds the outline from the shape. It starts every corner at InsertPt as the
        /// bottom-left, puts the top at -Height and the right side at +Width in stored units, then
        /// scales by WidthFactor and HeightFactor and rotates by Rotation, both about InsertPt.
        /// Example: InsertPt (0, 0), Width 4, Height 2, factors 1 and Rotation 0 give (0, -2), (4,
        /// -2), (4, 0) and (0, 0).
        /// </summary>
        private void VertexCalc()
        {
            // A new array and new points are created on every call, so points copied earlier from
            // the old outline keep their old values.
            this.m_vertices = new IxtadorPoint[4];
            this.m_vertices[0] = new IxtadorPoint(this.m_EditingText.InsertPt);
            this.m_vertices[1] = new IxtadorPoint(this.m_EditingText.InsertPt);
            this.m_vertices[2] = new IxtadorPoint(this.m_EditingText.InsertPt);
            this.m_vertices[3] = new IxtadorPoint(this.m_EditingText.InsertPt);
            this.m_vertices[0].Offset(0.0f, -this.m_EditingText.Height);
            this.m_vertices[1].Offset(this.m_EditingText.Width, -this.m_EditingText.Height);
            this.m_vertices[2].Offset(this.m_EditingText.Width, 0.0f);
            foreach (IxtadorPoint vertex in this.m_vertices)
            {
                vertex.Scale(this.m_EditingText.WidthFactor, this.m_EditingText.HeightFactor, new IxtadorPoint(this.m_EditingText.InsertPt));
                vertex.RotatePoint(this.m_EditingText.Rotation, new IxtadorPoint(this.m_EditingText.InsertPt));
            }
        }

        /// <summary>
        /// Context menu handler that ends the whole editing action. A running handle drag is
        /// terminated first, since None, Finished and Move have no live sub-action to end. The
        /// state is then reset and ActionCompleted is raised.
        /// </summary>
        private void MenuItemClick(object sender, EventArgs e)
        {
            if (this.m_EditResizingAction != TextBoxEditingAction.EditingState.None)
            {
                if (this.m_EditResizingAction != TextBoxEditingAction.EditingState.Finished && this.m_EditResizingAction != TextBoxEditingAction.EditingState.Move)
                    this.m_MovePointGettingAction.Terminate();
            }
            this.m_EditResizingAction = TextBoxEditingAction.EditingState.None;
            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
        }

        /// <summary>
        /// Raised by MenuItemClick, by Escape in KeyDown and by Terminate when editing ends.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Draws the live preview for the current state, then the eight hotspots and the shape's
        /// frame. Handle previews read the sub-action's point on every call, so they follow the
        /// cursor as MouseMove invalidates the view. Outside a drag, only the hotspots and the
        /// frame appear.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(this.m_ActReceiver.Environment.EditingShapeColor);
            int pointStyle = this.m_ActReceiver.Environment.EditableHotspotColor;
            // Hotspot size is converted from pixels to canvas units, so the handles match the
            // hit-test size used by DistanceCalc.
            float num1 = this.m_ActReceiver.DistanceToReal(this.m_ActReceiver.Environment.HotspotPixelSize);
            switch (this.m_EditResizingAction)
            {
                case TextBoxEditingAction.EditingState.TopLeft:
                    this.DrawTopLeftResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.BottomLeft:
                    this.DrawBottomLeftResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.BottomRight:
                    this.DrawBottomRightResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.TopRight:
                    this.DrawTopRightResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.LeftEdge:
                    this.DrawLeftEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.BottomEdge:
                    this.DrawBottomEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.RightEdge:
                    this.DrawRightEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.TopEdge:
                    this.DrawTopEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.FlatTopRight:
                    this.DrawFlatTopRightResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.FlatBottomRight:
                    this.DrawFlatBottomRightResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.FlatBottomLeft:
                    this.DrawFlatBottomLeftResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.FlatBottomEdge:
                    // The FlatBottomEdge state is previewed through DrawBottomEdgeResize.
                    this.DrawBottomEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.FlatRightEdge:
                    this.DrawFlatRightEdgeResize(graphics, this.m_MovePointGettingAction.Point.Copy());
                    break;
                case TextBoxEditingAction.EditingState.Move:
                    // Offset from the press point to the latest cursor position.
                    float aX = this.m_DragCurrPoint.X - this.m_DragStartPoint.X;
                    float aY = this.m_DragCurrPoint.Y - this.m_DragStartPoint.Y;
                    this.DrawMoving(graphics, aX, aY);
                    break;
            }
            // Hotspots are drawn at the same eight points that the hit tests check.
            for (int index = 0; index < this.m_vertices.Length; ++index)
            {
                graphics.DrawHotspot(this.m_vertices[index], num1, pointStyle);
                IxtadorPoint p2 = PointUtil.MidPoint(this.m_vertices[index], this.m_vertices[(index + 1) % this.m_vertices.Length]);
                graphics.DrawHotspot(p2, num1, pointStyle);
            }
            // Outline of the stored shape, drawn after any preview so the current box and the
            // previewed box both show.
            graphics.SetDrawingColor(this.m_ActReceiver.Environment.EditingShapeColor);
            this.DrawFrame(graphics, 0.0f, 0.0f, this.m_EditingText.Width * this.m_EditingText.WidthFactor, -this.m_EditingText.Height * this.m_EditingText.HeightFactor);
        }

        /// <summary>
        /// Handles left presses only. On an unlocked shape in the None state, a handle hit starts a
        /// resize; otherwise, without Shift, a press near the outline starts a body drag. In the
        /// Finished state the press only returns to None. Every left press ends with the event
        /// cancelled, locked shape included.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException(Strings.M20L38);
            // Other buttons return before the final Cancel, so they are not consumed here.
            if (mouseEventArgs.Button != MouseButtons.Left)
                return;
            if ((this.m_EditingText.ShapeFlag & IxtadorShapeFlags.Locked) == 0)
            {
                if (this.m_EditResizingAction == TextBoxEditingAction.EditingState.None)
                {
                    // Handles are checked before the outline, so a press on a handle never starts
                    // a body move.
                    if (this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        this.BeginHandleDrag(mouseEventArgs);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == 0)
                    {
                        if (this.Inside(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            this.m_EditResizingAction = TextBoxEditingAction.EditingState.Move;
                            this.m_DragStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            this.m_DragCurrPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mouseEventArgs.Cancel = true;
                            this.m_ActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }
                else if (this.m_EditResizingAction == TextBoxEditingAction.EditingState.Finished)
                {
                    this.m_EditResizingAction = TextBoxEditingAction.EditingState.None;
                    mouseEventArgs.Cancel = true;
                }
            }
            mouseEventArgs.Cancel = true;
        }

        /// <summary>
        /// Tracks the body drag and picks the cursor. The action layer is redrawn on every move so
        /// the previews follow the mouse, and the event is always cancelled.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (this.m_EditResizingAction == TextBoxEditingAction.EditingState.Move)
                this.m_DragCurrPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
            // && binds tighter than ||, so the Move state shows the moving cursor even when
            // AllowEditing is false. Otherwise the moving cursor needs editing allowed and a point
            // near the outline that is not on a handle.
            if (this.m_ActReceiver.Environment.AllowEditing && this.Inside(mouseEventArgs.X, mouseEventArgs.Y) && !this.DistanceCalc(mouseEventArgs.X, mouseEventArgs.Y) || this.m_EditResizingAction == TextBoxEditingAction.EditingState.Move)
                this.m_ActReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            else
                this.m_ActReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            mouseEventArgs.Cancel = true;
            this.m_ActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Finishes a body drag. The offset is measured from the release point, not from
        /// m_DragCurrPoint. Otherwise the clone, the move, the outline rebuild and the command all
        /// go into one undo token.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (this.m_EditResizingAction != TextBoxEditingAction.EditingState.Move)
                return;
            this.m_EditResizingAction = TextBoxEditingAction.EditingState.None;
            float aX = mouseEventArgs.X - this.m_DragStartPoint.X;
            float aY = mouseEventArgs.Y - this.m_DragStartPoint.Y;
            // An offset of exactly zero in both axes returns without an undo step; any other
            // offset creates one.
            if (aX == 0.0f && aY == 0.0f)
                return;
            IxtadorShape shape = this.m_EditingText.Clone();
            ActionToken at = this.m_ActReceiver.UndoRedoStack.IssueNewToken(this.m_ActReceiver.CanvasId, Strings.M20L39);
            this.m_EditingText.Move(aX, aY);
            // m_vertices is a cached copy and must be rebuilt after the shape moves, or hit tests
            // and hotspots would stay at the old place.
            this.VertexCalc();
            this.m_ActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            this.m_ActReceiver.ShapePropertyChanged(this.m_EditingText);
            ICommand command = this.MakeModifyCommand(shape, this.m_EditingText);
            at.AddCommand(command);
            this.m_ActReceiver.UndoRedoStack.ReturnToken(at);
        }

        /// <summary>
        /// Escape ends the whole editing action, not only a drag. Any running handle sub-action is
        /// terminated, the state is reset and ActionCompleted is raised, and a body drag in
        /// progress is dropped without moving the shape. Other keys return unhandled.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode != Keys.Escape)
                return;
            // Only the handle states own a running PointGettingAction, so None, Move and Finished
            // are left out of this test.
            if (this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.LeftEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.RightEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatTopRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatRightEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomRight)
                this.m_MovePointGettingAction.Terminate();
            this.m_EditResizingAction = TextBoxEditingAction.EditingState.None;
            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
            keyEventArgs.Handled = true;
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Same shutdown as Escape for callers outside the key path: it ends any handle sub-action,
        /// resets to None and raises ActionCompleted when it has subscribers.
        /// </summary>
        public void Terminate()
        {
            if (this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.TopEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.BottomEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.LeftEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.RightEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatTopRight || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatRightEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomLeft || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomEdge || this.m_EditResizingAction == TextBoxEditingAction.EditingState.FlatBottomRight)
                this.m_MovePointGettingAction.Terminate();
            this.m_EditResizingAction = TextBoxEditingAction.EditingState.None;
            if (this.ActionCompleted == null)
                return;
            this.ActionCompleted(this, new ActionResultEventArgs(true, false));
        }

        /// <summary>
        /// Only stores the receiver. It must run before Draw, the hit tests or the mouse and key
        /// handlers, all of which dereference m_ActReceiver.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            this.m_ActReceiver = actReceiver;
        }

        /// <summary>
        /// Adds the single lazily built menu item, whose handler is MenuItemClick, on every call. A
        /// null list raises ArgumentNullException, and calling twice with the same list adds the
        /// same item twice.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
                throw new ArgumentNullException(Strings.M20L24);
            if (this.m_ContextMenuItemInfo == null)
                this.m_ContextMenuItemInfo = new ContextMenuItemInfo(Strings.M20L40, Strings.M20L40, new EventHandler(this.MenuItemClick));
            menus.Add(this.m_ContextMenuItemInfo);
        }
    }
}
