using System;
using System.IO;
using System.Runtime.Serialization;
using System.Diagnostics.Contracts;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.UndoRedo
{
	///<summary>
	///PathText property change command 
	/// </summary>
	[Serializable]
    public class PathTextPropertyChangeCmd : ICommand, ISerializable
    {

        /// <summary>
        /// The caller passes the layer and shape indexes that a loaded step uses to find the live
        /// shape again.
        /// </summary>
        public PathTextPropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorPathText changedPathText, IxtadorPathText snapshotOfShapeBeforeChange,
            int shapeIndex, int layerIndex )
        {
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            this.changedShape = changedPathText;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // Cloned so that edits made after this point leave the after state as it was.
            this.shapeAfterState = (IxtadorPathText)changedPathText.Clone();
        }

		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Serialization Context</param>
		protected PathTextPropertyChangeCmd(SerializationInfo info, StreamingContext context)
		{
            this.shapeIndex = info.GetInt32("shapeIndex");
			this.layerIndex = info.GetInt32("layerIndex");
			
            this.undoRedoTargetId = info.GetInt32("documentId");

			this.undoExecuted = info.GetBoolean("undoExecuted");

            // The size here does not matter, because the array read on the next line replaces it.
            byte[] serializedShapes = new byte[23*4];
			serializedShapes = (byte[])info.GetValue("serializedDataToStore", serializedShapes.GetType());

			MemoryStream ms = new MemoryStream(serializedShapes);
			BinaryReader br = new BinaryReader ( ms );
            // One type code is used for both states, so both must be the same kind of shape.
            IxtadorShapeType targetShape = (IxtadorShapeType)br.ReadInt32();
            shapeBeforeState = (IxtadorPathText)Factory.ShapeFactory.CreateShape(targetShape);
			// Both shapes are built first, then read before and after, matching the order
			// GetObjectData writes them.
			shapeAfterState = (IxtadorPathText)Factory.ShapeFactory.CreateShape(targetShape);
            shapeBeforeState.Deserialize(br, FileHeader.Version);
            shapeAfterState.Deserialize(br, FileHeader.Version);

            // Forces the first Undo or Redo after loading to look up the live shape in the
            // document.
            referenceMappingInvalid = (0 != 1);
		}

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
		/// Undoes the desired command on the IUndoRedoInfoProvider object
		/// </summary>
		/// <param name="undoRedoInfoProvider"></param>
		public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			// Runs once after loading to look up the live shape by layer and shape index.
			if ( referenceMappingInvalid )
			{
				referenceMappingInvalid = false;
				ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
				IxtadorLayer layer = document.GetLayers()[layerIndex];
				
				this.changedShape = (IxtadorPathText)(layer.GetShape(shapeIndex));
				referenceMappingInvalid = false;

			}

			// Applies only when the step is not undone yet; a repeat call just refreshes the
			// shape.
			if ( ! undoExecuted )
			{
				undoExecuted = true;

                // These are read from the live shape before the saved state is copied into it.
                bool wasSelected = changedShape.IsSelected;
                IxtadorShape parentCell = changedShape.ReferenceCell;

                changedShape.Copy(shapeBeforeState);

                // The reference cell is copied from the saved state.
                AdjustShapeAttributes(shapeBeforeState, changedShape, wasSelected, parentCell);
            }

			changedShape.Update();
		}
		/// <summary>
		/// Redoes the desired command on the IUndoRedoInfoProvider object
		/// </summary>
		/// <param name="undoRedoInfoProvider"></param>
		public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
			if(referenceMappingInvalid)
			{
				referenceMappingInvalid = false;
				ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
				IxtadorLayer layer = document.GetLayers()[layerIndex];
				
				this.changedShape = (IxtadorPathText)(layer.GetShape(shapeIndex));
				referenceMappingInvalid = false;
			}
			
			// Acts only after an Undo, so Redo never runs twice in a row.
			if ( undoExecuted )
			{
				undoExecuted = false;

                bool wasSelected = changedShape.IsSelected;
                IxtadorShape parentCell = changedShape.ReferenceCell;

                changedShape.Copy(shapeAfterState);

                AdjustShapeAttributes(shapeAfterState, changedShape, wasSelected, parentCell);
            }
            changedShape.Update();
		}
        /// <summary>
        /// Not applicable for this type of command.
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
		{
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
			BinaryWriter tempBinWriter = new BinaryWriter ( tempMemStream );
            // Writes the type first, then the before and after states; this order must match the
            // load constructor.
            tempBinWriter.Write((int)shapeBeforeState.GetShapeType());
            shapeBeforeState.Serialize(tempBinWriter, FileHeader.Version);
            shapeAfterState.Serialize(tempBinWriter, FileHeader.Version);
			tempBinWriter.Flush();
			byte[] saveData = tempMemStream.ToArray();
			info.AddValue("serializedDataToStore", saveData, saveData.GetType());
			tempBinWriter.Close();
			tempMemStream.Close();
		}
		#endregion

        //This is used so that we don't store actual data.
        //We don't store as a whole.  We go to the document through its location
        //and get data back and forth.  The shape is stored in a layer in a document in the cell.
        //Use thie index to get back to the layer.  Keep the layer index.

        private IxtadorPathText changedShape;
		private IxtadorPathText shapeBeforeState;
		private IxtadorPathText shapeAfterState;

        private Int32 shapeIndex;
        private Int32 layerIndex;
        private Int32 undoRedoTargetId;
        //Flags
        private bool referenceMappingInvalid;
        private bool undoExecuted;
    }
}
