using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// Represents a barcode shape property change undo redo command. 
    /// </summary>
    [Serializable]
    public class BarcodeShapePropertyChangeCmd : ICommand, ISerializable
    {
        #region Data Members

        /// <summary>
        /// The shape this property command is associated with.
        /// </summary>
        private IxtadorShape changedShape;
        /// <summary>
        /// The snapshot of the shape before the change. This will be the previous state of the shape.
        /// </summary>
        private IxtadorShape shapeBeforeState;
        /// <summary>
        /// The snapshot of the shape after the change.
        /// </summary>
        private IxtadorShape shapeAfterState;
        /// <summary>
        /// Indicator of the changed shape in the document.
        /// </summary>
        private int shapeIndex;
        /// <summary>
        /// Indicator of the layer in which the changed shape is located.
        /// </summary>
        private int layerIndex;
        /// <summary>
        /// Indicator of whether the shape's state is changed to before state or not.
        /// </summary>
        private bool undoExecuted;
        /// <summary>
        /// The undo-redo id of the document.
        /// </summary>
        private int undoRedoTargetId;
        /// <summary>
        /// The undo-redo id of the scan project.
        /// </summary>
        private int undoRedoScanProjectId;
        /// <summary>
        /// Indicator of whether reference to the changed shape is invalidated or not. This happens if scan
        /// project is reloaded.
        /// </summary>
        private bool referenceMappingInvalid;

        #endregion

        #region Constructors
        /// <summary>
        /// Takes a snapshot of the shape before it is changed.
        /// </summary>
        /// <param name="undoRedoScanProjectId">The undo redo id of the ScanProject instance.</param>
        /// <param name="undoRedoTargetDocumentId">The undo redo id of document containing the shape.</param>
        /// <param name="changedShape">The Shape that is changed.</param>
        /// <param name="snapshotOfShapeBeforeChange">
        /// A snapshot of the shape that is changed. This object contains state information before the change</param>
        /// <param name="shapeIndex">The index of the changed shape in the Shape list in the document.</param>
        /// <param name="layerIndex">The index of the layer in the layer list in the document.</param>
        public BarcodeShapePropertyChangeCmd(int undoRedoScanProjectId, int undoRedoTargetDocumentId, IxtadorShape changedShape,
            IxtadorShape snapshotOfShapeBeforeChange, int shapeIndex, int layerIndex)
        {
            this.undoRedoScanProjectId = undoRedoScanProjectId;
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
            this.changedShape = changedShape;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after state is a clone taken at construction, so the property change must
            // already be applied to changedShape when this command is created.
            this.shapeAfterState = changedShape.Clone();
        }

        /// <summary>
        /// This constructor is used for de-serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BarcodeShapePropertyChangeCmd(SerializationInfo info,
            StreamingContext context)
        {
            shapeIndex = info.GetInt32("shapeIndex");
            layerIndex = info.GetInt32("layerIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");
            undoRedoScanProjectId = info.GetInt32("undoRedoScanProjectId");
            undoExecuted = info.GetBoolean("undoExecuted");

            // The shape states arrive split into numbered chunks, which are concatenated in index
            // order to rebuild one stream.
            PagedMemoryStream serializationStream = new PagedMemoryStream();
            //reassemble the serialized shape states
            int chunkCount = info.GetInt32("chunkCount");
            for (int i = 0; i < chunkCount; i += 1)
            {
                byte[] chunk = (byte[])info.GetValue("dataChunk" + i.ToString(CultureInfo.InvariantCulture), typeof(byte[]));
                serializationStream.Write(chunk, 0, chunk.Length);
            }
            // The stream is rewound because writing the chunks left its position at the end.
            serializationStream.Seek(0, SeekOrigin.Begin);
            BinaryReader reader = new BinaryReader(serializationStream);

            // Only one shape type is stored; both states are created from it, so the before and
            // after snapshots are assumed to be the same shape type.
            IxtadorShapeType shapeType = (IxtadorShapeType)reader.ReadInt32();
            this.shapeBeforeState = ShapeFactory.CreateShape(shapeType);
            shapeBeforeState.Deserialize(reader, IxtadorVersion.LatestVersion);

            this.shapeAfterState = ShapeFactory.CreateShape(shapeType);
            shapeAfterState.Deserialize(reader, IxtadorVersion.LatestVersion);

            // A deserialized command has no live shape reference, so the first Undo or Redo must
            // look the shape up again by document, layer and shape index.
            this.referenceMappingInvalid = true;
            reader.Close();
            serializationStream.Close();
        }

        #endregion Constructors

        #region Private Methods
        /// <summary>
        /// Refreshes serial numbering state when the change toggled the dynamic flag or when either
        /// state uses serialization support. A null project skips the refresh.
        /// </summary>
        private void RefreshGeneratorLocalExportPaths(A.IScanProjectContext scanProject)
        {
            IxtadorBarcode prevBarcode = null;
            IxtadorBarcode newBarcode = null;
            BarcodeProperties prevProp = null;
            BarcodeProperties newProp = null;
            try
            {
                if (null != scanProject)
                {
                    prevBarcode = shapeBeforeState as IxtadorBarcode;
                    newBarcode = shapeAfterState as IxtadorBarcode;
                    if (null != prevBarcode && null != newBarcode)
                    {
                        prevProp = prevBarcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                        newProp = newBarcode.Extender.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName);
                        // Serial numbering is refreshed whenever either state supports
                        // serialization, even if that setting did not change, because the restored
                        // values may affect the variables.
                        if (prevProp.IsDynamic != newProp.IsDynamic || prevProp.IsSerializationSupport ||
                            newProp.IsSerializationSupport)
                        {
                            scanProject.SerialNumberServices.UpdateSerializationVariableStates();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, scanProject, prevBarcode, newBarcode, prevProp, newProp);
                throw;
            }
        }

        #endregion Private Methods

        #region ICommand members
        /// <summary>
        /// This is called when user asks for Undo
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext scanProject = null;
            IxtadorLayer layer = null;
            try
            {
                // The project is only resolved while remapping, so after the first call on a
                // command scanProject stays null and the serial numbering refresh is skipped.
                scanProject = null;
                if (referenceMappingInvalid)
                {
                    referenceMappingInvalid = false;
                    scanProject = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);
                    // The layer and shape indices must still point at the same shape in the
                    // reloaded document; a removed or reordered shape gives the wrong shape or an
                    // index exception.
                    layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                    this.changedShape = layer.ShapeList[shapeIndex];
                    referenceMappingInvalid = false;
                }
                // The undoExecuted flag makes Undo and Redo idempotent: repeating the same call
                // has no effect until the opposite one runs.
                if (!undoExecuted)
                {
                    undoExecuted = true;
                    changedShape.Copy(shapeBeforeState);
                    RefreshGeneratorLocalExportPaths(scanProject);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, scanProject, layer);
                throw;
            }
        }

        /// <summary>
        /// This is called when the user asks for a redo.
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext scanProject = null;
            IxtadorLayer layer = null;
            try
            {
                scanProject = null;
                if (referenceMappingInvalid)
                {
                    referenceMappingInvalid = false;
                    scanProject = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);
                    layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                    this.changedShape = layer.ShapeList[shapeIndex];

                    referenceMappingInvalid = false;
                }
                if (undoExecuted)
                {
                    undoExecuted = false;
                    changedShape.Copy(shapeAfterState);
                    RefreshGeneratorLocalExportPaths(scanProject);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, undoRedoInfoProvider, scanProject, layer);
                throw;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="undoRedoInfoProvider">The carrier of undoRedo information that might be particular to the application</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // All the changes of the property are already executed.
            // Nothing to do here.
        }

        /// <summary>
        /// This will add values of additional member fields to the serialization info.
        /// </summary>
        /// <param name="info">Serialization info object.</param>
        /// <param name="context">Streaming context.</param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            PagedMemoryStream serializationStream = null;
            BinaryWriter writer = null;
            IList<byte[]> chunks = null;
            int i = 0;
            try
            {
                //shape index.
                info.AddValue("shapeIndex", shapeIndex);
                //layer index.
                info.AddValue("layerIndex", layerIndex);
                //undo redo target id.
                info.AddValue("undoRedoTargetId", undoRedoTargetId);
                info.AddValue("undoRedoScanProjectId", undoRedoScanProjectId);
                //undo executed.
                info.AddValue("undoExecuted", undoExecuted);

                //memory stream to hold the serialization 
                serializationStream = new PagedMemoryStream();
                writer = new BinaryWriter(serializationStream);
                // The shape type is written once, ahead of both states, so the reader can create
                // the right shape class before deserializing.
                writer.Write((int)shapeBeforeState.ShapeType);
                shapeBeforeState.Serialize(writer, IxtadorVersion.LatestVersion);
                shapeAfterState.Serialize(writer, IxtadorVersion.LatestVersion);
                writer.Flush();

                // The data is stored as several byte arrays rather than one, presumably to avoid
                // needing one large contiguous buffer; the count is written so the reader knows
                // how many keys to read.
                chunks = serializationStream.GetDataChunks();
                info.AddValue("chunkCount", chunks.Count);
                for (i = 0; i < chunks.Count; i += 1)
                {
                    // Chunk keys use the invariant culture so the names read back match those
                    // written regardless of regional settings.
                    info.AddValue("dataChunk" + i.ToString(CultureInfo.InvariantCulture), chunks[i], typeof(byte[]));
                }
                writer.Close();
                serializationStream.Close();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, this, info, context, serializationStream, writer, chunks, i);
                throw;
            }
        }
        #endregion
    }
}
