using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Framework.Shapes.Associations
{
	/// <summary>
	/// Associates a path text to the shape it runs along, so that the text is laid out again
	/// when that shape changes.
	/// </summary>
	public class PathTextPathAssociationHandler : IShapeAssociationHandler
	{
		private IxtadorShape associatedShape;
		private IxtadorShape dependentShape;
		private ShapeDocument shapeDocument;

		/// <summary>
		/// Constructor for use in deserialization.
		/// </summary>
		public PathTextPathAssociationHandler()
		{
		}

		/// <summary>
		/// Marks the layout of the path text stale and lays it out again along the changed path.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>The commands taken to update the path text; the layout needs none.</returns>
		public IList<ICommand> ShapePropertyChanged(int undoRedoDocumentTargetId)
		{
			IxtadorPathText pathText = (IxtadorPathText)associatedShape;
			pathText.InvalidateLoadedData();
			pathText.UpdateLoadedData();
			return new List<ICommand>();
		}

		/// <summary>
		/// Marks the layout of the path text stale, as its path is gone.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>The commands taken to update the path text; none.</returns>
		public IList<ICommand> ShapeDeleted(int undoRedoDocumentTargetId)
		{
			((IxtadorPathText)associatedShape).InvalidateLoadedData();
			return new List<ICommand>();
		}

		/// <summary>
		/// Gets the path text shape.
		/// </summary>
		public IxtadorShape AssociatedShape => associatedShape;

		/// <summary>
		/// Gets the path shape.
		/// </summary>
		public IxtadorShape DependentShape => dependentShape;

		/// <summary>
		/// Gets or sets the document.
		/// </summary>
		public ShapeDocument Document { get => shapeDocument; set => shapeDocument = value; }

		/// <summary>
		/// The length of the dependent shape that the path text undo command sets back; held as
		/// it is set, since nothing here changes a shape's length.
		/// </summary>
		public float DependentShapeLength { get; private set; }

		public void UpdateDependantShape(float dependentShapeLength) { DependentShapeLength = dependentShapeLength; }

		/// <summary>
		/// Initializes the specified path text and path shapes.
		/// </summary>
		public void Initialize(IxtadorShape associatedShape, IxtadorShape dependentShape)
		{
			this.associatedShape = associatedShape;
			this.dependentShape = dependentShape;
		}

		/// <summary>
		/// Writes the ids of the path text and the path shape.
		/// </summary>
		public void Serialize(ShapeDocument shapeDocument, BinaryWriter writer, float serializeVersion)
		{
			writer.Write(associatedShape.Id);
			writer.Write(dependentShape.Id);
		}

		/// <summary>
		/// Reads the ids written by Serialize and finds the shapes in the document.
		/// </summary>
		public void Deserialize(ShapeDocument shapeDocument, BinaryReader reader, float deserializeVersion)
		{
			this.shapeDocument = shapeDocument;
			this.associatedShape = shapeDocument.FindShape(reader.ReadInt32());
			this.dependentShape = shapeDocument.FindShape(reader.ReadInt32());
		}

		/// <summary>
		/// Gets the type of the handler.
		/// </summary>
		public IxtadorAssociationHandlerType HandlerType => IxtadorAssociationHandlerType.PathTextAndShape;
	}
}
