/*
 * A single point shape holding X, Y and Z floats, copied field by field and written to the binary
 * stream as three singles after the base shape's data.
 */
using System.Runtime;

using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
    public class IxtadorDot : IxtadorShape, IBinarySerializable
    {
        #region members

        private float _x;
        private float _y;
        private float _z;

        #endregion

        public IxtadorDot() : base()
        {
        }

        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public float Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Dot; }
        }

        #region Operations

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast requires the source to be an IxtadorDot. All three coordinates are copied,
            // so the copy matches the source in Z as well.
            IxtadorDot ixtadorShape = (IxtadorDot)sourceShape;
            this.X = ixtadorShape.X;
            this.Y = ixtadorShape.Y;
            this.Z = ixtadorShape.Z;
        }

        public override string ToString()
        {
            // Each coordinate is formatted with the shared number format before being placed in
            // the parenthesized, comma-separated triple.
            return string.Format(ElreTecLocalizationHelper.NumberFormat, "({0},{1},{2})", _x.ToString(ElreTecLocalizationHelper.NumberFormat),
                _y.ToString(ElreTecLocalizationHelper.NumberFormat),
                _z.ToString(ElreTecLocalizationHelper.NumberFormat));
        }

        #endregion
        #region Serialization
        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            {
                // Written in the order X, Y, Z at 4 bytes each. Deserialize reads them back in the
                // same order right after the base fields, and the version does not change this
                // layout.
                writer.Write(_x);
                writer.Write(_y);
                writer.Write(_z);
            }
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            {
                this._x = reader.ReadSingle();
                this._y = reader.ReadSingle();
                this._z = reader.ReadSingle();
            }
        }
        #endregion
    }
}
