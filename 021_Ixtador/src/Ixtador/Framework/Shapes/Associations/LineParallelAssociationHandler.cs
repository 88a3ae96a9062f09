using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixtador.Framework.UndoRedo;
namespace Ixtador.Framework.Shapes.Associations
{
	/// <summary>
	/// Associates a line to another shape so that the lines are parallel
	/// if the other shape is moved.
	/// </summary>
	public class LineParallelAssociationHandler : IShapeAssociationHandler
	{
		private IxtadorShape associatedShape;
		private IxtadorShape dependentShape;
		private IxtadorShape tempDependentShape;
		/// <summary>
		/// Gets the line shape.
		/// </summary>
		/// <value>The associated shape.</value>
		public IxtadorShape AssociatedShape => associatedShape;
		/// <summary>
		/// Gets the associated shape.
		/// </summary>
		/// <value>The dependent shape.</value>
		public IxtadorShape DependentShape => dependentShape;

		/// <summary>
		/// Raises the <see cref="E:ShapePropertyChanged"/> event.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>A list of commands that encapsulate the task(s) taken to update the associated/independent shape
		/// with current property changes.</returns>
		public IList<ICommand> ShapePropertyChanged(int undoRedoDocumentTargetId)
		{
			IxtadorLine dependentShapeLine = (IxtadorLine)dependentShape;
			IxtadorLine tempDependentShapeLine = (IxtadorLine)tempDependentShape;
			IxtadorLine associatedShapeLine = (IxtadorLine)associatedShape;
			// Compares the corners before and after the move to find which end of the dependent
			// line stayed still.
			if (dependentShapeLine.StartPoint.EqualXY(tempDependentShapeLine.StartPoint))
			{
				if (dependentShapeLine.EndPoint.EqualXY(tempDependentShapeLine.EndPoint))
				{
					float currentAssociatedAngle = associatedShapeLine.StartPoint.AngleTo(associatedShapeLine.EndPoint);
					float dependentAngle = dependentShapeLine.StartPoint.AngleTo(dependentShapeLine.EndPoint);
					float angle = Ixtador.Framework.Util.MathUtil.GetAngleInMinusPIToPlusPI(dependentAngle - currentAssociatedAngle);
					// Both ends unchanged: the line is rotated by the smallest angle between the
					// two directions so it lines up again.
					associatedShapeLine.EndPoint.Rotate(angle, associatedShapeLine.StartPoint);
				}
				else
				{
					// Only the upper end moved: the swing of that end about the fixed lower end
					// gives the angle, and the associated line turns about its own lower end.
					float angle = Ixtador.Framework.Util.PointUtil.ThreePointAngle(dependentShapeLine.StartPoint, tempDependentShapeLine.EndPoint, dependentShapeLine.EndPoint);
					associatedShapeLine.EndPoint.Rotate(angle, associatedShapeLine.StartPoint);
				}
			}
			else if (dependentShapeLine.EndPoint.EqualXY(tempDependentShapeLine.EndPoint))
			{
				float angle = Ixtador.Framework.Util.PointUtil.ThreePointAngle(dependentShapeLine.EndPoint, tempDependentShapeLine.StartPoint, dependentShapeLine.StartPoint);
				// Only the lower end moved, so the associated line turns about its upper end.
				associatedShapeLine.StartPoint.Rotate(angle, associatedShapeLine.EndPoint);
			}
			else
			{
				// Both ends moved: treated like an upper-end move, taking the angle about the new
				// lower corner.
				float angle = Ixtador.Framework.Util.PointUtil.ThreePointAngle(dependentShapeLine.StartPoint, tempDependentShapeLine.EndPoint, dependentShapeLine.EndPoint);
				associatedShapeLine.EndPoint.Rotate(angle, associatedShapeLine.StartPoint);
			}
			// The snapshot is refreshed after every change, so the next call measures only the
			// newest move.
			tempDependentShape = dependentShape.Clone();
			// The rotation is applied directly and no commands are returned, so it is not undone
			// on its own.
			return new List<ICommand>();
		}

		/// <summary>
		/// Raises the <see cref="E:ShapeDeleted"/> event.
		/// </summary>
		/// <param name="undoRedoDocumentTargetId">Unique Identifier to the responsible document.</param>
		/// <returns>A list of commands that encapsulate the task(s) taken to update the associated/independent shape
		/// with current property changes.</returns>
		public IList<ICommand> ShapeDeleted(int undoRedoDocumentTargetId)
		{
			((IxtadorHatch)associatedShape).InvalidateLoadedData();
			//Set Boundary on Associated shape
			((IxtadorHatch)associatedShape).ClearBoundaryShapes();
			((IxtadorHatch)associatedShape).AddBoundaryShapes(((IxtadorHatch)associatedShape).BoundaryShapeList.ToList());
			return new List<ICommand>();
		}
		/// <summary>
		/// Gets or sets the document.
		/// </summary>
		/// <value>The document.</value>
		public ShapeDocument Document { get => null; set => _ = value; }
		/// <summary>
		/// Initializes the specified line shape.
		/// </summary>
		/// <param name="associatedShape">The line shape.</param>
		/// <param name="dependentShape">The second.</param>
		public void Initialize(IxtadorShape associatedShape, IxtadorShape dependentShape)
		{
			this.associatedShape = associatedShape;
			this.dependentShape = dependentShape;
			// The snapshot taken here is the baseline the first property change compares against.
			tempDependentShape = dependentShape.Clone();
		}
		/// <summary>
		/// Serializes the association's data into in a manner recognized by the Deserialize method.
		/// </summary>
		/// <param name="shapeDocument">The shape document.</param>
		/// <param name="writer">The writer.</param>
		/// <param name="serializeVersion">The serialize version.</param>
		public void Serialize(ShapeDocument shapeDocument, BinaryWriter writer, float serializeVersion)
		{
			// Always written as two plain indices, whatever the version, and read back the same
			// way below.
			writer.Write(associatedShape.Id);
			writer.Write(dependentShape.Id);
		}
		/// <summary>
		/// Serializes the association's data into in a manner recognized by the Deserialize method.
		/// </summary>
		/// <param name="shapeDocument">The shape document.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="deserializeVersion">The deserialize version.</param>
		public void Deserialize(ShapeDocument shapeDocument, BinaryReader reader, float deserializeVersion)
		{
			int associatedShapeIndex = reader.ReadInt32();
			int dependentShapeIndex = reader.ReadInt32();
			associatedShape = shapeDocument.FindShape(associatedShapeIndex);
			dependentShape = shapeDocument.FindShape(dependentShapeIndex);
			// The snapshot is rebuilt on load, so moves are measured from the loaded position.
			tempDependentShape = (IxtadorLine)dependentShape.Clone();
		}
		/// <summary>
		/// Gets the type of the handler.
		/// </summary>
		/// <value>The type of the handler.</value>
		public IxtadorAssociationHandlerType HandlerType => IxtadorAssociationHandlerType.ParallelLine;
	}
}
