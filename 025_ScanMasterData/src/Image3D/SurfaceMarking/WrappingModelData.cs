/*
 * Surface-marking data for the wrapping method. Besides the common fields it keeps a face center
 * normal, an x screen direction, the id of the wrapped shape and an array of face indexes. The
 * binary layout is the Method tag, the common block, six doubles, a byte-length-prefixed UTF-16 id
 * and a count-prefixed int array. Deserialize starts after the tag, which its caller reads.
 * Lengths from the stream are checked against what a seekable stream still holds before the bytes
 * or ints are read.
 */
using System;
using System.IO;

using ThreeDCore;

namespace ScanMaster.Data.Image3D.SurfaceMarking
{
    [Serializable]
    public class WrappingModelData : SurfaceMarkingModelData
    {
        /// <summary>
        /// Null until set through SetWrappingFaceIndexes, Deserialize or CopyWrapping; Serialize
        /// and CopyWrapping both read its Length.
        /// </summary>
        private int[] wrappingFaceIndexes;
        
        public string WrappingShapeId { get; set; }

        public double WrappedFaceCenterNormalX { get; set; }
        public double WrappedFaceCenterNormalY { get; set; }
        public double WrappedFaceCenterNormalZ { get; set; }


        public double XScreenDirectionX { get; set; }
        public double XScreenDirectionY { get; set; }
        public double XScreenDirectionZ { get; set; }

        public override SurfaceMarkingMethod Method => SurfaceMarkingMethod.Wrapping;

        public WrappingModelData()
        {
            this.Init();
            this.WrappingShapeId = null;
            this.wrappingFaceIndexes = null;
        }

        public int[] GetWrappingFaceIndexes()
        {
            return this.wrappingFaceIndexes;
        }

        /// <summary>
        /// Stores the given array itself, so later changes by the caller show up here.
        /// </summary>
        public void SetWrappingFaceIndexes(int[] wrappingFaceIndexes)
        {
            this.wrappingFaceIndexes = wrappingFaceIndexes;
        }

        public override void Serialize(BinaryWriter writer, float serializingVersion)
        {
            writer.Write((int)this.Method);
            this.CommonSerialize(writer, serializingVersion);
            writer.Write(this.WrappedFaceCenterNormalX);
            writer.Write(this.WrappedFaceCenterNormalY);
            writer.Write(this.WrappedFaceCenterNormalZ);
            writer.Write(this.XScreenDirectionX);
            writer.Write(this.XScreenDirectionY);
            writer.Write(this.XScreenDirectionZ);

            // The prefix is the UTF-16 byte count, which Deserialize passes to ReadBytes.
            byte[] s = System.Text.Encoding.Unicode.GetBytes(WrappingShapeId);
            writer.Write(s.Length);
            writer.Write(s);

            writer.Write(this.wrappingFaceIndexes.Length);
            for(int i=0;i< this.wrappingFaceIndexes.Length;i++)
            {
                writer.Write(this.wrappingFaceIndexes[i]);
            }
        }
        public override void Deserialize(BinaryReader reader, float serializingVersion)
        {
            this.CommonDeserialize(reader, serializingVersion);
            this.WrappedFaceCenterNormalX = reader.ReadDouble();
            this.WrappedFaceCenterNormalY = reader.ReadDouble();
            this.WrappedFaceCenterNormalZ = reader.ReadDouble();
            this.XScreenDirectionX = reader.ReadDouble();
            this.XScreenDirectionY = reader.ReadDouble();
            this.XScreenDirectionZ = reader.ReadDouble();

            var size = reader.ReadInt32();

            // A zero or negative length gives an empty id and reads no bytes.
            if(size <= 0)
            {
                this.WrappingShapeId = string.Empty;
            }
            else
            {
                EnsureAvailable(reader, size, sizeof(byte));
                var t = reader.ReadBytes(size);
                this.WrappingShapeId= System.Text.Encoding.Unicode.GetString(t);
            }

            var indexCount = reader.ReadInt32();
            // Checked before allocating. For example, with 8 bytes left and sizeof(int) equal to
            // 4, a count of 3 throws InvalidDataException.
            EnsureAvailable(reader, indexCount, sizeof(int));
            this.wrappingFaceIndexes = new int[indexCount];
            for(int i =0;i< indexCount;i++)
            {
                this.wrappingFaceIndexes[i] = reader.ReadInt32();
            }
        }
        
        public void CopyWrapping(WrappingModelData source)
        {
            this.WrappedFaceCenterNormalX = source.WrappedFaceCenterNormalX;
            this.WrappedFaceCenterNormalY = source.WrappedFaceCenterNormalY;
            this.WrappedFaceCenterNormalZ = source.WrappedFaceCenterNormalZ;
            this.XScreenDirectionX = source.XScreenDirectionX;
            this.XScreenDirectionY = source.XScreenDirectionY;
            this.XScreenDirectionZ = source.XScreenDirectionZ;
            this.WrappingShapeId = source.WrappingShapeId;

            var length = source.wrappingFaceIndexes.Length;
            // A new array, so the copy does not share indexes with the source.
            this.wrappingFaceIndexes = new int[length];
            System.Array.Copy(source.wrappingFaceIndexes, this.wrappingFaceIndexes, length);
        }

        private static void EnsureAvailable(BinaryReader reader, int count, int elementSize)
        {
            Stream stream = reader.BaseStream;
            // Count must not exceed the remaining bytes divided by elementSize, using integer
            // division. Zero or negative counts and non-seekable streams pass.
            if (count > 0 && stream.CanSeek && count > (stream.Length - stream.Position) / elementSize)
            {
                throw new InvalidDataException();
            }
        }

    }
}
