/*
 * Lets the user insert a circular arc in three steps: a start point, an end point, then an angle
 * measured around the start point, each gathered by its own sub-action obtained from the receiver.
 * Each sub-action's completion handler removes it from the receiver and creates and starts the
 * next one, while the state field records which one is live so Escape or Terminate can cancel it.
 * CalculateArc turns the two points and the angle into center, radius, start angle and sweep. Draw
 * uses it for the live preview, and OnAngleCompleted uses it to build the shape and add it between
 * two undo calls.
 */
namespace Ixtador.Forms.Cad.Insert
{
	using System;

	public class ArcSTEInsertingAction : global::Ixtador.Forms.Cad.IAction
	{
		/// <summary>
		/// Stays null until Initialize runs; Draw and CalculateArc read its point for the whole
		/// life of the action.
		/// </summary>
		private global::Ixtador.Forms.Cad.PointGettingAction startPointAction;

		/// <summary>
		/// Null until the start point completes; Draw only previews once it exists.
		/// </summary>
		private global::Ixtador.Forms.Cad.PointGettingAction endPointAction;

		/// <summary>
		/// Null until the end point completes; a non-null value is what switches Draw from a
		/// segment preview to an arc preview.
		/// </summary>
		private global::Ixtador.Forms.Cad.AngleGettingAction angleAction;

		/// <summary>
		/// Moves from GettingStartPoint to GettingEndPoint to GettingAngle as the sub-actions
		/// complete, and back to None once the angle is accepted; in None, Escape and Terminate
		/// cancel no sub-action.
		/// </summary>
		private global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State state;

		private global::Ixtador.Forms.Cad.IActionReceiver receiver;

		/// <summary>
		/// Backing delegate for ActionCompleted; it is null when nobody subscribes, so every raise
		/// checks it first.
		/// </summary>
		private global::System.EventHandler<ActionResultEventArgs> actionCompleted;

		public ArcSTEInsertingAction()
		{
			state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.None;
		}

		/// <summary>
		/// Reads all three sub-actions, so it may only be called once start, end and angle actions
		/// exist, as Draw and OnAngleCompleted ensure. The center is built from 0 and halfChord /
		/// XRC(halfAngle), then passed to ZL.A with the chord direction and to AAE.A with the chord
		/// midpoint. Radius, start angle and sweep are then derived from that center and halfAngle.
		/// </summary>
		private global::Ixtador.Framework.Shapes.IxtadorPoint CalculateArc(ref float radius, ref float startAngle, ref float sweepAngle)
		{
			float halfAngle = -global::A.AXC.B(angleAction);
			float halfChord = global::A.YXC.A(global::A.LQB.A(startPointAction), global::A.LQB.A(endPointAction)) / 2f;
			global::Ixtador.Framework.Shapes.IxtadorPoint start = global::A.LQB.A(startPointAction);
			global::Ixtador.Framework.Shapes.IxtadorPoint end = global::A.LQB.A(endPointAction);
			// Built from the end-minus-start differences of the two points; its sign picks the
			// branch below.
			float chordAngle = (float)global::A.PJC.A(global::A.KK.A(end) - global::A.KK.A(start), global::A.LK.A(end) - global::A.LK.A(start));
			float tangentAngle = global::A.AXC.B(angleAction);
			// Folds the tangent below π, e.g. 4.0 becomes 4.0 − 6.2832 = −2.2832, while 1.0 stays
			// 1.0.
			tangentAngle = tangentAngle >= 3.1415927f ? tangentAngle - 6.2831855f : tangentAngle;
			if (chordAngle < 0f)
			{
				// Example: chordAngle −1 and tangentAngle 0.5 give halfAngle −1.5.
				halfAngle = chordAngle - tangentAngle;
			}
			else
			{
				// Example: chordAngle 1 and tangentAngle 0.5 give halfAngle −(6.2832 + 0.5 − 1) =
				// −5.7832.
				halfAngle = -(float)(6.283185307179586 + tangentAngle - chordAngle);
			}

			global::Ixtador.Framework.Shapes.IxtadorPoint center = global::A.GM.A(0f, (float)(halfChord / global::A.XRC.A(halfAngle)));
			// midX and midY are the averages of the start and end coordinates, the point the
			// center is shifted to.
			float midX = (global::A.LK.A(global::A.LQB.A(startPointAction)) + global::A.LK.A(global::A.LQB.A(endPointAction))) / 2f;
			float midY = (global::A.KK.A(global::A.LQB.A(startPointAction)) + global::A.KK.A(global::A.LQB.A(endPointAction))) / 2f;
			float rotation = (float)global::A.PJC.A(global::A.KK.A(end) - global::A.KK.A(start), global::A.LK.A(end) - global::A.LK.A(start));
			global::A.ZL.A(center, rotation);
			global::A.AAE.A(center, midX, midY);
			radius = (float)global::A.DIB.A(halfChord / global::A.WL.A(halfAngle));
			startAngle = (float)global::A.PJC.A(global::A.KK.A(start) - global::A.KK.A(center), global::A.LK.A(start) - global::A.LK.A(center));
			// Keeps the start angle in 0 to 2π, e.g. −1.0 becomes 5.2832.
			startAngle = startAngle < 0f ? (float)(6.283185307179586 + startAngle) : startAngle;
			// Flips the sign of halfAngle and wraps values past π. For example, halfAngle −4 gives
			// 4 − 6.2832 = −2.2832 and a sweep of 4.5664, while halfAngle −1 gives 1 and a sweep
			// of −2.
			halfAngle = -halfAngle > 3.141592653589793 ? (float)(-halfAngle - 6.283185307179586) : -halfAngle;
			sweepAngle = -2f * halfAngle;
			return center;
		}

