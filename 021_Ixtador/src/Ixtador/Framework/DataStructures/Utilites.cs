using System;

namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// The direction factor the faces' crossing test reads from an edge vector.
    /// </summary>
    internal static class Utilites
    {
        /// <summary>
        /// The vector's angle as a part of a half turn, in (-1, 1]: a rising edge gives (0, 1),
        /// a falling one (-1, 0) and a level one 0 or 1.
        /// </summary>
        public static double Factorize(double dy, double dx)
        {
            return Math.Atan2(dy, dx) / Math.PI;
        }
    }
}
