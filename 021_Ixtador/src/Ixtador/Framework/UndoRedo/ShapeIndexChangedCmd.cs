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
    /// IxtadorShape index change undo/redo command.
    /// </summary>
    [Serializable()]
    public class ShapeIndexChangedCmd : ICommand, ISerializable
    {
        #region Constructors
        /// <summary>
        /// Public constructor for <see cref="ShapeIndexChangedCmd"/>.
        /// </summary>
        /// <param name="undoRedoTargetDocumentId">Id of the document that the action is performed on</param>
        /// <param name="indexChangedShape"><see cref="IxtadorShape"/> of which index is changed</param>
        /// <param name="shapeBeforeIndex">Shape index before change</param>
        /// <param name="shapeAfterIndex">Shape index after change</param>
        /// <param name="layerBeforeIndex">Layer index before change</param>
        /// <param name="layerAfterIndex">Layer index after change</param>        
        public ShapeIndexChangedCmd(int undoRedoTargetDocumentId, IxtadorShape indexChangedShape,
                                    int shapeBeforeIndex, int shapeAfterIndex, int layerBeforeIndex, int layerAfterIndex)
        {

            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.indexChangedShape = indexChangedShape;
            this.layerBeforeIndex = layerBeforeIndex;
            this.layerAfterIndex = layerAfterIndex;
            this.shapeBeforeIndex = shapeBeforeIndex;
            this.shapeAfterIndex = shapeAfterIndex;
        }

        /// <summary>
        /// A serialization constructor.
        /// </summary>
        protected ShapeIndexChangedCmd(SerializationInfo info, StreamingContext context)
        {
            //1. Serialized member data.
            shapeBeforeIndex = info.GetInt32(Literals.SHAPE_BEFORE_DROP_INDEX);
            shapeAfterIndex = info.GetInt32(Literals.SHAPE_AFTER_DROP_INDEX);
            layerBeforeIndex = info.GetInt32(Literals.LAYER_BEFORE_DROP_INDEX);
            layerAfterIndex = info.GetInt32(Literals.LAYER_AFTER_DROP_INDEX);
            undoRedoTargetId = info.GetInt32(Literals.UNDOREDO_TARGET_ID);
            undoExecuted = info.GetBoolean(Literals.UNDO_EXECUTED);

            byte[] tempByte = new byte[1];
            tempByte = (byte[])info.GetValue(Literals.BYTE_OF_DATA, tempByte.GetType());

            System.IO.MemoryStream ms = new System.IO.MemoryStream(tempByte);
            System.IO.BinaryReader br = new System.IO.BinaryReader(ms);

            // The shape type byte comes first so the right concrete shape can be created before
            // its data is read.
            IxtadorShapeType type = (IxtadorShapeType)(br.ReadByte());
            // If no factory knows the type this is null and ReadObject below receives null.
            indexChangedShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape(type);

            indexChangedShape.Deserialize(br, FileHeader.Version);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// This is dummy because, this is needed when reapplying redo, this.Execute() is called to check whether this
        /// undoRedoCmd do anything at it's Execute. ShapeDrawing type undoRedoCmds need this, but ShapeIndexChangedCmd
        /// doesn't need. So this function left empty.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Undoing a ShapeIndex change.  Move the droped shape to its old place.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (undoExecuted == false)
            {
                undoExecuted = true;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                // The live shape is taken from its current position rather than the stored
                // reference, so a deserialized copy is never inserted.
                indexChangedShape = document.Layers[layerAfterIndex].ShapeList[shapeAfterIndex];
                document.Layers[layerAfterIndex].ShapeList.RemoveAt(shapeAfterIndex);
                // Works across layers: the shape leaves layerAfterIndex and goes back into
                // layerBeforeIndex at shapeBeforeIndex.
                document.Layers[layerBeforeIndex].ShapeList.Insert(shapeBeforeIndex, indexChangedShape);
            }
        }

        /// <summary>
        /// Redoing a ShapeIndex change.  Move the droped shape to new index.
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (undoExecuted == true)
            {
                undoExecuted = false;
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                indexChangedShape = document.Layers[layerBeforeIndex].ShapeList[shapeBeforeIndex];
                document.Layers[layerBeforeIndex].ShapeList.RemoveAt(shapeBeforeIndex);
                document.Layers[layerAfterIndex].ShapeList.Insert(shapeAfterIndex, indexChangedShape);
            }
        }
        /// <summary>
        /// A serialization routine.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(Literals.SHAPE_BEFORE_DROP_INDEX, shapeBeforeIndex);
            info.AddValue(Literals.SHAPE_AFTER_DROP_INDEX, shapeAfterIndex);
            info.AddValue(Literals.LAYER_BEFORE_DROP_INDEX, layerBeforeIndex);
            info.AddValue(Literals.LAYER_AFTER_DROP_INDEX, layerAfterIndex);
            info.AddValue(Literals.UNDOREDO_TARGET_ID, undoRedoTargetId);
            info.AddValue(Literals.UNDO_EXECUTED, undoExecuted);

            MemoryStream ms = new MemoryStream();
            System.IO.BinaryWriter br = new System.IO.BinaryWriter(ms);

            // Written as an 8-bit value, so shape type values must fit in one byte to round-trip.
            br.Write((byte)indexChangedShape.ShapeType);

            indexChangedShape.Serialize(br, FileHeader.Version);

            br.Flush();
            byte[] tempByte = ms.ToArray();
            info.AddValue(Literals.BYTE_OF_DATA, tempByte, tempByte.GetType());

            br.Close();
            ms.Dispose();
        }
        #endregion Methods

        #region Fields
        /// <summary>
        /// The <see cref="IxtadorShape"/> whose index is changed.
        /// </summary>
        /// <remarks>
        /// created while serialization
        /// </remarks>
        private IxtadorShape indexChangedShape;

        /// <summary>
        /// Dropped layer index before index change.
        /// </summary>
        private int layerBeforeIndex;

        /// <summary>
        /// Dropped layer index after index change.
        /// </summary>
        private int layerAfterIndex;

        /// <summary>
        /// Dropped shape index before index change.
        /// </summary>
        private int shapeBeforeIndex;

        /// <summary>
        /// Dropped shape index after index change.
        /// </summary>
        private int shapeAfterIndex;

        /// <summary>
        /// Undo is executed or not.
        /// </summary>
        private bool undoExecuted;

        /// <summary>
        /// Document id on which this command should be performed.
        /// </summary>
        private int undoRedoTargetId;
        #endregion Fields
    }
}
