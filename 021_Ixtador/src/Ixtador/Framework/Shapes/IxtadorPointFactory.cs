using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// New points and copies for the line and path manipulators.
    /// </summary>
    public static class IxtadorPointFactory
    {
        public static IxtadorPoint CreatePoint() { return new IxtadorPoint(); }
        public static IxtadorPoint CreatePoint(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint GetNew() { return new IxtadorPoint(); }
        public static IxtadorPoint Clone(IxtadorPoint point) { return point.Clone(); }
    }
}
