/*
 * Implements a canvas action that runs a boolean area operation on path and group shapes and
 * replaces the source shapes with the result. Initialize keeps the unlocked Path/Group shapes from
 * the current selection as the first set. For union and intersection it computes and adds the
 * result at once. For DifferenceAB it pushes a shape-getting sub-action, and
 * OnShapeGettingActionCompleted subtracts the picked shapes. Each result is added as one group
 * between issuing and returning an undo token, and then the sources are deleted. The state field,
 * newShapes and shapeGettingAction are shared across these calls, and every finished, cancelled or
 * rejected path raises ActionCompleted with (true, false).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Customize;

namespace ScanMaster.Customize
{
	/// <summary>
	/// ブール演算処理に使用するアクションクラスを定義します。
	/// </summary>
	class BooleanOperationActionTool : IAction
	{
		#region enum9 definition

		/// <summary>
		/// アクションの動作状態を定義します。
		/// </summary>
		private enum ActionState : int
		{
			/// <summary>
			/// 動作の初期状態を表します。
			/// </summary>
			None = 0,
			/// <summary>
			/// 演算に使用する図形群を取得している状態を表します。
			/// </summary>
			AcquiringShapes = 1
		}

		#endregion enum9 definition

		#region update4 shape getting action

		/// <summary>
		/// 図形群取得中のアクションを表します。
		/// </summary>
		private ShapeGettingAction shapeGettingAction;

		#endregion update4 shape getting action

		#region const1 operation name

		/// <summary>
		/// 操作の名前を指定します。
		/// </summary>
		public const CanvasOperation BooleanOperation = (CanvasOperation)1002;

		#endregion const1 operation name

		#region canvasreceiver1 action target

		/// <summary>
		/// 操作対象の図面画面を表します。
		/// </summary>
		private IActionReceiver canvasReceiver;

		#endregion canvasreceiver1 action target

		#region 03 new shapes

		/// <summary>
		/// 図形群取得中にリストで保持している図形群を表します。
		/// </summary>
		private IList<IxtadorShape> newShapes;

		#endregion 03 new shapes

		#region state8 current

		/// <summary>
		/// 現在の状態を表します。
		/// </summary>
		private ActionState state;

		#endregion state8 current

		#region E0 boolean operation type

		/// <summary>
		/// ブール演算の種類を表します。
		/// </summary>
		private BooleanOperationType booleanOperationType;

		#endregion E0 boolean operation type

		#region F fixed flag

		/// <summary>
		/// 演算に使用した図形を削除するかどうかを表します。
		/// </summary>
		private bool isEnableUndo;

		#endregion F fixed flag

		#region 01 action completed

		/// <summary>
		/// アクションの終了イベントを表します。
		/// </summary>
		private EventHandler<ActionResultEventArgs> actionCompleted;

		#endregion 01 action completed

		#region contract5 set arguments

		/// <summary>
		/// デフォルトの引数をセットするコンストラクタを表します。
		/// </summary>
		public BooleanOperationActionTool()
		{
			// Defaults to true, so after a successful operation the shapes used as input are
			// deleted and only the result group remains.
			this.isEnableUndo = true;
		}

		/// <summary>
		/// ブール演算の種類を指定するコンストラクタを表します。
		/// </summary>
		public BooleanOperationActionTool(BooleanOperationType operationType)
		{
			this.isEnableUndo = true;

			// The parameterless constructor leaves this field at default(BooleanOperationType), so
			// that overload runs whichever operation the enum's zero value names.
			this.booleanOperationType = operationType;
		}

		#endregion contract5 set arguments

		#region function1 boolean processing

		/// <summary>
		/// ブール演算結果を図面データに追加します。
		/// </summary>
		/// <param name="firstShapes">ブール演算に使用した1つ目の図形リストを指定します。</param>
		/// <param name="secondShapes">ブール演算に使用した2つ目の図形リストを指定します。</param>
		private void ExecBooleanOperation(IList<IxtadorShape> firstShapes, IList<IxtadorShape> secondShapes)
		{
			IxtadorGroup boolGroup = null;
			ActionToken token = null;

			try
			{
				// The result is computed from firstShapes, which Initialize passes as deep clones,
				// so the original shapes on the canvas are not modified by the operation itself.
				boolGroup = AreaOperationUtil.GetBooleanOperationResult(firstShapes, this.booleanOperationType);

				// A null result adds nothing and deletes nothing, but the action still completes
				// normally below.
				if (boolGroup != null)
				{

					// 操作結果のグループを追加する
					token = this.issueUndoTokenAndAddShapes(boolGroup, secondShapes);

					// 古い図形を削除をする
					if (this.isEnableUndo == true)
					{
						// Deletes this.newShapes, which are the original canvas shapes, not the
						// clones in firstShapes. Their deletion happens before the token is
						// returned, so it falls between the token calls together with the added
						// group.
						this.canvasReceiver.DeleteShapes(this.newShapes);
					}
					this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);

					// トークンを返却する
					this.canvasReceiver.UndoRedoStack.ReturnToken(token);
				}

				// 終了させます
				this.state = ActionState.None;
				// Completion is raised whether or not a result group was produced, so the host
				// always sees this action end here.
				if (this.actionCompleted != null)
				{
					this.actionCompleted(
							this,
							new ActionResultEventArgs(true, false));
				}
				this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
			}
			catch (Exception)
			{
				// Rethrows with the original stack trace. Every method in this class wraps its
				// body in the same catch-and-rethrow pattern.
				throw;
			}
		}

		/// <summary>
		/// 図形群を取得開始します。
		/// </summary>
		private void ExecShapeGettingAction()
		{
			try
			{
				// The state is set first so that Draw keeps rendering the first shape set in the
				// editing color while the user picks the second set.
				this.state = ActionState.AcquiringShapes;
				this.shapeGettingAction = this.canvasReceiver.CreateShapeGettingAction();
				EventHandler<ShapeValidationEventArgs> validator = new EventHandler<ShapeValidationEventArgs>(this.OnShapeGettingActionShapeValidation);
				// The completion handler is attached before the sub-action is pushed and
				// initialized, so its ActionCompleted is already subscribed when it starts
				// running.
				this.shapeGettingAction.ActionCompleted += this.OnShapeGettingActionCompleted;

				this.canvasReceiver.PushAction(this.shapeGettingAction);
				// The validator passed here is OnShapeGettingActionShapeValidation, which is given
				// each candidate selection while the user is picking.
				this.shapeGettingAction.Initialize(this.canvasReceiver, validator);

				// Allows user-defined and single selection, and the next line also enables
				// multiple selection, so several shapes can be picked as the second set.
				this.shapeGettingAction.ValidSelectionMethod =
						SelectionMethods.UserDefined
						| SelectionMethods.Single;

				// トレース複数選択有無
				this.shapeGettingAction.MultipleSelectionEnabled = true;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// 図形群取得アクションの終了時に、取得した図形で差分演算を行います。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnShapeGettingActionCompleted(object sender, ActionResultEventArgs e)
		{
			IList<IxtadorShape> firstShapes = null;
			IList<IxtadorShape> acquiredShapes = null;
			IList<IxtadorShape> clonedShapes = null;
			List<IxtadorShape> secondShapes = null;
			IxtadorGroup boolGroup = null;
			ActionToken token = null;

			try
			{
				// The sub-action is removed and the selection cleared before any check, so every
				// retry through ExecShapeGettingAction below starts from a new sub-action and an
				// empty selection.
				this.canvasReceiver.RemoveAction(this.shapeGettingAction);
				this.canvasReceiver.ClearSelectedShapes();

				// On termination this returns at once, without raising this action's
				// ActionCompleted, and without changing the state field.
				if (e.TerminationOccurred)
				{
					return;
				}

				// 何も取得していなければ取得をやり直す
				if (this.shapeGettingAction.AcquiredShapes.Count <= 0)
				{
					// An empty pick restarts picking instead of ending the action, so the user
					// stays in the difference step until a usable shape is chosen or the pick is
					// terminated.
					this.ExecShapeGettingAction();
					return;
				}

				firstShapes = this.newShapes;
				// Only Path and Group shapes are kept. If all picked shapes are of other types,
				// picking restarts the same way.
				acquiredShapes = getGroupShapes(this.shapeGettingAction.AcquiredShapes);
				if (acquiredShapes.Count == 0)
				{
					this.ExecShapeGettingAction();
					return;
				}

				// The first set is cloned here, so the operation below works on copies while
				// firstShapes still refers to the originals that get deleted.
				clonedShapes = ShapeUtil.CreateDeepClone(firstShapes);

				// 1つ目の図形群に含まれない図形だけを使用する
				secondShapes = getNewShapes(firstShapes, acquiredShapes);
				// Picked shapes whose Id already appears in the first set are dropped. For
				// example, a first set with Ids {1, 2} and a pick of {2, 3} leaves only shape 3,
				// and a pick of {1, 2} leaves nothing and restarts picking.
				if (secondShapes.Count == 0)
				{
					this.ExecShapeGettingAction();
					return;
				}

				// This overload takes the two lists rather than an operation type, and it is
				// called with the cloned first set and the filtered second set.
				boolGroup = AreaOperationUtil.GetBooleanOperationResult(clonedShapes, secondShapes);

				if (boolGroup != null)
				{
					// 操作結果のグループを追加する
					token = this.issueUndoTokenAndAddShapes(boolGroup);

					// 古い図形を削除をする
					if (this.isEnableUndo == true)
					{
						// Both the first set and the second set are deleted, so only the result
						// group remains after a successful difference.
						this.canvasReceiver.DeleteShapes(firstShapes);
						this.canvasReceiver.DeleteShapes(secondShapes);
					}
					this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);

					this.canvasReceiver.UndoRedoStack.ReturnToken(token);
				}

				// 終了させます
				this.state = ActionState.None;
				if (this.actionCompleted != null)
				{
					this.actionCompleted(
							this,
							new ActionResultEventArgs(true, false));
				}
				this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// 1回だけundoトークンを発行して図形を追加する
		/// </summary>
		/// <param name="group">追加するグループ</param>
		private ActionToken issueUndoTokenAndAddShapes(IxtadorGroup group)
		{
			try
			{
				// The token is issued before any change, and callers return it after their
				// deletions, so the addition and the deletions all fall between the two token
				// calls.
				ActionToken result =
						this.canvasReceiver.UndoRedoStack.IssueNewToken(
								this.canvasReceiver.CanvasId, ActionNameResources.BooleanOperationAction_BooleanOperation);

				// 図形を追加
				this.canvasReceiver.AddNewShapes(group);

				// The selection is cleared and then set to the new group, so afterwards the group
				// is the only selected shape.
				this.canvasReceiver.ClearSelectedShapes();
				this.canvasReceiver.AddToSelectedShapes(group);

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// 1回だけundoトークンを発行して図形を追加する (レイヤーアクティブ化検知付き)
		/// </summary>
		/// <param name="group">追加するグループ</param>
		/// <param name="firstShapes">演算に使用した1つ目の図形リスト</param>
		private ActionToken issueUndoTokenAndAddShapes(IxtadorGroup group, IList<IxtadorShape> firstShapes)
		{
			try
			{
				// Same as the one-argument overload, but layer activation is asked for here.
				// ExecBooleanOperation passes the original shapes, not the clones, as the list
				// this step is based on.
				ActionToken result =
						this.canvasReceiver.UndoRedoStack.IssueNewToken(
								this.canvasReceiver.CanvasId, ActionNameResources.BooleanOperationAction_BooleanOperation);

				// 必要に応じて追加先のレイヤーを取得してアクティブにする
				CanvasUtil.GetLayerFromUserAndActivateAsRequired(this.canvasReceiver, firstShapes);

				// 図形を追加
				this.canvasReceiver.AddNewShapes(group);

				this.canvasReceiver.ClearSelectedShapes();
				this.canvasReceiver.AddToSelectedShapes(group);

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}
		

		#endregion function1 boolean processing

		#region get1 new shape

		/// <summary>
		/// 引数で指定された図形を基に、新規図形のみを取得します。
		/// </summary>
		/// <param name="srcShapes">図形群を取得中の図形のリストを指定します。</param>
		/// <param name="excludeShapes">除外する図形のリストを指定します。</param>
		/// <returns>除外する図形を除いた図形のリストを返します。</returns>
		private static List<IxtadorShape> getNewShapes(IList<IxtadorShape> srcShapes, IList<IxtadorShape> excludeShapes)
		{
			List<IxtadorShape> result = null;
			try
			{
				result = new List<IxtadorShape>();
				bool isExist = false;

				// Compares every entry of excludeShapes with every entry of srcShapes by Id, not
				// by reference, and keeps the excludeShapes entries with no matching Id. The
				// result therefore comes from the second argument, and shapes that are deep clones
				// of each other with the same Id would count as duplicates.
				for (int i = 0; i < excludeShapes.Count; i++)
				{
					isExist = false;
					for (int j = 0; j < srcShapes.Count; j++)
					{
						if (excludeShapes[i].Id == (srcShapes[j].Id))
						{
							isExist = true;
						}
					}

					if (isExist == false)
					{
						result.Add(excludeShapes[i]);
					}
				}

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// 引数で指定された図形を基に、グループ操作の対象となる図形のみを取得します。
		/// </summary>
		/// <param name="srcShapes">図形群を取得中の図形のリストを指定します。</param>
		/// <returns>グループ操作の対象となる図形のリストを返します。</returns>
		private static IList<IxtadorShape> getGroupShapes(IList<IxtadorShape> srcShapes)
		{
			List<IxtadorShape> result = null;
			try
			{
				result = new List<IxtadorShape>();

				foreach (IxtadorShape shape in srcShapes)
				{
					// Only Path and Group shapes are accepted, and the order of srcShapes is
					// preserved. An input without any such shape gives an empty list, never null.
					if (shape.ShapeType == IxtadorShapeType.Path ||
							shape.ShapeType == IxtadorShapeType.Group)
					{
						result.Add(shape);
					}
				}

				return result;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion get1 new shape

		#region 0onShapeGettingActionShapeValidation shape get validation check

		/// <summary>
		/// 図形の取得中に、指定の条件で図形関連クラスの妥当性チェックを行います。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnShapeGettingActionShapeValidation(object sender, ShapeValidationEventArgs e)
		{
			IList<IxtadorShape> selectedShapes = null;
			List<IxtadorShape> includeShapes = null;
			bool hasError = false;

			try
			{
				selectedShapes = e.SelectedShapeList;

				includeShapes = new List<IxtadorShape>();

				hasError = false;

				if (selectedShapes != null)
				{
					if (selectedShapes.Count > 0)
					{
						foreach (IxtadorShape shape in selectedShapes)
						{
							// checkTargetShape returns true for a shape that is neither Path nor
							// Group, so hasError records that at least one selected shape is of
							// another type.
							if (checkTargetShape(shape))
							{
								hasError = true;
							}
							else
							{
								includeShapes.Add(shape);
							}
						}

						if (!hasError)
						{
							selectedShapes.Clear();
						}

						foreach (IxtadorShape shape in includeShapes)
						{
							bool removed = selectedShapes.Remove(shape);
						}
					}

				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		#endregion 0onShapeGettingActionShapeValidation shape get validation check

		#region 0checkTargetShape check shape

		/// <summary>
		///  引数で指定された図形が対象となるかどうかをチェックします。
		/// </summary>
		/// <param name="shape"></param>
		private static bool checkTargetShape(IxtadorShape shape)
		{
			// A true result means the shape is not a target. Path and Group return false, and
			// every other type falls out of the switch to return true.
			try
			{
				// pathかgroupの場合はエラーでない
				switch (shape.ShapeType)
				{
					case IxtadorShapeType.Path:
					case IxtadorShapeType.Group:
					{
						return false;
					}

					default:
					{
						break;
					}
				}

				return true;
			}
			catch (Exception)
			{
				throw;
			}
		}

		#endregion 0checkTargetShape check shape

		#region 0isAcquiredShapeListError check first shape

		/// <summary>
		/// 入力した図形に取得可能な図形が含まれているかどうかをチェックします。
		/// </summary>
		/// <param name="secondShapes"></param>
		private bool isAcquiredShapeListError(IList<IxtadorShape> secondShapes)
		{
			bool result = false;
			try
			{
				// The result becomes true as soon as at least one entry is a Path or Group shape,
				// and the loop still visits every entry.
				foreach (IxtadorShape shape in secondShapes)
				{
					if (checkTargetShape(shape) == false)
					{
						result = true;
					}
				}

				return result;
			}

			catch (Exception)
			{
				throw;
			}
		}

		#endregion 0isAcquiredShapeListError check first shape

		#region 0hasMaskDataInLayer check include a mask shape

		/// <summary>
		/// 対象となる図形に関連付けられた図形があれば、関連付けを解除して続行するかどうかを確認します。
		/// </summary>
		/// <param name="shapes">対象となる図形を格納したリストを指定します。</param>
		/// <returns>処理を続行する場合は true を返します。</returns>
		private bool hasMaskDataInLayer(IList<IxtadorShape> shapes)
		{
			bool isExec = false;

			try
			{
				bool isStepRemove = false;

				// Scans every shape on every layer of the document, not only the selection,
				// looking for hatches and path texts whose geometry refers to one of the given
				// shapes.
				IList<IxtadorLayer> layers = this.canvasReceiver.Document.LayerList;

				for (int i = 0; i < layers.Count; i++)
				{
					IList<IxtadorShape> allShapes = layers[i].ShapeList;
					for (int j = 0; j < allShapes.Count; j++)
					{
						if (allShapes[j].ShapeType == IxtadorShapeType.Hatch)
						{
							// A hatch matters when a target shape is one of its boundary shapes by
							// reference and the hatch is associative. Non-target types and
							// non-associative hatches are skipped with a break.
							IxtadorHatch hatch = (IxtadorHatch)allShapes[j];

							// Hatchの輪郭線を取得
							foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
							{
								foreach (IxtadorShape shape in shapes)
								{
									// 図形単位判断
									if (boundary == shape)
									{
										if (checkTargetShape(shape))
										{
											break;
										}

										if (!hatch.Associativity)
										{
											break;
										}

										// isStepRemove ensures the question is asked at most once
										// per call. For example, two associative hatches bound to
										// the selected shapes produce a single prompt, and the
										// second match breaks here.
										if (isStepRemove)
										{
											break;
										}

										if (MessageBoxUtil.ShowQuestion(
												MessageResources.ErrorMsg_AreaOperation_RemoveAssociationIfNeedAndProceed
												, MessageBoxButtons.YesNo
												, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
										{
											isExec = true;
										}

										isStepRemove = true;
										break;
									}
								}
							}
						}
						else if (allShapes[j].ShapeType == IxtadorShapeType.PathText)
						{
							// The same rule as for hatches applies to a path text whose Path is
							// one of the given shapes, except that the message box is built
							// directly so that right-to-left reading and alignment are set for
							// right-to-left UI cultures.
							IxtadorPathText pathText = (IxtadorPathText)allShapes[j];

							// PathTextのpathの図形を取得
							foreach (IxtadorShape path in shapes)
							{
								// 図形単位判断
								if (pathText.Path == path)
								{
									if (checkTargetShape(path))
									{
										break;
									}

									if (!pathText.Associativity)
									{
										break;
									}

									if (isStepRemove)
									{
										break;
									}

									MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
											? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
											: default(MessageBoxOptions);

									if (MessageBox.Show(MessageResources.ErrorMsg_AreaOperation_RemoveAssociationIfNeedAndProceed
															, ApplicationInformation.ApplicationName
															, MessageBoxButtons.YesNo
															, MessageBoxIcon.Question
															, MessageBoxDefaultButton.Button1
															, options) == DialogResult.Yes)
									{
										isExec = true;
									}

									isStepRemove = true;
									break;
								}
							}
						}
					}
				}

				// Returns true when no associated hatch or path text was found, or when the user
				// answered Yes. It returns false only when the user was asked and answered No.
				return (isStepRemove == false) || isExec;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion 0hasMaskDataInLayer check include a mask shape

		#region 01 event handler

		/// <summary>
		/// アクションの終了イベントを呼ぶことができるように、イベントハンドラを定義します。
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			add
			{
				// Adds the handler without a lock. It combines the delegate with the value read
				// earlier, CompareExchange stores the result only if the field is still that
				// value, and the loop retries when another thread changed the field in between.
				EventHandler<ActionResultEventArgs> handler = this.actionCompleted;
				EventHandler<ActionResultEventArgs> newHandler;
				EventHandler<ActionResultEventArgs> assumedHandler;

				do
				{
					assumedHandler = handler;
					newHandler = (EventHandler<ActionResultEventArgs>)Delegate.Combine(assumedHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(
							ref this.actionCompleted, newHandler, assumedHandler);

				} while (handler != assumedHandler);
			}
			remove
			{
				// Removal uses the same compare-and-retry loop, with Delegate.Remove in place of
				// Delegate.Combine.
				EventHandler<ActionResultEventArgs> handler = this.actionCompleted;
				EventHandler<ActionResultEventArgs> newHandler;
				EventHandler<ActionResultEventArgs> assumedHandler;

				do
				{
					assumedHandler = handler;
					newHandler = (EventHandler<ActionResultEventArgs>)Delegate.Remove(assumedHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(
							ref this.actionCompleted, newHandler, assumedHandler);

				} while (handler != assumedHandler);
			}
		}

		#endregion 01 event handler

		#region 1 abstract override

		#region IAction メンバ

		public void Draw(IShapeDraw graphics)
		{
			try
			{
				// Draws only while the second set is being picked, showing the first set in the
				// environment's editing color so the user can see what will be subtracted from.
				if (this.state == ActionState.AcquiringShapes)
				{
					graphics.SetDrawingColor(this.canvasReceiver.Environment.EditingShapeColor);
					graphics.DrawShapes(this.newShapes);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus) { }

		public void Initialize(IActionReceiver actReceiver)
		{
			IList<IxtadorShape> selectedShapes = null;
			IList<IxtadorShape> groupShapes = null;
			bool isComplete = false;
			bool hasError = false;
			bool nowBoolTargetExists;
			BooleanOperationType operationType;
			String msg;

			try
			{
				if (actReceiver == null)
				{
					throw new ArgumentNullException("actReceiver");
				}

				// The receiver is stored before any other work, because every later step,
				// including the completion path, uses it.
				this.canvasReceiver = actReceiver;

				// ロック図形を除く
				selectedShapes = CanvasUtil.FilterLockedShapes(this.canvasReceiver.SelectedShapes, this.canvasReceiver);
				// 作業図形の設定
				this.newShapes = getGroupShapes(selectedShapes);

				// 対象図形を複製する
				IList<IxtadorShape> setShapes = ShapeUtil.CreateDeepClone(this.newShapes);

				// isComplete becomes true only when an operation has been started. If it stays
				// false, the block at the end reports an error if needed and ends the action.
				isComplete = false;
				hasError = false;

				// グループが作成できるかどうかを事前にチェックする
				if (this.newShapes.Count > 0)
				{
					// Union and intersection need at least two Path/Group shapes, while
					// DifferenceAB needs only one because its second set is picked later. For
					// example, a single selected path with Union falls through with isComplete
					// false and hasError false, so the action ends without a message.
					if (this.newShapes.Count > 1
							|| (this.booleanOperationType == BooleanOperationType.DifferenceAB))
					{
						// A false result, meaning the user declined to release associations, sets
						// hasError and ends the action with an error message.
						nowBoolTargetExists = this.hasMaskDataInLayer(this.newShapes);

						if (nowBoolTargetExists)
						{
							isComplete = true;

							// selectedShapes has already had locked shapes removed, so a larger
							// count than newShapes means some selected shapes were not Path or
							// Group and were left out.
							if (selectedShapes.Count > this.newShapes.Count)
							{
								DialogResult result = MessageBoxUtil.ShowError(ERR.ExceptLockedShape);
							}

							operationType = this.booleanOperationType;

							switch (operationType)
							{
								case BooleanOperationType.Union:
								{
									if (isComplete)
									{
										this.ExecBooleanOperation(setShapes, this.newShapes);
									}

									break;
								}

								case BooleanOperationType.Intersection:
								{
									if (isComplete)
									{
										this.ExecBooleanOperation(setShapes, this.newShapes);
									}

									break;
								}

								case BooleanOperationType.DifferenceAB:
								{
									// DifferenceAB only starts picking here. The operation itself
									// runs later, in OnShapeGettingActionCompleted.
									this.ExecShapeGettingAction();

									break;
								}

								default:
								{
									break;
								}
							}
						}
						else
						{
							hasError = true;
						}
					}
				}

				// 処理を開始しなかった場合はアクションを終了する
				if (!isComplete)
				{
					// The message is shown only when the association check was declined and
					// something was selected. Otherwise the action simply completes.
					if (hasError && selectedShapes.Count > 0)
					{
						msg = ERR.AbsoluteShapeOrBrushError;
						if (selectedShapes.Count > 0)
						{
							msg += ASC.EOL + ERR.ExceptLockedShape;
						}

						MessageBoxUtil.ShowError(msg);
					}

					// Resets the state and raises completion just like a finished operation, so
					// the host cannot tell a rejected start from a successful one by the event
					// arguments.
					this.state = ActionState.None;
					if (this.actionCompleted != null)
					{
						this.actionCompleted(
								this,
								new ActionResultEventArgs(true, false));
					}
					this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			try
			{
				if (keyEventArgs == null)
				{
					throw new ArgumentNullException("keyEventArgs");
				}

				switch (keyEventArgs.KeyCode)
				{
					case Keys.Escape:
					{
						// Escape is always marked handled. If picking is in progress the
						// sub-action is terminated first, and then this action reports completion
						// and redraws.
						keyEventArgs.Handled = true;

						if (this.state == ActionState.AcquiringShapes)
						{
							this.shapeGettingAction.Terminate();
						}

						if (this.actionCompleted != null)
						{
							this.actionCompleted(
									this,
									new ActionResultEventArgs(true, false));
						}
						this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
						break;
					}
					default:
					{
						break;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs) { }
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			try
			{
				if (mouseEventArgs == null)
				{
					throw new ArgumentNullException("mouseEventArgs");
				}

				switch (mouseEventArgs.Button)
				{
					// A right click is only consumed and triggers a redraw. It neither cancels the
					// action nor ends picking.
					case MouseButtons.Right:
					{
						mouseEventArgs.Handled = true;
						this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
						break;
					}
					default:
					{
						break;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs) { }
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs) { }
		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs) { }
		public void Terminate()
		{
			try
			{
				// Same shutdown as Escape, but without the state reset: it terminates any running
				// sub-action, raises completion and redraws.
				if (this.state == ActionState.AcquiringShapes)
				{
					this.shapeGettingAction.Terminate();
				}

				// 作業終了
				if (this.actionCompleted != null)
				{
					this.actionCompleted(
							this,
							new ActionResultEventArgs(true, false));
				}
				this.canvasReceiver.InvalidateView(InvalidateViewLevels.Standard);
			}
			catch (Exception)
			{
				throw;
			}
		}

		#endregion

		#endregion 1 abstract override
	}
}
