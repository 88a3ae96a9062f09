using System;
using System.Linq;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// The command used for removing a path from a text
    /// </summary>
    [Serializable]
    public class PathTextAssociationRemoveCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The index of the path text shape associate with the removed path
        /// </summary>
        private int shapeIndex;
        /// <summary>
        /// The layer index of the path text shape associate with the removed path
        /// </summary>
        private int layerIndex;
        /// <summary>
        /// The CompositeIndex of the polyline/polygon removed from the text
        /// </summary>
        private CompositeIndex boundaryShapeIndex;
        /// <summary>
        /// Id of the UndoRedo target document
        /// </summary>
        private int undoRedoDocumentTargetId;
        /// <summary>
        /// The path text shape
        /// </summary>
        private IxtadorPathText pathText;
        /// <summary>
        /// The polyline/polygon before removed from the text
        /// </summary>
        private IxtadorShape beforeBoundary;
        /// <summary>
        /// The polyline/polygon after removed from the text(this is used mostly for serialization purpose
        /// when the undo/redo object is restored and serialized again, the beforeBoundary is not a referenced
        /// object in the document anymore and give trouble if we want to do a correct serialization. Thus we need
        /// to serializate a special corresponding afterBoundary for correct serialization.
        /// </summary>
        private IxtadorShape afterBoundary;
        /// <summary>
        /// The executed flag
        /// </summary>
        private bool undoExecuted;
        /// <summary>
        /// Indicate whether the reference mapping(the IxtadorLayer and IxtadorShape's reference to the document's corresponding variable) is valid for the executing target document. 
        /// Document is serializable. If the undo/redo stack of a document(only the executed document contains the reference mapping in the document) is serialized and 
        /// recovered after a time, the original reference mapping is not valid anymore. 
        /// This variable is to indicate this situation(and will construct the reference mapping when needed if is true).
        /// </summary>
        private bool referenceMappingInvalid;
        /// <summary>
        /// Parameterless constructor; no fields are set, so indexes and references stay at their
        /// defaults.
        /// </summary>
        public PathTextAssociationRemoveCmd() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="undoRedoDocumentTargetId">The document id where the changed command is executed</param>
        /// <param name="document">The document containing the path text restored</param>
        /// <param name="pathText">The path text property changed</param>
        /// <param name="beforeBoundary">The polyline/polygon before removed from the text</param>
        /// <param name="afterBoundary">The polyline/polygon after removed from the text</param>
        public PathTextAssociationRemoveCmd(int undoRedoDocumentTargetId, ShapeDocument document, IxtadorPathText pathText, IxtadorShape beforeBoundary, IxtadorShape afterBoundary)
        {
            this.pathText = pathText;
            // The after boundary is cloned so later edits to the shape cannot change what Redo
            // reapplies or what is serialized.
            this.afterBoundary = afterBoundary.Clone();
            // The before boundary is kept as a live reference, since it is located by its
            // composite index in the document.
            this.beforeBoundary = beforeBoundary;
            this.undoRedoDocumentTargetId = undoRedoDocumentTargetId;
            // Both index lookups run against the document at construction, so the text and the
            // boundary must be in that document then.
            CreateCompositeIndexForPathText(document);
            SaveGeneralChangedObjectInfo(document);
        }
         

        #region ISerializable implement
        /// <summary>
        /// using a custome deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PathTextAssociationRemoveCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            shapeIndex = info.GetInt32("shapeIndex");
            layerIndex = info.GetInt32("layerIndex");
            undoRedoDocumentTargetId = info.GetInt32("undoRedoTargetDocumentId");
            boundaryShapeIndex = new CompositeIndex();
            // The composite index is stored as its own serialized object, not in the byte stream.
            boundaryShapeIndex = (CompositeIndex)(info.GetValue("boundaryShapeIndex", boundaryShapeIndex.GetType()));
            undoExecuted = info.GetBoolean("undoExecuted");

            byte[] cmdStream = new byte[] { };
            cmdStream = (byte[])(info.GetValue("commandStream", typeof(byte[]))); //cmdStream is where the data is saved
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(cmdStream));

            //read the changed path
            IxtadorShapeType shapeType = (IxtadorShapeType)(reader.Deserialize());
            this.afterBoundary = Factory.ShapeFactory.CreateShape(shapeType);
            this.afterBoundary.Deserialize(reader, FileHeader.Version);

            // Neither the path text nor the before boundary is serialized; both are found again by
            // index on first use.
            referenceMappingInvalid = true;
        }
        
        #endregion
        /// <summary>
        /// Get the compositeindex for the associated text shape
        /// </summary>
        /// <param name="document"></param>
        private void CreateCompositeIndexForPathText(ShapeDocument document)
        {
            //get associated text shape index
            CompositeIndex tempIndex = document.GetCompostieIndexForShape(pathText);

            shapeIndex = tempIndex.CompositeShapeIndex;
            layerIndex = tempIndex.CompositeLayerIndex;
        }

        private void SaveGeneralChangedObjectInfo(ShapeDocument document)
        {
            boundaryShapeIndex = new CompositeIndex();
            boundaryShapeIndex = document.GetCompostieIndexForShape(beforeBoundary);
        }

        /// <summary>
        /// Execution of the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Undo the command 
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                //we are undoing for first time but after reloading from saved undoredo stack object
                //we need to recreate the reference to document's member and member's member
                ShapeDocument document = (ShapeDocument)(undoRedoInfoProvider
                    .GetTargetById(undoRedoDocumentTargetId));
                CompositeIndex compositeIndex = boundaryShapeIndex;
                // The before boundary is read straight from Layers and Shapes by index, so the
                // saved indexes must still be in range.
                this.beforeBoundary = document.Layers[compositeIndex.CompositeLayerIndex].Shapes[compositeIndex.CompositeShapeIndex];

                //refind the path text using layerIndex and shapeIndex
                this.pathText = (IxtadorPathText)(document.Layers[layerIndex]
                    .Shapes[shapeIndex]);

                referenceMappingInvalid = false;
            }
            //we need to call the changedLayer to check, since document handler will call the layers to do the 
            //operation, this command could be restored without the info of layer changed, but the sub component is restored
            //properly
            if (undoExecuted == false)
            {
                this.undoExecuted = true;

                // The text is reattached to the original live boundary shape.
                this.pathText.Path = this.beforeBoundary;

                //Force updating the pathtextall flag so user won't be confused why text doesn't change after pathtext moves.
                Ixtador.Framework.Shapes.IxtadorPathText.EnableForcePathtextallentireUpdating = false;
                pathText.InvalidateMyRenderableComponent();
            }
        }

        /// <summary>
        /// Redo the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                //we are undoing for first time but after reloading from saved undoredo stack object
                //we need to recreate the reference to document's member and member's member
                ShapeDocument document = (ShapeDocument)(undoRedoInfoProvider
                    .GetTargetById(undoRedoDocumentTargetId));
                CompositeIndex compositeIndex = boundaryShapeIndex;
                this.beforeBoundary = document.Layers[compositeIndex.CompositeLayerIndex].Shapes[compositeIndex.CompositeShapeIndex];

                //refind the path text using layerIndex and shapeIndex
                this.pathText = (IxtadorPathText)(document.Layers[layerIndex]
                    .Shapes[shapeIndex]);
                referenceMappingInvalid = false;
            }
            //we need to call the changedLayer to check, since document handler will call the layers to do the 
            //operation, this command could be restored without the info of layer changed, but the sub component is restored
            //properly
            if (undoExecuted == true)
            {
                this.undoExecuted = false;
                // Redo attaches the cloned after boundary, not a shape taken from the document.
                this.pathText.Path = this.afterBoundary;

                //Force updating the pathtextall flag so user won't be confused why text doesn't change after pathtext moves.
                Ixtador.Framework.Shapes.IxtadorPathText.EnableForcePathtextallentireUpdating = false;
                pathText.InvalidateMyRenderableComponent();
            }
        }

        /// <summary>
        /// Get object data for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("shapeIndex", shapeIndex);
            info.AddValue("layerIndex", layerIndex);
            info.AddValue("undoRedoTargetDocumentId", undoRedoDocumentTargetId);
            // The composite index is stored with its runtime type so the constructor can read it
            // back with GetValue.
            info.AddValue("boundaryShapeIndex", boundaryShapeIndex, boundaryShapeIndex.GetType());
            info.AddValue("undoExecuted", undoExecuted);

            //add a stream to record all the complicated info of the command
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

            // The type is written first so the constructor can create the right shape before
            // deserializing it.
            writer.Serialize((int)(afterBoundary.ShapeType));
            afterBoundary.Serialize(writer, FileHeader.Version);

            writer.Flush();
            byte[] streamBytes = stream.ToArray();
            info.AddValue("commandStream", streamBytes, typeof(byte[]));
        }

    }
}
