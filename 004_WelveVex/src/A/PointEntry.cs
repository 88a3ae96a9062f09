/*
 * Mutable holder pairing a point with two double values, with no checks.
 */
using Ixtador.Framework.Shapes;

namespace A
{
    internal class PointEntry
    {
        public IxtadorPoint Point;
        public double Value1;
        public double Value2;
    }
}
