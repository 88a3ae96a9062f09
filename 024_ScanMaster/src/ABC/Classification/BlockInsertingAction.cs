/*
 * Lets the user add line segments to the CAD document by clicking two points, and can chain
 * further segments from each end point. Initialize pushes a point-getting sub-action for the start
 * point. Its completion handler pushes a second one for the end point. That handler builds the
 * line, adds it under an undo/redo token, and then either chains through DoContinue or selects the
 * line and raises ActionCompleted. The State field records which sub-action is live, so Terminate
 * and Enter stop the right one, and Draw previews the segment between the two sub-actions'
 * acquired points. Initialize must run first, since Draw, Terminate and several input handlers use
 * the receiver it stores.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using System.Collections.Generic;
using System;
using Ixtador.Framework.Factory;
using Ixtador.Framework.UndoRedo;

namespace ABC.Classification
{
    /// <summary>
    /// 두 점을 찍어 선분을 삽입하는 Action class이다.
    /// </summary>
    class BlockInsertingAction : IAction
    {
        /// <summary>
        /// Sub-action for the segment's start point. After a segment is added, DoContinue
        /// overwrites its acquired point with the previous end point.
        /// </summary>
        private PointGettingAction pointGettingAct = null;
        /// <summary>
        /// Sub-action for the end point. It is null until the start point is picked and is replaced
        /// by a new instance for each further segment.
        /// </summary>
        private PointGettingAction zeroAngleGettingAct = null;
        private IActionReceiver actReceiver = null;
        private State state = State.ReqOrigin;
        /// <summary>
        /// When true, each added segment immediately starts another from its end point. When false,
        /// the first added segment ends the action.
        /// </summary>
        private bool continueInserting = false;
        /// <summary>
        /// Created on the first context-menu request and reused afterwards, so the same item
        /// instance is added each time.
        /// </summary>
        private ContextMenuItemInfo closeContextMenu = null;
        /// <summary>
        /// Every line added during this action, in order. Delete, Enter and the cancel menu make
        /// all of them the selection.
        /// </summary>
        private List<IxtadorShape> insertedShapes = new List<IxtadorShape>();
        /// <summary>
        /// Chooses the dashed style, both for the preview in Draw and for the line type applied to
        /// the added line.
        /// </summary>
        private bool isPolyLine;
        private LineTypeManager lineTypeManager;
        /// <summary>
        /// action이 완료되면 발생하는 이벤트.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 선분 삽입 작업자를 생성한다.
        /// </summary>
        /// <param name="insertPolyLine">기본 선종(점선) 적용 여부.</param>
        /// <param name="lineTypeManager">선종 관리자.</param>
        public BlockInsertingAction(bool insertPolyLine, LineTypeManager lineTypeManager)
        {
            this.isPolyLine = insertPolyLine;
            this.lineTypeManager = lineTypeManager;
        }

        /// <summary>
        /// 선분을 연이어 삽입할지 여부.
        /// </summary>
        public bool ContinueInserting
        {
            get { return this.continueInserting; }
            set { this.continueInserting = value; }
        }

        public void Draw(IShapeDraw graphics)
        {
            // No preview is drawn until the end-point sub-action exists, that is, until the start
            // point has been picked.
            if (this.pointGettingAct != null && this.zeroAngleGettingAct != null)
            {
                IxtadorPoint orgPoint = this.pointGettingAct.AcquiredPoint;
                IxtadorPoint endPoint = this.zeroAngleGettingAct.AcquiredPoint;

                graphics.SetDrawingColor(this.actReceiver.Environment.InsertingShapeColor);
                // Solid preview; the return skips the dashed branch below.
                if (this.isPolyLine == false)
                {
                    graphics.DrawLine(orgPoint.X, orgPoint.Y, endPoint.X, endPoint.Y);
                    return;
                }

                // The base dash of 2 and gap of 1 are passed by reference and converted in place
                // for the document's units before the dashed line is drawn.
                float dashLength = 2.0f;
                float gapLength = 1.0f;
                LineTypeHelper.ConvertDashPattern(ref dashLength, ref gapLength, this.actReceiver.Document.Units);
                graphics.DrawDashLine(orgPoint.X, orgPoint.Y, endPoint.X, endPoint.Y, dashLength, gapLength);
            }
        }

        /// <summary>
        /// 우클릭 콘텍스트 메뉴에 들어가는 아이템을 추가한다.
        /// </summary>
        /// <param name="menus">메뉴 아이템 정보를 가지는 리스트.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }

            if (this.closeContextMenu == null)
            {
                this.closeContextMenu = new ContextMenuItemInfo("콘텍스트 메뉴 작업 종료", CommonResource.RightMouseButtonImage, OnClickCancelMenu);
            }

            menus.Add(this.closeContextMenu);
        }

        /// <summary>
        /// Action을 초기화 한다.
        /// </summary>
        /// <param name="actReceiver">Action을 수행하는 CAD control.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            this.actReceiver = actReceiver;
            this.state = State.ReqOrigin;

            // Picking the start point is handed to a pushed point-getting sub-action.
            // OnReqOriginCompleted continues the flow when it completes.
            this.pointGettingAct = this.actReceiver.CreatePointGettingAction();
            this.pointGettingAct.Tooltip = this.actReceiver.GetLocalizeString("기준 포인트를 클릭해주세요. \n[Del]을 누르면 작업을 종료합니다.");
            this.actReceiver.PushAction(this.pointGettingAct);
            this.pointGettingAct.ActionCompleted += this.OnReqOriginCompleted;
            this.pointGettingAct.Initialize(this.actReceiver);
        }

        /// <summary>
        /// 캔버스에서 Key Down 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="keyEventArgs">Canvas에서 발생한 Key event 정보를 가지는 인자.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            // Delete cancels. Lines already added stay in the document and become the selection,
            // then Terminate raises ActionCompleted constructed with true.
            if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                this.actReceiver.ClearSelectedShapes();
                this.actReceiver.AddToSelectedShapes(this.insertedShapes);
                Terminate();
                keyEventArgs.Handled = true;
            }
            else if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Enter finishes normally. The sub-action waiting for input is terminated, and the
                // state moves to End so a later Terminate stops no sub-action. ActionCompleted is
                // raised with default arguments rather than the form Terminate uses.
                switch (this.state)
                {
                    case State.ReqOrigin:
                        this.pointGettingAct.Terminate();
                        break;
                    case State.ReqZeroAngle:
                        this.zeroAngleGettingAct.Terminate();
                        break;
                }

                this.state = State.End;
                this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);

                this.actReceiver.ClearSelectedShapes();
                this.actReceiver.AddToSelectedShapes(this.insertedShapes);
                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }

                keyEventArgs.Handled = true;
            }
        }
        /// <summary>
        /// 캔버스에서 Key Up 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="keyEventArgs">Canvas에서 발생한 Key event 정보를 가지는 인자.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// 캔버스에서 Mouse Down 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas에서 발생한 Mouse event 정보를 가지는 인자.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Only right-button presses are marked handled; other buttons are left unhandled.
            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                mouseEventArgs.Handled = true;
            }

        }

        /// <summary>
        /// 캔버스에서 Mouse Move 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas에서 발생한 Mouse event 정보를 가지는 인자.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Repaints the overlay on every move so Draw redraws the preview from the sub-actions'
            // current points.
            this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 캔버스에서 Mouse Up 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas에서 발생한 Mouse event 정보를 가지는 인자.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 캔버스에서 Mouse Wheel 이벤트가 발생했을 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas에서 발생한 Mouse event 정보를 가지는 인자.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 작업을 취소하고 종료해야 할 때 Action Delegator에 의해 호출되는 함수.
        /// </summary>
        public void Terminate()
        {
            // Only the sub-action for the current state is live, so only that one is stopped. In
            // End nothing is stopped, but ActionCompleted is still raised, constructed with true.
            if (this.state == State.ReqOrigin)
            {
                this.pointGettingAct.Terminate();
            }
            else if (this.state == State.ReqZeroAngle)
            {
                this.zeroAngleGettingAct.Terminate();
            }

            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true));
            }

            this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);
        }

        /// <summary>
        /// Same cleanup as Delete: select the lines added so far, then cancel.
        /// </summary>
        private void OnClickCancelMenu(object sender, EventArgs e)
        {
            this.actReceiver.ClearSelectedShapes();
            this.actReceiver.AddToSelectedShapes(this.insertedShapes);
            this.Terminate();
        }

        private void OnReqOriginCompleted(object sender, ActionResultEventArgs e)
        {
            // The finished sub-action is removed from the receiver whether it completed or was
            // terminated. On termination the flow stops here.
            this.actReceiver.RemoveAction(this.pointGettingAct);

            if (e.TerminationOccurred == true)
            {
                return;
            }


            // Starts the end-point request. The start point is passed in the insertion-point list,
            // and the acquired point starts as a 2D clone of the start, so the preview begins with
            // zero length.
            this.zeroAngleGettingAct = this.actReceiver.CreatePointGettingAction();
            this.zeroAngleGettingAct.Tooltip = this.actReceiver.GetLocalizeString("0도 방향을 찍어주세요. \n[Del]을 누르면 작업을 종료합니다.");
            this.actReceiver.PushAction(this.zeroAngleGettingAct);
            this.zeroAngleGettingAct.ActionCompleted += this.OnReqZeroAngleCompleted;

            List<IxtadorPoint> insertionPnts = new List<IxtadorPoint>();
            insertionPnts.Add(this.pointGettingAct.AcquiredPoint.Clone());
            this.zeroAngleGettingAct.Initialize(this.actReceiver, insertionPnts);
            this.zeroAngleGettingAct.AcquiredPoint = this.pointGettingAct.AcquiredPoint.Clone2D();

            this.state = State.ReqZeroAngle;
        }

        private void OnReqZeroAngleCompleted(object sender, ActionResultEventArgs e)
        {
            this.actReceiver.RemoveAction(this.zeroAngleGettingAct);

            if (e.TerminationOccurred == true)
            {
                return;
            }

            // Two picks with the same X and Y make no line, and DoContinue asks again for an end
            // point from that spot whether or not ContinueInserting is set. Example: start (5,5)
            // and end (5,5) add no shape and open a new end-point request at (5,5).
            if (!this.pointGettingAct.AcquiredPoint.EqualXY(this.zeroAngleGettingAct.AcquiredPoint))
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.StartPoint = this.pointGettingAct.AcquiredPoint;
                line.EndPoint = this.zeroAngleGettingAct.AcquiredPoint;
                LineTypeHelper.ApplyLineType(line, this.isPolyLine, this.lineTypeManager);

                // The token is issued before AddNewShapes and returned afterwards, which brackets
                // the addition on this canvas's undo/redo stack.
                ActionToken token = this.actReceiver.UndoRedoStack.IssueNewToken(this.actReceiver.CanvasId, "선 그리기");
                this.actReceiver.AddNewShapes(line);

                this.actReceiver.UndoRedoStack.ReturnToken(token);
                this.state = State.End;
                this.insertedShapes.Add(line);
                this.actReceiver.InvalidateView(InvalidateViewLevels.AllOverlays);

                // do loop
                if (this.continueInserting == true)
                {
                    this.DoContinue();
                }
                else
                {
                    // Without chaining, only the new line is selected, not every line in
                    // insertedShapes, and the action ends with default completion arguments.
                    this.actReceiver.ClearSelectedShapes();
                    this.actReceiver.AddToSelectedShapes(line);
                    if (this.ActionCompleted != null)
                    {
                        this.ActionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
            else
            {
                this.DoContinue();
            }
        }
        /// <summary>
        /// 선분 그리기를 반복하기 위한 함수.
        /// </summary>
        public void DoContinue()
        {
            // The previous end point becomes the new start. Example: after a segment from (0,0) to
            // (10,0), the start is set to (10,0) and the new end-point sub-action is seeded with
            // it, so the next segment runs from (10,0). This reads zeroAngleGettingAct, so it
            // needs an end-point request to have existed.
            this.pointGettingAct.AcquiredPoint = this.zeroAngleGettingAct.AcquiredPoint.Clone2D();
            this.zeroAngleGettingAct = this.actReceiver.CreatePointGettingAction();
            this.actReceiver.PushAction(this.zeroAngleGettingAct);

            List<IxtadorPoint> insertionPnts = new List<IxtadorPoint>();
            insertionPnts.Add(this.pointGettingAct.AcquiredPoint.Clone());

            this.zeroAngleGettingAct.Tooltip = this.actReceiver.GetLocalizeString("0도 방향을 찍어주세요. \n[Del]을 누르면 작업을 종료합니다.");
            this.zeroAngleGettingAct.Initialize(this.actReceiver, insertionPnts);
            this.zeroAngleGettingAct.ActionCompleted += this.OnReqZeroAngleCompleted;

            // The new sub-action's acquired point takes the start's values, so the preview begins
            // as a zero-length segment.
            this.zeroAngleGettingAct.AcquiredPoint.Copy(this.pointGettingAct.AcquiredPoint);
            this.state = State.ReqZeroAngle;
        }

        /// <summary>
        /// Action의 진행 상황을 나타내는 내부 상태 값.
        /// </summary>
        private enum State
        {
            /// <summary>
            /// ReqOrigin means the start point is awaited and ReqZeroAngle means an end point is
            /// awaited. End means a line was added without chaining, or Enter finished the action.
            /// </summary>
            ReqOrigin,
            ReqZeroAngle,
            End
        }
    }
}
