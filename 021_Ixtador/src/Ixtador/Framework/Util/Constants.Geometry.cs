namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Return codes and line-parameter bounds of the ellipse helper.
    /// </summary>
    internal static partial class Constants
    {
        /// <summary>
        /// The code a helper returns when it fails; 0 is success.
        /// </summary>
        public const int Error = -1;
        /// <summary>
        /// A crossing counts when its line parameter lies within OneOffset of ZeroOffset, that is
        /// on the segment, from 0 to 1, allowing IxtadorPoint's GSIPOINT_EPSILON at either end.
        /// </summary>
        public const float ZeroOffset = 0.5f;
        public const float OneOffset = 0.5f + 0.0001f;
    }
}
