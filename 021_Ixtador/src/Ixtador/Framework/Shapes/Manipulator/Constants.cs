namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Values the text manipulator reads. The tolerances are the framework's float calculation
    /// epsilon, IxtadorMath.FLT_CALC_EPSILON.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The angle below which two directions count as the same.
        /// </summary>
        public const float SmallAngle = 1E-5f;

        /// <summary>
        /// The distance below which a value counts as zero.
        /// </summary>
        public const float DefaultDifferenceFromZero = 1E-5f;

        /// <summary>
        /// Start value of a search for a smallest distance.
        /// </summary>
        public const float LargeValue = float.MaxValue;

        /// <summary>
        /// The length a text scale of 1 stands for: one drawing unit, as the text's ScaleX and
        /// ScaleY are plain factors.
        /// </summary>
        public const float DefaultStandardHeight = 1f;
    }
}
