using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Copies of point lists.
    /// </summary>
    public static class IxtadorPointCollection
    {
        /// <summary>
        /// A new list holding a clone of each point.
        /// </summary>
        public static List<IxtadorPoint> Clone(IEnumerable<IxtadorPoint> points) { return PointUtil.CreateClone(points); }
    }
}
