/*
 * Links a dependent shape to an associated shape inside a ShapeDocument. Initialize binds the
 * pair; property-change and deletion notices return undo/redo commands for the given target id.
 * Serialize and Deserialize store the link along with its document.
 */
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.UndoRedo;
namespace Ixtador.Framework.Shapes.Associations
{
	public interface IShapeAssociationHandler
	{
		void Initialize (IxtadorShape associatedShape, IxtadorShape dependentShape);
		IList<ICommand> ShapePropertyChanged (int undoRedoDocumentTargetId);
		IList<ICommand> ShapeDeleted (int undoRedoDocumentTargetId);

		IxtadorShape AssociatedShape { get; }

		IxtadorShape DependentShape { get; }

		ShapeDocument Document { get; set; }

		IxtadorAssociationHandlerType HandlerType { get; }
		void Serialize (ShapeDocument shapeDocument, BinaryWriter writer, float serializeVersion);
		void Deserialize (ShapeDocument shapeDocument, BinaryReader reader, float deserializeVersion);
	}
}
