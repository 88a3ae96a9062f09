using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// New points and in-place setting for the ellipse manipulator.
    /// </summary>
    public static class StaticPoint
    {
        public static IxtadorPoint GetPoint() { return new IxtadorPoint(); }
        public static void Copy(IxtadorPoint point, float x, float y) { point.Set(x, y); }

        /// <summary>
        /// Copies the source into the destination (destination first).
        /// </summary>
        public static void Copy(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
    }
}
