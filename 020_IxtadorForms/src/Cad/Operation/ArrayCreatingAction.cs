/*
 * Drives the creation of a rectangular or polar array shape through a canvas dialog. Initialize
 * stores the receiver and registers OnActionDialogChanged. If a count read from the receiver is
 * positive, it obtains an ArrayCreating dialog, sets it up with the startWithPolarArray flag and
 * wires confirm, cancel and close handlers; otherwise it raises ActionCompleted at once. On
 * confirm, a flag read from the dialog picks CreatePolarArray or CreateRectangularArray. Each
 * builds the shape from dialog values and the receiver's shapes between obtaining an ActionToken
 * and handing it back, then raises ActionCompleted. The state field lets OnActionDialogChanged and
 * OnDialogClosed ignore the dialog once it is back to Idle.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Operation
{
	/// <summary>
	/// 设置Array(阵列)属性及创建Array(阵列)图形的动作。
	/// </summary>
	public class ArrayCreatingAction : IAction
	{
		/// <summary>
		/// Tracks whether the dialog started in Initialize is still live; only Initialize sets
		/// Showing, while Terminate and the cancel, confirm and close handlers set Idle.
		/// </summary>
		private enum DialogState
		{
			Idle = 0,
			Showing = 1
		}

		/// <summary>
		/// 与 '新建图形' 动作关联的各种控制信息。
		/// </summary>
		private IActionReceiver receiver;

		/// <summary>
		/// 指示是否以创建极阵列为起始动作, true-创建极阵列（Polar Array），false-创建矩阵（Rectangular Array）。
		/// </summary>
		private bool startWithPolarArray;

		/// <summary>
		/// Set only in Initialize when the receiver's count is positive; it stays null otherwise,
		/// so OnActionDialogChanged checks it before use.
		/// </summary>
		private IArrayCreatingDialog dialog;

		private DialogState state;

		/// <summary>
		/// Backing delegate for ActionCompleted; every raise site checks it for null first, so
		/// raising with no subscribers is skipped.
		/// </summary>
		private EventHandler<ActionResultEventArgs> actionCompleted;

		/// <summary>
		/// 单图形属性设置完成时激发。
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			// Compare-and-swap loop: read the current delegate, build a new one from it and value,
			// and store it only if the field still holds what was read. If another thread changed
			// the field meanwhile, retry with the newer value so no concurrent subscription is
			// lost.
			add
			{
				EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
				EventHandler<ActionResultEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)global::A.NL.A(eventHandler2, value);
					eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			// Same compare-and-swap retry as add, building the new delegate through a different
			// helper so a concurrent add or remove is not overwritten.
			remove
			{
				EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
				EventHandler<ActionResultEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)global::A.OL.A(eventHandler2, value);
					eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// 创建 ArrayCreatingAction 类的新实例。
		/// </summary>
		/// <param name="startWithPolarArray">
		/// 指示是否以创建极阵列为起始动作, true-创建极阵列（Polar Array），false-创建矩阵（Rectangular Array）。
		/// </param>
		public ArrayCreatingAction(bool startWithPolarArray)
		{
			this.startWithPolarArray = startWithPolarArray;
		}

		/// <summary>
		/// 在绘图画布上绘制与操作相关的内容。
		/// </summary>
		/// <param name="graphics">实现 IShapeDraw 接口的绘图对象。</param>
		/// <remarks>
		/// <para>
		/// 实现本方法用于绘制相关的可视内容。此方法仅当与操作相关的图层为可见状态时被调用执行。
		/// </para>
		/// <para>
		/// <b>注意：</b>当此方法被调用时，绘图图层采用实际尺寸（与图形中实际的坐标等价）绘图。
		/// </para>
		/// <para>
		/// <b>注意：</b>本方法应仅执行绘制功能，不应执行其他业务流程相关的操作。
		/// </para>
		/// </remarks>
		public void Draw(IShapeDraw graphics)
		{
		}

		/// <summary>
		/// 附加上下文菜单项。
		/// </summary>
		/// <param name="menus">维护此列表，子程序可以增减菜单项。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>決定是否支持菜单项的条件设置应在实现此方法中添加，因为用户可能响应菜单而执行相应操作事实上才是真正的判断条件是否成立的依据。
		/// </para>
		/// </remarks>
		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// 使用自动量标识符抓取管理类初始化操作。
		/// </summary>
		/// <param name="actReceiver">与本操作关联的全部对象。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>该方法在本操作对象实例化后、启动执行本操作之前被调用，用于初始化操作对象。
		/// </para>
		/// </remarks>
		/// <exception cref="T:System.ArgumentNullException">
		/// <para>参数等于 null。</para>
		/// </exception>
		public void Initialize(IActionReceiver actReceiver)
		{
			// A null receiver is rejected before anything is stored or registered.
			if (actReceiver == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14074));
			}
			this.receiver = actReceiver;
			// Registers OnActionDialogChanged on the receiver before the dialog exists; that
			// handler ignores calls until dialog is set and state is Showing.
			global::A.TVD.A(this.receiver, new global::System.EventHandler<ActionDialogEventArgs>(this.OnActionDialogChanged));
			// The dialog path runs only when this count is above zero. With zero, no dialog is
			// created and ActionCompleted is raised right away with (true, false).
			if (global::A.DW.A(global::A.FW.A(this.receiver)) > 0L)
			{
				// State is set to Showing before the handlers are wired, so a close that arrives
				// during setup is still treated as a live dialog.
				this.state = DialogState.Showing;
				this.dialog = (IArrayCreatingDialog)global::A.ZHC.A(global::A.AIC.A(this.receiver), CanvasDialogType.ArrayCreating);
				// The negated flag is passed as the last setup argument, so a true result here
				// passes false to the dialog.
				bool flag = global::A.KIF.A(global::A.FW.A(this.receiver), this.receiver);
				// Setup receives a value read from the receiver's shape source, the
				// polar/rectangular start flag and the receiver itself.
				global::A.JIF.A(this.dialog, global::A.HU.A(global::A.FW.A(this.receiver)), this.startWithPolarArray, this.receiver, !flag);
				// Three handlers are wired: confirm builds the array, cancel ends the action, and
				// close ends it only if still Showing.
				global::A.IIF.A(this.dialog, new global::System.EventHandler(this.OnDialogConfirmed));
				global::A.HIF.A(this.dialog, new global::System.EventHandler(this.OnDialogCancelled));
				global::A.GIF.A(this.dialog, new global::System.EventHandler(this.OnDialogClosed));
				global::A.DIF.A(this.dialog);
				return;
			}
			// Reached only when the count is zero or less; the action completes without any
			// dialog.
			if (this.actionCompleted != null)
			{
				global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(true, false));
			}
		}

		/// <summary>
		/// 键盘按下。
		/// </summary>
		/// <param name="keyEventArgs">键盘按下事件事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为键盘键被按下时的状态。
		/// </para>
		/// </remarks>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			// Key input is passed on with true and not otherwise handled; KeyUp below does the
			// same.
			global::A.AYC.A(keyEventArgs, true);
		}

		/// <summary>
		/// 键盘按键弹起。
		/// </summary>
		/// <param name="keyEventArgs">键盘弹起事件事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为键盘键被弹起时的状态。
		/// </para>
		/// </remarks>
		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
			global::A.AYC.A(keyEventArgs, true);
		}

		/// <summary>
		/// 光标左键按下。
		/// </summary>
		/// <param name="mouseEventArgs">光标左键按下事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为绘图画布光标左键被按下时的状态。
		/// </para>
		/// <para>
		/// <b>注意：</b>此时宿主绘图画布将执行默认操作，以便构造稳健代码，应使对此不敏感。
		/// 例如，宿主绘图画布在光标左键按下时执行选择操作，此时执行 <b><c>string s = s.Substring(1, 2);</c></b> 可能会导致运行错误。
		/// </para>
		/// </remarks>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			// Mouse down, move and up all pass their arguments on with true; only MouseMove checks
			// for null first.
			global::A.UQB.A(mouseEventArgs, true);
		}

		/// <summary>
		/// 光标移动。
		/// </summary>
		/// <param name="mouseEventArgs">光标移动事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为绘图画布提供的光标世界坐标及参考坐标。
		/// </para>
		/// <para>
		/// <b>注意：</b>由于与本操作关联的宿主绘图画布将作为活动图形控制权的维护者（直接实现 <c>IAction</c> 接口、或使用光标捕捉的类），
		/// 其在光标移动时一般会依据光标捕捉等功能对光标坐标进行必要的维护后再输出。
		/// </para>
		/// </remarks>
		/// <exception cref="T:System.ArgumentNullException">
		/// <para>参数等于 null。</para>
		/// </exception>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			// Only MouseMove rejects a null argument; MouseDown and MouseUp pass theirs on
			// unchecked.
			if (mouseEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14097));
			}
			global::A.UQB.A(mouseEventArgs, true);
		}

		/// <summary>
		/// 光标左键按键弹起。
		/// </summary>
		/// <param name="mouseEventArgs">光标左键弹起事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为绘图画布光标左键被弹起时的状态。
		/// </para>
		/// <para>
		/// <b>注意：</b>此时宿主绘图画布将执行默认操作，以便构造稳健代码，应使对此不敏感。
		/// 例如，宿主绘图画布在光标左键按下时执行选择操作，此时执行s = s.Substring(1, 2) 可能会导致运行错误。
		/// </para>
		/// </remarks>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			global::A.UQB.A(mouseEventArgs, true);
		}

		/// <summary>
		/// 光标滚轮滚动。
		/// </summary>
		/// <param name="mouseEventArgs">光标滚轮滚动事件参数。</param>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>本方法输入的参数为绘图画布光标滚轮滚动时的状态。
		/// </para>
		/// </remarks>
		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// 终止执行本操作，释放资源。
		/// </summary>
		/// <remarks>
		/// <para>
		/// <b>注意：</b>实现类必须确保，在对象被垃圾回收之前调用此方法。
		/// </para>
		/// </remarks>
		public void Terminate()
		{
			// Setting Idle before the dialog call means a close notification that follows is
			// ignored by OnDialogClosed and does not raise a second completion.
			this.state = DialogState.Idle;
			global::A.EIF.A(this.dialog);
			// Raised with (true, false), the same pair Initialize uses when no dialog is needed,
			// whatever state the dialog was in.
			if (this.actionCompleted != null)
			{
				global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(true, false));
			}
		}

		/// <summary>
		/// 新添矩阵。
		/// </summary>
		/// <param name="parameter">阵列属性。</param>
		private void CreateRectangularArray(IArrayCreatingDialog parameter)
		{
			// Builds the rectangular array and copies seven values from the dialog into it before
			// the ActionToken is obtained.
			IxtadorRectangularArray ixtadorRectangularArray = (IxtadorRectangularArray)global::A.KS.A(IxtadorShapeType.RectangularArray);
			global::A.EKE.A(ixtadorRectangularArray, global::A.THF.A(parameter));
			global::A.FKE.A(ixtadorRectangularArray, global::A.SHF.A(parameter));
			global::A.DKE.A(ixtadorRectangularArray, global::A.RHF.A(parameter));
			global::A.GKE.A(ixtadorRectangularArray, global::A.QHF.A(parameter));
			global::A.SKE.A(ixtadorRectangularArray, global::A.PHF.A(parameter));
			global::A.MKE.A(ixtadorRectangularArray, global::A.OHF.A(parameter));
			global::A.KKE.A(ixtadorRectangularArray, global::A.NHF.A(parameter));
			// The token is obtained before the shapes are read and the canvas is changed, and is
			// handed back through VW.A at the end.
			ActionToken actionToken = global::A.XW.A(global::A.EQB.A(this.receiver), global::A.GQB.A(this.receiver), global::A.VH.A(50903));
			// The shapes from the receiver's shape source are attached to the new array as its
			// source.
			IList<IxtadorShape> source = global::A.OOC.A(global::A.FW.A(this.receiver));
			global::A.MHF.A(ixtadorRectangularArray, source);
			// num is taken before the conditional step and the refresh, and is used afterwards
			// only if it is not int.MinValue.
			int num = global::A.LHF.A(this.receiver, global::A.FW.A(this.receiver));
			// A flag read from the dialog decides whether this extra call on the receiver's shapes
			// is made.
			if (global::A.KHF.A(parameter))
			{
				global::A.WW.A(this.receiver, global::A.TT.A(global::A.FW.A(this.receiver)));
			}
			global::A.HP.A(this.receiver, InvalidateViewLevels.ShapeLayers);
			global::A.UW.A(this.receiver);
			// The call is skipped only when num equals int.MinValue; for example, num = 3 makes
			// the call with 3, while int.MinValue skips it.
			if (num > -2147483648)
			{
				global::A.OHC.A((Canvas)this.receiver, global::A.GL.A(global::A.HL.A(global::A.XT.A(this.receiver)), num));
			}
			// The finished array is passed to the receiver in two calls after the refresh and
			// before the token is handed back.
			global::A.FQB.A(this.receiver, ixtadorRectangularArray);
			global::A.DQB.A(this.receiver, ixtadorRectangularArray);
			global::A.VW.A(global::A.EQB.A(this.receiver), actionToken);
			// Success raises ActionCompleted with (false, true), a pair that differs from the
			// cancel and close paths.
			if (this.actionCompleted != null)
			{
				global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(false, true));
			}
		}

		/// <summary>
		/// 新添极阵列。
		/// </summary>
		/// <param name="parameter">阵列属性。</param>
		private void CreatePolarArray(IArrayCreatingDialog parameter)
		{
			// Unlike the rectangular path, the token and source shapes are obtained before any
			// dialog values are copied in.
			IxtadorPolarArray ixtadorPolarArray = (IxtadorPolarArray)global::A.KS.A(IxtadorShapeType.PolarArray);
			ActionToken actionToken = global::A.XW.A(global::A.EQB.A(this.receiver), global::A.GQB.A(this.receiver), global::A.VH.A(50952));
			IList<IxtadorShape> source = global::A.OOC.A(global::A.FW.A(this.receiver));
			// Runs on a value taken from the new polar array before its source shapes and the five
			// dialog values are set.
			global::A.UWD.A(global::A.POC.A(ixtadorPolarArray));
			global::A.BIF.A(ixtadorPolarArray, source);
			global::A.ZIE.A(ixtadorPolarArray, global::A.AIF.A(parameter));
			global::A.YHF.A(ixtadorPolarArray, global::A.ZHF.A(parameter));
			global::A.WHF.A(ixtadorPolarArray, global::A.XHF.A(parameter));
			global::A.XIE.A(ixtadorPolarArray, global::A.VHF.A(parameter));
			global::A.TIE.A(ixtadorPolarArray, global::A.UHF.A(parameter));
			// From here on the steps match CreateRectangularArray: conditional call, refresh, the
			// int.MinValue check, adding the shape, returning the token, and raising
			// ActionCompleted.
			int num = global::A.LHF.A(this.receiver, global::A.FW.A(this.receiver));
			if (global::A.KHF.A(parameter))
			{
				global::A.WW.A(this.receiver, global::A.TT.A(global::A.FW.A(this.receiver)));
			}
			global::A.HP.A(this.receiver, InvalidateViewLevels.ShapeLayers);
			global::A.UW.A(this.receiver);
			if (num > -2147483648)
			{
				global::A.OHC.A((Canvas)this.receiver, global::A.GL.A(global::A.HL.A(global::A.XT.A(this.receiver)), num));
			}
			global::A.FQB.A(this.receiver, ixtadorPolarArray);
			global::A.DQB.A(this.receiver, ixtadorPolarArray);
			global::A.VW.A(global::A.EQB.A(this.receiver), actionToken);
			if (this.actionCompleted != null)
			{
				global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(false, true));
			}
		}

		/// <summary>
		/// Runs whenever the receiver signals a dialog change, but acts only while this action's
		/// dialog exists and is Showing.
		/// </summary>
		private void OnActionDialogChanged(object sender, ActionDialogEventArgs e)
		{
			if (this.dialog != null && this.state == DialogState.Showing)
			{
				// A flag on the event args picks one of two dialog calls; each branch makes only
				// one of them.
				if (global::A.PVD.A(e))
				{
					global::A.DIF.A(this.dialog);
					return;
				}
				global::A.CIF.A(this.dialog);
			}
		}

		/// <summary>
		/// Cancel sets Idle before the dialog call so a following close raises nothing, then raises
		/// ActionCompleted with (true, true).
		/// </summary>
		private void OnDialogCancelled(object sender, EventArgs e)
		{
			this.state = DialogState.Idle;
			global::A.EIF.A(this.dialog);
			if (this.actionCompleted != null)
			{
				global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(true, true));
			}
		}

		/// <summary>
		/// Runs the chosen create method, which raises ActionCompleted itself, then ends the dialog
		/// and refreshes the shape layers once more.
		/// </summary>
		private void OnDialogConfirmed(object sender, EventArgs e)
		{
			// A flag read from the dialog chooses the array kind, so the user's final choice wins
			// over startWithPolarArray.
			if (global::A.FIF.A(this.dialog))
			{
				this.CreatePolarArray(this.dialog);
			}
			else
			{
				this.CreateRectangularArray(this.dialog);
			}
			// Idle is set only after creation, so a close signalled during creation still sees
			// Showing and raises a cancel-style completion as well.
			this.state = DialogState.Idle;
			global::A.EIF.A(this.dialog);
			global::A.HP.A(this.receiver, InvalidateViewLevels.ShapeLayers);
		}

		/// <summary>
		/// Handles a close that did not come through confirm or cancel; those set Idle first, so
		/// this raises only when state is still Showing.
		/// </summary>
		private void OnDialogClosed(object sender, EventArgs e)
		{
			if (this.state == DialogState.Showing)
			{
				this.state = DialogState.Idle;
				if (this.actionCompleted != null)
				{
					global::A.BQB.A(this.actionCompleted, this, global::A.XXC.A(true, true));
				}
			}
		}
	}
}
