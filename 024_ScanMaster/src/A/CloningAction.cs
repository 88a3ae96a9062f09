/*
 * Duplicates the current selection in one step. Every selected shape is cloned, shifted, added to
 * the canvas and made the new selection, between issuing and returning an undo/redo token. All the
 * work happens inside Initialize, which then raises ActionCompleted; the drawing, menu, key, mouse
 * and Terminate handlers do nothing.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace A
{
	internal class CloningAction : IAction
	{
		private IActionReceiver receiver;

		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public CloningAction()
		{
		}

		public void Draw(IShapeDraw graphics)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			receiver = actReceiver;
			ActionToken actionToken = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId, EMJ.UndoRedoToken_CloningAction_Clone);
			List<IxtadorShape> list = new List<IxtadorShape>();
			foreach (IxtadorShape selectedShape in receiver.SelectedShapes)
			{
				IxtadorShape ixtadorShape = selectedShape.Clone();
				// The shift is a distance given in inches and converted into the document's units,
				// so copies move by the same physical amount whatever units the document uses.
				float num = Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, ROK.esw(232));
				ixtadorShape.Move(num, num);
				list.Add(ixtadorShape);
			}
			// Layer selection runs while the originals are still selected, because the selection
			// is only replaced by the copies afterwards.
			CanvasUtil.GetLayerFromUserAndActivateAsRequired(receiver, receiver.SelectedShapes);
			receiver.AddNewShapes(list);
			receiver.ClearSelectedShapes();
			receiver.AddToSelectedShapes(list);
			// The token goes back only after shapes and selection have changed, so every change
			// made here lies between IssueNewToken and ReturnToken.
			receiver.UndoRedoStack.ReturnToken(actionToken);
			receiver.InvalidateView((InvalidateViewLevels)ROK.A(236));
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs(ROK.A(240) != 0, ROK.A(244) != 0));
			}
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
	}
}
