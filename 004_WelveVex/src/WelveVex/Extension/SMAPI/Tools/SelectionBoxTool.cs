/*
 * Pans the canvas view while the left or right button is dragged. Down saves the pointer and the
 * control's position, and Move sets a translation from those saved values and the current pointer.
 * Up applies the final translation, restores the cursor saved by Enter, and fires Completed. Exit
 * during a drag puts the view back at the position saved at Down. Enter must run first, because
 * the other methods use the control it stores.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Windows.Forms;

namespace WelveVex.Extension.SMAPI.Tools
{
    class SelectionBoxTool : Tool
    {
        /// <summary>
        /// Create waits for a button press; Dragging lasts from Down until Up or Exit.
        /// </summary>
        private enum State
        {
            Create,
            Dragging
        }

        private CanvasControl _control;
        
        Point3D _point ;
        State _state;
        float _initialPositionX;
        float _initialPositionY;
        /// <summary>
        /// The control's cursor at Enter, restored by Up and Exit.
        /// </summary>
        Cursor _cursor;

        public event EventHandler<EventArgs> Completed;

        public SelectionBoxTool()
        {
            _point = new Point3D();
            _state = State.Create;
        }

        public void Draw(IDraw draw)
        {
        }

        public void Enter(CanvasControl control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            _control = control;
            _cursor = control.Cursor;
            control.Cursor = Cursors.SizeAll;
        }

        public void Down(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (args.Buttons == MouseButtons.Left || args.Buttons == MouseButtons.Right)
            {
                _state = State.Dragging;
                _control.Cursor = Cursors.Hand;
                NativeMethodHelper.CopyPoint3D(_point, args.X, args.Y, 0);
                // Each new position is computed from these saved values, not added up per event,
                // so the result depends only on the current pointer.
                _initialPositionX = _control.PositionX;
                _initialPositionY = _control.PositionY;
                args.Captured = true;
            }
        }

        public void Move(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (_state == State.Dragging)
            {
                // Shifts the view by the change since Down: a mouse move from x=100 to x=130
                // lowers PositionX by 30. The new position is computed from the position stored
                // at Down.
                float x = _initialPositionX - args.X + _point.X;
                float y = _initialPositionY - args.Y + _point.Y;
                // Keeps the current rotation angle; only the position changes.
                _control.SetTranslation(x, y, _control.RotationAngle);
            }
            args.Captured = true;
        }

        public void Up(MouseEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (_state == State.Dragging)
            {
                // Applies the formula once more, so the final position matches the release point
                // even if the last Move came from another spot.
                if (args.Buttons == MouseButtons.Left || args.Buttons == MouseButtons.Right)
                {
                    float x = _initialPositionX - args.X + _point.X;
                    float y = _initialPositionY - args.Y + _point.Y;
                    _control.SetTranslation(x, y, _control.RotationAngle);
                    _state = State.Create;
                    _control.Cursor = _cursor;
                    if (Completed != null)
                    {
                        Completed(this, new EventArgs());
                    }
                    args.Captured = true;
                }
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            if (args.KeyCode == Keys.Escape)
            {
                Exit();
            }

            // Every key is marked handled, not only Escape.
            args.Handled = true;
        }

        public void Exit()
        {
            // Exit after Up keeps the completed pan, because Up returns the state to
            // Create.
            if (_state == State.Dragging)
            {
                // Cancels an unfinished pan by restoring the position saved at Down.
                _control.SetTranslation(_initialPositionX, _initialPositionY, _control.RotationAngle);
                _state = State.Create;
            }

            _control.Cursor = _cursor;
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }
    }
}
