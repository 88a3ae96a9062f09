namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Angle normalisation as the text helper calls it.
    /// </summary>
    public static class Angle
    {
        /// <summary>
        /// The angle in radians brought into (-π, π].
        /// </summary>
        public static float NormalizeAngleWithRadianValue(float angle)
        {
            return MathUtil.GetAngleInMinusPIToPlusPI(angle);
        }
    }
}
