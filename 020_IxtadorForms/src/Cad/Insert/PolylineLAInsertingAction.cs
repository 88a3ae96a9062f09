/*
 * Lets the user draw a polyline vertex by vertex. A point-getting sub-action supplies the first
 * vertex, and then a chain of length-and-angle sub-actions supplies each vertex after it until the
 * user ends the command. Each sub-action is pushed onto the receiver, and its completion handler
 * removes it, records the acquired point in vList and pushes a fresh length-and-angle action
 * seeded with the latest vertex. The state field tracks which sub-action is live, so KeyDown,
 * Terminate and the context-menu handlers know which one to stop. Finishing adds an open or closed
 * polyline to the canvas inside one undo token, selects it and raises ActionCompleted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    public class PolylineLAInsertingAction : IAction, IDisposable
    {
        #region private members of class PolylineLAInsertingAction
        /// <summary>
        /// A is idle or cancelled, B waits for the first point from pgAction, C has a
        /// length-and-angle action running after at least one vertex, and E is set once the
        /// polyline has been committed.
        /// </summary>
        enum ActionState { A, B, C, D, E}
        private ActionState state;
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Vertices collected so far, in input order. A point equal to the last vertex is never
        /// appended.
        /// </summary>
        private List<IxtadorPoint> vList;
        private PointGettingAction pgAction;
        /// <summary>
        /// Only the most recent length-and-angle action is kept; each completion replaces it with a
        /// new one.
        /// </summary>
        private LengthAndAngleGettingAction lgAction;

        /// <summary>
        /// These context-menu entries are created lazily on first use and reused, so later calls
        /// add the same instances.
        /// </summary>
        private ContextMenuItemInfo menuItem_UndoPoint;
        private ContextMenuItemInfo menuItem_End;
        /// <summary>
        /// Last acquired point, which is passed to the next length-and-angle action as its base
        /// point.
        /// </summary>
        private IxtadorPoint tempPoint;
        #endregion

        #region public members of class PolylineLAInsertingAction
        /// <summary>
        /// Starts in state A with an empty vertex list; the receiver only arrives in Initialize.
        /// </summary>
        public PolylineLAInsertingAction()
        {
            this.state = ActionState.A;
            this.vList = new List<IxtadorPoint>();
        }

        /// <summary>
        /// 새로운 폴리선의 항목이 완료된 시점을 알리는 이벤트임
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Draws the committed segments between consecutive vertices and, in state C, a rubber-band
        /// segment from the last vertex to the point the length-and-angle action currently holds.
        /// With vertices (0,0), (10,0) and (10,5), the loop draws two lines and the preview adds a
        /// third.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);

            if (this.vList.Count > 1)
            {
                for (int i = 0; i < this.vList.Count - 1; i++)
                {
                    graphics.DrawLine(this.vList[i].X, this.vList[i].Y,
                                  this.vList[i + 1].X, this.vList[i + 1].Y);
                }
            }

            // State C is only entered after a vertex has been added, so vList[Count - 1] exists
            // here.
            if(this.state == ActionState.C)
            {
                graphics.DrawLine(
                    this.vList[this.vList.Count - 1].X, 
                    this.vList[this.vList.Count - 1].Y,
                    this.lgAction.AcquiredPoint.X,
                    this.lgAction.AcquiredPoint.Y);
            }
        }

        /// <summary>
        /// Offers End only when there are more than two vertices, because that path closes the
        /// polyline. Offers the entry bound to InnerAction_UndoPoint once there are at least two
        /// vertices, which is enough for an open polyline.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
                throw new IxtadorException("menus 인자가 null 입니다.");

            if (this.menuItem_UndoPoint == null)
                this.menuItem_UndoPoint = new ContextMenuItemInfo("제자리로",
                                                                  "이전 좌표로 돌아갑니다.", InnerAction_UndoPoint);

            if (this.menuItem_End == null)
                this.menuItem_End = new ContextMenuItemInfo("종료",
                                                            "폴리선을 그리는 명령을 종료합니다.", InnerAction_End);

            if(this.vList.Count > 2)
                menus.Add(this.menuItem_End);

            if (this.vList.Count > 1)
                menus.Add(this.menuItem_UndoPoint);
        }

        /// <summary>
        /// 선을 그리기 위한 명령어를 초기화 작업을 하는 함수임
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new IxtadorException("actReceiver 가 null 입니다.");

            this.actionReceiver = actReceiver;

            this.pgAction = this.actionReceiver.CreatePointGettingAction();
            this.pgAction.Tooltip = this.actionReceiver.GetLocalizeString("End");
            // Pushing makes the sub-action active on the receiver;
            // InnerAction_PointGettingCompleted removes it again.
            this.actionReceiver.PushAction(this.pgAction);
            this.pgAction.Initialize(this.actionReceiver);
            this.pgAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(InnerAction_PointGettingCompleted);

            this.state = ActionState.B;
        }

        /// <summary>
        /// Key 다운 이벤트
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new IxtadorException("keyEventArgs 가 null 입니다.");

            // Escape and Enter behave the same way. Before any vertex exists they cancel the
            // command; afterwards they commit what has been entered as an open polyline.
            if (keyEventArgs.KeyCode == Keys.Escape || keyEventArgs.KeyCode == Keys.Enter)
            {
                if (this.state == ActionState.B)
                {
                    Terminate();
                    keyEventArgs.Handled = true;
                }
                else if (this.state == ActionState.C)
                {
                    // 길이 & 각도로 그리는 액션의 그리기를 중단한다.
                    this.lgAction.Terminate();

                    // A single vertex makes no polyline, so in that case the command ends without
                    // adding a shape but still reports completion.
                    if(this.vList.Count > 1)
                    {
                        // 입력 받은 새로운 폴리선을 생성하여 Canvas에 추가한다.
                        IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polyline.Vertices.AddRange(this.vList);
                        // Issuing a token before AddNewShapes and returning it afterwards groups
                        // the insertion into one undoable step labelled Insert Polyline.
                        ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "Insert Polyline");
                        this.actionReceiver.AddNewShapes(polyline);
                        this.actionReceiver.UndoRedoStack.ReturnToken(token);
                        // The new polyline becomes the only selected shape.
                        this.actionReceiver.ClearSelectedShapes();
                        this.actionReceiver.AddToSelectedShapes(polyline);
                        this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    }

                    // 폴리선 입력 완료 이벤트 발생시킴
                    if (this.ActionCompleted != null)
                        this.ActionCompleted(this, new ActionResultEventArgs());

                    // In state E, a later Terminate stops neither sub-action.
                    this.state = ActionState.E;
                    keyEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// 사용하지 않는 메서드
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new IxtadorException("keyEventArgs 가 null 입니다.");

            // Every key release is marked handled and has no other effect.
            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 다운 이벤트
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            // Only left presses are marked handled; other buttons are left for the caller.
            if (mouseEventArgs.Button == MouseButtons.Left)
                mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 이동 이벤트
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            // Each move repaints the action layers so that the rubber-band segment drawn in Draw
            // follows the current point.
            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 업 이벤트
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            mouseEventArgs.Handled = true;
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
            // Stops whichever sub-action the state says is live, then reports completion with args
            // built from true, whereas the finishing paths use the parameterless constructor. The
            // state is not changed here.
            if (this.state == ActionState.B)
            {
                this.pgAction.Terminate();
            }
            else if (this.state == ActionState.C)
            {
                // 길이 & 각도로 그리는 액션 취소
                this.lgAction.Terminate();
            }

            if (this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handles the first point. The point-getting action is removed whether or not it was
        /// cancelled. On success the point becomes the first vertex and a length-and-angle action
        /// starts from it; on cancel the state drops to A and no vertex is recorded.
        /// </summary>
        private void InnerAction_PointGettingCompleted(object sender, ActionResultEventArgs args)
        {
            this.actionReceiver.RemoveAction(this.pgAction);

            if (!args.IsCanceled)
            {
                tempPoint = this.pgAction.AcquiredPoint.ToIxtadorPoint();

                this.vList.Add(tempPoint);

                this.lgAction = this.actionReceiver.CreateLengthAndAngleGettingAction();
                this.lgAction.LengthAndAngleTooltip = this.actionReceiver.GetLocalizeString("Length & Angle");
                this.actionReceiver.PushAction(this.lgAction);
                this.lgAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(LgAction_ActionCompleted);

                // ptUndoList carries only the latest vertex into the new sub-action.
                List<IxtadorPoint> ptUndoList = new List<IxtadorPoint>();
                ptUndoList.Add(this.vList[(this.vList.Count - 1)].ToIxtadorPoint());

                // Each vertex becomes a Center snap point that refers to a temporary polyline over
                // the current vertices. At this step there is one vertex, so there is one snap
                // point.
                List<ObjectSnapPoint> OsList = new List<ObjectSnapPoint>();
                IxtadorPolyline lineCenter = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                lineCenter.Vertices.AddRange(this.vList.ToArray());
                
                for (int i = 0; i < this.vList.Count; ++i)
                {
                    OsList.Add(new ObjectSnapPoint(
                        this.vList[i].ToIxtadorPoint(), lineCenter, ObjectSnappingTypes.Center));
                }
                this.lgAction.Initialize(this.actionReceiver, this.tempPoint, ptUndoList, OsList);
                this.state = ActionState.C;
            }
            else
                this.state = ActionState.A;
        }

        /// <summary>
        /// Handles each further vertex. The acquired point is appended unless it equals the last
        /// vertex, so for (0,0), (10,0) and an input of (10,0), vList stays at two entries. A new
        /// length-and-angle action is then chained from that point. On cancel the state drops to A
        /// and no new action starts.
        /// </summary>
        private void LgAction_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            this.actionReceiver.RemoveAction(this.lgAction);

            if (!args.IsCanceled)
            {
                this.tempPoint = this.lgAction.AcquiredPoint.ToIxtadorPoint();

                // vList cannot be empty here, because state C is entered only after the first
                // vertex is added; the check guards the index below.
                if (this.vList.Count > 0)
                {
                    if (!this.vList[this.vList.Count - 1].Equals(this.tempPoint))
                    {
                        this.vList.Add(this.tempPoint);
                    }
                }

                this.lgAction = this.actionReceiver.CreateLengthAndAngleGettingAction();
                this.lgAction.LengthAndAngleTooltip = this.actionReceiver.GetLocalizeString("Length & Angle");
                this.actionReceiver.PushAction(this.lgAction);
                this.lgAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(LgAction_ActionCompleted);

                List<IxtadorPoint> ptUndoList = new List<IxtadorPoint>();
                ptUndoList.Add(this.vList[(this.vList.Count - 1)].ToIxtadorPoint());

                // Unlike the first step, these snap points use the EndPoint type, one per vertex,
                // all referring to a fresh polyline built from the current list.
                List<ObjectSnapPoint> OsList = new List<ObjectSnapPoint>();
                IxtadorPolyline lineEnd = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                lineEnd.Vertices.AddRange(this.vList.ToArray());
                for (int i = 0; i < this.vList.Count; ++i)
                {
                    OsList.Add(new ObjectSnapPoint(
                        this.vList[i].ToIxtadorPoint(), lineEnd, ObjectSnappingTypes.EndPoint));
                }
                this.lgAction.Initialize(this.actionReceiver, this.tempPoint, ptUndoList, OsList);
                this.state = ActionState.C;
            }
            else
                this.state = ActionState.A;
        }

        /// <summary>
        /// Bound to the context entry that appears once two vertices exist. In state B it cancels
        /// through Terminate. In state C it stops lgAction, commits the vertices as an open
        /// polyline when there are at least two, raises ActionCompleted and moves to E.
        /// </summary>
        private void InnerAction_UndoPoint(object sender, System.EventArgs e)
        {
            if (this.state == ActionState.B)
            {
                this.Terminate();
            }
            else if (this.state == ActionState.C)
            {
                // 길이 & 각도로 그리는 액션의 그리기를 중단한다.
                this.lgAction.Terminate();

                if (this.vList.Count > 1)
                {
                    // 지금까지 입력 받은 좌표로 열린 폴리선을 만들어 Canvas에 추가한다.
                    IxtadorPolyline openPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    openPolyline.Vertices.AddRange(this.vList);
                    ActionToken undoToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "Insert Polyline");
                    this.actionReceiver.AddNewShapes(openPolyline);
                    this.actionReceiver.UndoRedoStack.ReturnToken(undoToken);
                    this.actionReceiver.ClearSelectedShapes();
                    this.actionReceiver.AddToSelectedShapes(openPolyline);
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }

                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());

                this.state = ActionState.E;
            }
        }

        /// <summary>
        /// With more than two vertices and a length-and-angle action live, commits the vertices as
        /// a closed polyline in one undo step, selects it and finishes in state E. With fewer
        /// vertices, or in any other state, nothing changes.
        /// </summary>
        private void InnerAction_End(object sender, System.EventArgs e)
        {
            if(this.vList.Count > 2)
            {
                if (this.state == ActionState.C)
                {
                    // 길이 & 각도로 그리는 액션의 그리기를 중단한다.
                    this.lgAction.Terminate();

                    // 입력 받은 새로운 폴리선을 생성하여 Canvas에 추가한다.
                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    polyline.Vertices.AddRange(this.vList);
                    // Closed joins the last vertex back to the first, so three vertices yield a
                    // triangle.
                    polyline.Closed = true;
                    ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "Insert Polyline");
                    this.actionReceiver.AddNewShapes(polyline);
                    this.actionReceiver.UndoRedoStack.ReturnToken(token);
                    this.actionReceiver.ClearSelectedShapes();
                    this.actionReceiver.AddToSelectedShapes(polyline);
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    // 폴리선 입력 완료 이벤트 발생시킴
                    if (this.ActionCompleted != null)
                        this.ActionCompleted(this, new ActionResultEventArgs());

                    this.state = ActionState.E;
                }
            }
        }
        #endregion

        #region Dispose pattern implementation
        private bool disposed = false;
        /// <summary>
        /// On the first explicit call, disposes only the latest lgAction; pgAction is not disposed
        /// here. The flag is set on every call, so repeat calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.disposed == false)
            {
                if (disposing == true)
                {
                    if(this.lgAction != null)
                        this.lgAction.Dispose();
                }
            }
            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
