using System;
using System.IO;
using System.Runtime.Serialization;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using System.Diagnostics.Contracts;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undo step for a change to text laid along a path that is linked to another shape; it
    /// restores the text and also resets the linked shape's length through the association handler.
    /// </summary>
    [Serializable]
    public class PathTextAssociationTextPathShapePropertyChangeCmd : ICommand, ISerializable
    {
        /// <summary>
        /// The handler is checked for null before use, but document and changedPathText are
        /// dereferenced without a check and must not be null.
        /// </summary>
        public PathTextAssociationTextPathShapePropertyChangeCmd(int undoRedoTargetDocumentId, ShapeDocument document, PathTextPathAssociationHandler handler, float dependentShapeAfterLength, float dependentShapeBeforeLength, IxtadorPathText changedPathText, IxtadorPathText snapshotOfShapeBeforeChange)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            // The shape is kept by layer and shape index so that a step loaded from saved history
            // can find the live shape again.
            CompositeIndex ci = document.FindShapeIndex(changedPathText);

            this.shapeIndex = ci.ShapeIndex;
            this.layerIndex = ci.LayerIndex;

            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.changedShape = changedPathText;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after state is cloned now, so later edits to the live shape do not alter what
            // Redo restores.
            this.shapeAfterState = (IxtadorPathText)changedPathText.Clone();
            this.pathTextPathAssociationHandler = handler;
            this.dependentShapeBeforeLength = dependentShapeBeforeLength;
            this.dependentShapeAfterLength = dependentShapeAfterLength;

            // The indexes of the handler's dependent shape (the path) and associated shape (the
            // text).
            this.dependentShapeIndex = document.FindShapeIndex(pathTextPathAssociationHandler.DependentShape);
            this.associatedShapeIndex = document.FindShapeIndex(pathTextPathAssociationHandler.AssociatedShape);
        }

        /// <summary>
        /// Loading reads the same keys and the same byte order that GetObjectData writes.
        /// </summary>
        protected PathTextAssociationTextPathShapePropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndex = info.GetInt32("shapeIndex");
            this.layerIndex = info.GetInt32("layerIndex");

            this.undoRedoTargetId = info.GetInt32("documentId");

            this.undoExecuted = info.GetBoolean("undoExecuted");

            // This buffer is replaced by the array read on the next line, so its size has no
            // effect on loading.
            byte[] serializedShapes = new byte[23 * 4];
            serializedShapes = (byte[])info.GetValue("serializedDataToStore", serializedShapes.GetType());

            MemoryStream ms = new MemoryStream(serializedShapes);
            BinaryReader br = new BinaryReader(ms);
            // The shape type is written once and used to build both states, so before and after
            // must be the same kind of shape.
            IxtadorShapeType targetShape = (IxtadorShapeType)br.ReadInt32();
            shapeBeforeState = (IxtadorPathText)Factory.ShapeFactory.CreateShape(targetShape);
            // The before state must be read before the after state, and both before the two
            // lengths, in the same order they were written.
            shapeBeforeState.Deserialize(br, FileHeader.Version);
            shapeAfterState = (IxtadorPathText)Factory.ShapeFactory.CreateShape(targetShape);
            shapeAfterState.Deserialize(br, FileHeader.Version);

            dependentShapeBeforeLength = br.ReadSingle();
            dependentShapeAfterLength = br.ReadSingle();

            associatedShapeIndex = new CompositeIndex();
            associatedShapeIndex = (CompositeIndex)info.GetValue("associatedShapeIndex", associatedShapeIndex.GetType());

            dependentShapeIndex = (CompositeIndex)info.GetValue("dependentShapeIndex", associatedShapeIndex.GetType());
            // A loaded step holds no live shape or handler, so the first Undo or Redo must look
            // them up in the document.
            referenceMappingInvalid = (0 != 1);
        }

        /// <summary>
        /// When the target is not selected it gets its own copy of the old reference cell; when it
        /// is selected it shares the live parent cell.
        /// </summary>
        private static void AdjustShapeAttributes(IxtadorPathText old, IxtadorPathText target, bool wasSelected, IxtadorShape parentCell)
        {
            target.IsSelected = wasSelected;
            if (!target.IsSelected)
            {
                target.ReferenceCell = old.ReferenceCell.Clone();
            }
            else
            {
                target.ReferenceCell = parentCell;
            }

            target.Update();
        }

        #region ICommand Members
        /// <summary>
        /// Executes the desired command on the IUndoRedoInfoProvider object
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Undoes the desired command on the IUndoRedoInfoProvider object  Specifics for the
        /// change of the handling of how we go back and forth from the shape.
        /// The shape number that we have stored is its number in the composite shape.
        /// This allows us to store some information to find the number and fix the reference.  This
        /// has already been stored in the existing shape.  We have the index of the specific shape.
        /// We don't have the composite shape.  Therefore we have the ability to
        /// get this back and forth.  We have to store the composite shape index number instead of the
        /// specific shape index number.  This will hold the location of the specific shape we are looking for
        /// in the index.  We need the number of the layer it is on.
        /// To Restore the shape, we can go to the target document by the targetdocumentId (undoRedoTargetId), find
        /// the layer with that layer index and get the shape from that layer through the shape index (shapeIndex) and then
        /// grab that specific shape out of it.
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Runs once after loading: it finds the live shape by layer and shape index, then
            // takes the first path text association handler linked to it.
            if (referenceMappingInvalid)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                IxtadorLayer layer = document.GetLayers()[layerIndex];

                this.changedShape = (IxtadorPathText)(layer.GetShape(shapeIndex));

                // If no handler of this kind is linked, the field stays null and the length update
                // further down fails.
                foreach (IShapeAssociationHandler tmpHandler in document.GetShapeAssociations(changedShape))
                {
                    if (tmpHandler is PathTextPathAssociationHandler)
                    {
                        pathTextPathAssociationHandler = (PathTextPathAssociationHandler)tmpHandler;
                        break;
                    }
                }
                referenceMappingInvalid = false;
            }

            // undoExecuted keeps Undo from being applied twice in a row; calling it again only
            // refreshes the shape.
            if (!undoExecuted)
            {
                undoExecuted = true;

                // Selection and parent cell are read from the live shape before the saved state is
                // copied into it.
                bool wasSelected = changedShape.IsSelected;
                IxtadorShape parentCell = changedShape.ReferenceCell;
                IxtadorPathText liveShape = (IxtadorPathText)changedShape.Clone();

                changedShape.Copy(shapeBeforeState);

                AdjustShapeAttributes(liveShape, changedShape, wasSelected, parentCell);
                // The linked shape is set back to its length from before the change.
                pathTextPathAssociationHandler.UpdateDependantShape(dependentShapeBeforeLength);
            }

            changedShape.Update();
        }
        /// <summary>
        /// Redoes the desired command on the IUndoRedoInfoProvider object  Pays heed to the
        /// change of how we handle the retrieval of the shape.
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // The same lookup as in Undo, so Redo also works as the first call after loading.
            if(referenceMappingInvalid)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                IxtadorLayer layer = document.GetLayers()[layerIndex];

                this.changedShape = (IxtadorPathText)(layer.GetShape(shapeIndex));

                foreach (IShapeAssociationHandler tmpHandler in document.GetShapeAssociations(changedShape))
                {
                    if (tmpHandler is PathTextPathAssociationHandler)
                    {
                        pathTextPathAssociationHandler = (PathTextPathAssociationHandler)tmpHandler;
                        break;
                    }
                }
                referenceMappingInvalid = false;
            }

            // Redo acts only after an Undo, keeping the two calls paired.
            if ( undoExecuted )
            {
                undoExecuted = false;

                bool wasSelected = changedShape.IsSelected;
                IxtadorShape parentCell = changedShape.ReferenceCell;
                IxtadorPathText liveShape = (IxtadorPathText)changedShape.Clone();

                changedShape.Copy(shapeAfterState);

                AdjustShapeAttributes(liveShape, changedShape, wasSelected, parentCell);
                // The linked shape is set to its length from after the change.
                pathTextPathAssociationHandler.UpdateDependantShape(dependentShapeAfterLength);
            }

            changedShape.Update();
        }
        #endregion

        #region ISerializable Members
        [System.Security.Permissions.SecurityPermissionAttribute(
            System.Security.Permissions.SecurityAction.LinkDemand,
            Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("shapeIndex", shapeIndex);
            info.AddValue("layerIndex", layerIndex);
            info.AddValue("documentId", undoRedoTargetId);

            info.AddValue("undoExecuted", undoExecuted);

            //manipulate the data into one object 
            // Then put that object into the store.
            MemoryStream tempMemStream = new MemoryStream();
            BinaryWriter tempBinWriter = new BinaryWriter(tempMemStream);
            // Writes the type, before state, after state, then both lengths; the load constructor
            // reads them back in this order.
            tempBinWriter.Write((int)shapeBeforeState.GetShapeType());
            shapeBeforeState.Serialize(tempBinWriter, FileHeader.Version);
            shapeAfterState.Serialize(tempBinWriter, FileHeader.Version);
            tempBinWriter.Write(dependentShapeBeforeLength);
            tempBinWriter.Write(dependentShapeAfterLength);
            // The writer is flushed before ToArray so that all written bytes end up in the array.
            tempBinWriter.Flush();
            byte[] saveData = tempMemStream.ToArray();
            info.AddValue("serializedDataToStore", saveData, saveData.GetType());
            tempBinWriter.Close();
            tempMemStream.Close();

            info.AddValue("associatedShapeIndex", associatedShapeIndex, associatedShapeIndex.GetType());

            info.AddValue("dependentShapeIndex", dependentShapeIndex, dependentShapeIndex.GetType());
        }
        #endregion

        //This is used so that we don't store actual data.
        //We don't store as a whole.  We go to the document through its location
        //and get data back and forth.  The shape is stored in a layer in a document in the cell.
        //Use thie index to get back to the layer.  Keep the layer index.

        private IxtadorPathText changedShape;
        private IxtadorPathText shapeBeforeState;
        private IxtadorPathText shapeAfterState;
        private PathTextPathAssociationHandler pathTextPathAssociationHandler;
        private float dependentShapeBeforeLength;
        private float dependentShapeAfterLength;

        private Int32 shapeIndex;
        private Int32 layerIndex;
        private Int32 undoRedoTargetId;
        //Flags
        private bool referenceMappingInvalid;
        private bool undoExecuted;

        private CompositeIndex dependentShapeIndex;
        private CompositeIndex associatedShapeIndex;
    }
}
