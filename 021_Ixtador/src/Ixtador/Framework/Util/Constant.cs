using System;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The named values of the spiral and symmetric polygon helpers: angles in radians, the
    /// sign of a turning direction (counterclockwise positive) and the coordinates a scratch
    /// point starts at.
    /// </summary>
    public static class Constant
    {
        public const int CLOCKWISE = -1;
        public const int COUNTERCLOCKWISE = 1;
        public const int TWO = 2;
        public const double HALF_PI = Math.PI / 2;
        public const double THREE_HALF_PI = 3 * Math.PI / 2;
        public const double TWO_PI = 2 * Math.PI;
        /// <summary>
        /// A full turn.
        /// </summary>
        public const double PERFECT_ROUND_ANGLE = 2 * Math.PI;
        public const float X_AXIS_START_VALUE = 0f;
        public const float Y_AXIS_START_VALUE = 0f;
    }
}
