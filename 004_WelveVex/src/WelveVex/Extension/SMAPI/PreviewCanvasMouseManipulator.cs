/*
 * Pans a canvas view by dragging with the left or right mouse button. ActiveControl must be called
 * before any mouse event, because it stores the canvas that every handler uses, saves its cursor
 * and shows a hand cursor. Mouse-down records the press point and the canvas pan at that moment.
 * Each move and the final mouse-up set the pan to that saved pan shifted by the drag distance, at
 * the current zoom. Mouse-up or Escape ends the drag, restores the saved cursor and raises
 * Changed; Escape, through Cancel, also puts the pan back where the drag began.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;// P2C2015-400_RevolveTools import 3D point
#pragma warning disable CS0169
#pragma warning disable CS0649

#pragma warning disable 1591
namespace WelveVex.Extension.SMAPI
{
    internal class PreviewCanvasMouseManipulator : ICanvasMouseManipulator
    {
        // Fields...
        private CanvasControl _manipControl; // Main canvas control.
        /// <summary>
        /// Screen point where the current drag began; only X and Y are read, and Z is always set to
        /// 0.
        /// </summary>
        private Point3D _panOrigin;

        // P2C2015-400_RevolveTools
        // Variables to store the object distance to picturebox edges
        private float _leftDis, _topDis;
        /// <summary>
        /// Cursor the canvas had when this manipulator was activated, put back when a pan ends or
        /// is cancelled.
        /// </summary>
        private Cursor _previousCursor;
        
        // P2C2015-400_RevolveTools ***START***
        private enum Operation
        {
            None,
            Pan,
        }
        // P2C2015-400_RevolveTools ***END***
        private Operation _operation;


        public PreviewCanvasMouseManipulator()
        {
            // Allocated once here so ProcessMouseDown can overwrite it in place with Set.
            _panOrigin = new Point3D();
            _operation = Operation.None;
        }

        // Event to signal that this sucker needs a re-draw...
        public event EventHandler<System.EventArgs> Changed;

        // IMouseManipulator merthods...
        public void Draw(IDraw df)
        {
            // Nothing to do...
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "canvas")]
        public void ActiveControl(CanvasControl ctrl)
        {
            if (ctrl == null)
            {
                throw new System.ArgumentNullException("canvas");
            }
            _manipControl = ctrl;
            // Saved before it is replaced so that mouse-up and Cancel can restore the caller's
            // cursor.
            _previousCursor = ctrl.Cursor;
            ctrl.Cursor = CursorProvider.GetCursor(CursorKind.Hand);
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "mouseEve...")]
        public void ProcessMouseDown(CanvasMouseEventArgs mouseEvent)
        {
            if (mouseEvent == null)
            {
                throw new System.ArgumentNullException("mouseEvent");
            }
            // Only these two buttons start a pan; a press with any other button leaves the event
            // unhandled and the state unchanged.
            if (mouseEvent.Button == MouseButtons.Left || mouseEvent.Button == MouseButtons.Right) //Add right button pan operation
            {
                _operation = Operation.Pan;
                _manipControl.Cursor = CursorProvider.GetCursor(CursorKind.Pan);
                _panOrigin.Set(mouseEvent.X, mouseEvent.Y, 0);
                // Snapshot of the pan at press time; every move computes from this base, and
                // Cancel restores it.
                _leftDis = _manipControl.PanLeft;
                _topDis = _manipControl.PanTop;
                mouseEvent.Handled = true;

            }
        }


        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "mouseEve...")]
        public void ProcessMouseMove(CanvasMouseEventArgs mouseEvent)
        {
            if (mouseEvent == null)
            {
                throw new System.ArgumentNullException("mouseEvent");
            }
            if (_operation == Operation.Pan)
            {
                // The pan is recomputed on every move, so the offset is applied relative to the
                // pan saved at the start of the drag and not to the live pan value.
                float dx = _leftDis - mouseEvent.X + _panOrigin.X;
                float dy = _topDis - mouseEvent.Y + _panOrigin.Y;
                // For example, with PanLeft 100 and press X 50, moving to X 70 gives 100 - 70 + 50
                // = 80, so dragging right by 20 pixels lowers the left pan by 20.
                _manipControl.SetPan(dx, dy, _manipControl.CurrentZoom);
            }
            // Marked handled even when no pan is active, so every move event is consumed.
            mouseEvent.Handled = true;
        }


        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "mouseEve...")]
        public void ProcessMouseUp(CanvasMouseEventArgs mouseEvent)
        {
            if (mouseEvent == null)
            {
                throw new System.ArgumentNullException("mouseEvent");
            }
            // A release with any other button leaves the pan running, so the drag continues.
            if (_operation == Operation.Pan && (mouseEvent.Button == MouseButtons.Left || mouseEvent.Button == MouseButtons.Right))
            {
                // The release position is applied once more, so the final pan matches it even if
                // no move event came before the release.
                float dx = _leftDis - mouseEvent.X + _panOrigin.X;
                float dy = _topDis - mouseEvent.Y + _panOrigin.Y;
                _manipControl.SetPan(dx, dy, _manipControl.CurrentZoom);

                // Clear the variables to defaults... 
                _operation = Operation.None;
                _manipControl.Cursor = _previousCursor;

                // Raised only when a pan actually finished, so listeners redraw once per drag.
                if (Changed != null)
                {
                    Changed(this, System.EventArgs.Empty);
                }
                mouseEvent.Handled = true;
            }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "keyEvent...")]
        public void ProcessKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }
            // Escape aborts the drag; any other key is still marked handled below.
            if (e.KeyCode == Keys.Escape)
            {
                this.Cancel();
            }
            e.Handled = true;
        }
        //cancel  imnouse manipulate
        public void Cancel()
        {
            // Returns the pan to the value saved at press time, undoing the whole drag.
            if (_operation == Operation.Pan)
            {
                // P2C2015-400_RevolveTools *START*
                _manipControl.SetPan(_leftDis, _topDis, _manipControl.CurrentZoom);
                _operation = Operation.None;
                // P2C2015-400_RevolveTools *END*
            }

            // The cursor is restored and Changed is raised even when no pan was active.
            _manipControl.Cursor = this._previousCursor;

            if (Changed != null)
            {
                Changed(this, System.EventArgs.Empty);
            }
        }
    }
}
