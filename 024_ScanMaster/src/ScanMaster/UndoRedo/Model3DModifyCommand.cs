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
using Unit = ThreeDCore.Unit;

namespace ScanMaster.UndoRedo
{
#pragma warning disable 1591
      [Serializable]
   
    class Model3DModifyCommand : ICommand, ISerializable
    {
        /// <summary>
        /// Only the target id is kept; the vertex data lives in the model, which does the actual
        /// undo and redo work.
        /// </summary>
        int undoRedoTargetId;

        public Model3DModifyCommand(int undoRedoTargetId)
        {
            this.undoRedoTargetId = undoRedoTargetId;
        }
        private Model3DModifyCommand(SerializationInfo info, StreamingContext context)
        {
            this.undoRedoTargetId = info.GetInt32("TargetId");
        }

        /// <summary>
        /// Empty because the edit has already been applied to the model before the command is
        /// recorded.
        /// </summary>
        public void  Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                // The cast yields null if the id resolves to something other than a 3D model editor (Model3DEditorVM), and
                // the next call then throws, which is logged and rethrown.
                ScanMaster.AutoBuild.Model3DEditorVM model = undoRedoInfoProvider.GetTargetById(undoRedoTargetId) as ScanMaster.AutoBuild.Model3DEditorVM;
                // Redo asks the model to recompute its points; the model holds the state that is
                // restored here.
                model.RedoInViewer();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = undoRedoInfoProvider.GetTargetById(undoRedoTargetId) as ScanMaster.AutoBuild.Model3DEditorVM;
                // Undo steps the model back to its previous vertex state; repeated undo relies on
                // the model keeping that history.
                model.UndoInViewer();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                info.AddValue("TargetId", undoRedoTargetId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context);
                throw;
            }
        }
    }

     [Serializable]
   
    class Model3DUnitChangeCommand : ICommand, ISerializable
    {
        int undoRedoTargetId;
        Unit unitBefore;
        Unit unitAfter;

        public Model3DUnitChangeCommand(int undoRedoTargetId, Unit unitBefore, Unit unitAfter)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.unitBefore = unitBefore;
            this.unitAfter = unitAfter;
        }

        private Model3DUnitChangeCommand(SerializationInfo info, StreamingContext context)
        {
            this.undoRedoTargetId = info.GetInt32("TargetId");
            // Units are stored as integers, so the numeric values of the Unit enum must not change
            // or reloaded histories restore the wrong unit.
            this.unitBefore = (Unit)info.GetInt32("UnitBefore");
            this.unitAfter = (Unit)info.GetInt32("UnitAfter");
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = undoRedoInfoProvider.GetTargetById(undoRedoTargetId) as ScanMaster.AutoBuild.Model3DEditorVM;
                // Redo and Undo each set an absolute unit, so calling either twice gives the same
                // result.
                model.ApplyUnit(unitAfter);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.AutoBuild.Model3DEditorVM model = undoRedoInfoProvider.GetTargetById(undoRedoTargetId) as ScanMaster.AutoBuild.Model3DEditorVM;
                model.ApplyUnit(unitBefore);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                info.AddValue("TargetId", undoRedoTargetId);
                // Stored as int to match the reads in the deserialization constructor.
                info.AddValue("UnitBefore", (int)unitBefore);
                info.AddValue("UnitAfter", (int)unitAfter);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context);
                throw;
            }
        }
    }

     /// <summary>
    /// Command for handling undo redo for Path text Properties
    /// </summary>
    [Serializable]
    public class PathTextMirrorPropertyChangeCmd : ICommand, ISerializable
   { 
        /// <summary>
        /// Reference of the changed shape object.
        /// </summary>
        private IxtadorPathText changedShape;
        /// <summary>
        /// Snapshot of shape object before update.
        /// </summary>
        private IxtadorPathText shapeBeforeState;
        /// <summary>
        /// Snapshot of shape object after update.
        /// </summary>
        private IxtadorPathText shapeAfterState;
        /// <summary>
        /// Index of shape object in the layer.
        /// </summary>
        private Int32 shapeIndex;
        /// <summary>
        /// Index of layer that contains the shape.
        /// We need to retain this as document wont be collecting it.
        /// when collecting its properties and states.
        /// </summary>
        private Int32 layerIndex;
        /// <summary>
        /// Undo execution status.
        /// </summary>
        private Boolean undoExecuted = false;
        /// <summary>
        /// Undo redo target id.
        /// </summary>
        private Int32 undoRedoTargetId;
        /// <summary>
        /// Unique GUID of the project that this document belongs.
        /// </summary>
        private Int32 undoRedoScanProjectId;
        /// <summary>
        /// Flag to determine property reference are valid or not.
        /// </summary>
        /// <remarks>
        /// Reference to property may be lost after serialization and 
        /// deserialization is used.
        /// </remarks>
        private Boolean referenceMappingInvalid = false;
        /// <summary>
        /// Initializes PathTextMirrorPropertyChangeCmd instance
        /// </summary>
        /// <param name="undoRedoScanProjectId">Unique id of project in which the target object is loaded.</param>
        /// <param name="undoRedoTargetDocumentId">Unique id of the target document.</param>
        /// <param name="changedPathText">Reference of the changed path text.</param>
        /// <param name="snapshotOfShapeBeforeChange">Shape property of the path text
        /// before changes got applied.</param>
        /// <param name="shapeIndex">Index of the target text shape.</param>
        /// <param name="layerIndex">Index of layer that contains shape.</param>
        public PathTextMirrorPropertyChangeCmd(Int32 undoRedoScanProjectId,
             Int32 undoRedoTargetDocumentId, IxtadorPathText changedPathText, 
            IxtadorPathText snapshotOfShapeBeforeChange, Int32 shapeIndex, Int32 layerIndex)
        {
            this.undoRedoScanProjectId = undoRedoScanProjectId;
            undoRedoTargetId = undoRedoTargetDocumentId;

            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            changedShape = changedPathText;
            shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after state is cloned at construction time, so the changed shape must already
            // hold its new values when the command is created.
            shapeAfterState = changedPathText.Clone() as IxtadorPathText;
        }
        /// <summary>
        /// Initializes an instance of PathTextMirrorPropertyChangeCmd class
        /// </summary>
        /// <param name="info">System provided serialization info.</param>
        /// <param name="context">System provided serialization context.</param>
        protected PathTextMirrorPropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            shapeIndex = info.GetInt32("ShapeIndex");
            layerIndex = info.GetInt32("LayerIndex");
            // This key name must match the one written in GetObjectData; renaming it breaks
            // reloading of stored undo histories.
            undoRedoTargetId = info.GetInt32("ReDoReDoTargetId");
            undoRedoScanProjectId = info.GetInt32("UndoRedoScanProjectId");

            undoExecuted = info.GetBoolean("UndoExecuted");

            // The shape type is read once and used for both snapshots, so the before and after
            // states must be of the same shape type. The reads below must follow the exact order
            // written by GetObjectData: type, before state, after state.
            byte[] buffer = new byte[500000];
            buffer = (byte[])info.GetValue("ShapeProperties", buffer.GetType());

            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));
 

            // The first Int32 in the buffer is the shape type written by GetObjectData; reading
            // anything else first would shift every later field.
            IxtadorShapeType shapeType = (IxtadorShapeType)binaryReader.ReadInt32();
            shapeBeforeState = ShapeFactory.CreateShape(shapeType) as IxtadorPathText;

            // Before state is read first because GetObjectData writes it first; swapping these two
            // calls would swap undo and redo.
            shapeBeforeState.Deserialize(binaryReader, IxtadorVersion.LatestVersion);

            shapeAfterState = ShapeFactory.CreateShape(shapeType) as IxtadorPathText;
            shapeAfterState.Deserialize(binaryReader, IxtadorVersion.LatestVersion);

            // Live references are not part of the stored data, so the first Undo or Redo after
            // reload must look the shape up again by document id, layer index and shape index.
            referenceMappingInvalid = true;
        }
        /// <summary>
        /// Command implementation for undo action.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented object.</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // get the document from the target id to find the fitting shape
            A.IScanProjectContext project = null; // TP-DNA015668

            // object needs to be resetted after usage for serialization, but it is needed after deserialization for the
            // associative path text options
            // TP-DNA074182 - preserved asscociativity config before changing path (for associative text)
            IxtadorLayer layer = null;
            Boolean associativity = false;
            IxtadorShape path = null;

            try
            {
                // Runs only once after deserialization. The layer and shape indices must still
                // point at the same path text, otherwise the wrong shape is restored or the cast
                // yields null.
                if (referenceMappingInvalid)
                {
                    //obtaining target type is document.
                    referenceMappingInvalid = false;

                    // The project is only resolved on this remapping path, so on a command that
                    // was never stored project stays null and the serial number state update below
                    // does nothing.
                    project = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);

                    // get layer first.          
                    layer =
                        ((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];

                    // get shape, then continue as usual
                    changedShape = layer.ShapeList[shapeIndex] as IxtadorPathText;

                    referenceMappingInvalid = false;
                }

                // Undo only acts when the command is in the done state; a second Undo in a row
                // changes nothing. The flag is stored with the history, so the state survives a
                // reload.
                if (!undoExecuted)
                {
                    undoExecuted = true;

                    // preserve associativity setting before copying
                    // TP-DNA074182
                    associativity = changedShape.Associativity;
                    // Associativity and path are captured before Copy, because Copy overwrites
                    // them with the snapshot's values.
                    path = changedShape.Path;

                    // we copy the data previously saved to the shape
                    changedShape.Copy(shapeBeforeState);

                    // and reapply the old setting again
                    ApplyAssociativPathText(shapeBeforeState, changedShape, associativity, path);

                    UpdateSMXGlobalSerializationState(project);
                }

            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider, project, layer, associativity, path);
                throw;
            }

        }

        /// <summary>
        /// Command implementation for redo action.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented object.</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // get the document from the target id to find the fitting shape
            A.IScanProjectContext project = null; // TP-DNA015668

            IxtadorLayer layer = null;
            Boolean associativity = false;
            IxtadorShape path = null;

            try
            {
                // Same remapping as in Undo; needed when Redo is the first call after the history
                // was reloaded.
                if (referenceMappingInvalid)
                {
                    //obtaining target type is document.
                    referenceMappingInvalid = false;

                    project = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);

                    // get layer first.          
                    layer =
                        ((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];

                    // get shape, then continue as usual
                    changedShape = layer.ShapeList[shapeIndex] as IxtadorPathText;

                    referenceMappingInvalid = false;
                }

                // Redo only acts after an Undo; calling it on a command that is already in the
                // done state changes nothing.
                if (undoExecuted)
                {
                    undoExecuted = false;

                    // preserve associativity setting before copying
                    // TP-DNA074182
                    associativity = changedShape.Associativity;
                    // Captured before Copy for the same reason as in Undo: the live associativity
                    // and path must win over the snapshot's.
                    path = changedShape.Path;

                    // we copy the data previously saved to the shape
                    changedShape.Copy(shapeAfterState);

                    // and reapply the old setting again
                    ApplyAssociativPathText(shapeAfterState, changedShape, associativity, path);

                    UpdateSMXGlobalSerializationState(project);
                }

            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider, project, layer, associativity, path);
                throw;
            }
        }
        /// <summary>
        /// Sets additional associativity properties
        /// </summary>
        /// <param name="associativity">associativity flag of the path text</param>
        private static void ApplyAssociativPathText(IxtadorPathText cloneFrom, IxtadorPathText cloneTo, Boolean associativity, IxtadorShape path)
        {
            try
            {
                // The captured associativity of the live shape is applied, not the snapshot's, so
                // undo and redo never toggle associativity.
                cloneTo.Associativity = associativity;

                // A non-associative text gets its own clone of the snapshot path so it does not
                // share a path object with the snapshot, which is reused by later undo and redo
                // calls.
                if (!cloneTo.Associativity)
                    // We don't know if the serialized path is still valid. It might not, so we must
                    // clone the path
                    cloneTo.Path = cloneFrom.Path.Clone();
                else
                    // Set the existing path of the text, since we know it has not been changed
                    // Otherwise we would overwrite it by undo or redo
                    cloneTo.Path = path;

                // TP-DNA- DNA077340 - Text update when path edited in Vector mode was observed.
                cloneTo.InvalidateLoadedData();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, cloneFrom, cloneTo, associativity, path);
                throw;
            }
        }
        /// <summary>
        /// Updates SMX global serialization state.
        /// </summary>
        /// <param name="project">Scan project instance owning the document.</param>
        private void UpdateSMXGlobalSerializationState(A.IScanProjectContext project)
        {
            IxtadorPathText beforeShape = null;
            IxtadorPathText afterShape = null;
            TextProperties beforeProperty = default(TextProperties);
            TextProperties afterProperty = default(TextProperties);

            try
            {
                // Project is null unless the references were remapped after a reload, in which
                // case no update is made here.
                if (project != null)
                {
                    beforeShape = shapeBeforeState;
                    afterShape = shapeAfterState;

                    if (beforeShape != null && afterShape != null)
                    {
                        beforeProperty = beforeShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                        afterProperty = afterShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

                        // The serial number variables are refreshed when the dynamic flag differs
                        // between before and after, or when either side supports serialization; a
                        // change that touches neither leaves them as they are.
                        if (beforeProperty.IsDynamic != afterProperty.IsDynamic ||
                            (beforeProperty.IsSerializationSupport || afterProperty.IsSerializationSupport))
                            project.SerialNumberServices.UpdateSerializationVariableStates();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, project, beforeShape, afterShape, beforeProperty, afterProperty);
                throw;
            }
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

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
            BinaryWriter writer = null;
            byte[] buffer = null;

            try
            {
            info.AddValue("ShapeIndex", shapeIndex);
            info.AddValue("LayerIndex", layerIndex);
            info.AddValue("ReDoReDoTargetId", undoRedoTargetId);
            info.AddValue("UndoRedoScanProjectId", undoRedoScanProjectId);
            info.AddValue("UndoExecuted", undoExecuted);

            // Layout of the buffer: Int32 shape type of the before state, then the before state,
            // then the after state, all at the latest format version. The constructor reads it
            // back in this order.
            MemoryStream stream = new MemoryStream();
            writer = new BinaryWriter(stream);

            // Shape type is also written to allow proper deserialization.
            writer.Write((Int32)shapeBeforeState.ShapeType);
            shapeBeforeState.Serialize(writer,IxtadorVersion.LatestVersion);
            shapeAfterState.Serialize(writer,IxtadorVersion.LatestVersion);
            // Flush before ToArray so everything the writer buffered is in the stream.
            writer.Flush();

            buffer = stream.ToArray();

            info.AddValue("ShapeProperties", buffer, buffer.GetType());

            writer.Close();
            stream.Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context, writer, buffer);
                throw;
            }
        }
    }
   
     /// <summary>
    /// Command for handling undo redo for TextShape Properties
    /// </summary>
    [Serializable]
    public class TextShapePropertyChangeCmd : ICommand, ISerializable
   { 
        /// <summary>
        /// Reference of the changed shape object.
        /// </summary>
        private IxtadorShape changedShape;
        /// <summary>
        /// Snapshot of shape object before update.
        /// </summary>
        private IxtadorShape shapeBeforeState;
        /// <summary>
        /// Snapshot of shape object after update.
        /// </summary>
        private IxtadorShape shapeAfterState;
        /// <summary>
        /// Index of shape object in the layer.
        /// </summary>
        private Int32 shapeIndex;
        /// <summary>
        /// Index of layer that contains the shape.
        /// We need to retain this as document wont be collecting it.
        /// when collecting its properties and states.
        /// </summary>
        private Int32 layerIndex;
        /// <summary>
        /// Undo execution status.
        /// </summary>
        private Boolean undoExecuted = false;
        /// <summary>
        /// Undo redo target id.
        /// </summary>
        private Int32 undoRedoTargetId;
           /// <summary>
        /// Unique GUID of the project that this document belongs.
        /// </summary>
        private Int32 undoRedoScanProjectId;
       /// <summary>
        /// Flag to determine property reference are valid or not.
        /// </summary>
        /// <remarks>
        /// Reference to property may be lost after serialization and 
        /// deserialization is used.
        /// </remarks>
        private Boolean referenceMappingInvalid = false;
        /// <summary>
        /// Initializes TextShapePropertyChangeCmd instance
        /// </summary>
        /// <param name="undoRedoScanProjectId">Unique id of project in which the target object is loaded.</param>
        /// <param name="undoRedoTargetDocumentId">Unique id of the target document.</param>
        /// <param name="changedTextShape">Reference of the changed text shape object.</param>
        /// <param name="snapshotOfShapeBeforeChange">Shape property of the text shape
        /// before changes got applied.</param>
        /// <param name="shapeIndex">Index of the target text shape.</param>
        /// <param name="layerIndex">Index of layer that contains shape.</param>
        internal TextShapePropertyChangeCmd(Int32 undoRedoScanProjectId, 
            Int32 undoRedoTargetDocumentId, IxtadorShape changedTextShape, 
            IxtadorShape snapshotOfShapeBeforeChange, Int32 shapeIndex, Int32 layerIndex)
        {
            this.undoRedoScanProjectId = undoRedoScanProjectId;
            undoRedoTargetId = undoRedoTargetDocumentId;

            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            changedShape = changedTextShape;
            shapeBeforeState = snapshotOfShapeBeforeChange;
            shapeAfterState = changedTextShape.Clone();
        }
        /// <summary>
        /// Initializes an instance of TextShapePropertyChangeCmd class
        /// </summary>
        /// <param name="info">System provided serialization info.</param>
        /// <param name="context">System provided serialization context.</param>
        protected TextShapePropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            shapeIndex = info.GetInt32("ShapeIndex");
            layerIndex = info.GetInt32("LayerIndex");
            undoRedoTargetId = info.GetInt32("ReDoReDoTargetId");
            undoRedoScanProjectId = info.GetInt32("UndoRedoScanProjectId");

            undoExecuted = info.GetBoolean("UndoExecuted");

            // The paged stream is rebuilt from chunks named shapeproperties0 to
            // shapepropertiesN-1; "StreamByteCount" holds the number of chunks, not a byte count.
            PagedMemoryStream stream = new PagedMemoryStream();
            int bytesRead = info.GetInt32("StreamByteCount");
            for (int ii = 0; ii < bytesRead;
                ii += 1)
            {
                // Invariant culture keeps the key names identical to those written by
                // GetObjectData regardless of the machine's locale.
                byte[] buffer = (byte[])info.GetValue("shapeproperties"
                     + ii.ToString(System.Globalization.CultureInfo.InvariantCulture),
                     typeof(byte[]));
                stream.Write(buffer, 0, buffer.Length);
            }
            // Set position to beginning of stream so that it can be read
            // by the BinaryReader
            stream.Seek(0, SeekOrigin.Begin);

            BinaryReader binaryReader = new BinaryReader(stream);
 

            // Both snapshots are created with this one type, so before and after must share a
            // shape type.
            IxtadorShapeType shapeType = (IxtadorShapeType)binaryReader.ReadInt32();
            shapeBeforeState =
                ShapeFactory.CreateShape(shapeType);

            shapeBeforeState.Deserialize(binaryReader,IxtadorVersion.LatestVersion);

            shapeAfterState = ShapeFactory.CreateShape(shapeType);
            shapeAfterState.Deserialize(binaryReader,IxtadorVersion.LatestVersion);

            referenceMappingInvalid = true;

            binaryReader.Close();
            stream.Close();
        }
        /// <summary>
        /// Updates SMX global serialization state.
        /// </summary>
        /// <param name="project">Scan project instance owning the document.</param>
        private void UpdateSMXGlobalSerializationState(A.IScanProjectContext project)
        {
            IxtadorText beforeText = null;
            IxtadorText afterText = null;
            TextProperties beforeProperty = default(TextProperties);
            TextProperties afterProperty = default(TextProperties);

            try
            {
                if (project != null)
                {
                    // Only IxtadorText shapes carry the text properties checked here; for any other
                    // shape type no update is made.
                    beforeText = shapeBeforeState as IxtadorText;
                    afterText = shapeAfterState as IxtadorText;

                    if (beforeText != null && afterText != null)
                    {
                        beforeProperty = beforeText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                        afterProperty = afterText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

                        // Refresh when the dynamic flag differs, or when either state supports
                        // serialization.
                        if (beforeProperty.IsDynamic != afterProperty.IsDynamic ||
                            (beforeProperty.IsSerializationSupport || afterProperty.IsSerializationSupport))
                            project.SerialNumberServices.UpdateSerializationVariableStates();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, project, beforeText, afterText, beforeProperty, afterProperty);
                throw;
            }
        }

        /// <summary>
        /// Command implementation for undo action.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented object.</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext project = null;

            IxtadorLayer layer=null;

            try
            {
                // Runs only on the first Undo or Redo after reload; the indices must still address
                // the same text shape.
                if (referenceMappingInvalid)
                {
                    //obtaining target type is document.
                    referenceMappingInvalid = false;

                    project = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);

                    // get layer first.          
                    layer =
                        ((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];

                    // get shape, then continue as usual
                    changedShape = layer.ShapeList[shapeIndex];

                    referenceMappingInvalid = false;
                }

                // A repeated Undo without a Redo in between does nothing.
                if (!undoExecuted)
                {
                    undoExecuted = true;
                    // Copy writes the snapshot's values into the live shape; the snapshot object
                    // itself stays owned by this command and is reused.
                    changedShape.Copy(shapeBeforeState);

                    UpdateSMXGlobalSerializationState(project);
                }

            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider, project, layer);
                throw;
            }

        }

        /// <summary>
        /// Command implementation for redo action.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented object.</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext project=null;

            IxtadorLayer layer=null;

            try
            {
                if (referenceMappingInvalid)
                {
                    //obtaining target type is document.
                    referenceMappingInvalid = false;

                    project = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(undoRedoScanProjectId);

                    // get layer first.          
                    layer =
                        ((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];

                    // get shape, then continue as usual
                    changedShape = layer.ShapeList[shapeIndex];

                    referenceMappingInvalid = false;
                }

                // A Redo without a preceding Undo does nothing.
                if (undoExecuted)
                {
                    undoExecuted = false;
                    changedShape.Copy(shapeAfterState);
                    
                    UpdateSMXGlobalSerializationState(project);
                }

            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider, project, layer);
                throw;
            }
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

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
            PagedMemoryStream stream = null;
            BinaryWriter writer = null;
            System.Collections.Generic.IList<byte[]> allBuffers = null;
            int ii = 0;

            try
            {
            info.AddValue("ShapeIndex", shapeIndex);
            info.AddValue("LayerIndex", layerIndex);
            info.AddValue("ReDoReDoTargetId", undoRedoTargetId);
            // Key names here are part of the stored history format and must match the
            // deserialization constructor.
            info.AddValue("UndoRedoScanProjectId",undoRedoScanProjectId);
            info.AddValue("UndoExecuted", undoExecuted);

            stream = new PagedMemoryStream();
            writer = new BinaryWriter(stream);

            // Shape type is also written to allow proper deserialization.
            writer.Write((Int32)shapeBeforeState.ShapeType );
            shapeBeforeState.Serialize(writer,IxtadorVersion.LatestVersion);
            shapeAfterState.Serialize(writer,IxtadorVersion.LatestVersion);
            writer.Flush();

                //Make sure to retreive all the data of a paged memory stream to serialize
                //otherwise the missing part is very likely to be a spiral offset.
            allBuffers = stream.GetDataChunks();
            // The count of chunks is stored under this key; the constructor loops over exactly
            // this many.
            info.AddValue("StreamByteCount", allBuffers.Count);
            for(ii = 0;ii < allBuffers.Count;ii+=1)
            {
                // Chunk keys are numbered with invariant culture so the constructor can rebuild
                // the same names.
                info.AddValue("shapeproperties"
                     + ii.ToString(System.Globalization.CultureInfo.InvariantCulture),
                     allBuffers[ii],typeof(byte[]));
            }

            writer.Close();
            stream.Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context, stream, writer, allBuffers, ii);
                throw;
            }
        }
   }
    /// <summary>
    /// Command for handling undo redo for hatch type shapes.
    /// </summary>
    [Serializable]
        
    class HatchShapePropertyChangeCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Snapshot of shape object before update.
        /// </summary>
        private IxtadorHatch shapeBeforeState;
        /// <summary>
        /// Snapshot of shape object after update.
        /// </summary>
        private IxtadorHatch shapeAfterState;
        /// <summary>
        /// Index of shape object in the layer.
        /// </summary>
        private Int32 shapeIndex;
        /// <summary>
        /// Index of layer that contains the shape.
        /// We need to retain this as document wont be collecting it.
        /// when collecting its properties and states.
        /// </summary>
        private Int32 layerIndex;
        /// <summary>
        /// Undo redo target id.
        /// </summary>
        private Int32 undoRedoTargetId;

        /// <summary>
        /// Initializes HatchShapePropertyChangeCmd instance
        /// </summary>
        /// <param name="undoRedoTargetDocumentId">Unique id of the target document.</param>
        /// <param name="changedHatchShape">Reference of the changed hatch shape object.</param>
        /// <param name="snapshotOfShapeBeforeChange">Shape property of the text shape
        /// before changes got applied.</param>
        /// <param name="shapeIndex">Index of the target text shape.</param>
        /// <param name="layerIndex">Index of layer that contains shape.</param>
        public HatchShapePropertyChangeCmd(Int32 undoRedoTargetDocumentId, IxtadorHatch changedHatchShape, 
            IxtadorHatch snapshotOfShapeBeforeChange, Int32 shapeIndex, Int32 layerIndex)
        {
            this.undoRedoTargetId = undoRedoTargetDocumentId;

            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after state is cloned now, so the hatch must already hold its new settings when
            // the command is built.
            this.shapeAfterState = (IxtadorHatch)changedHatchShape.Clone();
        }
        /// <summary>
        /// Protected Initializes constructor HatchShapeChangeCmd instance.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected HatchShapePropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            shapeIndex = info.GetInt32("ShapeIndex");
            layerIndex = info.GetInt32("LayerIndex");
            undoRedoTargetId = info.GetInt32("ReDoReDoTargetId");

            // The hatch buffer layout matches GetObjectData: type, before state, after state.
            byte[] buffer = new byte[200000];
            buffer = (byte[])info.GetValue("ShapeProperties", buffer.GetType());

            BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));

            IxtadorShapeType shapeType = (IxtadorShapeType)binaryReader.ReadInt32();
            shapeBeforeState =
                (IxtadorHatch)ShapeFactory.CreateShape(shapeType);

            this.shapeBeforeState.Deserialize(binaryReader,IxtadorVersion.LatestVersion);

            this.shapeAfterState = (IxtadorHatch)ShapeFactory.CreateShape(shapeType);
            this.shapeAfterState.Deserialize(binaryReader,IxtadorVersion.LatestVersion);
        }
        /// <summary>
        /// Undo ICommand implementation
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented document object.</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
           try
            {
                // The target is looked up by indices on every call, so the layer and shape at
                // these indices must still be the same hatch; the cast throws if not.
                IxtadorHatch targetHatch =
                (IxtadorHatch)((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).
                LayerList[layerIndex].ShapeList[shapeIndex];

                // Patterns are cleared first so the snapshot's patterns replace the current ones
                // rather than being added to them.
                targetHatch.ClearHatchPatterns();

                // Only the pattern list is restored; other hatch properties are left as they are.
                targetHatch.AddHatchPatterns(shapeBeforeState.PatternList);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }
        /// <summary>
        /// Redo ICommand implementation.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented document object.</param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                IxtadorHatch targetHatch =
                (IxtadorHatch)((Ixtador.Framework.Shapes.ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex].ShapeList[shapeIndex];
                targetHatch.ClearHatchPatterns();

                // Same replace order as Undo: clear, then add the after state's patterns.
                targetHatch.AddHatchPatterns(shapeAfterState.PatternList);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, undoRedoInfoProvider);
                throw;
            }
        }
        /// <summary>
        /// Execute ICommand implementation.
        /// </summary>
        /// <param name="undoRedoInfoProvider">Reference to IUndoRedoInfoProvider implemented document object</param>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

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

            BinaryWriter writer = null;
            byte[] buffer = null;
          try
          {

            info.AddValue("ShapeIndex", shapeIndex);
            info.AddValue("LayerIndex", layerIndex);
            info.AddValue("ReDoReDoTargetId", undoRedoTargetId);

            // Same buffer layout as the path text command: Int32 type, before state, after state.
            MemoryStream stream = new MemoryStream();
            writer = new BinaryWriter(stream);

            // Shape type is also written to allow proper deserialization.
            writer.Write((Int32)shapeBeforeState.ShapeType);
            shapeBeforeState.Serialize(writer,IxtadorVersion.LatestVersion);
            shapeAfterState.Serialize(writer,IxtadorVersion.LatestVersion);
            // Flush so the buffered bytes reach the stream before ToArray.
            writer.Flush();

            buffer = stream.ToArray();

            info.AddValue("ShapeProperties", buffer, buffer.GetType());

            writer.Close();
            stream.Dispose();
          }
            catch (Exception ex)
            {
                Logger.Log(ex, this, info, context, writer, buffer);
                throw;
            }
        }
    }
}
