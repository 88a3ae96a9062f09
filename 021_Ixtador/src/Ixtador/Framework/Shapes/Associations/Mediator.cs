using System.Collections.Generic;
using System.IO;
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

		/// <summary>
		/// Drops one handler, under whichever shape it is registered.
		/// </summary>
		public void Unregister(IShapeAssociationHandler handler)
		{
			foreach (List<IShapeAssociationHandler> list in handlers.Values)
			{
				list.Remove(handler);
			}
		}

		/// <summary>
		/// Drops all handlers.
		/// </summary>
		public void Clear()
		{
			handlers.Clear();
		}

		/// <summary>
		/// Writes the number of handlers, then for each the handler type, the id of the shape it
		/// follows and the handler's own data. Deserialize reads the same layout.
		/// </summary>
		public void Serialize(ShapeDocument document, BinaryWriter writer, float serializeVersion)
		{
			int count = 0;
			foreach (List<IShapeAssociationHandler> list in handlers.Values)
			{
				count += list.Count;
			}
			writer.Write(count);
			foreach (KeyValuePair<IxtadorShape, List<IShapeAssociationHandler>> entry in handlers)
			{
				foreach (IShapeAssociationHandler handler in entry.Value)
				{
					writer.Write((int)handler.HandlerType);
					writer.Write(entry.Key.Id);
					handler.Serialize(document, writer, serializeVersion);
				}
			}
		}

		/// <summary>
		/// Replaces the handlers with those written by Serialize.
		/// </summary>
		public void Deserialize(ShapeDocument document, BinaryReader reader, float deserializeVersion)
		{
			handlers.Clear();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				IxtadorAssociationHandlerType handlerType = (IxtadorAssociationHandlerType)reader.ReadInt32();
				IxtadorShape shape = document.FindShape(reader.ReadInt32());
				IShapeAssociationHandler handler = CreateHandler(handlerType);
				handler.Document = document;
				handler.Deserialize(document, reader, deserializeVersion);
				Register(shape, handler);
			}
		}

		private static IShapeAssociationHandler CreateHandler(IxtadorAssociationHandlerType handlerType)
		{
			switch (handlerType)
			{
				case IxtadorAssociationHandlerType.HatchAndShape:
					return new HatchBoundaryAssociationHandler();
				case IxtadorAssociationHandlerType.PathTextAndShape:
					return new PathTextPathAssociationHandler();
				default:
					return new LineParallelAssociationHandler();
			}
		}
	}
}
