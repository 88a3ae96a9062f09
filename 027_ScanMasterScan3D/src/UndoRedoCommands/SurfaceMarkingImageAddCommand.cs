/*
 * Records inserting a surface marking model into an observable list that the undo/redo provider
 * looks up by id. Redo inserts the stored model at the stored index, and Undo takes back whatever
 * sits at that index and removes it, so the list must be in the same state between the two calls.
 * Execute leaves the list alone. For persistence the index and id are stored as ints and the model
 * as a byte blob from its own Serialize. The private constructor reads that blob back, picking the
 * concrete subclass from its leading Int32.
 */
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Project;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ThreeDCore;

namespace ScanMaster.Scan3D.UndoRedoCommands
{
    [Serializable]
    public sealed class SurfaceMarkingImageAddCommand : ICommand, ISerializable
    {
        SurfaceMarkingModelData surfaceMarkingModelData;
        int surfaceMarkingModelIndex;
        /// <summary>
        /// Must resolve to an ObservableCollection&lt;SurfaceMarkingModelData&gt;, otherwise the
        /// casts in Redo and Undo throw InvalidCastException.
        /// </summary>
        int undoRedoTargetId;

        public SurfaceMarkingImageAddCommand(int undoRedoTargetListId,
                                             SurfaceMarkingModelData surfaceMarkingModelData,
                                             int surfaceMarkingModelIndex)
        {
            this.undoRedoTargetId = undoRedoTargetListId;
            this.surfaceMarkingModelData = surfaceMarkingModelData;
            this.surfaceMarkingModelIndex = surfaceMarkingModelIndex;
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)

        {
            // Insert shifts items at and after the index up by one, so [A, B] with index 1 becomes
            // [A, X, B]; an index above Count throws ArgumentOutOfRangeException.
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.
                                                                                              GetTargetById(this.undoRedoTargetId);

            surfaceMarkingModelDataList.Insert(surfaceMarkingModelIndex, surfaceMarkingModelData);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.
                                                                                          GetTargetById(this.undoRedoTargetId);

            // Reassigns the field to the list's current item so the next Redo inserts that exact
            // instance.
            surfaceMarkingModelData = surfaceMarkingModelDataList[surfaceMarkingModelIndex];

            surfaceMarkingModelDataList.RemoveAt(surfaceMarkingModelIndex);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("surfaceMarkingModelIndex", surfaceMarkingModelIndex);
            info.AddValue("undoRedoTargetId", undoRedoTargetId);

            using (var memoryStream = new MemoryStream())
            {
                var binaryWriter = new BinaryWriter(memoryStream);
                // Written with ScanProject.LatestVersion and read back with the same constant in
                // the private constructor below.
                surfaceMarkingModelData.Serialize(binaryWriter, ScanProject.LatestVersion);
                binaryWriter.Flush();

                // The Flush above puts all written bytes into the stream before ToArray copies
                // them.
                var bufferArray = memoryStream.ToArray();
                info.AddValue("surfaceMarkingModelData", bufferArray, bufferArray.GetType());
                binaryWriter.Close();
            }
        }

        private SurfaceMarkingImageAddCommand(SerializationInfo info, StreamingContext context)
        {
            surfaceMarkingModelIndex = info.GetInt32("surfaceMarkingModelIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");

            byte[] temp = new byte[0];
            temp = (byte[])info.GetValue("surfaceMarkingModelData", temp.GetType());

            BinaryReader br1 = new BinaryReader(new MemoryStream(temp));

            // Reads the first four bytes as the method, so Deserialize continues after them.
            var surfaceMarkingMethod = (SurfaceMarkingMethod)br1.ReadInt32();

            surfaceMarkingModelData = null;
            switch (surfaceMarkingMethod)
            {
                case SurfaceMarkingMethod.Projection:
                    surfaceMarkingModelData = new ProjectionModelData();
                    break;
                case SurfaceMarkingMethod.Wrapping:
                    surfaceMarkingModelData = new WrappingModelData();
                    break;
            }

            // Any method other than Projection or Wrapping leaves the model null, and this call then
            // throws.
            surfaceMarkingModelData.Deserialize(br1, ScanProject.LatestVersion);

        }


    }
}
