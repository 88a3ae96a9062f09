/*
 * Represents a delay step as a shape: a start and an end point plus a sleep value, a wait type
 * text and X, Y and Z numbers. CopyShape copies all of these from another instance, while
 * Serialize and Deserialize persist only the two points and the sleep value, written as a whole
 * number, so X, Y, Z and the wait type are not stored by them. ToString describes the two points.
 */
using Ixtador.Framework.Serialize;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Ixtador.Framework.Shapes
{
    public class IxtadorDelay : IxtadorShape, IBinarySerializable
    {
        private IxtadorPoint _startPoint;

        private float _x;

        private float _y;

        private float _angle;

        private float _height;

        private string _attachedTo = string.Empty;

        public float SleepParameterValue
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }

        /// <summary>
        /// An empty value reads back as "None", so the getter returns either the stored text or
        /// "None".
        /// </summary>
        public string WaitType
        {
            get
            {
                if (!this._attachedTo.Equals(string.Empty))
                {
                    return this._attachedTo;
                }
                return "None";
            }
            set
            {
                this._attachedTo = value;
            }
        }

        public float X
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }

        public float Y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }

        public float Z
        {
            get
            {
                return this._angle;
            }
            set
            {
                this._angle = value;
            }
        }

        public IxtadorPoint StartPoint
        {
            get
            {
                return this._startPoint;
            }
            set
            {
                this._startPoint = value;
            }
        }

        /// <summary>
        /// Backing property for EndPoint; CopyShape and serialization use it directly.
        /// </summary>
        private IxtadorPoint m_endPoint
        {
            get;
            set;
        }

        public IxtadorPoint EndPoint
        {
            get
            {
                return this.m_endPoint;
            }
            set
            {
                this.m_endPoint = value;
            }
        }

        public override IxtadorShapeType ShapeType
        {
            get
            {
                return IxtadorShapeType.Delay;
            }
        }

        /// <summary>
        /// Both points are created here because Deserialize and CopyShape write into existing
        /// instances.
        /// </summary>
        public IxtadorDelay()
        {
            this.m_endPoint = new IxtadorPoint();
            this._startPoint = new IxtadorPoint();
        }

        /// <summary>
        /// Copies point values into this object's own instances, so the source and the copy share
        /// no points, then the delay's time, wait type and location.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorDelay ixtadorDelay = (IxtadorDelay)sourceShape;
            IxtadorPoint.Copy(this.m_endPoint, ixtadorDelay.m_endPoint);
            IxtadorPoint.Copy(this._startPoint, ixtadorDelay._startPoint);
            this._height = ixtadorDelay._height;
            this._attachedTo = ixtadorDelay._attachedTo;
            this._x = ixtadorDelay._x;
            this._y = ixtadorDelay._y;
            this._angle = ixtadorDelay._angle;
        }

        /// <summary>
        /// The order must match Serialize. The delay's time is read only when its flag is true,
        /// which Serialize always writes.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            if (!reader.ReadBoolean())
            {
                this._startPoint = null;
            }
            else
            {
                this._startPoint.Deserialize(reader);
            }
            if (!reader.ReadBoolean())
            {
                this.m_endPoint = null;
            }
            else
            {
                this.m_endPoint.Deserialize(reader);
            }
            if (reader.ReadBoolean())
            {
                this.SleepParameterValue = reader.ReadInt32();
            }
        }

        /// <summary>
        /// Layout: base data, then each point behind a presence flag, then a constant true flag and
        /// the sleep value as Int32. The cast truncates toward zero, so 2.7 is stored and read back
        /// as 2.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            if (this._startPoint == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this._startPoint.Serialize(writer);
            }
            if (this.m_endPoint == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.m_endPoint.Serialize(writer);
            }
            writer.Write(true);
            writer.Write((int)this.SleepParameterValue);
        }

        public override string ToString()
        {
            // Both points must be non-null here; Deserialize sets a point to null when its flag is
            // false.
            string[] parts = new string[] { "Tool Start Point: ", this._startPoint.ToString(), " TraverseEndPoint: ", this.m_endPoint.ToString(), " Type: Delay" };
            return string.Concat(parts);
        }
    }
}
