using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;

namespace Ixtador.Forms.Cad.Operation
{
	/// <summary>
	/// Line Parallel Relation Action.
	/// Only apply for IxtadorLine with line association shape type.
	/// </summary> 
	public class LineParallelRelationAction : IAction
	{
		/// <summary>
		/// Event: action completed.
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
		/// Append action items to the specified context menu strip.
		/// </summary>
		/// <param name="menus">the menu items to which to append menu item.</param>
		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="actReceiver">whose action must be not null</param> 
		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw ExceptionBuilder.ArgumentNullException(ExceptionDefines.ActionReceiver);
			}
			this._actionReceiver = actReceiver;
			this.shapeGettingAction = ActionFactory.CreateGetShapeAction(this._actionReceiver);
			shapeGettingAction.ActionCompleted += this.OnShapeSelected;
			_actionReceiver.SetCurrentAction(shapeGettingAction);
			this.shapeGettingAction.NotifyActionReceiverToTerminateWhenCompleted(this._actionReceiver, SelectionMethods.ClickOnTheShape);
		}

		private void OnShapeSelected(object sender, ActionResultEventArgs e)
		{
			this._actionReceiver.ResetManipulator(this.shapeGettingAction);
			if (!ActionResultEventArgs.IsAbortCommand(e))
			{
				// The cast assumes the first pick is a IxtadorLine; any other shape type throws
				// here.
				this.lineOne = (IxtadorLine)this.shapeGettingAction.Shapes[0];
				// A second shape-getting action is chained to pick the line that the first one
				// will be made parallel to.
				shapeGettingAction = ActionFactory.CreateGetShapeAction(this._actionReceiver);
				shapeGettingAction.ActionCompleted += this.OnShapeSelected1;
				_actionReceiver.SetCurrentAction(shapeGettingAction);
				this.shapeGettingAction.NotifyActionReceiverToTerminateWhenCompleted(this._actionReceiver, SelectionMethods.ClickOnTheShape);
			}
		}

		private void OnShapeSelected1(object sender, ActionResultEventArgs e)
		{
			this._actionReceiver.ResetManipulator(this.shapeGettingAction);
			if (!ActionResultEventArgs.IsAbortCommand(e))
			{
				// The second pick is also cast to IxtadorLine.
				this.lineTwo = (IxtadorLine)this.shapeGettingAction.Shapes[0];
				float oneAngle = GeometryUtils.AngleOfTwoPoint(this.lineOne.StartPoint, this.lineOne.EndPoint);
				float twoAngle = GeometryUtils.AngleOfTwoPoint(this.lineTwo.StartPoint, this.lineTwo.EndPoint);
				// The angle between the two line directions is taken from the angle of each line
				// from its start point to its end point.
				float angle = GeometryUtils.AngleOfTwoLine(oneAngle, twoAngle);
				// Rotates only lineOne's end point about its start point, so lineOne keeps its
				// start and length and takes lineTwo's direction.
				CommonUtils.Rotate(this.lineOne.EndPoint, angle, this.lineOne.StartPoint);
				GeometryUtils.UpdateShape(this._actionReceiver, this.lineOne);
				IShapeAssociationHandler relationHandlerTwo = AssociationHandlerHelper
					.CreateHandler(IxtadorAssociationHandlerType.LineAngle, _actionReceiver.GetCanvas());
				// Handlers are set in both directions, so moving either line updates the other.
				ShapeAssociationHandlerHelper.SetAssociateHandler(relationHandlerTwo, this.lineOne, this.lineTwo);
				IShapeAssociationHandler relationHandlerOne = AssociationHandlerHelper
					.CreateHandler(IxtadorAssociationHandlerType.LineAngle, _actionReceiver.GetCanvas());
				ShapeAssociationHandlerHelper.SetAssociateHandler(relationHandlerOne, this.lineTwo, this.lineOne);
				// Both invokers run once now, so the new link is applied right after rotation.
				GeometryUtils.UpdateShapeByInvoker(this._actionReceiver, this.lineTwo, relationHandlerTwo);
				GeometryUtils.UpdateShapeByInvoker(this._actionReceiver, this.lineOne, relationHandlerOne);
				this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
				if (this.ActionCompleted != null)
				{
					ActionCompleted(this, ActionResultEventArgs.CreateInstance());
				}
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
			this._actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
		}

		/// <summary>
		/// Raise on mouse up event.
		/// </summary>
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		#endregion

		#region Mouse wheel event handler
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
		}

		/// <summary>
		/// Raise on keyboard up event.
		/// </summary>
		/// <param name="keyEventArgs">Some info about the keyboard operation.</param>
		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		/// <summary>
		/// Terminate this action.
		/// </summary>
		public void Terminate()
		{
		}

		private ShapeGettingAction shapeGettingAction;
		private IActionReceiver _actionReceiver;
		private IxtadorLine lineOne;
		private IxtadorLine lineTwo;
	}
}
