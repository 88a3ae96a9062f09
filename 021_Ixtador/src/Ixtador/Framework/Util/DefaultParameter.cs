namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Default tolerances of the geometry helpers.
    /// </summary>
    public static class DefaultParameter
    {
        /// <summary>
        /// Precision of a length in drawing units: IxtadorPoint's GSIPOINT_EPSILON.
        /// </summary>
        public const float DefaultUnitPrecision = 0.0001f;
    }
}
