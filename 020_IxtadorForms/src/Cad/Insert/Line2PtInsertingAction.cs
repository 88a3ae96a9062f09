/*
 * Inserts straight lines from two picked points by stacking point-picking sub-actions on the
 * action receiver. Initialize pushes a picker for the first point. When it completes, a second
 * picker is pushed and seeded with that point. When the second completes, a line is added as one
 * undo step and, in continuous mode, the next line is chained from its end point. Draw previews a
 * line between the two pickers' current points, and the stage field tells Return, Escape and
 * Terminate which picker is still live.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using System.Windows.Forms;
using Ixtador.Forms.Properties;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
	/// <summary>
	/// 2点で指定する直線を追加する action
	/// </summary>
	public class Line2PtInsertingAction : IAction
	{
		/// <summary>
		/// The context menu finish item selects every line inserted during this action and then
		/// terminates, just as Escape does.
		/// </summary>
		private void FinishItem_Click(object? sender, EventArgs e)
		{
			_actionReceiver.ClearSelectedShapes();
			_actionReceiver.AddToSelectedShapes(_insertedShapes);
			Terminate();
		}

		/// <summary>
		/// Records which picker is currently pushed, so that ending the action terminates that one.
		/// </summary>
		private enum Stage { None, FirstPoint, SecondPoint }
		private Stage stage = Stage.None;
		/// <summary>
		/// Set to true by the constructor; when true, each finished line immediately starts a new
		/// one at its end point instead of completing the action.
		/// </summary>
		public bool ContinuousMode { get; set; }
		private PointGettingAction movingPt1;
		private PointGettingAction movingPt2;
		private IActionReceiver _actionReceiver;
		private ContextMenuItemInfo? _cmd;
		/// <summary>
		/// Accumulates lines across all segments in continuous mode so that finishing can select
		/// all of them together.
		/// </summary>
		private List<IxtadorShape> _insertedShapes;

		event EventHandler<ActionResultEventArgs>? _actionCompleted;
		public Line2PtInsertingAction()
		{
			stage = Stage.None;
			ContinuousMode = true;
			_insertedShapes = new List<IxtadorShape>();
		}

		private void FirstPointCompleted(object sender, ActionResultEventArgs eventArgs)
		{
			// The picker is removed even when canceled; in that case nothing new is pushed and
			// stage stays FirstPoint.
			_actionReceiver.RemoveAction(movingPt1); // 前の action を終了させる
			if (!eventArgs.Canceled)
			{
				// 取得できたら、2点目入力操作の準備
				IxtadorPoint pt1 = new IxtadorPoint(movingPt1.Point);
				movingPt2 = _actionReceiver.CreatePointGettingAction();
				movingPt2.Tooltip = _actionReceiver.GetLocalizeString(Messages._3394);
				_actionReceiver.PushAction(movingPt2);
				movingPt2.ActionCompleted += new EventHandler<ActionResultEventArgs>(SecondPointCompleted);
				List<IxtadorPoint> pts = new List<IxtadorPoint>();
				pts.Add(pt1);
				movingPt2.Initialize(_actionReceiver, pts);
				// The second picker starts at a copy of the first point, so the preview begins as
				// a zero-length line.
				movingPt2.Point = movingPt1.Point.Clone();
				stage = Stage.SecondPoint;
			}
		}


		private void SecondPointCompleted(object? sender, ActionResultEventArgs e)
		{
			_actionReceiver.RemoveAction(movingPt2);
			if (!e.Canceled)
			{
				// 取得できたら、線を作図する操作の準備
				if (!(movingPt1.Point == movingPt2.Point))
				{
					IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
					line.Start = movingPt1.Point;
					line.End = movingPt2.Point;
					// Wrapping AddNewShapes between IssueNewToken and ReturnToken records the
					// addition as a single undo entry.
					ActionToken cmd = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, Messages._31656);
					_actionReceiver.AddNewShapes(line);
					_actionReceiver.UndoRedoStack.ReturnToken(cmd);
					// In continuous mode, InitializeNextLine sets the stage back to SecondPoint
					// right after this.
					stage = Stage.None;
					_insertedShapes.Add(line);
					// 処理終了
					_actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

					if (ContinuousMode)
					{
						InitializeNextLine();
					}
					else
					{
						// Outside continuous mode, only this line is selected, not every line in
						// _insertedShapes.
						_actionReceiver.ClearSelectedShapes();
						_actionReceiver.AddToSelectedShapes(line); // 描画終了時点で選択状態にしておく

						// 作図が終了したら、action を終了させる
						if (_actionCompleted != null)
						{
							_actionCompleted(this, new ActionResultEventArgs());
						}
					}
				}
				else
				{
					InitializeNextLine();
				}
			}
		}

		/// <summary>
		/// 座標指定対象を移動させる
		/// </summary>
		public void InitializeNextLine()
		{
			// Example: after a line from (0,0) to (10,5), the first point becomes a copy of (10,5)
			// and the new picker also starts there, so consecutive lines connect end to start.
			movingPt1.Point = movingPt2.Point.Clone();
			movingPt2 = _actionReceiver.CreatePointGettingAction();
			_actionReceiver.PushAction(movingPt2);
			IxtadorPoint pt1 = new IxtadorPoint(movingPt1.Point);
			List<IxtadorPoint> pts = new List<IxtadorPoint>();
			pts.Add(pt1);
			movingPt2.Tooltip = _actionReceiver.GetLocalizeString(Messages._3394);
			movingPt2.Initialize(_actionReceiver, pts);
			movingPt2.ActionCompleted += new EventHandler<ActionResultEventArgs>(SecondPointCompleted);
			movingPt2.Point.CopyFrom(movingPt1.Point);
			stage = Stage.SecondPoint;
		}

		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			add { _actionCompleted += value; }
			remove { _actionCompleted -= value; }
		}


		/// <summary>
		/// 画面表示処理。
		/// 指定位置を結ぶ線を作図できれば良い。
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			
			// Both pickers exist only after the first point completes, so nothing is previewed
			// before then.
			if (movingPt1 != null && movingPt2 != null)
			{
				IxtadorPoint pt1 = movingPt1.Point;
				IxtadorPoint pt2 = movingPt2.Point;
				graphics.SetDrawingColor(_actionReceiver.Environment.InsertingShapeColor);

                graphics.DrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y);
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
			if (menus == null) throw new ArgumentNullException(Messages._27424);
			// The menu item is built on first use and the same instance is added on later calls.
			if (_cmd == null)
			{
				_cmd = new ContextMenuItemInfo(Messages._32117, Messages._31728, new EventHandler(this.FinishItem_Click));
			}
			menus.Add(_cmd);
		}

		/// <summary>
		/// action が対象とする アクションレシーバを設定して初期化する
		/// </summary>
		/// <param name="actReceiver"></param>
		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null) throw new ArgumentNullException(Messages._14074);
			_actionReceiver = actReceiver;
			// Must be called before any other member, since every handler uses _actionReceiver and
			// movingPt1.
			movingPt1 = _actionReceiver.CreatePointGettingAction();
			_actionReceiver.PushAction(movingPt1);

			movingPt1.ActionCompleted += new EventHandler<ActionResultEventArgs>(FirstPointCompleted);
			movingPt1.Tooltip = _actionReceiver.GetLocalizeString(Messages._3484);
			movingPt1.Initialize(_actionReceiver);
			stage = Stage.FirstPoint;
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null) throw new ArgumentNullException(Messages._27359);
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				_actionReceiver.ClearSelectedShapes();
				_actionReceiver.AddToSelectedShapes(_insertedShapes);
				Terminate();
				keyEventArgs.Handled = true;
			}
			else if (keyEventArgs.KeyCode == Keys.Return)
			{
				// Return ends the live picker and reports completion with parameterless arguments,
				// while Escape goes through Terminate, which passes true.
				if (stage == Stage.FirstPoint)
				{
					movingPt1.Terminate();
				}
				else if (stage == Stage.SecondPoint)
				{
					movingPt2.Terminate();
				}
				stage = Stage.None;
				_actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
				_actionReceiver.ClearSelectedShapes();
				_actionReceiver.AddToSelectedShapes(_insertedShapes);

				// 作図が終了したら、action を終了させる
				if (_actionCompleted != null)
				{
					_actionCompleted(this, new ActionResultEventArgs());
				}

				keyEventArgs.Handled = true;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null) throw new ArgumentNullException(Messages._27359);
			keyEventArgs.Handled = true;
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null) throw new ArgumentNullException(Messages._14097);
			// Only left-button presses are marked handled; other buttons are left unhandled.
			if (mouseEventArgs.Button == MouseButtons.Left)
			{
				mouseEventArgs.Handled = true;
			}
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null) throw new ArgumentNullException(Messages._14097);
			// Redraws the action layer on every move so the preview line follows the second
			// picker.
			_actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
			mouseEventArgs.Handled = true;
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null) throw new ArgumentNullException(Messages._14097);
			mouseEventArgs.Handled = true;
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
			// デフォルト動作はべつにおこなわなくてよい
		}

		public void Terminate()
		{
			// Ends whichever picker the stage names, raises completion with true, and redraws the
			// shape layers.
			if (stage == Stage.FirstPoint)
			{
				movingPt1.Terminate();
			}
			else if (stage == Stage.SecondPoint)
			{
				movingPt2.Terminate();
			}
			if (_actionCompleted != null)
			{
				_actionCompleted(this, new ActionResultEventArgs(true));
			}
			_actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}
	}
}
