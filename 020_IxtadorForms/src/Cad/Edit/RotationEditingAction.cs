/*
 * Gets a rotation angle by handing the work to a child angle-getting action that the receiver
 * creates, and reports that angle through RotationAngle and its events. Initialize must run before
 * any other member is used, because it sets the receiver and the child. The two-point constructor
 * supplies the reference and rotation points that Initialize passes on. Initialize pushes the
 * child onto the receiver and subscribes to its completion. Each mouse move copies the child's
 * current angle and raises PreviewRequested. The child's uncancelled completion, Escape and
 * Terminate all raise ActionCompleted.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// 旋转角度编辑动作
    /// </summary>
    public class RotationEditingAction: IAction
    {
        #region Data

        /// <summary>
        /// Set only by Initialize; it is used to push and remove the child, to redraw and to look
        /// up localized text, so it is null until Initialize runs.
        /// </summary>
        IActionReceiver m_activeReceiver;

        /// <summary>
        /// Passed unchanged to the child as its reference point.
        /// </summary>
        IxtadorPoint m_reference;

        /// <summary>
        /// Initialize gives the child a Clone of this point, not this reference itself.
        /// </summary>
        IxtadorPoint m_rotationPoint;

        /// <summary>
        /// Created anew by the receiver on each Initialize call and pushed onto the receiver so it
        /// gets input ahead of this action.
        /// </summary>
        AngleGettingAction m_angleGettingAction;

        /// <summary>
        /// Zeroed by Initialize and by Escape, then overwritten from the child on every mouse move
        /// and when the child completes.
        /// </summary>
        float m_rotationAngle;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// 构造函数
        /// </summary>
        public RotationEditingAction()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="referencePoint">参考点</param>
        /// <param name="rotationPoint">旋转点</param>
        public RotationEditingAction(IxtadorPoint referencePoint, IxtadorPoint rotationPoint)
        {
            this.m_reference = referencePoint;
            this.m_rotationPoint = rotationPoint;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 预览命令请求事件
        /// </summary>
        public event EventHandler<EventArgs> PreviewRequested;

        /// <summary>
        /// 旋转角度
        /// </summary>
        public float RotationAngle => this.m_rotationAngle;

        #endregion

        #region Attributes

        /// <summary>
        /// The child is removed from the receiver whether or not it was cancelled; on cancel
        /// nothing else happens, so RotationAngle keeps the value from the last mouse move.
        /// </summary>
        private void angleGettingActionActionCompleted(object sender, ActionResultEventArgs argsResult)
        {
            // 释放事件
            this.m_activeReceiver.RemoveAction(this.m_angleGettingAction);

            // Only an uncancelled result stores the child's final angle, redraws the shape layers
            // and completes this action.
            if (!argsResult.Cancel)
            {
                // 获取参数
                this.m_rotationAngle = this.m_angleGettingAction.AcquiredAngle;

                // 重绘
                this.m_activeReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                // 抛出完成事件
                if (this.ActionCompleted != null)
                {
                    // Default result arguments, the same as the Escape path uses.
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// 动作完成事件
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 绘制图形
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// 附着到右键菜单
        /// </summary>
        /// <param name="menus">菜单目录</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="actReceiver">动作接收者</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (null == actReceiver)
            {
                // Rejects a null receiver before any state is set.
                throw new ArgumentNullException(Strings.ArgumentIsNull);
            }

            // Stored first because every later step here goes through the receiver.
            this.m_activeReceiver = actReceiver;

            // 新建角度获取工具
            this.m_angleGettingAction = this.m_activeReceiver.CreateAngleGettingAction();

            // 捕获鼠标按下事件
            this.m_activeReceiver.PushAction(this.m_angleGettingAction);

            // 克隆旋转点
            IxtadorPoint rotationPointClone = this.m_rotationPoint.Clone();

            // 订阅角度动作完成事件
            this.m_angleGettingAction.ActionCompleted += this.angleGettingActionActionCompleted;

            // 给子动作赋信息
            this.m_angleGettingAction.Initialize(this.m_activeReceiver, this.m_reference, rotationPointClone);

            // 显示角度大小
            this.m_angleGettingAction.ShowEndPointDirection = true;

            // 添加提示信息
            this.m_angleGettingAction.AngleTooltip = this.m_activeReceiver.GetLocalizeString(Strings.InitReferencePoint);

            // Reset last, so a reused instance starts from zero until the first mouse move.
            this.m_rotationAngle = 0.0f;
        }

        /// <summary>
        /// 键盘按下后的动作
        /// </summary>
        /// <param name="keyEventArgs">键盘事件参数</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Escape ends the child, zeroes the angle, raises ActionCompleted and redraws only the
            // action layers.
            if (null == keyEventArgs)
            {
                throw new ArgumentNullException(Strings.ArgumentIsNull);
            }

            // 判断按键是否为Esc
            if (Keys.Escape == keyEventArgs.KeyCode)
            {
                // 结束子动作
                this.m_angleGettingAction.Terminate();

                // 重置
                this.m_rotationAngle = 0.0f;

                // 抛出完成事件
                if (this.ActionCompleted != null)
                {
                    // Raised with the angle already zero, so handlers reading RotationAngle see 0.
                    this.ActionCompleted(this, new ActionResultEventArgs());
                }

                // 重绘
                this.m_activeReceiver.Invalidate(InvalidateViewLevels.ActionLayers);

                // 标记按键事件已处理
                keyEventArgs.Handled = true;

                // Marking the key handled and returning keeps the Delete check below from running.
                return;
            }

            // 按删除键
            if (Keys.Delete == keyEventArgs.KeyCode)
            {
                // 标记按键事件已处理
                keyEventArgs.Handled = true;

                // Delete is swallowed with no other effect.
                return;
            }
        }

        /// <summary>
        /// 键盘抬起的动作
        /// </summary>
        /// <param name="keyEventArgs">键盘事件参数</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 鼠标按键按下
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Only validates the argument; the click itself is left to the child action.
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ArgumentIsNull);
            }
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            // Moves must arrive after Initialize, since the child and receiver are read below.
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ArgumentIsNull);
            }

            // 更新旋转角度
            this.m_rotationAngle = this.m_angleGettingAction.AcquiredAngle;

            // Subscribers reading RotationAngle now get the live angle, for example 30 if the
            // child currently reports 30.
            if (this.PreviewRequested != null)
            {
                this.PreviewRequested(this, EventArgs.Empty);
            }

            // 重绘
            this.m_activeReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 鼠标按键抬起
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // Validated before the event is marked handled.
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ArgumentIsNull);
            }

            // 标记事件已处理
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 鼠标滚轮滚动
        /// </summary>
        /// <param name="mouseEventArgs">鼠标事件参数</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 结束动作
        /// </summary>
        public void Terminate()
        {
            // 结束子动作
            this.m_angleGettingAction.Terminate();

            // 抛出回车动作
            if (this.ActionCompleted != null)
            {
                // Unlike the Escape path, which uses default arguments, this passes two flags, and
                // the angle is not reset, so RotationAngle keeps its last value.
                this.ActionCompleted(this, new ActionResultEventArgs(true, false));
            }

            // 重绘
            this.m_activeReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        #endregion
    }
}
