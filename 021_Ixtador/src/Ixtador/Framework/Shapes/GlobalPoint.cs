using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// New points for the ellipse manipulator.
    /// </summary>
    public static class GlobalPoint
    {
        public static IxtadorPoint GetPoint(float x, float y) { return new IxtadorPoint(x, y); }
    }
}
