/*
 * Represents a 3×3 matrix stored row-major in nine doubles and used as a 2D affine transform: the
 * first two rows hold the linear part with the X and Y offsets in their third column.
 * ApplyTransform maps a point's X and Y and leaves Z as it is. Callers fill it with SetMatrix or
 * ModifyMatrix, combine matrices with *, and get an inverse as a new Matrix from SetToInverse.
 */
using System;

namespace LorneLor.CommonLib.General
{


    public class Matrix
    {
        /// <summary>
        /// Row-major: index 3*row + column, so [0] [1] [2] are A, B, Xo, [3] [4] [5] are C, D, Yo,
        /// and [8] is Zo.
        /// </summary>
        private double[] m_dC = new double[9];

        public Matrix()
        {
            Array.Clear((Array)m_dC, 0, 9);
        }


        /// <summary>
        /// Raw access to all nine entries by flat index; an index outside 0 to 8 throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public double this[int index]
        {
            get { return m_dC[index]; }
            set { m_dC[index] = value; }
        }

        public double A
        {
            get { return m_dC[0]; }
        }
        public double B
        {
            get { return m_dC[1]; }
        }
        public double C
        {
            get { return m_dC[3]; }
        }
        public double D
        {
            get { return m_dC[4]; }
        }
        public double Xo
        {
            get { return m_dC[2]; }
        }
        public double Yo
        {
            get { return m_dC[5]; }
        }
        public double Zo
        {
            get { return m_dC[8]; }
        }

        public void SetToIdentity()
        {
            Array.Clear((Array)m_dC, 0, 9);

            m_dC[0] = 1d;
            m_dC[4] = 1d;
            m_dC[8] = 1d;
        }

        public bool IsIdentity()
        {
            // Exact floating-point comparison, so a matrix that is identity only up to rounding,
            // such as ModifyMatrix with scales 1 and rotation 360, returns false.
            if (m_dC[0] == 1 && m_dC[1] == 0 && m_dC[2] == 0 &&
                m_dC[3] == 0 && m_dC[4] == 1 && m_dC[5] == 0 &&
                m_dC[6] == 0 && m_dC[7] == 0 && m_dC[8] == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Leaves this matrix unchanged and returns a new one built from the cofactors times the
        /// reciprocal of the determinant. A zero determinant gives infinite or NaN entries rather
        /// than an exception, since the division is done in double.
        /// </summary>
        public Matrix SetToInverse()
        {
            double dInvDet = 1 /
                (
                m_dC[0] * (m_dC[4] * m_dC[8] - m_dC[5] * m_dC[7]) - m_dC[1] * (m_dC[3] * m_dC[8] - m_dC[5] * m_dC[6]) + m_dC[2] * (m_dC[3] * m_dC[7] - m_dC[4] * m_dC[6])
                );

            var poInverseMatrix = new Matrix()
            {
                [0] = (dInvDet * (m_dC[4] * m_dC[8] - m_dC[5] * m_dC[7])),
                [1] = (-dInvDet * (m_dC[1] * m_dC[8] - m_dC[2] * m_dC[7])),
                [2] = (dInvDet * (m_dC[1] * m_dC[5] - m_dC[2] * m_dC[4])),
                [3] = (-dInvDet * (m_dC[3] * m_dC[8] - m_dC[5] * m_dC[6])),
                [4] = (dInvDet * (m_dC[0] * m_dC[8] - m_dC[2] * m_dC[6])),
                [5] = (-dInvDet * (m_dC[0] * m_dC[5] - m_dC[2] * m_dC[3])),
                [6] = (dInvDet * (m_dC[3] * m_dC[7] - m_dC[4] * m_dC[6])),
                [7] = (-dInvDet * (m_dC[0] * m_dC[7] - m_dC[1] * m_dC[6])),
                [8] = (dInvDet * (m_dC[0] * m_dC[4] - m_dC[1] * m_dC[3])),
            };

            return poInverseMatrix;
        }

        /// <summary>
        /// Overwrites all nine entries; the bottom row, including [8], stays 0, unlike ModifyMatrix
        /// and SetToIdentity which put 1 in [8].
        /// </summary>
        public void SetMatrix(
            double A,
            double B,
            double C,
            double D,
            double Xo,
            double Yo
        )
        {
            Array.Clear((Array)m_dC, 0, 9);

            m_dC[0] = A;
            m_dC[1] = B;
            m_dC[2] = Xo;

            m_dC[3] = C;
            m_dC[4] = D;
            m_dC[5] = Yo;
        }

        /// <summary>
        /// Reads six values in the order A, B, C, D, Xo, Yo, so affineTransform[2] becomes C at [3]
        /// and affineTransform[4] becomes Xo at [2]; an array shorter than six throws.
        /// </summary>
        public void SetMatrix(double[] affineTransform)
        {
            Array.Clear((Array)m_dC, 0, 9);

            m_dC[0] = affineTransform[0];
            m_dC[1] = affineTransform[1];
            m_dC[2] = affineTransform[4];

            m_dC[3] = affineTransform[2];
            m_dC[4] = affineTransform[3];
            m_dC[5] = affineTransform[5];
        }

        /// <summary>
        /// Builds scale, rotation and offset in one step, with the angle negated before conversion.
        /// With scales 1 and rotation 90, dCosRot is 0 and dSinRot is -1, giving A 0, B -1, C 1, D
        /// 0, so ApplyTransform sends (1, 0) to (0, 1).
        /// </summary>
        public void ModifyMatrix(double pdScaleX, double pdScaleY, double pdOffsetX, double pdOffsetY, double pdRotation //Rotation in Degrees
)
        {
            Array.Clear((Array)m_dC, 0, 9);

            double dRotationRad = -pdRotation * (System.Math.PI / 180);
            double dCosRot = System.Math.Cos(dRotationRad);
            double dSinRot = System.Math.Sin(dRotationRad);

            m_dC[0] = pdScaleX * dCosRot;
            m_dC[1] = pdScaleY * dSinRot;
            m_dC[2] = pdOffsetX;

            m_dC[3] = pdScaleX * -dSinRot;
            m_dC[4] = pdScaleY * dCosRot;
            m_dC[5] = pdOffsetY;

            m_dC[8] = 1;
        }

        /// <summary>
        /// With entry (row iC, column iR) at 3*iC + iR, each entry sums poSource2[iC][i] times
        /// poSource1[i][iR], which is the ordinary product poSource2 × poSource1; for transforms
        /// read by ApplyTransform, the result applies poSource1 first and then poSource2.
        /// </summary>
        public static Matrix operator *(Matrix poSource1, Matrix poSource2)
        {
            var oMat = new Matrix();

            for (int iC = 0; iC < 3; iC++)
            {
                for (int iR = 0; iR < 3; iR++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        oMat[3 * iC + iR] = oMat[3 * iC + iR] + poSource1[3 * i + iR] * poSource2[3 * iC + i];
                    }
                }
            }
            return oMat;
        }

        /// <summary>
        /// Uses only the first two rows; [6], [7] and [8] are ignored and Z is copied unchanged.
        /// </summary>
        public Point3D ApplyTransform(Point3D poPt)
        {
            var oRetPt = new Point3D(
                0d,
                0d,
                0d)
            {
                X = m_dC[0] * poPt.X + m_dC[1] * poPt.Y + m_dC[2],
                Y = m_dC[3] * poPt.X + m_dC[4] * poPt.Y + m_dC[5],
                Z = poPt.Z,
            };
            return oRetPt;
        }
    }
}
