/*
 * Inserts a full circle from two points picked in turn, each through its own point-getting
 * sub-action obtained from the receiver. The first sub-action's completion handler starts the
 * second. The second's handler either builds the circle, adds it between two undo calls and raises
 * ActionCompleted, or starts a fresh second-point request when EKC.A reports true for the pair,
 * keeping the first point. The state field names the live sub-action so Escape and Terminate can
 * cancel it, and Draw previews the circle and the line between the points on every mouse move.
 */
namespace Ixtador.Forms.Cad.Insert
{
	using System;

	public class Circle2PtInsertingAction : global::Ixtador.Forms.Cad.IAction
	{
		/// <summary>
		/// GettingFirstPoint after Initialize, GettingSecondPoint after the first point, None once
		/// a circle is added; in None, Escape and Terminate cancel no sub-action.
		/// </summary>
		private global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State state;

		private global::Ixtador.Forms.Cad.PointGettingAction firstPointAction;

		/// <summary>
		/// Null until the first point completes; Draw previews nothing before then.
		/// </summary>
		private global::Ixtador.Forms.Cad.PointGettingAction secondPointAction;

		private global::Ixtador.Forms.Cad.IActionReceiver receiver;

		/// <summary>
		/// Backing delegate for ActionCompleted, null when there are no subscribers, so each raise
		/// checks it first.
		/// </summary>
		private global::System.EventHandler<ActionResultEventArgs> actionCompleted;

		public Circle2PtInsertingAction()
		{
			state = global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.None;
		}

		/// <summary>
		/// Runs when the first-point sub-action finishes. Its removal from the receiver happens on
		/// both outcomes, but the second request is only built when IO.A reports false.
		/// </summary>
		private void OnFirstPointCompleted(object sender, global::Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			global::A.CN.A(receiver, firstPointAction);
			if (!global::A.IO.A(e))
			{
				secondPointAction = global::A.SQB.A(receiver);
				global::A.QQB.A(secondPointAction, global::A.RQB.A(receiver, global::A.VH.A(1598)));
				global::A.AN.A(receiver, secondPointAction);
				global::A.OQB.A(secondPointAction, receiver);
				// The second sub-action is given a value derived from the first point through
				// JKC.A after it has been started.
				global::A.VXC.A(secondPointAction, global::A.JKC.A(global::A.LQB.A(firstPointAction)));
				global::A.PQB.A(secondPointAction, new global::System.EventHandler<ActionResultEventArgs>(this.OnSecondPointCompleted));
				state = global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingSecondPoint;
			}
		}

		/// <summary>
		/// A completed second point either produces the circle or, when EKC.A is true for the two
		/// points, sends the user back to pick the second point again.
		/// </summary>
		private void OnSecondPointCompleted(object sender, global::Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			global::A.CN.A(receiver, secondPointAction);
			if (!global::A.IO.A(e))
			{
				if (!global::A.EKC.A(global::A.LQB.A(firstPointAction), global::A.LQB.A(secondPointAction)))
				{
					global::Ixtador.Framework.Shapes.IxtadorPoint first = global::A.LQB.A(firstPointAction);
					global::Ixtador.Framework.Shapes.IxtadorPoint second = global::A.LQB.A(secondPointAction);
					global::Ixtador.Framework.Shapes.IxtadorEllipticalArc circle = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
					// The center comes from ZXC.A of both points and the radius is half the YSD.A
					// value of their coordinates, e.g. points (0,0) and (4,0) give radius 2 if
					// YSD.A returns 4.
					global::A.KXD.A(circle, global::A.ZXC.A(first, second));
					global::A.YUD.A(circle, global::A.YSD.A(global::A.LK.A(first), global::A.KK.A(first), global::A.LK.A(second), global::A.KK.A(second)) / 2f);
					global::A.XUD.A(circle, 1f);
					// Full turn through the same setter that receives sweepAngle in the arc
					// action, with start 0 via WSD.A, so the shape closes into a circle.
					global::A.VSD.A(circle, 6.2831855f);
					global::A.WUD.A(circle, 0f);
					global::A.WSD.A(circle, 0f);
					global::A.VUD.A(circle, global::A.RSD.A(global::Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle));
					// Taken before FQB.A adds the circle and passed back to VW.A right after, so
					// the addition is enclosed by this pair of undo calls.
					global::Ixtador.Framework.UndoRedo.ActionToken token = global::A.XW.A(global::A.EQB.A(receiver), global::A.GQB.A(receiver), global::A.VH.A(31499));
					global::A.FQB.A(receiver, circle);
					global::A.VW.A(global::A.EQB.A(receiver), token);
					// State is cleared before ActionCompleted is raised, so a later Escape or
					// Terminate cancels no sub-action.
					state = global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.None;
					global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
					global::A.UW.A(receiver);
					global::A.DQB.A(receiver, circle);
					if (actionCompleted != null)
					{
						global::A.BQB.A(actionCompleted, this, global::A.CQB.A());
					}
				}
				else
				{
					// Same construction as in OnFirstPointCompleted; the first point is kept and
					// only the second is asked for again.
					secondPointAction = global::A.SQB.A(receiver);
					global::A.QQB.A(secondPointAction, global::A.RQB.A(receiver, global::A.VH.A(1598)));
					global::A.AN.A(receiver, secondPointAction);
					global::A.OQB.A(secondPointAction, receiver);
					global::A.VXC.A(secondPointAction, global::A.JKC.A(global::A.LQB.A(firstPointAction)));
					global::A.PQB.A(secondPointAction, new global::System.EventHandler<ActionResultEventArgs>(this.OnSecondPointCompleted));
					state = global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingSecondPoint;
				}
			}
		}

