/*
 * Turns left-button mouse input on a canvas into a list of selected shapes. A click picks shapes
 * lying within the canvas pick tolerance of the point. A click that hits nothing can start a
 * rubber-band drag, drawn as an overlay rectangle. When the button is released, the rectangle
 * selects either the shapes it encloses or the shapes it touches, depending on the drag direction.
 * SetCanvas has to run before any mouse event or Draw that reaches the canvas, because picking,
 * document access and redraws all go through it. SelectedShapes exposes the live list, and
 * SelectionChanged reports the results.
 */
using WelveVex.Extension.Controls;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WelveVex.Extension.Controls.Canvas
{
    internal class SelectionController : ICanvasController
    {
        private WelveVex.Extension.Controls.CanvasControl canvas;
        private List<ShapeBase> selectedShapes;
        /// <summary>
        /// Dragging holds from a mouse down that hit nothing until the next left mouse up. Draw and
        /// OnMouseUp act only in that state.
        /// </summary>
        private SelectionState state;
        private bool hasSelection;
        private Point3D mouseLocation;
        private Point3D startPoint;
        private Point3D endPoint;
        /// <summary>
        /// Chosen during mouse moves from the drag direction. True selects enclosed shapes with a
        /// blue fill, and false selects touching shapes with a green dashed fill.
        /// </summary>
        private bool windowSelection;
        /// <summary>
        /// When false, the rectangle searches break out of only the current layer's loop, so each
        /// visible layer can still add one shape.
        /// </summary>
        private bool selectMultiple;
        private bool rubberBandEnabled;

        public SelectionController()
        {
            this.selectedShapes = new List<ShapeBase>();
            this.startPoint = new Point3D();
            this.endPoint = new Point3D();
            this.selectMultiple = true;
            this.rubberBandEnabled = true;
        }

        public event EventHandler<EventArgs> SelectionChanged;

        public IList<ShapeBase> SelectedShapes => this.selectedShapes;

        public bool HasSelection => this.hasSelection;

        public Point3D MouseLocation => this.mouseLocation;

        /// <summary>
        /// In single-select mode the nearest shape within tolerance wins. With Ctrl held alone,
        /// every shape within tolerance that is not already in the selected list is added.
        /// </summary>
        private void PickShapes(Point3D point, IList<ShapeBase> result)
        {
            ShapeDocument shapeDocument = this.canvas.Document;
            float tolerance = this.canvas.ToWorldLength(this.canvas.PickTolerance);
            // Only Ctrl on its own switches to multi-pick. Ctrl+Shift, or no modifier at all,
            // still picks a single shape.
            bool singleSelect = Control.ModifierKeys != Keys.Control;
            bool found = false;
            ShapeBase nearestShape = null;
            float nearestDistance = tolerance;
            // This count includes hidden shapes on visible layers. It only decides whether the
            // nearest-shape search is skipped for large documents.
            int visibleShapeCount = 0;
            for (int index = 0; index < shapeDocument.Layers.Count; ++index)
            {
                if (shapeDocument.Layers[index].Visible)
                    visibleShapeCount += shapeDocument.Layers[index].Shapes.Count;
            }

            for (int index = 0; index < shapeDocument.Layers.Count; ++index)
            {
                if (shapeDocument.Layers[index].Visible)
                {
                    foreach (ShapeBase shape in shapeDocument.Layers[index].Shapes)
                    {
                        if (shape.Visible)
                        {
                            float distance = shape.GetPolygonDistance(point);
                            // Negative distances never count as hits. The comparison is strict, so
                            // a shape exactly at the tolerance is missed.
                            if (distance >= 0f && distance < tolerance)
                            {
                                found = true;
                                if (singleSelect)
                                {
                                    // Above 10000 shapes the first hit is taken instead of
                                    // searching for the nearest. Because the break leaves only
                                    // this layer's loop, a hit on a later visible layer replaces
                                    // it.
                                    if (visibleShapeCount > 10000)
                                    {
                                        nearestShape = shape;
                                        break;
                                    }

                                    // nearestDistance starts at the tolerance, and ties keep the
                                    // earlier shape. For example, with tolerance 5, hits at 3 and
                                    // then 2 end with the shape at distance 2.
                                    if (distance < nearestDistance)
                                    {
                                        nearestDistance = distance;
                                        nearestShape = shape;
                                    }
                                }
                                else if (!this.IsSelected(shape))
                                    result.Add(shape);
                            }
                        }
                    }
                }
            }
            // Multi-pick has already added its shapes inside the loop. Only single-pick adds its
            // winner here.
            if (!singleSelect || !found || nearestShape == null || this.IsSelected(nearestShape))
                return;
            result.Add(nearestShape);
        }

        /// <summary>
        /// Linear scan using Equals, so each call costs one pass over the current selection.
        /// </summary>
        private bool IsSelected(ShapeBase shape)
        {
            bool flag = false;
            for (int index = 0; index < this.selectedShapes.Count; ++index)
            {
                if (shape.Equals(this.selectedShapes[index]))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns true when the angle GeometryMath gives for the start-to-end vector lies strictly
        /// between -90 and 90. Any other angle means crossing selection.
        /// </summary>
        private bool IsWindowSelection()
        {
            bool flag = false;
            float angle = (float)GeometryMath.Angle(this.startPoint.X, this.startPoint.Y, this.endPoint.X, this.endPoint.Y);
            if (angle > -90f && angle < 90f)
                flag = true;
            return flag;
        }

        private void SelectInRectangle(IList<ShapeBase> shapes)
        {
            shapes.Clear();
            // The raw start and end coordinates are passed without ordering, so sorting the
            // corners is left to BoundingBox.
            BoundingBox box = new BoundingBox(this.startPoint.X, this.endPoint.X, this.startPoint.Y, this.endPoint.Y);
            // This uses the mode chosen on the last mouse move, not the final release point.
            this.SelectShapes(box, shapes, this.windowSelection);
            this.state = SelectionState.None;
        }

        /// <summary>
        /// Returns whether anything was added. The callers shown here ignore this result and read
        /// the list count instead.
        /// </summary>
        private bool SelectShapes(BoundingBox box, IList<ShapeBase> shapes, bool inclusion)
        {
            bool flag;
            if (inclusion)
                flag = this.SelectEnclosed(box, shapes);
            else
                flag = this.SelectIntersecting(box, shapes);
            return flag;
        }

        private bool SelectIntersecting(BoundingBox box, IList<ShapeBase> shapes)
        {
            ShapeDocument shapeDocument = this.canvas.Document;
            bool flag = false;
            for (int index = 0; index < shapeDocument.Layers.Count; ++index)
            {
                Layer layer = shapeDocument.Layers[index];
                if (layer.Visible)
                {
                    // No duplicate check is made here. SelectInRectangle clears the list first, so
                    // each shape appears once per pass.
                    foreach (ShapeBase shapeBase in layer.Shapes)
                    {
                        if (shapeBase.Visible && shapeBase.IntersectBox(box))
                        {
                            shapes.Add(shapeBase);
                            flag = true;
                            if (!this.selectMultiple)
                                break;
                        }
                    }
                }
            }
            return flag;
        }

        private bool SelectEnclosed(BoundingBox box, IList<ShapeBase> shapes)
        {
            ShapeDocument shapeDocument = this.canvas.Document;
            bool flag = false;
            for (int index = 0; index < shapeDocument.Layers.Count; ++index)
            {
                Layer layer = shapeDocument.Layers[index];
                if (layer.Visible)
                {
                    // The list is walked by index, so the layer's list is not modified during the
                    // loop.
                    IList<ShapeBase> shapeList = layer.Shapes;
                    int num = 0;
                    while (num < shapeList.Count)
                    {
                        ShapeBase shapeBase = shapeList[num];
                        if (shapeBase.Visible)
                        {
                            if (shapeBase.IntersectBoxInclusion(box))
                            {
                                shapes.Add(shapeBase);
                                flag = true;
                                if (!this.selectMultiple)
                                    break;
                            }
                        }
                        ++num;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Raises no SelectionChanged event. Callers that need listeners informed can call
        /// RaiseSelectionChanged afterwards.
        /// </summary>
        public void Clear()
        {
            this.selectedShapes.Clear();
            this.hasSelection = false;
            this.state = SelectionState.None;
        }

        public void Draw(ICanvasDraw draw)
        {
            // Orders the corners so left is at most right and top is at most bottom, whichever way
            // the drag went. For example, a drag from (50,10) to (20,40) draws from 20 to 50
            // horizontally and from 10 to 40 vertically.
            if (this.state == SelectionState.Dragging)
            {
                float left;
                float right;
                if (this.startPoint.X < this.endPoint.X)
                {
                    left = this.startPoint.X;
                    right = this.endPoint.X;
                }
                else
                {
                    left = this.endPoint.X;
                    right = this.startPoint.X;
                }
                float top;
                float bottom;
                if (this.startPoint.Y < this.endPoint.Y)
                {
                    top = this.startPoint.Y;
                    bottom = this.endPoint.Y;
                }
                else
                {
                    top = this.endPoint.Y;
                    bottom = this.startPoint.Y;
                }
                if (this.windowSelection)
                {
                    // Alpha 64 keeps the fill translucent, so shapes under the rectangle stay
                    // visible.
                    SolidBrush windowBrush = new SolidBrush(Color.FromArgb(64, 0, 0, 255));
                    draw.FillRectangle(left, top, right, bottom, windowBrush, Pens.Black);
                }
                else
                {
                    SolidBrush crossingBrush = new SolidBrush(Color.FromArgb(64, 0, 255, 0));
                    draw.FillDashedRectangle(left, top, right, bottom, crossingBrush, Pens.Black);
                }
            }
        }

        public void SetCanvas(WelveVex.Extension.Controls.CanvasControl canvas)
        {
            this.canvas = canvas;
        }

        public void OnMouseDown(MyMouseArgs e)
        {
            // Recorded for every button, although only the left button changes the selection.
            this.mouseLocation = new Point3D(e.X, e.Y, 0f);
            if (e.Button == MouseButtons.Left)
            {
                Point3D point3D = new Point3D(e.X, e.Y, 0f);
                // Every left click starts a fresh selection. Shapes picked earlier are dropped,
                // even in Ctrl mode.
                this.selectedShapes.Clear();
                this.PickShapes(point3D, (IList<ShapeBase>) this.selectedShapes);
                this.hasSelection = this.selectedShapes.Count > 0;
                if (this.selectedShapes.Count > 0)
                {
                    EventHandler<EventArgs> eventHandler = this.SelectionChanged;
                    if (eventHandler == null)
                        return;
                    eventHandler(this, EventArgs.Empty);
                }
                else if (this.rubberBandEnabled)
                {
                    this.hasSelection = false;
                    // Both corners start at the click point, so the first overlay rectangle has
                    // zero size.
                    this.startPoint.Set(point3D.X, point3D.Y, point3D.Z);
                    this.endPoint.Set(point3D.X, point3D.Y, point3D.Z);
                    this.state = SelectionState.Dragging;
                }
                else
                {
                    // With the rubber band disabled, a click on empty space still reports the now
                    // empty selection.
                    EventHandler<EventArgs> eventHandler = this.SelectionChanged;
                    if (eventHandler == null)
                        return;
                    eventHandler(this, EventArgs.Empty);
                }
            }
        }

        public void OnMouseMove(MyMouseArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("<МЛЦ");
            // This runs on any left-button move, dragging or not, but Draw shows a rectangle only
            // while dragging. The mode is computed before endPoint moves, so it lags one move
            // behind.
            if (e.Button == MouseButtons.Left)
            {
                this.windowSelection = this.IsWindowSelection();
                this.endPoint.Set(e.X, e.Y, 0f);
                this.canvas.Redraw(RedrawMode.Overlay);
            }
            // Marked handled for every button.
            e.Handled = true;
        }

        public void OnMouseUp(MyMouseArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("<МЛЦ");
            // A release without a drag in progress, such as after a click that hit a shape,
            // changes nothing.
            if (e.Button == MouseButtons.Left && this.state == SelectionState.Dragging)
            {
                this.state = SelectionState.None;
                this.endPoint.Set(e.X, e.Y, 0f);
                // SelectInRectangle clears the list before filling it, so this replaces the click
                // result.
                this.SelectInRectangle((IList<ShapeBase>) this.selectedShapes);
                this.hasSelection = this.selectedShapes.Count > 0;
                EventHandler<EventArgs> eventHandler = this.SelectionChanged;
                if (eventHandler != null)
                    eventHandler(this, EventArgs.Empty);
                // A full redraw removes the overlay rectangle, since the state is no longer
                // Dragging.
                this.canvas.Redraw(RedrawMode.All);
            }
        }

        public void OnKeyDown(KeyEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("<МРЦ");
            // Escape only notifies listeners. The selection list is left unchanged, and Handled is
            // set to false so other handlers can still react to the key.
            if (e.KeyCode == Keys.Escape)
            {
                EventHandler<EventArgs> eventHandler = this.SelectionChanged;
                if (eventHandler != null)
                    eventHandler(this, EventArgs.Empty);
                e.Handled = false;
            }
        }

        /// <summary>
        /// Lets outside code notify listeners after it edits the list returned by SelectedShapes.
        /// </summary>
        public void RaiseSelectionChanged()
        {
            EventHandler<EventArgs> eventHandler = this.SelectionChanged;
            if (eventHandler == null)
                return;
            eventHandler(this, EventArgs.Empty);
        }

        private enum SelectionState
        {
            None = 0,
            Dragging = 1,
        }
    }
}
