/*
 * Edits a single dot shape on the canvas through a small state machine held in editingState. A
 * left press on the dot's one hotspot, whose id is 1, moves the state from Idle to MovingCenter
 * and starts a separate point-getting action. That action's result handler writes the chosen point
 * into the dot, records an undo command and moves the state to CenterMoved, and a later non-left
 * press returns it to Idle. Escape and Terminate cancel a pending point-getting action and reset
 * the state to Idle. The other overrides move, rotate and draw the dot; each takes oldShape from
 * LKC.A before changing the dot, so that UDE.A can pair the before and after states in an undo
 * command.
 */
using A;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Editing action for IxtadorDot.
    /// </summary>
    public class DotEditingAction : ShapeEditingAction
    {
        #region Privates

        /// <summary>
        /// Enumerate editing states.
        /// </summary>
        private enum EditingState
        {
            /// <summary>
            /// These values also serve as hotspot ids: selected hotspot ids are cast to this enum
            /// and OR-ed into a mask, so MovingCenter (1) marks the center hotspot as selected.
            /// Reserved equals MovingCenter | CenterMoved.
            /// </summary>
            Idle = 0x0,
            MovingCenter = 0x1,
            CenterMoved = 0x2,
            Reserved = 0x3
        }

        /// <summary>
        /// The current editing state.
        /// </summary>
        private EditingState editingState;

        /// <summary>
        /// The IxtadorDot being editing.
        /// </summary>
        private IxtadorDot editingDot;

        /// <summary>
        /// The point getting action for EditingState.MovingCenter.
        /// </summary>
        private PointGettingAction pointGettingAction;

        #endregion

        /// <summary>
        /// Base constructor.
        /// </summary>
        public DotEditingAction()
        {
            // Every instance starts Idle, and the parameterless path leaves editingDot null until
            // EditingDot is set.
            editingState = EditingState.Idle;
        }

        /// <summary>
        /// Constructs the action for the given dot.
        /// </summary>
        public DotEditingAction(IxtadorDot dot) : this()
        {
            editingDot = dot;
        }

        /// <summary>
        /// Gets/sets the IxtadorDot being editing.
        /// </summary>
        public IxtadorDot EditingDot
        {
            get { return editingDot; }
            set { editingDot = value; }
        }

        /// <summary>
        /// Raised by the point-getting action started in MouseDown, and CN.A runs with it whatever
        /// the outcome. oldShape is taken before the coordinates change so UDE.A can pair the
        /// before and after states. Only when IO.A(e) is false does the state go to CenterMoved and
        /// the dot take the two coordinates of the point from LQB.A; otherwise editingState stays
        /// MovingCenter.
        /// </summary>
        private void OnPointGettingResult(object sender, ActionResultEventArgs e)
        {
            CN.A(SDE.A(this), pointGettingAction);
            IxtadorShape oldShape = LKC.A(editingDot);
            if (!IO.A(e))
            {
                // The token is created before the change, the command is attached to it by XS.A,
                // and the token is then handed to VW.A.
                ActionToken token = XW.A(EQB.A(SDE.A(this)), GQB.A(SDE.A(this)), VH.A(32981));
                editingState = EditingState.CenterMoved;
                ZWD.A(editingDot, LK.A(LQB.A(pointGettingAction)));
                YWD.A(editingDot, KK.A(LQB.A(pointGettingAction)));
                XDE.A(this);
                VDE.A(SDE.A(this), editingDot);
                ICommand command = UDE.A(this, oldShape, editingDot);
                XS.A(token, command);
                VW.A(EQB.A(SDE.A(this)), token);
            }
        }

        /// <summary>
        /// Moves the dot once for each selection entry equal to 1, the center hotspot id. An undo
        /// command is added whenever DEE.A passes, even if no entry matched.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (DEE.A(this, editingDot))
            {
                IxtadorShape oldShape = LKC.A(editingDot);
                ICommand command;
                for (int i = 0; i < ZDE.A(AEE.A(this)); i++)
                {
                    if (BEE.A(CEE.A(AEE.A(this), i)) == 1)
                    {
                        DLC.A(editingDot, dx, dy);
                    }
                }
                command = UDE.A(this, oldShape, editingDot);
                EEE.A(undoCommands, command);
            }
        }

        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool result = false;
            if (DEE.A(this, editingDot))
            {
                // GFE.A tests the point against the dot's center as given by MPC.A and LPC.A.
                // OnHotspots, AddHotspotsSelections and MouseDown use the same test.
                if (GFE.A(this, x, y, MPC.A(editingDot), LPC.A(editingDot)))
                {
                    HEE.A(this, 1);
                    result = true;
                }
            }
            return result;
        }

        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(14097));
            }
            bool result = false;
            if (DEE.A(this, editingDot))
            {
                if (GFE.A(this, IZ.A(mouseEventArgs), HZ.A(mouseEventArgs), MPC.A(editingDot), LPC.A(editingDot)))
                {
                    // On a hit the event's coordinates are overwritten with the dot's center
                    // before hotspot 1 is selected, so SEE.A receives these adjusted values; on a
                    // miss it receives the original ones.
                    OUD.A(mouseEventArgs, MPC.A(editingDot));
                    NUD.A(mouseEventArgs, LPC.A(editingDot));
                    JEE.A(this, 1);
                    result = true;
                }
                SEE.A(SDE.A(this), IZ.A(mouseEventArgs), HZ.A(mouseEventArgs));
            }
            return result;
        }

        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int color = OAC.A(CJ.A(SDE.A(this)));
            float size = CM.A(SDE.A(this), EAC.A(CJ.A(SDE.A(this))));
            // Example: selection entries {1} give MovingCenter, so the highlight is drawn; no
            // entries leave the mask at Idle and nothing is drawn.
            EditingState selectedStates = EditingState.Idle;
            for (int i = 0; i < ZDE.A(AEE.A(this)); i++)
            {
                selectedStates |= (EditingState)BEE.A(CEE.A(AEE.A(this), i));
            }
            if ((selectedStates & EditingState.MovingCenter) > 0)
            {
                EWD.A(graphics, MPC.A(editingDot), LPC.A(editingDot), size, color);
            }
        }

        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int color = PAC.A(CJ.A(SDE.A(this)));
            float size = CM.A(SDE.A(this), EAC.A(CJ.A(SDE.A(this))));
            float x = MPC.A(editingDot);
            float y = LPC.A(editingDot);
            EditingState selectedStates = EditingState.Idle;
            for (int i = 0; i < ZDE.A(AEE.A(this)); i++)
            {
                selectedStates |= (EditingState)BEE.A(CEE.A(AEE.A(this), i));
            }
            // With nothing selected, the dot is drawn at its stored position rather than as a
            // moving preview.
            if (selectedStates == EditingState.Idle)
            {
                EM.A(graphics, IAC.A(CJ.A(SDE.A(this))));
                EWD.A(graphics, x, y, size, color);
                return;
            }
            if ((selectedStates & EditingState.MovingCenter) > 0)
            {
                x += dx;
                y += dy;
            }
            EM.A(graphics, IAC.A(CJ.A(SDE.A(this))));
            JUD.A(graphics, x, y);
        }

        public override bool OnShape(float x, float y)
        {
            // The dot is hit when the distance from TZC.A is at most half the size from CM.A; a
            // size of 8 accepts points up to 4 away.
            if (TZC.A(editingDot, GM.A(x, y)) <= CM.A(SDE.A(this), BAC.A(CJ.A(SDE.A(this)))) / 2)
            {
                return true;
            }
            return false;
        }

        public override bool OnHotspots(float x, float y)
        {
            bool result = false;
            if (GFE.A(this, x, y, MPC.A(editingDot), LPC.A(editingDot)))
            {
                result = true;
            }
            return result;
        }

        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (DEE.A(this, editingDot))
            {
                IxtadorShape oldShape = LKC.A(editingDot);
                DLC.A(editingDot, dx, dy);
                ICommand command = UDE.A(this, oldShape, editingDot);
                EEE.A(undoCommands, command);
            }
        }

        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (DEE.A(this, editingDot))
            {
                float x = MPC.A(editingDot) + dx;
                float y = LPC.A(editingDot) + dy;
                EM.A(graphics, IAC.A(CJ.A(SDE.A(this))));
                JUD.A(graphics, x, y);
            }
        }

        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color = IAC.A(CJ.A(SDE.A(this)));
            float cos = (float)XL.A(rotationAngle);
            float sin = (float)WL.A(rotationAngle);
            float x = MPC.A(editingDot);
            float y = LPC.A(editingDot);
            // Rotates (x, y) about the reference point, using LK.A and KK.A as its first and
            // second coordinates. Example: cos 0, sin 1, dot (3, 1), reference (1, 1) give
            // rotatedX = 0 - 1 + 1 + 1 = 1 and rotatedY = 0 + 3 + 1 - 1 = 3.
            float rotatedX = x * cos - y * sin + LK.A(rotationRefPoint) * (1 - cos) + KK.A(rotationRefPoint) * sin;
            float rotatedY = y * cos + x * sin + KK.A(rotationRefPoint) * (1 - cos) - LK.A(rotationRefPoint) * sin;
            EM.A(graphics, color);
            JUD.A(graphics, rotatedX, rotatedY);
        }

        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (DEE.A(this, editingDot))
            {
                // The dot is rotated only when HFE.A also passes, on top of the DEE.A check.
                if (HFE.A(this))
                {
                    IxtadorShape oldShape = LKC.A(editingDot);
                    ELC.A(editingDot, rotationAngle, rotationRefPoint);
                    ICommand command = UDE.A(this, oldShape, editingDot);
                    EEE.A(undoCommands, command);
                }
            }
        }

        public override void Draw(IShapeDraw graphics)
        {
            int color = PAC.A(CJ.A(SDE.A(this)));
            float size = CM.A(SDE.A(this), EAC.A(CJ.A(SDE.A(this))));
            // While a center move is in progress, the preview follows the point held by
            // pointGettingAction instead of the dot's own position.
            if (editingState == EditingState.MovingCenter)
            {
                EM.A(graphics, IAC.A(CJ.A(SDE.A(this))));
                JUD.A(graphics, LK.A(LQB.A(pointGettingAction)), KK.A(LQB.A(pointGettingAction)));
                return;
            }
            EWD.A(graphics, MPC.A(editingDot), LPC.A(editingDot), size, color);
            MEE.A(this, graphics, false);
        }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw TQB.A(VH.A(27359));
            }
            if (QZ.A(keyEventArgs) == Keys.Escape)
            {
                // Escape is marked handled only when an edit was in progress; in Idle nothing is
                // done. PEE.A is never called for Escape.
                if (editingState != EditingState.Idle)
                {
                    if (editingState == EditingState.MovingCenter)
                    {
                        // A point-getting action exists to pass to WQB.A only in MovingCenter; in
                        // CenterMoved it is left alone before being set to null.
                        WQB.A(pointGettingAction);
                    }
                    QEE.A(this, VQB.A(true));
                    editingState = EditingState.Idle;
                    pointGettingAction = null;
                    ZK.A(SDE.A(this), AL.A(CanvasCursorType.Selecting));
                    HP.A(SDE.A(this), InvalidateViewLevels.ShapeLayers);
                    AYC.A(keyEventArgs, true);
                }
                return;
            }
            bool handled = PEE.A(this, keyEventArgs, editingDot);
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(14097));
            }
            if (RX.A(mouseEventArgs) == MouseButtons.Left)
            {
                // A new move starts only from Idle, when DEE.A passes and the press lands on the
                // center hotspot. The result handler is attached before DXC.A is called with the
                // dot's center.
                if (editingState == EditingState.Idle)
                {
                    if (DEE.A(this, editingDot))
                    {
                        if (GFE.A(this, IZ.A(mouseEventArgs), HZ.A(mouseEventArgs), MPC.A(editingDot), LPC.A(editingDot)))
                        {
                            editingState = EditingState.MovingCenter;
                            pointGettingAction = SQB.A(SDE.A(this));
                            AN.A(SDE.A(this), pointGettingAction);
                            PQB.A(pointGettingAction, new System.EventHandler<ActionResultEventArgs>(OnPointGettingResult));
                            DXC.A(pointGettingAction, SDE.A(this), GM.A(MPC.A(editingDot), LPC.A(editingDot)));
                            SEE.A(SDE.A(this), MPC.A(editingDot), LPC.A(editingDot));
                            UQB.A(mouseEventArgs, true);
                        }
                    }
                }
                // Marks the event handled exactly when a move is pending or finished, which in the
                // hit case repeats the earlier true.
                UQB.A(mouseEventArgs, editingState != EditingState.Idle);
            }
            else if (editingState == EditingState.CenterMoved)
            {
                // Any non-left press after a completed move consumes the event and returns the
                // state to Idle.
                editingState = EditingState.Idle;
                UQB.A(mouseEventArgs, true);
            }
            base.MouseDown(mouseEventArgs);
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(14097));
            }
            // Every mouse move is consumed and redraws the action layers, so the preview from Draw
            // tracks the pointer.
            UQB.A(mouseEventArgs, true);
            HP.A(SDE.A(this), InvalidateViewLevels.ActionLayers);
        }

        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public override void Terminate()
        {
            // Unlike the Escape path, pointGettingAction is not set to null here.
            if (editingState == EditingState.MovingCenter)
            {
                WQB.A(pointGettingAction);
            }
            editingState = EditingState.Idle;
            ZK.A(SDE.A(this), AL.A(CanvasCursorType.Selecting));
            QEE.A(this, XXC.A(true, false));
        }
    }
}