		/// <summary>
		/// Triggered by the action owner when the action is completed
		/// </summary>
		public event global::System.EventHandler<ActionResultEventArgs> ActionCompleted
		{
			// Lock-free subscribe: the combined delegate is stored only if the field still holds
			// the value read, otherwise the loop retries, so concurrent adds are not lost.
			add
			{
				global::System.EventHandler<ActionResultEventArgs> current = actionCompleted;
				global::System.EventHandler<ActionResultEventArgs> expected;
				do
				{
					expected = current;
					global::System.EventHandler<ActionResultEventArgs> combined = global::A.NL.A(expected, value) as global::System.EventHandler<ActionResultEventArgs>;
					current = global::System.Threading.Interlocked.CompareExchange(ref actionCompleted, combined, expected);
				}
				while (current != expected);
			}
			// Same compare-exchange retry as add, with value removed from the delegate.
			remove
			{
				global::System.EventHandler<ActionResultEventArgs> current = actionCompleted;
				global::System.EventHandler<ActionResultEventArgs> expected;
				do
				{
					expected = current;
					global::System.EventHandler<ActionResultEventArgs> removed = global::A.OL.A(expected, value) as global::System.EventHandler<ActionResultEventArgs>;
					current = global::System.Threading.Interlocked.CompareExchange(ref actionCompleted, removed, expected);
				}
				while (current != expected);
			}
		}

		/// <summary>
		/// Draws the action.
		/// </summary>
		/// <param name="graphics"></param>
		public void Draw(global::Ixtador.Forms.Cad.IShapeDraw graphics)
		{
			// Nothing is drawn until both sub-actions exist.
			if (firstPointAction != null)
			{
				if (secondPointAction != null)
				{
					global::Ixtador.Framework.Shapes.IxtadorPoint first = global::A.LQB.A(firstPointAction);
					global::Ixtador.Framework.Shapes.IxtadorPoint second = global::A.LQB.A(secondPointAction);
					global::A.EM.A(graphics, global::A.NQB.A(global::A.CJ.A(receiver)));
					// The preview circle is centered at the average of the two points with radius
					// half their YSD.A value, start 0 and sweep 2π, and the line between the
					// points is drawn over it.
					global::A.SXC.A(graphics, (global::A.LK.A(first) + global::A.LK.A(second)) / 2f, (global::A.KK.A(first) + global::A.KK.A(second)) / 2f, global::A.YSD.A(global::A.LK.A(first), global::A.KK.A(first), global::A.LK.A(second), global::A.KK.A(second)) / 2f, 1f, 0f, 0f, 6.2831855f);
					global::A.ZUD.A(graphics, first, second);
				}
			}
		}

