namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The named values of the path text helper: counts and indexes, flags, the float zero that
    /// lengths and offsets start from (H0), angles in radians, and the bounds of a point's
    /// position C on a segment (0 at its start, 1 at its end).
    /// </summary>
    internal static partial class Constants
    {
        public const int ZERO = 0;
        public const int ONE = 1;
        public const int TWO = 2;
        public const bool FALSE = false;
        public const bool TRUE = true;
        public const float FLOAT_ZERO = 0f;
        public const float ONE_FLOAT_VALUE = 1f;
        public const float H0_FLOAT_VALUE = 0f;
        public const float HIGHEST_FLOAT_VALUE = float.MaxValue;
        public const float ZERO_DEGREES = 0f;
        public const float TWO_PI = (float)(2 * System.Math.PI);
        public const double ONE_PI_DOUBLE_VALUE = System.Math.PI;
        public const float SMALLEST_C = 0f;
        public const float HIGHEST_C = 1f;
    }
}
