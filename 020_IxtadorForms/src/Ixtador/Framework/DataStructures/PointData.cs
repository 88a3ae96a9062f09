using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// The two chamfer points found for a corner (OriginalPoint) with their distances from it.
    /// </summary>
    internal sealed class PointData
    {
        public IxtadorPoint OriginalPoint { get; set; }

        public IxtadorPoint TempPoint1 { get; set; }

        public IxtadorPoint TempPoint2 { get; set; }

        public float TempDistance1 { get; set; }

        public float TempDistance2 { get; set; }

        public bool IsValid { get; set; }
    }
}
