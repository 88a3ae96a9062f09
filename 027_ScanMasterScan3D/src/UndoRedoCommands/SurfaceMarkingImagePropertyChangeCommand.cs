/*
 * Records a property change on a surface marking model that stays in place in an observable list.
 * The constructor receives a snapshot taken before the change and clones the changed model as the
 * after state. Redo and Undo look up the item at the stored index and Copy the after or before
 * state into it. Execute does nothing. Serialization writes both states back to back into one byte
 * array, and the private constructor reads them in that order, each prefixed by its method Int32.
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
    public sealed class SurfaceMarkingImagePropertyChangeCommand : ICommand, ISerializable
    {
        /// <summary>
        /// Holds the list item last touched; it is not serialized, and Redo and Undo refetch it
        /// before each use, so its prior value never affects their result.
        /// </summary>
        SurfaceMarkingModelData changedSurfaceMarkingModel;
        SurfaceMarkingModelData surfaceMarkingModelBeforeState;
        SurfaceMarkingModelData surfaceMarkingModelAfterState;

        int surfaceMarkingModelIndex;
        int undoRedoTargetId;

        public SurfaceMarkingImagePropertyChangeCommand(int undoRedoTargetListId,
                                                        SurfaceMarkingModelData changedSurfaceMarkingModel,
                                                        SurfaceMarkingModelData snapshotOfSurfaceMarkingModelBeforeChange,
                                                        int surfaceMarkingModelIndex)
        {
            this.undoRedoTargetId = undoRedoTargetListId;
            this.surfaceMarkingModelIndex = surfaceMarkingModelIndex;
            this.changedSurfaceMarkingModel = changedSurfaceMarkingModel;
            this.surfaceMarkingModelBeforeState = snapshotOfSurfaceMarkingModelBeforeChange;
            // The after state is taken from Clone at construction time, and Redo copies from this
            // object rather than from the live model.
            this.surfaceMarkingModelAfterState = changedSurfaceMarkingModel.Clone();
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId);
            this.changedSurfaceMarkingModel = surfaceMarkingModelDataList[surfaceMarkingModelIndex];
            // The list entry itself is never replaced; Copy is called on the existing item with
            // the stored state.
            this.changedSurfaceMarkingModel.Copy(surfaceMarkingModelAfterState);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId);
            this.changedSurfaceMarkingModel = surfaceMarkingModelDataList[surfaceMarkingModelIndex];
            this.changedSurfaceMarkingModel.Copy(surfaceMarkingModelBeforeState);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("surfaceMarkingModelIndex", surfaceMarkingModelIndex);
            info.AddValue("undoRedoTargetId", undoRedoTargetId);

            using (var memoryStream = new MemoryStream())
            {
                var binaryWriter = new BinaryWriter(memoryStream);

                // Order matters: the before state is written first, then the after state, and the
                // constructor reads them in the same order from one stream.
                surfaceMarkingModelBeforeState.Serialize(binaryWriter, ScanProject.LatestVersion);
                surfaceMarkingModelAfterState.Serialize(binaryWriter, ScanProject.LatestVersion);

                binaryWriter.Flush();

                var bufferArray = memoryStream.ToArray();
                info.AddValue("surfaceMarkingModelBeforeandAfterState", bufferArray, bufferArray.GetType());
                binaryWriter.Close();
            }
        }

        private SurfaceMarkingImagePropertyChangeCommand(SerializationInfo info, StreamingContext context)
        {
            surfaceMarkingModelIndex = info.GetInt32("surfaceMarkingModelIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");

            byte[] temp = new byte[0];
            temp = (byte[])info.GetValue("surfaceMarkingModelBeforeandAfterState", temp.GetType());

            BinaryReader br1 = new BinaryReader(new MemoryStream(temp));
            var surfaceMarkingMethod = (SurfaceMarkingMethod)br1.ReadInt32();
            this.surfaceMarkingModelBeforeState = CreateSurfacemarkingModel(surfaceMarkingMethod);
            // The second ReadInt32 below only lines up if Deserialize consumes exactly the bytes
            // that the before state's Serialize wrote.
            this.surfaceMarkingModelBeforeState.Deserialize(br1, ScanProject.LatestVersion);
            surfaceMarkingMethod = (SurfaceMarkingMethod)br1.ReadInt32();
            this.surfaceMarkingModelAfterState = CreateSurfacemarkingModel(surfaceMarkingMethod);
            this.surfaceMarkingModelAfterState.Deserialize(br1, ScanProject.LatestVersion);
        }

        /// <summary>
        /// Returns null for any method other than Projection or Wrapping; the caller then fails on
        /// Deserialize.
        /// </summary>
        private static SurfaceMarkingModelData CreateSurfacemarkingModel(SurfaceMarkingMethod method)
        {
            // Maps the method read from the stream to a fresh instance for Deserialize to fill.
            switch (method)
            {
                case SurfaceMarkingMethod.Projection:
                    return new ProjectionModelData();
                case SurfaceMarkingMethod.Wrapping:
                    return new WrappingModelData();
                default:
                    return null;
            }
        }
    }
}
