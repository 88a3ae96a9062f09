/*
 * Records removing a shape entry from an observable list resolved by id through the undo/redo
 * provider. Redo removes at the stored index and Undo inserts the kept shape back there. Execute
 * does nothing. For serialization the shape is stored as bytes from its own Serialize, and the
 * private constructor rebuilds it as a SurfaceMarkingShapeData directly, with no leading type
 * value like the model commands use.
 */
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Project;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace ScanMaster.Scan3D.UndoRedoCommands
{
    [Serializable]
    public class SurfaceMarkingShapeDeleteCommand : ICommand, ISerializable
    {
        int undoRedoTargetId;
        int removeShapeIndex;
        /// <summary>
        /// The shape Undo reinserts; the same instance is kept across repeated Undo and Redo.
        /// </summary>
        SurfaceMarkingShapeData deletedSurfaceMarkingShapeData;

        public SurfaceMarkingShapeDeleteCommand(int undoRedoTargetListId, int removeShapeIndex, SurfaceMarkingShapeData surfaceMarkingShapeData)
        {
            this.undoRedoTargetId = undoRedoTargetListId;
            this.removeShapeIndex = removeShapeIndex;
            this.deletedSurfaceMarkingShapeData = surfaceMarkingShapeData;
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingShapeDataList = (ObservableCollection<SurfaceMarkingShapeData>)undoRedoInfoProvider.
                              GetTargetById
                              (this.undoRedoTargetId);
            // Throws ArgumentOutOfRangeException when the index is not below Count, for instance
            // if the list changed after this command was recorded.
            surfaceMarkingShapeDataList.RemoveAt(removeShapeIndex);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingShapeDataList = (ObservableCollection<SurfaceMarkingShapeData>)undoRedoInfoProvider.
                              GetTargetById
                              (this.undoRedoTargetId);
            surfaceMarkingShapeDataList.Insert(removeShapeIndex, deletedSurfaceMarkingShapeData);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("undoRedoTargetId", undoRedoTargetId);
            info.AddValue("removeShapeIndex", removeShapeIndex);

            // Serializes with ScanProject.LatestVersion, matching the version the constructor
            // passes to Deserialize.
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            deletedSurfaceMarkingShapeData.Serialize(binaryWriter, ScanProject.LatestVersion);
            binaryWriter.Flush();
            var bufferArray = memoryStream.ToArray();
            info.AddValue("deletedSurfaceMarkingShape", bufferArray, bufferArray.GetType());
            binaryWriter.Close();
            memoryStream.Close();
        }

        private SurfaceMarkingShapeDeleteCommand(SerializationInfo info, StreamingContext context)
        {
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");
            removeShapeIndex = info.GetInt32("removeShapeIndex");
            byte[] temp = new byte[0];
            temp = (byte[])info.GetValue("deletedSurfaceMarkingShape", temp.GetType());
            BinaryReader br1 = new BinaryReader(new MemoryStream(temp));
            // Always builds a plain SurfaceMarkingShapeData; no type value is read before
            // Deserialize.
            this.deletedSurfaceMarkingShapeData = new SurfaceMarkingShapeData();
            this.deletedSurfaceMarkingShapeData.Deserialize(br1,ScanProject.LatestVersion);
        }
    }
}
