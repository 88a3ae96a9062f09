/*
 * Holds a grid of float samples with its height, width and location, where the flat buffer is
 * expected to hold height × width values. InitializeBuffer sets the dimensions and allocates a
 * zeroed buffer, which callers fill through GetDataBuffer; that method returns the array itself.
 * Serialization writes the dimensions, a flagged location and a flagged, counted buffer.
 * Deserialize rejects a buffer whose count does not match the dimensions or the bytes left in a
 * seekable stream.
 */
using System;
using System.IO;
using System.Linq;

using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
    public class IxtadorHeightMap : IxtadorShape, IBinarySerializable
    {
        private float[] _dataBuffer;
        private int _height;
        private int _width;
        private IxtadorPoint _location;

        public IxtadorHeightMap() : base()
        {
            this._location = new IxtadorPoint();
        }

        public int Height
        {
            get { return _height; }
        }

        public int Width
        {
            get { return _width; }
        }

        public IxtadorPoint Location
        {
            get { return _location; }
            set { _location = value; }
        }


        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.HeightMap; }
        }


        #region Operations

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorHeightMap ixtadorShape = (IxtadorHeightMap)sourceShape;
            // The new buffer is sized from the copied dimensions and filled from the source; for
            // example, 3 × 4 gives 12 floats. Location is assigned rather than copied, so both
            // shapes hold the same point object.
            this._height = ixtadorShape.Height;
            this._width = ixtadorShape.Width;
            this.Location = ixtadorShape.Location;
            this._dataBuffer = new float[this._height * this._width];
            if (ixtadorShape._dataBuffer != null)
                Array.Copy(ixtadorShape._dataBuffer, this._dataBuffer,
                      this._dataBuffer.Length);
        }

        public override string ToString()
        {
            int dataLength = this._dataBuffer == null ? 0 : this._dataBuffer.Length;
            return String.Join("", new string[]{
                "(Height:",
                this._height.ToString(ElreTecLocalizationHelper.NumberFormat),
                ",Width:",
                this._width.ToString(ElreTecLocalizationHelper.NumberFormat),
                ",DataLength:",
                dataLength.ToString(ElreTecLocalizationHelper.NumberFormat),
                ",Location:",
                this.Location.ToString(),
                ")"
                
                });
        }

        public void InitializeBuffer(int height, int width)
        {
            this._height = height;
            this._width = width;

            // Any previous buffer is replaced. Example: height 2 and width 3 give a new array of 6
            // zeros.
            this._dataBuffer = new float[height * width];
        }

        public float[] GetDataBuffer()
        {
            // Writes into the returned array change this shape's data directly; the result is null
            // when no buffer exists.
            return this._dataBuffer;
        }

        #endregion

        #region Serialisation

        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            writer.Write(this._height);
            writer.Write(this._width);
            if (this._location != null)
            {
                writer.Write(true);
                Location.Serialize(writer);
            }
            else
            {
                writer.Write(false);
            }

            if (this._dataBuffer != null)
            {
                writer.Write(true);
                // The element count comes before the 4-byte samples, so the reader can check it
                // before allocating.
                writer.Write(this._dataBuffer.Length);
                for (int i = 0; i < this._dataBuffer.Length; ++i)
                {
                    double data=this._dataBuffer[i];
                    writer.Write((float)data);

                }
            }
            else
            {
                writer.Write(false);
            }
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            this._height = reader.ReadInt32();
            this._width = reader.ReadInt32();
            if (reader.ReadBoolean())
            {
                // Read into the point the constructor created; a false flag sets the location to
                // null.
                this._location.Deserialize(reader);
            }
            else
            {
                this._location = null;
            }

            if (reader.ReadBoolean())
            {
                int count = reader.ReadInt32();
                // Example: height 2 and width 3 require a count of 6 and, on a seekable stream, at
                // least 24 more bytes. The long cast keeps count × 4 from overflowing int for
                // large counts.
                if (count < 0 || count != this._height * this._width
                    || !HasRemainingBytes(reader, (long)count * sizeof(float)))
                {
                    throw new InvalidDataException("Height map data length does not match its dimensions or the available data.");
                }
                this._dataBuffer = new float[count];
                for (int i = 0; i < count; ++i)
                {
                    _dataBuffer[i] = reader.ReadSingle();
                }
            }
            else
            {
                this._dataBuffer = null;
            }
        }

        private static bool HasRemainingBytes(BinaryReader reader, long byteCount)
        {
            Stream stream = reader.BaseStream;
            // Non-seekable streams report true, so for them only the count-against-dimensions
            // check applies.
            return !stream.CanSeek || byteCount <= stream.Length - stream.Position;
        }
        #endregion
    }
}
