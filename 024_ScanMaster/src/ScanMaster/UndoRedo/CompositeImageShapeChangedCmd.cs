using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.UndoRedo;
using ThreeDCore;
using System.IO;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using RALVELIO;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// Command for handling undo redo for Compositie Image shapes.
    /// </summary>
    [Serializable]
       
    class CompositeImageShapeChangedCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Undo redo compatible id of a shape document object.
        /// </summary>
        private Int32 undoRedoTargetDocumentId;

        /// <summary>
        /// Image of the document which got changed.
        /// </summary>
        private Int32 imageIndex;

        /// <summary>
        /// Constructor used for deserialization.
        /// </summary>
        /// <param name="info">Serliaztion info object.</param>
        /// <param name="context">Streaming context.</param>
        protected CompositeImageShapeChangedCmd(SerializationInfo info, StreamingContext context)
        {
            // Only the image index and document id are stored; the document keeps the image states
            // that undo and redo switch between.
            imageIndex = (Int32)info.GetInt32("CompositeImageShapeIndex");

            undoRedoTargetDocumentId = (Int32)info.GetInt32("UndoRedoTargetDocumentId");
        }
        /// <summary>
        /// Initialies an instance of CompositeShapeChangedCmd class
        /// </summary>
        /// <param name="shapeDocumentId">Shape document id.</param>
        /// <param name="imageIndex">Index of the primary image.</param>
        public CompositeImageShapeChangedCmd(Int32 shapeDocumentId, Int32 imageIndex)
        {
            undoRedoTargetDocumentId = shapeDocumentId;
            
            this.imageIndex = imageIndex;
        }
        /// <summary>
        /// Undo for the command.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to an IUndoRedoInfoProvider object.</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ((ScanMaster.Data.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetDocumentId)).UndoImageShapeChange(imageIndex);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }

        /// <summary>
        /// Redo for the command.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to an IUndoRedoInfoProvider object.</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ((ScanMaster.Data.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetDocumentId)).RedoImageShapeChange(imageIndex);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }
        /// <summary>
        /// Implemenation for Execute method of ICommand interface.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }
        #region ISerializable Members
        /// <summary>
        /// Creates a representation (SerializationInfo) of all properties to be serialized.
        /// <para>
        /// Note, that all properties, which should not be serialized have to marked
        /// with the [NonSerialized] attribute.
        /// </para>
        /// </summary>
        /// <param name="info">Stores serialized data common to all objects to be serialized</param>
        /// <param name="context">contains the formatter initiating the serialization</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
            info.AddValue("CompositeImageShapeIndex", imageIndex);
            info.AddValue("UndoRedoTargetDocumentId", undoRedoTargetDocumentId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context);
                throw;
            }
        }

        #endregion
    }
    
}
