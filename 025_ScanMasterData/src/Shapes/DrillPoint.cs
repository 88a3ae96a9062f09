using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// A drill point is a IxtadorPoint with a radius. The radius is serialized after the base
    /// coordinates.
    /// </summary>
    public class DrillPoint : IxtadorPoint,IBinarySerializable
    {
        public float Radius { get; set; }

        public DrillPoint()
            : base()
        {
        }

        /// <summary>
        /// This constructor leaves Radius at 0, while the x, y, z constructor sets it to 10.
        /// AddPoint(IxtadorPoint) and AddPoint(x, y, z) therefore give points with different radii.
        /// </summary>
        public DrillPoint(IxtadorPoint point)
            : base(point.X, point.Y, point.Z)
        {
        }

        public DrillPoint(float x, float y, float z)
            : base(x, y, z)
        {
            Radius = 10;
        }

        public DrillPoint(IxtadorPoint point, float radius)
            : base(point.X, point.Y, point.Z)
        {
            Radius = radius;
        }

        public DrillPoint(float x, float y, float z, float radius)
            : base(x, y, z)
        {
            Radius = radius;
        }

        public DrillPoint CloneDrillPoint()
        {
            DrillPoint drillPoint = new DrillPoint();
            drillPoint.Copy(X, Y, Z);
            drillPoint.Radius = Radius;
            return drillPoint;
        }

        public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // The order is the base point and then Radius. Deserialize must read in the same
            // order.
            base.Serialize(writer);
            writer.Write(Radius);
        }
        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader);
            Radius=reader.ReadSingle();
        }
    }
}
