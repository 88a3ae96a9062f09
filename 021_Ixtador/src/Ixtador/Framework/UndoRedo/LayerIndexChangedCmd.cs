using System;
using System.IO;
using System.Runtime;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Layer index change undo/redo command.
    /// </summary>
    [Serializable()]
    public class LayerIndexChangedCmd : ICommand, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Public constructor for <see cref="LayerIndexChangedCmd"/>.
        /// </summary>
        /// <param name="undoRedoTargetDocumentId">Id of the document that the action is performed on</param>
        /// <param name="indexChangedLayer"><see cref="IxtadorLayer"/> of which index is changed</param>
        /// <param name="layerBeforeIndex">Layer index before change</param>
        /// <param name="layerAfterIndex">Layer index after change</param>
        public LayerIndexChangedCmd(int undoRedoTargetDocumentId, IxtadorLayer indexChangedLayer,
                                    int layerBeforeIndex, int layerAfterIndex)
        {

            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.indexChangedLayer = indexChangedLayer;
            this.layerBeforeIndex = layerBeforeIndex;
            this.layerAfterIndex = layerAfterIndex;

        }

        /// <summary>
        /// A serialization constructor.
        /// </summary>
        protected LayerIndexChangedCmd(SerializationInfo info, StreamingContext context)
        {
            //1. Serialized member data.
            layerBeforeIndex = info.GetInt32(Literals.LAYER_BEFORE_DROP_INDEX);
            layerAfterIndex = info.GetInt32(Literals.LAYER_AFTER_DROP_INDEX);
            undoRedoTargetId = info.GetInt32(Literals.UNDOREDO_TARGET_ID);
            undoExecuted = info.GetBoolean(Literals.UNDO_EXECUTED);
            
            // The one-byte array only supplies the byte[] type for GetValue; it is replaced by the
            // stored data.
            byte[] tempByte = new byte[1];
            tempByte = (byte[])info.GetValue(Literals.BYTE_OF_DATA, tempByte.GetType());

            System.IO.MemoryStream ms = new System.IO.MemoryStream(tempByte);
            System.IO.BinaryReader br = new System.IO.BinaryReader(ms);

            // The layer rebuilt here is a copy; Undo and Redo swap it for the live layer from the
            // document before moving anything.
            indexChangedLayer = new IxtadorLayer();
            indexChangedLayer.Deserialize(br, FileHeader.Version);

            br.Close();
            // Marks the deserialized layer as a detached copy that must be replaced by the
            // document's own layer.
            referenceMappingInvalid = true;
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// This is dummy because, this is needed when reapplying redo, this.Execute() is called to check whether this
        /// undoRedoCmd do anything at it's Execute. ShapeDrawing type undoRedoCmds need this, but LayerIndexChangedCmd
        /// doesn't need. So this function left empty.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Undoing a layer index change.  Move the layer back to its old index.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Resolving the live layer at layerAfterIndex assumes the document is in its
            // post-change state when undo runs.
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                indexChangedLayer = document.Layers[layerAfterIndex];
                // The flag is set back to true, so the lookup repeats on every later Undo or Redo
                // rather than only once.
                referenceMappingInvalid = true;
            }

            // Guards against a double undo; a second call without a Redo between them does
            // nothing.
            if (undoExecuted == false)
            {
                undoExecuted = true;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // Removal comes before insertion so layerBeforeIndex refers to the list without
                // the moved layer, e.g. moving back from 3 to 1 removes slot 3, then inserts at 1.
                document.Layers.RemoveAt(layerAfterIndex);
                document.Layers.Insert(layerBeforeIndex, indexChangedLayer);
            }
        }

        /// <summary>
        /// Redoing a layer index change.  Move the layer back to the new index.
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // Before redo the layer sits at layerBeforeIndex, so that is where the live
                // instance is looked up.
                indexChangedLayer = document.Layers[layerBeforeIndex];
                referenceMappingInvalid = true;
            }

            if (undoExecuted == true)
            {
                undoExecuted = false;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                document.Layers.RemoveAt(layerBeforeIndex);
                document.Layers.Insert(layerAfterIndex, indexChangedLayer);
            }
        }


        /// <summary>
        /// A serialization routine.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //1. Serialized member data.
            //2. Parameter byteOfData.

            info.AddValue(Literals.LAYER_BEFORE_DROP_INDEX, layerBeforeIndex);
            info.AddValue(Literals.LAYER_AFTER_DROP_INDEX, layerAfterIndex);
            info.AddValue(Literals.UNDOREDO_TARGET_ID, undoRedoTargetId);
            info.AddValue(Literals.UNDO_EXECUTED, undoExecuted);


            MemoryStream ms = new MemoryStream();
            System.IO.BinaryWriter br = new System.IO.BinaryWriter(ms);

            // Only the layer itself is written; the document is found again by undoRedoTargetId
            // when the command is read back.
            indexChangedLayer.Serialize(br, FileHeader.Version);

            br.Flush();

            byte[] tempByte = ms.ToArray();

            info.AddValue(Literals.BYTE_OF_DATA, tempByte, tempByte.GetType());

            br.Close();

            ms.Dispose();
            
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// The <see cref="IxtadorLayer"/> whose index is changed.
        /// </summary>
        /// <remarks>
        /// created while serialization
        /// </remarks>
        private IxtadorLayer indexChangedLayer;


        /// <summary>
        /// Dropped layer index before index change.
        /// </summary>
        private int layerBeforeIndex;

        /// <summary>
        /// Dropped layer index after index change.
        /// </summary>
        private int layerAfterIndex;


        /// <summary>
        /// Undo is executed or not.
        /// </summary>
        private bool undoExecuted;

        /// <summary>
        /// Document id on which this command should be performed.
        /// </summary>
        private int undoRedoTargetId;

        /// <summary>
        /// The object created at the time of serialization, and has to be remapped
        /// </summary>
        /// <remarks>
        /// created while serialization
        /// </remarks>
        private bool referenceMappingInvalid;

        #endregion Fields
    }
}