		/// <summary>
		/// Runs when the start-point sub-action finishes. The end-point request is only created
		/// when IO.A reports false; otherwise the state stays GettingStartPoint.
		/// </summary>
		private void OnStartPointCompleted(object sender, global::Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			// Pairs with the AN.A registration made when the sub-action was created, and runs
			// before the result check so it happens on both outcomes.
			global::A.CN.A(receiver, startPointAction);
			if (!global::A.IO.A(e))
			{
				endPointAction = global::A.SQB.A(receiver);
				global::A.QQB.A(endPointAction, global::A.RQB.A(receiver, global::A.VH.A(95)));
				global::A.AN.A(receiver, endPointAction);
				// The handler is attached before OQB.A starts the sub-action.
				global::A.PQB.A(endPointAction, new global::System.EventHandler<ActionResultEventArgs>(this.OnEndPointCompleted));
				global::A.OQB.A(endPointAction, receiver);
				state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingEndPoint;
			}
		}

		private void OnEndPointCompleted(object sender, global::Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			global::A.CN.A(receiver, endPointAction);
			if (!global::A.IO.A(e))
			{
				// The angle is taken around the start point; the second point passed below is
				// offset by 1 in the first coordinate from it, and the end point is passed as
				// well.
				global::Ixtador.Framework.Shapes.IxtadorPoint origin = global::A.JKC.A(global::A.LQB.A(startPointAction));
				angleAction = global::A.VXD.A(receiver);
				global::A.UXD.A(angleAction, global::A.RQB.A(receiver, global::A.VH.A(249)));
				global::A.EDE.A(angleAction, true);
				global::A.AN.A(receiver, angleAction);
				global::A.TXD.A(angleAction, new global::System.EventHandler<ActionResultEventArgs>(OnAngleCompleted));
				// Unlike the retry in OnAngleCompleted, this call also wires OnAngleValidating, so
				// angles along the chord can be rejected.
				global::A.DDE.A(angleAction, receiver, origin, global::A.GM.A(global::A.LK.A(origin) + 1f, global::A.KK.A(origin)), global::A.LQB.A(endPointAction), new global::System.EventHandler<global::Ixtador.Forms.Cad.AngleValidationEventArgs>(this.OnAngleValidating));
				state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingAngle;
			}
		}

