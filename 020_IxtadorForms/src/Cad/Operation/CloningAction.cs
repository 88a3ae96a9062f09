/*
 * Copies the selected shapes as soon as the action is initialized, moving each copy by an offset
 * fixed at construction, and then makes the copies the new selection. Initialize stores the
 * receiver and, when the selection is not empty, runs the copy. The copy adds the clones, swaps
 * the selection over to them, redraws the shape layers and raises ActionCompleted, all while an
 * undo token is held. With an empty selection, only the action layers are redrawn and completion
 * is reported with different arguments.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad.Dialog;
#endregion

namespace Ixtador.Forms.Cad.Operation
{
	/// <summary>
	/// 복사 작업을 수행한다.
	/// </summary>
	public class CloningAction : IAction
	{
		#region Fields

		/// <summary>
		/// Offset added to every clone; with the parameterless constructor both stay 0, so the
		/// copies sit exactly on their sources.
		/// </summary>
		float m_cloneingDx;
		float m_cloneingDy;

		IActionReceiver m_receiver;

		EventHandler<ActionResultEventArgs> m_actionCompleted;

		#endregion

		#region Constructor

		public CloningAction()
		{
		}

		public CloningAction(float dx, float dy)
		{
			m_cloneingDx = dx;
			m_cloneingDy = dy;
		}

		#endregion

		#region Functions

		/// <summary>
		/// Each source is cloned and then moved, so the originals keep their place; with dx = 10
		/// and dy = -5, a shape whose reference point is at (2, 3) yields a copy at (12, -2).
		/// </summary>
		void ExecuteCloning(IList<IxtadorShape> selection)
		{
			var addedShapes = new PagedList<IxtadorShape>();
			foreach (var s in selection)
			{
				var shape = s.Clone();
				shape.Move(m_cloneingDx, m_cloneingDy);
				addedShapes.Add(shape);
			}

			// The undo token is created before the document changes so it captures the state to
			// restore; it is returned only after the edit and the completion event.
			var token = m_receiver.UndoRedoStack.IssueNewToken(m_receiver.CanvasId, "복사붙이기");
		
			m_receiver.AddNewShapes(addedShapes);
			// The selection is cleared first, so only the new copies end up selected, not the
			// originals too.
			m_receiver.ClearSelectedShapes();
			m_receiver.AddToSelectedShapes(addedShapes);
			m_receiver.Invalidate(InvalidateViewLevels.ShapeLayers);
			if (m_actionCompleted != null) m_actionCompleted(this, new ActionResultEventArgs());

			m_receiver.UndoRedoStack.ReturnToken(token);
		}

		#endregion

		#region IAction Members

		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			add { m_actionCompleted += value; }
			remove { m_actionCompleted -= value; }
		}

		public void Draw(IShapeDraw graphics)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver is null) throw new ArgumentNullException("actReceiver");
			m_receiver = actReceiver;

			var selectedShapes = m_receiver.SelectedShapes;
			// With nothing selected no clone or undo token is made, and completion is signalled
			// with ActionResultEventArgs(true, true) instead of the default arguments used after a
			// copy.
			if (selectedShapes.Count > 0)
			{
				ExecuteCloning(selectedShapes);
				return;
			}

			m_receiver.Invalidate(InvalidateViewLevels.ActionLayers);
			if (m_actionCompleted != null) m_actionCompleted(this, new ActionResultEventArgs(true, true));
		}

		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs is null) throw new ArgumentNullException("mouseEventArgs");
			mouseEventArgs.Handled = true;
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void Terminate()
		{
		}

		#endregion
	}
}
