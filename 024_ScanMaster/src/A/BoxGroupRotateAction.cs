/*
 * Runs an interactive canvas action that rotates the selected box-group shapes about a pivot
 * point. Initialize copies the receiver's selected shapes and places the pivot at the centre of
 * their shared boundary. The mouse handlers then let the user drag the pivot hotspot, or press one
 * of the two arc hotspots on either side of it. Pressing an arc hotspot pushes a child
 * angle-getting action, and its completion callback applies the rotation, records undo commands
 * and notifies the owning cell editor. The state field decides which shapes and hotspots Draw
 * paints and which input is honoured. Initialize must run before any draw or input call, because
 * nearly every method uses the receiver it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;

using ScanMaster.Automation.TrayMarking.CellViewer;

using Ixtador.Forms.Cad;
using Ixtador.Framework.Util;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace A
{
    /// <summary>
    /// Implements the canvas IAction contract for the receiver that Initialize hands in. Cloned
    /// preview shapes carry the on-screen feedback while a gesture is in progress, and the real
    /// shapes change only in RotateShapes.
    /// </summary>
    internal class BoxGroupRotateAction : IAction
    {
        /// <summary>
        /// Only Idle is compared by name elsewhere. Every other state change and test goes through
        /// integer values looked up with ROK.A, so check those lookups before renaming or
        /// reordering members.
        /// </summary>
        enum EditState { Idle, MovingPivot, Rotating, PivotMoved }

        IActionReceiver receiver;
        ITrayCellEditor owner;

        /// <summary>
        /// Created once in the constructor and reused for every shape in RotateShapes.
        /// </summary>
        ZIK rotation;    //  회전을 위한 클래스


        /// <summary>
        /// Centre of rotation and anchor for all three hotspots. Initialize sets it to the
        /// selection boundary's centre, and MouseUp moves it after a pivot drag.
        /// </summary>
        IxtadorPoint pivot;

        /// <summary>
        /// Created anew on each arc-hotspot press and null before the first one. DrawHotspots,
        /// MouseMove, KeyDown and Terminate read it only in particular states, so those states must
        /// not be reached without a press.
        /// </summary>
        AngleGettingAction angleAction;

        /// <summary>
        /// Zero until the first Draw, because Draw recomputes it from the hotspot size. Before
        /// that, the left and right hotspots tested in IsOnHotspot and MouseDown sit on the pivot
        /// itself.
        /// </summary>
        float arcRadius;
        EditState state;
        /// <summary>
        /// Mouse position where a pivot drag began. MouseUp moves the pivot by the total offset
        /// from this point.
        /// </summary>
        IxtadorPoint dragStart;
        /// <summary>
        /// Last mouse position seen during a pivot drag. MouseMove moves the previews by the step
        /// from this point, and DrawHotspots draws the moved arc here.
        /// </summary>
        IxtadorPoint dragCurrent;
        /// <summary>
        /// Holds the selection as cast in Initialize, so a selected shape that is not a
        /// BoxGroupShape fails that cast there.
        /// </summary>
        List<IxtadorShape> shapes;

        /// <summary>
        /// Rebuilt by BackupShapes as clones of shapes, so the previews can be moved or rotated
        /// without touching the real shapes.
        /// </summary>
        List<BoxGroupShape> previewShapes;      //  Hotspot 조작중에 사용하는 임시 백업 구역

        /// <summary>
        /// The receiver is not known yet and stays null until Initialize.
        /// </summary>
        internal BoxGroupRotateAction(ITrayCellEditor owner)
        {
            this.owner = owner;
            state = (EditState)ROK.A(134678);

            rotation = new ZIK();

            pivot = new IxtadorPoint();
            shapes = new List<IxtadorShape>();
            previewShapes = new List<BoxGroupShape>();
        }

        /// <summary>
        /// Completion handler for the child angle action. The child is removed from the receiver
        /// whether or not it was terminated, so a cancelled angle input also unhooks it. The
        /// rotation, redraw and owner notification happen only when it finished normally.
        /// </summary>
        private void OnAngleAcquired(object sender, ActionResultEventArgs e)
        {
            float angle = default(float);
            try
            {
                receiver.RemoveAction(angleAction);
                if (e.TerminationOccurred == false)
                {
                    angle = angleAction.AcquiredAngle;

                    // Applies the final angle to the real shapes. The previews rotated in
                    // MouseMove are only feedback and are not committed.
                    RotateShapes(angle);

                    state = (EditState)ROK.A(134222);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134226));

                    owner.NotifyCellsChanged();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, angle);
                throw ;
            }
        }

        /// <summary>
        /// Rotates every real shape by the given angle about the pivot, which the file's own
        /// comment describes as absolute rather than a delta. It also sends the matching image
        /// change to the owner and records one undo command per shape. All the commands go into the
        /// single token issued first, and that token is returned only after the loop.
        /// </summary>
        void RotateShapes(float angle)
        {
            ActionToken token = default(ActionToken);
            int index = default(int);
            BoxGroupShape shape = default(BoxGroupShape);
            int imageIndex = default(int);
            ImageExtensionParams change = default(ImageExtensionParams);

            ScanMaster.Automation.TrayMarking.CellViewer.CellEditorChangedCmd command = default(ScanMaster.Automation.TrayMarking.CellViewer.CellEditorChangedCmd);
            try
            {
                token = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId, MJJ.DynamicUIData_ScanImageEditor_ImageRotateCmd);


                for (index = ROK.A(134230);
                     index < shapes.Count;
                     index += ROK.A(134242))
                {
                    // The cast holds because Initialize stored only BoxGroupShape instances.
                    shape = (BoxGroupShape)shapes[index];

                    rotation.A = shape.ImageIndex;
                    rotation.A = angle;      //  회전되어지는 각도(Delta가 아님)

                    imageIndex = shape.ImageIndex;

                    // Describes the same rotation to the owner for the shape's image: its index,
                    // the angle and the pivot taken through Clone2D.
                    change = new ImageExtensionParams();
                    change.ImageIndex = imageIndex;
                    change.Action = (ImageExtensionAction)ROK.A(134234);
                    change.RotationAngle = angle;
                    change.ReferencePoint = pivot.Clone2D();


                    // The undo command is built from the owner's undo target before this shape is
                    // rotated.
                    command = new ScanMaster.Automation.TrayMarking.CellViewer.CellEditorChangedCmd(owner.UndoRedoTargetId, rotation.A);

                    shape.Rotate(rotation.A, pivot);
                    owner.ApplyImageChange(change);

                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134238));

                    // Collects the command in the shared token so that all shapes from this call
                    // are returned to the undo stack together.
                    token.AddCommand(command);
                }

                receiver.UndoRedoStack.ReturnToken(token);
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, angle, token, index, shape, imageIndex, change, command);
                throw ;
            }
        }

        /// <summary>
        /// Hit-tests the three hotspots: the pivot, and the points arcRadius to the right and left
        /// of it at the pivot's height. For example, a pivot at (10, 5) with arcRadius 3 gives the
        /// tested points (10, 5), (13, 5) and (7, 5). The pivot is tested first, so it wins when
        /// the points overlap, as they do while arcRadius is still zero.
        /// </summary>
        public bool IsOnHotspot(float x, float y)
        {
            bool found = default(bool);
            float rightX = default(float), leftX = default(float), hotspotY = default(float);
            try
            {
                found = ROK.A(134246) != 0;


                rightX = pivot.X + arcRadius;
                leftX = pivot.X - arcRadius;
                hotspotY = pivot.Y;


                //  회전축의 Hotspot
                if (IsNear(x, y, pivot.X, pivot.Y))
                {
                    found = ROK.A(134250) != 0;
                }
                //  원점에서 각도를 얻는 Hotspot 들
                else if (IsNear(x, y, rightX, hotspotY))
                {
                    found = ROK.A(134254) != 0;
                }


                else if (IsNear(x, y, leftX, hotspotY))
                {
                    found = ROK.A(134258) != 0;
                }


                return found;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, x, y, found, rightX, leftX, hotspotY);
                throw ;
            }
        }
        /// <summary>
        /// Finds the smallest distance from the point to any selected shape with
        /// ShortestDistanceFromPoint. It accepts that distance only when it lies between a lower
        /// bound and the selection pixel distance, converted to model units and divided by a
        /// constant. With no shapes, minDistance keeps its starting value and the loop does
        /// nothing.
        /// </summary>
        public bool IsNearShapes(float x, float y)
        {
            float minDistance = default(float), distance = default(float);
            int index = default(int);
            try
            {

                minDistance = ROK.esw(134262);
                distance = ROK.esw(134266);


                for (index = ROK.A(134270); 
                     index < shapes.Count; 
                     index += ROK.A(134274))
                {
                    distance = shapes[index].ShortestDistanceFromPoint(new IxtadorPoint(x, y));
                    if (minDistance > distance)
                    {
                        minDistance = distance;
                    }
                }

                if (minDistance >= ROK.esw(134278))
                {
                    if (minDistance <= receiver.DistanceToReal(receiver.Environment.SelectionPixelDistance) / ROK.esw(134282))
                    {
                        return ROK.A(134286) != 0;
                    }
                }

                return ROK.A(134290) != 0;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, x, y, minDistance, distance, index);
                throw ;
            }
        }
        /// <summary>
        /// Square, axis-aligned test: the point is near only when both coordinate differences are
        /// strictly below the tolerance, which is derived from the hotspot pixel size. For example,
        /// with tolerance 2, the point (11, 5) is near the target (10, 5) because 1 &lt; 2 and 0
        /// &lt; 2. Because the test uses absolute differences, swapping the point and the target
        /// gives the same result, as MouseDown relies on.
        /// </summary>
        private bool IsNear(float x, float y, float targetX, float targetY)
        {
            float tolerance = default(float);
            try
            {
                tolerance = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize) / ROK.esw(134294);
                if (System.Math.Abs(x - targetX) < tolerance)
                {
                    if (System.Math.Abs(y - targetY) < tolerance)
                    {
                        return ROK.A(134298) != 0;
                    }
                }
                return ROK.A(134302) != 0;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, x, y, targetX, targetY, tolerance);
                throw ;
            }
        }
        /// <summary>
        /// Builds a square of half-width tolerance around the point and asks whether the boundary
        /// rectangle crosses it. The tolerance comes from the selection distance rather than the
        /// hotspot size.
        /// </summary>
        private bool IsNearBoundary(IxtadorRectangle boundary, float x, float y)
        {
            float tolerance = default(float);
            IxtadorRectangle area = default(IxtadorRectangle);
            try
            {
                tolerance = receiver.DistanceToReal(receiver.Environment.SelectionPixelDistance) / ROK.esw(134306);

                area = new IxtadorRectangle(x - tolerance,
                                        x + tolerance,
                                        y - tolerance,
                                        y + tolerance);

                return boundary.CrossesRectangle(area);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, boundary, x, y, tolerance, area);
                throw ;
            }
        }
        /// <summary>
        /// Clears the previews and refills them with fresh clones of the real shapes. The previews
        /// therefore always restart from the unrotated originals, and an absolute angle applied
        /// afterwards is not compounded across mouse moves.
        /// </summary>
        void BackupShapes()
        {
            int index = default(int);
            try
            {

                previewShapes.Clear();
                for (index = ROK.A(134310); 
                     index < shapes.Count; 
                     index += ROK.A(134314))
                {
                    previewShapes.Add((BoxGroupShape)shapes[index].Clone());
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, index);
                throw ;
            }
        }
        /// <summary>
        /// Draws each shape's children in the editing colour and then its boundary as a dashed
        /// rectangle in the guide colour. Dash mode is switched on only around the rectangle, so
        /// the children are drawn solid. The loop is bounded by shapes.Count, and Draw passes
        /// shapes itself as the list.
        /// </summary>
        void DrawShapes(IShapeDraw graphics, List<IxtadorShape> list)
        {
            IxtadorRectangle boundary = default(IxtadorRectangle);
            int index = default(int);
            BoxGroupShape shape = default(BoxGroupShape);
            try
            {
                boundary = new IxtadorRectangle();
                for (index = ROK.A(134318); 
                     index < shapes.Count; 
                     index += ROK.A(134322))
                {
                    shape = list[index] as BoxGroupShape;

                    // Boundary fills the rectangle passed in, and a shape whose boundary cannot be
                    // obtained is skipped entirely.
                    if (shape.Boundary(boundary))
                    {
                        graphics.SetDrawingColor(receiver.Environment.EditingShapeColor);
                        graphics.DrawShapes(shape.Shapes);

                        graphics.SetDrawingColor(receiver.Environment.ActionGuidesAndTextColor);

                        graphics.EnableDashMode();
                        graphics.DrawRectangle(boundary);
                        graphics.DisableDashMode();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, graphics, list, boundary, index, shape);
                throw ;
            }
        }
        /// <summary>
        /// Draws only the preview clones' children, with no boundary box. The loop is bounded by
        /// shapes.Count, and BackupShapes fills previewShapes to that same count.
        /// </summary>
        void DrawPreview(IShapeDraw graphics, List<BoxGroupShape> list)
        {
            int index = default(int);
            BoxGroupShape shape = default(BoxGroupShape);
            try
            {
                for (index = ROK.A(134326); 
                     index < shapes.Count; 
                     index += ROK.A(134330))
                {
                    shape = list[index];

                    graphics.SetDrawingColor(receiver.Environment.EditingShapeColor);

                    graphics.DrawShapes(shape.Shapes);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, graphics, list, index, shape);
                throw ;
            }
        }
        /// <summary>
        /// Paints the pivot hotspot, a circular arc of arcRadius around it and arrow hotspots on
        /// the arc. In one state the arrows follow the child action's current angle in the selected
        /// colour, which needs angleAction to exist. In the other states they sit at the fixed left
        /// and right points that IsOnHotspot tests. A further state adds a second arc and arrows at
        /// dragCurrent, so the dragged position is shown while the pivot itself stays put until
        /// MouseUp.
        /// </summary>
        void DrawHotspots(IShapeDraw graphics)
        {
            int editableColor = default(int), selectedColor = default(int);
            float hotspotSize = default(float);
            int rotateColor = default(int);
            float arrowAngle = default(float);
            IxtadorPoint startPoint = default(IxtadorPoint), endPoint = default(IxtadorPoint);
            int idleColor = default(int);
            float rightX = default(float), leftX = default(float), hotspotY = default(float), idleArrowAngle = default(float);
            int pivotColor = default(int);
            float movedRightX = default(float), movedLeftX = default(float), movedY = default(float), movedArrowAngle = default(float);
            try
            {
                editableColor = receiver.Environment.EditableHotspotColor;
                selectedColor = receiver.Environment.EditingSelectedHotspotColor;

                hotspotSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
                if ((int)state == ROK.A(134334))
                {
                    graphics.DrawEditableHotspot(pivot.X, pivot.Y, hotspotSize, editableColor);
                    rotateColor = selectedColor;
                    graphics.SetDrawingColor(rotateColor);
                    graphics.DrawEllipticalArc(pivot.X, pivot.Y, arcRadius, ROK.esw(134338), ROK.esw(134342), ROK.esw(134346), ROK.esw(134350));
                    float currentAngle = angleAction.AcquiredAngle;

                    arrowAngle = currentAngle + ROK.esw(134354);
                    // Equal radii make the elliptical-arc lookup a circle point. The start arrow
                    // sits at the current angle, and the end arrow at that angle plus a fixed
                    // offset.
                    startPoint = EllipseUtil.FindPointOnEllipticalArc(currentAngle, ROK.esw(134358), arcRadius, arcRadius, new IxtadorPoint(pivot.X, pivot.Y));
                    graphics.DrawHotspotArrow(startPoint.X, startPoint.Y, arrowAngle, hotspotSize, rotateColor);
                    endPoint = EllipseUtil.FindPointOnEllipticalArc(currentAngle + ROK.esw(134362), ROK.esw(134366), arcRadius, arcRadius, new IxtadorPoint(pivot.X, pivot.Y));
                    
                    arrowAngle = currentAngle - ROK.esw(134370);
                    graphics.DrawHotspotArrow(endPoint.X, endPoint.Y, arrowAngle, hotspotSize, rotateColor);
                }
                else
                {
                    idleColor = editableColor;
                    graphics.DrawEditableHotspot(pivot.X, pivot.Y, hotspotSize, idleColor);
                    graphics.SetDrawingColor(idleColor);
                    graphics.DrawEllipticalArc(pivot.X, pivot.Y, arcRadius, ROK.esw(134374), ROK.esw(134378), ROK.esw(134382), ROK.esw(134386));
                    rightX = pivot.X + arcRadius;
                    leftX = pivot.X - arcRadius;
                    hotspotY = pivot.Y;
                    idleArrowAngle = ROK.esw(134390);
                    graphics.DrawHotspotArrow(rightX, hotspotY, idleArrowAngle, hotspotSize, idleColor);
                    idleArrowAngle = ROK.esw(134394);
                    graphics.DrawHotspotArrow(leftX, hotspotY, idleArrowAngle, hotspotSize, idleColor);
                }

                if ((int)state == ROK.A(134398))
                {
                    pivotColor = selectedColor;
                    graphics.DrawEditableHotspot(pivot.X, pivot.Y, hotspotSize, pivotColor);
                    graphics.SetDrawingColor(pivotColor);
                    graphics.DrawEllipticalArc(dragCurrent.X, dragCurrent.Y, arcRadius, ROK.esw(134402), ROK.esw(134406), ROK.esw(134410), ROK.esw(134414));
                    movedRightX = dragCurrent.X + arcRadius;
                    movedLeftX = dragCurrent.X - arcRadius;
                    movedY = dragCurrent.Y;
                    movedArrowAngle = ROK.esw(134418);
                    graphics.DrawHotspotArrow(movedRightX, movedY, movedArrowAngle, hotspotSize, pivotColor);
                    movedArrowAngle = ROK.esw(134422);
                    graphics.DrawHotspotArrow(movedLeftX, movedY, movedArrowAngle, hotspotSize, pivotColor);
                }
            }
            catch (Exception ex)
            {
                // Packs every local into an array for QPK.A instead of passing them as separate
                // arguments as the other handlers do.
                object[] values = new object[ROK.A(134426)];
                values[ROK.A(134430)] = this;
                values[ROK.A(134434)] = graphics;
                values[ROK.A(134438)] = editableColor;
                values[ROK.A(134442)] = selectedColor;
                values[ROK.A(134446)] = hotspotSize;
                values[ROK.A(134450)] = rotateColor;
                values[ROK.A(134454)] = arrowAngle;
                values[ROK.A(134458)] = startPoint;
                values[ROK.A(134462)] = endPoint;
                values[ROK.A(134466)] = idleColor;
                values[ROK.A(134470)] = rightX;
                values[ROK.A(134474)] = leftX;
                values[ROK.A(134478)] = hotspotY;
                values[ROK.A(134482)] = idleArrowAngle;
                values[ROK.A(134486)] = pivotColor;
                values[ROK.A(134490)] = movedRightX;
                values[ROK.A(134494)] = movedLeftX;
                values[ROK.A(134498)] = movedY;
                values[ROK.A(134502)] = movedArrowAngle;
                QPK.A(ex, values);
                throw ;
            }
        }
        #region IAction 메서드

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Recomputes arcRadius from the current hotspot size on every draw, so the hit tests in
        /// IsOnHotspot and MouseDown use the value from the last paint. It then draws either the
        /// previews or the real shapes, followed by the hotspots on top.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            float hotspotSize = default(float);
            try
            {
                hotspotSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
                arcRadius = ROK.esw(134506) * hotspotSize;

                if ((int)state == ROK.A(134510))
                {
                    DrawPreview(graphics, previewShapes);
                }
                else
                {
                    DrawShapes(graphics, shapes);
                }

                DrawHotspots(graphics);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, graphics, hotspotSize);
                throw ;
            }
        }
        /// <summary>
        /// Adds no menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, menus);
                throw ;
            }
        }

        /// <summary>
        /// Stores the receiver and, when the selection count exceeds a looked-up threshold, takes
        /// the whole selection. A selected shape that is not a BoxGroupShape makes the cast throw,
        /// and the exception is passed to QPK.C and rethrown.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            IxtadorRectangle boundary = default(IxtadorRectangle);
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            BoxGroupShape shape = default(BoxGroupShape);
            try
            {
                receiver = actReceiver;

                if (actReceiver.SelectedShapes.Count > ROK.A(134514))
                {
                    boundary = new IxtadorRectangle();
                    // Needs a shared boundary of all selected shapes. Its centre becomes the
                    // initial pivot.
                    if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundary))
                    {
                        // Walks the enumerator by hand with Dispose in finally, which behaves the
                        // same as a foreach loop.
                        enumerator = actReceiver.SelectedShapes.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                shape = (BoxGroupShape)enumerator.Current;

                                shapes.Add(shape);
                            }
                        }
                        finally
                        {
                            if (enumerator != null)
                            {
                                enumerator.Dispose();
                            }
                        }

                        pivot.Copy(boundary.Center);
                    }
                    else
                    {
                        // When no boundary can be found, the action reports completion straight
                        // away and asks for a redraw.
                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs(ROK.A(134518) != 0));
                        }

                        actReceiver.InvalidateView((InvalidateViewLevels)ROK.A(134522));
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, actReceiver, boundary, enumerator, shape);
                throw ;
            }
        }

        /// <summary>
        /// Handles a single looked-up key. It terminates the child angle action in one state and
        /// reports completion only when the state was Idle. That check comes before the state
        /// reset, so the same key pressed during another state returns the action to the reset
        /// state without ending it.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                if ((int)keyEventArgs.KeyCode == ROK.A(134526))
                {
                    if ((int)state == ROK.A(134530))
                    {
                        angleAction.Terminate();
                    }

                    if (state == EditState.Idle && ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(ROK.A(134534) != 0));
                    }

                    state = (EditState)ROK.A(134538);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134542));
                    keyEventArgs.Handled = ROK.A(134546) != 0;

                    receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(134550));
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw ;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw ;
            }
        }

        /// <summary>
        /// Reacts to one looked-up mouse button. In Idle the pivot is tested before the arc
        /// hotspots, so a press on overlapping hotspots starts a pivot drag.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            float rightX = default(float), leftX = default(float), hotspotY = default(float);
            try
            {
                if ((int)mouseEventArgs.Button == ROK.A(134554))
                {
                    if (state == EditState.Idle)
                    {
                        rightX = pivot.X + arcRadius;
                        leftX = pivot.X - arcRadius;
                        hotspotY = pivot.Y;

                        //  Pivot
                        if (IsNear(pivot.X, pivot.Y, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // Enters the pivot-drag state and records both drag points at the
                            // press position, so the first MouseMove step starts from here.
                            state = (EditState)ROK.A(134558);

                            BackupShapes();

                            dragStart = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            dragCurrent = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mouseEventArgs.Handled = ROK.A(134562) != 0;
                        }
                        else
                        {
                            if (IsNear(rightX, hotspotY, mouseEventArgs.X, mouseEventArgs.Y) ||
                                IsNear(leftX, hotspotY, mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                state = (EditState)ROK.A(134566);

                                BackupShapes();

                                angleAction = receiver.CreateAngleGettingAction();
                                angleAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnAngleAcquired);
                                // The right hotspot is passed as the child's reference point even
                                // when the left one was pressed.
                                angleAction.Initialize(receiver, pivot, new IxtadorPoint(rightX, hotspotY));

                                receiver.PushAction(angleAction);

                                mouseEventArgs.Handled = ROK.A(134570) != 0;
                            }
                        }
                    }
                    // This check runs after the Idle block in the same press, so it also sees a
                    // state that block has just set.
                    if ((int)state == ROK.A(134574))
                    {
                        state = (EditState)ROK.A(134578);
                        mouseEventArgs.Handled = ROK.A(134582) != 0;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, mouseEventArgs, rightX, leftX, hotspotY);
                throw ;
            }
        }

        /// <summary>
        /// Updates the cursor and then advances whichever gesture is active. It marks every move as
        /// handled, whatever the state.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            bool nearBoundary = default(bool);
            IxtadorRectangle boundary = default(IxtadorRectangle);
            int moveIndex = default(int), rotateIndex = default(int);
            try
            {
                nearBoundary = ROK.A(134586) != 0;
                // The boundary proximity test is done only in Idle. In other states nearBoundary
                // takes a fixed looked-up value.
                if (state == EditState.Idle)
                {
                    boundary = new IxtadorRectangle();
                    if (ShapeUtil.Boundary(shapes, boundary))
                    {
                        if (IsNearBoundary(boundary, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            nearBoundary = ROK.A(134590) != 0;
                        }
                    }
                }
                else
                {
                    nearBoundary = ROK.A(134594) != 0;
                }

                if (receiver.Environment.AllowEditing && state == EditState.Idle)
                {
                    if (IsNearShapes(mouseEventArgs.X, mouseEventArgs.Y) || nearBoundary)
                    {
                        if (!IsOnHotspot(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(134598));
                        }
                        else
                        {
                            receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(134602));
                        }
                    }
                    else
                    {
                        receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(134602));
                    }
                }
                else
                {
                    receiver.CanvasCursor = CanvasCursors.GetCursor((CanvasCursorType)ROK.A(134602));
                }


                // Moves every preview by the step since the last event, not since the press. For
                // example, with dragCurrent at (10, 10) and the mouse at (12, 9), the previews
                // move by (2, -1) and dragCurrent becomes (12, 9).
                if ((int)state == ROK.A(134606))
                {
                    //  이동이 되어져야 한다.
                    for (moveIndex = ROK.A(134610); moveIndex < previewShapes.Count; moveIndex += ROK.A(134614))
                    {
                        previewShapes[moveIndex].Move(mouseEventArgs.X - dragCurrent.X, mouseEventArgs.Y - dragCurrent.Y);
                    }

                    dragCurrent.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134618));
                }
                if ((int)state == ROK.A(134622))
                {
                    //  회전이 되어져야 한다.
                    BackupShapes();

                    for (rotateIndex = ROK.A(134626); rotateIndex < previewShapes.Count; rotateIndex += ROK.A(134630))
                    {
                        previewShapes[rotateIndex].Rotate(angleAction.AcquiredAngle, pivot);
                    }

                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134634));
                }

                mouseEventArgs.Handled = ROK.A(134638) != 0;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, mouseEventArgs, nearBoundary, boundary, moveIndex, rotateIndex);
                throw ;
            }
        }

        /// <summary>
        /// Ends a pivot drag by moving the pivot by the total offset from dragStart. For example, a
        /// press at (10, 10) and a release at (14, 7) shift the pivot by (4, -3). The real shapes
        /// are not moved here.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            float deltaX = default(float), deltaY = default(float);
            try
            {
                if ((int)state == ROK.A(134642))
                {
                    //  마우스가 움직인 만큼만(마우스만 움직이고 박스는 그대로 보이도록)
                    deltaX = mouseEventArgs.X - dragStart.X;
                    deltaY = mouseEventArgs.Y - dragStart.Y;

                    pivot.Move(deltaX, deltaY);
                    state = (EditState)ROK.A(134646);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(134650));

                    mouseEventArgs.Handled = ROK.A(134654) != 0;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, mouseEventArgs, deltaX, deltaY);
                throw ;
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, mouseEventArgs);
                throw ;
            }
        }

        /// <summary>
        /// Cancels the action from outside. It terminates the child angle action in one state and,
        /// unlike KeyDown, always raises ActionCompleted before resetting the state and redrawing.
        /// </summary>
        public void Terminate()
        {
            try
            {
                if ((int)state == ROK.A(134658))
                {
                    angleAction.Terminate();
                }

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(ROK.A(134662) != 0, ROK.A(134666) != 0));
                }

                state = (EditState)ROK.A(134670);
                receiver.InvalidateView((InvalidateViewLevels)ROK.A(134674));
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw ;
            }
        }

        #endregion
    }
}
