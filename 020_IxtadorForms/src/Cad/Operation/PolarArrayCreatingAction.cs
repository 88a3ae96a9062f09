using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Action that builds one polar array from the current selection using values entered in a
    /// settings dialog; it finishes inside Initialize and ignores later input.
    /// </summary>
    public class PolarArrayCreatingAction : IAction
    {
        IActionReceiver _actReceiver;

        EventHandler<ActionResultEventArgs> actionCompleted = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolarArrayCreatingAction"/> class.
        /// </summary>
        public PolarArrayCreatingAction()
        {
        }

        void CreatePolarArray(PolarArrayCreatingDialog paramDialog)
        {
            // 배열 객체 생성
            IxtadorPolarArray shape = (IxtadorPolarArray)ShapeManager.NewShape(IxtadorShapeType.PolarArray);
            // The dialog gives the rotation in degrees and the shape stores radians, so 90 becomes
            // about 1.5708.
            shape.RotationAngle = paramDialog.RotAngle * (float)Math.PI / 180.0f;
            // The start angle comes from a direction vector (X, Y) rather than from a typed angle.
            shape.StartAngle = AngleHelper.GetAngle(paramDialog.StartPosX, paramDialog.StartPosY);
            // The spacing between items is also taken from a direction vector, the array position
            // entered in the dialog.
            shape.AngleBetween = AngleHelper.GetAngle(paramDialog.ArrayPosX, paramDialog.ArrayPosY);
            // The selection is copied into a new list here, so deleting the originals below does
            // not empty the array's own item list.
            shape.Items = new List<IxtadorShape>(_actReceiver.ActiveView.SelectedShapes);
            shape.ItemCount = paramDialog.ItemCount;
            shape.ItemDistance = paramDialog.ItemDistance;
            // When the option is set, the source shapes are removed after the array has taken its
            // copy of them.
            if (paramDialog.UseOption)
            {
                _actReceiver.DeleteShapes(_actReceiver.ActiveView.SelectedShapes);
            }
            _actReceiver.Redraw();
            // The array is added last, after any deletion, so it is never among the shapes being
            // deleted.
            _actReceiver.AddShape(shape);
        }

        #region ===== IAction <Member> =====

        /// <summary>
        /// Occurs when the action ends.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                actionCompleted += value;
            }
            remove
            {
                actionCompleted -= value;
            }
        }

        /// <summary>
        /// Draws the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Appends the action-specific menu items.
        /// </summary>
        /// <param name="menus">The action-specific menu items.</param>
        public void AppendToContextMenu(System.Collections.Generic.IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Initializes the specified action receiver.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            _actReceiver = actReceiver;

            // With nothing selected no dialog is shown, and the action reports that it was
            // cancelled.
            if (_actReceiver.ActiveView.SelectedCount > 0)
            {
                PolarArrayCreatingDialog dlgPfr = new PolarArrayCreatingDialog();
                // The dialog is capped at the view's largest allowed polar item count.
                dlgPfr.MaximumArrayCount = _actReceiver.ActiveView.MaximumPolarArrayCount;
                if (dlgPfr.ShowDialog() == DialogResult.OK)
                {
                    // The token is created before any change to the document, so the deletions and
                    // the addition below are recorded as one undo step.
                    var token = _actReceiver.UndoRedoManager.CreateActionToken(_actReceiver.Undoables, _actReceiver.Redoables, "DialogArrayPolar");
                    CreatePolarArray(dlgPfr);
                    _actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    if (actionCompleted != null)
                        actionCompleted(this, new ActionResultEventArgs(false, false));
                    // The undo step is registered only after the completion event has been raised.
                    _actReceiver.UndoRedoManager.AddAction(token);
                }
                else
                {
                    // When the dialog is cancelled the document is left untouched and no undo step
                    // is recorded.
                    if (actionCompleted != null)
                        actionCompleted(this, new ActionResultEventArgs(true, false));
                }
            }
            else
            {
                if (actionCompleted != null)
                    actionCompleted(this, new ActionResultEventArgs(true, false));
            }

        }

        /// <summary>
        /// Fires when a key is pressed.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Fires when a key is unpressed.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse button is pressed.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse pointer is moved.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            mouseEventArgs.UpdateMouseData(true);
        }

        /// <summary>
        /// Fires when a mouse button is unpressed.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse wheel is rotated.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates the action. It is called when the action is necessary to be released by others.
        /// </summary>
        public void Terminate()
        {
        }
        #endregion IAction <Member> =====
    }
}
