/*
 * Inserts a text shape in three steps. Two point-getting actions pick opposite corners of a box,
 * then a modal text dialog sized to that box supplies the content and formatting. The single
 * pointGettingAction field holds first the first-corner action and then the second-corner action,
 * so the first corner is copied into corePoint before the field is replaced. Draw previews the box
 * only while the second corner is pending, and insertingState tells Terminate whether to end a
 * point action or close the dialog.
 */
namespace Ixtador.Forms.Cad.Insert;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

/// <summary>
/// 문자를 그리는 액션
/// </summary>
public class TextInsertingAction : IAction {

    private IActionReceiver actionReceiver;
    private PointGettingAction pointGettingAction;
    /// <summary>
    /// Copy of the first corner; the second corner is read live from pointGettingAction.
    /// </summary>
    private IxtadorPoint corePoint;
    private TextInsertingState insertingState;
    private ITextEditingDialog textEditDlg;
    private EventHandler<ActionResultEventArgs> actionCompleted;
    #region IAction Members

    /// <summary>
    /// 문자 작성 완료 이벤트.
    /// </summary>
    public event EventHandler<ActionResultEventArgs> ActionCompleted {
        add {
            this.actionCompleted = (EventHandler<ActionResultEventArgs>)Delegate.Combine(this.actionCompleted, value);
        }
        remove {
            this.actionCompleted = (EventHandler<ActionResultEventArgs>)Delegate.Remove(this.actionCompleted, value);
        }
    }

    /// <summary>
    /// 팝업 메뉴에 맞춤 항목을 추가합니다.
    /// </summary>
    /// <param name="menus"></param>
    public void AppendToContextMenu(IList<ContextMenuItemInfo> menus) {
    }

    public void Draw(IShapeDraw graphics) {
        // Min and Max normalize the two corners, so the preview is the same whichever direction
        // the cursor moved from the first corner.
        if(this.insertingState == TextInsertingState.GettingSecondPoint) {
            graphics.SetDrawingColor(this.actionReceiver.Environment.InsertingShapeColor);
            var minX = Math.Min(this.corePoint.X, this.pointGettingAction.AcquiredPoint.X);
            var minY = Math.Min(this.corePoint.Y, this.pointGettingAction.AcquiredPoint.Y);
            var maxX = Math.Max(this.corePoint.X, this.pointGettingAction.AcquiredPoint.X);
            var maxY = Math.Max(this.corePoint.Y, this.pointGettingAction.AcquiredPoint.Y);
            graphics.DrawRectangle(minX, minY, maxX, maxY);
        }
    }

    /// <summary>
    /// 문자 작성 액션 초기화.
    /// </summary>
    /// <param name="actReceiver"></param>
    public void Initialize(IActionReceiver actReceiver) {
        this.actionReceiver = actReceiver;
        this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
        this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
        this.insertingState = TextInsertingState.GettingFirstPoint;
        this.pointGettingAction.ActionCompleted += this.OnFirstPointCompleted;
        this.actionReceiver.AddAction(this.pointGettingAction);
        this.pointGettingAction.Initialize(this.actionReceiver);
    }

    /// <summary>
    /// 키보드 이벤트를 각 세션에서 처리하도록 합니다.
    /// </summary>
    /// <param name="keyEventArgs"></param>
    public void KeyDown(CanvasKeyEventArgs keyEventArgs) {
        // Escape cancels through Terminate; other keys are ignored.
        if(keyEventArgs.KeyCode == Keys.Escape) {
            this.Terminate();
        }
    }

    public void KeyUp(CanvasKeyEventArgs keyEventArgs) {
    }

    public void MouseDown(CanvasMouseEventArgs mouseEventArgs) {
        if(mouseEventArgs.Button == MouseButtons.Left) {
            mouseEventArgs.Handled = true;
        }
    }

    public void MouseMove(CanvasMouseEventArgs mouseEventArgs) {
        if(mouseEventArgs == null) {
            throw new ArgumentNullException("mouseEventArgs");
        }
        // Redrawing the action layers on each move lets the preview rectangle follow the cursor.
        this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        mouseEventArgs.Handled = true;
    }

    public void MouseUp(CanvasMouseEventArgs mouseEventArgs) {
        if(mouseEventArgs.Button == MouseButtons.Left) {
            mouseEventArgs.Handled = true;
        }
    }

    public void MouseWheel(CanvasMouseEventArgs mouseEventArgs) {
    }

