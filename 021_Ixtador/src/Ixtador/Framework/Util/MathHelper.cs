namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The solvers and tolerance the intersection helper calls, over MathUtil's.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Tolerance of a 0 to 1 segment parameter: IxtadorPoint's GSIPOINT_EPSILON.
        /// </summary>
        public const double ZeroTolerance = 0.0001;

        /// <summary>
        /// The angles t where cosCoefficient cos t + sinCoefficient sin t + constant is zero
        /// (a quadratic in tan(t/2)); false when there are none.
        /// </summary>
        public static bool SolveQuadratic(double cosCoefficient, double sinCoefficient, double constant, out double root1, out double root2)
        {
            return MathUtil.SolveTrigonometricEquation(cosCoefficient, sinCoefficient, constant, out root1, out root2);
        }

        /// <summary>
        /// All complex roots of the polynomial whose coefficients are given highest power first.
        /// </summary>
        public static ComplexNumber[] SolveAllRootsFourthOrderPolynomialEquation(double[] coefficients)
        {
            return MathUtil.FindRoot(coefficients);
        }
    }
}
