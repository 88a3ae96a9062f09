/*
 * Records removing a surface marking model from an observable list that the undo/redo provider
 * resolves by id. Redo removes the item at the stored index and Undo reinserts the kept model
 * there, so the list order must match between the calls. Execute does nothing. Serialization keeps
 * the index and id as ints plus the model bytes from its own Serialize under fixed keys. The
 * private constructor restores them, choosing Projection or Wrapping from the leading Int32 of
 * those bytes before calling Deserialize on the rest.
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
    public sealed class SurfaceMarkingImageDeleteCommand : ICommand, ISerializable
    {
        /// <summary>
        /// The instance Undo inserts; Redo does not refresh it from the list, so it stays the
        /// object given at construction or deserialization.
        /// </summary>
        SurfaceMarkingModelData deletedSurfaceMarkingModelData;
        int surfaceMarkingModelIndex;
        int undoRedoTargetId;

        public SurfaceMarkingImageDeleteCommand(int undoRedoTargetListId,
                                                SurfaceMarkingModelData deletedSurfaceMarkingModelData,
                                                int surfaceMarkingModelIndex)
        {
            this.undoRedoTargetId = undoRedoTargetListId;
            this.deletedSurfaceMarkingModelData = deletedSurfaceMarkingModelData;
            this.surfaceMarkingModelIndex = surfaceMarkingModelIndex;
        }

        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.
                                                                                              GetTargetById(this.undoRedoTargetId);
            // RemoveAt throws ArgumentOutOfRangeException if the index is negative or not below
            // Count, for example index 2 on a two-item list.
            surfaceMarkingModelDataList.RemoveAt(surfaceMarkingModelIndex);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            var surfaceMarkingModelDataList = (ObservableCollection<SurfaceMarkingModelData>)undoRedoInfoProvider.
                                                                                              GetTargetById(this.undoRedoTargetId);

            // Insert accepts an index up to Count, so restoring an item that was last in the list
            // works.
            surfaceMarkingModelDataList.Insert(surfaceMarkingModelIndex, deletedSurfaceMarkingModelData);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("surfaceMarkingModelIndex", surfaceMarkingModelIndex);
            info.AddValue("undoRedoTargetId", undoRedoTargetId);

            using (var memoryStream = new MemoryStream())
            {
                var binaryWriter = new BinaryWriter(memoryStream);
                deletedSurfaceMarkingModelData.Serialize(binaryWriter,ScanProject.LatestVersion);
                binaryWriter.Flush();

                var bufferArray = memoryStream.ToArray();
                // This key must match the one read in the private constructor, or GetValue there
                // cannot find the bytes.
                info.AddValue("deletedSurfaceMarkingModelData", bufferArray, bufferArray.GetType());
                binaryWriter.Close();
            }
        }

        private SurfaceMarkingImageDeleteCommand(SerializationInfo info, StreamingContext context)
        {
            surfaceMarkingModelIndex = info.GetInt32("surfaceMarkingModelIndex");
            undoRedoTargetId = info.GetInt32("undoRedoTargetId");

            byte[] temp = new byte[0];
            temp = (byte[])info.GetValue("deletedSurfaceMarkingModelData", temp.GetType());

            BinaryReader br1 = new BinaryReader(new MemoryStream(temp));

            // The leading Int32 is consumed here, leaving the rest of the bytes for Deserialize.
            var surfaceMarkingMethod = (SurfaceMarkingMethod)br1.ReadInt32();

            deletedSurfaceMarkingModelData = null;
            switch (surfaceMarkingMethod)
            {
                case SurfaceMarkingMethod.Projection:
                    deletedSurfaceMarkingModelData = new ProjectionModelData();
                    break;
                case SurfaceMarkingMethod.Wrapping:
                    deletedSurfaceMarkingModelData = new WrappingModelData();
                    break;
            }


            // Throws if the stored method is neither Projection nor Wrapping, because the model is still
            // null then.
            deletedSurfaceMarkingModelData.Deserialize(br1, ScanProject.LatestVersion);
        }
    }
}
