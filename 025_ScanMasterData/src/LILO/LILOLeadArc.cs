/*
 * Plain holder for the geometry of one arc-shaped lead: its center point, turning direction, base
 * point, sweep and radius. The properties only store and return values, with no checks. Sweep
 * starts at 0 and the other fields start at their type defaults.
 */
using IxtadorFramework = Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.LILO
{
    public sealed class LILOLeadArc
    {
        private Ixtador.Framework.Shapes.IxtadorPoint centerPoint;
        private bool clockwise;
        private Ixtador.Framework.Shapes.IxtadorPoint leadBase;
        private double sweep = 0;
        private double radius;
        public LILOLeadArc() { }
        public IxtadorPoint CenterPoint
        {
            get { return centerPoint; }
            set { centerPoint = value; }
        }

        public bool Clockwise
        {
            get { return clockwise; }
            set { clockwise = value; }
        }

        public IxtadorPoint LeadBase
        {
            get { return leadBase; }
            set { leadBase = value; }
        }

        public double Sweep
        {
            get { return sweep; }
            set { sweep = value; }
        }

        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
    }
}
