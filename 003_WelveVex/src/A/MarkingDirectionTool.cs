/*
 * Shows and edits the direction in which a selected line, polyline, arc or circle is traversed.
 * Draw overlays the shape with semi-transparent red vertex dots and red arrowheads along its path,
 * and records the drawn vertices in handlePoints for hit tests. A double tap opens a context menu
 * whose items reverse the shape or move its start. Those items work in place on selectedShape and
 * test against touchPoint, which MouseDown and selection changes keep current. Attach must run
 * first, since it stores the canvas and picks the target shape. Cancel, the Escape key and an
 * empty selection at Attach all raise Completed and call canvas.B(RB.O).
 */
using WelveVex.Extension.Controls;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Properties;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// Holds one target shape at a time. Each edit changes selectedShape in place and then calls
    /// canvas.B, ClearSelection and eme, always in that order.
    /// </summary>
    internal class MarkingDirectionTool : CC
    {
        /// <summary>
        /// Set by Attach and used by every other member without a null check, so Attach must run
        /// before any other call.
        /// </summary>
        private CanvasControl canvas;
        /// <summary>
        /// Null until Attach finds a selection. OnSelectorSelectionChanged replaces it with a new
        /// instance on every change.
        /// </summary>
        private IC selector;
        /// <summary>
        /// Only the first shape of a multi-shape selection is kept here; all menu checks, edits and
        /// drawing act on it alone.
        /// </summary>
        private ShapeBase selectedShape;
        /// <summary>
        /// The three menu items are built on first use in AddContextMenuItems and then reused.
        /// Their Enabled flags therefore persist between menus until that method resets them.
        /// </summary>
        private ContextMenuItemInfo setStartPointMenuItem;
        private ContextMenuItemInfo reverseDirectionMenuItem;
        private ContextMenuItemInfo cancelMenuItem;
        /// <summary>
        /// Positions of the drawn vertices, used for hit tests. Draw rebuilds this list on every draw,
        /// so it always matches the geometry drawn last.
        /// </summary>
        private List<Point3D> handlePoints;
        /// <summary>
        /// Last press position, or the point object a selection supplied. Menu enabling and all
        /// SetStartPoint overloads measure against it.
        /// </summary>
        private Point3D touchPoint;

        /// <summary>
        /// Raised by Cancel, and by Attach when the canvas has nothing selected.
        /// </summary>
        public event EventHandler<EventArgs> Completed;

        public MarkingDirectionTool()
        {
            // Created here so that MouseDown can write X and Y before any selection has supplied a point.
            touchPoint = new Point3D();
        }

        private void OnSelectorSelectionChanged(object sender, EventArgs e)
        {
            IList<ShapeBase> shapes = null;
            try
            {
                // The canvas selection is cleared first. If the selector then reports no shapes,
                // the canvas ends with nothing selected while selectedShape keeps its previous
                // value.
                canvas.ClearSelection();
                shapes = selector.I;
                if (shapes != null && shapes.Count > 0)
                {
                    selectedShape = shapes[0];
                    canvas.SelectShapes(shapes);
                    // touchPoint is replaced by the selector's point object rather than copied
                    // into, so later MouseDown writes go to that object.
                    Point3D selectedPoint = selector.I;
                    touchPoint = selectedPoint;
                }
                // A fresh selector is created after every change, found shape or not, and wired to
                // this same handler, so selection can be repeated.
                selector = new IC();
                selector.A += OnSelectorSelectionChanged;
                selector.C(canvas);
                canvas.B(RB.O);
            }
            catch (Exception ex)
            {
                // Passes the exception and the locals to QJ.E, then rethrows the exception
                // unchanged. Every method in this class ends its catch block in this way.
                QJ.E(ex, this, sender, e, shapes);
                throw;
            }
        }

        /// <summary>
        /// Returns true if (x, y) falls within the touch tolerance of any handle point. It relies
        /// on handlePoints having been filled by an earlier call to Draw.
        /// </summary>
        public bool IsOnHandle(float x, float y)
        {
            bool result = false;
            List<Point3D>.Enumerator enumerator = default(List<Point3D>.Enumerator);
            Point3D position = null;
            try
            {
                enumerator = handlePoints.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        position = enumerator.Current;
                        if (IsNear(x, y, position.X, position.Y))
                        {
                            // Stops at the first match, so the order of handles has no effect on
                            // the result.
                            result = true;
                            break;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                return result;
            }
            catch (Exception ex)
            {
                QJ.F(ex, this, x, y, result, enumerator, position);
                throw;
            }
        }

        private bool IsNear(float x1, float y1, float x2, float y2)
        {
            float tolerance = 0f;
            try
            {
                // The canvas value A is turned into a world length, so the hit area keeps the same
                // on-screen size at any zoom.
                tolerance = canvas.ToWorldLength(canvas.A);
                // Each axis is tested separately with a strict less-than, which gives a square hit
                // box. With a tolerance of 5, (0,0) against (4,-4.9) is near, but (0,0) against
                // (5,0) is not.
                if (Math.Abs(x1 - x2) < tolerance && Math.Abs(y1 - y2) < tolerance)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                QJ.F(ex, this, x1, y1, x2, y2, tolerance);
                throw;
            }
        }

        private void ShowContextMenu()
        {
            IList<ContextMenuItemInfo> menuItems = null;
            try
            {
                // A new list is built for each menu, but the items placed in it are the cached
                // instances.
                menuItems = new List<ContextMenuItemInfo>();
                AddContextMenuItems(menuItems);
                // The menu opens at touchPoint, which is the position of the double tap that
                // called this method.
                canvas.A(menuItems, touchPoint);
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, menuItems);
                throw;
            }
        }

        private void AddContextMenuItems(IList<ContextMenuItemInfo> menuItems)
        {
            float sweepAngle = 0f;
            Point3D position = null;
            float absSweepAngle = 0f;
            try
            {
                if (menuItems == null)
                {
                    throw new ArgumentNullException("menuItems");
                }
                // With no selected shape the list stays empty. A circle matches none of the type
                // checks below, so its menu lists all three items with the first two disabled.
                if (selectedShape != null)
                {
                    if (setStartPointMenuItem == null)
                    {
                        setStartPointMenuItem = new ContextMenuItemInfo("设置为新的起点", Resources.SetStartPoint, new EventHandler(OnSetStartPointClick));
                    }
                    menuItems.Add(setStartPointMenuItem);
                    if (reverseDirectionMenuItem == null)
                    {
                        reverseDirectionMenuItem = new ContextMenuItemInfo("删除", Resources.ReverseDirection, new EventHandler(OnReverseDirectionClick));
                    }
                    menuItems.Add(reverseDirectionMenuItem);
                    if (cancelMenuItem == null)
                    {
                        cancelMenuItem = new ContextMenuItemInfo("反转方向", Resources.Cancel, new EventHandler(OnCancelClick));
                    }
                    menuItems.Add(cancelMenuItem);
                    // Both flags are reset before each menu so that a state from an earlier shape
                    // cannot carry over. The third item's Enabled flag is not touched in this
                    // method.
                    setStartPointMenuItem.Enabled = false;
                    reverseDirectionMenuItem.Enabled = false;
                    // For a line, reversing is always enabled. The start item is enabled only when
                    // the press lies on one of the line's two handles.
                    if (selectedShape.ShapeType == ShapeType.Line)
                    {
                        if (IsOnHandle(touchPoint.X, touchPoint.Y))
                        {
                            setStartPointMenuItem.Enabled = true;
                        }
                        reverseDirectionMenuItem.Enabled = true;
                    }
                    // An open polyline can only be reversed. A closed one also allows a new start
                    // when the press hits a handle, and after a normal Draw that is only its first
                    // vertex. The return skips the Arc check.
                    if (selectedShape.ShapeType == ShapeType.Polyline)
                    {
                        if ((selectedShape as Polyline).IsClosed)
                        {
                            if (IsOnHandle(touchPoint.X, touchPoint.Y))
                            {
                                setStartPointMenuItem.Enabled = true;
                            }
                        }
                        reverseDirectionMenuItem.Enabled = true;
                        return;
                    }
                    // The start item is enabled only when C.A returns a point for touchPoint, the
                    // sweep magnitude is between 0.5 and 45 inclusive, and that point lies within
                    // tolerance of the press. A sweep of -30 passes the angle test; a sweep of 90
                    // does not.
                    if (selectedShape.ShapeType == ShapeType.Arc)
                    {
                        Arc arc = selectedShape as Arc;
                        sweepAngle = arc.SweepAngle;
                        position = global::A.C.A(arc, touchPoint);
                        absSweepAngle = Math.Abs(sweepAngle);
                        if (position != null && absSweepAngle >= 0.5f && absSweepAngle <= 45f)
                        {
                            if (IsNear(position.X, position.Y, touchPoint.X, touchPoint.Y))
                            {
                                setStartPointMenuItem.Enabled = true;
                            }
                        }
                        reverseDirectionMenuItem.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.C(ex, this, menuItems, sweepAngle, position, absSweepAngle);
                throw;
            }
        }

        private void OnReverseDirectionClick(object sender, EventArgs e)
        {
            ShapeType shapeType = default(ShapeType);
            try
            {
                shapeType = selectedShape.ShapeType;
                // Circles and any other types fall through the switch untouched.
                switch (shapeType)
                {
                    case ShapeType.Line:
                        Reverse(selectedShape as Line);
                        break;
                    case ShapeType.Polyline:
                        Reverse(selectedShape as Polyline);
                        break;
                    case ShapeType.Arc:
                        Reverse(selectedShape as Arc);
                        break;
                }
                // This call runs after the switch whatever the type. It is the same call Attach
                // makes when it starts.
                canvas.A(RB.D, false);
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, sender, e, shapeType);
                throw;
            }
        }

        private void OnSetStartPointClick(object sender, EventArgs e)
        {
            ShapeType shapeType = default(ShapeType);
            try
            {
                shapeType = selectedShape.ShapeType;
                // Dispatches by type. Each overload decides for itself whether the press
                // qualifies, and some leave the shape unchanged.
                switch (shapeType)
                {
                    case ShapeType.Line:
                        SetStartPoint(selectedShape as Line);
                        break;
                    case ShapeType.Polyline:
                        SetStartPoint(selectedShape as Polyline);
                        break;
                    case ShapeType.Arc:
                        SetStartPoint(selectedShape as Arc);
                        break;
                }
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, sender, e, shapeType);
                throw;
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            try
            {
                // Does the same as pressing Escape: it raises Completed and calls canvas.B(RB.O).
                Cancel();
            }
            catch (Exception ex)
            {
                QJ.B(ex, this, sender, e);
                throw;
            }
        }

        private void SetStartPoint(Line line)
        {
            Point3D position = null;
            try
            {
                // Only a press near the current end point changes anything. The swap then makes
                // that point the start, which for a line is the same as reversing it. A press
                // anywhere else leaves the line as it is.
                if (IsNear(touchPoint.X, touchPoint.Y, line.EndPoint.X, line.EndPoint.Y))
                {
                    position = line.StartPoint;
                    // The end point is cloned for the new start, and the old start object is
                    // reused as the new end, so the two endpoints never share one instance.
                    line.StartPoint = line.EndPoint.Clone();
                    line.EndPoint = position;
                    canvas.B(selectedShape);
                    canvas.ClearSelection();
                    canvas.eme(line);
                }
            }
            catch (Exception ex)
            {
                QJ.B(ex, this, line, position);
                throw;
            }
        }

        private void SetStartPoint(Polyline polyline)
        {
            int startIndex = 0;
            int index = 0;
            List<Point3D> list = null;
            IEnumerator<Point3D> enumerator = null;
            Point3D position = null;
            int num3 = 0;
            int num4 = 0;
            try
            {
                enumerator = polyline.Points.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        position = enumerator.Current;
                        // Scans the vertices in order and keeps the index of the first one within
                        // tolerance. If none is near, startIndex stays 0 and the list is rebuilt
                        // in the same order.
                        if (IsNear(touchPoint.X, touchPoint.Y, position.X, position.Y))
                        {
                            startIndex = index;
                            break;
                        }
                        index++;
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                // Rotates the vertex order so the chosen vertex comes first. For [A,B,C,D] with a
                // press at C, startIndex is 2 and the result is [C,D,A,B].
                list = new List<Point3D>();
                num3 = startIndex;
                while (num3 < polyline.Points.Count)
                {
                    list.Add(polyline.Points[num3]);
                    num3++;
                }
                num4 = 0;
                while (num4 < startIndex)
                {
                    list.Add(polyline.Points[num4]);
                    num4++;
                }
                // The new list is complete before the old one is cleared, so the clear does not
                // empty it. Both lists hold the same vertex objects.
                polyline.Points.Clear();
                polyline.Points = list;
                canvas.B(selectedShape);
                canvas.ClearSelection();
                canvas.eme(polyline);
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, polyline, startIndex, index, list, enumerator, position, num3, num4);
                throw;
            }
        }

        private void SetStartPoint(Arc arc)
        {
            double startAngle = 0;
            try
            {
                // The point C.A gives for touchPoint is cloned and offset so that the arc's center
                // becomes the origin. C.A applied to that offset point supplies the new
                // StartAngle, and SweepAngle is left as it is.
                Point3D position = global::A.C.A(arc, touchPoint);
                Point3D offsetPosition = position.Clone();
                offsetPosition.Offset(0f - arc.CenterPoint.X, 0f - arc.CenterPoint.Y, 0f);
                startAngle = global::A.C.A(offsetPosition);
                arc.StartAngle = (float)startAngle;
                canvas.B(selectedShape);
                canvas.ClearSelection();
                canvas.eme(arc);
            }
            catch (Exception ex)
            {
                QJ.B(ex, this, arc, startAngle);
                throw;
            }
        }

        private void Reverse(Line line)
        {
            Point3D position = null;
            try
            {
                // Makes the same swap as SetStartPoint(Line), but with no condition on the press.
                position = line.StartPoint;
                line.StartPoint = line.EndPoint.Clone();
                line.EndPoint = position;
                canvas.B(selectedShape);
                canvas.ClearSelection();
                canvas.eme(line);
            }
            catch (Exception ex)
            {
                QJ.B(ex, this, line, position);
                throw;
            }
        }

        private void Reverse(Polyline polyline)
        {
            List<Point3D> list = null;
            int num = 0;
            Point3D position = null;
            try
            {
                // Copies the vertices into a new list and reverses it there, so [A,B,C,D] becomes
                // [D,C,B,A].
                list = new List<Point3D>();
                num = 0;
                while (num < polyline.Points.Count)
                {
                    list.Add(polyline.Points[num]);
                    num++;
                }
                list.Reverse();
                polyline.Points = list;
                // For a closed polyline, the last vertex moves to the front so the original start
                // stays first. [D,C,B,A] becomes [A,D,C,B], the same loop run the other way. A
                // polyline with one point is left as copied.
                if (polyline.IsClosed)
                {
                    if (polyline.Points.Count > 1)
                    {
                        position = polyline.Points[polyline.Points.Count - 1];
                        polyline.Points.RemoveAt(polyline.Points.Count - 1);
                        polyline.Points.Insert(0, position);
                    }
                }
                canvas.B(selectedShape);
                canvas.ClearSelection();
                canvas.eme(polyline);
            }
            catch (Exception ex)
            {
                QJ.C(ex, this, polyline, list, num, position);
                throw;
            }
        }

        private void Reverse(Arc arc)
        {
            try
            {
                // Keeps the same span but runs it the other way. A start of 30 with a sweep of 90
                // becomes a start of 120 with a sweep of -90, which still covers 30 to 120.
                arc.StartAngle = arc.StartAngle + arc.SweepAngle;
                arc.SweepAngle = 0f - arc.SweepAngle;
                canvas.B(selectedShape);
                canvas.ClearSelection();
                canvas.eme(arc);
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, arc);
                throw;
            }
        }

        private void DrawLine(ICanvasDraw drawer, Line line, bool showStartMarker)
        {
            Color color = default(Color);
            float pointSize = 0f;
            Point3D startPoint = null;
            Point3D endPoint = null;
            Point3D middlePoint = null;
            float angle = 0f;
            Circle startMarker = null;
            try
            {
                // Vertex dots are drawn in half-transparent red, with alpha 128.
                color = Color.FromArgb(128, 255, 0, 0);
                pointSize = drawer.PointSize;
                startPoint = line.StartPoint.Clone();
                endPoint = line.EndPoint.Clone();
                // Each coordinate is halved before the two are added. For (2,4) and (6,8) this
                // gives (4,6), where the arrow is placed pointing from start to end.
                middlePoint = new Point3D(startPoint.X / 2f + endPoint.X / 2f, startPoint.Y / 2f + endPoint.Y / 2f, 0f);
                angle = PointHelper.GetAngle(startPoint.X, startPoint.Y, endPoint);
                drawer.DrawPoint(startPoint, pointSize, color);
                drawer.DrawPoint(endPoint, pointSize, color);
                if (showStartMarker)
                {
                    drawer.Color = Color.Red;
                    startMarker = new Circle();
                    startMarker.CenterPoint.X = startPoint.X;
                    startMarker.CenterPoint.Y = startPoint.Y;
                    // The start marker is a circle twice the vertex dot size around the start
                    // point.
                    startMarker.Radius = pointSize * 2f;
                    drawer.DrawCircle(startMarker);
                }
                DrawArrow(drawer, middlePoint, angle);
                // Clones are stored, so the handles keep their draw-time positions until the next
                // Draw rebuilds them.
                handlePoints.Add(startPoint);
                handlePoints.Add(endPoint);
            }
            catch (Exception ex)
            {
                QJ.A(ex, this, drawer, line, showStartMarker, color, pointSize, startPoint, endPoint, middlePoint, angle, startMarker);
                throw;
            }
        }

        private void DrawPolyline(ICanvasDraw drawer, Polyline polyline, bool showStartMarker)
        {
            Color color = default(Color);
            float pointSize = 0f;
            Point3D endPoint = null;
            int index = 0;
            Point3D startPoint = null;
            Point3D middlePoint = null;
            float angle = 0f;
            Circle startMarker = null;
            int lastIndex = 0;
            Point3D closingStart = null;
            Point3D closingEnd = null;
            Point3D closingMiddle = null;
            float closingAngle = 0f;
            try
            {
                color = Color.FromArgb(128, 255, 0, 0);
                pointSize = drawer.PointSize;
                if (!polyline.IsClosed)
                {
                    endPoint = null;
                    // For each segment, its start vertex gets a dot and a handle, and its midpoint
                    // gets an arrow. The first vertex is added twice, once in the index 0 branch
                    // and once after it. The last vertex is added after the loop, so n vertices
                    // give n+1 handle entries.
                    for (index = 0; index < polyline.Points.Count - 1; index++)
                    {
                        startPoint = polyline.Points[index].Clone();
                        endPoint = polyline.Points[index + 1].Clone();
                        middlePoint = new Point3D(startPoint.X / 2f + endPoint.X / 2f, startPoint.Y / 2f + endPoint.Y / 2f, 0f);
                        angle = PointHelper.GetAngle(startPoint.X, startPoint.Y, endPoint);
                        if (index == 0)
                        {
                            if (showStartMarker)
                            {
                                drawer.Color = Color.Red;
                                startMarker = new Circle();
                                startMarker.CenterPoint.X = startPoint.X;
                                startMarker.CenterPoint.Y = startPoint.Y;
                                startMarker.Radius = pointSize * 2f;
                                drawer.DrawCircle(startMarker);
                            }
                            drawer.DrawPoint(startPoint, pointSize, color);
                            handlePoints.Add(startPoint);
                        }
                        drawer.DrawPoint(startPoint, pointSize, color);
                        handlePoints.Add(startPoint);
                        DrawArrow(drawer, middlePoint, angle);
                    }
                    drawer.DrawPoint(endPoint, pointSize, color);
                    handlePoints.Add(endPoint);
                    return;
                }
                if (polyline.IsClosed)
                {
                    // Walks the same segments as the open case. The closing segment from the last
                    // vertex back to the first is drawn after the loop.
                    for (index = 0; index < polyline.Points.Count - 1; index++)
                    {
                        startPoint = polyline.Points[index].Clone();
                        endPoint = polyline.Points[index + 1].Clone();
                        middlePoint = new Point3D(startPoint.X / 2f + endPoint.X / 2f, startPoint.Y / 2f + endPoint.Y / 2f, 0f);
                        angle = PointHelper.GetAngle(startPoint.X, startPoint.Y, endPoint);
                        if (index == 0)
                        {
                            if (showStartMarker)
                            {
                                drawer.Color = Color.Red;
                                startMarker = new Circle();
                                startMarker.CenterPoint.X = startPoint.X;
                                startMarker.CenterPoint.Y = startPoint.Y;
                                startMarker.Radius = pointSize * 2f;
                                drawer.DrawCircle(startMarker);
                            }
                            drawer.DrawPoint(startPoint, pointSize, color);
                            handlePoints.Add(startPoint);
                        }
                        // In a closed polyline, vertices other than the first become handles only
                        // when showStartMarker is true. Draw passes false, so after a normal draw
                        // only the first vertex can be hit.
                        if (showStartMarker)
                        {
                            drawer.DrawPoint(startPoint, pointSize, color);
                            handlePoints.Add(startPoint);
                        }
                        DrawArrow(drawer, middlePoint, angle);
                    }
                    lastIndex = polyline.Points.Count - 1;
                    closingStart = polyline.Points[lastIndex].Clone();
                    closingEnd = polyline.Points[0].Clone();
                    // The closing midpoint uses (a+b)/2. For a last vertex (4,0) and a first
                    // vertex (0,0) it is (2,0), with the arrow pointing from last to first.
                    closingMiddle = new Point3D((closingStart.X + closingEnd.X) / 2f, (closingStart.Y + closingEnd.Y) / 2f, 0f);
                    closingAngle = PointHelper.GetAngle(closingStart.X, closingStart.Y, closingEnd);
                    // The last vertex gets a dot and a handle only when showStartMarker is true,
                    // so after a normal Draw it cannot be hit.
                    if (showStartMarker)
                    {
                        drawer.DrawPoint(closingStart, pointSize, color);
                        handlePoints.Add(closingStart);
                    }
                    DrawArrow(drawer, closingMiddle, closingAngle);
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, this, drawer, polyline, showStartMarker, color, pointSize, endPoint, index, startPoint, middlePoint, angle, startMarker, lastIndex, closingStart, closingEnd, closingMiddle, closingAngle);
                throw;
            }
        }

        private void DrawArcPath(ICanvasDraw drawer, Point3D centerPoint, float radius, float startAngle, float sweepAngle, bool showStartMarker)
        {
            Color color = default(Color);
            float pointSize = 0f;
            Point3D startPoint = null;
            Point3D endPoint = null;
            Point3D middlePoint = null;
            int lineFragmentMaxCount = 0;
            int i = 0;
            float fragmentStartAngle = 0f;
            float fragmentEndAngle = 0f;
            Point3D fragmentStart = null;
            Point3D fragmentEnd = null;
            Point3D fragmentMiddle = null;
            float fragmentAngle = 0f;
            Circle startMarker = null;
            float angle = 0f;
            try
            {
                color = Color.FromArgb(128, 255, 0, 0);
                pointSize = drawer.PointSize;
                // C.B is called with startAngle, with startAngle plus sweep, and with the half-way
                // angle. These give the start, end and middle points used below.
                startPoint = global::A.C.B(startAngle, radius, centerPoint);
                endPoint = global::A.C.B(startAngle + sweepAngle, radius, centerPoint);
                middlePoint = global::A.C.B(startAngle + sweepAngle / 2f, radius, centerPoint);
                // Gives about 32 fragments per full turn, truncated toward zero. A sweep of 90
                // gives 8 fragments of 11.25 each, a sweep of -90 gives -8, and a sweep of 10
                // gives 0, so no fragment arrows are drawn.
                lineFragmentMaxCount = (int)(sweepAngle / 360f * 32f);
                for (i = 0; i < Math.Abs(lineFragmentMaxCount); i++)
                {
                    // With a negative count the step is positive: for -90 and -8 it is 11.25.
                    // Multiplying by -i makes the angles decrease, starting at startAngle and
                    // going down by 11.25 each step, which follows the sweep's direction. The
                    // other branch would move them the wrong way.
                    if (lineFragmentMaxCount < 0)
                    {
                        fragmentStartAngle = startAngle + sweepAngle / (float)lineFragmentMaxCount * (float)(-i);
                        fragmentEndAngle = startAngle + sweepAngle / (float)lineFragmentMaxCount * -1f * (float)(i + 1);
                    }
                    else
                    {
                        fragmentStartAngle = startAngle + sweepAngle / (float)lineFragmentMaxCount * (float)i;
                        fragmentEndAngle = startAngle + sweepAngle / (float)lineFragmentMaxCount * (float)(i + 1);
                    }
                    fragmentStart = global::A.C.B(fragmentStartAngle, radius, centerPoint);
                    fragmentEnd = global::A.C.B(fragmentEndAngle, radius, centerPoint);
                    // Each fragment's arrow sits at the average of its two angles and points from
                    // the fragment's start to its end.
                    fragmentMiddle = global::A.C.B((fragmentStartAngle + fragmentEndAngle) / 2f, radius, centerPoint);
                    fragmentAngle = PointHelper.GetAngle(fragmentStart.X, fragmentStart.Y, fragmentEnd);
                    DrawArrow(drawer, fragmentMiddle, fragmentAngle);
                }
                // Only the arc's overall start and end become handles, not the fragment points.
                drawer.DrawPoint(startPoint, pointSize, color);
                handlePoints.Add(startPoint);
                if (showStartMarker)
                {
                    drawer.Color = Color.Red;
                    startMarker = new Circle();
                    startMarker.CenterPoint.X = startPoint.X;
                    startMarker.CenterPoint.Y = startPoint.Y;
                    startMarker.Radius = pointSize * 2f;
                    drawer.DrawCircle(startMarker);
                }
                drawer.DrawPoint(endPoint, pointSize, color);
                handlePoints.Add(endPoint);
                // When the sweep yields at most one fragment, an arrow is also drawn at the arc's
                // middle, pointing from start to end. With zero fragments, this is the only arrow.
                if (Math.Abs(lineFragmentMaxCount) <= 1)
                {
                    angle = PointHelper.GetAngle(startPoint.X, startPoint.Y, endPoint);
                    DrawArrow(drawer, middlePoint, angle);
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, this, drawer, centerPoint, radius, startAngle, sweepAngle, showStartMarker, color, pointSize, startPoint, endPoint, middlePoint, lineFragmentMaxCount, i, fragmentStartAngle, fragmentEndAngle, fragmentStart, fragmentEnd, fragmentMiddle, fragmentAngle, startMarker, angle);
                throw;
            }
        }

        private static void DrawArrow(ICanvasDraw drawer, Point3D position, float angle)
        {
            float size = 0f;
            Point3D upperPoint = null;
            Point3D lowerPoint = null;
            try
            {
                size = drawer.PointSize;
                // Builds the arrowhead pointing along +X before rotation. With size 4 at (10,10),
                // the arms start at (6,12) and (6,8), and both are rotated by angle about the tip.
                upperPoint = new Point3D(position.X - size, position.Y + size / 2f, 0f);
                upperPoint.Rotate(angle, position.X, position.Y);
                lowerPoint = new Point3D(position.X - size, position.Y - size / 2f, 0f);
                lowerPoint.Rotate(angle, position.X, position.Y);
                // This leaves drawer.Color set to red for anything drawn after it in the same
                // pass.
                drawer.Color = Color.Red;
                drawer.DrawLine(upperPoint, position);
                drawer.DrawLine(lowerPoint, position);
            }
            catch (Exception ex)
            {
                QJ.F(ex, drawer, position, angle, size, upperPoint, lowerPoint);
                throw;
            }
        }

        private void DrawArc(ICanvasDraw drawer, Arc arc, bool showStartMarker)
        {
            try
            {
                DrawArcPath(drawer, arc.CenterPoint, arc.Radius, arc.StartAngle, arc.SweepAngle, showStartMarker);
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, drawer, arc, showStartMarker);
                throw;
            }
        }

        private void DrawCircle(ICanvasDraw drawer, Circle circle, bool showStartMarker)
        {
            try
            {
                // A fixed start of 360 and a sweep of 360 give 32 fragments of 11.25. The start
                // and end points come from C.B at 360 and at 720.
                DrawArcPath(drawer, circle.CenterPoint, circle.Radius, 360f, 360f, showStartMarker);
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, drawer, circle, showStartMarker);
                throw;
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        public void Draw(ICanvasDraw drawer)
        {
            Line line = null;
            Polyline polyline = null;
            Arc arc = null;
            Circle circle = null;
            try
            {
                if (selectedShape != null)
                {
                    // The whole shape is first drawn in translucent green, with alpha 191, beneath
                    // the direction markers.
                    drawer.Color = Color.FromArgb(191, 128, 255, 128);
                    drawer.DrawShape(selectedShape);
                    // handlePoints is replaced only when a shape is selected. With none, the list
                    // from the previous draw, or null, remains.
                    handlePoints = new List<Point3D>();
                    // Shape types other than these four get the green overlay but no handles or
                    // arrows.
                    if (selectedShape.ShapeType == ShapeType.Line)
                    {
                        line = selectedShape as Line;
                        // Every type is drawn with showStartMarker false, so this pass never draws
                        // the red start circle.
                        DrawLine(drawer, line, false);
                    }
                    else if (selectedShape.ShapeType == ShapeType.Polyline)
                    {
                        polyline = selectedShape as Polyline;
                        DrawPolyline(drawer, polyline, false);
                    }
                    else if (selectedShape.ShapeType == ShapeType.Arc)
                    {
                        arc = selectedShape as Arc;
                        DrawArc(drawer, arc, false);
                    }
                    else if (selectedShape.ShapeType == ShapeType.Circle)
                    {
                        circle = selectedShape as Circle;
                        DrawCircle(drawer, circle, false);
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.F(ex, this, drawer, line, polyline, arc, circle);
                throw;
            }
        }

        public void Attach(CanvasControl canvasControl)
        {
            try
            {
                // The canvas is stored before anything else because later calls such as Cancel use
                // the field even on the no-selection path.
                canvas = canvasControl;
                ReadOnlyCollection<ShapeBase> readOnlyCollection = canvasControl.SelectedShapes;
                if (readOnlyCollection.Count > 0)
                {
                    // Only the first selected shape becomes the target.
                    selectedShape = canvasControl.SelectedShapes[0];
                    selector = new IC();
                    selector.A += OnSelectorSelectionChanged;
                    selector.C(canvasControl);
                    // The same call OnReverseDirectionClick makes after a reversal.
                    canvasControl.A(RB.D, false);
                    return;
                }
                // With nothing selected, the tool ends at once: it raises Completed and hands the canvas
                // back with B, just as cancelling does.
                EventHandler<EventArgs> handler = Completed;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                canvasControl.B(RB.O);
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, canvasControl);
                throw;
            }
        }

        public void MouseDown(OB args)
        {
            try
            {
                // touchPoint is updated on every press, even with no shape selected, so menu
                // checks and SetStartPoint always use the latest press.
                touchPoint.X = args.A;
                touchPoint.Y = args.B;
                if (selectedShape != null)
                {
                    // A tap goes to the selector and a double tap opens the menu. Any other event
                    // type only updates touchPoint. After either action, args.A is set to true.
                    if (args.A == TouchEventType.Tap)
                    {
                        selector.D(args);
                        args.A = true;
                    }
                    else if (args.A == TouchEventType.DoubleTap)
                    {
                        ShowContextMenu();
                        args.A = true;
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, args);
                throw;
            }
        }

        /// <summary>
        /// The tool reacts to presses only; moves and releases do nothing.
        /// </summary>
        public void MouseMove(OB args)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, args);
                throw;
            }
        }

        public void MouseUp(OB args)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, args);
                throw;
            }
        }

        /// <summary>
        /// 键盘按下
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            try
            {
                // A null argument throws ArgumentNullException, which the catch below passes to
                // QJ.D and rethrows.
                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }
                // Only Escape is handled, and e.Handled is set only in that case.
                if (e.KeyCode == Keys.Escape)
                {
                    Cancel();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, e);
                throw;
            }
        }

        /// <summary>
        /// 手动取消选择
        /// </summary>
        public void Cancel()
        {
            try
            {
                // The selector is null when Attach found no selection, so it is checked before use. Completed
                // is still raised, and the canvas still gets B.
                if (selector != null)
                {
                    selector.H();
                }
                EventHandler<EventArgs> handler = Completed;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                // Uses the stored canvas field, so Attach must have run before Cancel.
                canvas.B(RB.O);
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
    }
}
