/*
 * Removes overlaps among the selected lines, polylines and elliptical arcs by running
 * ShapeIntersectionRemoving.RemoveIntersection on a worker thread while the dialog stays
 * responsive. A Windows Forms timer polls that thread every 60 ms on the UI thread. On each tick
 * it redraws the overlaps found so far; once the thread has ended, it marks the work finished and
 * commits if OK was already pressed. The dialog's preview request restarts the calculation with
 * new values, OK commits now or after the thread ends, and the terminate and abort events cancel.
 * The worker writes resultShapes and fills overlapShapes, while workerFinished and closeRequested
 * are set only on the UI thread and together decide when the commit runs.
 */
using Ixtador.Forms.Cad.Dialog;
using System;
using System.Collections.Generic;
using System.Threading;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
	public class OverlapRemovingAction : IAction, global::System.IDisposable
	{
		/// <summary>
		/// Beam width read from the dialog at each start; a fifth of it bounds the step given to
		/// RemoveIntersection.
		/// </summary>
		private float tolerance;

		private IActionReceiver receiver;

		private List<IxtadorShape> sourceShapes;

		private List<IxtadorShape> overlapShapes;

		private List<IxtadorShape> resultShapes;

		private IOverlapRemoving dialog;

		private bool includeSelectedShapes;

		/// <summary>
		/// One ten-thousandth of the selection's bounding-box width plus height, set in Initialize.
		/// </summary>
		private float minimumStep;

		private Thread workerThread;

		/// <summary>
		/// Set only by OnTimerTick once the worker thread has ended, and reset to false at each
		/// start.
		/// </summary>
		private bool workerFinished;

		/// <summary>
		/// Set when OK is pressed; if the worker is still running, OnTimerTick commits as soon as
		/// it ends.
		/// </summary>
		private bool closeRequested;

		/// <summary>
		/// Created only when the action becomes Active, together with the dialog; Dispose relies on
		/// that pairing.
		/// </summary>
		private global::System.Windows.Forms.Timer pollTimer;

		private OverlapRemovingAction.ActionState state;

		private bool disposed;

		private enum ActionState : int
		{
			Idle,
			Active
		}

		/// <summary>
		/// Handles ValuesEntered. While the worker runs, this only records the request and returns,
		/// and the timer commits later; once the worker has finished, the timer is stopped and the
		/// result is committed at once.
		/// </summary>
		private void OnCloseClick(object sender, global::System.EventArgs e)
		{
			this.closeRequested = true;
			if (!this.workerFinished)
			{
				return;
			}
			bool flag = this.workerThread != null;
			if (flag)
			{
				this.workerThread.Abort();
			}
			this.pollTimer.Stop();
			this.CommitResult();
		}

		/// <summary>
		/// Handles the dialog's Terminated event by cancelling.
		/// </summary>
		private void OnHelpClick(object sender, global::System.EventArgs e)
		{
			this.CancelAction();
		}

		/// <summary>
		/// Handles PreviewRequested: any running calculation is aborted and a new one is started
		/// with the dialog's current values.
		/// </summary>
		private void OnCancelClick(object sender, global::System.EventArgs e)
		{
			bool flag = this.workerThread != null;
			if (flag)
			{
				this.workerThread.Abort();
			}
			this.pollTimer.Stop();
			this.StartCalculation();
		}

		/// <summary>
		/// Handles the dialog's Abort event, which cancels the same way as Terminated.
		/// </summary>
		private void OnDialogLoad(object sender, global::System.EventArgs e)
		{
			this.CancelAction();
		}

		/// <summary>
		/// Handles DialogClosed and completes the action only while it is still Active.
		/// CommitResult and CancelAction set Idle before CloseForm, so a close that follows them is
		/// skipped.
		/// </summary>
		private void OnStartClick(object sender, global::System.EventArgs e)
		{
			bool flag = this.state != OverlapRemovingAction.ActionState.Active;
			if (!flag)
			{
				this.state = OverlapRemovingAction.ActionState.Idle;
				this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				bool flag2 = this.ActionCompleted != null;
				if (flag2)
				{
					this.ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		/// <summary>
		/// Shapes are replaced only when a result exists and at least one overlap was found. In
		/// that case every source shape is deleted, not just the overlapping ones, and the results
		/// are added between the issue and return of an undo token. The selection is cleared and
		/// the action completed in either case.
		/// </summary>
		private void CommitResult()
		{
			bool flag = this.resultShapes != null;
			if (flag)
			{
				bool flag2 = this.overlapShapes.Count > 0;
				if (flag2)
				{
					ActionToken actionToken = this.receiver.UndoRedoStack.IssueNewToken(this.receiver.CanvasId, global::A.VH.A(52129));
					this.receiver.DeleteShapes(this.sourceShapes);
					this.receiver.AddNewShapes(this.resultShapes);
					this.receiver.UndoRedoStack.ReturnToken(actionToken);
				}
			}
			this.receiver.ClearSelectedShapes();
			this.state = OverlapRemovingAction.ActionState.Idle;
			this.dialog.CloseForm();
			this.receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			bool flag3 = this.ActionCompleted != null;
			if (flag3)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
		}

		private void CancelAction()
		{
			bool flag = this.workerThread != null;
			if (flag)
			{
				this.workerThread.Abort();
			}
			this.pollTimer.Stop();
			this.state = OverlapRemovingAction.ActionState.Idle;
			this.dialog.CloseForm();
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
			bool flag3 = this.ActionCompleted != null;
			if (flag3)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
		}

		/// <summary>
		/// resultShapes is set to null so that a commit made before the new run ends changes
		/// nothing. The dialog values are read here, on the UI thread, before the worker starts.
		/// </summary>
		private void StartCalculation()
		{
			this.resultShapes = null;
			this.tolerance = this.dialog.BeamWidth;
			this.includeSelectedShapes = this.dialog.RemoveCornerIntersection;
			this.overlapShapes.Clear();
			ThreadStart start = new ThreadStart(this.CalculateOverlaps);
			this.workerThread = new Thread(start);
			// As a foreground thread, the worker keeps the process running until the calculation
			// ends.
			this.workerThread.IsBackground = false;
			this.workerThread.Name = global::A.VH.A(52168);
			this.dialog.ShowProgressBar();
			// Both flags are reset before the thread starts, so neither a tick nor an earlier OK
			// can act on a previous run.
			this.closeRequested = false;
			this.workerFinished = false;
			this.workerThread.Start();
			this.pollTimer.Start();
		}

		/// <summary>
		/// The action layers are redrawn on every tick, so Draw shows overlapShapes as the worker
		/// adds to them.
		/// </summary>
		private void OnTimerTick(object sender, global::System.EventArgs e)
		{
			bool flag = !this.workerThread.IsAlive;
			if (flag)
			{
				this.pollTimer.Stop();
				this.dialog.StopProgressBarHundredPercentProgress();
				this.workerFinished = true;
				bool flag2 = this.closeRequested;
				if (flag2)
				{
					this.CommitResult();
				}
			}
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
		}

		/// <summary>
		/// Runs on the worker thread. The step is the smaller of minimumStep and a fifth of the
		/// tolerance: with minimumStep 0.1, a tolerance of 0.25 gives 0.05 and a tolerance of 2
		/// gives 0.1. No other code here adds to overlapShapes, which is passed in.
		/// </summary>
		private void CalculateOverlaps()
		{
			float num = this.minimumStep;
			bool flag = num > this.tolerance / 5f;
			if (flag)
			{
				num = this.tolerance / 5f;
			}
			this.resultShapes = ShapeIntersectionRemoving.RemoveIntersection(this.sourceShapes, this.tolerance, num, this.overlapShapes, this.includeSelectedShapes);
		}

		/// <summary>
		/// Follows the receiver's ShowAllActionDialogs request; it is ignored when there is no
		/// dialog or the action is Idle.
		/// </summary>
		private void OnActionDialogEvent(object sender, ActionDialogEventArgs e)
		{
			bool flag = this.dialog == null;
			if (!flag)
			{
				bool flag2 = this.state != OverlapRemovingAction.ActionState.Active;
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

		public event global::System.EventHandler<ActionResultEventArgs> ActionCompleted;

		public void AppendToContextMenu(global::System.Collections.Generic.IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Overlaps are drawn at thickness 2, then the thickness goes back to 1 for later drawing.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			graphics.SetLineThickness(2f);
			for (int i = 0; i < this.overlapShapes.Count; i++)
			{
				graphics.DrawShapes(this.overlapShapes[i]);
			}
			graphics.SetLineThickness(1f);
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			this.receiver = actReceiver;
			this.receiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(this.OnActionDialogEvent);
			this.includeSelectedShapes = false;
			this.sourceShapes = new List<IxtadorShape>();
			this.overlapShapes = new List<IxtadorShape>();
			// The selection is copied first; an empty selection completes the action at once, with
			// no dialog or timer created.
			PagedList<IxtadorShape> allSelectedShapes = new PagedList<IxtadorShape>();
			allSelectedShapes.AddRange(this.receiver.SelectedShapes);
			bool flag = allSelectedShapes.Count > 0;
			if (flag)
			{
				this.CollectSourceShapes(allSelectedShapes);
				bool constraintsSelected = CanvasUtil.IsLockedShapeInShapeList(this.sourceShapes, this.receiver);
				// Completes immediately when no line, polyline or elliptical arc is selected, or
				// when a locked shape is among them.
				bool flag2 = this.sourceShapes.Count <= 0 | constraintsSelected;
				if (flag2)
				{
					bool flag4 = this.ActionCompleted != null;
					if (flag4)
					{
						this.ActionCompleted(this, new ActionResultEventArgs(true));
					}
				}
				else
				{
					this.state = OverlapRemovingAction.ActionState.Active;
					IxtadorRectangle bbox = new IxtadorRectangle();
					ShapeUtil.Boundary(this.sourceShapes, bbox);
					// Example: a 400 by 600 bounding box gives (400 + 600) × 0.0001 = 0.1.
					this.minimumStep = (float)(bbox.Width + bbox.Height) * 0.0001f;
					this.pollTimer = new global::System.Windows.Forms.Timer();
					this.pollTimer.Interval = 60;
					this.pollTimer.Tick += new EventHandler(this.OnTimerTick);
					this.dialog = (IOverlapRemoving)this.receiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.OverlapRemoving);
					this.dialog.Initialize(this.receiver);
					this.dialog.PreviewRequested += new EventHandler(this.OnCancelClick);
					this.dialog.ValuesEntered += new EventHandler(this.OnCloseClick);
					this.dialog.Terminated += new EventHandler(this.OnHelpClick);
					this.dialog.Abort += new EventHandler(this.OnDialogLoad);
					this.dialog.DialogClosed += new EventHandler(this.OnStartClick);
					// The calculation starts before the dialog is shown, as showing it waits for OK
					// or Cancel; OK then commits the result once the calculation has ended.
					this.StartCalculation();
					this.dialog.ShowForm();
				}
			}
			else
			{
				bool flag5 = this.ActionCompleted != null;
				if (flag5)
				{
					this.ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		/// <summary>
		/// Keeps lines, polylines and elliptical arcs in selection order, closed or not; every
		/// other type is dropped.
		/// </summary>
		private void CollectSourceShapes(IList<IxtadorShape> shapes)
		{
			int num = 0;
			while (num < shapes.Count)
			{
				IxtadorShape ixtadorShape = shapes[num];
				bool flag = ixtadorShape.ShapeType == IxtadorShapeType.Line || ixtadorShape.ShapeType == IxtadorShapeType.Polyline || ixtadorShape.ShapeType == IxtadorShapeType.EllipticalArc;
				if (flag)
				{
					this.sourceShapes.Add(ixtadorShape);
				}
				num++;
			}
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			bool flag = keyEventArgs == null;
			if (flag)
			{
				throw new ArgumentNullException(global::A.VH.A(27359));
			}
			// On Escape the key is marked handled, the dialog is closed if the action is Active,
			// the state goes Idle and ActionCompleted is raised.
			bool flag2 = keyEventArgs.KeyCode == global::System.Windows.Forms.Keys.Escape;
			if (flag2)
			{
				keyEventArgs.Handled = true;
				bool flag3 = this.state == OverlapRemovingAction.ActionState.Active;
				if (flag3)
				{
					this.dialog.CloseForm();
				}
				this.state = OverlapRemovingAction.ActionState.Idle;
				bool flag4 = this.ActionCompleted != null;
				if (flag4)
				{
					this.ActionCompleted(this, new ActionResultEventArgs(true));
				}
				this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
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
			// Mouse presses and moves are marked handled without acting on them.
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

		/// <summary>
		/// Closes the dialog only when Active, because Initialize's early paths create none; then
		/// it completes the action and redraws.
		/// </summary>
		public void Terminate()
		{
			bool flag = this.state == OverlapRemovingAction.ActionState.Active;
			if (flag)
			{
				this.dialog.CloseForm();
			}
			this.state = OverlapRemovingAction.ActionState.Idle;
			bool flag2 = this.ActionCompleted != null;
			if (flag2)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
			this.receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The timer is disposed only when disposing and a dialog exists, which implies the timer
		/// was created. disposed is set on every call, so later calls do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing && this.dialog != null)
				{
					this.pollTimer.Dispose();
				}
			}
			this.disposed = true;
		}
	}
}
