/*
 * Drags all of a canvas's shapes together with the mouse. Enter copies the control's shapes into a
 * working list and a cloned preview list. While dragging, Move shifts the preview step by step and
 * invalidates the control so Draw paints it. Up applies the whole offset from the first point to
 * the working list in one call and fires Completed. A canvas with no shapes fires Completed
 * straight from Enter, and Z is never changed.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelveVex.Extension.SMAPI
{
    class CreateShapeTool : Tool
    {
        /// <summary>
        /// Ready waits for the first Down or Move, Dragging follows the pointer, Up sets Completed,
        /// and Empty marks a canvas without shapes; input is handled only in Ready and Dragging.
        /// </summary>
        private enum State
        {
            Ready,
            Dragging,
            Completed,
            Empty
        }

        private CanvasControl _control;
        private List<ScanShape> _shapes;
        private State _state;
        private IList<ScanShape> _previewShapes;
        /// <summary>
        /// _initialPoint is where the drag began and is kept for Up; _startPoint and _endPoint hold
        /// the previous and current pointer positions for the stepwise preview.
        /// </summary>
        private Point3D _initialPoint;
        private Point3D _startPoint;
        private Point3D _endPoint;

        public event EventHandler<EventArgs> Completed;

        public CreateShapeTool()
        {
            _initialPoint = new Point3D();
            _endPoint = new Point3D();
            _startPoint = new Point3D();
        }

        /// <summary>
        /// Passes end minus start in X and Y to every shape: for start (10,10) and end (15,12) each
        /// shape gets Move(5, 2, 0).
        /// </summary>
        private static void MoveShapes(IList<ScanShape> shapes, Point3D start, Point3D end)
        {
            for (int i = 0; i < shapes.Count; i += 1)
            {
                shapes[i].Move(end.X - start.X, end.Y - start.Y, 0);
            }
        }

        public void Draw(IDraw draw)
        {
            draw.BeginDraw(ApiState.GetRevision());
            draw.DrawShapes(_previewShapes);
        }

        public void Enter(CanvasControl control)
        {
            _control = control;
            
            if (_control.Shapes.Count == 0)
            {
                _state = State.Empty;
                Completed?.Invoke(this, new EventArgs());
            }
            else
            {
                _state = State.Ready;

                _shapes = new List<ScanShape>();
                foreach (var shape in control.Shapes)
                {
                    _shapes.Add(shape);
                }
                _previewShapes = _shapes.Clone();
                _control.Cursor = Cursors.SizeAll;
            }
        }

        public void Down(MouseEventArgs args)
        {
            if (_state == State.Ready)
            {
                NativeMethodHelper.CopyPoint3D(_initialPoint, args.X, args.Y, 0);
                NativeMethodHelper.CopyPoint3D(_startPoint, args.X, args.Y, 0);
                NativeMethodHelper.CopyPoint3D(_endPoint, args.X, args.Y, 0);
                _state = State.Dragging;
            }
        }

        public void Move(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // A Move in Ready starts the drag just as Down does, from the pointer's current
            // position.
            if (_state == State.Ready)
            {
                NativeMethodHelper.CopyPoint3D(_initialPoint, args.X, args.Y, 0);
                NativeMethodHelper.CopyPoint3D(_startPoint, args.X, args.Y, 0);
                NativeMethodHelper.CopyPoint3D(_endPoint, args.X, args.Y, 0);
                _state = State.Dragging;
            }
            else if (_state == State.Dragging)
            {
                // The old end becomes the new start, so the preview gets only the step since the
                // last event: end (10,10) then a move to (15,12) passes (5,2).
                NativeMethodHelper.CopyPoint3D(_startPoint, _endPoint.X, _endPoint.Y, _endPoint.Z);
                NativeMethodHelper.CopyPoint3D(_endPoint, args.X, args.Y, 0);
                MoveShapes(_previewShapes, _startPoint, _endPoint);
            }

            args.Captured = false;
            _control.Invalidate();
        }

        public void Up(MouseEventArgs args)
        {
            if (_state == State.Dragging)
            {
                // The committed offset is measured from the first point, not per step: a drag from
                // (0,0) released at (20,5) gives the working shapes (20,5) in one call, and the
                // preview list is not touched.
                Point3D startPoint = _initialPoint;
                Point3D endPoint = new Point3D(args.X, args.Y, 0);
                MoveShapes(_shapes, startPoint, endPoint);
                _state = State.Completed;

                _control.Cursor = Cursors.Default;
                _control.Invalidate();

                Completed?.Invoke(this, new EventArgs());
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
        }

        /// <summary>
        /// Fires Completed in any state, including after Up has already fired it.
        /// </summary>
        public void Exit()
        {
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }

            _control.Invalidate();
        }
    }
}
