using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ThreeDCore
{
    /// <summary>
    /// A mesh shape. A newly loaded mesh keeps its raw buffer until Build recreates it in the
    /// model. Its only modification is a move.
    /// </summary>
    public sealed class MeshShape3D : Shape3D
    {
        /// <summary>
        /// Gets the shape type of the MeshShape3D shape.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Mesh; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape3D"/> class.
        /// </summary>
        public MeshShape3D()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeshShape3D"/> class.
        /// </summary>
        /// <param name="dataModel">the DataModel.</param>
        /// <param name="shapeId">the shape Id.</param>
        public MeshShape3D(IntPtr dataModel, string shapeId)
        {
            this.DataModel = dataModel;
            this.ShapeId = shapeId;
            FillProperties(dataModel);
        }

        /// <summary>
        /// Gets the number of faces.
        /// </summary>
        public int NumberOfFaces
        {
            get { return this.numberOfFaces; }
        }

        /// <summary>
        /// Gets the number of nodes.
        /// </summary>
        public int NumberOfNodes
        {
            get { return this.numberOfNodes; }
        }

        public override void Build(IntPtr dataModel)
        {
            // Build does nothing if the shape already exists or if no buffer was loaded.
            if (string.IsNullOrEmpty(this.ShapeId))
            {
                if (this.meshBuffer != null)
                {
                    this.DataModel = dataModel;
                    this.ShapeId = ThreeDCoreMain.CreateMeshShapeFromBuffer(dataModel, this.meshBuffer, this.meshBuffer.Length);
                }
            }
        }

        /// <summary>
        /// Serialize all the paramters of Mesh Shape including Common Shape properties
        /// </summary>
        /// <param name="writer">The BinaryWriter.</param>
        public override void Serialize(BinaryWriter writer)
        {
            this.CommonSerialize(writer);
            // With no model bound, the loaded buffer (or an empty one) is written instead.
            // Deserialize always expects a length, so one is written in both cases.
            if (this.DataModel != IntPtr.Zero)
            {
                int meshLength;
                var meshBufferPointer = ThreeDCoreMain.GetMeshShapeBuffer(this.DataModel, this.ShapeId, out meshLength);
                this.meshBuffer = new double[meshLength];
                // The native buffer is copied into managed memory and then freed by
                // FreeArrayMemory once writing is done.
                Marshal.Copy(meshBufferPointer, this.meshBuffer, 0, meshLength);
                writer.Write(this.meshBuffer.Length);
                for (int i = 0; i < meshLength; i++)
                {
                    writer.Write(this.meshBuffer[i]);
                }

                ThreeDCoreMain.FreeArrayMemory(meshBufferPointer);
            }
            else
            {
                int length = this.meshBuffer == null ? 0 : this.meshBuffer.Length;
                writer.Write(length);
                for (int i = 0; i < length; i++)
                {
                    writer.Write(this.meshBuffer[i]);
                }
            }
        }

        /// <summary>
        /// Deserialize all the paramters of Mesh Shape including Common Shape properties
        /// </summary>
        /// <param name="reader">The BinaryReader.</param>
        public override void Deserialize(BinaryReader reader)
        {
            this.CommonDeserialize(reader);
            // The count is checked against the remaining stream bytes, using 8 bytes for each
            // double.
            int meshBufferLengthLength = ReadCount(reader, sizeof(double));
            this.meshBuffer = new double[meshBufferLengthLength];
            for (int i = 0; i < meshBufferLengthLength; i++)
            {
                this.meshBuffer[i] = reader.ReadDouble();
            }
        }

        /// <summary>
        /// This function is to FillProperties of mesh shape
        /// </summary>
        /// <param name="dataModel">The DataModel.</param>
        public override void FillProperties(IntPtr dataModel)
        {
            int propertyListSize = 0;
            double[] resultPropertyList = new double[7];
            NativeMethods.OnGetProperties(dataModel, this.ShapeId, resultPropertyList, ref propertyListSize);
            // A zero flag in slot 1 means visible.
            this.Visibility = resultPropertyList[1] == 0;
            // Loading values from the model must not queue movement, so events stay suppressed
            // until the location is final.
            this.SuppressEvents = true;
            this.Name = GetNameOfShape(dataModel, this.ShapeId);
            this.numberOfFaces = (int)resultPropertyList[2];
            this.numberOfNodes = (int)resultPropertyList[3];
            this.LocationX = resultPropertyList[4];
            this.LocationY = resultPropertyList[5];
            this.LocationZ = resultPropertyList[6];
            GetBoundingBox(dataModel);
            // Events are enabled again after the location is reset to the bounding box centre.
            // These assignments therefore record no Movement deltas.
            double boundingVolumeorgXCoordinate = 0;
            double boundingVolumeorgYCoordinate = 0;
            double boundingVolumeorgZCoordinate = 0;
            double boundingBoxMaxX = 0;
            double boundingBoxMaxY = 0;
            double boundingBoxMaxZ = 0;
            NativeMethods.OnGetboundingBox(dataModel, this.ShapeId, ref boundingVolumeorgXCoordinate,
                              ref boundingVolumeorgYCoordinate, ref boundingVolumeorgZCoordinate,
                          ref boundingBoxMaxX, ref boundingBoxMaxY, ref boundingBoxMaxZ);
            // Location becomes the box centre. For example, min X 0 and max X 4 give 2.
            this.LocationX = (boundingVolumeorgXCoordinate + boundingBoxMaxX) / 2;
            this.LocationY = (boundingVolumeorgYCoordinate + boundingBoxMaxY) / 2;
            this.LocationZ = (boundingVolumeorgZCoordinate + boundingBoxMaxZ) / 2;
            this.SuppressEvents = false;
            this.SetPropertyList(resultPropertyList, propertyListSize);
        }

        public override void ModifyShape(IntPtr dataModel)
        {
            this.Move(dataModel);
        }

        /// <summary>
        /// The product is computed in long so that large counts cannot overflow int. For example,
        /// 300,000,000 × 8 exceeds int.MaxValue.
        /// </summary>
        private static int ReadCount(BinaryReader reader, int elementSize)
        {
            int count = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            if (count > 0 && stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }

            return count;
        }

        #region Private Members
        private int numberOfFaces;
        private int numberOfNodes;
        private double[] meshBuffer;
        #endregion
    }
}
