using System;

namespace Ixtador.Framework.Util
{
    public sealed partial class BezierUtil
    {
        /// <summary>
        /// Distance of the point (x, y) from the line through (lineX, lineY) at the angle, in
        /// radians, from the X axis.
        /// </summary>
        private static float PointLineDistance(float lineX, float lineY, float angle, float x, float y)
        {
            return (float)Math.Abs(((x - lineX) * Math.Sin(angle)) - ((y - lineY) * Math.Cos(angle)));
        }
    }
}
