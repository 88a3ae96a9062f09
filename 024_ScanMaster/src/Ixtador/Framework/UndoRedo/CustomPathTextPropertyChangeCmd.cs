using System;
using System.Linq;

using System.Runtime.Serialization;
using System.Security.Permissions;
using System.IO;

using Ixtador.Framework.Factory;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Shapes;
using ScanMaster;
using ScanMaster.Data.Project;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undo record for a property change on a path text shape. It keeps full before and after
    /// snapshots and finds the live shape again by document, layer and shape index, so the indices
    /// must still point at the same shape when it runs.
    /// </summary>
    [Serializable()]
    public class CustomPathTextPropertyChangeCmd : ICommand, ISerializable
    {
        private IxtadorPathText changedShape;

        private IxtadorPathText shapeBeforeState;
        private IxtadorPathText shapeAfterState;

        private Int32 shapeIndex;
        private Int32 layerIndex;
        private bool undoExecuted;

        private int undoRedoTargetId;
        private int undoRedoScanProjectId;

        private bool referenceMappingInvalid;

        public CustomPathTextPropertyChangeCmd(int undoRedoScanProjectId,
            int undoRedoTargetDocumentId,
            IxtadorPathText changedPathText,
            IxtadorPathText snapshotOfShapeBeforeChange,
            Int32 shapeIndex,
            Int32 layerIndex)
        {
            this.undoRedoScanProjectId = undoRedoScanProjectId;
            this.undoRedoTargetId = undoRedoTargetDocumentId;

            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;

            this.changedShape = changedPathText;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The after-state is cloned here, so the command must be created after the change has
            // already been applied to changedPathText.
            this.shapeAfterState = (IxtadorPathText)changedPathText.Clone();
        }

        protected CustomPathTextPropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones written in GetObjectData.
            shapeIndex = info.GetInt32("ShapeIndex");
            layerIndex = info.GetInt32("LayerIndex");
            undoRedoTargetId = info.GetInt32("UndoRedoTargetId");
            undoRedoScanProjectId = info.GetInt32("TargetProjectId");
            undoExecuted = info.GetBoolean("UndoExecuted");

            byte[] serializedShapes = new byte[84];

            serializedShapes = (byte[])info.GetValue("SerializedShapes", serializedShapes.GetType());

            BinaryReader br = new BinaryReader(new MemoryStream(serializedShapes));

            // The shape type is stored once and both snapshots are built from it, so the before
            // and after states must be the same shape type.
            IxtadorShapeType shapeType = (IxtadorShapeType)br.ReadInt32();

            shapeBeforeState = (IxtadorPathText)ShapeFactory.CreateShape(shapeType);
            // The before-state is read ahead of the after-state, in the same order GetObjectData
            // writes them.
            shapeBeforeState.Deserialize(br, Framework.IxtadorVersion.LatestVersion);

            shapeAfterState = (IxtadorPathText)ShapeFactory.CreateShape(shapeType);
            shapeAfterState.Deserialize(br, Framework.IxtadorVersion.LatestVersion);

            // The live shape reference is not saved, so the first Undo or Redo after loading has
            // to look it up again by index.
            referenceMappingInvalid = true;
        }

        /// <summary>
        /// The text copied from a snapshot keeps the live shape's associativity flag. When it is
        /// not associative, it gets its own clone of the snapshot path, so later edits leave the
        /// snapshot alone. When it is associative, it stays on the path it had before the copy.
        /// </summary>
        private static void ExecuteOperation(IxtadorPathText beforeState, IxtadorPathText afterState, bool currentAssociativeFlag, IxtadorShape currentPath)
        {
            afterState.Associativity = currentAssociativeFlag;

            if (!afterState.Associativity)
            {
                afterState.Path = beforeState.Path.Clone();
            }
            else
            {
                afterState.Path = currentPath;
            }

            // Cached data is dropped because the path may now differ from the one it was built
            // for.
            afterState.InvalidateLoadedData();
        }

        /// <summary>
        /// Refreshes the serial number variable states when IsDynamic differs between the two
        /// states or either state supports serialization. Does nothing when scanProject is null.
        /// </summary>
        private void UpdateTextStates(A.IScanProjectContext scanProject)
        {
            IxtadorPathText stateBeforeChange, stateAfterChange;
            TextProperties textPropertiesBefore, textPropertiesAfter;

            if (scanProject != null)
            {
                stateBeforeChange = shapeBeforeState;
                stateAfterChange = shapeAfterState;

                if (object.ReferenceEquals(stateBeforeChange, null) || object.ReferenceEquals(stateAfterChange, null))
                {
                    return;
                }

                textPropertiesBefore = stateBeforeChange.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                textPropertiesAfter = stateAfterChange.Extender.GetProperty<TextProperties >(TextProperties.PropertyName);

                if (textPropertiesBefore.IsDynamic != textPropertiesAfter.IsDynamic ||
                    textPropertiesBefore.IsSerializationSupport ||
                    textPropertiesAfter.IsSerializationSupport)
                {
                    scanProject.SerialNumberServices.UpdateSerializationVariableStates();
                }
            }
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext scanProject = null;
            IxtadorLayer layer = null;

            bool associativityState = false;
            IxtadorShape currentPath = null;

            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;

                scanProject = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(this.undoRedoScanProjectId);
                layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                changedShape = (IxtadorPathText)layer.ShapeList[shapeIndex];

                referenceMappingInvalid = false;
            }

            // undoExecuted stops a second Undo in a row from reapplying the before-state; Redo
            // clears it.
            if (!undoExecuted)
            {
                undoExecuted = true;

                // The associativity and path are read before Copy overwrites them, so
                // ExecuteOperation can put them back.
                associativityState = changedShape.Associativity;
                currentPath = changedShape.Path;

                changedShape.Copy(shapeBeforeState);
                ExecuteOperation(shapeBeforeState, changedShape, associativityState, currentPath);

                UpdateTextStates(scanProject);
            }
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            A.IScanProjectContext scanProject = null;
            IxtadorLayer layer = null;

            bool associativityState = false;
            IxtadorShape currentPath = null;


            if (referenceMappingInvalid)
            {
                referenceMappingInvalid = false;

                scanProject = (A.IScanProjectContext)undoRedoInfoProvider.GetTargetById(this.undoRedoScanProjectId);
                layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).LayerList[layerIndex];
                changedShape = (IxtadorPathText)layer.ShapeList[shapeIndex];

                referenceMappingInvalid = false;
            }

            if (undoExecuted)
            {
                undoExecuted = false;

                associativityState = changedShape.Associativity;
                currentPath = changedShape.Path;

                changedShape.Copy(shapeAfterState);
                ExecuteOperation(shapeAfterState, changedShape, associativityState, currentPath);

                UpdateTextStates(scanProject);
            }
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// Both snapshots go into one byte blob: the shape type as Int32, then the before-state,
        /// then the after-state, both in the latest format.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(
          SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ShapeIndex", shapeIndex);
            info.AddValue("LayerIndex", layerIndex);
            info.AddValue("UndoRedoTargetId", undoRedoTargetId);
            info.AddValue("TargetProjectId", undoRedoScanProjectId);
            info.AddValue("UndoExecuted", undoExecuted);

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write((Int32)shapeBeforeState.ShapeType);
            shapeBeforeState.Serialize(bw, Framework.IxtadorVersion.LatestVersion);
            shapeAfterState.Serialize(bw, Framework.IxtadorVersion.LatestVersion);

            bw.Flush();

            byte[] shapeData = ms.ToArray();
            info.AddValue("SerializedShapes", shapeData, shapeData.GetType());

            bw.Close();
            ms.Close();
        }
    }



}
