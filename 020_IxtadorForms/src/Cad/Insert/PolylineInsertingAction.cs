/*
 * Collects polyline vertices by pushing a fresh point-getting sub-action for each one. Each
 * completed pick appends a clone of the point, unless it equals the last vertex, and starts the
 * next pick at once, offering all vertices collected so far as end-point snap targets. Draw
 * previews the collected edges plus an edge from the last vertex to the picker's current point.
 * Enter, Escape or the end menu build an open polyline from two or more vertices, and the close
 * menu builds a closed one from three or more. Each is added under an undo/redo token and
 * selected. With fewer vertices, Enter or Escape quits as cancelled. m_polylineState records
 * whether a pick is live, so the ending paths know whether to cancel it.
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
    /// 线段插入事件的处理
    /// </summary>
    public class PolylineInsertingAction : IAction
    {
        /// <summary>
        /// Only PointGet is ever tested; the other assigned values just mean no pick is live.
        /// </summary>
        private enum PolyLineState
        {
            Beginning, //起点获取状态
            PointGet,  //顶点获取过程
            Ended, //插入结束
            End,
        }

        #region 私有变量
        /// <summary>
        /// 折线插入的状态
        /// </summary>
        private PolyLineState m_polylineState;

        /// <summary>
        /// 线段顶点的获取
        /// </summary>
        private PointGettingAction m_pointGetAction;

        /// <summary>
        /// Action接口指针
        /// </summary>
        private IActionReceiver m_actionReceiver;

        /// <summary>
        /// 折线的顶点集合
        /// </summary>
        private List<IxtadorPoint> m_pointList;

        /// <summary>
        /// 闭合折线的菜单
        /// </summary>
        private ContextMenuItemInfo m_UndoMenu = null;

        /// <summary>
        /// 折线结束菜单
        /// </summary>
        private ContextMenuItemInfo m_EndMenu = null;

        /// <summary>
        /// 动作完成时的事件
        /// </summary>
        private EventHandler<ActionResultEventArgs> m_actionComplete;

        #endregion
               
        /// <summary>
        /// 构造函数
        /// </summary>
        public PolylineInsertingAction()
        {
            // The state stays Beginning until Initialize starts the first pick.
            m_polylineState = PolyLineState.Beginning;
            m_pointList = new List<IxtadorPoint>();
        }

        /// <summary>
        /// 闭合折线的菜单
        /// </summary>
        private void OnUndoMenuClick(object sender, EventArgs e)
        {
            // Closing needs at least three vertices, the same threshold that shows the menu item;
            // with fewer, the click does nothing and picking goes on.
            if (m_pointList.Count > 2)
            {
                m_pointGetAction.Terminate();// 取消顶点获取行为
                IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                polyline.Vertices.AddRange(m_pointList);
                // Closed joins the last vertex back to the first, so the closing edge is not
                // stored as an extra point.
                polyline.Closed = true;
                //添加Undo/Redo的会恢复令牌
                ActionToken undoRedoToken = m_actionReceiver.UndoRedoStack.IssueNewToken(m_actionReceiver.CanvasId, IxtadorCommandNames.Undo_PolylineInsert);
                //添加Shape，修改Undo/Redo会恢复令牌，记录会恢复信息，最后该会退令牌
                m_actionReceiver.AddNewShapes(polyline);
                m_actionReceiver.UndoRedoStack.ReturnToken(undoRedoToken);
                m_actionReceiver.ClearSelectedShapes();

                //发出插入线段事件消息
                m_actionReceiver.AddToSelectedShapes(polyline);
                m_actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                if (m_actionComplete != null)
                {
                    m_actionComplete(this, new ActionResultEventArgs());
                }
                // Setting End stops a later Terminate or menu click from cancelling the
                // already-cancelled picker again.
                m_polylineState = PolyLineState.End;
            }
        }

        /// <summary>
        /// 折线插入结束的菜单
        /// </summary>
        private void OnEndMenuClick(object sender, EventArgs e)
        {
            // This acts only while a pick is live, so after the insert has ended the item does
            // nothing.
            if (m_polylineState == PolyLineState.PointGet)
            {
                m_pointGetAction.Terminate();// 取消顶点获取行为
                // Two vertices are the minimum for an open polyline. With fewer, completion is
                // still raised but no shape is added.
                if (m_pointList.Count > 1)
                {
                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    polyline.Vertices.AddRange(m_pointList);
                    polyline.Closed = false;
                    //添加Undo/Redo的会恢复令牌
                    ActionToken undoRedoToken = m_actionReceiver.UndoRedoStack.IssueNewToken(m_actionReceiver.CanvasId, IxtadorCommandNames.Undo_PolylineInsert);
                    //添加Shape，修改Undo/Redo会恢复令牌，记录会恢复信息，最后该会退令牌
                    m_actionReceiver.AddNewShapes(polyline);
                    m_actionReceiver.UndoRedoStack.ReturnToken(undoRedoToken);
                    m_actionReceiver.ClearSelectedShapes();

                    //发出插入线段事件消息
                    m_actionReceiver.AddToSelectedShapes(polyline);
                    m_actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
                if (m_actionComplete != null)
                {
                    m_actionComplete(this, new ActionResultEventArgs());
                }
                m_polylineState = PolyLineState.End;
            }
        }

        /// <summary>
        /// 指示动作执行完毕的事件
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { m_actionComplete += value; }
            remove { m_actionComplete -= value; }
        }

        /// <summary>
        /// 绘制临时线条
        /// </summary>
        /// <param name="graphics">绘制对象</param>
        public void Draw(IShapeDraw graphics)
        {
            // Nothing is drawn before Initialize creates a picker, or before the first vertex
            // exists.
            if (m_pointGetAction != null)
            {
                if (m_pointList.Count > 0)
                {
                    //设置过程绘制的颜色
                    graphics.SetDrawingColor(m_actionReceiver.Environment.InsertingShapeColor);

                    //m_pointList里面的顶点，顶点与顶点之间绘制线段
                    for (int i = 0; i + 1 < m_pointList.Count; i++)
                    {
                        // For vertices A, B and C this draws A–B and B–C, and the next call draws
                        // C to the cursor.
                        graphics.DrawLine(m_pointList[i].X, m_pointList[i].Y, m_pointList[i + 1].X, m_pointList[i + 1].Y);
                    }
                    //最后一个绘制顶点，与光标点绘制线段
                    graphics.DrawLine(m_pointList[m_pointList.Count - 1].X, m_pointList[m_pointList.Count - 1].Y, m_pointGetAction.Point.X, m_pointGetAction.Point.Y);
                }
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

            // Menu items are built once and reused.
            if (m_UndoMenu == null)
            {
                m_UndoMenu = new ContextMenuItemInfo("PolylineUndo", "闭合折线 ltPolylineClose", OnUndoMenuClick);
            }

            if (m_EndMenu == null)
            {
                m_EndMenu = new ContextMenuItemInfo("PolylineEnd", "结束折线绘制 ltPolylineEnd", OnEndMenuClick);
            }

            // The close item needs three or more vertices and the end item needs two or more, so
            // with a single vertex the menu gets neither.
            if (m_pointList.Count > 2)
            {
                menus.Add(m_UndoMenu);
            }

            if (m_pointList.Count > 1)
            {
                menus.Add(m_EndMenu);
            }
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
            m_actionReceiver = actReceiver;

            // The first pick is initialized without assist or snap points, because there are no
            // vertices yet.
            m_pointGetAction = m_actionReceiver.CreatePointGettingAction();
            m_actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            m_pointGetAction.Initialize(m_actionReceiver);
            m_actionReceiver.PushAction(m_pointGetAction);
            m_pointGetAction.ActionCompleted += this.OnPointGetActionCompleted;
            // PointGet is set last, marking the picker as live for Terminate, KeyDown and the
            // menus.
            m_polylineState = PolyLineState.PointGet;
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
            // Enter and Escape behave the same: both finish the current polyline.
            if (keyEventArgs.KeyCode == Keys.Escape ||keyEventArgs.KeyCode == Keys.Enter)
            {
                if (m_pointList.Count > 1)
                {
                    // The picker is cancelled only if one is live, so a finished or quit insert is
                    // not cancelled twice.
                    if (m_polylineState == PolyLineState.PointGet)
                    {
                        m_pointGetAction.Terminate();// 取消顶点获取行为
                    }
                    // Beginning marks that no pick is live, so a later Terminate skips the picker.
                    m_polylineState = PolyLineState.Beginning;

                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    polyline.Vertices.AddRange(m_pointList);
                    polyline.Closed = false;
                    //添加Undo/Redo的会恢复令牌
                    ActionToken undoRedoToken = m_actionReceiver.UndoRedoStack.IssueNewToken(m_actionReceiver.CanvasId, IxtadorCommandNames.Undo_PolylineInsert);
                    //添加Shape，修改Undo/Redo会恢复令牌，记录会恢复信息，最后该会退令牌
                    m_actionReceiver.AddNewShapes(polyline);
                    m_actionReceiver.UndoRedoStack.ReturnToken(undoRedoToken);
                    m_actionReceiver.ClearSelectedShapes();

                    //发出插入线段事件消息
                    m_actionReceiver.AddToSelectedShapes(polyline);
                    m_actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    if (m_actionComplete != null)
                    {
                        m_actionComplete(this, new ActionResultEventArgs());
                    }                    
                    keyEventArgs.Handled = true;
                }
                else
                {
                    // With zero or one vertex there is no edge to keep, so the command quits as
                    // cancelled and adds nothing.
                    this.QuitCommand();
                    keyEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// 响应按键相应
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }            
            // Every key release is marked handled, whatever the key.
            keyEventArgs.Handled = true;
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
            if (mouseEventArgs.Button==MouseButtons.Left)
            {
                // Only left-button presses are marked handled here.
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
            // Each move repaints only the action layers, so the edge to the cursor follows it.
            m_actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 鼠标放开事件
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Every mouse release is marked handled, whatever the button.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 结束插入行为时的过程
        /// </summary>
        public void Terminate()
        {
            // Terminate turns no collected vertices into a shape; it cancels a live pick, reports
            // a cancelled completion, and repaints only the action layers.
            if (m_polylineState == PolyLineState.PointGet)
            {
                m_pointGetAction.Terminate();// 取消顶点获取行为
            }
            if (m_actionComplete != null)
            {
                m_actionComplete(this, new ActionResultEventArgs(true));
            }
            m_actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Quits with fewer than two vertices: the pending vertex pick is cancelled and no shape
        /// is made.
        /// </summary>
        private void QuitCommand()
        {
            if (m_polylineState == PolyLineState.PointGet)
            {
                m_pointGetAction.Terminate();
            }
            // Beginning marks that no pick is live, so a following Terminate does not cancel the
            // picker again.
            m_polylineState = PolyLineState.Beginning;
            if (m_actionComplete != null)
            {
                m_actionComplete(this, new ActionResultEventArgs(true));
            }
            m_actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 点获取行为完成时的过程
        /// </summary>
        private void OnPointGetActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The finished picker leaves the stack in both outcomes. On cancel no new pick starts,
            // so vertex collection stops.
            m_actionReceiver.RemoveAction(m_pointGetAction);
            if (!e.Cancelled)
            {
                if (m_pointList.Count > 0)// 存在图元点
                {
                    // A click on the last vertex adds nothing. For example, with vertices (0,0)
                    // and (5,5), a click at (5,5) keeps two vertices, but a new pick still starts.
                    if (!m_pointList[m_pointList.Count - 1].IsEqual(m_pointGetAction.Point))
                    {
                        m_pointList.Add(m_pointGetAction.Point.Clone());
                    }
                }
                else
                {                    
                    m_pointList.Add(m_pointGetAction.Point.Clone());
                }
                // A new picker is made for each vertex, and the state stays PointGet throughout.
                m_pointGetAction = m_actionReceiver.CreatePointGettingAction();
                m_actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
                m_pointGetAction.ActionCompleted += OnPointGetActionCompleted;

                List<IxtadorPoint> assistPoints = new List<IxtadorPoint>();
                // The last vertex is the single assist point for the next pick.
                assistPoints.Add(m_pointList[m_pointList.Count - 1].Clone());
                //设置吸附形状
                List<ObjectSnapPoint> motionSnapPoints = new List<ObjectSnapPoint>();
                // This temporary polyline over the current vertices is only the owner shape
                // attached to each snap point; it is not added to the canvas.
                IxtadorPolyline lastPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                lastPolyline.Points.AddRange(m_pointList.ToArray());
                for (int i = 0; i < m_pointList.Count; i++)
                {                    
                    // Every collected vertex, including the first, can be snapped to as an end
                    // point, so the user can snap back to the start.
                    motionSnapPoints.Add(new ObjectSnapPoint(m_pointList[i].Clone(), lastPolyline, ObjectSnappingTypes.EndPoint));
                }
                m_pointGetAction.Initialize(m_actionReceiver, assistPoints, motionSnapPoints);
                // The picker's point starts on the last vertex, so the preview edge in Draw has
                // zero length until the cursor moves.
                m_pointGetAction.Point.CopyFrom(m_pointList[m_pointList.Count - 1]);

                // The picker is pushed only after it is fully set up, so it never receives input
                // half-configured.
                m_actionReceiver.PushAction(m_pointGetAction);
            }
        }
    }
}
