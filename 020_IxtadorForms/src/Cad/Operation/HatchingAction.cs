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
using Ixtador.Framework.Factory;
using Ixtador.Framework;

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
				throw new ArgumentNullException("actReceiver");
			}
			_actionReceiver = actReceiver;
			actReceiver.ShowAllActionDialogs += this.ShowHatchForm;
			IList<IxtadorShape> selectedShapes = actReceiver.SelectedShapes;
			bool needWait = false;
			if (selectedShapes.Count > 0)
			{
				this._shapes = new List<IxtadorShape>();
				// True only when the scan met no open Polyline, Hatch or Picture at top level and no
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
							IList<HatchPattern> selectedPatterns = new List<HatchPattern>();
							// Only the Standard style pre-fills the dialog with the default
							// patterns; other styles open it with an empty list.
							if (this.style == HatchingStyle.None)
							{
								foreach (var oldPattern in this.GetDefaultHatchPatterns())
								{
									selectedPatterns.Add(oldPattern);
								}
							}
							this.hatchingDialog.Initialize(selectedPatterns, actReceiver);
							this.hatchingDialog.LoadInitialPattern(this.style);
							this.hatchingDialog.ValuesEntered += this.ReadOptionProperties;
							this.hatchingDialog.DialogClosed += this.OkCommand;
							this.hatchingDialog.Terminated += this.CancelCommand;
							this.hatchingDialog.ShowForm();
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
				DialogResult result = MessageBox.Show(Strings.TipOfPickRegion, Application.ProductName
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
					ActionCompleted(this, new ActionResultEventArgs(true));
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
				throw new ArgumentNullException("mouseEventArgs");
			}
			mouseEventArgs.Handled = true;
		}

		/// <summary>
		/// Raise on mouse move event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("mouseEventArgs");
			}
			mouseEventArgs.Handled = true;
		}

		/// <summary>
		/// Raise on mouse up event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("mouseEventArgs");
			}
			mouseEventArgs.Handled = true;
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
				this.hatchingDialog.CloseForm();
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
			return (IHatchInsertingDialog)actReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.HatchingInserting);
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
			return ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.HatchAndShape, actionReceiver.Document);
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
						result = HatchingAction.FilterSelectedShapes(group.ShapeList);
					}
					else if (shape.ShapeType == IxtadorShapeType.PolarArray)
					{
						var polarArray = (Ixtador.Framework.Shapes.IxtadorPolarArray)shape;
						result = HatchingAction.FilterSelectedShapes(polarArray.BasicShapeList);
					}
					else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
					{
						var rectangularArray = (Ixtador.Framework.Shapes.IxtadorRectangularArray)shape;
						result = HatchingAction.FilterSelectedShapes(rectangularArray.BasicShapeList);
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
						result = HatchingAction.FilterSelectedShapes(group.ShapeList);
					}
					else if (shape.ShapeType == IxtadorShapeType.PolarArray)
					{
						var polarArray = (Ixtador.Framework.Shapes.IxtadorPolarArray)shape;
						result = HatchingAction.FilterSelectedShapes(polarArray.BasicShapeList);
					}
					else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
					{
						var rectangularArray = (Ixtador.Framework.Shapes.IxtadorRectangularArray)shape;
						result = HatchingAction.FilterSelectedShapes(rectangularArray.BasicShapeList);
					}
					if(result)
					{
						break;
					}
				}
				else if(shape.ShapeType == IxtadorShapeType.Hatch 
					|| shape.ShapeType == IxtadorShapeType.Image)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true for an open Polyline, Hatch and Picture, which blocks the hatch; any other
		/// type, a closed polyline among them, is added to targetList.
		/// </summary>
		private static bool FilterSelectedShapes(IxtadorShape shape, List<IxtadorShape> targetList)
		{
			bool result = true;
			if ((shape.ShapeType != IxtadorShapeType.Polyline || ((IxtadorPolyline)shape).Closed)
				&& shape.ShapeType != IxtadorShapeType.Hatch 
				&& shape.ShapeType != IxtadorShapeType.Image)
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
			this.hatchingDialog.CloseForm();
			this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
			if (null != ActionCompleted)
			{
				ActionCompleted(this, new ActionResultEventArgs(true, true));
			}
		}
		private void ReadOptionProperties(object sender, EventArgs e)
		{
			List<HatchPattern> list = this.hatchingDialog.PatternList;
			// Patterns are read before closing, and the state is reset so that closing does not
			// count as a cancel.
			this._state = HatchingState.WaitForComplete;
			this.hatchingDialog.CloseForm();
			this.DoHatch(list);
		}

		private void DoHatch(List<HatchPattern> patterns)
		{
			IxtadorHatch hatchShape = (IxtadorHatch)this.CreateHatchShape();
			// Patterns are set on the new hatch before any region is added.
			hatchShape.AddHatchPatterns(patterns);
			if (ApplicationInformation.ExplodeandJoinShapeBeforeHatch)
			{
				hatchShape.AddBoundaryShapes(this._shapes, 0.1f, 0.1f);
			}
			else
			{
				hatchShape.AddBoundaryShapes(this._shapes);
			}
			hatchShape.UpdateLoadedData();
			// The token is opened before the shape is added, so the add and every association
			// update below undo as one step.
			ActionToken token = this._actionReceiver.UndoRedoStack.IssueNewToken(this._actionReceiver.CanvasId, Strings.CmdCreateShape);
			this._actionReceiver.AddNewShapes(hatchShape);
			foreach (var shape in hatchShape.BoundaryShapeList)
			{
				// Each sub-shape gets its own handler instance tying it to the hatch position.
				IShapeAssociationHandler hatchingPositionHandler = this.GetAssociationHandler(this._actionReceiver);
				hatchingPositionHandler.Initialize(hatchShape, shape);
				this._actionReceiver.AddShapeAssociation(shape, hatchingPositionHandler);
				this._actionReceiver.ShapePropertyChanged(shape);
			}
			this._actionReceiver.UndoRedoStack.ReturnToken(token);
			if (this.ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs());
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
					ActionCompleted(this, new ActionResultEventArgs(true));
				}
			}
		}

		private List<HatchPattern> GetDefaultHatchPatterns()
		{
			var selectedPatterns = new List<HatchPattern>();
			foreach (var pattern in ApplicationInformation.DefaultHatchPatterns)
			{
				var newPattern = pattern.Clone();
				// Each pattern is rescaled to the current canvas scale, so the defaults follow the
				// zoom at the time of creation.
				newPattern.Scale(1f / this._actionReceiver.ZoomFactor);
				selectedPatterns.Add(newPattern);
			}

			return selectedPatterns;
		}
		
		private void ShowHatchForm(object sender, ActionDialogEventArgs e)
		{
			if ((this.hatchingDialog != null) && (this._state == HatchingState.WaitForDialogShow))
			{
				if (e.ShowDialog)
				{
					hatchingDialog.ShowForm();
				}
				else
				{
					this.hatchingDialog.HideForm();
				}
			}
		}
		private void DoHatch()
		{
			List<HatchPattern> selectedPatterns = null;
			if (this.style == HatchingStyle.None)
			{
				selectedPatterns = this.GetDefaultHatchPatterns();
			}
			else
			{
				selectedPatterns = new List<HatchPattern>();
				var newPattern = HatchPattern.CreatePattern(this.style, ResourceStrings.DefaultHatchGap, 1f / _actionReceiver.ZoomFactor);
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
			if (ApplicationInformation.ShowInitializeHatchWindow || (ApplicationInformation.DefaultHatchPatterns == null || ApplicationInformation.DefaultHatchPatterns.Count == 0))
			{
				isEnable = true;
			}
			return isEnable;
		}

		#endregion
	}
}