		/// <summary>
		/// Appends the new menu item to the find shape context menu
		/// </summary>
		/// <param name="menus">The menu of find shape dialog</param>
		public void AppendToContextMenu(global::System.Collections.Generic.IList<global::Ixtador.Forms.Cad.ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Initializes the action.
		/// </summary>
		/// <param name="actReceiver">The action receiver host.</param>
		public void Initialize(global::Ixtador.Forms.Cad.IActionReceiver actReceiver)
		{
			// Each entry point rejects a null argument with the exception built by TQB.A.
			if (actReceiver == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14074));
			}

			receiver = actReceiver;
			firstPointAction = global::A.SQB.A(receiver);
			global::A.QQB.A(firstPointAction, global::A.RQB.A(receiver, global::A.VH.A(1535)));
			global::A.AN.A(receiver, firstPointAction);
			global::A.OQB.A(firstPointAction, receiver);
			global::A.PQB.A(firstPointAction, new global::System.EventHandler<ActionResultEventArgs>(this.OnFirstPointCompleted));
			// From here the completion handlers drive the rest of the sequence.
			state = global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingFirstPoint;
		}

		/// <summary>
		/// Processes a key down event
		/// </summary>
		/// <param name="keyEventArgs">The key event arguments.</param>
		public void KeyDown(global::Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(27359));
			}

			// Only Escape is handled; other keys pass through KeyDown untouched.
			if (global::A.QZ.A(keyEventArgs) == global::System.Windows.Forms.Keys.Escape)
			{
				// Cancels the sub-action the state marks as live; with None, nothing is cancelled.
				if (state == global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingFirstPoint)
				{
					global::A.WQB.A(firstPointAction);
				}
				else if (state == global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingSecondPoint)
				{
					global::A.WQB.A(secondPointAction);
				}

				if (actionCompleted != null)
				{
					// Completion is raised with args built from true, unlike the no-argument CQB.A
					// args used after a successful insert.
					global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
				}

				global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
				global::A.AYC.A(keyEventArgs, true);
			}
		}

		/// <summary>
		/// Processes a key up event
		/// </summary>
		/// <param name="keyEventArgs">The key event arguments.</param>
		public void KeyUp(global::Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(27359));
			}

			// Unlike KeyDown, every key release marks the event args with true.
			global::A.AYC.A(keyEventArgs, true);
		}

		/// <summary>
		/// Processes a mouse down event
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments.</param>
		public void MouseDown(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14097));
			}

			// Only the left button marks the args; other buttons pass through.
			if (global::A.RX.A(mouseEventArgs) == global::System.Windows.Forms.MouseButtons.Left)
			{
				global::A.UQB.A(mouseEventArgs, true);
			}
		}

		/// <summary>
		/// Processes the mouse move event.
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments</param>
		public void MouseMove(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14097));
			}

			// Invalidating the action layers on every move is what makes Draw refresh the preview.
			global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
			global::A.UQB.A(mouseEventArgs, true);
		}

		/// <summary>
		/// Processes a mouse up event
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments</param>
		public void MouseUp(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw global::A.TQB.A(global::A.VH.A(14097));
			}

			// Every mouse release marks the args with true.
			global::A.UQB.A(mouseEventArgs, true);
		}

		/// <summary>
		/// Processes the mouse wheel event
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments</param>
		public void MouseWheel(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Same cancel-and-notify steps as Escape, without touching any key event.
		/// </summary>
		public void Terminate()
		{
			if (state == global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingFirstPoint)
			{
				global::A.WQB.A(firstPointAction);
			}
			else if (state == global::Ixtador.Forms.Cad.Insert.Circle2PtInsertingAction.State.GettingSecondPoint)
			{
				global::A.WQB.A(secondPointAction);
			}

			if (actionCompleted != null)
			{
				global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
			}

			global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// None holds both before Initialize and after a circle has been added.
		/// </summary>
		private enum State
		{
			None,
			GettingFirstPoint,
			GettingSecondPoint
		}
	}
}
