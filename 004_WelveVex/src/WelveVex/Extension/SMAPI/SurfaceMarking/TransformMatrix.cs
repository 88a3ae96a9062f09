using System;
using A;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// The state of a 3D model: an affine transform kept as a 4x4 matrix in row-major order (Elements),
    /// starting as the identity. Move, Rotate and Scale each compose a new step after the ones
    /// already made.
    /// </summary>
    internal class TransformMatrix
    {
        internal double[] Elements;

        public TransformMatrix()
        {
            Elements = new double[16];
            Elements[0] = Elements[5] = Elements[10] = Elements[15] = 1.0;
        }

        public void Move(float dx, float dy, float dz)
        {
            double[] step = Identity();
            step[3] = dx;
            step[7] = dy;
            step[11] = dz;
            Compose(step);
        }

        /// <summary>
        /// Rotates by angle degrees about the line through center parallel to the axis.
        /// </summary>
        public void Rotate(float angle, IxtadorPoint center, ThreeDRotationAxis axis)
        {
            double radians = angle * Math.PI / 180.0;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            double[] rotation = Identity();
            switch (axis)
            {
                case ThreeDRotationAxis.X:
                    rotation[5] = cos; rotation[6] = -sin;
                    rotation[9] = sin; rotation[10] = cos;
                    break;
                case ThreeDRotationAxis.Y:
                    rotation[0] = cos; rotation[2] = sin;
                    rotation[8] = -sin; rotation[10] = cos;
                    break;
                default:
                    rotation[0] = cos; rotation[1] = -sin;
                    rotation[4] = sin; rotation[5] = cos;
                    break;
            }
            AboutPoint(rotation, center);
        }

        public void Scale(float scaleFactor, IxtadorPoint center)
        {
            double[] scale = Identity();
            scale[0] = scale[5] = scale[10] = scaleFactor;
            AboutPoint(scale, center);
        }

        private void AboutPoint(double[] linear, IxtadorPoint center)
        {
            Move(-center.X, -center.Y, -center.Z);
            Compose(linear);
            Move(center.X, center.Y, center.Z);
        }

        private static double[] Identity()
        {
            return new TransformMatrix().Elements;
        }

        /// <summary>
        /// Elements becomes step × Elements, so step acts after what is already there.
        /// </summary>
        private void Compose(double[] step)
        {
            double[] result = new double[16];
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    double sum = 0.0;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += step[row * 4 + k] * Elements[k * 4 + column];
                    }
                    result[row * 4 + column] = sum;
                }
            }
            Elements = result;
        }
    }
}
