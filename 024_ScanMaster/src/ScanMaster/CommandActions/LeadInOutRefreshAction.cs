/*
 * Marks the lead-in/lead-out shapes in the document, including those nested in groups, so their
 * generated result data is thrown away, and records the change as one undo step. All the work runs
 * in Initialize: each top-level shape is cloned before InvalidateLeadInOutResult walks it, and the
 * clone becomes the old state of a property-change command. The action then clears the selection,
 * redraws and reports completion straight away, so the canvas input handlers have nothing to do.
 */
using A;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Shapes;
using System;
using System.Collections.Generic;

namespace ScanMaster.CommandActions
{
	internal class LeadInOutRefreshAction : IAction
	{
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public LeadInOutRefreshAction()
		{
		}

		/// <summary>
		/// Pairs the clone taken before the change with the live shape at its layer and shape
		/// index, and returns null when the searcher cannot find the shape in the document.
		/// </summary>
		private Ixtador.Framework.UndoRedo.ICommand CreatePropertyChangeCommand(IxtadorShape oldShape, IxtadorShape newShape)
		{
			CompositeIndex compositeIndex = new ShapeCompositeIndexSearcher(this.actionReceiver.Document).FindShapeIndex(newShape);
			if (compositeIndex != null)
			{
				return new ShapePropertyChangeCmd(this.actionReceiver.UndoRedoTargetDocumentId, newShape, oldShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
			}
			return null;
		}

		public void Draw(IShapeDraw graphics)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw new ArgumentNullException(global::A.QOK.A(206892));
			}
			this.actionReceiver = actReceiver;
			IEnumerator<IxtadorShape> enumerator = this.actionReceiver.Document.GetEnumerator();
			List<IxtadorShape> list = new List<IxtadorShape>();
			List<Ixtador.Framework.UndoRedo.ICommand> list2 = new List<Ixtador.Framework.UndoRedo.ICommand>();
			while (enumerator.MoveNext())
			{
				IxtadorShape ixtadorShape = enumerator.Current;
				// The clone is taken before invalidation so that it still holds the old result
				// data for undo.
				IxtadorShape ixtadorShape2 = ixtadorShape.Clone();
				bool flag = false;
				// Each top-level shape starts from false, so the answer reflects only lead-in/out
				// shapes inside this shape or its nested groups.
				if (this.InvalidateLeadInOutResult(ixtadorShape, flag))
				{
					Ixtador.Framework.UndoRedo.ICommand item = this.CreatePropertyChangeCommand(ixtadorShape2, ixtadorShape);
					list2.Add(item);
					list.Add(ixtadorShape);
				}
			}
			// A token is issued only when something changed, and all commands go into that one
			// token, so a single undo restores every changed shape together.
			if (list.Count > 0 && list2.Count > 0)
			{
				ActionToken actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, MJJ.LILOResultsUpdate);
				this.actionReceiver.ShapePropertyChanged(list);
				actionToken.AddCommand(list2);
				this.actionReceiver.UndoRedoStack.ReturnToken(actionToken);
			}
			this.actionReceiver.ClearSelectedShapes();
			this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true, false));
			}
			this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}

		private bool InvalidateLeadInOutResults(IEnumerable<IxtadorShape> shapes, bool changed)
		{
			bool flag = changed;
			using (IEnumerator<IxtadorShape> enumerator = shapes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IxtadorShape ixtadorShape = enumerator.Current;
					flag = this.InvalidateLeadInOutResult(ixtadorShape, flag);
				}
			}
			return flag;
		}

		/// <summary>
		/// Returns true once a lead-in/out shape is met and otherwise passes the incoming value
		/// through, so a true from an earlier sibling is never lost. Groups recurse through
		/// InvalidateLeadInOutResults.
		/// </summary>
		private bool InvalidateLeadInOutResult(IxtadorShape shape, bool changed)
		{
			bool result = changed;
			if (shape.ShapeType == IxtadorShapeType.Group)
			{
				result = this.InvalidateLeadInOutResults((((IxtadorGroup)shape)).ShapeList, result);
			}
			else if (shape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType)
			{
				LeadInLeadOutShape leadInLeadOutShape = shape as LeadInLeadOutShape;
				if (leadInLeadOutShape != null)
				{
					result = true;
					leadInLeadOutShape.InvalidateResultedData();
				}
			}
			return result;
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

		/// <summary>
		/// Reports the action as not completed and reads actionReceiver, so Initialize must have
		/// run first.
		/// </summary>
		public void Terminate()
		{
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(false, false));
			}
			this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}

		private IActionReceiver actionReceiver;
	}
}
