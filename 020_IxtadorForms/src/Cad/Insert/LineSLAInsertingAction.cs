/*
 * Draws straight line segments in two stages: a point-getting sub-action picks the start point,
 * then a length-and-angle sub-action supplies a length and an angle, from which the end point is
 * computed. Each sub-action is pushed onto the receiver and created, initialized and subscribed
 * here. When it completes, it is removed in the completion handlers and its result is read there.
 * m_insertState records which sub-action is live, so Draw, Terminate and EndInserting know which
 * one to act on. Each finished line is added to the canvas inside an undo/redo token. In
 * continuous mode, the default, each line's end point becomes the next start, so a chain is drawn
 * until Enter, Escape or the context-menu item ends the insert.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// SLA图直线插入事件的处理
    /// </summary>
    public partial class LineSLAInsertingAction : IAction, IDisposable
    {
        /// <summary>
        /// 指示插入动作是否处理结束
        /// </summary>
        private enum InsertState
        {
            /// <summary>
            /// 线段绘制结束，结束阶段自行执行
            /// </summary>
            Ended,
            /// <summary>
            /// 线段起始点的获取
            /// </summary>
            BeginPointGet,
            /// <summary>
            /// 线段长度和角度的获取
            /// </summary>
            LengthAngleGet,

           
            
        }

      

        #region 私有成员变量   

        /// <summary>
        /// 线段的起点
        /// </summary>
        private IxtadorPoint m_beginPoint;

        /// <summary>
        /// 线段的长度
        /// </summary>
        private float m_length;

        /// <summary>
        /// 线段的角度
        /// </summary>
        private float m_angle;        

        /// <summary>
        /// 线段起点的获取
        /// </summary>
        private PointGettingAction m_beginPointGetAction;

        /// <summary>
        /// 线段绘制长度和角度的获取
        /// </summary>
        private LengthAndAngleGettingAction m_lenAngGetAction;

        /// <summary>
        /// Action接口指针
        /// </summary>
        private IActionReceiver m_lisener;

        /// <summary>
        /// 插入动作是否处理结束
        /// </summary>
        private InsertState m_insertState;

        /// <summary>
        /// 上下文菜单项的定义
        /// </summary>
        private ContextMenuItemInfo m_menuItem = null;

        /// <summary>
        /// 指示连续绘制的标识
        /// </summary>
        private bool m_bContinueMode;

        /// <summary>
        /// 绘制的图元集
        /// </summary>
        private List<IxtadorShape> m_drawElemList;

        /// <summary>
        /// 指示动作结束的事件
        /// </summary>
        private EventHandler<ActionResultEventArgs> m_insertCompElv;

        /// <summary>
        /// 资源清理标识
        /// </summary>
        private bool m_bCleanup;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public LineSLAInsertingAction()
        {
            // Continuous chaining is on unless a caller turns it off through ContinuesMode.
            m_bContinueMode = true;
            m_drawElemList = new List<IxtadorShape>();
        }

        /// <summary>
        /// 连续绘制模式
        /// </summary>
        public bool ContinuesMode
        {
            // This value is read when a line completes and when the context menu is built, so
            // changing it mid-insert affects the next finished line and the next menu.
            get { return m_bContinueMode; }
            set { m_bContinueMode = value; }
        }

        /// <summary>
        /// Starts a new length-and-angle stage anchored at ptStart, skipping the point pick. It is
        /// called with a finished line's end point to chain the next segment, or with the unchanged
        /// start after a zero-length result so the user retries from the same place.
        /// </summary>
        private void ContinuousMode(IxtadorPoint ptStart)
        {
            m_beginPoint = ptStart;
            m_lenAngGetAction = m_lisener.CreateLengthAndAngleGettingAction();
            m_lisener.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            m_lisener.PushAction(m_lenAngGetAction);
            // The handler is attached before Initialize, so a completion raised during
            // initialization is still seen.
            m_lenAngGetAction.ActionCompleted += TwoPointsMode_LengthAngGetCompleted;

            List<IxtadorPoint> shpPoints = new List<IxtadorPoint>();
            shpPoints.Add(m_beginPoint.Clone());
            m_lenAngGetAction.Initialize(m_lisener, m_beginPoint, shpPoints);
            // The state changes only after the sub-action is set up, because Draw starts reading
            // m_lenAngGetAction as soon as the state is LengthAngleGet.
            m_insertState = InsertState.LengthAngleGet;
        }

        /// <summary>
        /// 行为执行完毕时的事件
        /// </summary>
        void TwoPointsMode_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The picker leaves the action stack whether or not it was cancelled. On cancel
            // nothing else happens, and the state stays BeginPointGet.
            m_lisener.RemoveAction(m_beginPointGetAction);
            if (!e.Cancelled)
            {
                //执行Shape的绘制
                m_beginPoint = m_beginPointGetAction.Point.Clone();
                m_lenAngGetAction = m_lisener.CreateLengthAndAngleGettingAction();
                m_lisener.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
                m_lisener.PushAction(m_lenAngGetAction);
                m_lenAngGetAction.ActionCompleted += TwoPointsMode_LengthAngGetCompleted;

                List<IxtadorPoint> shpPoints = new List<IxtadorPoint>();
                shpPoints.Add(m_beginPoint.Clone());
                // The start point and a one-element list holding its clone are handed to the
                // sub-action as the reference for measuring length and angle.
                m_lenAngGetAction.Initialize(m_lisener, m_beginPoint, shpPoints);
                // The sub-action's acquired point is seeded at the start point.
                m_lenAngGetAction.AcquiredPoint.CopyFrom(m_beginPoint);

                //单线段绘制行为设置为长度和角度的获取状态
                m_insertState = InsertState.LengthAngleGet;
            }
        }

        /// <summary>
        /// 长度和角度获取行为执行完毕时的事件
        /// </summary>
        void TwoPointsMode_LengthAngGetCompleted(object sender, ActionResultEventArgs e)
        {
            // The sub-action is removed before its result is read; a cancelled result leaves the
            // state at LengthAngleGet and adds nothing.
            m_lisener.RemoveAction(m_lenAngGetAction);
            if (!e.Cancelled)
            {
                m_length = m_lenAngGetAction.AcquiredLength;
                m_angle = m_lenAngGetAction.AcquiredAngle;

                //计时终点坐标
                IxtadorPoint ptEnd = new IxtadorPoint();
                // The angle goes to Math.Cos and Math.Sin, so it is in radians. For example, start
                // (10,20), length 5 and angle 0 give (15,20), and angle π/2 gives about (10,25).
                ptEnd.X = m_beginPoint.X + (float)(m_length * Math.Cos(m_angle));
                ptEnd.Y = m_beginPoint.Y + (float)(m_length * Math.Sin(m_angle));
                // A zero length puts the end on the start, and such a degenerate line is never
                // added.
                if(!m_beginPoint.IsEqual(ptEnd))
                {
                    //设置直线的两个间端点，*根据命令进行参数
                    IxtadorLine shpLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);                 
                    shpLine.StartPoint.CopyFrom(m_beginPoint);
                    shpLine.EndPoint.X = ptEnd.X;
                    shpLine.EndPoint.Y = ptEnd.Y;
                    //添加Undo/Redo的会恢复令牌
                    ActionToken undoRedoToken = m_lisener.UndoRedoStack.IssueNewToken(m_lisener.CanvasId, IxtadorCommandNames.Undo_LineInsert);
                    //添加Shape，修改Undo/Redo会恢复令牌，记录会恢复信息，最后该会退令牌
                    m_lisener.AddNewShapes(shpLine);
                    m_lisener.UndoRedoStack.ReturnToken(undoRedoToken);
                    m_lisener.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // Ended is set first; in continuous mode ContinuousMode replaces it at once
                    // with LengthAngleGet.
                    m_insertState = InsertState.Ended;
                    if(m_bContinueMode)
                    {
                        // The new line's end point becomes the next segment's start, which is what
                        // chains the segments into a polyline-like run.
                        ContinuousMode(shpLine.EndPoint);
                    }
                    else
                    {
                        // In single mode the new line becomes the only selection and completion is
                        // reported, which ends the insert after one line.
                        m_lisener.ClearSelectedShapes();
                        m_lisener.AddToSelectedShapes(shpLine);
                        if (m_insertCompElv != null)
                        {
                            m_insertCompElv(this, new ActionResultEventArgs());
                        }
                    }
                }
                else
                {
                    // The zero-length case restarts the length-and-angle stage from the same start
                    // in both modes, so no line is added.
                    ContinuousMode(m_beginPoint);
                }
            }
        }

        /// <summary>
        /// 指示动作执行完毕的事件
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Subscribing uses a compare-exchange loop. It reads the current delegate, builds the
            // combined one, and stores it only if the field is still unchanged, retrying
            // otherwise. This way concurrent subscribers cannot overwrite each other's handlers.
            add
            {
                EventHandler<ActionResultEventArgs> _insertCompHandler = m_insertCompElv;
                EventHandler<ActionResultEventArgs> _assumedInsertCompHandler;

                do
                {
                    _assumedInsertCompHandler = _insertCompHandler;
                    EventHandler<ActionResultEventArgs> _newInsertCompHandler = (EventHandler<ActionResultEventArgs>)Delegate.Combine(_assumedInsertCompHandler, value);
                    _insertCompHandler = System.Threading.Interlocked.CompareExchange(ref m_insertCompElv, _newInsertCompHandler, _assumedInsertCompHandler);
                } while (_insertCompHandler != _assumedInsertCompHandler);

            }
            // Removal uses the same retry loop with Delegate.Remove, so a concurrent add or remove
            // is not lost.
            remove
            {
                EventHandler<ActionResultEventArgs> _insertCompHandler = m_insertCompElv;
                EventHandler<ActionResultEventArgs> _assumedInsertCompHandler;
                do
                {
                    _assumedInsertCompHandler = _insertCompHandler;
                    EventHandler<ActionResultEventArgs> _newInsertCompHandler = (EventHandler<ActionResultEventArgs>)Delegate.Remove(_assumedInsertCompHandler, value);
                    _insertCompHandler = System.Threading.Interlocked.CompareExchange(ref m_insertCompElv, _newInsertCompHandler, _assumedInsertCompHandler);
                } while (_insertCompHandler != _assumedInsertCompHandler);
            }
        }

        /// <summary>
        /// 绘制临时线条
        /// </summary>
        /// <param name="graphics">绘制对象</param>
        public void Draw(IShapeDraw graphics)
        {
            // This dereferences m_lisener, so Draw must not run before Initialize. The colour is
            // set in every state, but a line is drawn only while the length and angle are being
            // acquired.
            graphics.SetDrawingColor(m_lisener.Environment.InsertingShapeColor);

            if (m_insertState == InsertState.LengthAngleGet)
            {
                // The live length and angle are written back to the fields, and the same formula
                // as the completion handler is used, so the preview matches the line that will be
                // committed.
                m_length = m_lenAngGetAction.AcquiredLength;
                m_angle = m_lenAngGetAction.AcquiredAngle;
                       
                float nX = m_beginPoint.X + (float)(m_length * Math.Cos(m_angle));
                float nY = m_beginPoint.Y + (float)(m_length * Math.Sin(m_angle));
                graphics.DrawLine(m_beginPoint.X, m_beginPoint.Y,nX, nY);
            }
        }


        /// <summary>
        /// 添加命令至上下文菜单
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }

            // The end item is offered only in continuous mode; single mode ends by itself after
            // one line.
            if (m_bContinueMode)
            {
                if (m_menuItem == null)
                {
                    // The item is built on first use and the same instance is reused on every
                    // later menu.
                    m_menuItem = new ContextMenuItemInfo("TwoPointsEnding", "结束折线绘制", Onm_menuItemClick);
                }

                menus.Add(m_menuItem);
            }
        }

        private void Onm_menuItemClick(object sender, EventArgs e)
        {
            // The selection is cleared before ending, and the lines already added stay on the
            // canvas.
            m_lisener.ClearSelectedShapes();
            EndInserting();
        }

        /// <summary>
        /// Ends the insert: the live sub-action is cancelled and the lines drawn so far stay.
        /// </summary>
        private void EndInserting()
        {
            // Only the sub-action matching the current state is terminated; in Ended there is
            // nothing to cancel.
            switch (m_insertState)
            {
                case InsertState.BeginPointGet:
                    m_beginPointGetAction.Terminate();
                    break;
                case InsertState.LengthAngleGet:
                    m_lenAngGetAction.Terminate();
                    break;
                default:
                    break;
            }
            m_insertState = InsertState.Ended;
            if (m_insertCompElv != null)
            {
                // Completion is raised with default arguments, unlike Terminate, which passes
                // true.
                m_insertCompElv(this, new ActionResultEventArgs());
            }
            m_lisener.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// 行为接口初始化
        /// </summary>
        /// <param name="actReceiver">IActionReceiver接口的引用</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            m_lisener = actReceiver;
            // The state is set before the picker is created, so Terminate and EndInserting act on
            // the picker from this point on.
            m_insertState = InsertState.BeginPointGet;
            m_beginPointGetAction = m_lisener.CreatePointGettingAction();
            m_lisener.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            m_lisener.PushAction(m_beginPointGetAction);
            m_beginPointGetAction.Initialize(m_lisener);
            m_beginPointGetAction.ActionCompleted += this.TwoPointsMode_ActionCompleted;
        }
        
        /// <summary>
        /// 键盘点击事件
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }           
            // Escape clears the selection and ends the insert in any state.
            if(keyEventArgs.KeyCode == Keys.Escape)
            {
                m_lisener.ClearSelectedShapes();
                EndInserting();
                keyEventArgs.Handled = true;

            }
            // In Ended, Enter does nothing and Handled stays false.
            if (keyEventArgs.KeyCode == Keys.Enter)
            {
                // With no start point picked yet, Enter ends the insert without clearing the
                // selection.
                if(m_insertState==InsertState.BeginPointGet)
                {                    
                    EndInserting();
                    keyEventArgs.Handled = true;
                }else if(m_insertState == InsertState.LengthAngleGet)
                {
                    // While a length is being taken, Enter cancels that segment, and the segments
                    // already added remain.
                    m_lenAngGetAction.Terminate();
                    //高亮线段集合清零
                    m_lisener.ClearSelectedShapes();
                    if (m_insertCompElv != null)
                    {
                        m_insertCompElv(this, new ActionResultEventArgs());
                    }
                    m_lisener.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    m_insertState = InsertState.Ended;
                    keyEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// 响应按键相应
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
           
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Only left-button presses are marked handled; other buttons are left to later
            // handlers.
            if(mouseEventArgs.Button==MouseButtons.Left)
            {
                // 设置处理
                mouseEventArgs.Handled = true;

            }
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Every move repaints only the action layers, so the preview line follows the cursor
            // without redrawing the shapes.
            m_lisener.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 鼠标放开事件
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            
        }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 结束直线绘制行为
        /// </summary>
        public void Terminate()
        {
            // This works like EndInserting, but it leaves m_insertState unchanged, raises
            // completion with true, and does not touch the selection.
            switch (m_insertState)
            {
                case InsertState.BeginPointGet:
                    m_beginPointGetAction.Terminate();
                    break;
                case InsertState.LengthAngleGet:
                    m_lenAngGetAction.Terminate();
                    break;
                
                default:
                    break;
            }
            if (m_insertCompElv != null)
            {
                m_insertCompElv(this, new ActionResultEventArgs(true));
            }
            m_lisener.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// 资源回收
        /// </summary>
        public void Dispose()
        {
            // Cleanup is guarded by m_bCleanup, so a second Dispose does nothing.
            Cleanup(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 资源清理和回收
        /// </summary>
        private void Cleanup(bool disposing)
        {
            if (!m_bCleanup)
            {
                if (disposing)
                {
                    // Only the length-and-angle sub-action is disposed here, and it may be null if
                    // that stage never started.
                    if (m_lenAngGetAction != null)
                    {
                        m_lenAngGetAction.Dispose();
                    }
                }
            }
            // The flag is set even when disposing is false.
            m_bCleanup = true;
        }
    }
}
