#pragma warning disable 1591

namespace A
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using Ixtador.Framework.Shapes;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Edit;
    using Ixtador.Framework.UndoRedo;

    using ScanMaster.UndoRedo;
    using ScanMaster.Service;
    using ScanMaster.Service.ControllersAndCommands;

    internal class CompositeImageEditingAction : ShapeEditingAction
    {
        private BoxGroupShape shape;
        private BoxGroupShape previewShape;
        private EditState state;
        private PointGettingAction pointGettingAction;
        private IxtadorPoint moveStartPoint;
        private IxtadorPoint lastMovePoint;
        private ICompositeImageEditor editor;
        private IxtadorRectangle boundary;
        private float currentScaleX;
        private float currentScaleY;

        internal CompositeImageEditingAction
        (
            ICompositeImageEditor imageEditor
        )
        {
            editor = imageEditor;
            state = EditState.None;
            boundary = new IxtadorRectangle();
            currentScaleX = 1.0f;
            currentScaleY = 1.0f;
        }

        public BoxGroupShape  CompositeShape
        {
            get
            {
                return shape;
            }
            set
            {
                // Setting the shape also replaces the preview with a fresh clone, so a non-null
                // value is expected here.
                shape = value;
                previewShape = (BoxGroupShape)shape.Clone();
            }
        }

        public override bool ShapeRotatableInMultipleEditing
        {
            get
            {
                return false;
            }
        }

        private void OnScalePointAcquired(object sender, ActionResultEventArgs e)
        {
            IxtadorPoint referencePoint;
            Int32 imageIndex;
            ImageExtensionParams change;
            ActionToken token;
            CompositeImageShapeChangedCmd undoCommand;

            // The point-getting action is removed in every case, including termination. Only a
            // completed pick commits a scale.
            base.IActionReceiver.RemoveAction(pointGettingAction);

            if (!e.TerminationOccurred)
            {
                // The preview is scaled first so that currentScale holds the final factor recorded
                // in the change.
                this.ScaleByHotspot(previewShape, pointGettingAction.AcquiredPoint, state);
                referencePoint = new IxtadorPoint();
                // The reference point is the corner opposite to the dragged hotspot:
                if (state == EditState.LowerLeft)
                {
                    referencePoint.Copy(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
                }
                else if (state == EditState.LowerRight)
                {
                    referencePoint.Copy(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
                }
                else if (state == EditState.UpperRight)
                {
                    referencePoint.Copy(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
                }
                else if (state == EditState.UpperLeft)
                {
                    referencePoint.Copy(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
                }
                imageIndex = shape.ImageIndex;
                change = new ImageExtensionParams();
                change.ImageIndex = imageIndex;
                change.Action = ImageExtensionAction.A;
                change.ScaleX = currentScaleX;
                change.ScaleY = currentScaleY;
                change.ReferencePoint = referencePoint.Clone();
                // The change stores boundary by reference, and BeginResize replaces the field with
                // a new rectangle at the start of each resize.
                change.BoundaryRectangle = boundary;
                // A token is issued per user action. Commands are added to it, and it is then
                // returned to the undo/redo stack, so one undo reverts the whole resize.
                token = base.IActionReceiver.UndoRedoStack.IssueNewToken
                (
                    base.IActionReceiver.CanvasId,
                    MJJ.DynamicUIData_ScanImageEditor_ImageScaleCmd
                );
                // The undo command is built before editor.A applies the change and before the
                // shape is scaled. It is added to the token only after the action has completed.
                undoCommand = new CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
                editor.ApplyImageChange(change);

                // currentScale must go back to 1 before the committed shape is scaled. Otherwise
                // ScaleShape would divide by the preview's accumulated factor, and the real shape,
                // which has not been scaled yet, would get the wrong step.
                currentScaleX = 1.0f;
                currentScaleY = 1.0f;
                this.ScaleByHotspot(shape, pointGettingAction.AcquiredPoint, state);
                state = EditState.Completed;
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
                base.PerformActionCompleted();

                token.AddCommand(undoCommand);

                base.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        private Boolean IsNearBoundary
        (
            IxtadorRectangle shapeBoundary,
            Single x,
            Single y
        )
        {
            Single tolerance;
            IxtadorRectangle pointRectangle;

            // The tolerance is a quarter of the selection distance, converted from pixels to world
            // units. An 8-pixel selection distance gives a 2-pixel box on each side of the point.
            // OnShape uses one fifth instead.
            tolerance = base.IActionReceiver.DistanceToReal
                     (base.IActionReceiver.Environment.SelectionPixelDistance) / 4.0f;

            pointRectangle = new IxtadorRectangle
            (
                                x - tolerance,
                                x + tolerance,
                                y - tolerance,
                                y + tolerance
            );

            // Does the shape boundary pass through the area around the point?
            return shapeBoundary.CrossesRectangle(pointRectangle);
        }

        private void DrawResizeHotspots(IShapeDraw graphics, IxtadorRectangle rectangle)
        {
            Int32 color;
            Single size;

            color = base.IActionReceiver.Environment.EditableHotspotColor;
            size = base.IActionReceiver.DistanceToReal
                      (base.IActionReceiver.Environment.HotspotPixelSize);

            graphics.DrawEditableHotspot(rectangle.LowerLeftPoint.X, rectangle.LowerLeftPoint.Y, size, color);
            graphics.DrawEditableHotspot(rectangle.LowerLeftPoint.X, rectangle.UpperRightPoint.Y, size, color);
            graphics.DrawEditableHotspot(rectangle.UpperRightPoint.X, rectangle.LowerLeftPoint.Y, size, color);
            graphics.DrawEditableHotspot(rectangle.UpperRightPoint.X, rectangle.UpperRightPoint.Y, size, color);
        }

        /// <summary>
        /// Resizing is offered only when every part of the composite passes ShapeSelectionChecks.B. An empty
        /// composite counts as resizable.
        /// </summary>
        private static Boolean CanResize(BoxGroupShape composite)
        {
            foreach (IxtadorShape part in composite.Shapes)
            {
                if (!ShapeSelectionChecks.B(part))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Corners are tested in a fixed order: lower-left, lower-right, upper-right, upper-left.
        /// When the box is small enough for hotspots to overlap, the first match wins.
        /// </summary>
        private Boolean StartResizeOnHotspot(Single x, Single y, IxtadorRectangle rectangle)
        {
            Boolean onHotspot;

            onHotspot = false;
            if (base.OnHotspot(x, y, rectangle.LowerLeftPoint))
            {
                state = EditState.LowerLeft;
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, rectangle.UpperRightPoint.X, rectangle.LowerLeftPoint.Y))
            {
                state = EditState.LowerRight;
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, rectangle.UpperRightPoint))
            {
                state = EditState.UpperRight;
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, rectangle.LowerLeftPoint.X, rectangle.UpperRightPoint.Y))
            {
                state = EditState.UpperLeft;
                onHotspot = true;
            }
            if (onHotspot)
            {
                this.BeginResize(x, y);
            }

            return onHotspot;
        }

        /// <summary>
        /// If the boundary cannot be computed, no point-getting action is pushed even though state
        /// was already set to a corner. The caller still reports the hotspot as hit.
        /// </summary>
        private void BeginResize(Single x, Single y)
        {
            boundary = new IxtadorRectangle();
            currentScaleX = 1.0f;
            currentScaleY = 1.0f;
            if (shape.Boundary(boundary))
            {
                moveStartPoint = new IxtadorPoint(x, y);
                previewShape = (BoxGroupShape)shape.Clone();
                pointGettingAction = base.IActionReceiver.CreatePointGettingAction();
                // The action is pushed before the handler is attached and before Initialize. The
                // handler removes the action again when a point is acquired or the pick is
                // terminated.
                base.IActionReceiver.PushAction(pointGettingAction);
                pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnScalePointAcquired);
                pointGettingAction.Initialize(base.IActionReceiver);
            }
        }

        private void ScaleByHotspot(BoxGroupShape target, IxtadorPoint point, EditState hotspot)
        {
            switch (hotspot)
            {
                case EditState.LowerLeft:
                    this.ScaleFromLowerLeft(target, point);
                    break;
                case EditState.LowerRight:
                    ScaleFromLowerRight(target, point);
                    break;
                case EditState.UpperRight:
                    ScaleFromUpperRight(target, point);
                    break;
                case EditState.UpperLeft:
                    ScaleFromUpperLeft(target, point);
                    break;
            }
        }

        /// <summary>
        /// Scales the target about referencePoint, the corner opposite the dragged one, so that
        /// referencePoint stays fixed. One factor is used for both axes, so the aspect ratio is
        /// kept. The factor comes from the axis that moved further in relative terms, and its sign
        /// is dropped, so dragging past the opposite corner gives a positive scale. For example,
        /// with boundary (0,0)-(10,5), a lower-left drag to (-10,-2) and reference (10,5): ratioX =
        /// (-10-10)/(0-10) = 2 and ratioY = (-2-5)/(0-5) = 1.4, so both scales become 2.
        /// </summary>
        private void ScaleShape(BoxGroupShape target, IxtadorPoint newPoint, IxtadorPoint oldPoint, IxtadorPoint referencePoint)
        {
            Single scaleY;
            Single scaleX;
            Single ratioY;
            Single ratioX;

            // Calculate the ratio of the new height vector to the old height vector:
            ratioY = (newPoint.Y - referencePoint.Y) / (oldPoint.Y - referencePoint.Y);

            // Calculate the ratio of the new width vector to the old width vector:
            ratioX = (newPoint.X - referencePoint.X) / (oldPoint.X - referencePoint.X);

            // Only the width ratio is negative... the point is above the far edge but still on the
            // near side horizontally. The width ratio alone drives the scale.
            if (ratioY < 0.0f && ratioX > 0.0f)
            {
                // NOTE: As the selected point has crossed the diagonal in
                // the 4th quadrant, we have to preserve the image aspect
                // ratio by assigning the absolute values of the width ratio
                // to both height and width ratios.
                scaleX = (newPoint.X - referencePoint.X) / (oldPoint.X - referencePoint.X);
                scaleX = System.Math.Abs(scaleX);
                scaleY = scaleX;
            }
            else if (ratioY > 0.0f && ratioX < 0.0f)
            {
                scaleY = (newPoint.Y - referencePoint.Y) / (oldPoint.Y - referencePoint.Y);
                scaleY = System.Math.Abs(scaleY);
                scaleX = scaleY;
            }
            else if (ratioY < 0.0f && ratioX < 0.0f)
            {
                if (System.Math.Abs(ratioY) < System.Math.Abs(ratioX))
                {
                    scaleY = (newPoint.Y - referencePoint.Y) / (oldPoint.Y - referencePoint.Y);
                    scaleY = System.Math.Abs(scaleY);
                    scaleX = scaleY;
                }
                else
                {
                    scaleX = (newPoint.X - referencePoint.X) / (oldPoint.X - referencePoint.X);
                    scaleX = System.Math.Abs(scaleX);
                    scaleY = scaleX;
                }
            }
            else if (System.Math.Abs(ratioY) > System.Math.Abs(ratioX))
            {
                // NOTE: Preserve image aspect ratio.
                scaleY = (newPoint.Y - referencePoint.Y) / (oldPoint.Y - referencePoint.Y);
                scaleY = System.Math.Abs(scaleY);
                scaleX = scaleY;
            }
            else
            {
                scaleX = (newPoint.X - referencePoint.X) / (oldPoint.X - referencePoint.X);
                scaleX = System.Math.Abs(scaleX);
                scaleY = scaleX;
            }

            // Even though both dimentions are positive, when the width and height
            // are small, the ratios could turn out to be zero. Objects such as an
            // image cannot have a dimension of zero, so if the scale factor ends
            // up being zero, ignore the request.
            if (scaleX != 0.0f && scaleY != 0.0f)
            {
                target.Scale(scaleX / currentScaleX, scaleY / currentScaleY, boundary, referencePoint);
                currentScaleX = scaleX;
                currentScaleY = scaleY;
            }
        }

        private void ScaleFromLowerLeft(BoxGroupShape target, IxtadorPoint point)
        {
            IxtadorPoint oldPoint;
            IxtadorPoint referencePoint;

            oldPoint = new IxtadorPoint(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
            referencePoint = new IxtadorPoint(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
            this.ScaleShape(target, point, oldPoint, referencePoint);
        }

        private void ScaleFromUpperLeft(BoxGroupShape target, IxtadorPoint point)
        {
            IxtadorPoint oldPoint;
            IxtadorPoint referencePoint;

            oldPoint = new IxtadorPoint(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
            referencePoint = new IxtadorPoint(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
            this.ScaleShape(target, point, oldPoint, referencePoint);
        }

        private void ScaleFromUpperRight(BoxGroupShape target, IxtadorPoint point)
        {
            IxtadorPoint oldPoint;
            IxtadorPoint referencePoint;

            oldPoint = new IxtadorPoint(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
            referencePoint = new IxtadorPoint(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
            this.ScaleShape(target, point, oldPoint, referencePoint);
        }

        private void ScaleFromLowerRight(BoxGroupShape target, IxtadorPoint point)
        {
            IxtadorPoint oldPoint;
            IxtadorPoint referencePoint;

            oldPoint = new IxtadorPoint(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
            referencePoint = new IxtadorPoint(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
            this.ScaleShape(target, point, oldPoint, referencePoint);
        }

        /// <summary>
        /// Whenever a shape is composed of several hotspots and multiple of those
        /// hotspots are selected, editing of the shape is referred to as <B>Multiple
        /// Editing</B>. These hotspots are selected by the user individually by
        /// clicking at one hotspot at a time, or by rubber banding the desired
        /// hotspots. The type of editing specified by this method applies to
        /// editing of shapes which are composed of multiple hotspots.
        /// </summary>
        /// <param name="dx">
        /// The horizontal distance the hotspots should be moved.
        /// </param>
        /// <param name="dy">
        /// The vertical distance the hotspots should be moved.
        /// </param>
        /// <param name="undoCommands">
        /// A parameter of type <CODE>IList</CODE> which allows you to add commands
        /// for undoing the changes performed by this method.
        /// </param>
        public override void MoveSelectedHotspots
        (
            Single dx,
            Single dy,
            IList<ICommand> undoCommands
        )
        {
            IxtadorPoint movedPoint;
            IxtadorPoint referencePoint;
            Int32 index;
            EditState hotspot;
            Boolean valid;
            Int32 imageIndex;
            ImageExtensionParams change;
            ScanMaster.UndoRedo.CompositeImageShapeChangedCmd undoCommand;

            movedPoint = new IxtadorPoint();
            referencePoint = new IxtadorPoint();

            // Only the first selected hotspot drives the scale. ToggleHotspotsSelections keeps the
            // list at one entry.
            if (base.SelectedHotspots.Count > 0)
            {
                index = 0;
                hotspot = (EditState) base.SelectedHotspots[index].HotspotId;
                valid = true;

                if (hotspot == EditState.LowerLeft)
                {
                    movedPoint.Copy(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
                    referencePoint.Copy(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.LowerRight)
                {
                    movedPoint.Copy(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
                    referencePoint.Copy(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.UpperRight)
                {
                    movedPoint.Copy(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
                    referencePoint.Copy(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.UpperLeft)
                {
                    movedPoint.Copy(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
                    referencePoint.Copy(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }

                if (valid)
                {
                    // The same preview-then-reset-then-commit order as OnScalePointAcquired. The
                    // preview pass fixes currentScale for the recorded change, and the reset lets
                    // the unscaled shape receive the full factor.
                    this.ScaleByHotspot(previewShape, movedPoint, hotspot);
                    imageIndex = shape.ImageIndex;
                    change = new ImageExtensionParams();
                    change.ImageIndex = imageIndex;
                    change.Action = ImageExtensionAction.A;
                    change.ScaleX = currentScaleX;
                    change.ScaleY = currentScaleY;
                    change.ReferencePoint = referencePoint.Clone();
                    // Here the undo command goes into the caller's list rather than a token. The
                    // caller owns grouping the commands for undo.
                    undoCommand = new CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
                    undoCommands.Add(undoCommand);
                    editor.ApplyImageChange(change);

                    currentScaleX = 1.0f;
                    currentScaleY = 1.0f;
                    this.ScaleByHotspot(shape, movedPoint, hotspot);
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
                }
            }
        }

        /// <summary>
        /// Whenever a shape is composed of several hotspots and multiple of those
        /// hotspots are selected, editing of the shape is referred to as <B>Multiple
        /// Editing</B>. These hotspots are selected by the user individually by
        /// clicking at one hotspot at a time, or by rubber banding the desired
        /// hotspots.
        ///
        /// The type of editing specified by this method applies to selecting
        /// multiple hotspots of a shape. This is done one hotspot a time by
        /// shift clicking or by rubber banding. This method is called for each
        /// hotspot to determine which one should be selected whenever the user
        /// shift presses or dragges the mouse above this shape.
        /// </summary>
        /// <param name="x">
        /// The current X coordinate of the mouse.
        /// </param>
        /// <param name="y">
        /// The current Y coordinate of the mouse.
        /// </param>
        /// <returns>
        /// True if a hotspot selection status was toggled on the shape, otherwise
        /// false.
        /// </returns>
        public override Boolean ToggleHotspotsSelections
        (
            Single x,
            Single y
        )
        {
            Boolean toggled;

            toggled = false;
            // NOTE: Make sure that we can allow editing of this type of shape.
            if (base.IsShapeEditable(shape))
            {
                if (base.OnHotspot(x, y, boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y))
                {
                    base.ToggleHotspot(((Int32) EditState.LowerLeft));
                    toggled = true;
                }
                else if (base.OnHotspot(x, y, boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y))
                {
                    base.ToggleHotspot(((Int32) EditState.LowerRight));
                    toggled = true;
                }
                else if (base.OnHotspot(x, y, boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y))
                {
                    base.ToggleHotspot(((Int32) EditState.UpperRight));
                    toggled = true;
                }
                else if (base.OnHotspot(x, y, boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y))
                {
                    base.ToggleHotspot(((Int32) EditState.UpperLeft));
                    toggled = true;
                }

                // Only one hotspot may stay selected, because MoveSelectedHotspots and
                // DrawMultipleEditing only read SelectedHotspots[0]. Extra entries are dropped
                // from the end.
                while (base.SelectedHotspotCount > 1)
                {
                    base.SelectedHotspots.RemoveAt(base.SelectedHotspots.Count - 1);
                }
            }

            return toggled;
        }

        /// <summary>
        /// Whenever a shape is composed of several hotspots and multiple of those
        /// hotspots are selected, editing of the shape is referred to as <B>Multiple
        /// Editing</B>. These hotspots are selected by the user individually by
        /// clicking at one hotspot at a time, or by rubber banding the desired
        /// hotspots. The type of editing specified by this method applies to
        /// selecting multiple hotspots of a shape. This is done one hotspot at a time
        /// by shift clicking or by rubber banding. This method is called for each
        /// hotspot to determine which one should be selected whenever the user
        /// shift presses or drags the mouse above this shape.
        /// </summary>
        /// <param name="mouseEventArgs">
        /// Object containing more informaion about the mouse click.
        /// </param>
        /// <returns>
        /// True if a hotspot selection status was added on the shape, otherwise
        /// false.
        /// </returns>
        public override Boolean AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            Boolean added;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }
            added = false;

            // NOTE: Make sure that we can allow editing of this type of shape.
            if (base.IsShapeEditable(shape))
            {
                if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y))
                {
                    base.AddHotspot(((Int32) EditState.LowerLeft));
                    added = true;
                }
                else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y))
                {
                    base.AddHotspot(((Int32) EditState.LowerRight));
                    added = true;
                }
                else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y))
                {
                    base.AddHotspot(((Int32) EditState.UpperRight));
                    added = true;
                }
                else if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y))
                {
                    base.AddHotspot(((Int32) EditState.UpperLeft));
                    added = true;
                }
            }

            return added;
        }

        /// <summary>
        /// Whenever a shape is composed of several hotspots and multiple of those
        /// hotspots are selected, editing of the shape is referred to as <B>Multiple
        /// Editing</B>. These hotspots are selected by the user individually by
        /// clicking at one hotspot at a time, or by rubber banding the desired
        /// hotspots. The type of editing specified by this method applies to draw
        /// the shape as it is being moved by the user.
        /// </summary>
        /// <param name="graphics">
        /// The IShapeDraw object to draw with; supplied by the scan canvas.
        /// </param>
        /// <param name="dx">The horizontal offset by which to draw the shape.</param>
        /// <param name="dy">The vertical offset by which to draw the shape.</param>
        public override void DrawMultipleEditing
        (
            IShapeDraw graphics,
            Single dx,
            Single dy
        )
        {
            IxtadorPoint movedPoint;
            Int32 index;
            EditState hotspot;
            Boolean valid;
            IxtadorRectangle rectangle;

            movedPoint = new IxtadorPoint();
            if (base.SelectedHotspots.Count > 0)
            {
                index = 0;
                hotspot = (EditState)base.SelectedHotspots[index].HotspotId;
                valid = true;

                if (hotspot == EditState.LowerLeft)
                {
                    movedPoint.Copy(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.LowerRight)
                {
                    movedPoint.Copy(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.UpperRight)
                {
                    movedPoint.Copy(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }
                else if (hotspot == EditState.UpperLeft)
                {
                    movedPoint.Copy(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y);
                    movedPoint.X += dx;
                    movedPoint.Y += dy;
                    valid = true;
                }

                if (valid)
                {
                    // The preview is rescaled on every draw call. ScaleShape divides by
                    // currentScale, so repeated calls with the same offset apply a step of 1, not
                    // a compounding factor.
                    this.ScaleByHotspot(previewShape, movedPoint, hotspot);
                }
                rectangle = new IxtadorRectangle();
                if (previewShape.Boundary(rectangle))
                {
                    graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(previewShape.Shapes);
                    graphics.SetDrawingColor(base.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rectangle);
                    graphics.DisableDashMode();
                }
            }
        }

        /// <summary>
        /// Whenever a shape is composed of several hotspots and multiple of those
        /// hotspots are selected, editing of the shape is referred to as <B>Multiple
        /// Editing</B>. These hotspots are selected by the user individually by
        /// clicking at one hotspot at a time, or by rubber banding the desired
        /// hotspots. The type of editing specified by this method applies to
        /// drawing the shape while multiple editing.
        /// </summary>
        /// <param name="graphics">
        /// The IShapeDraw object to draw with, supplied by the scan image canvas.
        /// </param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            Int32 color;
            Single size;
            EditState selected;
            Int32 index;

            color = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
            size = base.IActionReceiver.DistanceToReal
                     (base.IActionReceiver.Environment.HotspotPixelSize);

            // Determine which hotspots are selected:
            selected = EditState.None;
            index = 0;
            while (index < base.SelectedHotspots.Count)
            {
                selected |= (EditState) base.SelectedHotspots[index].HotspotId;
                index += 1;
            }

            // Each corner is tested by its own bit in the OR of all selected hotspot ids.
            if ((selected & EditState.LowerLeft) > 0)
            {
                graphics.DrawEditableHotspot(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y, size, color);
            }
            if ((selected & EditState.LowerRight) > 0)
            {
                graphics.DrawEditableHotspot(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y, size, color);
            }
            if ((selected & EditState.UpperRight) > 0)
            {
                graphics.DrawEditableHotspot(boundary.UpperRightPoint.X, boundary.UpperRightPoint.Y, size, color);
            }
            if ((selected & EditState.UpperLeft) > 0)
            {
                graphics.DrawEditableHotspot(boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y, size, color);
            }
        }

        public override Boolean OnShape
        (
            Single x,
            Single y
        )
        {
            Single distance;

            // A negative distance is treated as no hit.
            distance = shape.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
            if (distance >= 0.0f)
            {
                if
                (
                    distance <= (base.IActionReceiver.DistanceToReal
                             ((base.IActionReceiver.Environment.SelectionPixelDistance)) / 5.0f)
                )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the point lies on one of the corner hotspots of the
        /// shape boundary.
        /// </summary>
        /// <param name="x">The user's mouse X location in world units.</param>
        /// <param name="y">The user's mouse Y location in world units.</param>
        /// <returns><CODE>True</CODE> if the point is on a hotspot, otherwise
        /// <CODE>False</CODE>.</returns>
        public override Boolean OnHotspots(Single x, Single y)
        {
            Boolean onHotspot;

            onHotspot = false;
            if (base.OnHotspot(x, y, boundary.LowerLeftPoint))
            {
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y))
            {
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, boundary.UpperRightPoint))
            {
                onHotspot = true;
            }
            else if (base.OnHotspot(x, y, boundary.LowerLeftPoint.X, boundary.UpperRightPoint.Y))
            {
                onHotspot = true;
            }

            return onHotspot;
        }

        public override void MoveShape
        (
            Single dx,
            Single dy,
            IList<ICommand> undoCommands
        )
        {
            Int32 imageIndex;
            ImageExtensionParams change;
            ScanMaster.UndoRedo.CompositeImageShapeChangedCmd undoCommand;

            if (base.IsShapeEditable(shape))
            {
                imageIndex = shape.ImageIndex;
                change = new ImageExtensionParams();
                change.ImageIndex = imageIndex;
                change.Action = ImageExtensionAction.B;
                change.XOffset = dx;
                change.YOffset = dy;
                undoCommand = new ScanMaster.UndoRedo.CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
                // The move is applied to the shape directly, and the undo command joins the
                // caller's list.
                shape.Move(dx, dy);
                undoCommands.Add(undoCommand);
                editor.ApplyImageChange(change);
            }
        }

        public override void DrawMovingShapes
        (
            IShapeDraw graphics,
            Single dx,
            Single dy
        )
        {
            BoxGroupShape movedShape;

            if (base.IsShapeEditable(shape))
            {
                // A clone is moved so that the committed shape stays unchanged during the drag
                // preview.
                movedShape = (BoxGroupShape)shape.Clone();
                movedShape.Move(dx, dy);
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(movedShape.Shapes);
            }
        }

        public override void Initialize(IActionReceiver actReceiver)
        {
            base.IActionReceiver = actReceiver;

            // If the boundary cannot be computed, the action ends straight away with a completion
            // result built from (false, true). The boundary field is filled here and is then used
            // for the hotspot tests.
            if (shape == null || !this.CompositeShape.Boundary(boundary))
            {
                //-----------------
                // This shape is selected, but scrolled off of the canvas.
                //-----------------

                base.PerformActionCompleted(new ActionResultEventArgs(false, true));
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
            }
        }

        public override void Draw(IShapeDraw graphics)
        {
            IxtadorRectangle rectangle;

            rectangle = new IxtadorRectangle();
            // While a move or resize is in progress, only the preview and its dashed box are
            // drawn. Handles are drawn only in None or Completed, and only for resizable shapes.
            if (state != EditState.None && state != EditState.Completed)
            {
                if (previewShape.Boundary(rectangle))
                {
                    graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(previewShape.Shapes);
                    graphics.SetDrawingColor(base.IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rectangle);
                    graphics.DisableDashMode();
                }

                return;
            }

            if (shape.Boundary(rectangle))
            {
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(shape.Shapes);
                graphics.SetDrawingColor(base.IActionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.EnableDashMode();
                graphics.DrawRectangle(rectangle);
                graphics.DisableDashMode();


                if (CanResize(shape))
                {
                    this.DrawResizeHotspots(graphics, rectangle);
                }
            }
        }

        public override void KeyDown
        (
            CanvasKeyEventArgs keyEventArgs
        )
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_KeyEventArgs);
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // The point-getting action exists only while a corner is being dragged, so it is
                // terminated only in those states.
                if (state == EditState.LowerLeft || state == EditState.LowerRight || state == EditState.UpperRight || state == EditState.UpperLeft)
                {
                    pointGettingAction.Terminate();
                }

                // Completion is signalled before state becomes Completed, and the view is redrawn
                // afterwards.
                base.PerformActionCompleted(new ActionResultEventArgs(false));
                state = EditState.Completed;
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
                keyEventArgs.Handled = true;

                base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
            else if
            (
                    keyEventArgs.KeyCode == Keys.Up || keyEventArgs.KeyCode == Keys.Down
                 || keyEventArgs.KeyCode == Keys.Left || keyEventArgs.KeyCode == Keys.Right
            )
            {
                this.NudgeShape(keyEventArgs);
            }
        }

        private void NudgeShape(CanvasKeyEventArgs keyEventArgs)
        {
            Single dx;
            Single dy;
            Single distance;
            Int32 imageIndex;
            ImageExtensionParams change;
            ActionToken token;
            ScanMaster.UndoRedo.CompositeImageShapeChangedCmd undoCommand;

            dx = 0.0f;
            dy = 0.0f;

            distance = this.GetNudgeDistance();

            if (keyEventArgs.KeyCode == Keys.Left)
            {
                dx = -distance;
            }
            else if (keyEventArgs.KeyCode == Keys.Right)
            {
                dx = distance;
            }
            else if (keyEventArgs.KeyCode == Keys.Up)
            {
                // Up gives a positive dy, so world Y grows upward.
                dy = distance;
            }
            else if (keyEventArgs.KeyCode == Keys.Down)
            {
                dy = -distance;
            }
            imageIndex = shape.ImageIndex;
            change = new ImageExtensionParams();
            change.ImageIndex = imageIndex;
            change.Action = ImageExtensionAction.B;
            change.XOffset = dx;
            change.YOffset = dy;
            token = base.IActionReceiver.UndoRedoStack.IssueNewToken
            (
                base.IActionReceiver.CanvasId,
                MJJ.DynamicUIData_ScanImageEditor_ImageNudgeCmd
            );
            undoCommand = new ScanMaster.UndoRedo.CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);

            // The shape is moved before editor.A records the offset, and the whole nudge is one
            // undo step under its own token.
            shape.Move(dx, dy);
            editor.ApplyImageChange(change);

            state = EditState.Completed;
            base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
            base.PerformActionCompleted();

            //Add the undo command to the ActionToken.
            token.AddCommand(undoCommand);
            base.IActionReceiver.UndoRedoStack.ReturnToken(token);

            //Reset the cursor appropriately
            base.IActionReceiver.CanvasCursor =
                CanvasCursors.GetCursor(CanvasCursorType.Default);

            keyEventArgs.Handled = true;
        }

        private Single GetNudgeDistance()
        {
            Single distance;
            NudgeMode mode;

            mode = base.IActionReceiver.Environment.NudgeMode;
            distance = base.IActionReceiver.Environment.NudgeDistanceInReal;

            if (mode == NudgeMode.NM_PIXELS)
            {
                distance = base.IActionReceiver.Environment.NudgeDistanceInPixels;
            }

            // Control multiplies by 10 and takes priority over Alt, which divides by 10. A 4-pixel
            // nudge with Control becomes 40 pixels.
            if ((Control.ModifierKeys & Keys.Control) > 0)
            {
                distance *= 10;
            }
            else if ((Control.ModifierKeys & Keys.Alt) > 0)
            {
                distance /= 10;
            }

            // A pixel distance is converted to world units only after the modifier is applied: 40
            // pixels is converted as a whole. A real-unit distance is used as is.
            if (mode == NudgeMode.NM_PIXELS)
            {
                //------------
                // We need to convert it to real distance before moving,
                // no matter what mode we are in.
                //------------

                distance = base.IActionReceiver.DistanceToReal(distance);
            }

            return distance;
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            IxtadorRectangle rectangle;
            Boolean resizeStarted;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                rectangle = new IxtadorRectangle();
                if (shape.Boundary(rectangle))
                {
                    if (base.IsShapeEditable(shape) && state == EditState.None)
                    {
                        resizeStarted = false;
                        if (CanResize(shape))
                        {
                            // The size and aspect limits keep ScaleShape away from near-zero
                            // widths or heights, where the ratio denominators would vanish. For
                            // example, a 0.0005-wide box, or a 10 x 0.005 box (ratio 2000), cannot
                            // be resized.
                            if (rectangle.Width > 0.001f)
                            {
                                if (rectangle.Height > 0.001f)
                                {
                                    if (rectangle.Width / rectangle.Height < 1000.0f)
                                    {
                                        if (rectangle.Height / rectangle.Width < 1000.0f)
                                        {
                                            if (StartResizeOnHotspot(mouseEventArgs.X, mouseEventArgs.Y, rectangle))
                                            {
                                                mouseEventArgs.Handled = true;
                                                resizeStarted = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A resize hit takes priority. A move starts only when the click missed
                        // the hotspots and is on the shape or near its boundary.
                        if
                        (
                            !resizeStarted &&
                            (
                                OnShape(mouseEventArgs.X, mouseEventArgs.Y) ||
                                IsNearBoundary(rectangle, mouseEventArgs.X, mouseEventArgs.Y)
                            )
                        )
                        {
                            state = EditState.Moving;
                            previewShape = (BoxGroupShape)shape.Clone();
                            moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            lastMovePoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mouseEventArgs.Handled = true;
                        }
                    }

                    if (state == EditState.Completed)
                    {
                        state = EditState.None;
                        mouseEventArgs.Handled = true;
                    }
                }
            }
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            Boolean nearBoundary;
            IxtadorRectangle rectangle;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            nearBoundary = false;
            if (state == EditState.None)
            {
                rectangle = new IxtadorRectangle();
                if (shape.Boundary(rectangle))
                {
                    if (this.IsNearBoundary(rectangle, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        nearBoundary = true;
                    }
                }
            }
            else
            {
                nearBoundary = true;
            }

            // The move cursor shows while dragging, or when hovering over the editable shape but
            // not over a resize handle. Handles count only if the shape can be resized.
            if
            (
                    state == EditState.Moving ||
                    (
                            base.IActionReceiver.Environment.AllowEditing
                        &&  state == EditState.None
                        && (OnShape(mouseEventArgs.X, mouseEventArgs.Y) || nearBoundary)
                        && (!OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) || !CanResize(shape))
                    )
            )
            {
                //Set a move cursor before the mouse is clicked and in the shape but not over a hotspot.
                base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Move);
            }
            else
            {
                //Reset the cursor appropriately
                base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }

            if (state == EditState.Moving)
            {
                // The preview moves by the step since the last mouse event, while MouseUp commits
                // the total offset from moveStartPoint. For example, moves to x = 3, then 5 from a
                // start at 0 give preview steps of 3 and 2, and a committed offset of 5.
                previewShape.Move(mouseEventArgs.X - lastMovePoint.X, mouseEventArgs.Y - lastMovePoint.Y);
                lastMovePoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
            }
            else if (state == EditState.LowerLeft || state == EditState.LowerRight || state == EditState.UpperRight || state == EditState.UpperLeft)
            {
                // While a corner is dragged, the preview follows the point action's current point,
                // not the mouse arguments.
                this.ScaleByHotspot(previewShape, pointGettingAction.AcquiredPoint, state);
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
            }

            // Every mouse move is marked handled, whatever the state.
            mouseEventArgs.Handled = true;
        }

        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            Int32 imageIndex;
            ImageExtensionParams change;
            ActionToken token;
            ScanMaster.UndoRedo.CompositeImageShapeChangedCmd undoCommand;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            if (state == EditState.Moving)
            {
                imageIndex = shape.ImageIndex;
                change = new ImageExtensionParams();
                change.ImageIndex = imageIndex;
                change.Action = ImageExtensionAction.B;
                change.XOffset = mouseEventArgs.X - moveStartPoint.X;
                change.YOffset = mouseEventArgs.Y - moveStartPoint.Y;
                token = base.IActionReceiver.UndoRedoStack.IssueNewToken
                (
                    base.IActionReceiver.CanvasId,
                    MJJ.DynamicUIData_ScanImageEditor_ImageMoveCmd
                );
                undoCommand = new ScanMaster.UndoRedo.CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
                shape.Move(mouseEventArgs.X - moveStartPoint.X, mouseEventArgs.Y - moveStartPoint.Y);
                boundary = new IxtadorRectangle();
                shape.Boundary(boundary);
                editor.ApplyImageChange(change);

                state = EditState.Completed;
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
                base.PerformActionCompleted();

                //Add the undo command to the ActionToken.
                token.AddCommand(undoCommand);
                base.IActionReceiver.UndoRedoStack.ReturnToken(token);

                //Reset the cursor appropriately
                base.IActionReceiver.CanvasCursor =
                    CanvasCursors.GetCursor(CanvasCursorType.Default);

                mouseEventArgs.Handled = true;
            }
            else if (state == EditState.Completed)
            {
                // This releases the Completed state set by a nudge or resize, so the next press
                // can start a new edit.
                state = EditState.None;
                mouseEventArgs.Handled = true;
            }
        }

        public override void MouseWheel
        (
            CanvasMouseEventArgs mouseEventArgs
        )
        {
        }

        public override void AppendToContextMenu
        (
            IList<ContextMenuItemInfo> menus
        )
        {
        }

        public override void Terminate()
        {
            if (state == EditState.LowerLeft || state == EditState.LowerRight || state == EditState.UpperRight || state == EditState.UpperLeft)
            {
                pointGettingAction.Terminate();
            }
            base.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            // Termination reports a result built from (false, true), the same one Initialize uses
            // when no boundary is available.
            base.PerformActionCompleted(new ActionResultEventArgs(false, true));
            state = EditState.Completed;
            base.IActionReceiver.InvalidateView(InvalidateViewLevels.CanvasGraphics);
        }

        /// <summary>
        /// EditState values are single bits so that DrawMultipleSelectedHotspots can OR the
        /// selected hotspot ids into one value and test each corner with a mask. Keep any new value
        /// a fresh power of two. Moving and Completed are never stored as hotspot ids.
        /// </summary>
        private enum EditState
        {
            None = 0,
            LowerLeft = 1,
            LowerRight = 2,
            UpperRight = 4,
            UpperLeft = 8,
            Moving = 16,
            Completed = 32,
        }
    }
}

#pragma warning restore 1591
