using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Point copies for the gap closer.
    /// </summary>
    public static class PointServices
    {
        public static IxtadorPoint ClonePoint(IxtadorPoint point) { return point.Clone(); }

        /// <summary>
        /// Copies the source into the destination (destination first).
        /// </summary>
        public static void SetPoint(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
    }
}