		private void OnAngleValidating(object sender, global::Ixtador.Forms.Cad.AngleValidationEventArgs e)
		{
			// Passes false to the validation args when the candidate angle matches the chord
			// direction or its opposite (chordAngle + π), i.e. a tangent lying along the line
			// through both points.
			float chordAngle = global::A.YKC.A(global::A.LQB.A(startPointAction), global::A.LQB.A(endPointAction));
			if (global::A.XKC.A(global::A.YXD.A(e), chordAngle, 0f) || global::A.XKC.A(global::A.YXD.A(e), chordAngle + 3.1415927f, 0f))
			{
				global::A.XXD.A(e, false);
			}
		}

		private void OnAngleCompleted(object sender, global::Ixtador.Forms.Cad.ActionResultEventArgs e)
		{
			global::A.CN.A(receiver, angleAction);
			if (!global::A.IO.A(e))
			{
				// State is reset before the arc is computed, so a later Escape cancels no
				// sub-action.
				state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.None;
				float radius = 0f;
				float startAngle = 0f;
				float sweepAngle = 0f;
				global::Ixtador.Framework.Shapes.IxtadorPoint center = this.CalculateArc(ref radius, ref startAngle, ref sweepAngle);
				// A zero radius yields no arc; the else branch starts a new angle request instead
				// of finishing.
				if (radius != 0f)
				{
					global::Ixtador.Framework.Shapes.IxtadorEllipticalArc arc = (global::Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
					global::A.WUD.A(arc, 0f);
					global::A.XUD.A(arc, 1f);
					global::A.YUD.A(arc, radius);
					global::A.MM.A(global::A.QJC.A(arc), center);
					global::A.WSD.A(arc, startAngle);
					global::A.VSD.A(arc, sweepAngle);
					global::A.VUD.A(arc, global::A.RSD.A(global::Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc));
					// The shape is only added when SJC.A is finite, yet the redraw and
					// ActionCompleted below happen either way.
					if (global::A.SJC.A(arc) != float.PositiveInfinity)
					{
						if (global::A.SJC.A(arc) != float.NegativeInfinity)
						{
							// The token is taken before FQB.A adds the arc and handed back to VW.A
							// right after, so the insertion is enclosed by this pair of undo
							// calls.
							global::Ixtador.Framework.UndoRedo.ActionToken token = global::A.XW.A(global::A.EQB.A(receiver), global::A.GQB.A(receiver), global::A.VH.A(31476));
							global::A.FQB.A(receiver, arc);
							global::A.VW.A(global::A.EQB.A(receiver), token);
							global::A.UW.A(receiver);
							global::A.DQB.A(receiver, arc);
						}
					}

					global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ShapeLayers);
					if (actionCompleted != null)
					{
						global::A.BQB.A(actionCompleted, this, global::A.CQB.A());
						return;
					}
				}
				else
				{
					// Retry path: a fresh angle sub-action seeded with 0f via KXC.B and started
					// through SXD.A, without the end point or the validation handler used the
					// first time.
					global::Ixtador.Framework.Shapes.IxtadorPoint origin = global::A.JKC.A(global::A.LQB.A(startPointAction));
					angleAction = global::A.VXD.A(receiver);
					global::A.KXC.B(angleAction, 0f);
					global::A.AN.A(receiver, angleAction);
					global::A.TXD.A(angleAction, new global::System.EventHandler<ActionResultEventArgs>(OnAngleCompleted));
					global::A.SXD.A(angleAction, receiver, origin, global::A.GM.A(global::A.LK.A(origin) + 1f, global::A.KK.A(origin)));
					state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingAngle;
				}
			}
		}

