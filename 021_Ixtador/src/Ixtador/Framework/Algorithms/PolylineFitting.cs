using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The parameters and errors the curve fitting reads from the points it fits, a cubic being
    /// a polyline of its four control points.
    /// </summary>
    internal static class PolylineFitting
    {
        /// <summary>
        /// Chord-length parameters of points[left..right], from 0 at left to 1 at right.
        /// </summary>
        public static IList<float> ParameterizeArcLength(this IxtadorPolyline points, int left, int right)
        {
            List<float> u = new List<float> { 0f };
            for (int i = left + 1; i <= right; i++)
            {
                u.Add(u[u.Count - 1] + points.Vertices[i].Distance(points.Vertices[i - 1]));
            }
            float length = u[u.Count - 1];
            for (int i = 1; i < u.Count; i++)
            {
                u[i] = length > 0f ? u[i] / length : (float)i / (u.Count - 1);
            }
            return u;
        }

        /// <summary>
        /// The largest distance of points[left..right] from the cubic at their parameters, and
        /// the index of that point.
        /// </summary>
        public static void ComputeMaxError(this IxtadorPolyline points, int left, int right, IxtadorPolyline bezCurve, IList<float> u, out float maxError, out int splitPoint)
        {
            maxError = 0f;
            splitPoint = (left + right + 1) / 2;
            for (int i = left + 1; i < right; i++)
            {
                float distance = PointAt(bezCurve.Vertices, 3, u[i - left]).Distance(points.Vertices[i]);
                if (distance >= maxError)
                {
                    maxError = distance;
                    splitPoint = i;
                }
            }
        }

        /// <summary>
        /// One Newton-Raphson step for each parameter towards the nearest point of the cubic.
        /// </summary>
        public static IList<float> ReparameterizeArcLangth(this IxtadorPolyline points, int left, int right, IList<float> u, IxtadorPolyline bezCurve)
        {
            List<IxtadorPoint> q = bezCurve.Vertices;
            List<IxtadorPoint> q1 = new List<IxtadorPoint>();
            List<IxtadorPoint> q2 = new List<IxtadorPoint>();
            for (int i = 0; i < 3; i++)
            {
                q1.Add(new IxtadorPoint(3 * (q[i + 1].X - q[i].X), 3 * (q[i + 1].Y - q[i].Y)));
            }
            for (int i = 0; i < 2; i++)
            {
                q2.Add(new IxtadorPoint(2 * (q1[i + 1].X - q1[i].X), 2 * (q1[i + 1].Y - q1[i].Y)));
            }
            List<float> result = new List<float>();
            for (int i = left; i <= right; i++)
            {
                float t = u[i - left];
                IxtadorPoint p = PointAt(q, 3, t);
                IxtadorPoint d1 = PointAt(q1, 2, t);
                IxtadorPoint d2 = PointAt(q2, 1, t);
                float dx = p.X - points.Vertices[i].X;
                float dy = p.Y - points.Vertices[i].Y;
                float numerator = dx * d1.X + dy * d1.Y;
                float denominator = d1.X * d1.X + d1.Y * d1.Y + dx * d2.X + dy * d2.Y;
                result.Add(denominator == 0f ? t : t - numerator / denominator);
            }
            return result;
        }

        /// <summary>
        /// The point of the Bezier curve of the given degree at t, by de Casteljau.
        /// </summary>
        private static IxtadorPoint PointAt(IList<IxtadorPoint> controlPoints, int degree, float t)
        {
            float[] x = new float[degree + 1];
            float[] y = new float[degree + 1];
            for (int i = 0; i <= degree; i++)
            {
                x[i] = controlPoints[i].X;
                y[i] = controlPoints[i].Y;
            }
            for (int level = 1; level <= degree; level++)
            {
                for (int i = 0; i <= degree - level; i++)
                {
                    x[i] = (1 - t) * x[i] + t * x[i + 1];
                    y[i] = (1 - t) * y[i] + t * y[i + 1];
                }
            }
            return new IxtadorPoint(x[0], y[0]);
        }
    }
}
