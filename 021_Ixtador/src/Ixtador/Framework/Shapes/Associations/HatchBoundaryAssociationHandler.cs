using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Framework.Shapes.Associations
{
	/// <summary>
	/// Associates a hatch's boundary to a shape.
	/// </summary>
	public class HatchBoundaryAssociationHandler : IShapeAssociationHandler
	{
		private IxtadorShape associatedShape;
		private IxtadorShape dependentShape;
		private ShapeDocument shapeDocument;

		/// <summary>
		/// Constructor for use in deserialization.
		/// </summary>
		public HatchBoundaryAssociationHandler()
		{
		}
		/// <summary>
		/// Raises the <see cref="E:ShapePropertyChanged"/> event.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>A list of commands that encapsulate the task(s) taken to update the associated/independent shape
		/// with current property changes.</returns>
		public IList<ICommand> ShapePropertyChanged(int undoRedoDocumentTargetId)
		{
			//Set Boundary on Associated shape
			((IxtadorHatch)associatedShape).InvalidateLoadedData();
			// The boundary reference is refreshed first so the command below records the hatch's
			// new boundary.
			List<ICommand> lstHatchUndoRedoCommands = new List<ICommand>();
			ICommand bndChangedCommand = new HatchAssociationBoundaryShapePropertyChangeCmd(undoRedoDocumentTargetId, shapeDocument, (IxtadorHatch)associatedShape);
			lstHatchUndoRedoCommands.Add(bndChangedCommand);
			return lstHatchUndoRedoCommands;
		}

		/// <summary>
		/// Raises the <see cref="E:ShapeDeleted"/> event.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>A list of commands that encapsulate the task(s) taken to update the associated/independent shape
		/// with current property changes.</returns>
		public IList<ICommand> ShapeDeleted(int undoRedoDocumentTargetId)
		{
			List<ICommand> commandList = new List<ICommand>();

			// Note that the shape has been deleted.
			((IxtadorHatch)associatedShape).InvalidateLoadedData();

			// Record the current bounding lines.
			IEnumerable<IxtadorShape> shapesEnumeration = ((IxtadorHatch)associatedShape).BoundaryShapeList;

			// Remove the back pointers.
			((IxtadorHatch)associatedShape).ClearBoundaryShapes();

			// Restore old regions.
			((IxtadorHatch)associatedShape).AddBoundaryShapes(shapesEnumeration.ToList());

			// Remove all shapes that are referenced by the old regions (it will remove the Hatch region also).
			foreach (IxtadorShape boundary in shapesEnumeration)
			{
				// One evaluate command per boundary shape: on undo or redo the hatch recomputes
				// from its boundaries as they are then.
				commandList.Add(new HatchAssociationBoundaryShapePropertyChangeCmd(undoRedoDocumentTargetId, shapeDocument,
					(IxtadorHatch)associatedShape));
			}

			//Set Boundary on associated shape
			ICommand bndChangedCommand = new HatchAssociationRemoveCmd(undoRedoDocumentTargetId, shapeDocument, (IxtadorHatch)associatedShape, shapesEnumeration, ((IxtadorHatch)associatedShape).BoundaryShapeList);
			commandList.Add(bndChangedCommand);
			return commandList;
		}

		/// <summary>
		/// Gets the hatch shape.
		/// </summary>
		/// <value>The associated shape.</value>
		public IxtadorShape AssociatedShape => associatedShape;
		/// <summary>
		/// Gets the boundary shape.
		/// </summary>
		/// <value>The dependent shape.</value>
		public IxtadorShape DependentShape => dependentShape;
		/// <summary>
		/// Gets or sets the document.
		/// </summary>
		/// <value>The document.</value>
		public ShapeDocument Document { get => shapeDocument; set => shapeDocument = value; }
		/// <summary>
		/// Initializes the specified hatch shape.
		/// </summary>
		/// <param name="associatedShape">The hatch shape.</param>
		/// <param name="dependentShape">The boundary shape.</param>
		public void Initialize(IxtadorShape associatedShape, IxtadorShape dependentShape)
		{
			this.associatedShape = associatedShape;
			this.dependentShape = dependentShape;
		}
		/// <summary>
		/// Serializes the association's data in a manner recognized by the Deserialize method.
		/// </summary>
		/// <param name="shapeDocument">The shape document.</param>
		/// <param name="writer">The writer.</param>
		/// <param name="serializeVersion">The serialize version.</param>
		public void Serialize(ShapeDocument shapeDocument, BinaryWriter writer, float serializeVersion)
		{
			// The current version writes plain shape indices and older versions from
			// composite-index saves on write composite indices; below that nothing is written, and
			// Deserialize must match this exactly.
			if (serializeVersion == IxtadorConstants.CURRENT_SAVE_VERSION)
			{
				writer.Write(associatedShape.Id);
				writer.Write(dependentShape.Id);
			}
			else if (serializeVersion >= IxtadorConstants.COMPOSITE_INDEX_SAVE)
			{
				CompositeIndex compositeIndexAssociatedShape = shapeDocument.FindShapeIndex(associatedShape);
				CompositeIndex compositeIndexDepedentShape = shapeDocument.FindShapeIndex(dependentShape);

				compositeIndexAssociatedShape.Serialize(writer, serializeVersion);
				compositeIndexDepedentShape.Serialize(writer, serializeVersion);
			}
		}
		/// <summary>
		/// Serializes the association's data in a manner recognized by the Deserialize method.
		/// </summary>
		/// <param name="shapeDocument">The shape document.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="deserializeVersion">The deserialize version.</param>
		public void Deserialize(ShapeDocument shapeDocument, BinaryReader reader, float deserializeVersion)
		{
			if (deserializeVersion == IxtadorConstants.CURRENT_SAVE_VERSION)
			{
				int hatchShapeIndex = reader.ReadInt32();
				int boundaryShapeIndex = reader.ReadInt32();
				this.associatedShape = shapeDocument.FindShape(hatchShapeIndex);
				this.dependentShape = shapeDocument.FindShape(boundaryShapeIndex);
				// The boundary list is copied so entries can be replaced before it is set back on
				// the hatch.
				List<IxtadorShape> boundaryShapes = new List<IxtadorShape>(((IxtadorHatch)this.associatedShape).BoundaryShapeList);
				for (int i = 0; i < boundaryShapes.Count; i += 1)
				{
					//Change the boundry of the hatch pattern to a new object that has the same index
					//but has different Angle3Vertex back references
					if (boundaryShapes[i].Id == this.dependentShape.Id)
					{
						// Replaces the stored entry with the shape just loaded, so the hatch
						// points at the live object with this index.
						boundaryShapes[i] = this.dependentShape;

					}
				}
				((IxtadorHatch)this.associatedShape).ClearBoundaryShapes();
				((IxtadorHatch)this.associatedShape).AddBoundaryShapes(boundaryShapes);
			}
			else if (deserializeVersion >= IxtadorConstants.COMPOSITE_INDEX_SAVE)
			{
				CompositeIndex compositeIndexAssociatedShape = new CompositeIndex();
				CompositeIndex compositeIndexDependentShape = new CompositeIndex();

				compositeIndexAssociatedShape.Deserialize(reader, deserializeVersion);
				compositeIndexDependentShape.Deserialize(reader, deserializeVersion);

				this.associatedShape = shapeDocument.FindShape(compositeIndexAssociatedShape);
				this.dependentShape = shapeDocument.FindShape(compositeIndexDependentShape);
				List<IxtadorShape> boundaryShapes = new List<IxtadorShape>(((IxtadorHatch)this.associatedShape).BoundaryShapeList);
				for (int i = 0; i < boundaryShapes.Count; i += 1)
				{
					//Change the boundry of the hatch pattern to a new object that has the same index
					//but has different Angle3Vertex back references
					if (boundaryShapes[i].Id == this.dependentShape.Id)
					{
						boundaryShapes[i] = this.dependentShape;
					}
				}
				((IxtadorHatch)this.associatedShape).ClearBoundaryShapes();
				((IxtadorHatch)this.associatedShape).AddBoundaryShapes(boundaryShapes);
			}
		}
		/// <summary>
		/// Gets the type of the handler.
		/// </summary>
		/// <value>The type of the handler.</value>
		public IxtadorAssociationHandlerType HandlerType => IxtadorAssociationHandlerType.HatchAndShape;
	}
}
