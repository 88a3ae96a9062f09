/*
 * Mutable holder pairing a point with three double values, with no checks.
 */
namespace A
{
    internal class PointRecord
    {
        public Ixtador.Framework.Shapes.IxtadorPoint Point;
        public double Value1;
        public double Value2;
        public double Value3;
    }
}
