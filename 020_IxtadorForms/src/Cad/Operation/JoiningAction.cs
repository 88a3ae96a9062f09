/*
 * Joins the open shapes of the current selection by closing the gaps between their ends, using
 * GapCloser.JoinShapes with the tolerance and closing option from a joining-tolerance dialog.
 * Initialize keeps only open shapes. It ends at once if none remain or any of them is locked;
 * otherwise it shows the dialog and a first preview. Each preview request recomputes the joined
 * shapes into linkedShapes, which Draw paints on the action layer while the state is Active.
 * Entering values recomputes once more and replaces the removed shapes with the results on the
 * canvas, while cancel, Escape and a window close set the state to Idle and raise ActionCompleted.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Operation
{
	public class JoiningAction : IAction
	{
		/// <summary>
		/// Recomputes the joined shapes from the fixed selection and the dialog's current values,
		/// and refills linkedShapes in place; only the preview changes, and the canvas shapes stay
		/// as they are.
		/// </summary>
		private void UpdatePreview()
		{
			GapCloserElevationInfo elevationInfo = new GapCloserElevationInfo();
			GapCloseResult gapCloseResult = GapCloser.JoinShapes(this.selectedShapes, this.dialog.JoiningTolerance, this.dialog.ClosingOption, elevationInfo);
			this.linkedShapes.Clear();
			foreach (IxtadorShape item in gapCloseResult.ResultShapes)
			{
				this.linkedShapes.Add(item);
			}
		}

		/// <summary>
		/// Handles the dialog's PreviewRequested event: the preview is rebuilt and the action
		/// layers are redrawn so that Draw shows it.
		/// </summary>
		private void OnHelpClick(object sender, global::System.EventArgs e)
		{
			this.UpdatePreview();
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}

		/// <summary>
		/// Handles the dialog's Terminated event and leaves the canvas untouched. The state goes
		/// Idle before CloseForm, so if closing the form raises WindowClosed, OnDialogLoad does not
		/// complete the action a second time.
		/// </summary>
		private void OnCancelClick(object sender, global::System.EventArgs e)
		{
			this.state = JoiningAction.ActionState.Idle;
			this.dialog.CloseForm();
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
			bool flag = this.ActionCompleted != null;
			if (flag)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true, true));
			}
		}

		/// <summary>
		/// Handles ValuesEntered. The join runs again rather than reusing the preview, so values
		/// changed after the last preview still take effect.
		/// </summary>
		private void OnCloseClick(object sender, global::System.EventArgs e)
		{
			GapCloserElevationInfo elevationInfo = new GapCloserElevationInfo();
			GapCloseResult gapCloseResult = GapCloser.JoinShapes(this.selectedShapes, this.dialog.JoiningTolerance, this.dialog.ClosingOption, elevationInfo);
			this.linkedShapes.Clear();
			foreach (IxtadorShape item in gapCloseResult.ResultShapes)
			{
				this.linkedShapes.Add(item);
			}
			// Shapes that GapCloser merged away are gathered into a separate list that is handed
			// to DeleteShapes.
			List<IxtadorShape> list = new List<IxtadorShape>();
			foreach (IxtadorShape item2 in gapCloseResult.RemovedShapes)
			{
				list.Add(item2);
			}
			// The deletion and the addition run between IssueNewToken and ReturnToken on the
			// canvas undo/redo stack; afterwards the new shapes become the selection.
			this.receiver.ClearSelectedShapes();
			ActionToken actionToken = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, global::A.VH.A(52219));
			this.receiver.DeleteShapes(list);
			this.receiver.AddNewShapes(this.linkedShapes);
			this.receiver.UndoRedoStack.ReturnToken(actionToken);
			this.receiver.AddToSelectedShapes(this.linkedShapes);
			this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			bool flag3 = this.ActionCompleted != null;
			if (flag3)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(false, true));
			}
			// The state goes Idle before CloseForm, so a WindowClosed that follows finds the
			// action already finished.
			this.state = JoiningAction.ActionState.Idle;
			this.dialog.CloseForm();
		}

		/// <summary>
		/// Keeps only shapes with free ends: lines, and polylines, bezier paths and paths that
		/// are not closed; elliptical arcs are kept unless their manipulator is the ellipse or
		/// circle one. Other types are dropped.
		/// </summary>
		private static IList<IxtadorShape> GetOpenShapes(IList<IxtadorShape> shapes)
		{
			// Input order is kept. An empty or all-closed selection yields an empty list, which
			// makes Initialize finish the action at once.
			PagedList<IxtadorShape> pagedList = new PagedList<IxtadorShape>();
			foreach (IxtadorShape operand in shapes)
			{
				bool flag = operand.ShapeType == IxtadorShapeType.Line;
				if (flag)
				{
					pagedList.Add(operand);
				}
				else
				{
					bool flag2 = operand.ShapeType == IxtadorShapeType.Polyline;
					if (flag2)
					{
						bool flag3 = !((IxtadorPolyline)operand).Closed;
						if (flag3)
						{
							pagedList.Add(operand);
						}
					}
					else
					{
						bool flag4 = operand.ShapeType == IxtadorShapeType.EllipticalArc;
						if (flag4)
						{
							IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)operand;
							bool flag5 = ixtadorEllipticalArc.Manipulator.ManipulatorType != IxtadorManipulatorType.Ellipse;
							if (flag5)
							{
								bool flag6 = ixtadorEllipticalArc.Manipulator.ManipulatorType != IxtadorManipulatorType.Circle;
								if (flag6)
								{
									pagedList.Add(operand);
								}
							}
						}
						else
						{
							bool flag7 = operand.ShapeType == IxtadorShapeType.BezierPath;
							if (flag7)
							{
								bool flag8 = !BezierUtil.IsBezierClosed((IxtadorBezierPath)operand);
								if (flag8)
								{
									pagedList.Add(operand);
								}
							}
							else
							{
								bool flag9 = operand.ShapeType == IxtadorShapeType.Path;
								if (flag9)
								{
									bool flag10 = !((IxtadorPath)operand).Closed;
									if (flag10)
									{
										pagedList.Add(operand);
									}
								}
							}
						}
					}
				}
			}
			return pagedList;
		}

		/// <summary>
		/// Follows the receiver's ShowAllActionDialogs request. It is ignored when no dialog was
		/// created, as after an Initialize that ended early, and once the action is Idle.
		/// </summary>
		private void OnActionDialogEvent(object sender, ActionDialogEventArgs e)
		{
			bool flag = this.dialog == null;
			if (!flag)
			{
				bool flag2 = this.state != JoiningAction.ActionState.Active;
				if (!flag2)
				{
					bool flag3 = e.ShowDialog;
					if (flag3)
					{
						this.dialog.ShowForm();
					}
					else
					{
						this.dialog.HideForm();
					}
				}
			}
		}

		/// <summary>
		/// Handles the dialog's WindowClosed event. It completes the action only while it is still
		/// Active, that is, when the window closed without going through the OK or cancel handlers,
		/// which set Idle first.
		/// </summary>
		private void OnDialogLoad(object sender, global::System.EventArgs e)
		{
			bool flag = this.state == JoiningAction.ActionState.Active;
			if (flag)
			{
				this.state = JoiningAction.ActionState.Idle;
				this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				bool flag2 = this.ActionCompleted != null;
				if (flag2)
				{
					this.ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		public event global::System.EventHandler<ActionResultEventArgs> ActionCompleted;

		/// <summary>
		/// Paints the preview only while Active; after completion linkedShapes may still hold
		/// shapes, but nothing is drawn.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			bool flag = this.state == JoiningAction.ActionState.Idle;
			if (!flag)
			{
				bool flag2 = this.linkedShapes != null;
				if (flag2)
				{
					graphics.DrawShapes(this.linkedShapes);
				}
			}
		}

		/// <summary>
		/// selectedShapes is fixed here for the whole action; every later preview and the commit
		/// work on this filtered list.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver)
		{
			this.receiver = actReceiver;
			this.receiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(this.OnActionDialogEvent);
			this.selectedShapes = JoiningAction.GetOpenShapes(this.receiver.SelectedShapes);
			this.linkedShapes = new List<IxtadorShape>();
			bool flag = CanvasUtil.IsLockedShapeInShapeList(this.selectedShapes, this.receiver);
			// If nothing open is selected or a locked shape is included, the action completes
			// right away, the state stays Idle and no dialog is created.
			if (this.selectedShapes.Count <= 0 || flag)
			{
				bool flag2 = this.ActionCompleted != null;
				if (flag2)
				{
					this.ActionCompleted(this, new ActionResultEventArgs(false, true));
				}
			}
			else
			{
				this.state = JoiningAction.ActionState.Active;
				this.dialog = (IJoiningToleranceDialog)this.receiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.JoiningTolerance);
				this.dialog.Initialize(this.receiver);
				this.dialog.Terminated += new EventHandler(this.OnCancelClick);
				this.dialog.PreviewRequested += new EventHandler(this.OnHelpClick);
				this.dialog.ValuesEntered += new EventHandler(this.OnCloseClick);
				this.dialog.WindowClosed += new EventHandler(this.OnDialogLoad);
				// The dialog is shown before the first preview, so that preview uses the dialog's
				// starting tolerance and closing option.
				this.dialog.ShowForm();
				this.UpdatePreview();
				this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
			}
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			bool flag = keyEventArgs == null;
			if (flag)
			{
				throw new ArgumentNullException(global::A.VH.A(27359));
			}
			// Escape goes through Terminate and is marked handled.
			bool flag2 = keyEventArgs.KeyCode == global::System.Windows.Forms.Keys.Escape;
			if (flag2)
			{
				this.Terminate();
				keyEventArgs.Handled = true;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			bool flag = mouseEventArgs == null;
			if (flag)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}
			// Mouse presses and moves are marked handled without acting on them; the canvas
			// changes only through the dialog.
			mouseEventArgs.Handled = true;
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			bool flag = mouseEventArgs == null;
			if (flag)
			{
				throw new ArgumentNullException(global::A.VH.A(14097));
			}
			mouseEventArgs.Handled = true;
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Closes the dialog, then goes Idle and raises ActionCompleted with the arguments (true,
		/// false), unlike the (true, true) sent by the Terminated handler.
		/// </summary>
		public void Terminate()
		{
			this.dialog.CloseForm();
			this.state = JoiningAction.ActionState.Idle;
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
			bool flag = this.ActionCompleted != null;
			if (flag)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true, false));
			}
		}

		private IActionReceiver receiver;

		private IJoiningToleranceDialog dialog;

		/// <summary>
		/// Open shapes taken from the selection in Initialize.
		/// </summary>
		private IList<IxtadorShape> selectedShapes;

		/// <summary>
		/// Result of the latest join. It is cleared and refilled in place, then handed to
		/// AddNewShapes and AddToSelectedShapes on commit.
		/// </summary>
		private List<IxtadorShape> linkedShapes;

		private JoiningAction.ActionState state;

		/// <summary>
		/// Idle before Initialize and after completion; Active only while the dialog is up.
		/// </summary>
		private enum ActionState : int
		{
			Idle,
			Active
		}
	}
}
