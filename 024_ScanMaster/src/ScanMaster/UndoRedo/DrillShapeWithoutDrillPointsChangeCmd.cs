using System;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Shapes;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework;
using System.IO;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// Handles the changes to drill shape without drill points.
    /// </summary>
    [Serializable]
    internal class DrillShapeWithoutDrillPointsChangeCmd : ICommand, ISerializable
    {
        #region Data Members
        /// <summary>
        /// Holds the live shape, not a copy, so Undo and Redo write straight into the document's
        /// shape.
        /// </summary>
        private DrillShape drillShape; //actually its reference
        private DrillShapeWithoutDrillPointsInUndoRedo shapeBeforeState;//copy
        private DrillShapeWithoutDrillPointsInUndoRedo shapeAfterState;//copy
        private int shapeIndex;
        int layerIndex;
        int undoRedoTargetId;
        bool referenceMappingInvalid;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialzies a new instance of <see cref="DrillShapeWithoutDrillPointsChangeCmd"/> with undoRedoId,
        /// shape, before change and after change copies.
        /// </summary>
        /// <param name="undoRedoId"></param>
        /// <param name="drillShape"></param>
        /// <param name="shapeIndex"></param>
        /// <param name="layerIndex"></param>
        public DrillShapeWithoutDrillPointsChangeCmd(int undoRedoId, DrillShape drillShape, int shapeIndex,int layerIndex)
        {
            this.undoRedoTargetId = undoRedoId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
            this.drillShape = drillShape;
            //before state
            shapeBeforeState = new DrillShapeWithoutDrillPointsInUndoRedo();
            shapeBeforeState.CopyFromDrillShape(drillShape);
            //after state
            shapeAfterState = new DrillShapeWithoutDrillPointsInUndoRedo();
            // Both states start equal to the current shape; InitAfterState must be called after
            // the change, otherwise Redo restores the unchanged state.
            shapeAfterState.CopyFromDrillShape(drillShape);
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DrillShapeWithoutDrillPointsChangeCmd(SerializationInfo info,
            StreamingContext context)
        {
            shapeIndex = info.GetInt32("shapeIndex");
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");
            byte[] data = new byte[0];
            data = (byte[])(info.GetValue("stateInfo", data.GetType()));
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            IxtadorShapeType shapeType = (IxtadorShapeType)reader.ReadInt32();
            // A standalone drill shape is rebuilt from the stream only to seed the state copies;
            // it is replaced by the document's shape on the first Undo or Redo.
            this.drillShape = (DrillShape)ShapeFactory.CreateShape(shapeType);
            this.drillShape.Deserialize(reader, IxtadorVersion.LatestVersion);
            shapeBeforeState = new DrillShapeWithoutDrillPointsInUndoRedo();
            // Each state is first seeded from the full shape, then overwritten by its own
            // serialized data, so anything the state does not serialize comes from the stored
            // shape.
            shapeBeforeState.CopyFromDrillShape(this.drillShape);
            shapeBeforeState.Deserialize(reader,IxtadorVersion.LatestVersion);
            shapeAfterState = new DrillShapeWithoutDrillPointsInUndoRedo();
            shapeAfterState.CopyFromDrillShape(this.drillShape);
            shapeAfterState.Deserialize(reader, IxtadorVersion.LatestVersion);
            this.referenceMappingInvalid = true;
        }
        #endregion

        #region ICommand members

        /// <summary>
        /// This is called when user asks for Undo
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            IxtadorLayer layer = null;
            try
            {
                if (referenceMappingInvalid)
                {
                    referenceMappingInvalid = false;
                    layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                    // The cast assumes the shape at these indices in the reloaded document is
                    // still a DrillShape; anything else throws InvalidCastException, which is
                    // logged and rethrown.
                    this.drillShape = (DrillShape)layer.ShapeList[shapeIndex];
                    referenceMappingInvalid = false;
                }
                // Unlike the barcode command, there is no undone flag, so repeated Undo calls just
                // reapply the before state.
                shapeBeforeState.CopyToDrillShape(this.drillShape);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, layer);
                throw;
            }
        }
        /// <summary>
        /// This is called when user asks for Redo
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            IxtadorLayer layer = null;
            try
            {
                if (referenceMappingInvalid)
                {
                    referenceMappingInvalid = false;
                    layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                    this.drillShape = (DrillShape)layer.ShapeList[shapeIndex];

                    referenceMappingInvalid = false;
                }
                shapeAfterState.CopyToDrillShape(this.drillShape);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, layer);
                throw;
            }
        }

        /// <summary>
        /// This method has to execute the operations associated with this command.
        /// Any expections thrown while executing the operations has to be handled internally.
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// This will add values of additional member fields to the serialization info.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Streaming context.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            BinaryWriter writer = null;
            byte[] undoMemory = null;
            try
            {
                info.AddValue("shapeIndex", shapeIndex);
                info.AddValue("layerIndex", layerIndex);
                info.AddValue("undoRedoTargetId", undoRedoTargetId);

                MemoryStream ms = new MemoryStream();
                writer = new BinaryWriter(ms);
                // The whole drill shape is written ahead of the two states because the
                // deserialization constructor needs it to seed them; the order is type, shape,
                // before, after.
                writer.Write((int)this.drillShape.ShapeType);
                this.drillShape.Serialize(writer, IxtadorVersion.LatestVersion);
                shapeBeforeState.Serialize(writer, IxtadorVersion.LatestVersion);
                shapeAfterState.Serialize(writer, IxtadorVersion.LatestVersion);

                writer.Flush();
                undoMemory = ms.ToArray();
                info.AddValue("stateInfo", undoMemory, undoMemory.GetType());
                writer.Close();
                ms.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, info, context, writer, undoMemory);
                throw;
            }
        }
        #endregion ICommand members

        #region Public Methods

        /// <summary>
        /// Sets <see cref="shapeAfterState"/> to the passed shape.
        /// </summary>
        /// <param name="drillShape"></param>
        public void InitAfterState(DrillShape drillShape)
        {
            try
            {
                // A fresh state object is created so the constructor's initial copy is discarded
                // entirely.
                this.shapeAfterState = new DrillShapeWithoutDrillPointsInUndoRedo();
                this.shapeAfterState.CopyFromDrillShape(drillShape);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, drillShape);
                throw;
            }
        }

        #endregion 

    }
}
