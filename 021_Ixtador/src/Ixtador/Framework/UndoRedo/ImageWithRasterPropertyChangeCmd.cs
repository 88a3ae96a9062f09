using System;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Security.Permissions;
using global::System.Runtime.CompilerServices;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Command mainly used for changes of image with raster property. 
    /// This command could record all the image data changed, so supporting the undo/redo
    /// If all the image data was needed to record, the memory used will be large.
    /// </summary>
    [Serializable]
    public class ImageWithRasterPropertyChangeCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        private IxtadorImage image;

        private ImageWithRasterPropertyInUndoRedo shapeBeforeState;

        private ImageWithRasterPropertyInUndoRedo shapeAfterState;

        private int shapeIndex;

        private int layerIndex;
        /// <summary>
        /// Id of the UndoRedo target document
        /// </summary>
        private int undoRedoTargetId;
        /// <summary>
        /// Indicate whether the reference mapping(the IxtadorLayer and IxtadorShape's reference to the document's corresponding variable) is valid for the executing target document. 
        /// Document is serializable. If the undo/redo stack of a document(only the executed document contains the reference mapping in the document) is serialized and 
        /// recovered after a time, the original reference mapping is not valid anymore after recovering. 
        /// This variable is to indicate this situation(and will construct the reference mapping when needed if is true).
        /// </summary>
        private bool referenceMappingInvalid;
        /// <summary>
        /// Constructor, used to support the undo/redo of image with image property changed.
        /// </summary>
        /// <param name="undoRedoTargetDocumentId">The document id where the changed command is executed</param>
        /// <param name="image">the image changed</param>
        /// <param name="shapeIndex">the index of the image in changed layer</param>
        /// <param name="layerIndex">the index of the layer that the image belong to</param>
        public ImageWithRasterPropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorImage image, int shapeIndex, int layerIndex)
        {
            // The document id and the two indexes are what let a deserialized command find its
            // image again, so they must match the image's position when the command is built.
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            this.image = image;
            // Before and after start as identical snapshots; the after state only diverges once
            // UpdateCommandAfterImageChanged is called, so Redo before that call restores the
            // original pixels.
            shapeBeforeState = new ImageWithRasterPropertyInUndoRedo();
            shapeBeforeState.CopyFromIxtadorImage(image);
            shapeAfterState = new ImageWithRasterPropertyInUndoRedo();
            shapeAfterState.CopyFromIxtadorImage(image);
        }

        #region ISerializable implement
        /// <summary>
        /// using a custome deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ImageWithRasterPropertyChangeCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Field names here must match the keys written in GetObjectData.
            shapeIndex = info.GetInt32("shapeIndex");
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetDocumentId");

            byte[] cmdStream = new byte[] { };
            cmdStream = (byte[])(info.GetValue("commandStream", typeof(byte[]))); //cmdStream is where the data is saved
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(cmdStream));

            //read the image data.
            IxtadorShapeType imageType = (IxtadorShapeType)(reader.Deserialize());
            // The shape type written first decides which concrete shape is created, so the read
            // order must mirror GetObjectData exactly: type, image, before state, after state.
            image = (IxtadorImage)(Ixtador.Framework.Factory.ShapeFactory.CreateShape(imageType));
            image.Deserialize(reader, FileHeader.Version); 

            //read the image before state
            shapeBeforeState = new ImageWithRasterPropertyInUndoRedo();
            // Each state is seeded from the deserialized image first, then overwritten by its own
            // stored data, so any property the state stream does not carry comes from the saved
            // image.
            shapeBeforeState.CopyFromIxtadorImage(image);
            shapeBeforeState.Deserialize(reader, FileHeader.Version);

            //read the image after state
            shapeAfterState = new ImageWithRasterPropertyInUndoRedo();
            shapeAfterState.CopyFromIxtadorImage(image);
            shapeAfterState.Deserialize(reader, FileHeader.Version);

            // The deserialized image is a detached copy; Undo and Redo will swap it for the live
            // shape found by index in the target document.
            referenceMappingInvalid = true;
        }

        /// <summary>
        /// update the image's after state in the command
        /// </summary>
        /// <param name="image">The image which will by changed</param>
        public void UpdateCommandAfterImageChanged(IxtadorImage image)
        {
            // A fresh snapshot replaces the old one, so calling this repeatedly keeps only the
            // latest state of the image.
            shapeAfterState = new ImageWithRasterPropertyInUndoRedo();
            shapeAfterState.CopyFromIxtadorImage(image);
        }
        /// <summary>
        /// Undo of the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Rebinds the image to the live shape in the reopened document, by layer and shape
            // index, before the first use after deserialization.
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;

                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                IxtadorLayer layer = doc.Layers[layerIndex];
                image = (IxtadorImage)(layer.ShapeList[shapeIndex]);
                referenceMappingInvalid = false;
            }

            // Undo has no executed flag, so repeated calls simply reapply the same before state.
            shapeBeforeState.CopyToIxtadorImage(image);
        }

        /// <summary>
        /// Redo of the command
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                ShapeDocument doc = (ShapeDocument)(undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                IxtadorLayer layer = doc.Layers[layerIndex];
                image = (IxtadorImage)(layer.ShapeList[shapeIndex]);
                referenceMappingInvalid = false;
            }

            // Redo has no executed flag, so repeated calls simply reapply the same after state.
            shapeAfterState.CopyToIxtadorImage(image);
        }

        /// <summary>
        /// The change has already been applied to the image before this command is recorded, so
        /// there is nothing to run here.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Get object data for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("shapeIndex", shapeIndex);
            info.AddValue("layerIndex", layerIndex);
            info.AddValue("undoRedoTargetDocumentId", undoRedoTargetId);

            //add a stream to record all the complicated info of the command
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

            // The shape type is written ahead of the image so the deserializing constructor can
            // create the right concrete shape before reading its data.
            writer.Serialize((int)(image.ShapeType));
            image.Serialize(writer, FileHeader.Version);

            // Before state is written ahead of after state; the constructor reads them in the same
            // order.
            shapeBeforeState.Serialize(writer, FileHeader.Version);
            shapeAfterState.Serialize(writer, FileHeader.Version);

            // Flush before ToArray, or bytes still held by the writer would be missing from the
            // saved stream.
            writer.Flush();
            byte[] streamBytes = stream.ToArray();
            info.AddValue("commandStream", streamBytes, typeof(byte[]));
            //close all the streams
            writer.Close();
            stream.Close();
        }
        #endregion
    }
}