    /// <summary>
    /// 액션을 종료합니다.
    /// </summary>
    public void Terminate() {
        // Either point state means the shared pointGettingAction is running; ShowingDialog means
        // the modal dialog is open and is closed instead.
        if(this.insertingState == TextInsertingState.GettingFirstPoint || this.insertingState == TextInsertingState.GettingSecondPoint) {
            this.pointGettingAction.Terminate();
        }
        if(this.insertingState == TextInsertingState.ShowingDialog) {
            this.textEditDlg.CloseForm();
        }
        this.insertingState = TextInsertingState.None;
        this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        if (this.actionCompleted != null) {
            this.actionCompleted(this, new ActionResultEventArgs(true, false));
        }
    }
    #endregion IAction Members

    private void OnSecondPointCompleted(Object sender, ActionResultEventArgs e) {
        // Runs when the second corner is done. The action is removed even on cancel, and on cancel
        // the state stays GettingSecondPoint.
        this.actionReceiver.RemoveAction(this.pointGettingAction);
        if(! e.IsCanceled) {
            this.textEditDlg = (ITextEditingDialog)this.actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.TextEditing);
            // Example: corners (10,50) and (30,20) give min (10,20) and max (30,50), so the dialog
            // gets width 20 and height 30 and the text is placed at (10,50), the corner with the
            // smallest X and the largest Y.
            var minX = Math.Min(this.corePoint.X, this.pointGettingAction.AcquiredPoint.X);
            var minY = Math.Min(this.corePoint.Y, this.pointGettingAction.AcquiredPoint.Y);
            var maxX = Math.Max(this.corePoint.X, this.pointGettingAction.AcquiredPoint.X);
            var maxY = Math.Max(this.corePoint.Y, this.pointGettingAction.AcquiredPoint.Y);

            this.textEditDlg.Initialize(this.actionReceiver);
            this.textEditDlg.SetWidthAndHeight(maxX - minX, maxY - minY);
            // The state is set before the blocking ShowFormModal, so Terminate can call CloseForm
            // while it is open.
            this.insertingState = TextInsertingState.ShowingDialog;
            if (this.textEditDlg.ShowFormModal() == DialogResult.OK) {
                this.insertingState = TextInsertingState.None;
                // The undo token is issued before the shape is created and added, and returned
                // only after the add and redraw.
                ActionToken undoToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, StringTable.Get(9353));
                var text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
                // The content is stored as RTF produced by the dialog, together with its box size,
                // alignment, line spacing and wrapping.
                text.Text = this.textEditDlg.GenerateRtf();
                text.TextBoxWidth = this.textEditDlg.TextBoxWidth;
                text.TextBoxHeight = this.textEditDlg.TextBoxHeight;
                text.VerticalAlign = this.textEditDlg.VerticalAlign;
                text.HorizontalAlign = this.textEditDlg.HorizontalAlign;
                text.LineSpace = this.textEditDlg.LineSpace;
                text.LineSpaceStyle = this.textEditDlg.LineSpaceStyle;
                text.WordWrap = this.textEditDlg.WordWrap;
                text.SetLocation(IxtadorPoint.CreateIxtadorPoint(minX, maxY));
                this.actionReceiver.AddNewShapes(text);
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                this.actionReceiver.UndoRedoStack.ReturnToken(undoToken);
                if(this.actionCompleted != null) {
                    this.actionCompleted(this, new ActionResultEventArgs());
                }
                return;
            } else {
                // If Terminate closed the dialog, it already set None and reported, so this avoids
                // a second completion; otherwise the closed dialog is reported with default,
                // non-canceled arguments.
                if(this.insertingState != TextInsertingState.None) {
                    this.insertingState = TextInsertingState.None;
                    if(this.actionCompleted != null) {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies the first corner into corePoint, then replaces pointGettingAction with a new action
    /// for the second corner, wired to OnSecondPointCompleted.
    /// </summary>
    private void OnFirstPointCompleted(Object sender, ActionResultEventArgs e) {
        this.actionReceiver.RemoveAction(this.pointGettingAction);
        if(! e.IsCanceled) {
            this.corePoint = this.pointGettingAction.AcquiredPoint.Clone();
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            this.insertingState = TextInsertingState.GettingSecondPoint;
            this.pointGettingAction.ActionCompleted += this.OnSecondPointCompleted;
            this.actionReceiver.AddAction(this.pointGettingAction);
            this.pointGettingAction.Initialize(this.actionReceiver);
        }
    }

    /// <summary>
    /// The normal flow is GettingFirstPoint → GettingSecondPoint → ShowingDialog → None; Terminate
    /// resets to None from any state.
    /// </summary>
    private enum TextInsertingState {
        None = 0,
        GettingFirstPoint = 1,
        GettingSecondPoint = 2,
        ShowingDialog = 3
    }
}
