/*
 * Lets the user resize a selection of tray-cell image shapes on a canvas by dragging one of the
 * four corner handles of their combined bounding box, with the opposite corner held fixed.
 * Initialize copies the selection into a list of originals. MouseDown starts a drag on a corner,
 * which clones preview shapes and pushes a point-getting child action; MouseMove then rescales the
 * previews toward the point that child reports. When the child completes without termination, the
 * last preview factor is applied to the originals, grouped under one undo token and passed to the
 * owner as per-image changes.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.Automation.TrayMarking.CellViewer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;
namespace A {
    internal class TrayCellScalingAction : IAction {
        /// <summary>
        /// Idle waits for a corner press, the four Drag states name the corner being moved, and
        /// Finished marks a completed scale until the next left click resets it to Idle.
        /// </summary>
        private enum EditState {
            Idle, DragLowerLeft, DragLowerRight, DragUpperRight, DragUpperLeft, Finished
        }
        /// <summary>
        /// Canvas host set in Initialize; it supplies the selection, colors, pixel-to-real distance
        /// conversion, the action stack and the undo/redo stack used throughout.
        /// </summary>
        private IActionReceiver receiver;
        /// <summary>
        /// Receives each per-image change from ApplyScale and is told when cells have changed.
        /// </summary>
        private ITrayCellEditor owner;
        /// <summary>
        /// Combined bounds of the original shapes. It is recomputed on every MouseMove and in
        /// StartScaling, and its corners are the hotspots hit-tested in IsOverHotspot and the
        /// anchor and moving corner in the ScaleFrom methods.
        /// </summary>
        private IxtadorRectangle boundingBox;
        /// <summary>
        /// Child action pushed for the length of a drag; its AcquiredPoint drives the preview and
        /// its completion triggers ApplyScale.
        /// </summary>
        private PointGettingAction pointGettingAction;
        private TrayCellScalingAction.EditState state;
        /// <summary>
        /// Originals taken from the selection; only ApplyScale changes them.
        /// </summary>
        private List<IxtadorShape> shapes;
        /// <summary>
        /// Clones of shapes in the same order, rebuilt at each drag start and scaled live while
        /// dragging.
        /// </summary>
        private List<TrayCellImageShape> previewShapes;
        /// <summary>
        /// Factor already applied to the previews in the current drag, or 1 between drags.
        /// MouseMove passes it as currentScale so each new Scale call is relative to it.
        /// </summary>
        private float scaleX;
        private float scaleY;
        /// <summary>
        /// Anchor of the last preview scale that passed the non-zero check; ApplyScale scales the
        /// originals around it.
        /// </summary>
        private IxtadorPoint referencePoint;
        /// <summary>
        /// Backing delegate for ActionCompleted, read directly when the event is raised.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;
        internal TrayCellScalingAction(ITrayCellEditor owner) {
            this.owner = owner;
            this.state = EditState.Idle;
            this.boundingBox = new IxtadorRectangle();
            this.shapes = new List<IxtadorShape>();
            this.previewShapes = new List<TrayCellImageShape>();
            this.scaleX = 1f;
            this.scaleY = 1f;
        }
        /// <summary>
        /// Subscriptions are added and removed without a lock: each accessor builds the new
        /// delegate list from a snapshot and retries until no other thread changed the field in
        /// between.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted {
            add {
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                EventHandler<ActionResultEventArgs> previous;
                do {
                    previous = current;
                    EventHandler<ActionResultEventArgs> combined = (EventHandler<ActionResultEventArgs>)Delegate.Combine(previous, value);
                    // CompareExchange writes only if the field still holds the snapshot; otherwise
                    // it returns the newer value and the loop combines again.
                    current = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, combined, previous);
                }
                while (current != previous);
            }
            remove {
                EventHandler<ActionResultEventArgs> current = this.actionCompleted;
                EventHandler<ActionResultEventArgs> previous;
                do {
                    previous = current;
                    EventHandler<ActionResultEventArgs> remaining = (EventHandler<ActionResultEventArgs>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, remaining, previous);
                }
                while (current != previous);
            }
        }
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus) {
        }
        /// <summary>
        /// While a drag is active only the previews are drawn, with their dashed outline and no
        /// hotspots; otherwise the originals are drawn with their outline and four corner hotspots.
        /// </summary>
        public void Draw(IShapeDraw graphics) {
            if (this.state == EditState.DragLowerLeft || this.state == EditState.DragLowerRight || this.state == EditState.DragUpperRight || this.state == EditState.DragUpperLeft) {
                this.DrawPreviewShapes(graphics, this.previewShapes);
                return;
            }
            this.DrawShapes(graphics, this.shapes);
        }
        /// <summary>
        /// With an empty selection nothing is copied and the action stays idle with no shapes.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver) {
            this.receiver = actReceiver;
            if (actReceiver.SelectedShapes.Count > 0) {
                IxtadorRectangle boundingBoxRect = new IxtadorRectangle();
                // If the selection has no usable boundary, the action reports completion at once
                // and leaves shapes empty.
                if (!ShapeUtil.Boundary(actReceiver.SelectedShapes, boundingBoxRect)) {
                    if (this.actionCompleted != null) {
                        this.actionCompleted(this, new ActionResultEventArgs(true));
                    }
                    actReceiver.InvalidateView(InvalidateViewLevels.All);
                    return;
                }
                // The selection is assumed to contain only TrayCellImageShape items. Any other type fails the
                // cast in this loop.
                foreach (TrayCellImageShape current in actReceiver.SelectedShapes) {
                    this.shapes.Add(current);
                }
            }
        }
        public void KeyDown(CanvasKeyEventArgs keyEventArgs) {
        }
        public void KeyUp(CanvasKeyEventArgs keyEventArgs) {
        }
        /// <summary>
        /// Only the left button is handled. A press while Finished just returns to Idle, because
        /// the Idle check runs before that reset, so starting a new drag needs one more click.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs) {
            if (mouseEventArgs.Button == MouseButtons.Left) {
                IxtadorRectangle bounds = GetBoundingBox(this.shapes);
                // The size gate accepts bounds that are larger than 0.1 in both directions with an
                // aspect ratio under 100, or larger than 1 in either direction. For example, 50 by
                // 0.05 passes on the second test, 0.5 by 0.5 passes on the first, and 0.05 by 0.5
                // passes neither, so no drag starts.
                if (this.state == EditState.Idle && ((bounds.Width > 0.1f && bounds.Height > 0.1f && bounds.Width / bounds.Height < 100f && bounds.Height / bounds.Width < 100f) || (bounds.Width > 1f || bounds.Height > 1f)) && this.TryStartScaling(mouseEventArgs.X, mouseEventArgs.Y, bounds)) {
                    mouseEventArgs.Handled = true;
                }
                if (this.state == EditState.Finished) {
                    this.state = EditState.Idle;
                    mouseEventArgs.Handled = true;
                }
            }
        }
        /// <summary>
        /// Runs on every move, including during a drag, so the cursor and boundingBox stay current;
        /// the event is always marked handled.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs) {
            bool nearBoundary = false;
            // boundingBox comes from the originals, which are unchanged during a drag, so the
            // anchor and moving corner stay fixed while the previews grow or shrink.
            this.boundingBox = GetBoundingBox(this.shapes);
            if (this.state == EditState.Idle) {
                if (this.IsNearRectangle(this.boundingBox, mouseEventArgs.X, mouseEventArgs.Y)) {
                    nearBoundary = true;
                }
            }
            else {
                nearBoundary = true;
            }
            // The moving cursor shows only when editing is allowed, no drag is active and the
            // pointer is near a shape or the outline but not on a corner hotspot; in every other
            // case the selecting cursor is used.
            if (this.receiver.Environment.AllowEditing && this.state == EditState.Idle && (this.IsNearShape(mouseEventArgs.X, mouseEventArgs.Y) || nearBoundary) && !this.IsOverHotspot(mouseEventArgs.X, mouseEventArgs.Y)) {
                this.receiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else {
                this.receiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            if (this.state == EditState.DragLowerLeft || this.state == EditState.DragLowerRight || this.state == EditState.DragUpperRight || this.state == EditState.DragUpperLeft) {
                // Captured once before the loop, because ScaleShape overwrites scaleX on the first
                // preview, and every preview must be divided by the same previous factor. With a
                // previous factor of 2 and a new one of 3, each preview is scaled by 1.5, giving 3
                // in total.
                float currentScale = this.scaleX;
                for (int i = 0; i < this.previewShapes.Count; i++) {
                    TrayCellImageShape shape = this.previewShapes[i];
                    this.ScalePreview(shape, this.pointGettingAction.AcquiredPoint, this.state, currentScale);
                }
                this.receiver.InvalidateView(InvalidateViewLevels.All);
            }
            mouseEventArgs.Handled = true;
        }
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs) {
            // Only the lower-left drag state is reset here; the other drag states remain until the
            // point-getting action completes or Terminate runs.
            if (this.state == EditState.DragLowerLeft) {
                this.state = EditState.Idle;
                mouseEventArgs.Handled = true;
            }
        }
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs) {
        }
        /// <summary>
        /// Ends the action as terminated: a running point-getting child is terminated first, then
        /// listeners get a result flagged as terminated, and the originals are left as they are.
        /// </summary>
        public void Terminate() {
            if (this.state == EditState.DragLowerLeft || this.state == EditState.DragLowerRight || this.state == EditState.DragUpperRight || this.state == EditState.DragUpperLeft) {
                this.pointGettingAction.Terminate();
            }
            if (this.actionCompleted != null) {
                this.actionCompleted(this, new ActionResultEventArgs(false, true));
            }
            this.state = EditState.Idle;
            this.receiver.InvalidateView(InvalidateViewLevels.All);
        }
        /// <summary>
        /// Draws each shape in the editing color, then a dashed outline around the union of their
        /// bounds and a hotspot at each of its corners. Shapes without a boundary are skipped in
        /// both steps.
        /// </summary>
        private void DrawShapes(IShapeDraw graphics, List<IxtadorShape> list) {
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();
            for (int i = 0; i < this.shapes.Count; i++) {
                TrayCellImageShape shape = list[i] as TrayCellImageShape;
                IxtadorRectangle shapeBounds = new IxtadorRectangle();
                if (shape.Boundary(shapeBounds)) {
                    rectangles.Add(shapeBounds);
                    graphics.SetDrawingColor(this.receiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(shape.Shapes);
                }
            }
            IxtadorRectangle outline = TrayCellScalingAction.MergeRectangles(rectangles);
            graphics.SetDrawingColor(this.receiver.Environment.ActionGuidesAndTextColor);
            graphics.EnableDashMode();
            graphics.DrawRectangle(outline);
            graphics.DisableDashMode();
            this.DrawHotspots(graphics, outline);
        }
        /// <summary>
        /// Union of the boundaries of all shapes in the list; shapes whose boundary call fails add
        /// nothing.
        /// </summary>
        private static IxtadorRectangle GetBoundingBox(List<IxtadorShape> list) {
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();
            foreach (IxtadorShape current in list) {
                TrayCellImageShape shape = current as TrayCellImageShape;
                IxtadorRectangle item = new IxtadorRectangle();
                if (shape.Boundary(item)) {
                    rectangles.Add(item);
                }
            }
            return TrayCellScalingAction.MergeRectangles(rectangles);
        }
        /// <summary>
        /// Starts from the first rectangle and widens it per axis to the lowest lower-left and
        /// highest upper-right values. For example, (0,0)-(2,1) and (1,-1)-(3,4) give (0,-1)-(3,4).
        /// An empty list yields a new, default rectangle.
        /// </summary>
        private static IxtadorRectangle MergeRectangles(List<IxtadorRectangle> rectangles) {
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            if (rectangles.Count > 0) {
                ixtadorRectangle.LowerLeftPoint = rectangles[0].LowerLeftPoint;
                ixtadorRectangle.UpperRightPoint = rectangles[0].UpperRightPoint;
            }
            if (rectangles.Count > 0) {
                for (int i = 0; i < rectangles.Count; i++) {
                    if (rectangles[i].LowerLeftPoint.X < ixtadorRectangle.LowerLeftPoint.X) {
                        ixtadorRectangle.LowerLeftPoint.X = rectangles[i].LowerLeftPoint.X;
                    }
                    if (rectangles[i].LowerLeftPoint.Y < ixtadorRectangle.LowerLeftPoint.Y) {
                        ixtadorRectangle.LowerLeftPoint.Y = rectangles[i].LowerLeftPoint.Y;
                    }
                    if (rectangles[i].UpperRightPoint.X > ixtadorRectangle.UpperRightPoint.X) {
                        ixtadorRectangle.UpperRightPoint.X = rectangles[i].UpperRightPoint.X;
                    }
                    if (rectangles[i].UpperRightPoint.Y > ixtadorRectangle.UpperRightPoint.Y) {
                        ixtadorRectangle.UpperRightPoint.Y = rectangles[i].UpperRightPoint.Y;
                    }
                }
            }
            return ixtadorRectangle;
        }
        /// <summary>
        /// Same drawing as DrawShapes but over the previews and without hotspots.
        /// </summary>
        private void DrawPreviewShapes(IShapeDraw graphics, List<TrayCellImageShape> list) {
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();
            for (int i = 0; i < this.shapes.Count; i++) {
                IxtadorRectangle shapeBounds = new IxtadorRectangle();
                TrayCellImageShape shape = list[i];
                if (shape.Boundary(shapeBounds)) {
                    rectangles.Add(shapeBounds);
                    graphics.SetDrawingColor(this.receiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(shape.Shapes);
                }
            }
            IxtadorRectangle outline = TrayCellScalingAction.MergeRectangles(rectangles);
            graphics.SetDrawingColor(this.receiver.Environment.ActionGuidesAndTextColor);
            graphics.EnableDashMode();
            graphics.DrawRectangle(outline);
            graphics.DisableDashMode();
        }
        /// <summary>
        /// Hotspot size is given in pixels and converted to canvas units, so handles keep the same
        /// screen size at any zoom. The corners are drawn in the order lower-left, upper-left,
        /// lower-right, upper-right.
        /// </summary>
        private void DrawHotspots(IShapeDraw graphics, IxtadorRectangle outline) {
            int hotspotColor = this.receiver.Environment.EditableHotspotColor;
            int editingSelectedHotspotColor = this.receiver.Environment.EditingSelectedHotspotColor;
            float hotspotSize = this.receiver.DistanceToReal(this.receiver.Environment.HotspotPixelSize);
            int color = hotspotColor;
            if (this.state == EditState.DragLowerRight || this.state == EditState.DragLowerLeft || this.state == EditState.DragUpperRight || this.state == EditState.DragUpperLeft) {
                color = editingSelectedHotspotColor;
            }
            graphics.DrawEditableHotspot(outline.LowerLeftPoint.X, outline.LowerLeftPoint.Y, hotspotSize, color);
            graphics.DrawEditableHotspot(outline.LowerLeftPoint.X, outline.UpperRightPoint.Y, hotspotSize, color);
            graphics.DrawEditableHotspot(outline.UpperRightPoint.X, outline.LowerLeftPoint.Y, hotspotSize, color);
            graphics.DrawEditableHotspot(outline.UpperRightPoint.X, outline.UpperRightPoint.Y, hotspotSize, color);
        }
        /// <summary>
        /// Builds a square probe of side SelectionPixelDistance, in canvas units, centred on the
        /// pointer and tests it against the rectangle with CrossesRectangle.
        /// </summary>
        private bool IsNearRectangle(IxtadorRectangle rectangle, float x, float y) {
            float halfDistance = this.receiver.DistanceToReal(this.receiver.Environment.SelectionPixelDistance) / 2f;
            IxtadorRectangle probe = new IxtadorRectangle(x - halfDistance, x + halfDistance, y - halfDistance, y + halfDistance);
            return rectangle.CrossesRectangle(probe);
        }
        /// <summary>
        /// Tests the four corners of boundingBox, stopping at the first hit; MouseMove refreshes
        /// boundingBox before calling it.
        /// </summary>
        private bool IsOverHotspot(float x, float y) {
            bool result = false;
            if (this.IsNearPoint(x, y, this.boundingBox.LowerLeftPoint.X, this.boundingBox.LowerLeftPoint.Y)) {
                result = true;
            }
            else {
                if (this.IsNearPoint(x, y, this.boundingBox.UpperRightPoint.X, this.boundingBox.LowerLeftPoint.Y)) {
                    result = true;
                }
                else {
                    if (this.IsNearPoint(x, y, this.boundingBox.UpperRightPoint.X, this.boundingBox.UpperRightPoint.Y)) {
                        result = true;
                    }
                    else {
                        if (this.IsNearPoint(x, y, this.boundingBox.LowerLeftPoint.X, this.boundingBox.UpperRightPoint.Y)) {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Square test with strict bounds, not a circle. If the hotspot size converts to 0.4 units,
        /// the half size is 0.2, so a pointer 0.15 away on both axes counts as near, and one
        /// exactly 0.2 away on either axis does not.
        /// </summary>
        private bool IsNearPoint(float x, float y, float pointX, float pointY) {
            float halfSize = this.receiver.DistanceToReal(this.receiver.Environment.HotspotPixelSize) / 2f;
            return (Math.Abs(x - pointX) < halfSize && Math.Abs(y - pointY) < halfSize) ? true : false;
        }
        /// <summary>
        /// Previews match shapes one-to-one by index, and the drawing and scaling loops rely on
        /// that.
        /// </summary>
        private void CreatePreviewShapes() {
            this.previewShapes.Clear();
            for (int i = 0; i < this.shapes.Count; i++) {
                this.previewShapes.Add((TrayCellImageShape)this.shapes[i].Clone());
            }
        }
        /// <summary>
        /// Sends the shape to the ScaleFrom method for the dragged corner; any other state leaves
        /// the shape unchanged.
        /// </summary>
        private void ScalePreview(TrayCellImageShape shape, IxtadorPoint point, EditState dragState, float currentScale) {
            switch (dragState) {
                case EditState.DragLowerLeft: {
                    this.ScaleFromLowerLeft(shape, point, currentScale);
                        break;
                    }
                case EditState.DragLowerRight: {
                    this.ScaleFromLowerRight(shape, point, currentScale);
                        break;
                    }
                case EditState.DragUpperRight: {
                    this.ScaleFromUpperRight(shape, point, currentScale);
                        break;
                    }
                case EditState.DragUpperLeft: {
                    this.ScaleFromUpperLeft(shape, point, currentScale);
                        break;
                    }
            }
        }
        /// <summary>
        /// Computes one factor and uses it for both axes, so scaling keeps proportions. The anchor
        /// is the fixed opposite corner, and the factor is the ratio of the pointer's distance from
        /// the anchor to the moving corner's distance from the anchor. Bounds of zero size in both
        /// directions are never scaled.
        /// </summary>
        private void ScaleShape(TrayCellImageShape shape, IxtadorPoint point, IxtadorPoint movingCorner, IxtadorPoint anchor, float currentScale) {
            float factorX = 1f;
            float factorY = 1f;
            float deltaX = point.X - anchor.X;
            float deltaY = point.Y - anchor.Y;
            bool valid = false;
            if (this.boundingBox.Width == 0f && this.boundingBox.Height == 0f) {
                valid = false;
            }
            else {
                if (this.boundingBox.Width == 0f || this.boundingBox.Height == 0f) {
                    // For a flat horizontal selection only X gives a ratio; its sign is kept, so
                    // dragging past the anchor gives a negative factor and mirrors the shape.
                    if (this.boundingBox.Height == 0f) {
                        if (deltaX != 0f) {
                            factorY = (factorX = (point.X - anchor.X) / (movingCorner.X - anchor.X));
                            valid = true;
                        }
                    }
                    else {
                        // For a flat vertical selection only Y is used, again with its sign kept.
                        if (this.boundingBox.Width == 0f && deltaY != 0f) {
                            factorX = (factorY = (point.Y - anchor.Y) / (movingCorner.Y - anchor.Y));
                            valid = true;
                        }
                    }
                }
                else {
                    // Both ratios are found first, and the final factor is always the absolute
                    // value of one of them, so no mirroring happens here. With anchor (10,10) and
                    // moving corner (0,0), a pointer at (4,2) gives ratioX 0.6 and ratioY 0.8.
                    valid = true;
                    float ratioY = (point.Y - anchor.Y) / (movingCorner.Y - anchor.Y);
                    float ratioX = (point.X - anchor.X) / (movingCorner.X - anchor.X);
                    // The signs differ, which means the pointer has crossed the anchor on one axis
                    // only, so the axis whose ratio is still positive sets the factor. With the
                    // corners above, a pointer at (14,5) gives ratioX -0.4 and ratioY 0.5, so the
                    // factor is 0.5.
                    if (ratioY < 0f && ratioX > 0f) {
                        factorX = (point.X - anchor.X) / (movingCorner.X - anchor.X);
                        factorX = Math.Abs(factorX);
                        factorY = factorX;
                    }
                    else {
                        if (ratioY > 0f && ratioX < 0f) {
                            factorY = (point.Y - anchor.Y) / (movingCorner.Y - anchor.Y);
                            factorY = Math.Abs(factorY);
                            factorX = factorY;
                        }
                        else {
                            // Both ratios are negative, so the pointer is past the anchor on both
                            // axes and the ratio with the smaller magnitude wins. A pointer at
                            // (15,20) gives -0.5 and -1, so the factor is 0.5.
                            if (ratioY < 0f && ratioX < 0f) {
                                if (Math.Abs(ratioY) < Math.Abs(ratioX)) {
                                    factorY = (point.Y - anchor.Y) / (movingCorner.Y - anchor.Y);
                                    factorY = Math.Abs(factorY);
                                    factorX = factorY;
                                }
                                else {
                                    factorX = (point.X - anchor.X) / (movingCorner.X - anchor.X);
                                    factorX = Math.Abs(factorX);
                                    factorY = factorX;
                                }
                            }
                            else {
                                // Both ratios are non-negative, or one is zero, so the larger
                                // magnitude wins; the (4,2) example gives 0.8. A pointer on the
                                // anchor gives 0, which the guard below rejects.
                                if (Math.Abs(ratioY) > Math.Abs(ratioX)) {
                                    factorY = (point.Y - anchor.Y) / (movingCorner.Y - anchor.Y);
                                    factorY = Math.Abs(factorY);
                                    factorX = factorY;
                                }
                                else {
                                    factorX = (point.X - anchor.X) / (movingCorner.X - anchor.X);
                                    factorX = Math.Abs(factorX);
                                    factorY = factorX;
                                }
                            }
                        }
                    }
                }
            }
            // Dividing by currentScale turns the absolute factor into a step relative to what the
            // preview already has. The stored factors and anchor are what ApplyScale later applies
            // to the originals.
            if (valid && factorX != 0f && factorY != 0f) {
                shape.Scale(factorX / currentScale, factorY / currentScale, anchor);
                this.scaleX = factorX;
                this.scaleY = factorY;
                this.referencePoint = new IxtadorPoint(anchor.X, anchor.Y);
            }
        }
        /// <summary>
        /// Each ScaleFrom method pairs the dragged corner with the diagonally opposite corner of
        /// boundingBox as the anchor: lower-left with upper-right, and upper-left with lower-right.
        /// </summary>
        private void ScaleFromLowerLeft(TrayCellImageShape shape, IxtadorPoint point, float currentScale) {
            IxtadorPoint movingCorner = new IxtadorPoint(this.boundingBox.LowerLeftPoint.X, this.boundingBox.LowerLeftPoint.Y);
            IxtadorPoint anchor = new IxtadorPoint(this.boundingBox.UpperRightPoint.X, this.boundingBox.UpperRightPoint.Y);
            this.ScaleShape(shape, point, movingCorner, anchor, currentScale);
        }
        private void ScaleFromUpperLeft(TrayCellImageShape shape, IxtadorPoint point, float currentScale) {
            IxtadorPoint movingCorner = new IxtadorPoint(this.boundingBox.LowerLeftPoint.X, this.boundingBox.UpperRightPoint.Y);
            IxtadorPoint anchor = new IxtadorPoint(this.boundingBox.UpperRightPoint.X, this.boundingBox.LowerLeftPoint.Y);
            this.ScaleShape(shape, point, movingCorner, anchor, currentScale);
        }
        private void ScaleFromUpperRight(TrayCellImageShape shape, IxtadorPoint point, float currentScale) {
            IxtadorPoint movingCorner = new IxtadorPoint(this.boundingBox.UpperRightPoint.X, this.boundingBox.UpperRightPoint.Y);
            IxtadorPoint anchor = new IxtadorPoint(this.boundingBox.LowerLeftPoint.X, this.boundingBox.LowerLeftPoint.Y);
            this.ScaleShape(shape, point, movingCorner, anchor, currentScale);
        }
        private void ScaleFromLowerRight(TrayCellImageShape shape, IxtadorPoint point, float currentScale) {
            IxtadorPoint movingCorner = new IxtadorPoint(this.boundingBox.UpperRightPoint.X, this.boundingBox.LowerLeftPoint.Y);
            IxtadorPoint anchor = new IxtadorPoint(this.boundingBox.LowerLeftPoint.X, this.boundingBox.UpperRightPoint.Y);
            this.ScaleShape(shape, point, movingCorner, anchor, currentScale);
        }
        /// <summary>
        /// Takes the smallest ShortestDistanceFromPoint over all shapes and counts it as near if it
        /// is within half the selection distance. With no shapes the minimum stays at the float
        /// maximum, so the result is false.
        /// </summary>
        private bool IsNearShape(float x, float y) {
            float shortest = 3.40282347E+38f;
            for (int i = 0; i < this.shapes.Count; i++) {
                float distance = this.shapes[i].ShortestDistanceFromPoint(new IxtadorPoint(x, y));
                if (shortest > distance) {
                    shortest = distance;
                }
            }
            return (shortest >= 0f && shortest <= this.receiver.DistanceToReal(this.receiver.Environment.SelectionPixelDistance) / 2f) ? true : false;
        }
        /// <summary>
        /// Corners are tried in the order lower-left, lower-right, upper-right, upper-left. If the
        /// hotspot squares overlap on tiny bounds, the first match in that order wins.
        /// </summary>
        private bool TryStartScaling(float x, float y, IxtadorRectangle bounds) {
            bool result = false;
            if (this.IsNearPoint(x, y, bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y)) {
                this.state = EditState.DragLowerLeft;
                result = true;
            }
            else {
                if (this.IsNearPoint(x, y, bounds.UpperRightPoint.X, bounds.LowerLeftPoint.Y)) {
                    this.state = EditState.DragLowerRight;
                    result = true;
                }
                else {
                    if (this.IsNearPoint(x, y, bounds.UpperRightPoint.X, bounds.UpperRightPoint.Y)) {
                        this.state = EditState.DragUpperRight;
                        result = true;
                    }
                    else {
                        if (this.IsNearPoint(x, y, bounds.LowerLeftPoint.X, bounds.UpperRightPoint.Y)) {
                            this.state = EditState.DragUpperLeft;
                            result = true;
                        }
                    }
                }
            }
            if (result) {
                this.StartScaling();
            }
            return result;
        }
        /// <summary>
        /// The handler is subscribed before Initialize, so a completion raised from inside
        /// Initialize still reaches OnPointGettingCompleted.
        /// </summary>
        private void StartScaling() {
            this.CreatePreviewShapes();
            this.boundingBox = TrayCellScalingAction.GetBoundingBox(this.shapes);
            this.pointGettingAction = this.receiver.CreatePointGettingAction();
            this.receiver.PushAction(this.pointGettingAction);
            this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingCompleted);
            this.pointGettingAction.Initialize(this.receiver);
        }
        /// <summary>
        /// The child is removed first in both outcomes. On termination the previews are simply
        /// dropped and the originals keep their size.
        /// </summary>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e) {
            this.receiver.RemoveAction(this.pointGettingAction);
            if (!e.TerminationOccurred) {
                this.ApplyScale(this.scaleX, this.scaleY);
                // Resetting to 1 makes the next drag's first MouseMove treat the fresh previews as
                // unscaled.
                this.scaleX = 1f;
                this.scaleY = 1f;
                this.state = EditState.Finished;
                this.receiver.InvalidateView(InvalidateViewLevels.All);
                this.owner.NotifyCellsChanged();
            }
        }
        /// <summary>
        /// All shapes share one undo token, so the whole scale undoes as one step. Each shape gets
        /// its own command keyed by image index, is scaled around referencePoint, and its change
        /// (factors plus a cloned reference point) is passed to the owner. The token is returned
        /// only after the loop.
        /// </summary>
        private void ApplyScale(float factorX, float factorY) {
            ActionToken actionToken = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, MJJ.DynamicUIData_ScanImageEditor_ImageScaleCmd);
            for (int i = 0; i < this.shapes.Count; i++) {
                TrayCellImageShape shape = (TrayCellImageShape)this.shapes[i];
                int imageIndex = shape.ImageIndex;
                ImageExtensionParams change = new ImageExtensionParams();
                change.ImageIndex = imageIndex;
                change.Action = ImageExtensionAction.B;
                change.ScaleX = factorX;
                change.ScaleY = factorY;
                change.ReferencePoint = this.referencePoint.Clone();
                CellEditorChangedCmd item = new CellEditorChangedCmd(this.owner.UndoRedoTargetId, imageIndex);
                shape.Scale(factorX, factorY, this.referencePoint);
                this.owner.ApplyImageChange(change);
                this.receiver.InvalidateView(InvalidateViewLevels.All);
                actionToken.AddCommand(item);
            }
            this.receiver.UndoRedoStack.ReturnToken(actionToken);
        }
    }
}
