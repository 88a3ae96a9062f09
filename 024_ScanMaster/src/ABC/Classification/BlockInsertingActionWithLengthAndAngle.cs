/*
 * Adds line segments whose end point is computed from a typed length and angle instead of a second
 * click. Initialize pushes a point-getting sub-action for the start point. When it completes,
 * OnReqOriginCompleted pushes a length-and-angle sub-action anchored there.
 * OnReqZeroAngleCompleted turns that length and angle into an end point, adds the line under an
 * undo/redo token, and then either starts the next segment at that end or selects the line and
 * raises ActionCompleted. The State field tells Terminate and Enter which sub-action to stop, and
 * startPoint1 is shared by Draw, the completion handler and the chaining code.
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
    /// 길이와 각도를 입력받아 선분을 삽입하는 Action class이다.
    /// </summary>
    class BlockInsertingActionWithLengthAndAngle : IAction,IDisposable
    {
        /// <summary>
        /// Start of the segment being entered. Draw and OnReqZeroAngleCompleted both compute the
        /// end point from it.
        /// </summary>
        private IxtadorPoint startPoint1;

        /// <summary>
        /// Latest length read from the sub-action. It is written by Draw and
        /// OnReqZeroAngleCompleted just before each computes an end point.
        /// </summary>
        private float lastlength;

        /// <summary>
        /// Latest angle in radians, written at the same two places as the length.
        /// </summary>
        private float lastAngle;

        private PointGettingAction pointGettingAct = null;

        /// <summary>
        /// Replaced by a new instance for each segment. Dispose releases only the one held at that
        /// time.
        /// </summary>
        private LengthAndAngleGettingAction lenAndAngleGetAct = null;

        private IActionReceiver actReceiver = null;

        private State state = State.ReqOrigin;

        /// <summary>
        /// Created on first use and offered only while ContinueInserting is true.
        /// </summary>
        private ContextMenuItemInfo closeContextMenu = null;
        
        /// <summary>
        /// When true, each added segment opens another length-and-angle entry at its end.
        /// </summary>
        private bool continueInserting = false;

        private List<IxtadorShape> insertedShapes = new List<IxtadorShape>();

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
        public BlockInsertingActionWithLengthAndAngle(bool insertPolyLine, LineTypeManager lineTypeManager)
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

        /// <summary>
        /// 주어진 시작점에서 길이와 각도 입력을 시작한다.
        /// </summary>
        /// <param name="StartPoint1">선분의 시작점.</param>
        private void InitiateLenAndAngleGetting(IxtadorPoint StartPoint1)
        {

            // Shared by both paths in OnReqZeroAngleCompleted that begin a new entry. It creates
            // the sub-action through the receiver, whereas OnReqOriginCompleted and DoContinue
            // construct one directly.
            this.startPoint1 = StartPoint1;
            this.lenAndAngleGetAct = this.actReceiver.CreateLengthAndAngleGettingAction();
            
            this.lenAndAngleGetAct.LengthAndAngleTooltip = actReceiver.GetLocalizeString("길이와 각도를 입력 후 엔터해주세요.\n[Del]을 누르면 작업을 종료합니다.");
            this.actReceiver.PushAction(this.lenAndAngleGetAct);
            this.lenAndAngleGetAct.ActionCompleted += this.OnReqZeroAngleCompleted;

            List<IxtadorPoint> insertionPnts = new List<IxtadorPoint>();
            // The sub-action receives the start twice: as its anchor and as a clone in the
            // insertion-point list.
            insertionPnts.Add(this.startPoint1.Clone());
            this.lenAndAngleGetAct.Initialize(this.actReceiver, this.startPoint1, insertionPnts);
                       
            this.state = State.ReqZeroAngle;
            
        }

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
                this.Terminate();
                keyEventArgs.Handled = true;
            }
            else if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Before a start point is picked, Enter cancels like Delete but leaves the
                // selection alone. While a length and angle are pending, Enter ends the action
                // normally and selects every inserted line. In End, Enter is left unhandled.
                switch (this.state)
                {
                    case State.ReqOrigin:
                        this.Terminate();
                        keyEventArgs.Handled = true;
                        break;
                    case State.ReqZeroAngle:
                        
                        this.lenAndAngleGetAct.Terminate();

                        this.actReceiver.ClearSelectedShapes();
                        this.actReceiver.AddToSelectedShapes(this.insertedShapes);
                        if (this.ActionCompleted != null)
                        {
                            this.ActionCompleted(this, new ActionResultEventArgs());
                        }
                        this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);
                        // The state moves to End, so a later Terminate calls no sub-action
                        // Terminate.
                        this.state = State.End;
                        keyEventArgs.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Key-up events are ignored and left unhandled.
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Initializes the Action
        /// </summary>
        /// <param name="actReceiver">CAD Control</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            this.actReceiver = actReceiver;
            this.state = State.ReqOrigin;

            // The sub-action's completion is wired to OnReqOriginCompleted, which starts the
            // length-and-angle stage.
            this.pointGettingAct = this.actReceiver.CreatePointGettingAction();
            this.actReceiver.PushAction(this.pointGettingAct);
            this.pointGettingAct.Tooltip = this.actReceiver.GetLocalizeString("기준 포인트를 클릭해주세요. \n[Del]을 누르면 작업을 종료합니다.");
            this.pointGettingAct.ActionCompleted += this.OnReqOriginCompleted;
            this.pointGettingAct.Initialize(this.actReceiver);
        }

        /// <summary>
        /// The Event response for the mouse move event.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Repaints the overlay on each move so Draw recomputes the preview from the current
            // length and angle.
            this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// The Event response for the mouse Down event.
        /// </summary>
        /// <param name="mouseEventArgs"></param>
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
        /// Mouse-up events are ignored and left unhandled.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Calls from the CAD Control to allow the Action to draw on the screen
        /// </summary>
        /// <param name="graphics"></param>
        public void Draw(IShapeDraw graphics)
        {
            // The colour is set on every call, but a preview is drawn only while a length and
            // angle are pending.
            graphics.SetDrawingColor(this.actReceiver.Environment.InsertingShapeColor);
            if (this.state == State.ReqZeroAngle)
            {
                this.lastlength = this.lenAndAngleGetAct.AcquiredLength;
                this.lastAngle = this.lenAndAngleGetAct.AcquiredAngle;

                // The angle is passed to Math.Cos and Math.Sin, so it is in radians from the +X
                // axis. Example: start (2,3), length 10 and angle 0 give end (12,3); angle π/2
                // gives about (2,13).
                float endX = this.startPoint1.X + (float)(this.lastlength * System.Math.Cos((double)this.lastAngle));
                float endY = this.startPoint1.Y + (float)(this.lastlength * System.Math.Sin((double)this.lastAngle));

                if (this.isPolyLine == false)
                {
                    graphics.DrawLine(this.startPoint1.X, this.startPoint1.Y, endX, endY);
                    return;
                }

                // The base dash of 2 and gap of 1 are converted in place for the document's units
                // before the dashed preview is drawn.
                float dashLength = 2.0f;
                float gapLength = 1.0f;
                LineTypeHelper.ConvertDashPattern(ref dashLength, ref gapLength, this.actReceiver.Document.Units);
                graphics.DrawDashLine(this.startPoint1.X, this.startPoint1.Y, endX, endY, dashLength, gapLength);
            }
        }

        /// <summary>
        /// Appends menu items when context menu is opened.
        /// </summary>
        /// <param name="menus">The Context menus.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }

            // The cancel item appears only when chaining is on; otherwise nothing is added.
            if (this.continueInserting == true)
            {
                if (this.closeContextMenu == null)
                {
                    this.closeContextMenu = new ContextMenuItemInfo("콘텍스트 메뉴 작업 종료", CommonResource.RightMouseButtonImage, OnClickCancelMenu);
                }

                menus.Add(this.closeContextMenu);
            }
        }

        /// <summary>
        /// Terminates the action.
        /// </summary>
        public void Terminate()
        {
            // Only the sub-action for the current state is stopped. In End none is stopped, but
            // ActionCompleted is still raised, constructed with true.
            if (this.state == State.ReqOrigin)
                this.pointGettingAct.Terminate();
            else if (this.state == State.ReqZeroAngle)
                this.lenAndAngleGetAct.Terminate();

            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(true));
            }

            this.actReceiver.InvalidateView(InvalidateViewLevels.Overlay);
        }

        /// <summary>
        /// Event response for the cancel menu click.
        /// </summary>
        /// <param name="sender">sender parameter</param>
        /// <param name="e">Arguments</param>
        private void OnClickCancelMenu(object sender, EventArgs e)
        {
            // Same cleanup as Delete: select the lines added so far, then cancel.
            this.actReceiver.ClearSelectedShapes();
            this.actReceiver.AddToSelectedShapes(this.insertedShapes);
            this.Terminate();
        }

        /// <summary>
        /// Event response for the PointGettingAction complete event.
        /// </summary>
        /// <param name="sender">sender parameter</param>
        /// <param name="e">Arguments</param>
        private void OnReqOriginCompleted(object sender, ActionResultEventArgs e)
        {
            // The finished sub-action is removed whether it completed or was terminated. On
            // termination the flow stops here.
            this.actReceiver.RemoveAction(this.pointGettingAct);

            if (e.TerminationOccurred == true)
            {
                return;
            }
            // The picked point is taken as a 2D clone and becomes the anchor. The new sub-action's
            // acquired point is also set to its values.
            this.startPoint1 = this.pointGettingAct.AcquiredPoint.Clone2D();
            this.lenAndAngleGetAct = new LengthAndAngleGettingAction();
            this.lenAndAngleGetAct.LengthAndAngleTooltip = actReceiver.GetLocalizeString("길이와 각도를 입력 후 엔터해주세요.\n[Del]을 누르면 작업을 종료합니다."); 
            this.actReceiver.PushAction(this.lenAndAngleGetAct);
            this.lenAndAngleGetAct.ActionCompleted += this.OnReqZeroAngleCompleted;

            List<IxtadorPoint> insertionPnts = new List<IxtadorPoint>();
            insertionPnts.Add(this.startPoint1.Clone());
            this.lenAndAngleGetAct.Initialize(this.actReceiver, this.startPoint1, insertionPnts);
            this.lenAndAngleGetAct.AcquiredPoint.Copy(this.startPoint1);

            this.state = State.ReqZeroAngle;
        }

        /// <summary>
        /// Event response for the LengthAndAngleGettingAction complete event.
        /// </summary>
        /// <param name="sender">sender parameter</param>
        /// <param name="e">Arguments</param>
        private void OnReqZeroAngleCompleted(object sender, ActionResultEventArgs e)
        {
            this.actReceiver.RemoveAction(this.lenAndAngleGetAct);

            if (e.TerminationOccurred == true)
            {
                return;
            }
            // Same formula as Draw. Example: start (0,0), length 5 and angle π give about (-5,0).
            this.lastlength = lenAndAngleGetAct.AcquiredLength;
            this.lastAngle = lenAndAngleGetAct.AcquiredAngle;
            IxtadorPoint endPnt = new IxtadorPoint();
            endPnt.X = this.startPoint1.X + (float)(this.lastlength * System.Math.Cos((double)this.lastAngle));
            endPnt.Y = this.startPoint1.Y + (float)(this.lastlength * System.Math.Sin((double)this.lastAngle));

            // A result equal to the start in X and Y, such as from length 0, adds no line and
            // reopens entry at the same start.
            if (!(this.startPoint1.EqualXY(endPnt)))
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                // The start is copied from startPoint1, and only X and Y of the end are set. The
                // end's Z keeps whatever value the new line has.
                line.StartPoint.Copy(this.startPoint1);
                line.EndPoint.X = endPnt.X;
                line.EndPoint.Y = endPnt.Y;

                // Set Line type 
                LineTypeHelper.ApplyLineType(line, this.isPolyLine, this.lineTypeManager);

                // The token is issued before AddNewShapes and returned afterwards, which brackets
                // the addition on this canvas's undo/redo stack.
                ActionToken token = this.actReceiver.UndoRedoStack.IssueNewToken(this.actReceiver.CanvasId, "선 그리기");
                this.actReceiver.AddNewShapes(line);

                this.actReceiver.UndoRedoStack.ReturnToken(token);
                this.actReceiver.InvalidateView(InvalidateViewLevels.AllOverlays);
                // State becomes End before chaining; InitiateLenAndAngleGetting sets it back to
                // ReqZeroAngle.
                this.state = State.End;

                this.insertedShapes.Add(line);
                if (this.continueInserting == true)
                {
                    // The next segment is anchored at the end point of the line just added.
                    // Example: after (0,0) to (5,0), the next segment starts at (5,0).
                    this.InitiateLenAndAngleGetting(line.EndPoint);
                }
                else
                {
                    // Without chaining, only this line is selected and the action ends with
                    // default completion arguments.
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
                this.InitiateLenAndAngleGetting(this.startPoint1);
            }
        }

        /// <summary>
        /// Handles the Repeat feature
        /// </summary>
        public void DoContinue()
        {
            // Starts a new segment at the current sub-action's acquired point, copying only X and
            // Y. It reads lenAndAngleGetAct, so calling it before the length-and-angle stage has
            // begun throws a NullReferenceException.
            this.startPoint1 = new IxtadorPoint();
            this.startPoint1.X = lenAndAngleGetAct.AcquiredPoint.X;
            this.startPoint1.Y = lenAndAngleGetAct.AcquiredPoint.Y;
            this.lenAndAngleGetAct = new LengthAndAngleGettingAction();
            this.actReceiver.PushAction(this.lenAndAngleGetAct);

            List<IxtadorPoint> insertionPnts = new List<IxtadorPoint>();
            insertionPnts.Add(this.startPoint1.Clone());
            this.lenAndAngleGetAct.Initialize(this.actReceiver, this.startPoint1, insertionPnts);
            this.lenAndAngleGetAct.AcquiredPoint.Copy(this.startPoint1);
            this.lenAndAngleGetAct.LengthAndAngleTooltip = actReceiver.GetLocalizeString("길이와 각도를 입력 후 엔터해주세요.\n[Del]을 누르면 작업을 종료합니다.");
            this.lenAndAngleGetAct.ActionCompleted += this.OnReqZeroAngleCompleted;

            this.state = State.ReqZeroAngle;
        }

        public void Dispose()
        {
            // Follows the dispose pattern: release managed resources, then suppress finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        private void Dispose(bool disposing)
        {
            // The flag turns repeated calls into no-ops. Only the length-and-angle sub-action held
            // at that moment is disposed; the point-getting sub-action is left as is.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (lenAndAngleGetAct != null) this.lenAndAngleGetAct.Dispose();
                }
            }
            disposed = true;
        }

        /// <summary>
        /// 작업의 진행 상황을 나타내는 내부 상태 값.
        /// </summary>
        private enum State
        {
            /// <summary>
            /// ReqOrigin means the start point is awaited and ReqZeroAngle means a length and angle
            /// are awaited. End means a line was added without chaining, or Enter finished the
            /// action.
            /// </summary>
            ReqOrigin,
            ReqZeroAngle,
            End
        }

    }
}
