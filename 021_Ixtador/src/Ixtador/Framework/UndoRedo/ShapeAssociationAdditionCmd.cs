/*
 * Records that an association handler was added to a shape document, so that Undo removes the link
 * and Redo puts it back, even after the command has been serialized. The constructor keeps the
 * live handler, its type, the composite indexes of its associated and dependent shapes, and a
 * binary snapshot of the handler. The undoExecuted flag lets Undo act only from the done state and
 * Redo only from the undone state. A deserialized command has no live handler, so the first Undo
 * or Redo rebuilds one from the stored document id, indexes, type and bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Execute is empty. The command acts only through Undo and Redo, and a new instance starts in
    /// the done state with undoExecuted false.
    /// </summary>
    [Serializable]
    public class ShapeAssociationAdditionCmd : ICommand, ISerializable
    {
        /// <summary>
        /// The handler must already belong to a document that contains both of its shapes, since
        /// their indexes and the snapshot are taken from that document here.
        /// </summary>
        public ShapeAssociationAdditionCmd(int undoRedoDocumentTargetId, IShapeAssociationHandler associationHandler)
        {
            this.associationHandler = associationHandler;
            this.handlerType = associationHandler.HandlerType;
            this.associationShapeIndex = associationHandler.Document.FindShapeIndex(associationHandler.AssociatedShape);
            this.dependentShapeIndex = associationHandler.Document.FindShapeIndex(associationHandler.DependentShape);
            this.undoRedoDocumentTargetId = undoRedoDocumentTargetId;

            // The snapshot is written with the current FileHeader.Version, and Redo reads it back
            // with the same constant.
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
        /// Rebuilds the command from the keys that GetObjectData writes, so the key names must stay
        /// in step with that method.
        /// </summary>
        protected ShapeAssociationAdditionCmd(SerializationInfo info, StreamingContext context)
        {
            this.undoRedoDocumentTargetId = info.GetInt32("serializationUndoRedoTargetId");
            // The new CompositeIndex only supplies the type passed to GetValue, and the stored
            // value replaces it. The same holds for the 256-byte array below.
            this.associationShapeIndex = new CompositeIndex();
            // The associated shape's index is stored under serializationLineIndex and the
            // dependent shape's index under serializationShapeIndex.
            this.associationShapeIndex = (CompositeIndex)info.GetValue("serializationLineIndex", this.associationShapeIndex.GetType());
            this.dependentShapeIndex = (CompositeIndex)info.GetValue("serializationShapeIndex", this.associationShapeIndex.GetType());
            this.handlerType = (IxtadorAssociationHandlerType)info.GetInt32("serializationHandlerType");
            this.serializedHandlerData = new byte[256];
            this.serializedHandlerData = (byte[])info.GetValue("serializationHandlerData", this.serializedHandlerData.GetType());

            this.undoExecuted = info.GetBoolean("serializationUndoExecuted");
            // This is always true, so the first Undo or Redo after deserialization resolves the
            // live document and handler.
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
            // This runs once per deserialized command. After that, the rebuilt handler is reused
            // for every later Undo and Redo.
            if (this.referenceMappingInvalid)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(this.undoRedoDocumentTargetId);

                IxtadorShape shape1 = document.FindShape(associationShapeIndex);
                IxtadorShape shape2 = document.FindShape(dependentShapeIndex);
                // Undo builds a fresh handler of the stored type from the shapes now found at the
                // stored indexes, not from the byte snapshot.
                this.associationHandler = Ixtador.Framework.Factory.ShapeFactory.GetAssociationHandler(handlerType, document);
                this.associationHandler.Initialize(shape1, shape2);

                this.referenceMappingInvalid = false;
            }

            // An Undo that follows another Undo does nothing, so the handler is never unregistered
            // twice.
            if (!undoExecuted)
            {
                undoExecuted = true;

                // The link is dropped from the document's associations.
                this.associationHandler.Document.ShapeAssociations.Unregister(this.associationHandler);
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

                // Redo restores the handler from the bytes captured at construction, so it returns
                // with the state it had when the command was created.
                this.associationHandler = Ixtador.Framework.Factory.ShapeFactory.GetAssociationHandler(handlerType, document);

                using (BinaryReader br = new BinaryReader(new MemoryStream(this.serializedHandlerData)))
                {
                    associationHandler.Deserialize(document, br, FileHeader.Version);
                    br.Close();
                }
                

                this.referenceMappingInvalid = false;
            }

            // A Redo on a command that is already in the done state leaves the document unchanged.
            if (undoExecuted)
            {
                undoExecuted = false;

                // Redo of an addition registers the handler again under the shape it follows,
                // mirroring ShapeAssociationDeletionCmd.Undo.
                associationHandler.Document.ShapeAssociations.Register(associationHandler.DependentShape, associationHandler);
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

            // Only the indexes, handler type and handler bytes are written, not the live handler
            // reference.
            info.AddValue("serializationUndoRedoTargetId", this.undoRedoDocumentTargetId);
            info.AddValue("serializationLineIndex", associationShapeIndex, associationShapeIndex.GetType());
            info.AddValue("serializationShapeIndex", dependentShapeIndex, dependentShapeIndex.GetType());
            info.AddValue("serializationHandlerType", (int)handlerType);
            info.AddValue("serializationHandlerData", serializedHandlerData, serializedHandlerData.GetType());
            
            info.AddValue("serializationUndoExecuted", undoExecuted);
        }
        #endregion

        /// <summary>
        /// This is null after deserialization until Undo or Redo rebuilds it.
        /// </summary>
        private IShapeAssociationHandler associationHandler;

        /// <summary>
        /// Each composite index holds a layer index and the shape's index within that layer.
        /// </summary>
        private CompositeIndex dependentShapeIndex;
        private CompositeIndex associationShapeIndex;

        private int undoRedoDocumentTargetId;
        //Flags
        private bool undoExecuted;
        /// <summary>
        /// This is true only for deserialized commands that have not yet resolved their document. A
        /// command built from a live handler keeps the default false.
        /// </summary>
        private bool referenceMappingInvalid;
        private IxtadorAssociationHandlerType handlerType;
        private byte[] serializedHandlerData;
    }
}
