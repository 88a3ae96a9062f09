using System;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Supportive functions of the drill shape, for the drill manipulator, the drill drawing and
    /// the shapes that explode, tile or optimise drill points.
    /// </summary>
    public static class DrillShapeSupportiveFunctions
    {
        /// <summary>
        /// The matrix that takes the drill points from the data they were read in to the placed
        /// shape: the data box (the CBN corners) is moved to the origin and scaled to the shape's
        /// width and height, then flipped, slanted, rotated and moved to the location in the same
        /// order the drill manipulator places the shape's outline. A data box without extent on an
        /// axis (a single point, or points on one line) keeps that axis unscaled. The caller owns
        /// and disposes the matrix.
        /// </summary>
        public static Matrix GetTransformationMatrix(DrillShape drillShape)
        {
            Matrix matrix = new Matrix();
            IxtadorPointReadOnly lowerLeft = drillShape.CbnLowerLeftCorner;
            IxtadorPointReadOnly upperRight = drillShape.CbnUpperRightCorner;
            float dataWidth = upperRight.X - lowerLeft.X;
            float dataHeight = upperRight.Y - lowerLeft.Y;

            matrix.Translate(-lowerLeft.X, -lowerLeft.Y, MatrixOrder.Append);
            matrix.Scale(dataWidth == 0f ? 1f : drillShape.Width / dataWidth, dataHeight == 0f ? 1f : drillShape.Height / dataHeight, MatrixOrder.Append);
            if (drillShape.FlippedHorizontally)
            {
                matrix.Scale(-1f, 1f, MatrixOrder.Append);
                matrix.Translate(drillShape.Width, 0f, MatrixOrder.Append);
            }
            // The angles are in radians; Matrix.Rotate takes degrees.
            matrix.Shear((float)Math.Tan(drillShape.ItalicAngle), 0f, MatrixOrder.Append);
            matrix.Rotate((float)(drillShape.DrillShapeAngle * 180.0 / Math.PI), MatrixOrder.Append);
            matrix.Translate(drillShape.Location.X, drillShape.Location.Y, MatrixOrder.Append);
            return matrix;
        }
    }
}
