using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Solves the curve fitting's normal equations.
    /// </summary>
    internal static class LinearEquations
    {
        /// <summary>
        /// Solves matrix · s = b by Gaussian elimination with row pivoting, once for the X and
        /// once for the Y values of b. The matrix is changed.
        /// </summary>
        public static IxtadorPoint[] Solve(double[][] matrix, IxtadorPoint[] b)
        {
            int n = b.Length;
            double[] x = new double[n];
            double[] y = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = b[i].X;
                y[i] = b[i].Y;
            }
            for (int column = 0; column < n; column++)
            {
                int pivot = column;
                for (int row = column + 1; row < n; row++)
                {
                    if (Math.Abs(matrix[row][column]) > Math.Abs(matrix[pivot][column]))
                    {
                        pivot = row;
                    }
                }
                double[] pivotRow = matrix[pivot];
                matrix[pivot] = matrix[column];
                matrix[column] = pivotRow;
                double value = x[pivot]; x[pivot] = x[column]; x[column] = value;
                value = y[pivot]; y[pivot] = y[column]; y[column] = value;
                for (int row = column + 1; row < n; row++)
                {
                    double factor = matrix[row][column] / matrix[column][column];
                    for (int k = column; k < n; k++)
                    {
                        matrix[row][k] -= factor * matrix[column][k];
                    }
                    x[row] -= factor * x[column];
                    y[row] -= factor * y[column];
                }
            }
            IxtadorPoint[] solution = new IxtadorPoint[n];
            for (int row = n - 1; row >= 0; row--)
            {
                for (int k = row + 1; k < n; k++)
                {
                    x[row] -= matrix[row][k] * x[k];
                    y[row] -= matrix[row][k] * y[k];
                }
                x[row] /= matrix[row][row];
                y[row] /= matrix[row][row];
                solution[row] = new IxtadorPoint((float)x[row], (float)y[row]);
            }
            return solution;
        }
    }
}
