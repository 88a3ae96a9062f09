namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Index values of the sequence editor's layer and shape lists.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// No layer or shape is selected.
        /// </summary>
        public const int NONE = -1;

        /// <summary>
        /// The index of a list's first item.
        /// </summary>
        public const int FIRST_ITEM = 0;

        /// <summary>
        /// The path text helper's values: π, the factor two over one that scales a bounding-box
        /// diagonal, and the smallest non-zero tolerance handed to the exploder (IxtadorPoint's
        /// GSIPOINT_EPSILON).
        /// </summary>
        public const float PI = (float)System.Math.PI;
        public const float TWO_OVER_ONE = 2f / 1f;
        public const float SMALLEST_ANGULAR_TOLERANCE = 0.0001f;
    }
}
