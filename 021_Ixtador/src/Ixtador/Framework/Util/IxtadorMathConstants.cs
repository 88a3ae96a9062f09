using System;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Angle constants in radians.
    /// </summary>
    public static class IxtadorMathConstants
    {
        public const double PI = Math.PI;
        public const double TWO_PI = 2 * Math.PI;
    }
}