		/// <summary>
		/// Triggered by the action owner when the action is completed
		/// </summary>
		public event global::System.EventHandler<ActionResultEventArgs> ActionCompleted
		{
			// Lock-free subscribe: the combined delegate is swapped in only if the field still
			// holds the value read, otherwise the loop retries with the newer value, so concurrent
			// adds are not lost.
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
			// Same compare-exchange loop as add, using the delegate with value removed.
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
			// Draw runs on each MouseMove invalidation, previewing the arc once all three
			// sub-actions exist and otherwise only the start–end segment.
			global::A.EM.A(graphics, global::A.NQB.A(global::A.CJ.A(receiver)));
			if (startPointAction != null)
			{
				if (endPointAction != null && angleAction != null)
				{
					float radius = 0f;
					float startAngle = 0f;
					float sweepAngle = 0f;
					global::Ixtador.Framework.Shapes.IxtadorPoint center = this.CalculateArc(ref radius, ref startAngle, ref sweepAngle);
					// Arcs are drawn only while TIB.A(radius) stays under 100000 times the YXC
					// value for the two points, e.g. under 200000 when that value is 2. Larger
					// radii fall through to a straight segment.
					if (global::A.TIB.A(radius) < global::A.YXC.A(global::A.LQB.A(startPointAction), global::A.LQB.A(endPointAction)) * 100000f)
					{
						global::A.SXC.A(graphics, global::A.LK.A(center), global::A.KK.A(center), radius, 1f, 0f, startAngle, sweepAngle);
						return;
					}

					global::A.ZUD.A(graphics, global::A.LQB.A(startPointAction), global::A.LQB.A(endPointAction));
					return;
				}
			}

			if (startPointAction != null && endPointAction != null)
			{
				global::A.ZUD.A(graphics, global::A.LQB.A(startPointAction), global::A.LQB.A(endPointAction));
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
			startPointAction = global::A.SQB.A(receiver);
			global::A.QQB.A(startPointAction, global::A.RQB.A(receiver, global::A.VH.A(304)));
			global::A.AN.A(receiver, startPointAction);
			global::A.PQB.A(startPointAction, new global::System.EventHandler<ActionResultEventArgs>(this.OnStartPointCompleted));
			global::A.OQB.A(startPointAction, receiver);
			// From here on the sub-action's completion handlers drive the rest of the sequence.
			state = global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingStartPoint;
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

			// Only Escape is handled; other keys pass through untouched.
			if (global::A.QZ.A(keyEventArgs) == global::System.Windows.Forms.Keys.Escape)
			{
				// Cancels whichever sub-action the state marks as live; with None, nothing is
				// cancelled.
				if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingStartPoint)
				{
					global::A.WQB.A(startPointAction);
				}
				else if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingEndPoint)
				{
					global::A.WQB.A(endPointAction);
				}
				else if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingAngle)
				{
					global::A.ZXD.A(angleAction);
				}

				if (actionCompleted != null)
				{
					// Completion is raised with args built from true, unlike the no-argument CQB.A
					// args used after a successful insert.
					global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
				}

				global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
				// Marks the key event with true only on the Escape path.
				global::A.AYC.A(keyEventArgs, true);
			}
		}

		/// <summary>
		/// Processes a key up event
		/// </summary>
		/// <param name="keyEventArgs">The key event arguments.</param>
		public void KeyUp(global::Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs)
		{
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

			// Only the left button marks the event args; other buttons are left alone.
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

			// Every move marks the args and invalidates the action layers, which triggers the
			// preview in Draw.
			global::A.UQB.A(mouseEventArgs, true);
			global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Processes a mouse up event
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments</param>
		public void MouseUp(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Processes the mouse wheel event
		/// </summary>
		/// <param name="mouseEventArgs">Mouse event arguments</param>
		public void MouseWheel(global::Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Same cancel-and-notify sequence as Escape, without touching any key event.
		/// </summary>
		public void Terminate()
		{
			if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingStartPoint)
			{
				global::A.WQB.A(startPointAction);
			}
			else if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingEndPoint)
			{
				global::A.WQB.A(endPointAction);
			}
			else if (state == global::Ixtador.Forms.Cad.Insert.ArcSTEInsertingAction.State.GettingAngle)
			{
				global::A.ZXD.A(angleAction);
			}

			if (actionCompleted != null)
			{
				global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
			}

			global::A.HP.A(receiver, global::Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Order mirrors the sequence of sub-actions, start point, end point, angle, with None both
		/// before Initialize and after a successful angle.
		/// </summary>
		private enum State
		{
			None,
			GettingStartPoint,
			GettingEndPoint,
			GettingAngle
		}
	}
}
