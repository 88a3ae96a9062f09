/*
 * Mutable data holder with no logic: two IxtadorPoint values, each paired with a float, plus a
 * flag and another point.
 */
using Ixtador.Framework.Shapes;

namespace A
{
  internal class IF
    {
        public IxtadorPoint P1 { get; set; }
        public float X1 { get; set; }

        public IxtadorPoint P2 { get; set; }
        public float X2 { get; set; }

        public bool P1Close { get; set; }
        public IxtadorPoint PB { get; set; }


    }
}
