using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Factory;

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
				throw new ArgumentNullException("actReceiver");
			}
			this._actionReceiver = actReceiver;
			this.shapeGettingAction = this._actionReceiver.CreateShapeGettingAction();
			shapeGettingAction.ActionCompleted += this.OnShapeSelected;
			_actionReceiver.PushAction(shapeGettingAction);
			this.shapeGettingAction.Initialize(this._actionReceiver, SelectionMethods.ClickOnTheShape);
		}

		private void OnShapeSelected(object sender, ActionResultEventArgs e)
		{
			this._actionReceiver.RemoveAction(this.shapeGettingAction);
			if (!e.TerminationOccurred)
			{
				// The cast assumes the first pick is a IxtadorLine; any other shape type throws
				// here.
				this.lineOne = (IxtadorLine)this.shapeGettingAction.AcquiredShapes[0];
				// A second shape-getting action is chained to pick the line that the first one
				// will be made parallel to.
				shapeGettingAction = this._actionReceiver.CreateShapeGettingAction();
				shapeGettingAction.ActionCompleted += this.OnShapeSelected1;
				_actionReceiver.PushAction(shapeGettingAction);
				this.shapeGettingAction.Initialize(this._actionReceiver, SelectionMethods.ClickOnTheShape);
			}
		}

		private void OnShapeSelected1(object sender, ActionResultEventArgs e)
		{
			this._actionReceiver.RemoveAction(this.shapeGettingAction);
			if (!e.TerminationOccurred)
			{
				// The second pick is also cast to IxtadorLine.
				this.lineTwo = (IxtadorLine)this.shapeGettingAction.AcquiredShapes[0];
				float oneAngle = this.lineOne.StartPoint.AngleTo(this.lineOne.EndPoint);
				float twoAngle = this.lineTwo.StartPoint.AngleTo(this.lineTwo.EndPoint);
				// The angle between the two line directions is taken from the angle of each line
				// from its start point to its end point.
				float angle = twoAngle - oneAngle;
				// Rotates only lineOne's end point about its start point, so lineOne keeps its
				// start and length and takes lineTwo's direction.
				this.lineOne.EndPoint.Rotate(angle, this.lineOne.StartPoint);
				this._actionReceiver.ShapePropertyChanged(this.lineOne);
				IShapeAssociationHandler relationHandlerTwo = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.ParallelLine, _actionReceiver.Document);
				// Handlers are set in both directions, so moving either line updates the other.
				relationHandlerTwo.Initialize(this.lineOne, this.lineTwo);
				this._actionReceiver.AddShapeAssociation(this.lineTwo, relationHandlerTwo);
				IShapeAssociationHandler relationHandlerOne = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.ParallelLine, _actionReceiver.Document);
				relationHandlerOne.Initialize(this.lineTwo, this.lineOne);
				this._actionReceiver.AddShapeAssociation(this.lineOne, relationHandlerOne);
				// Both invokers run once now, so the new link is applied right after rotation.
				this._actionReceiver.ShapePropertyChanged(this.lineTwo);
				this._actionReceiver.ShapePropertyChanged(this.lineOne);
				this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
				if (this.ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs());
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
