using System;

namespace A
{
    /// <summary>
    /// Root finder for the polynomials of degree four and up that MathUtil.SolvePolynomial hands
    /// on; the quadratic and cubic cases are solved there in closed form.
    /// </summary>
    internal sealed class PolynomialRootFinder
    {
        private PolynomialRootFinder()
        {
        }

        /// <summary>
        /// Coefficients are ordered highest power first. All roots are refined together by the
        /// Durand-Kerner iteration. A root whose imaginary part is negligible against its size is
        /// returned as real, with an imaginary part of exactly zero.
        /// </summary>
        public static void FindRoots(double[] coefficients, int degree, out double[] realParts, out double[] imaginaryParts)
        {
            realParts = new double[degree];
            imaginaryParts = new double[degree];
            // Dividing by the leading coefficient makes the polynomial monic, which the update
            // below assumes.
            double[] monic = new double[degree + 1];
            double bound = 0.0;
            for (int i = 0; i <= degree; i++)
            {
                monic[i] = coefficients[i] / coefficients[0];
                if (i > 0)
                {
                    bound = Math.Max(bound, Math.Abs(monic[i]));
                }
            }
            // Every root lies within 1 + the largest coefficient (Cauchy's bound). The start
            // values are spread on that circle, turned off the real axis so no two coincide.
            double radius = 1.0 + bound;
            for (int k = 0; k < degree; k++)
            {
                double angle = 2.0 * Math.PI * k / degree + 0.4;
                realParts[k] = radius * Math.Cos(angle);
                imaginaryParts[k] = radius * Math.Sin(angle);
            }
            for (int iteration = 0; iteration < 500; iteration++)
            {
                double largestStep = 0.0;
                for (int k = 0; k < degree; k++)
                {
                    double zRe = realParts[k];
                    double zIm = imaginaryParts[k];
                    // The value at z by Horner's rule.
                    double pRe = 1.0;
                    double pIm = 0.0;
                    for (int i = 1; i <= degree; i++)
                    {
                        double re = pRe * zRe - pIm * zIm + monic[i];
                        pIm = pRe * zIm + pIm * zRe;
                        pRe = re;
                    }
                    // The product of the distances to every other root estimate.
                    double qRe = 1.0;
                    double qIm = 0.0;
                    for (int j = 0; j < degree; j++)
                    {
                        if (j == k)
                        {
                            continue;
                        }
                        double dRe = zRe - realParts[j];
                        double dIm = zIm - imaginaryParts[j];
                        double re = qRe * dRe - qIm * dIm;
                        qIm = qRe * dIm + qIm * dRe;
                        qRe = re;
                    }
                    double denominator = qRe * qRe + qIm * qIm;
                    if (denominator == 0.0)
                    {
                        continue;
                    }
                    double stepRe = (pRe * qRe + pIm * qIm) / denominator;
                    double stepIm = (pIm * qRe - pRe * qIm) / denominator;
                    realParts[k] = zRe - stepRe;
                    imaginaryParts[k] = zIm - stepIm;
                    largestStep = Math.Max(largestStep, Math.Sqrt(stepRe * stepRe + stepIm * stepIm));
                }
                if (largestStep <= 1E-14 * radius)
                {
                    break;
                }
            }
            for (int k = 0; k < degree; k++)
            {
                if (Math.Abs(imaginaryParts[k]) <= 1E-09 * Math.Max(1.0, Math.Abs(realParts[k])))
                {
                    imaginaryParts[k] = 0.0;
                }
            }
        }
    }
}
