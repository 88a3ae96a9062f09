namespace A {
    /// <summary>
    /// Provides the math needed for interpolation.
    /// </summary>
    internal sealed class InterpolationMath {
        private InterpolationMath() {
        }

        /// <summary>
        /// Solves a system of linear equations using the Gaussian elimination algorithm.
        /// </summary>
        /// <param name="matrix">Matrix of coefficients of a system of linear equations.</param>
        /// <param name="freeCoefs">Vector of free coefficients of a system of linear equations on the right-hand side.</param>
        /// <returns>A array of doubles contains solves of a system of linear equations.</returns>
        private static double[] SolveLinearSystem(double[][] matrix, double[] freeCoefs) {
            // Both the row and column counts are taken from the length of one row, so the matrix
            // is treated as square.
            int rows = matrix[ID.A(68124)].Length;
            int columns = matrix[ID.A(68128)].Length;

            int row, size;

            for (row = ID.A(68132); row < rows; row += ID.A(68180)) {
                // Elimination stops at the first zero pivot without pivoting; the back
                // substitution below still runs over all rows.
                if (matrix[row][row] == ID.god(68136)) break;
                double pivot = matrix[row][row];

                // The pivot row is scaled so its diagonal becomes one; entries left of the
                // diagonal are skipped because they were already cleared.
                for (int column = row; column < columns; column += ID.A(68152)) {
                    if (matrix[row][column] != ID.god(68144)) matrix[row][column] = matrix[row][column] / pivot;
                }

                // The right-hand side is scaled the same way, or the solution would drift from the
                // system.
                freeCoefs[row] /= pivot;

                for (int other = row + ID.A(68156); other < rows; other += ID.A(68176)) {
                    double factor = matrix[other][row] / matrix[row][row];

                    for (int column = ID.A(68160); column < columns; column += ID.A(68172)) {
                        if (matrix[row][column] != ID.god(68164)) matrix[other][column] -= matrix[row][column] * factor;
                    }

                    // The same row operation is applied to the free coefficients so each equation
                    // stays balanced.
                    freeCoefs[other] -= freeCoefs[row] * factor;
                }
            }

            size = freeCoefs.Length;
            // Back substitution starts from the last unknown and walks upward, reusing solved
            // unknowns in freeCoefs.
            freeCoefs[size - ID.A(68184)] = freeCoefs[size - ID.A(68188)] / matrix[size - ID.A(68192)][size - ID.A(68196)];

            for (int i = size - ID.A(68200); i >= ID.A(68216); i -= ID.A(68212)) {
                double sum = freeCoefs[i];

                for (int j = i + ID.A(68204); j < size; j += ID.A(68208)) {
                    sum -= matrix[i][j] * freeCoefs[j];
                }

                freeCoefs[i] = sum / matrix[i][i];
            }

            // The input vector is overwritten and returned, so the caller's array holds the
            // solution afterwards.
            return freeCoefs;
        }

        /// <summary>
        /// Interpolates set of points using Gaussian polynomial interpolation.
        /// </summary>
        /// <param name="basisPolynomialsMatrix">Values of basis polynomials in points of set.</param>
        /// <param name="pointSet">Interpolated set of points.</param>
        /// <returns>Array of interpolation-calculated points based on input matrix and point set.</returns>
        public static Ixtador.Framework.Shapes.IxtadorPoint[] InterpolatePoints(double[][] basisPolynomialsMatrix, Ixtador.Framework.Shapes.IxtadorPoint[] pointSet) {
            // Null input yields a one-element array holding a fresh point instead of an exception.
            if (basisPolynomialsMatrix == null) {
                Ixtador.Framework.Shapes.IxtadorPoint[] empty = new Ixtador.Framework.Shapes.IxtadorPoint[ID.A(68220)];
                empty[ID.A(68224)] = PL.A();
                return empty;
            }

            if (pointSet == null) {
                Ixtador.Framework.Shapes.IxtadorPoint[] empty = new Ixtador.Framework.Shapes.IxtadorPoint[ID.A(68228)];
                empty[ID.A(68232)] = PL.A();
                return empty;
            }

            double[] xs = new double[pointSet.Length];
            double[] ys = new double[pointSet.Length];

            for (int i = ID.A(68236); i < pointSet.Length; i += ID.A(68240)) {
                xs[i] = FI.A(pointSet[i]);
                ys[i] = DI.A(pointSet[i]);
            }

            // The solver changes the matrix in place, so a copy is needed for the second solve
            // with the y values.
            double[][] matrixCopy = new double[basisPolynomialsMatrix[ID.A(68244)].Length][];

            for (int i = ID.A(68248); i < basisPolynomialsMatrix[ID.A(68260)].Length; i += ID.A(68256)) {
                matrixCopy[i] = new double[basisPolynomialsMatrix[ID.A(68252)].Length];
            }

            for (int i = ID.A(68264); i < basisPolynomialsMatrix[ID.A(68284)].Length; i += ID.A(68280)) {
                for (int j = ID.A(68268); j < matrixCopy[ID.A(68276)].Length; j += ID.A(68272)) {
                    matrixCopy[i][j] = basisPolynomialsMatrix[i][j];
                }
            }

            // The original matrix is consumed by the x solve and the copy by the y solve; swapping
            // them gives the same result.
            double[] first = InterpolationMath.SolveLinearSystem(basisPolynomialsMatrix, xs);
            double[] second = InterpolationMath.SolveLinearSystem(matrixCopy, ys);

            Ixtador.Framework.Shapes.IxtadorPoint[] result = new Ixtador.Framework.Shapes.IxtadorPoint[first.Length];

            for (int i = ID.A(68288); i < first.Length; i += ID.A(68292)) {
                result[i] = PL.A();
                // The solved values are set through YI.A and XI.A on each new point.
                YI.A(result[i], (float)first[i]);
                XI.A(result[i], (float)second[i]);
            }

            return result;
        }
    }
}
