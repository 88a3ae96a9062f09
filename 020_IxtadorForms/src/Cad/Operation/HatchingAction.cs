using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Operation
{
	/// <summary>
	/// HatchingAction.
	/// </summary>
	public partial class HatchingAction : IAction
	{
		/// <summary>
		/// Fires when action execution completed.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		/// <summary>
		/// Draw this action.
		/// </summary>
		/// <param name="graphics">Draw this action to IxtadorGraphics </param>
		public void Draw(IShapeDraw graphics)
		{
		}

		/// <summary>
		/// Append action items to the specified context menu strip
		/// </summary>
		/// <param name="menus">the menu items to which to append menu item</param>
		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Initialize the hatching action.
		/// </summary>
		/// <param name="actReceiver">whose Hatching action will be set. </param>
		public void Initialize(IActionReceiver actReceiver)
		{
			// Subscribes to the receiver's dialog-visibility requests before any dialog exists;
			// ShowHatchForm ignores them until the state is WaitForDialogShow.
			if (actReceiver == null)
			{
				throw ExceptionBuilder.ArgumentNullException(ExceptionDefines.ActionReceiver);
			}
			_actionReceiver = actReceiver;
			actReceiver.ShowHatchPatternsDialog += this.ShowHatchForm;
			PagedList<IxtadorShape> selectedShapes = actReceiver.GetCanvasContext().GetSelectedShapes();
			bool needWait = false;
			if (selectedShapes.Count > 0)
			{
				this._shapes = CollectionUtils.GetList<IxtadorShape>();
				// True only when the scan met no Polyline, Hatch or Picture at top level and no
				// Hatch or Picture inside a group or array; every other shape, group or array is
				// collected in _shapes.
				needWait = HatchingAction.IsAllowHatch(selectedShapes, this._shapes);
				if (needWait)
				{
					if (this._shapes.Count > 0)
					{
						// In application mode, or with no standard pattern table, the user picks
						// patterns in a dialog; otherwise hatching runs at once with the default
						// style.
						if (IsEnableMultiHatchRegions())
						{
							// Set before ShowDialog so that ShowHatchForm and CancelCommand treat
							// the dialog as open.
							this._state = HatchingState.WaitForDialogShow;
							this.hatchingDialog = this.CreateHatchInsertingDialog(actReceiver);
							IList<HatchPattern> selectedPatterns = CollectionUtils.GetList<HatchPattern>();
							// Only the Standard style pre-fills the dialog with the default
							// patterns; other styles open it with an empty list.
							if (this.style == HatchingStyle.Standard)
							{
								foreach (var oldPattern in this.GetDefaultHatchPatterns())
								{
									selectedPatterns.Add(oldPattern);
								}
							}
							this.hatchingDialog.Initialize(selectedPatterns, actReceiver);
							this.hatchingDialog.SetSelectStyle(this.style);
							this.hatchingDialog.ReadMoreProperties += this.ReadOptionProperties;
							this.hatchingDialog.OkCommand += this.OkCommand;
							this.hatchingDialog.CancelCommand += this.CancelCommand;
							this.hatchingDialog.ShowDialog();
						}
						else
						{
							this.DoHatch();
						}
						return;
					}
				}
				// Reached when the selection held a shape that cannot be hatched; the user is told
				// to pick a region and the action then aborts below.
				this._state = HatchingState.WaitForComplete;
				//Notify the user to select a concave area like a closed polyline with multi-entities
				DialogResult result = AppHost.ShowMessageBox(ExceptionDefines.TipOfPickRegion, ResourceStrings.AppTitile
					, MessageBoxButtons.OK
					, MessageBoxIcon.Hand
					, MessageBoxDefaultButton.Button1
					, (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0));
			}
			// Covers an empty selection too, so the caller always gets a completion event when
			// nothing is hatched.
			if (!needWait)
			{
				if (null != ActionCompleted)
				{
					ActionCompleted(this, ActionResultEventArgs.CreateInstanceOfAbortCommand(true));
				}
				_actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
			}
		}

		#region Mouse event handler functions

		/// <summary>
		/// Raise on mouse down event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw ExceptionBuilder.ArgumentNullException(ExceptionDefines.CanvasMouseEventArgs);
			}
			mouseEventArgs.EffectiveButton = true;
		}

		/// <summary>
		/// Raise on mouse move event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw ExceptionBuilder.ArgumentNullException(ExceptionDefines.CanvasMouseEventArgs);
			}
			mouseEventArgs.EffectiveButton = true;
		}

		/// <summary>
		/// Raise on mouse up event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw ExceptionBuilder.ArgumentNullException(ExceptionDefines.CanvasMouseEventArgs);
			}
			mouseEventArgs.EffectiveButton = true;
		}

		/// <summary>
		/// Raise when then mouse wheel
		/// </summary>
		/// <param name="mouseEventArgs">Event parameter</param>
		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		#endregion

		/// <summary>
		/// Raise on keyboard down event.
		/// </summary>
		/// <param name="keyEventArgs">Some info about the keyboard operation.</param>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			keyEventArgs.Handled = true;
		}

		/// <summary>
		/// Raise on keyboard up event.
		/// </summary>
		/// <param name="keyEventArgs">Some info about the keyboard operation.</param>
		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
			keyEventArgs.Handled = true;
		}

		/// <summary>
		/// Terminate this action.
		/// </summary>
		public void Terminate()
		{
			// The state is reset before the dialog is closed, so the CancelCommand raised by that
			// close does not raise a second completion event.
			HatchingState oldState = this._state;
			this._state = HatchingState.WaitForComplete;
			// Only a dialog that is still open is closed.
			if (oldState == HatchingState.WaitForDialogShow)
			{
				CommonUtils.CloseModalDialog(this.hatchingDialog);
			}
			if (null != ActionCompleted)
			{
				ActionCompleted(this, new ActionResultEventArgs(true, false));
			}
		}

		/// <summary>
		/// Create hatch inserting dialog.
		/// </summary>
		/// <param name="actReceiver">whose IActionReceiver must be not null</param>
		/// <returns></returns>
		protected virtual IHatchInsertingDialog CreateHatchInsertingDialog(IActionReceiver actReceiver)
		{
			return (IHatchInsertingDialog)AppHost.CreateDialog(actReceiver.HostCanvas, CanvasDialogType.HatchingInserting);
		}

		/// <summary>
		/// Create new shape of hatch and initialize it.
		/// </summary>
		/// <returns>New IxtadorHatch instance. </returns>
		protected virtual IxtadorShape CreateHatchShape()
		{
			return ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
		}

		/// <summary>
		/// Get an appropriate association handler instance for the HatchingAction.
		/// </summary>
		/// <param name="actionReceiver">Whose must be not null.</param>
		/// <returns> A IxtadorHatchPositionAssociationHandler instance. </returns>
		protected virtual IShapeAssociationHandler GetAssociationHandler(IActionReceiver actionReceiver)
		{
			return AssociationHandlerHelper.CreateHandler(IxtadorAssociationHandlerType.HatchPosition, actionReceiver.GetCanvas());
		}

		#region Private members

		private enum HatchingState
		{
			WaitForComplete,
			WaitForDialogShow
		};

		private IActionReceiver _actionReceiver;
		private List<Ixtador.Framework.Shapes.IxtadorShape> _shapes;
		private IHatchInsertingDialog hatchingDialog;
		private HatchingStyle style;
		private HatchingState _state;


		public HatchingAction(HatchingStyle hatchStyle)
		{
			this.style = hatchStyle;
		}

		public HatchingAction()
		{
		}

		private static bool IsAllowHatch(IList<IxtadorShape> shapes, List<IxtadorShape> targetList)
		{
			return !FilterSelectedShapes(shapes, targetList);
		}
		/// <summary>
		/// Returns true as soon as a blocking shape is found, and scanning stops there, so _shapes
		/// may hold only the shapes seen before it.
		/// </summary>
		private static bool FilterSelectedShapes(IEnumerable<IxtadorShape> shapes, List<IxtadorShape> targetList)
		{
			bool result = false;
			foreach(var shape in shapes)
			{
				if (shape.ShapeType == IxtadorShapeType.Group
					|| shape.ShapeType == IxtadorShapeType.PolarArray
					|| shape.ShapeType == IxtadorShapeType.RectangularArray)
				{
					if (shape.ShapeType == IxtadorShapeType.Group)
					{
						var group = (Ixtador.Framework.Shapes.IxtadorGroup)shape;
						result = HatchingAction.FilterSelectedShapes(group.GetShapes());
					}
					else if (shape.ShapeType == IxtadorShapeType.PolarArray)
					{
						var polarArray = (Ixtador.Framework.Shapes.IxtadorPolarArray)shape;
						result = HatchingAction.FilterSelectedShapes(polarArray.GetShapes());
					}
					else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
					{
						var rectangularArray = (Ixtador.Framework.Shapes.IxtadorRectangularArray)shape;
						result = HatchingAction.FilterSelectedShapes(rectangularArray.GetShapes());
					}
					if(result)
					{
						break;
					}
					// A group or array whose members hold no Hatch or Picture is added as one
					// shape, not split into its members.
					targetList.Add(shape);
				}
				else
				{
					result = FilterSelectedShapes(shape, targetList);
					if(result)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Nested check only: a member Hatch or Picture blocks, while nested polylines and other
		/// shapes pass and nothing is collected.
		/// </summary>
		private static bool FilterSelectedShapes(IEnumerable<IxtadorShape> shapes)
		{
			bool result = false;
			foreach(var shape in shapes)
			{
				if (shape.ShapeType == IxtadorShapeType.Group
					|| shape.ShapeType == IxtadorShapeType.PolarArray
					|| shape.ShapeType == IxtadorShapeType.RectangularArray)
				{
					if (shape.ShapeType == IxtadorShapeType.Group)
					{
						var group = (Ixtador.Framework.Shapes.IxtadorGroup)shape;
						result = HatchingAction.FilterSelectedShapes(group.GetShapes());
					}
					else if (shape.ShapeType == IxtadorShapeType.PolarArray)
					{
						var polarArray = (Ixtador.Framework.Shapes.IxtadorPolarArray)shape;
						result = HatchingAction.FilterSelectedShapes(polarArray.GetShapes());
					}
					else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
					{
						var rectangularArray = (Ixtador.Framework.Shapes.IxtadorRectangularArray)shape;
						result = HatchingAction.FilterSelectedShapes(rectangularArray.GetShapes());
					}
					if(result)
					{
						break;
					}
				}
				else if(shape.ShapeType == IxtadorShapeType.Hatch 
					|| shape.ShapeType == IxtadorShapeType.Picture)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true for Polyline, Hatch and Picture, which blocks the hatch; any other type is
		/// added to targetList.
		/// </summary>
		private static bool FilterSelectedShapes(IxtadorShape shape, List<IxtadorShape> targetList)
		{
			bool result = true;
			if (shape.ShapeType != IxtadorShapeType.Polyline 
				&& shape.ShapeType != IxtadorShapeType.Hatch 
				&& shape.ShapeType != IxtadorShapeType.Picture)
			{
				result = false;
				targetList.Add(shape);
			}
			return result;
		}

		private void OkCommand(object sender, EventArgs e)
		{
			// State is reset first so that the cancel event raised when the dialog closes is
			// ignored.
			this._state = HatchingState.WaitForComplete;
			CommonUtils.CloseModalDialog(this.hatchingDialog);
			this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
			if (null != ActionCompleted)
			{
				ActionCompleted(this, new ActionResultEventArgs(true, true));
			}
		}
		private void ReadOptionProperties(object sender, EventArgs e)
		{
			List<HatchPattern> list = this.hatchingDialog.GetHatchPatterns();
			// Patterns are read before closing, and the state is reset so that closing does not
			// count as a cancel.
			this._state = HatchingState.WaitForComplete;
			CommonUtils.CloseModalDialog(this.hatchingDialog);
			this.DoHatch(list);
		}

		private void DoHatch(List<HatchPattern> patterns)
		{
			IxtadorHatch hatchShape = (IxtadorHatch)this.CreateHatchShape();
			IxtadorHatchAccessor.EndDraw(hatchShape);
			// Patterns are set on the new hatch before any region is added.
			IxtadorHatchAccessor.SetPatterns(hatchShape, patterns);
			IxtadorHatchAccessor.BeginDraw(hatchShape);
			if (CommonUtils.IsAreaShape())
			{
				IxtadorHatchAccessor.AddRegions(hatchShape, this._shapes, 0.1f, 0.1f);
			}
			else
			{
				IxtadorHatchAccessor.AddRegions(hatchShape, this._shapes);
			}
			IxtadorHatchAccessor.EndDrawWithoutInvalidate(hatchShape, true);

			GeometryUtils.FillShapeFromCanvasContext(this._actionReceiver, this._shapes);
			GraphicsUpdateUtils.ResetGrid(this._actionReceiver);
			// The token is opened before the shape is added, so the add and every association
			// update below undo as one step.
			ActionToken token = this._actionReceiver.GetUndoManager().GenerateActionToken(this._actionReceiver.GetReceiverId(), Strings.CmdCreateShape);
			this._actionReceiver.AddShape(hatchShape);
			foreach (var shape in IxtadorShapeUtil.GetAllSubShapes(hatchShape))
			{
				// Each sub-shape gets its own handler instance tying it to the hatch position.
				IShapeAssociationHandler hatchingPositionHandler = this.GetAssociationHandler(this._actionReceiver);
				ShapeAssociationHandlerHelper.SetAssociateHandler(hatchingPositionHandler, hatchShape, shape);
				GeometryUtils.UpdateShapeByInvoker(this._actionReceiver, shape, hatchingPositionHandler);
			}
			this._actionReceiver.GetUndoManager().SubmitTransaction(token);
			if (this.ActionCompleted != null)
			{
				ActionCompleted(this, ActionResultEventArgs.CreateInstance());
			}
			// The view is refreshed after the completion event has been raised.
			this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers), true);
		}

		private void CancelCommand(object sender, EventArgs e)
		{
			// Ignored once OK, Terminate or ReadOptionProperties has already reset the state.
			if (this._state == HatchingState.WaitForDialogShow)
			{
				this._state = HatchingState.WaitForComplete;
				this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
				if (null != ActionCompleted)
				{
					ActionCompleted(this, ActionResultEventArgs.CreateInstanceOfAbortCommand(true));
				}
			}
		}

		private List<HatchPattern> GetDefaultHatchPatterns()
		{
			var selectedPatterns = CollectionUtils.GetList<HatchPattern>();
			foreach (var pattern in Constants.GetStandardHatchPatternTable())
			{
				var newPattern = this.CreatePattern(pattern);
				// Each pattern is rescaled to the current canvas scale, so the defaults follow the
				// zoom at the time of creation.
				newPattern.SetGapAndScale(ResourceStrings.DefaultHatchGap, this._actionReceiver.GetCanvas().Scale);
				selectedPatterns.Add(newPattern);
			}

			return selectedPatterns;
		}
		
		private void ShowHatchForm(object sender, ActionDialogEventArgs e)
		{
			if ((this.hatchingDialog != null) && (this._state == HatchingState.WaitForDialogShow))
			{
				if (e.KeepDialogVisible)
				{
					hatchingDialog.ShowDialog();
				}
				else
				{
					this.hatchingDialog.Hide();
				}
			}
		}
		private void DoHatch()
		{
			List<HatchPattern> selectedPatterns = null;
			if (this.style == HatchingStyle.Standard)
			{
				selectedPatterns = this.GetDefaultHatchPatterns();
			}
			else
			{
				selectedPatterns = CollectionUtils.GetList<HatchPattern>();
				var newPattern = HatchPattern.CreatePattern(this.style, ResourceStrings.DefaultHatchGap, _actionReceiver.GetCanvas().Scale);
				// A style that yields no pattern still hatches, with an empty pattern list.
				if(null != newPattern)
				{
					selectedPatterns.Add(newPattern);
				}
			}
			if (null != selectedPatterns)
			{
				this.DoHatch(selectedPatterns);
			}
		}

		private bool IsEnableMultiHatchRegions()
		{
			bool isEnable = false;
			if (AppHost.ApplicationMode || (Constants.GetStandardHatchPatternTable() == null || Constants.GetStandardHatchPatternTable().Count == 0))
			{
				isEnable = true;
			}
			return isEnable;
		}

		#endregion
	}
}
