// Stand-in for ScottPlot 4's cubic interpolation (NuGet serves only ScottPlot 5): the one call that
// 026_ScanMasterPropertyViewer's wobble editor makes.
using System;

namespace ScottPlot.Statistics.Interpolation
{
    public static class Cubic
    {
        /// <summary>
        /// A smooth curve through the points, in the given order: a natural cubic spline of x and y
        /// over the distance along the points, sampled at count evenly spaced places from the first
        /// point to the last.
        /// </summary>
        public static (double[] xs, double[] ys) InterpolateXY(double[] xs, double[] ys, int count)
        {
            if (xs == null || ys == null || xs.Length != ys.Length || xs.Length < 2)
            {
                throw new ArgumentException("xs and ys must be arrays of the same length, with at least two points");
            }
            if (count < 2)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "at least two points must be made");
            }
            int n = xs.Length;
            double[] t = new double[n];
            for (int i = 1; i < n; i++)
            {
                double step = Math.Sqrt(Math.Pow(xs[i] - xs[i - 1], 2) + Math.Pow(ys[i] - ys[i - 1], 2));
                t[i] = t[i - 1] + (step > 0 ? step : 1e-9);
            }
            double[] mx = SecondDerivatives(t, xs);
            double[] my = SecondDerivatives(t, ys);
            double[] outX = new double[count];
            double[] outY = new double[count];
            int k = 0;
            for (int j = 0; j < count; j++)
            {
                double u = t[0] + (t[n - 1] - t[0]) * j / (count - 1);
                while (k < n - 2 && u > t[k + 1])
                {
                    k++;
                }
                outX[j] = Evaluate(t, xs, mx, k, u);
                outY[j] = Evaluate(t, ys, my, k, u);
            }
            return (outX, outY);
        }

        /// <summary>The second derivatives of the natural spline at the knots (zero at both ends).</summary>
        private static double[] SecondDerivatives(double[] t, double[] v)
        {
            int n = t.Length;
            double[] m = new double[n];
            double[] c = new double[n];
            double[] d = new double[n];
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = t[i] - t[i - 1];
                double h1 = t[i + 1] - t[i];
                double a = h0;
                double b = 2 * (h0 + h1);
                double r = 6 * ((v[i + 1] - v[i]) / h1 - (v[i] - v[i - 1]) / h0);
                double denominator = b - a * c[i - 1];
                c[i] = h1 / denominator;
                d[i] = (r - a * d[i - 1]) / denominator;
            }
            for (int i = n - 2; i > 0; i--)
            {
                m[i] = d[i] - c[i] * m[i + 1];
            }
            return m;
        }

        private static double Evaluate(double[] t, double[] v, double[] m, int k, double u)
        {
            double h = t[k + 1] - t[k];
            double a = (t[k + 1] - u) / h;
            double b = (u - t[k]) / h;
            return a * v[k] + b * v[k + 1] + ((a * a * a - a) * m[k] + (b * b * b - b) * m[k + 1]) * h * h / 6;
        }
    }
}
