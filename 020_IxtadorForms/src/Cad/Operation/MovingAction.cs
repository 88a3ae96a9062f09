/*
 * Moves the canvas's selected, unlocked shapes by an offset the user picks with two clicks, and
 * records the move for undo. Initialize pushes a point-getting sub-action for the base point. When
 * that completes, its handler clones the shapes into previews that follow the mouse and pushes a
 * second sub-action for the target point. The target handler moves the real shapes, wraps each
 * change in a command under one undo token, and raises ActionCompleted. The State field decides
 * what Draw renders, which sub-action Escape or Terminate stops, and whether MouseMove updates the
 * previews.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation;

/// <summary>
/// 도형 이동 처리를 수행합니다.
/// </summary>
public class MovingAction : IAction, IDisposable
{
	/// <summary>
	/// Idle is set at the start of Initialize and stays if no shapes qualify. Finished is set once
	/// the real shapes have moved; after that, Draw, Escape and Terminate no longer touch a
	/// sub-action.
	/// </summary>
	private enum State
	{
		GettingBasePoint,
		GettingTargetPoint,
		Idle,
		Finished
	}

	private IActionReceiver actionReceiver;

	private PointGettingAction basePointAction;

	private PointGettingAction targetPointAction;

	/// <summary>
	/// The selection left after locked shapes are filtered out; these objects are moved in place at
	/// the end.
	/// </summary>
	private IList<IxtadorShape> shapes;

	/// <summary>
	/// Clones of the shapes, made when the base point is accepted; only these move while the mouse
	/// is tracked, and Complete or Dispose disposes those that implement IDisposable.
	/// </summary>
	private IList<IxtadorShape> previewShapes;

	private State state;

	/// <summary>
	/// The last two mouse positions. Both are seeded with the base point, so the first preview step
	/// is measured from the base point.
	/// </summary>
	private IxtadorPoint currentPoint;

	private IxtadorPoint previousPoint;

	private bool disposed;

	public event EventHandler<ActionResultEventArgs> ActionCompleted;

	/// <summary>
	/// The base-point sub-action is always removed here, but on cancel nothing else happens: state
	/// stays GettingBasePoint and this action does not complete itself.
	/// </summary>
	private void OnBasePointCompleted(object sender, ActionResultEventArgs e)
	{
		actionReceiver.RemoveAction(basePointAction);
		if (!e.Cancelled)
		{
			state = State.GettingTargetPoint;
			IxtadorPoint basePoint = basePointAction.AcquiredPoint;
			currentPoint = new IxtadorPoint(basePoint.X, basePoint.Y);
			previousPoint = new IxtadorPoint(basePoint.X, basePoint.Y);
			// Previews are created only now, so during the base-point phase Draw shows the unmoved
			// originals.
			previewShapes = shapes.Select(s => s.Clone()).ToList();
			targetPointAction = actionReceiver.CreatePointGettingAction();
			targetPointAction.ActionCompleted += OnTargetPointCompleted;
			targetPointAction.Tooltip = actionReceiver.GetLocalizeString(global::A.VH.A(3876));
			actionReceiver.PushAction(targetPointAction);
			targetPointAction.Initialize(actionReceiver);
		}
	}

	/// <summary>
	/// Moves the real shapes by target minus base; for example, base (10,10) and target (25,5) move
	/// each shape by (15,-5). All per-shape commands go under one token, which is issued before the
	/// move and returned only after Complete has run.
	/// </summary>
	private void OnTargetPointCompleted(object sender, ActionResultEventArgs e)
	{
		actionReceiver.RemoveAction(targetPointAction);
		if (!e.Cancelled)
		{
			state = State.Finished;
			IxtadorPoint basePoint = basePointAction.AcquiredPoint;
			IxtadorPoint providedPoint = targetPointAction.AcquiredPoint;
			ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, global::A.VH.A(52345));
			MoveShapes(shapes, basePoint, providedPoint, actionToken);
			actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			actionReceiver.ShapePropertyChanged(shapes);
			Complete(new ActionResultEventArgs(true, true));
			actionReceiver.UndoRedoStack.ReturnToken(actionToken);
		}
	}

	/// <summary>
	/// Records an undo command for each shape while moving it. An image's command is built before
	/// the move and updated after it, so it sees both states. Other shapes are cloned first, and
	/// their command is built from the clone and the moved shape. One searcher serves all targets;
	/// a shape it cannot locate makes the command factory throw ArgumentException, possibly after
	/// earlier shapes have already moved.
	/// </summary>
	private void MoveShapes(IList<IxtadorShape> targets, IxtadorPoint from, IxtadorPoint to, ActionToken token)
	{
		ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(actionReceiver.Document);
		for (int i = 0; i < targets.Count; i++)
		{
			IxtadorShape shape = targets[i];
			if (shape.ShapeType == IxtadorShapeType.Image)
			{
				IxtadorImage image = (IxtadorImage)shape;
				ICommand cmd = CreateImageCommand(image, searcher);
				shape.Move(to.X - from.X, to.Y - from.Y);
				UpdateImageCommand(image, cmd);
				token.AddCommand(cmd);
			}
			else
			{
				IxtadorShape original = shape.Clone();
				shape.Move(to.X - from.X, to.Y - from.Y);
				ICommand cmd2 = CreateShapeCommand(original, shape, searcher);
				token.AddCommand(cmd2);
			}
		}
	}

	/// <summary>
	/// Moves by the difference between two points and records nothing. MouseMove uses it step by
	/// step: with base (10,10), mouse positions (15,12) then (20,12) move the previews by (5,2)
	/// then (5,0), a total of (10,2), which equals current minus base.
	/// </summary>
	private static void MoveShapes(IList<IxtadorShape> targets, IxtadorPoint from, IxtadorPoint to)
	{
		for (int i = 0; i < targets.Count; i++)
		{
			targets[i].Move(to.X - from.X, to.Y - from.Y);
		}
	}

	private ICommand CreateShapeCommand(IxtadorShape original, IxtadorShape shape, ShapeCompositeIndexSearcher searcher)
	{
		CompositeIndex compositeIndex = searcher.FindShapeIndex(shape);
		if (compositeIndex == null)
		{
			throw new ArgumentException(global::A.VH.A(36320), global::A.VH.A(36498));
		}
		return new ShapePropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, shape, original, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
	}

	private ICommand CreateImageCommand(IxtadorImage image, ShapeCompositeIndexSearcher searcher)
	{
		CompositeIndex compositeIndex = searcher.FindShapeIndex(image);
		if (compositeIndex == null)
		{
			throw new ArgumentException(global::A.VH.A(33967), global::A.VH.A(34155));
		}
		return new ImageWithoutRasterPropertyChangeCmd(actionReceiver.UndoRedoTargetDocumentId, image, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
	}

	private static void UpdateImageCommand(IxtadorImage image, ICommand cmd)
	{
		if (cmd is ImageWithoutRasterPropertyChangeCmd imageWithoutRasterPropertyChangeCmd)
		{
			imageWithoutRasterPropertyChangeCmd.UpdateCommandAfterImageChanged(image);
		}
	}

	/// <summary>
	/// Disposes the previews before raising ActionCompleted, so handlers must not use
	/// previewShapes. It runs on every exit path: empty selection, Escape, Terminate and a finished
	/// move.
	/// </summary>
	private void Complete(ActionResultEventArgs result)
	{
		if (previewShapes != null)
		{
			foreach (IxtadorShape shape in previewShapes)
			{
				if (shape is IDisposable item)
				{
					item.Dispose();
				}
			}
		}
		if (ActionCompleted != null)
		{
			ActionCompleted(this, result);
		}
	}

	/// <summary>
	/// Draws nothing in the Idle or Finished states.
	/// </summary>
	public void Draw(IShapeDraw graphics)
	{
		if (state == State.GettingBasePoint)
		{
			graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);
			graphics.DrawShapes(shapes);
		}
		else if (state == State.GettingTargetPoint)
		{
			graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);
			graphics.DrawShapes(previewShapes);
		}
	}

	public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
	{
	}

	/// <summary>
	/// Throws ArgumentNullException on a null receiver. If filtering leaves no shapes, the action
	/// completes at once and starts no sub-action.
	/// </summary>
	public void Initialize(IActionReceiver actReceiver)
	{
		if (actReceiver == null)
		{
			throw new ArgumentNullException(global::A.VH.A(14074));
		}
		actionReceiver = actReceiver;
		state = State.Idle;
		IList<IxtadorShape> list = actionReceiver.SelectedShapes;
		shapes = CanvasUtil.FilterLockedShapes(list, actionReceiver);
		if (shapes.Count == 0)
		{
			Complete(new ActionResultEventArgs(true));
			return;
		}
		state = State.GettingBasePoint;
		basePointAction = actionReceiver.CreatePointGettingAction();
		basePointAction.ActionCompleted += OnBasePointCompleted;
		basePointAction.Tooltip = actionReceiver.GetLocalizeString(global::A.VH.A(3919));
		actionReceiver.PushAction(basePointAction);
		basePointAction.Initialize(actionReceiver);
	}

	public void KeyDown(CanvasKeyEventArgs keyEventArgs)
	{
		if (keyEventArgs == null)
		{
			throw new ArgumentNullException(global::A.VH.A(27359));
		}
		// Escape stops whichever sub-action is active, marks the key handled, completes, and
		// redraws the shape layers.
		if (keyEventArgs.KeyCode == Keys.Escape)
		{
			if (state == State.GettingBasePoint)
			{
				basePointAction.Terminate();
			}
			else if (state == State.GettingTargetPoint)
			{
				targetPointAction.Terminate();
			}
			keyEventArgs.Handled = true;
			Complete(new ActionResultEventArgs(true));
			actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}
	}

	public void KeyUp(CanvasKeyEventArgs keyEventArgs)
	{
	}

	public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
	{
		if (mouseEventArgs == null)
		{
			throw new ArgumentNullException(global::A.VH.A(14097));
		}
		if (mouseEventArgs.Button == MouseButtons.Left)
		{
			mouseEventArgs.Handled = true;
		}
	}

	public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
	{
		if (mouseEventArgs == null)
		{
			throw new ArgumentNullException(global::A.VH.A(14097));
		}
		// Previews follow the mouse only in the target phase, but the action layer is redrawn on
		// every move.
		if (state == State.GettingTargetPoint)
		{
			previousPoint = currentPoint;
			currentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
			MoveShapes(previewShapes, previousPoint, currentPoint);
		}
		mouseEventArgs.Handled = true;
		actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
	}

	public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
	{
	}

	public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
	{
	}

	/// <summary>
	/// Unlike Escape, this completes with a two-argument result and redraws only the action layers.
	/// </summary>
	public void Terminate()
	{
		if (state == State.GettingBasePoint)
		{
			basePointAction.Terminate();
		}
		else if (state == State.GettingTargetPoint)
		{
			targetPointAction.Terminate();
		}
		Complete(new ActionResultEventArgs(true, false));
		actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
	}

	/// <summary>
	/// 관리되지 않는 리소스를 삭제합니다.
	/// </summary>
	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The disposed flag makes repeated calls a no-op; previews are disposed only when called
	/// through Dispose().
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		if (disposing && previewShapes != null)
		{
			foreach (IxtadorShape shape in previewShapes)
			{
				if (shape is IDisposable item)
				{
					item.Dispose();
				}
			}
		}
		disposed = true;
	}
}
