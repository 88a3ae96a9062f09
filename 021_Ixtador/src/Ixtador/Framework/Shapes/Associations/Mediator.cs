using System.Collections.Generic;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Framework.Shapes.Associations
{
	/// <summary>
	/// Holds the association handlers of a document by the shape whose changes they follow, and
	/// passes shape changes on to them.
	/// </summary>
	public class Mediator
	{
		private Dictionary<IxtadorShape, List<IShapeAssociationHandler>> handlers;

		public Mediator()
		{
			handlers = new Dictionary<IxtadorShape, List<IShapeAssociationHandler>>();
		}

		/// <summary>
		/// Registers a handler to follow the changes of a shape.
		/// </summary>
		public void Register(IxtadorShape shape, IShapeAssociationHandler handler)
		{
			List<IShapeAssociationHandler> list;
			if (!handlers.TryGetValue(shape, out list))
			{
				list = new List<IShapeAssociationHandler>();
				handlers.Add(shape, list);
			}
			list.Add(handler);
		}

		/// <summary>
		/// Gets the handlers that follow the changes of a shape.
		/// </summary>
		public IEnumerable<IShapeAssociationHandler> GetHandlers(IxtadorShape shape)
		{
			List<IShapeAssociationHandler> list;
			if (handlers.TryGetValue(shape, out list))
			{
				return list.ToArray();
			}
			return new IShapeAssociationHandler[0];
		}

		/// <summary>
		/// Passes a change of a shape on to its handlers and returns their commands.
		/// </summary>
		public IList<ICommand> ShapePropertyChanged(IxtadorShape shape, int undoRedoDocumentTargetId)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach (IShapeAssociationHandler handler in GetHandlers(shape))
			{
				commands.AddRange(handler.ShapePropertyChanged(undoRedoDocumentTargetId));
			}
			return commands;
		}

		/// <summary>
		/// Passes a change of several shapes on to their handlers and returns their commands.
		/// </summary>
		public IList<ICommand> ShapePropertyChanged(IEnumerable<IxtadorShape> shapes, int undoRedoDocumentTargetId)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach (IxtadorShape shape in shapes)
			{
				commands.AddRange(ShapePropertyChanged(shape, undoRedoDocumentTargetId));
			}
			return commands;
		}

		/// <summary>
		/// Tells the handlers of a deleted shape about it, drops them and returns their commands.
		/// </summary>
		public IList<ICommand> ShapeDeleted(IxtadorShape shape, int undoRedoDocumentTargetId)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach (IShapeAssociationHandler handler in GetHandlers(shape))
			{
				commands.AddRange(handler.ShapeDeleted(undoRedoDocumentTargetId));
			}
			handlers.Remove(shape);
			return commands;
		}

		/// <summary>
		/// Drops every handler that keeps the given shape associated, with an undo step for each.
		/// </summary>
		public IList<ICommand> UnregisterAssociatedShape(IxtadorShape associatedShape, int undoRedoDocumentTargetId)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach (List<IShapeAssociationHandler> list in handlers.Values)
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].AssociatedShape == associatedShape)
					{
						commands.Add(new ShapeAssociationDeletionCmd(undoRedoDocumentTargetId, list[i]));
						list.RemoveAt(i);
					}
				}
			}
			return commands;
		}
	}
}
