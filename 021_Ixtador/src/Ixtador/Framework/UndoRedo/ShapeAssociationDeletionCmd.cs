/*
 * Records that an association handler was removed from a shape document, so that Undo puts the
 * link back and Redo removes it again. The constructor keeps the live handler and also stores what
 * is needed to rebuild it: its type, the composite indexes of its dependent and associated shapes,
 * and a binary snapshot written with FileHeader.Version. The undoExecuted flag lets Undo act only
 * from the done state and Redo only from the undone state. A deserialized command has no live
 * handler, so the first Undo or Redo rebuilds one and keeps it for later calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Execute does nothing, and callers drive this command through Undo and Redo only.
    /// </summary>
    [Serializable]
    public class ShapeAssociationDeletionCmd : ICommand, ISerializable
    {
        /// <summary>
        /// The snapshot and both indexes are read from the handler's own document, so both shapes
        /// must still be in that document when the command is created.
        /// </summary>
        public ShapeAssociationDeletionCmd(int undoRedoTargetDocumentId, IShapeAssociationHandler associationHandler)
        {
            this.associationHandler = associationHandler;
            this.handlerType = associationHandler.HandlerType;

            this.undoRedoDocumentTargetId = undoRedoTargetDocumentId;
            this.dependentShapeIndex = associationHandler.Document.FindShapeIndex(associationHandler.DependentShape);
            this.associatedShapeIndex = associationHandler.Document.FindShapeIndex(associationHandler.AssociatedShape);
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    associationHandler.Serialize(associationHandler.Document, bw, FileHeader.Version);
                    bw.Flush();
                    serializedHandlerData = ms.ToArray();
                }
            }
        }

        /// <summary>
        /// This reads the same keys that GetObjectData writes. Renaming a key in one place but not
        /// the other breaks restoring a saved history.
        /// </summary>
        protected ShapeAssociationDeletionCmd(SerializationInfo info, StreamingContext context)
        {
            this.undoRedoDocumentTargetId = info.GetInt32("serializationUndoRedoTargetId");
            this.handlerType = (IxtadorAssociationHandlerType)info.GetInt32("serializationHandlerType");

            // The new CompositeIndex and the 256-byte array below only supply the type given to
            // GetValue, and the stored values replace them.
            this.associatedShapeIndex = new CompositeIndex();
            this.associatedShapeIndex = (CompositeIndex)info.GetValue("serializationAssociatedShapeIndex", this.associatedShapeIndex.GetType());

            this.dependentShapeIndex = (CompositeIndex)info.GetValue("serializationDependentShapeIndex", this.associatedShapeIndex.GetType());

            this.serializedHandlerData = new byte[256];
            this.serializedHandlerData = (byte[])info.GetValue("serializationHandlerData", this.serializedHandlerData.GetType());

            this.undoExecuted = info.GetBoolean("serializationUndoExecuted");
            // This is always true, which forces the next Undo or Redo to look up the document by
            // its id and rebuild the handler.
            this.referenceMappingInvalid = (0 != 1);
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
        /// Undoes the desired command on the IUndoRedoInfoProvider object
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (this.referenceMappingInvalid)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(this.undoRedoDocumentTargetId);

                // Undo recreates the handler from the bytes captured at construction, so it comes
                // back with the state it had when the command was created.
                this.associationHandler = Ixtador.Framework.Factory.ShapeFactory.GetAssociationHandler(handlerType, document);

                using (BinaryReader br = new BinaryReader(new MemoryStream(this.serializedHandlerData)))
                {
                    associationHandler.Deserialize(document, br, FileHeader.Version);
                    br.Close();
                }
                

                this.referenceMappingInvalid = false;
            }

            // Repeated Undo calls register the handler only once.
            if (!undoExecuted)
            {
                undoExecuted = true;

                // Undo of a deletion registers the handler again under the shape it follows,
                // mirroring ShapeAssociationAdditionCmd.Redo.
                associationHandler.Document.ShapeAssociations.Register(associationHandler.DependentShape, associationHandler);
            }
        }
        /// <summary>
        /// Redoes the desired command on the IUndoRedoInfoProvider object
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (this.referenceMappingInvalid)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(this.undoRedoDocumentTargetId);
                IxtadorShape shape1 = document.FindShape(associatedShapeIndex);
                IxtadorShape shape2 = document.FindShape(dependentShapeIndex);
                // Redo initializes a new handler of the stored type with the associated and
                // dependent shapes found at the stored indexes, instead of reading the snapshot.
                this.associationHandler = Ixtador.Framework.Factory.ShapeFactory.GetAssociationHandler(handlerType, document);
                
                this.associationHandler.Initialize(shape1, shape2);

                this.referenceMappingInvalid = false;
            }

            // A Redo with no earlier Undo leaves the associations unchanged.
            if (undoExecuted)
            {
                undoExecuted = false;

                // The link is dropped from the document's associations.
                this.associationHandler.Document.ShapeAssociations.Unregister(this.associationHandler);
            }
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

            // The live handler is not written, only the values needed to rebuild it on demand.
            info.AddValue("serializationUndoRedoTargetId", this.undoRedoDocumentTargetId);
            info.AddValue("serializationHandlerType", (int)handlerType);
            info.AddValue("serializationAssociatedShapeIndex", associatedShapeIndex, associatedShapeIndex.GetType());
            info.AddValue("serializationDependentShapeIndex", dependentShapeIndex, dependentShapeIndex.GetType());
            info.AddValue("serializationHandlerData", serializedHandlerData, serializedHandlerData.GetType());

            info.AddValue("serializationUndoExecuted", undoExecuted);
        }
        #endregion

        /// <summary>
        /// This is set by the constructor, or rebuilt by the first Undo or Redo after
        /// deserialization.
        /// </summary>
        private IShapeAssociationHandler associationHandler;

        private int undoRedoDocumentTargetId;
        //Flags
        private bool undoExecuted;
        /// <summary>
        /// This defaults to false for a command built from a live handler, so that handler is used
        /// directly.
        /// </summary>
        private bool referenceMappingInvalid;
        private IxtadorAssociationHandlerType handlerType;

        private CompositeIndex dependentShapeIndex;
        /// <summary>
        /// Each composite index carries a layer index and the shape's index within that layer.
        /// </summary>
        private CompositeIndex associatedShapeIndex;

        /// <summary>
        /// Holds the handler bytes that Undo uses to restore the handler after deserialization.
        /// </summary>
        private byte[] serializedHandlerData;
    }
}
