using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
	/// <summary>
	/// MoveToOriginAction.
	/// </summary>
	public class MoveToOriginAction : IAction
	{
		/// <summary>
		/// Initializes a new instance of MoveToOriginAction.
		/// </summary>
		/// <param name="style">Move to origin style.</param>
		public MoveToOriginAction(MoveToOriginStyle style)
		{
			this.style = style;
		}
		/// <summary>
		/// Initializes a new instance of MoveToOriginAction.
		/// </summary>
		/// <param name="style">Move to origin style.</param>
		/// <param name="useBoundingBoxCenterForMultipleShapes">Whether use bounding box center for multiple shapes or not.</param>
		public MoveToOriginAction(MoveToOriginStyle style, bool useBoundingBoxCenterForMultipleShapes)
		{
			this.style = style;
			this.useBoundingBoxCenterForMultipleShapes = useBoundingBoxCenterForMultipleShapes;
		}

		/// <summary>
		/// Event: ActionCompleted.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		#region Private
		/// <summary>
		/// With more than one shape, all move by one offset taken from the combined bounding box
		/// center, so their relative layout is kept and the style is not used. Example: a box from
		/// (2,4) to (6,8) has center (4,6), so every shape moves by (-4,-6).
		/// </summary>
		private void MoveToOrigin(IList<IxtadorShape> selectedShapes, Ixtador.Framework.UndoRedo.ActionToken token)
		{
			if (selectedShapes.Count > 1)
			{
				Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher = new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(this._actionReceiver.Document);
				IxtadorRectangle graphicBound = new IxtadorRectangle();
				if (ShapeUtil.Boundary(selectedShapes, graphicBound))
				{
					IxtadorPoint orignal = graphicBound.Center;
					for (int i = 0; i < selectedShapes.Count; i++)
					{
						this.DoMoveTo(selectedShapes[i], -orignal.X, -orignal.Y, token, searcher);
					}
				}
			}
			else
			{
				// A single shape with BaseMoveToOrigin moves its base point to the origin; a shape
				// with no base point is left where it is.
				if (MoveToOriginStyle.BaseMoveToOrigin == this.style)
				{
					Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher = new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(this._actionReceiver.Document);
					for (int i = 0; i < selectedShapes.Count; i++)
					{
						IxtadorPointReadOnly basePoint = selectedShapes[i].BasePoint;
						if (null != basePoint)
						{
							this.DoMoveTo(selectedShapes[i], -basePoint.X, -basePoint.Y, token, searcher);
						}
					}
				}
				else if (MoveToOriginStyle.CenterMoveToOrigin == this.style)
				{
					Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher = new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(this._actionReceiver.Document);
					for (int i = 0; i < selectedShapes.Count; i++)
					{
						this.MoveToSelectedShapesBoundCenter(selectedShapes[i], token, searcher);
					}
				}
			}
		}

		private void MoveToSelectedShapesBoundCenter(IxtadorShape ixtadorShape, ActionToken token, Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher)
		{
			IxtadorPoint localOrignal;
			// Arc-like and center-edited shapes use the arc center instead of the box center; the
			// cast assumes such shapes are IxtadorEllipticalArc.
			if (IxtadorManipulatorType.EllipticalArc == ixtadorShape.Manipulator.ManipulatorType
				|| IxtadorManipulatorType.Circle == ixtadorShape.Manipulator.ManipulatorType)
			{
				localOrignal = ((IxtadorEllipticalArc)ixtadorShape).CenterPoint;
				this.DoMoveTo(ixtadorShape, -localOrignal.X, -localOrignal.Y, token, searcher);
				return;
			}

			IxtadorRectangle graphicBound = new IxtadorRectangle();

			// A shape with no bounding box is not moved.
			if (ixtadorShape.Boundary(graphicBound))
			{
				IxtadorPoint orignal = graphicBound.Center;
				this.DoMoveTo(ixtadorShape, -orignal.X, -orignal.Y, token, searcher);
			}
		}

		private void DoMoveTo(IxtadorShape shape, float offsetX, float offsetY, ActionToken token, Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher)
		{
			IxtadorImage image;
			ICommand moveShapeCmd;
			if (shape.ShapeType == IxtadorShapeType.Image)
			{
				image = (IxtadorImage)shape;
				// For pictures the command is built before the move, and the image source is set
				// on it after the move.
				moveShapeCmd = this.GetCommand(image, searcher);
				shape.Move(offsetX, offsetY);
				SetImageSource(image, moveShapeCmd);
				token.AddCommand(moveShapeCmd);

				return;
			}
			// The clone taken before the move holds the old state that undo restores.
			var cloneShape = shape.Clone();
			shape.Move(offsetX, offsetY);
			var cmd = this.GetCommand(cloneShape, shape, searcher);
			token.AddCommand(cmd);
		}
		private ICommand GetCommand(IxtadorShape oldShape, IxtadorShape shape, Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher)
		{
			CompositeIndex index = searcher.FindShapeIndex(shape);
			// A shape not found in any document layer cannot be recorded for undo, so an exception
			// is thrown instead.
			if (null == index)
			{
				throw new ArgumentException(Strings.LayerMustExistCurretnly, "shape");
			}
			return new ShapePropertyChangeCmd(this._actionReceiver.UndoRedoTargetDocumentId, shape, oldShape, index.ShapeIndex, index.LayerIndex);

		}
		private ICommand GetCommand(IxtadorImage image, Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher)
		{
			CompositeIndex index = searcher.FindShapeIndex(image);
			if (null == index)
			{
				throw new ArgumentException(Strings.LayerMustExistCurretnly, "shape");
			}

			return new ImageWithoutRasterPropertyChangeCmd(this._actionReceiver.UndoRedoTargetDocumentId, image, index.ShapeIndex, index.LayerIndex);
		}
		private static void SetImageSource(IxtadorImage image, ICommand moveShapeCmd)
		{
			ImageWithoutRasterPropertyChangeCmd cmd = moveShapeCmd as ImageWithoutRasterPropertyChangeCmd;
			if (cmd != null)
			{
				cmd.UpdateCommandAfterImageChanged(image);
			}
		}

		#endregion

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
		/// Initialize the action.
		/// </summary>
		/// <param name="actReceiver">whose MoveToOriginStyle will be set.</param>
		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw new ArgumentNullException("actReceiver");
			}
			this._actionReceiver = actReceiver;
			// Without a pre-picked selection the action aborts without opening an undo token.
			if (this._actionReceiver.SelectedShapes.Count == 0)
			{
				if (null != ActionCompleted)
				{
					ActionCompleted(this, new ActionResultEventArgs(true));
				}
				return;
			}
			var shapes = this._actionReceiver.SelectedShapes.ToList();
			if (shapes.Count > 0)
			{
				ActionToken token = this._actionReceiver.UndoRedoStack.IssueNewToken(this._actionReceiver.CanvasId, Strings.DescMoveShape);
				MoveToOrigin(shapes, token);
				this._actionReceiver.ShapePropertyChanged(shapes);
				this._actionReceiver.InvalidateView((InvalidateViewLevels.ShapeLayers));
				if (ActionCompleted != null)
				{
					// Completion is raised before the transaction is submitted, so the
					// sub-commands are still pending while handlers run.
					ActionCompleted(this, new ActionResultEventArgs());
				}
				this._actionReceiver.UndoRedoStack.ReturnToken(token);
				return;
			}
			// A selection made only of array members ends as a normal completion with nothing
			// moved.
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs());
			}
		}

		#region Mouse event handler functions

		/// <summary>
		/// Raise on mouse down event.
		/// </summary>  
		/// <param name="mouseEventArgs">Aggregate the mouse information.</param>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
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

		#region IAction Members

		/// <summary>
		/// Terminate this action.
		/// </summary>
		public void Terminate()
		{
		}

		#endregion

		private IActionReceiver _actionReceiver;
		private MoveToOriginStyle style;
		private bool useBoundingBoxCenterForMultipleShapes;
	}
}
