/*
 * Picks shapes on the canvas with the left button, either by clicking a point or by dragging a
 * box. Down first tries a point hit on the visible layers and fires Completed if it finds
 * something. On a miss it starts a box drag, whose corner Move updates and Draw paints. Up turns
 * the box into bounds and collects shapes that either cross it or lie inside it, replacing the
 * point result, then fires Completed. The selection lives in one list, exposed through
 * SelectedShapes and emptied by Reset.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelveVex.Extension.SMAPI
{
    class SelectShapeTool : Tool
    {
        /// <summary>
        /// None means no box is being dragged; Dragging is set only by Down after a miss, and is
        /// cleared by Up or Reset.
        /// </summary>
        private enum State
        {
            None,
            Dragging
        }

        private CanvasControl _control;
        private List<ScanShape> _shapes;
        private State _state;
        /// <summary>
        /// Set when a box drag starts and stays true until Reset; read through IsBoxSelecting.
        /// </summary>
        private bool _box;
        /// <summary>
        /// Replaced on every Down, whatever the button.
        /// </summary>
        private Point3D _downPoint;
        private Point3D _startPoint;
        private Point3D _endPoint;
        /// <summary>
        /// Decided by Move from the box size: true means crossing selection (Intersects) and a
        /// dashed green box, false means containment (IsContained) and a blue box.
        /// </summary>
        private bool _rectangleSelect;
        private bool _multipleSelect;
        private bool _allowBoxSelect;

        public event EventHandler<EventArgs> Completed;

        public SelectShapeTool()
        {
            _shapes = new List<ScanShape>();
            _startPoint = new Point3D();
            _endPoint = new Point3D();
            _multipleSelect = true;
            _allowBoxSelect = true;
        }

        public IList<ScanShape> SelectedShapes
        {
            get { return _shapes; }
        }

        public bool IsBoxSelecting
        {
            get { return _box; }
        }

        public Point3D DownPoint
        {
            get { return _downPoint; }
        }

        /// <summary>
        /// Point pick: adds shapes under point to newShapes, skipping shapes already in the current
        /// selection. A vector shape is hit when its distance z satisfies -0.1 &lt;= z &lt; limit:
        /// with limit 5, a shape at -0.05 is taken, and one at -0.2 or at 5 is not. In ON RELIEF
        /// mode only the closest vector hit is added, after the loops; otherwise every hit is
        /// added.
        /// </summary>
        private void SelectShapes(Point3D point, IList<ScanShape> newShapes)
        {
            var document = _control.Document;
            float limit = _control.GetPickDistance(_control.PickRadius);
            bool onLimit = AnalysisTemplateManager.AppearancesSelectionMode == AppearancesSelectionMode.OnRelief;
            bool found = false;
            ScanShape frontShape = null;
            float frontZ = limit;

            // For correct "Z looking' (if "ON RELIEF" mode) it is neccessary to calculate total 
            // count of shapes.
            int visibleShapeCount = 0;
            // Counts every shape of the visible layers, hidden shapes included; a count of one or
            // less lets the ON RELIEF search stop at the first hit.
            for (int i = 0; i < document.Layers.Count; i += 1)
            {
                if (document.Layers[i].IsVisible)
                {
                    visibleShapeCount += document.Layers[i].Shapes.Count;
                }
            }

            for (int i = 0; i < document.Layers.Count; i += 1)
            {
                var layer = document.Layers[i];

                if (layer.IsVisible)
                {
                    var shapes = layer.Shapes;

                    for (int j = 0; j < shapes.Count; j += 1)
                    {
                        var shape = shapes[j];

                        if (shape.IsVisible)
                        {
                            if (shape.IsRaster())
                            {
                                RasterImageShape raster = (RasterImageShape)shape;

                                // Raster images are tested with their own HitTest instead of a
                                // distance, and they are added directly, even in ON RELIEF mode.
                                if (!raster.HitTest(point.X, point.Y))
                                { continue; }

                                found = true;

                                if (!Contains(shape))
                                { newShapes.Add(shape); }

                                // Outside ON RELIEF, or with at most one shape, the scan goes on;
                                // otherwise the break ends the scan of this layer's shapes, and
                                // later layers are still visited.
                                if (!onLimit || visibleShapeCount <= 1)
                                { continue; }

                                break;
                            }

                            float z = shape.GetDistance(point);

                            if (z >= -0.1 && z < limit)
                            {
                                found = true;

                                if (onLimit)
                                {
                                    // With a single visible shape its hit is taken at once.
                                    if (visibleShapeCount <= 1)
                                    {
                                        frontShape = shape;
                                        break;
                                    }// if...

                                    // Search for the shape closest to the display
                                    // ("Z looking") (if "ON RELIEF").
                                    if (z < frontZ)
                                    {
                                        frontZ = z;
                                        frontShape = shape;
                                    }// if...
                                }
                                else if (!Contains(shape))
                                {
                                    newShapes.Add(shape);
                                }
                            }// if...
                        } //if...
                    } //for (int j...
                } //  if (layer.IsVisible)
            }  // for (int i...

            // The front shape is added only after the loops, so it is the closest vector hit found
            // across the visited layers.
            if (onLimit)
            {
                if (found && frontShape != null)
                {
                    if (!Contains(frontShape))
                    {
                        newShapes.Add(frontShape);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of the current selection using Equals; it checks _shapes, not the list
        /// being filled.
        /// </summary>
        private bool Contains(ScanShape shape)
        {
            bool contains = false;

            for (int i = 0; i < _shapes.Count; i += 1)
            {
                if (shape.Equals(_shapes[i]))
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }

        /// <summary>
        /// True when the start and end points are more than 4 and less than 1e6 apart: (0,0) to
        /// (3,4) gives 5, so true; (0,0) to (2,2) gives about 2.83, so false.
        /// </summary>
        private bool CheckRectangleSelect()
        {
            bool rectangleSelect = false;
            float distance = Math.Abs(VectorFunctions.Length(_startPoint.X, _startPoint.Y, _endPoint.X, _endPoint.Y));

            if (distance > 4 && distance < 1e6)
            {
                rectangleSelect = true;
            }

            return rectangleSelect;
        }

        /// <summary>
        /// Box pick: clears the list so the box result replaces the point result, builds bounds
        /// from the two corners, and picks by crossing or by containment as Move last decided.
        /// </summary>
        private void SelectShapes(IList<ScanShape> newShapes)
        {
            newShapes.Clear();
            BoundingBox bounds = VectorFunctions.GetBoundingBox(_startPoint.X, _endPoint.X, _startPoint.Y, _endPoint.Y);
            RectangleSelectShapes(bounds, newShapes, _rectangleSelect);
            _state = State.None;
        }

        /// <summary>
        /// Returns true if at least one shape was added.
        /// </summary>
        private bool RectangleSelectShapes(BoundingBox bounds, IList<ScanShape> shapes, bool crossing)
        {
            bool selected = false;

            if (crossing)
            {
                selected = SelectIntersectingShapes(bounds, shapes);
            }
            else
            {
                selected = SelectContainedShapes(bounds, shapes);
            }

            return selected;
        }

        /// <summary>
        /// Adds visible shapes on visible layers whose IsContained(bounds) is true, with no
        /// duplicate check; the caller clears the list first.
        /// </summary>
        private bool SelectContainedShapes(BoundingBox bounds, IList<ScanShape> shapes)
        {
            ShapeDocument document = _control.Document;
            bool selected = false;

            for (int i = 0; i < document.Layers.Count; i += 1)
            {
                var layer = document.Layers[i];

                if (layer.IsVisible)
                {
                    var items = layer.Shapes;

                    for (int j = 0; j < items.Count; j += 1)
                    {
                        var item = items[j];

                        if (item.IsVisible)
                        {
                            if (item.IsContained(bounds))
                            {
                                // Add a shape to the selected.
                                shapes.Add(item);
                                selected = true;

                                // If Multi-Select is disabled, then there can be only one selected shape.
                                if (!_multipleSelect)
                                { break; }
                            }// if (item.IsContained(bounds))...
                        }// if...
                    }// for (int j...
                } // if (layer.IsVisible)
            }// for (int i...

            return selected;
        }

        /// <summary>
        /// Same walk as SelectContainedShapes, but takes shapes for which Intersects(bounds) is
        /// true.
        /// </summary>
        private bool SelectIntersectingShapes(BoundingBox bounds, IList<ScanShape> shapes)
        {
            ShapeDocument document = _control.Document;
            bool selected = false;

            for (int i = 0; i < document.Layers.Count; i += 1)
            {
                var layer = document.Layers[i];

                if (layer.IsVisible)
                {
                    var items = layer.Shapes;

                    for (int j = 0; j < items.Count; j += 1)
                    {
                        var item = items[j];

                        if (item.IsVisible)
                        {
                            if (item.Intersects(bounds))
                            {
                                // Add a shape to the selected.
                                shapes.Add(item);
                                selected = true;

                                // If Multi-Select is disabled, then there can be only one selected shape.
                                if (!_multipleSelect)
                                { break; }
                            }
                        }// if...
                    }// for (int j...
                } // if (layer.IsVisible)
            }// for (int i...

            return selected;
        }

        /// <summary>
        /// SelectedShapes returns this same list, so callers that hold it see it emptied.
        /// </summary>
        public void Reset()
        {
            _shapes.Clear();
            _box = false;
            _state = State.None;
        }

        public void Draw(IDraw draw)
        {
            // Only a box in progress is painted. The corners are sorted first, so a drag toward
            // the upper left still gives left <= right and top <= bottom.
            if (_state == State.Dragging)
            {
                float left;
                float top;
                float right;
                float bottom;

                if (_startPoint.X < _endPoint.X)
                {
                    left = _startPoint.X;
                    right = _endPoint.X;
                }
                else
                {
                    left = _endPoint.X;
                    right = _startPoint.X;
                }

                if (_startPoint.Y < _endPoint.Y)
                {
                    top = _startPoint.Y;
                    bottom = _endPoint.Y;
                }
                else
                {
                    top = _endPoint.Y;
                    bottom = _startPoint.Y;
                }

                // Alpha 40 makes the fill translucent: dashed green for crossing selection, blue
                // through FillRectangle otherwise.
                if (_rectangleSelect)
                {
                    var crossingBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(40, 0, 160, 0));
                    draw.FillDashedRectangle(left, top, right, bottom, crossingBrush, System.Drawing.Pens.Black);
                    return;
                }

                var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(40, 0, 0, 160));
                draw.FillRectangle(left, top, right, bottom, brush, System.Drawing.Pens.Black);
            }
        }

        public void Enter(CanvasControl control)
        {
            _control = control;
        }

        public void Down(MouseEventArgs args)
        {
            // Stored before the button check, so a right or middle press updates it too.
            _downPoint = new Point3D(args.X, args.Y, 0);

            if (args.Buttons == MouseButtons.Left)
            {
                Point3D point = new Point3D(args.X, args.Y, 0);
                // The selection is cleared before each left-button pick, so a click replaces it
                // rather than adding to it.
                _shapes.Clear();
                SelectShapes(point, _shapes);

                // A hit ends the action at once. A miss starts a box at this point if box select
                // is allowed; otherwise Completed fires with an empty selection.
                if (_shapes.Count > 0)
                {
                    if (Completed != null)
                    {
                        Completed(this, new EventArgs());
                    }
                }
                else if (_allowBoxSelect)
                {
                    _box = true;
                    NativeMethodHelper.CopyPoint3D(_startPoint, point.X, point.Y, point.Z);
                    NativeMethodHelper.CopyPoint3D(_endPoint, point.X, point.Y, point.Z);
                    _state = State.Dragging;
                }
                else
                {
                    if (Completed != null)
                    {
                        Completed(this, new EventArgs());
                    }
                }
            }
        }

        public void Move(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (args.Buttons == MouseButtons.Left)
            {
                // Runs before _endPoint is updated, so the size test uses the corner from the
                // previous event. This block runs whenever the left button is down, whatever the
                // state, but Draw shows the box only while Dragging.
                _rectangleSelect = CheckRectangleSelect();
                NativeMethodHelper.CopyPoint3D(_endPoint, args.X, args.Y, 0);
                _control.Invalidate();
            }

            args.Captured = false;
        }

        public void Up(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Only a box drag ends here; a point pick was already reported by Down.
            if (args.Buttons == MouseButtons.Left && _state == State.Dragging)
            {
                _state = State.None;
                NativeMethodHelper.CopyPoint3D(_endPoint, args.X, args.Y, 0);
                SelectShapes(_shapes);

                if (Completed != null)
                {
                    Completed(this, new EventArgs());
                }

                _control.Invalidate();
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Escape fires Completed and marks the key handled, but leaves any box drag and the
            // selection as they are.
            if (args.KeyCode == Keys.Escape)
            {
                if (Completed != null)
                {
                    Completed(this, new EventArgs());
                }

                args.Handled = true;
            }
        }

        /// <summary>
        /// Fires Completed without changing the state or the selection.
        /// </summary>
        public void Exit()
        {
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }
    }
}
