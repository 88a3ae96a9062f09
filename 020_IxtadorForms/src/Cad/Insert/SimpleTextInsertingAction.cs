/*
 * Places a single-line text shape. Initialize opens a modal dialog for the text and font. On OK it
 * builds the text shape from the dialog values and pushes a point-getting action, whose completion
 * handler adds the shape under one undo token and sets its location to the picked point. Any other
 * dialog result ends the command at once. KeyDown and Terminate use the state to decide whether a
 * point action or the dialog needs closing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    public class SimpleTextInsertingAction : IAction
    {
        /// <summary>
        /// A is idle, B waits for the insertion point, C follows a placed text until the next left
        /// press, and D is set while the dialog is shown.
        /// </summary>
        enum ActionState { A, B, C, D }
        private IActionReceiver actionReceiver;
        private ISimpleTextDialog dialogSimpleText;
        private IxtadorSimpleText simpleText;
        private PointGettingAction pgAction;
        private ActionState state;

        /// <summary>
        /// SimpleText를 삽입하는 Action이 완료되었음을 알릴 이벤트
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public SimpleTextInsertingAction()
        {
        }

        /// <summary>
        /// Removes the point action in every case; only an accepted point adds the text. The shape
        /// is added and ActionCompleted raised before SetLocation receives a new point built from
        /// the picked coordinates.
        /// </summary>
        void pgAction_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            this.actionReceiver.RemoveAction(this.pgAction);
            if (!args.IsCanceled)
            {
                this.state = ActionState.C;

                IxtadorPoint vertex = this.pgAction.AcquiredPoint;
                ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "Insert Text");
                this.actionReceiver.AddNewShapes(this.simpleText);
                this.actionReceiver.UndoRedoStack.ReturnToken(token);
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());

                this.simpleText.SetLocation(new IxtadorPoint(vertex.X, vertex.Y));
            }
        }
        public void Draw(IShapeDraw graphics)
        {
            // 사용하지 않음
        }

        /// <summary>
        /// 사용하지 않는 메서드
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // 사용하지 않음
        }

        /// <summary>
        /// Point를 그리기 위한 명령어의 초기화 작업을 하는 함수임
        /// </summary>
        /// <param name="actReceiver">액션을 처리할 ActionReceiver를 지정함</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new IxtadorException("actReceiver 가 null 입니다.");

            this.actionReceiver = actReceiver;
            // State D marks the dialog as open, and in that state KeyDown and Terminate close the
            // dialog.
            this.dialogSimpleText = (ISimpleTextDialog)this.actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SimpleText);
            this.state = ActionState.D;

            if (this.dialogSimpleText.ShowFormModal() == DialogResult.OK)
            {
                this.state = ActionState.A;

                // The text shape is fully configured from the dialog before a point is requested,
                // and it is only added when the point arrives.
                this.simpleText = (IxtadorSimpleText)ShapeFactory.CreateShape(IxtadorShapeType.SimpleText);
                this.simpleText.FontFaceName = dialogSimpleText.FontFace;
                this.simpleText.TextHeight = dialogSimpleText.TextHeight;
                this.simpleText.FontStyle = dialogSimpleText.FontStyle;
                this.simpleText.TextString = dialogSimpleText.TextString;

                this.pgAction = this.actionReceiver.CreatePointGettingAction();
                this.pgAction.Tooltip = this.actionReceiver.GetLocalizeString("Start");
                this.actionReceiver.PushAction(this.pgAction);
                // Here the completion handler is attached before Initialize is called on the point
                // action.
                this.pgAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(pgAction_ActionCompleted);
                this.pgAction.Initialize(this.actionReceiver);

                this.state = ActionState.B;
            }
            else
            {
                // On any result other than OK, the command ends at once. ActionCompleted is raised
                // with args built from (true, false), the shape layers repaint, and the canvas
                // cursor returns to the selecting cursor.
                if (this.state != ActionState.A)
                {
                    this.state = ActionState.A;

                    if (this.ActionCompleted != null)
                        this.ActionCompleted(this, new ActionResultEventArgs(true, false));

                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

                    this.state = ActionState.A;
                }
            }
        }

        /// <summary>
        /// Key 다운 이벤트
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new IxtadorException("keyEventArgs 가 null 입니다.");

            // Escape closes whatever is open for the current state, returns to A and raises
            // ActionCompleted with parameterless args; Terminate passes true instead.
            if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if(this.state == ActionState.B)
                {
                    this.pgAction.Terminate();
                }
                else if(this.state == ActionState.D)
                {
                    this.dialogSimpleText.CloseForm();
                }

                this.state = ActionState.A;
                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 사용하지 않는 메서드
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            // 사용하지 않음
        }

        /// <summary>
        /// Mouse 다운 이벤트
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            // A left press only counts in state C, where it returns to A and is marked handled;
            // every other press is left unhandled.
            if (this.state == ActionState.C)
            {
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    this.state = ActionState.A;
                    mouseEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mouse 이동 이벤트
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 업 이벤트
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // 사용하지 않습니다.
        }

        /// <summary>
        /// Mouse 휠 이벤트
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // 사용하지 않음
        }

        /// <summary>
        /// ActionManager 에서 명령어를 종료할 때 호출
        /// </summary>
        public void Terminate()
        {
            // Performs the same cleanup as Escape, but reports completion with args built from
            // true.
            if (this.state == ActionState.B)
            {
                this.pgAction.Terminate();
            }
            else if(this.state == ActionState.D)
            {
                this.dialogSimpleText.CloseForm();
            }

            this.state = ActionState.A;
            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true));
            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }
    }
}
