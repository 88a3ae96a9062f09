namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The named values of the ellipse helper: angles in radians (PiOfDegreeN is N degrees),
    /// plain degree counts, tolerances, and the sizes of the arrays that hold the control points
    /// and knots of an arc of up to four rational quadratic pieces (2n + 1 points, 2n + 4 knots).
    /// </summary>
    public static class Units
    {
        public const float Pi = (float)System.Math.PI;
        public const float PiOfDegree18 = Pi / 10;
        public const float PiOfDegree30 = Pi / 6;
        public const float PiOfDegree72 = 2 * Pi / 5;
        public const float PiOfDegree90 = Pi / 2;
        public const float PiOfDegree270 = 3 * Pi / 2;
        public const float PiOfDegree360 = 2 * Pi;
        public const float Degree180 = 180f;
        public const float Two = 2f;
        /// <summary>
        /// Tolerance of an angle comparison: IxtadorPoint's GSIPOINT_EPSILON.
        /// </summary>
        public const float Epsilon = 0.0001f;
        /// <summary>
        /// Looser tolerance for a float tangent that is nearly vertical: ten times Epsilon.
        /// </summary>
        public const float EpsilonLoose = 10 * Epsilon;
        public const int MaxPoints = 9;
        public const int Knots = 12;
    }
}
