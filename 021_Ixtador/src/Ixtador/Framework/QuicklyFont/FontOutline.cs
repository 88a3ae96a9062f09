/*
 * Holds one outline as a list of HatchPoint vertices, plus links to a next and a paired outline, a
 * processed flag and an angle. The vertex methods work on the list returned by MGD.B(this). They
 * feed differences between the TBD.A and UBD.A components of two points to FP.A. AddVertices
 * appends points from another list, ApplyAngle passes a scaled value to GB.A, and CompareByAngle
 * orders outlines by XHD.A.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using A;
using Ixtador.Framework.Hatching;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.QuicklyFont
{
    internal class FontOutline
    {
        private double angle;

        private FontOutline next;

        private FontOutline pair;

        private List<HatchPoint> vertices;

        private bool isProcessed;

        public FontOutline()
        {
            WHD.A(this, new List<HatchPoint>());
        }
        
        public double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        public FontOutline Next
        {
            get
            {
                return next;
            }
            set
            {
                next = value;
            }
        }

        public FontOutline Pair
        {
            get
            {
                return pair;
            }
            set
            {
                pair = value;
            }
        }

        public List<HatchPoint> Vertices
        {
            get
            {
                return vertices;
            }
            set
            {
                vertices = value;
            }
        }
        
        public bool IsProcessed
        {
            get
            {
                return isProcessed;
            }
            set
            {
                isProcessed = value;
            }
        }
        
        public void UpdateAngle()
        {
            // Takes two vertices at fixed indices, subtracts their components pairwise and hands
            // the FP.A result to CHD.B.
            CHD.B(this, FP.A(TBD.A(GCD.A(MGD.B(this), ID.A(24564))) - TBD.A(GCD.A(MGD.B(this), ID.A(24568))), UBD.A(GCD.A(MGD.B(this), ID.A(24572))) - UBD.A(GCD.A(MGD.B(this), ID.A(24576)))));
        }
        public double GetStartAngle()
        {
            HatchPoint first = GCD.A(MGD.B(this), ID.A(24580));
            HatchPoint current;
            int index = ID.A(24584);
            // Skips leading points equal to first in both components, so repeated points never
            // give a zero-length difference. The first point that differs in either component
            // decides the result, computed as current minus first.
            while (index < ICD.A(MGD.B(this)))
            {
                current = GCD.A(MGD.B(this), index);
                if (UBD.A(first) != UBD.A(current) || TBD.A(first) != TBD.A(current))
                {
                    return FP.A(TBD.A(current) - TBD.A(first), UBD.A(current) - UBD.A(first));
                }
                index += ID.A(24588);
            }
            // Reached when no later point differs from first, for example when every point repeats
            // one position.
            return ID.god(24592);
        }
        public double GetEndAngle()
        {
            int lastIndex = ICD.A(MGD.B(this)) - ID.A(24600);
            HatchPoint last = GCD.A(MGD.B(this), lastIndex);
            {
                HatchPoint current;
                int index = lastIndex - ID.A(24604);
                // Walks backwards from just before the last point, skipping points identical to
                // it. The differences run from last toward the earlier point, the reverse of
                // GetStartAngle's direction.
                for (; index >= ID.A(24612); index -= ID.A(24608))
                {
                    current = GCD.A(MGD.B(this), index);
                    if (UBD.A(last) == UBD.A(current))
                    {
                        if (TBD.A(last) == TBD.A(current))
                        {
                            continue;
                        }
                    }
                    return FP.A(TBD.A(current) - TBD.A(last), UBD.A(current) - UBD.A(last));
                }
            }
            // Fallback when every scanned point coincides with the last one.
            return ID.god(24616);
        }
        public void ApplyAngle(double value)
        {
            double scaled = value * ID.god(24624);
            GB.A(MGD.B(this), scaled, ID.A(24632) != 0);
        }
        internal void AddVertices(List<HatchPoint> source, int start, int count)
        {
            // With count zero or negative the body never runs, because index starts at or past
            // end.
            for (int end = start + count, index = start; index < end; index += ID.A(24636))
            {
                LCD.A(MGD.B(this), GCD.A(source, index));
            }
        }
        public static int CompareByAngle(FontOutline first, FontOutline second)
        {
            // Matches the Comparison<FontOutline> shape, so it can be passed to List.Sort to order
            // outlines.
            double firstAngle = XHD.A(first);
            return ON.A(ref firstAngle, XHD.A(second));
        }
    }
}
