/*
 * Wraps one concrete insert action that is chosen at runtime from a factory, and forwards every
 * canvas input, drawing, menu and termination call to it. The two-argument Initialize asks the
 * factory for the inner action, subscribes to its completion and then initializes it with the
 * receiver. Every forwarding method dereferences the inner action, so that Initialize, or setting
 * ShapeInsertAction, must come before any of them. When the inner action completes, OnCompleted
 * raises this wrapper's own event with the wrapper as sender, so listeners never see the concrete
 * action.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// 包含多种形状的插入动作
    /// </summary>
    public class CommonInsertAction : IAction
    {
        #region 私有成员变量

        /// <summary>
        /// 具体插入动作成员
        /// </summary>
        private IAction m_shapeInsertAction;

        /// <summary>
        /// 图元插入动作工厂
        /// </summary>
        private InsertingActionFactory m_insertingActionFactory;
        
        /// <summary>
        /// 动作完成后的事件
        /// </summary>
        private EventHandler<ActionResultEventArgs> m_actionCompleted;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CommonInsertAction(InsertingActionFactory factory)
        {
            // The factory is stored without a check; a null factory only shows up later, as a
            // NullReferenceException when Initialize calls CreateInsertingAction.
            m_insertingActionFactory = factory;
        }

        /// <summary>
        /// 具体插入动作的工厂
        /// </summary>
        public InsertingActionFactory InsertingActionFactory
        {
            get { return m_insertingActionFactory; }
            set { m_insertingActionFactory = value; }
        }

        /// <summary>
        /// 具体的插入动作
        /// </summary>
        public IAction ShapeInsertAction
        {
            get { return m_shapeInsertAction; }
            // Assigning here does not subscribe OnCompleted, so completion of an action set this
            // way is not relayed through this wrapper; only the action built in Initialize is
            // wired up.
            set { m_shapeInsertAction = value; }
        }

        /// <summary>
        /// 指示动作执行完毕的事件
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Handlers live on the wrapper, and they are invoked only by OnCompleted when the
            // inner action completes.
            add { m_actionCompleted += value; }
            remove { m_actionCompleted -= value; }
        }

        /// <summary>
        /// 绘制临时线条
        /// </summary>
        /// <param name="graphics">绘制对象</param>
        public void Draw(IShapeDraw graphics)
        {
            // m_shapeInsertAction starts null, so calling this before Initialize throws a
            // NullReferenceException.
            m_shapeInsertAction.Draw(graphics);
        }

        /// <summary>
        /// 添加命令至上下文菜单
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The argument is checked here so the failure is reported by the wrapper before
            // anything is forwarded.
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }
            m_shapeInsertAction.AppendToContextMenu(menus);
        }
        
        /// <summary>
        /// 返回动作执行完毕时的事件
        /// </summary>       
        private void OnCompleted(object sender, ActionResultEventArgs e)
        {
            if (m_actionCompleted != null)
            {
                // The inner action's sender is dropped and replaced by this wrapper, while its
                // result arguments are passed through unchanged.
                m_actionCompleted(this, e);
            }
        }
        /// <summary>
        /// 不带插入动作类型的方法无法知道插入的动作类型，此方法不应被调用
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {            
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, InsertingAction insertActionType)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            // The factory decides which concrete action handles this insert type; a null result
            // means no default is registered for that type.
            m_shapeInsertAction = m_insertingActionFactory.CreateInsertingAction(insertActionType);
            if (m_shapeInsertAction == null)
            {
                // The message carries the insert type's ToString value, so the failing type can be
                // identified.
                throw new InsertingActionDefaultException("插入动作类型" + insertActionType.ToString() + "不存在缺省值");
            }
            // Subscribing before the inner Initialize means a completion raised while the inner
            // action initializes is still relayed.
            m_shapeInsertAction.ActionCompleted += OnCompleted;
            m_shapeInsertAction.Initialize(actReceiver);
        }

        /// <summary>
        /// 键盘点击事件
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Each input handler validates its argument and then passes the same object on, so any
            // Handled flag set by the inner action stays visible to the caller.
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            m_shapeInsertAction.KeyDown(keyEventArgs);
        }

        /// <summary>
        /// 键盘放开事件
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            m_shapeInsertAction.KeyUp(keyEventArgs);           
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
            m_shapeInsertAction.MouseDown(mouseEventArgs);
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
            m_shapeInsertAction.MouseMove(mouseEventArgs);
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
            m_shapeInsertAction.MouseUp(mouseEventArgs);
        }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            m_shapeInsertAction.MouseWheel(mouseEventArgs);
        }

        /// <summary>
        /// 插入动作结束时，执行的过程
        /// </summary>
        public void Terminate()
        {
            // The inner action decides whether and how it reports completion; whatever it raises
            // reaches this wrapper's listeners through OnCompleted.
            m_shapeInsertAction.Terminate();
        }
    }
}
