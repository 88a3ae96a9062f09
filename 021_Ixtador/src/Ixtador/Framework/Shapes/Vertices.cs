using System;
using System.Collections.Generic;

using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// New points, and the lines through them, for the geometry utilities.
    /// </summary>
    public static class Vertices
    {
        public static IxtadorPoint GetInstance() { return new IxtadorPoint(); }
        public static LineEquation CreateLineEquationFromTwoPoints(IxtadorPoint point1, IxtadorPoint point2) { return new LineEquation(point1, point2); }

        /// <summary>
        /// Where the two lines cross, as LineEquation.Intersection gives it.
        /// </summary>
        public static IxtadorPoint CalculatePointOfIntersectionOfTwoLines(LineEquation line1, LineEquation line2) { return line1.Intersection(line2); }
    }
}
