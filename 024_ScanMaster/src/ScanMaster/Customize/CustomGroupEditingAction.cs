/*
 * Provides an interactive editor for one group shape on a CAD canvas: dragging moves it, eight
 * handles on its bounding box resize it, a rotation handle turns it, and a context-menu entry
 * ungroups it. The field resizeDir is the state that every input handler reads and writes.
 * Resizing pushes a point-getting sub-action, and its completion in AcquirePoint scales the real
 * group. Mouse moves and rotation only change tmpEditingGroup, a cloned preview copy filled in
 * Initialize. Each change that is committed goes onto the undo stack as one command, and
 * ClearResources then disposes the preview and ends the action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;

using ScanMaster.Data.Shapes;

namespace ScanMaster.Customize
{
	/// <summary>
	/// Most members dereference editingGroup without a null check, so EditingGroup has to be
	/// assigned before the action gets drawing, keyboard or mouse calls.
	/// </summary>
	public class CustomGroupEditingAction : ShapeEditingAction
	{
        /// <summary>
        /// Mode values for resizeDir: None is idle, LowerLeftDirection is a drag-move,
        /// UpperLeftDirection is rotation, and the other eight are resizes that wait on
        /// pointGettingAction. MouseDown shows which handle selects which resize value.
        /// </summary>
        enum ResizeDirections
        {
            None = 0,
            UpperRightXAxis = 1,
            LowerLeftXAxis = 2,
            UpperLeftXAxis = 3,
            UpperRightYAxis = 4,
            LowerLeftYAxis = 5,
            UpperLeftYAxis = 6,
            LowerRightYAxis = 7,
            LowerLeftYAxis2 = 8,
            UpperRightDirection = 9,
            LowerLeftDirection = 10,
            UpperLeftDirection = 11,
        }

		/// <summary>
		/// Scales start at 1 so that the first preview step in MoveEditingGroup divides by 1. The
		/// preview group starts empty and gets its clones later, in Initialize.
		/// </summary>
		internal CustomGroupEditingAction(A.IScanProjectContext writeFieldForm)
		{
            this.resizeDir = ResizeDirections.None;
            this.tmpEditingGroup = (IxtadorGroup)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Group);
            this.xscale = 1.0f;
            this.yscale = 1.0f;
            this.writeFieldForm = writeFieldForm;
		}

        /// <summary>
        /// The group being edited; only commits (AcquirePoint, MouseUp, RotationCompleted,
        /// MoveShape, Nudge) change it, and previews never do.
        /// </summary>
        IxtadorGroup editingGroup;
        public IxtadorGroup EditingGroup
        {
            get { return this.editingGroup; }
            set { this.editingGroup = value; }
        }

        /// <summary>
        /// Preview copy that holds clones of the children of editingGroup; move, resize and rotate
        /// feedback is applied here. ClearResources disposes it.
        /// </summary>
        IxtadorGroup tmpEditingGroup;
        /// <summary>
        /// Current interaction mode. It selects the drawing path in Draw, the switch in
        /// AcquirePoint and MoveEditingGroup, and whether the point getter must be terminated on
        /// Escape, ungroup or Terminate.
        /// </summary>
        ResizeDirections resizeDir;

        /// <summary>
        /// Sub-action that supplies the dragged-to point during a resize; its AcquiredPoint is read
        /// on every preview step and once more at completion.
        /// </summary>
        Ixtador.Forms.Cad.PointGettingAction pointGettingAction;
        /// <summary>
        /// Cumulative scale factors already applied to tmpEditingGroup in the current resize; they
        /// may be negative, because the stored value is the factor passed to Scale.
        /// </summary>
        float xscale;
        float yscale;
        /// <summary>
        /// Pointer position at the start of a drag-move; MouseUp moves the real group by the total
        /// offset from here.
        /// </summary>
        IxtadorPoint prevPoint;
        /// <summary>
        /// Last pointer position during a drag-move, updated on each MouseMove so the preview is
        /// moved only by the step since the previous event.
        /// </summary>
        IxtadorPoint rotationRefPoint;

        /// <summary>
        /// When true, the four edge-midpoint handles are neither drawn nor hit-tested, so only the
        /// corner handles, which keep proportions through GetScaleFactor, stay available.
        /// </summary>
        public bool AlwaysMaintainAspectRatio { get; set; }
        /// <summary>
        /// Created on first use in AppendToContextMenu and reused after that.
        /// </summary>
        Ixtador.Forms.Cad.ContextMenuItemInfo ungroupMenu;
        /// <summary>
        /// Rotation angle already applied to the preview, so DrawRotation can rotate it by the
        /// difference only.
        /// </summary>
        float angle = 0.0f;
        A.IScanProjectContext writeFieldForm = null;

        /// <summary>
        /// Each get clones the group's BasePoint, so a caller that changes the returned point
        /// leaves the group unchanged.
        /// </summary>
        protected override Ixtador.Framework.Shapes.IxtadorPoint RotationRefPoint { get { return this.editingGroup.BasePoint.ToIxtadorPoint().Clone(); } }
        public override IxtadorPoint RotationPoint { get { return this.editingGroup.BasePoint.ToIxtadorPoint().Clone(); } }        
        /// <summary>
        /// Returning false makes RotateShape skip its body; rotation is committed only through
        /// RotationCompleted.
        /// </summary>
        public override bool ShapeRotatable { get { return false; } }

		/// <summary>
		/// Starts a resize: it resets the cumulative preview scales to 1 and pushes a fresh
		/// point-getting sub-action whose completion goes to AcquirePoint.
		/// </summary>
		void GetPoint()
		{
            this.xscale = 1.0f;
            this.yscale = 1.0f;

            // The handler is attached before Initialize so that a completion raised once the
            // sub-action is running reaches AcquirePoint.
            this.pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
			this.IActionReceiver.PushAction(this.pointGettingAction);
			this.pointGettingAction.ActionCompleted += new EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(AcquirePoint);
			this.pointGettingAction.Initialize(this.IActionReceiver);
		}

        /// <summary>
        /// Computes proportional scale factors that carry a fixed anchor corner, point, to the
        /// acquired point while keeping the rectangle's aspect ratio. It returns false when nothing
        /// can be scaled; the out factors are then 1, except when one offset is zero on a
        /// non-degenerate rectangle.
        /// </summary>
        bool GetScaleFactor(IxtadorPoint point, IxtadorRectangle boundingRect, out float xscale, out float yscale)
        {
            var scaled = false;
            // Signed offsets from the acquired point to the anchor; their signs tell on which side
            // of the anchor the pointer lies.
            var xlen = point.X - pointGettingAction.AcquiredPoint.X;
            var ylen = point.Y - pointGettingAction.AcquiredPoint.Y;

            xscale = 1.0f;
            yscale = 1.0f;

            // A zero-size rectangle cannot be scaled on either axis, and this check also keeps the
            // divisions below from dividing by zero.
            if (boundingRect.Width == 0 && boundingRect.Height == 0)
            {
                return false;
            }

            // Zero height means a horizontal line, so only the X factor is computed and Y stays 1.
            // For example, width 10 and xlen 25 give xscale 2.5.
            if (boundingRect.Height == 0)
            {
                if (xlen != 0)
                {
                    xscale = xlen / boundingRect.Width;
                    scaled = true;
                }
                else
                {
                    return false;
                }
            }
            else if (boundingRect.Width == 0)
            {
                // Zero width is the vertical counterpart: only yscale = ylen / Height, and X stays
                // 1.
                if (ylen != 0)
                {
                    yscale = ylen / boundingRect.Height;
                    scaled = true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // The offset that is larger relative to its side wins and the other is stretched
                // to match the rectangle's ratio. Example: Width 10, Height 5, xlen 20, ylen 4:
                // 20/4 = 5 > 2, so ylen becomes 5*20/10 = 10, and both scales are 2.
                if (xlen > 0 && ylen > 0)
                {
                    if (xlen / ylen > boundingRect.Width / boundingRect.Height)
                    {
                        ylen = boundingRect.Height * xlen / boundingRect.Width;
                    }
                    else
                    {
                        xlen = boundingRect.Width * ylen / boundingRect.Height;
                    }
                    scaled = true;
                }
                else if (xlen > 0 && ylen < 0)
                {
                    // Offsets of opposite sign are compared by magnitude, and the adjusted offset
                    // keeps the opposite sign. Example: Width 10, Height 5, xlen 20, ylen -4 gives
                    // ylen = -10, so xscale is 2 and yscale is -2.
                    if (-xlen / ylen > boundingRect.Width / boundingRect.Height)
                    {
                        ylen = -boundingRect.Height * xlen / boundingRect.Width;
                    }
                    else
                    {
                        xlen = -boundingRect.Width * ylen / boundingRect.Height;
                    }
                    scaled = true;
                }
                else if (xlen < 0 && ylen > 0)
                {
                    // Same magnitude comparison with the signs swapped; for example xlen -20 and
                    // ylen 10 (ratio 2, not above 2) give xlen = -10*10/5 = -20, so the scales are
                    // -2 and 2.
                    if (-xlen / ylen > boundingRect.Width / boundingRect.Height)
                    {
                        ylen = -boundingRect.Height * xlen / boundingRect.Width;
                    }
                    else
                    {
                        xlen = -boundingRect.Width * ylen / boundingRect.Height;
                    }
                    scaled = true;
                }
                else if (xlen < 0 && ylen < 0)
                {
                    // Both offsets are negative, so their quotient is already positive; the
                    // adjusted offset stays negative and both scales come out negative with equal
                    // magnitude.
                    if (xlen / ylen > boundingRect.Width / boundingRect.Height)
                    {
                        ylen = boundingRect.Height * xlen / boundingRect.Width;
                    }
                    else
                    {
                        xlen = boundingRect.Width * ylen / boundingRect.Height;
                    }
                    scaled = true;
                }

                // The magnitudes of the two factors are equal after the adjustment above. If xlen
                // or ylen is exactly zero, no branch matched: the factors are still assigned here,
                // but scaled stays false and callers ignore them.
                xscale = xlen / boundingRect.Width;
                yscale = ylen / boundingRect.Height;
            }

            return scaled;
        }

		/// <summary>
		/// Completion handler of the point-getting sub-action. It applies the final resize to the
		/// real group inside one undo token. When the resize produced no change it drops the token
		/// and waits for another point.
		/// </summary>
		void AcquirePoint(Object sender, Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			// The sub-action is removed first so that it no longer receives input, whatever the
			// result.
			this.IActionReceiver.RemoveAction(this.pointGettingAction);

            // A terminated sub-action, from Escape, ungroup or Terminate, commits nothing here;
            // those paths reset the state themselves.
            if (!e.TerminationOccurred)
            {
                // The pre-change clone becomes the undo state of the property-changed command
                // built below.
                var oldShape = this.editingGroup.Clone();
                var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "CustomGroupEditingAction");

                var bbox = new Ixtador.Framework.Shapes.IxtadorRectangle();
                bool hasBBox = this.editingGroup.Boundary(bbox);
                bool resized = false;
                
                if (hasBBox)
                {
                    switch (this.resizeDir)
                    {
                        // LowerLeftPoint corner handle, with UpperRightPoint as the fixed anchor.
                        // Example with box (0,0)-(10,5) and acquired point (-10,-1): xlen 20 and
                        // ylen 6 become 20 and 10, so the group is scaled by 2 on both axes.
                        case ResizeDirections.UpperRightXAxis:
                            {
                                float xscale;
                                float yscale;
                                if (this.GetScaleFactor(bbox.UpperRightPoint, bbox, out xscale, out yscale))
                                {
                                    this.editingGroup.Scale(xscale, yscale, bbox, bbox.UpperRightPoint);
                                    resized = true;
                                }
                            }
                            break;
                        // Edge handle at LowerLeftPoint.Y, scaling Y only with UpperRightPoint
                        // fixed. Example: UpperRightPoint.Y 5, height 5, acquired Y -5 gives ylen
                        // 10 and yscale 2. this.xscale is still 1 from GetPoint.
                        case ResizeDirections.UpperRightYAxis:
                            {
                                var ylen = bbox.UpperRightPoint.Y - this.pointGettingAction.AcquiredPoint.Y;
                                if (ylen != 0)
                                {
                                    if (bbox.Height != 0)
                                    {
                                        var yscale = ylen / bbox.Height;
                                        this.editingGroup.Scale(this.xscale, yscale, bbox, bbox.UpperRightPoint);
                                        resized = true;
                                    }
                                }
                            }
                            break;
                        // Corner handle at (UpperRightPoint.X, LowerLeftPoint.Y); the anchor is
                        // the opposite corner (LowerLeftPoint.X, UpperRightPoint.Y). Dragging it
                        // to (20,-5) on a (0,0)-(10,5) box gives factors -2 and 2, and negating X
                        // yields Scale(2, 2).
                        case ResizeDirections.UpperLeftXAxis:
                            {
                                var point = new Ixtador.Framework.Shapes.IxtadorPoint(bbox.LowerLeftPoint.X, bbox.UpperRightPoint.Y);
                                float xscale;
                                float yscale;
                                if (this.GetScaleFactor(point, bbox, out xscale, out yscale))
                                {
                                    this.editingGroup.Scale(-xscale, yscale, bbox, point);
                                    resized = true;
                                }
                            }
                            break;
                        // Edge handle at UpperRightPoint.X, scaling X only with LowerLeftPoint
                        // fixed. Example: LowerLeftPoint.X 0, width 10, acquired X 15 gives xlen
                        // -15 and xscale 1.5.
                        case ResizeDirections.LowerLeftYAxis:
                            {
                                var xlen = bbox.LowerLeftPoint.X - this.pointGettingAction.AcquiredPoint.X;
                                if (xlen != 0)
                                {
                                    if (bbox.Width != 0)
                                    {
                                        var xscale = -xlen / bbox.Width;
                                        this.editingGroup.Scale(xscale, this.yscale, bbox, bbox.LowerLeftPoint);
                                        resized = true;
                                    }
                                }
                            }
                            break;
                        // UpperRightPoint corner handle with LowerLeftPoint fixed; both offsets
                        // are normally negative, so both factors are negated. Example: acquired
                        // (20,10) on a (0,0)-(10,5) box gives -2 and -2, then Scale(2, 2).
                        case ResizeDirections.LowerLeftXAxis:
                            {
                                float xscale;
                                float yscale;
                                if (this.GetScaleFactor(bbox.LowerLeftPoint, bbox, out xscale, out yscale))
                                {
                                    this.editingGroup.Scale(-xscale, -yscale, bbox, bbox.LowerLeftPoint);
                                    resized = true;
                                }
                            }
                            break;
                        // Edge handle at UpperRightPoint.Y, scaling Y only with LowerLeftPoint
                        // fixed. Example: LowerLeftPoint.Y 0, height 5, acquired Y 10 gives ylen
                        // -10 and yscale 2.
                        case ResizeDirections.LowerLeftYAxis2:
                            {
                                var ylen = bbox.LowerLeftPoint.Y - this.pointGettingAction.AcquiredPoint.Y;
                                if(ylen != 0)
                                {
                                    if(bbox.Height != 0)
                                    {
                                        var yscale = -ylen / bbox.Height;
                                        this.editingGroup.Scale(this.xscale, yscale, bbox, bbox.LowerLeftPoint);
                                        resized = true;
                                    }
                                }
                            }
                            break;
                        // Corner handle at (LowerLeftPoint.X, UpperRightPoint.Y); the anchor is
                        // (UpperRightPoint.X, LowerLeftPoint.Y). Acquired (-10,10) on a
                        // (0,0)-(10,5) box gives 2 and -2, and negating Y yields Scale(2, 2).
                        case ResizeDirections.UpperRightDirection:
                            {
                                var point = new Ixtador.Framework.Shapes.IxtadorPoint(bbox.UpperRightPoint.X, bbox.LowerLeftPoint.Y);
                                float xscale;
                                float yscale;
                                if (this.GetScaleFactor(point, bbox, out xscale, out yscale))
                                {
                                    this.editingGroup.Scale(xscale, -yscale, bbox, point);
                                    resized = true;
                                }
                            }
                            break;
                        // Edge handle at LowerLeftPoint.X, scaling X only with UpperRightPoint
                        // fixed. Example: UpperRightPoint.X 10, width 10, acquired X -10 gives
                        // xlen 20 and xscale 2.
                        case ResizeDirections.LowerRightYAxis:
                            {
                                var xlen = bbox.UpperRightPoint.X - this.pointGettingAction.AcquiredPoint.X;
                                if (xlen != 0)
                                {
                                    if (bbox.Width != 0)
                                    {
                                        var xscale = xlen / bbox.Width;
                                        this.editingGroup.Scale(xscale, this.yscale, bbox, bbox.UpperRightPoint);
                                        resized = true;
                                    }
                                }
                            }
                            break;
                    }

                    this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
                }

                // The resize is committed: the mode returns to idle, the preview is disposed and
                // the action completes before the undo command is added and the token returned.
                if (resized)
                {
                    this.resizeDir = ResizeDirections.None;
                    this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
                    ClearResources();

                    this.IActionReceiver.ShapePropertyChanged(this.editingGroup);
                    var cmd = this.CreateShapePropertyChangedCmd(oldShape, this.editingGroup);
                    token.AddCommand(cmd);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
                else
                {
                    // No change was made, so the empty token is discarded and a new point getter
                    // is pushed. Unlike GetPoint, this leaves the preview scales as they are,
                    // since the preview keeps its last state.
                    this.IActionReceiver.UndoRedoStack.DisposeToken(token);

                    this.pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                    this.IActionReceiver.PushAction(this.pointGettingAction);
                    this.pointGettingAction.ActionCompleted += new EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(AcquirePoint);
                    this.pointGettingAction.Initialize(this.IActionReceiver);
                }
            }
		}

        /// <summary>
        /// Hit test against the bounding-box outline: a square of side equal to the selection
        /// distance, converted to world units and centred on (x, y), is tested for crossing
        /// boundingRect.
        /// </summary>
        bool OnHotspot(IxtadorRectangle boundingRect, float x, float y)
        {
            var range = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2.0f;
            var rect = new IxtadorRectangle(x - range, x + range, y - range, y + range);
            return boundingRect.CrossesRectangle(rect);
        }

        /// <summary>
        /// Updates the preview during a resize from the current AcquiredPoint. The bounds come from
        /// the unchanged editingGroup, so anchor and base size stay fixed while the pointer moves.
        /// Each step applies only the ratio of the new factor to the stored one.
        /// </summary>
        void MoveEditingGroup()
        {
            var boundable = new Ixtador.Framework.Shapes.IxtadorRectangle();
            if (this.editingGroup.Boundary(boundable))
            {
                switch (resizeDir)
                {
                    case ResizeDirections.UpperRightXAxis:
                        {
                            float xscale;
                            float yscale;
                            if (this.GetScaleFactor(boundable.UpperRightPoint, boundable, out xscale, out yscale))
                            {
                                // Incremental scaling: if the previous factor was 1.5 and the new
                                // one is 2, the preview is scaled by 2/1.5 ≈ 1.333, for a total of
                                // 2. The stored values are then updated to the totals.
                                this.tmpEditingGroup.Scale(xscale / this.xscale, yscale / this.yscale, boundable, boundable.UpperRightPoint);
                                this.xscale = xscale;
                                this.yscale = yscale;
                            }
                        }
                        break;
                    case ResizeDirections.UpperRightYAxis:
                        {
                            float yscale;
                            var ylen = boundable.UpperRightPoint.Y - this.pointGettingAction.AcquiredPoint.Y;
                            if (ylen != 0)
                            {
                                if (boundable.Height != 0)
                                {
                                    yscale = ylen / boundable.Height;

                                    // this.xscale stays 1 in this mode, so passing it leaves X
                                    // unchanged.
                                    this.tmpEditingGroup.Scale(this.xscale, yscale / this.yscale, boundable, boundable.UpperRightPoint);
                                    this.yscale = yscale;
                                }
                            }
                        }
                        break;
                    case ResizeDirections.UpperLeftXAxis:
                        {
                            var point = new Ixtador.Framework.Shapes.IxtadorPoint(boundable.LowerLeftPoint.X, boundable.UpperRightPoint.Y);
                            float xscale;
                            float yscale;
                            if (this.GetScaleFactor(point, boundable, out xscale, out yscale))
                            {
                                // The stored value is the negated factor that is actually applied,
                                // so the next ratio divides like by like.
                                this.tmpEditingGroup.Scale(-xscale / this.xscale, yscale / this.yscale, boundable, point);
                                this.xscale = -xscale;
                                this.yscale = yscale;
                            }
                        }
                        break;
                    case ResizeDirections.LowerLeftYAxis:
                        {
                            var xlen = boundable.LowerLeftPoint.X - this.pointGettingAction.AcquiredPoint.X;
                            if (xlen != 0)
                            {
                                if (boundable.Width != 0)
                                {
                                    var xscale = -xlen / boundable.Width;
                                    // this.yscale stays 1 in this mode, so only X changes.
                                    this.tmpEditingGroup.Scale(xscale / this.xscale, this.yscale, boundable, boundable.LowerLeftPoint);
                                    this.xscale = xscale;
                                }
                            }
                        }
                        break;
                    case ResizeDirections.LowerLeftXAxis:
                        {
                            float xscale;
                            float yscale;
                            if (this.GetScaleFactor(boundable.LowerLeftPoint, boundable, out xscale, out yscale))
                            {
                                this.tmpEditingGroup.Scale(-xscale / this.xscale, -yscale / this.yscale, boundable, boundable.LowerLeftPoint);
                                this.xscale = -xscale;
                                this.yscale = -yscale;
                            }
                        }
                        break;
                    case ResizeDirections.LowerLeftYAxis2:
                        {
                            var ylen = boundable.LowerLeftPoint.Y - this.pointGettingAction.AcquiredPoint.Y;
                            if (ylen != 0)
                            {
                                if (boundable.Height != 0)
                                {
                                    // While AutomaticGroupScalingPreventer is set, one update of
                                    // this mode is skipped and the flag is cleared, so the next
                                    // move scales again.
                                    if (!AutomaticGroupScalingPreventer)
                                    {
                                        var yscale = -ylen / boundable.Height;
                                        this.tmpEditingGroup.Scale(this.xscale, yscale / this.yscale, boundable, boundable.LowerLeftPoint);
                                        this.yscale = yscale;
                                    }
                                    else // skip 1 iteration
                                    {
                                        AutomaticGroupScalingPreventer = false;
                                    }
                                }
                            }
                        }
                        break;
                    case ResizeDirections.UpperRightDirection:
                        {
                            float xscale;
                            float yscale;
                            var point = new Ixtador.Framework.Shapes.IxtadorPoint(boundable.UpperRightPoint.X, boundable.LowerLeftPoint.Y);                            
                            if (this.GetScaleFactor(point, boundable, out xscale, out yscale))
                            {
                                this.tmpEditingGroup.Scale(xscale / this.xscale, -yscale / this.yscale, boundable, point);
                                this.xscale = xscale;
                                this.yscale = -yscale;
                            }
                        }
                        break;
                    case ResizeDirections.LowerRightYAxis:
                        {
                            var xlen = boundable.UpperRightPoint.X - this.pointGettingAction.AcquiredPoint.X;
                            if (xlen != 0)
                            {
                                if (boundable.Width != 0)
                                {
                                    var xscale = xlen / boundable.Width;
                                    this.tmpEditingGroup.Scale(xscale / this.xscale, this.yscale, boundable, boundable.UpperRightPoint);
                                    this.xscale = xscale;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the four corner handles always and the four edge-midpoint handles only when the
        /// aspect ratio is not locked; this matches the hit tests in OnHotspots and MouseDown.
        /// </summary>
        void DrawHotspots(Ixtador.Forms.Cad.IShapeDraw graphics, IxtadorRectangle boundingRect)
		{
			var color = this.IActionReceiver.Environment.EditableHotspotColor;
			var hotSpotRadius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

			graphics.DrawEditableHotspot(boundingRect.LowerLeftPoint.X, boundingRect.LowerLeftPoint.Y, hotSpotRadius, color);
			graphics.DrawEditableHotspot(boundingRect.LowerLeftPoint.X, boundingRect.UpperRightPoint.Y, hotSpotRadius, color);
			graphics.DrawEditableHotspot(boundingRect.UpperRightPoint.X, boundingRect.LowerLeftPoint.Y, hotSpotRadius, color);
			graphics.DrawEditableHotspot(boundingRect.UpperRightPoint.X, boundingRect.UpperRightPoint.Y, hotSpotRadius, color);
            if (!this.AlwaysMaintainAspectRatio)
            {
                graphics.DrawEditableHotspot((boundingRect.LowerLeftPoint.X + boundingRect.UpperRightPoint.X) / 2, boundingRect.LowerLeftPoint.Y, hotSpotRadius, color);
                graphics.DrawEditableHotspot((boundingRect.LowerLeftPoint.X + boundingRect.UpperRightPoint.X) / 2, boundingRect.UpperRightPoint.Y, hotSpotRadius, color);
                graphics.DrawEditableHotspot(boundingRect.LowerLeftPoint.X, (boundingRect.LowerLeftPoint.Y + boundingRect.UpperRightPoint.Y) / 2, hotSpotRadius, color);
                graphics.DrawEditableHotspot(boundingRect.UpperRightPoint.X, (boundingRect.LowerLeftPoint.Y + boundingRect.UpperRightPoint.Y) / 2, hotSpotRadius, color);
            }
		}

        /// <summary>
        /// Replaces the group by deep clones of its children in one undo step and selects them,
        /// then ends the action.
        /// </summary>
        void OnUngroup(object sender, EventArgs e)
        {
            if (this.editingGroup != null)
            {
                // Only the resize modes own a running point getter; the move and rotation modes
                // have none to terminate.
                if (this.resizeDir != ResizeDirections.None && this.resizeDir != ResizeDirections.LowerLeftDirection && this.resizeDir != ResizeDirections.UpperLeftDirection)
                {
                    this.pointGettingAction.Terminate();
                }

                this.resizeDir = ResizeDirections.None;

                var shapes = Ixtador.Framework.Util.ShapeUtil.CreateDeepClone(this.editingGroup.ShapeList);
                // A freshly created LeadInLeadOutShape supplies the GetShapeScope value that is
                // given to every lead-in/lead-out clone, replacing whatever the clone carried
                // over.
                var scope = ((LeadInLeadOutShape)Ixtador.Framework.Factory.ShapeFactory.CreateShape(LeadInLeadOutShape.LeadInLeadOutShapeType)).GetShapeScope;
                foreach(var shape in shapes)
                {
                    if(shape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType)
                    {
                        shape.GetShapeScope = scope;
                    }
                }


                // Insert, delete and the selection change all happen between issue and return of
                // this token, so one undo reverses the whole ungroup.
                var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, A.ActionResources.GroupEditing_Ungroup);
                // The clones are inserted relative to the group before the group is deleted.
                this.IActionReceiver.InsertShapes(this.editingGroup, shapes);
                this.IActionReceiver.DeleteShapes(this.editingGroup);
                this.IActionReceiver.ClearSelectedShapes();
                this.IActionReceiver.AddToSelectedShapes(shapes);
                this.ClearResources(new Ixtador.Forms.Cad.ActionResultEventArgs(false, false));
                this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// Set to true, one preview update of the top-edge resize mode is skipped (see
        /// MoveEditingGroup).
        /// </summary>
        bool AutomaticGroupScalingPreventer = false;
        /// <summary>
        /// True only when the group's width can be read and is non-zero; the handles at the
        /// midpoints of the UpperRightPoint.X and LowerLeftPoint.X edges need this.
        /// </summary>
        private bool CanScaleHorizontally()
        {
            bool setHorizontalScaling = false;
            float xBoundary = 0;
            if(this.editingGroup.BoundaryWidth(ref xBoundary))
            {
                if(xBoundary != 0f)
                {
                    setHorizontalScaling = true;
                }                
            }

            return setHorizontalScaling;
        }

        /// <summary>
        /// True only when the group's height can be read and is non-zero; the two handles that
        /// scale Y need this.
        /// </summary>
        private bool CanScaleVertically()
        {
            bool setVerticalScaling = false;
            var yBoundary = 0f;
            if (this.editingGroup.BoundaryHeight(ref yBoundary))
            {
                if (yBoundary != 0f)
                {
                    setVerticalScaling = true;
                }
            }

            return setVerticalScaling;
        }

        /// <summary>
        /// Corner resizes need only one non-zero side, because GetScaleFactor handles a zero width
        /// or height by scaling the other axis alone.
        /// </summary>
        private bool CanScaleBidirectionally()
        {
            bool setBiDirectionalScaling = false;
            var editingGroupBoundary = new Ixtador.Framework.Shapes.IxtadorRectangle();

            if(this.editingGroup.Boundary(editingGroupBoundary))
            {
                if(editingGroupBoundary.Width != 0f || editingGroupBoundary.Height != 0f)
                {
                    setBiDirectionalScaling = true;
                }
            }            

            return setBiDirectionalScaling;
        }
        /// <summary>
        /// Fills the preview with clones of the group's current children; if no group is set, the
        /// preview is left as it is.
        /// </summary>
        private void GroupEditShapeResources()
        {
            if (this.editingGroup != null)
            {
                this.tmpEditingGroup.ShapeList.Clear();
                foreach (var shape in this.editingGroup.ShapeList)
                {
                    this.tmpEditingGroup.ShapeList.Add(shape.Clone());
                }
            }
        }

        /// <summary>
        /// Disposes the given group if there is one.
        /// </summary>
        void ClearResources(IxtadorGroup group)
        {

            if (group != null)
            {
                group.Dispose();
            }
        }

        /// <summary>
        /// Disposes the preview and reports completion with default results; every commit path uses
        /// this overload.
        /// </summary>
        void ClearResources()
        {
            this.ClearResources(this.tmpEditingGroup);
            PerformActionCompleted();
        }

        /// <summary>
        /// Same as the overload above, but the caller's result arguments are passed on; cancel
        /// paths use it.
        /// </summary>
        void ClearResources(Ixtador.Forms.Cad.ActionResultEventArgs e)
        {
            this.ClearResources(this.tmpEditingGroup);
            PerformActionCompleted(e);
        }
        /// <summary>
        /// Multi-selection hotspot editing is not supported: these overrides do nothing or report
        /// that nothing was hit.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {            
        }

        public override bool ToggleHotspotsSelections(float x, float y)
        {            
            return false;
        }

        public override bool AddHotspotsSelections(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {            
            return false;
        }

        public override void DrawMultipleEditing(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {            
        }

        public override void DrawMultipleSelectedHotspots(Ixtador.Forms.Cad.IShapeDraw graphics)
        {            
        }

		/// <summary>
		/// A point hits the group when its distance to the group's shapes is between 0 and half the
		/// selection distance in world units; a negative distance counts as a miss.
		/// </summary>
		public override bool OnShape(float x, float y)
        {
			var distance = this.editingGroup.ShortestDistanceFromPoint(new Ixtador.Framework.Shapes.IxtadorPoint(x, y));
			if (distance >= 0.0f && distance <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance)/2.0f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports handle hits only while idle. The edge midpoints are checked first, and only when
        /// the aspect ratio is not locked, then the four corners.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool onHotspot = false;

            var boundable = new Ixtador.Framework.Shapes.IxtadorRectangle();
            if (this.editingGroup.Boundary(boundable))
            {
                if (this.resizeDir == ResizeDirections.None)
                {
                    if (!this.AlwaysMaintainAspectRatio)
                    {
                        if (base.OnHotspot(x, y, (boundable.LowerLeftPoint.X + boundable.UpperRightPoint.X) / 2, boundable.LowerLeftPoint.Y))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, boundable.UpperRightPoint.X, (boundable.LowerLeftPoint.Y + boundable.UpperRightPoint.Y) / 2))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, (boundable.LowerLeftPoint.X + boundable.UpperRightPoint.X) / 2, boundable.UpperRightPoint.Y))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, boundable.LowerLeftPoint.X, (boundable.LowerLeftPoint.Y + boundable.UpperRightPoint.Y) / 2))
                        {
                            onHotspot = true;
                        }
                    }

                    if (!onHotspot)
                    {
                        if (base.OnHotspot(x, y, boundable.LowerLeftPoint))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, boundable.UpperRightPoint.X, boundable.LowerLeftPoint.Y))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, boundable.UpperRightPoint))
                        {
                            onHotspot = true;
                        }
                        else if (base.OnHotspot(x, y, boundable.LowerLeftPoint.X, boundable.UpperRightPoint.Y))
                        {
                            onHotspot = true;
                        }
                    }
                }
            }

            return onHotspot;
        }

        /// <summary>
        /// The caller owns the undo grouping: the command is appended to undoCommands instead of
        /// being given its own token.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingGroup))
            {
                var oldShape = this.editingGroup.Clone();
                this.editingGroup.Move(dx, dy);

                var cmd = this.CreateShapePropertyChangedCmd(oldShape, this.editingGroup);
                undoCommands.Add(cmd);
            }
        }

		/// <summary>
		/// Draws a moved clone so that the real group stays in place until the move is committed.
		/// </summary>
		public override void DrawMovingShapes(Ixtador.Forms.Cad.IShapeDraw graphics, float dx, float dy)
        {
			if (this.IsShapeEditable(this.editingGroup))
            {
                var group = (IxtadorGroup)this.editingGroup.Clone();
                group.Move(dx, dy);

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(group.ShapeList);                
            }
        }

        /// <summary>
        /// Commits a finished rotation about the group's BasePoint in its own undo token, after
        /// resetting the mode to idle.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            this.resizeDir = ResizeDirections.None;
            var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "CustomGroupEditingAction");
            var oldShape = this.editingGroup.Clone();
            this.editingGroup.Rotate(rotationAngle, this.RotationRefPoint);
            this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
            this.ClearResources();

            this.IActionReceiver.ShapePropertyChanged(this.editingGroup);
            var cmd = this.CreateShapePropertyChangedCmd(oldShape, this.editingGroup);
            token.AddCommand(cmd);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }
        /// <summary>
        /// The preview is rotated only by the difference from the last drawn angle, so it
        /// accumulates the total. Example: calls with 10 and then 25 rotate it by 10 and then by
        /// 15.
        /// </summary>
        public override void DrawRotation(Ixtador.Forms.Cad.IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            var color = this.IActionReceiver.Environment.EditingShapeColor;
            this.tmpEditingGroup.Rotate(rotationAngle - this.angle, rotationRefPoint);
            graphics.SetDrawingColor(color);
            graphics.DrawShapes((IxtadorShape)this.tmpEditingGroup);
            this.angle = rotationAngle;
        }
        /// <summary>
        /// With ShapeRotatable returning false in this class, this method adds no command.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingGroup))
            {
                if (this.ShapeRotatable)
                {
                    var oldShape = this.editingGroup.Clone();
                    this.editingGroup.Rotate(rotationAngle, rotationRefPoint);

                    var cmd = this.CreateShapePropertyChangedCmd(oldShape, this.editingGroup);
                    undoCommands.Add(cmd);
                }
            }
        }
        /// <summary>
        /// The base initialization runs first; the preview is then filled from the current group,
        /// which must be set by this point.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);
            GroupEditShapeResources();
        }
		/// <summary>
		/// Chooses what to draw from the mode: only the rotation handles while rotating, the real
		/// group with frame and handles while idle, and the preview with its frame during a move or
		/// resize.
		/// </summary>
		public override void Draw(Ixtador.Forms.Cad.IShapeDraw graphics)
		{            
            var boundable = new Ixtador.Framework.Shapes.IxtadorRectangle();
            // In rotation mode only the rotation-supported hotspots are drawn, with the flag set
            // to true.
            if (this.resizeDir == ResizeDirections.UpperLeftDirection)
            {
                this.DrawRotationSupportedHotspots(graphics, true);
                return;
            }

            // The group, its dashed bounding box and all handles are drawn only when a boundary
            // exists, while the rotation hotspots and the editing boundary are drawn regardless.
            if (this.resizeDir == ResizeDirections.None)
			{
                if(this.editingGroup.Boundary(boundable))
                {
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
					graphics.DrawShapes(this.editingGroup.ShapeList);

                    graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(boundable);
                    graphics.DisableDashMode();

                    this.DrawHotspots(graphics, boundable);
                }

                this.DrawRotationSupportedHotspots(graphics, false);
				this.DrawEditingShapeBoundary(graphics, this.editingGroup);
            }
            else
            {
                // During a move or resize the preview, not the real group, is drawn, so the user
                // sees the uncommitted result.
                if (this.tmpEditingGroup.Boundary(boundable))
                {
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(this.tmpEditingGroup.ShapeList);

                    graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(boundable);
                    graphics.DisableDashMode();
                }
            }
        }
        
        /// <summary>
        /// Escape cancels any active move, resize or rotation without a commit; any other key
        /// nudges the group.
        /// </summary>
        public override void KeyDown(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null) throw new ArgumentNullException("keyEventArgs");

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.resizeDir != ResizeDirections.None)
                {
                    // These eight are the resize modes, the only ones with a running point getter
                    // to stop.
                    if (this.resizeDir == ResizeDirections.UpperRightXAxis ||
                        this.resizeDir == ResizeDirections.UpperRightYAxis ||
                        this.resizeDir == ResizeDirections.UpperLeftXAxis ||
                        this.resizeDir == ResizeDirections.LowerLeftYAxis ||
                        this.resizeDir == ResizeDirections.LowerLeftXAxis ||
                        this.resizeDir == ResizeDirections.LowerLeftYAxis2 ||
                        this.resizeDir == ResizeDirections.UpperRightDirection ||
                        this.resizeDir == ResizeDirections.LowerRightYAxis
                        )
                    {
                        this.pointGettingAction.Terminate();
                    }

                    this.resizeDir = ResizeDirections.None;
                    this.ClearResources(new Ixtador.Forms.Cad.ActionResultEventArgs(false));
                    this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
                    keyEventArgs.Handled = true;
                }

                // The cursor is reset to the moving cursor on every Escape, even when the action
                // was already idle.
                this.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.Moving);
                return;
            }
            else
            {
                // Keys other than Escape are passed to Nudge with the edited group.
                Nudge(keyEventArgs, this.editingGroup);
            }
        }

        public override void KeyUp(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
        {
        }
        /// <summary>
        /// Left presses on an editable group are handled. While idle, the first match in this order
        /// picks the mode: rotation handle, then edge midpoints, then corners, then the shape or
        /// its outline for a move. base.MouseDown runs afterwards in every case.
        /// </summary>
        public override void MouseDown(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                var boundable = new Ixtador.Framework.Shapes.IxtadorRectangle();
                if (this.editingGroup.Boundary(boundable))
                {
                    if (this.IsShapeEditable(this.editingGroup))
                    {
                        if (this.resizeDir == ResizeDirections.None)
                        {
                            if (this.CanRotate(mouseEventArgs))
                            {
                                this.resizeDir = ResizeDirections.UpperLeftDirection;
                                mouseEventArgs.Handled = true;
                            }
                            else if (!this.AlwaysMaintainAspectRatio && this.CanScaleVertically() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, (boundable.LowerLeftPoint.X + boundable.UpperRightPoint.X) / 2, boundable.LowerLeftPoint.Y))
                            {
                                // Press on the midpoint of the LowerLeftPoint.Y edge starts a
                                // Y-only resize anchored at UpperRightPoint.
                                this.resizeDir = ResizeDirections.UpperRightYAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (!this.AlwaysMaintainAspectRatio && this.CanScaleVertically() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, (boundable.LowerLeftPoint.X + boundable.UpperRightPoint.X) / 2, boundable.UpperRightPoint.Y))
                            {
                                // Press on the midpoint of the UpperRightPoint.Y edge starts a
                                // Y-only resize anchored at LowerLeftPoint.
                                this.resizeDir = ResizeDirections.LowerLeftYAxis2;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (!this.AlwaysMaintainAspectRatio && this.CanScaleHorizontally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.UpperRightPoint.X, (boundable.LowerLeftPoint.Y + boundable.UpperRightPoint.Y) / 2))
                            {
                                // Press on the midpoint of the UpperRightPoint.X edge starts an
                                // X-only resize anchored at LowerLeftPoint.
                                this.resizeDir = ResizeDirections.LowerLeftYAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (!this.AlwaysMaintainAspectRatio && this.CanScaleHorizontally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.LowerLeftPoint.X, (boundable.LowerLeftPoint.Y + boundable.UpperRightPoint.Y) / 2))
                            {
                                // Press on the midpoint of the LowerLeftPoint.X edge starts an
                                // X-only resize anchored at UpperRightPoint.
                                this.resizeDir = ResizeDirections.LowerRightYAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.CanScaleBidirectionally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.LowerLeftPoint))
                            {
                                // Press on the LowerLeftPoint corner starts a proportional resize
                                // anchored at UpperRightPoint.
                                this.resizeDir = ResizeDirections.UpperRightXAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.CanScaleBidirectionally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.UpperRightPoint.X, boundable.LowerLeftPoint.Y))
                            {
                                // Press on the corner at (UpperRightPoint.X, LowerLeftPoint.Y)
                                // starts a proportional resize anchored at the opposite corner.
                                this.resizeDir = ResizeDirections.UpperLeftXAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.CanScaleBidirectionally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.LowerLeftPoint.X, boundable.UpperRightPoint.Y))
                            {
                                // Press on the corner at (LowerLeftPoint.X, UpperRightPoint.Y)
                                // starts a proportional resize anchored at the opposite corner.
                                this.resizeDir = ResizeDirections.UpperRightDirection;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.CanScaleBidirectionally() && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundable.UpperRightPoint))
                            {
                                // Press on the UpperRightPoint corner starts a proportional resize
                                // anchored at LowerLeftPoint.
                                this.resizeDir = ResizeDirections.LowerLeftXAxis;
                                this.GetPoint();
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) || this.OnHotspot(boundable, mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                // Move mode needs no sub-action: both points start at the press
                                // position, one to hold the total offset and one to track the step
                                // offset.
                                this.resizeDir = ResizeDirections.LowerLeftDirection;

                                this.prevPoint = new Ixtador.Framework.Shapes.IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                this.rotationRefPoint = new Ixtador.Framework.Shapes.IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                mouseEventArgs.Handled = true;
                            }
                        }
                        else if (this.resizeDir != ResizeDirections.None && this.resizeDir != ResizeDirections.UpperLeftDirection)
                        {
                            // Presses during a move or resize are consumed so that the base
                            // handler does not act on them.
                            mouseEventArgs.Handled = true;
                        }
                        else if (this.resizeDir == ResizeDirections.UpperLeftDirection)
                        {
                            // A press while rotating returns the action to idle.
                            this.resizeDir = ResizeDirections.None;
                            mouseEventArgs.Handled = true;
                        }
                    }
                }
            }

            // The base handler gets every event, whether or not this method set Handled.
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Sets the cursor, then advances the preview for the active mode; it marks every event as
        /// handled.
        /// </summary>
        public override void MouseMove(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");

            bool isNear = false;
            // While idle, "near" means the pointer crosses the bounding-box outline; in any active
            // mode it is always true.
            if (this.resizeDir == ResizeDirections.None)
            {
                var boundable = new Ixtador.Framework.Shapes.IxtadorRectangle();
                if (this.editingGroup.Boundary(boundable))
                {
                    if (this.OnHotspot(boundable, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        isNear = true;
                    }
                }
            }
            else
            {
                isNear = true;
            }

            // The moving cursor is shown while dragging, or while idle with editing allowed, the
            // pointer on the shape or outline and not on a resize handle; otherwise the selecting
            // cursor is shown.
            if (this.resizeDir == ResizeDirections.LowerLeftDirection || this.IActionReceiver.Environment.AllowEditing && this.resizeDir == ResizeDirections.None && (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) || isNear) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
            {
                this.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.Selecting);
            }

            if (this.resizeDir == ResizeDirections.LowerLeftDirection)
            {
                // Only the step since the last event is applied, so the preview's position equals
                // the total drag.
                this.tmpEditingGroup.Move(mouseEventArgs.X - this.rotationRefPoint.X, mouseEventArgs.Y - this.rotationRefPoint.Y);
                this.rotationRefPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);

                this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
            }
            else if (this.resizeDir != ResizeDirections.None)
            {
                // This also runs in rotation mode, where no switch case in MoveEditingGroup
                // matches and only the view is redrawn.
                this.MoveEditingGroup();
                this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
            }

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Ends a drag-move by applying the total offset from the press point to the real group in
        /// one undo token.
        /// </summary>
        public override void MouseUp(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");

            if (this.resizeDir == ResizeDirections.LowerLeftDirection)
            {
                var oldShape = this.editingGroup.Clone();
                var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "CustomGroupEditingAction");

                // The offset is measured from prevPoint, not from rotationRefPoint, because the
                // latter was moved along with the pointer.
                this.editingGroup.Move(mouseEventArgs.X - this.prevPoint.X, mouseEventArgs.Y - this.prevPoint.Y);

                this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);

                this.ClearResources();

                this.IActionReceiver.ShapePropertyChanged(this.editingGroup);
                var cmd = this.CreateShapePropertyChangedCmd(oldShape, this.editingGroup);
                token.AddCommand(cmd);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);

                mouseEventArgs.Handled = true;
            }
        }

        public override void MouseWheel(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// The ungroup entry is offered only while the group is editable, editing is allowed and
        /// the action is not idle.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);

            if (menus == null) throw new ArgumentNullException(nameof(menus));

            if (this.IsShapeEditable(this.editingGroup))
            {
                if (this.resizeDir != ResizeDirections.None)
                {
                    if (this.IActionReceiver.Environment.AllowEditing)
                    {
                        // The menu item is created once and the same instance is added each time.
                        if (this.ungroupMenu == null)
                        {
                            this.ungroupMenu = new Ixtador.Forms.Cad.ContextMenuItemInfo(A.MJJ.DynamicUIData_ScanImageEditor_GroupEditing_Ungroup, A.ActionResources.GroupEditing_Ungroup, new EventHandler(this.OnUngroup));
                        }
                        menus.Add(this.ungroupMenu);
                    }
                }
            }
        }
        
        /// <summary>
        /// Stops the action from outside: it stops any running point getter, disposes the preview
        /// with a non-committing result and resets mode, sub-action and cursor.
        /// </summary>
        public override void Terminate()
        {
            if (this.resizeDir == ResizeDirections.UpperRightXAxis ||
                this.resizeDir == ResizeDirections.UpperRightYAxis ||
                this.resizeDir == ResizeDirections.UpperLeftXAxis ||
                this.resizeDir == ResizeDirections.LowerLeftYAxis ||
                this.resizeDir == ResizeDirections.LowerLeftXAxis ||
                this.resizeDir == ResizeDirections.LowerLeftYAxis2 ||
                this.resizeDir == ResizeDirections.UpperRightDirection ||
                this.resizeDir == ResizeDirections.LowerRightYAxis
                )
            {
                this.pointGettingAction.Terminate();
            }

            this.ClearResources(new Ixtador.Forms.Cad.ActionResultEventArgs(false, false));

            this.resizeDir = ResizeDirections.None;
            // The reference is cleared so that nothing points to the terminated sub-action; a new
            // resize gets a fresh one through GetPoint.
            this.pointGettingAction = null;
            this.IActionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(Ixtador.Forms.Cad.CanvasCursorType.Selecting);
            this.IActionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
        }
    }
}
