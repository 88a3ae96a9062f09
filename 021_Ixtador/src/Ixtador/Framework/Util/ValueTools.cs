namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Tolerances relative to a shape's size.
    /// </summary>
    public static class ValueTools
    {
        /// <summary>
        /// Fraction of a shape's size allowed as error when it is approximated, for example when
        /// an arc is exploded into a polyline.
        /// </summary>
        public const double DEFAULT_ERROR_TOLERANCE_FOR_SMALL_SIZES = 1E-3;
    }
}
