using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Project;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace ScanMaster.Scan3D.UndoRedoCommands
{
    /// <summary>
    /// Undo step for a property change of a 3D engraving process, stored as full before and after
    /// snapshots that are copied into the live process (the undo target).
    /// </summary>
    [Serializable]
    public sealed class EngravingPropertyChangeCommand : ICommand, ISerializable
    {
        EngravingProcess engravingProcessBeforeState;
        EngravingProcess engravingProcessAfterState;

        int undoRedoTargetId;

        public EngravingPropertyChangeCommand(int undoRedoTargetId, EngravingProcess changedEngravingProcess, EngravingProcess snapshotOfEngravingProcessBeforeChange)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.engravingProcessBeforeState = snapshotOfEngravingProcessBeforeChange;
            // Cloned at once so that later edits to the live process do not change the saved
            // after state.
            this.engravingProcessAfterState = (EngravingProcess)changedEngravingProcess.Clone();
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((EngravingProcess)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId)).CopyFrom(engravingProcessAfterState);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((EngravingProcess)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId)).CopyFrom(engravingProcessBeforeState);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("undoRedoTargetId", undoRedoTargetId);

            using (var memoryStream = new MemoryStream())
            {
                var binaryWriter = new BinaryWriter(memoryStream);

                // The before and after states go into one blob back to back; the constructor
                // reads them in the same order.
                engravingProcessBeforeState.Serialize(binaryWriter, ScanProject.LatestVersion);
                engravingProcessAfterState.Serialize(binaryWriter, ScanProject.LatestVersion);

                binaryWriter.Flush();

                var bufferArray = memoryStream.ToArray();
                info.AddValue("engravingProcessBeforeAndAfterState", bufferArray, bufferArray.GetType());
                binaryWriter.Close();
            }
        }

        private EngravingPropertyChangeCommand(SerializationInfo info, StreamingContext context)
        {
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");

            byte[] temp = new byte[0];
            temp = (byte[])info.GetValue("engravingProcessBeforeAndAfterState", temp.GetType());

            BinaryReader reader = new BinaryReader(new MemoryStream(temp));
            this.engravingProcessBeforeState = new EngravingProcess();
            this.engravingProcessBeforeState.Deserialize(reader, ScanProject.LatestVersion);
            this.engravingProcessAfterState = new EngravingProcess();
            this.engravingProcessAfterState.Deserialize(reader, ScanProject.LatestVersion);
        }
    }
}
