using System.Collections.Generic;
using Ixtador.Framework.Native;
using System;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// Contains information on the horizontal or vertical offset of a character in the zero point reference system.
    /// The Transformation matrix indicates the transform to match the character to the zero point location.
    /// </summary>
    public struct OffsetInfo
    {
        /// <summary>
        /// Immutable per-character offset. A default-constructed instance has a null matrix.
        /// </summary>
        readonly int offset;
        readonly int characterSize;
        /// <summary>
        /// Six floats in row-major order of a 2x3 affine matrix.
        /// </summary>
        readonly float[] transformationMatrix; // 2D array translated to 1D

        /// <summary>
        /// Constructor
        /// </summary>
        public OffsetInfo(int characterSize, int offset)
        {
            this.characterSize = characterSize;
            this.offset = offset;
            // Starts as identity: scale 1, no shear, no translation. Elements 0 and 4 are 1, and
            // the rest are 0.
            this.transformationMatrix = new float[6];
            transformationMatrix[0] = 1.0f;
            transformationMatrix[1] = 0.0f;
            transformationMatrix[2] = 0.0f;
            transformationMatrix[3] = 0.0f;
            transformationMatrix[4] = 1.0f;
            transformationMatrix[5] = 0.0f;
        }

        /// <summary>
        /// The character transformation matrix to position in the zero point reference
        /// </summary>
        public IList<float> TransformationMatrix
        {
            // Returns the internal array itself, so callers can change the elements despite the
            // readonly field.
            get { return transformationMatrix; }
        }

        /// <summary>
        /// The character size specified in the usage
        /// </summary>
        public int CharacterSize
        {
            get { return characterSize; }
        }

        /// <summary>
        /// The total offset from the initial position based on the transformation matrix
        /// </summary>
        public int Offset
        {
            get { return offset; }
        }

        /// <summary>
        /// Custom equals operator
        /// </summary>
        public bool Equals(OffsetInfo offsetInfo)
        {
            // The matrix is compared element by element. Two instances built separately with equal
            // numbers are therefore equal.
            return ((offsetInfo.offset == offset) &&
                (offsetInfo.characterSize == characterSize) &&
                MatrixEquals(offsetInfo.transformationMatrix, transformationMatrix));
        }

        private static bool MatrixEquals(float[] a, float[] b)
        {
            if (a == b) { return true; }
            if (a == null || b == null || a.Length != b.Length) { return false; }
            for (int i = 0; i < a.Length; i++)
            {
                if (!a[i].Equals(b[i])) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Custom equals operator
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is OffsetInfo)) { return false; }
            return this.Equals((OffsetInfo)obj);
        }

        /// <summary>
        /// Equal operator
        /// </summary>
        public static bool operator == (OffsetInfo value1, OffsetInfo value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Not equals operator
        /// </summary>
        public static bool operator != (OffsetInfo value1, OffsetInfo value2)
        {
            return !(value1.Equals(value2));
        }

        /// <summary>
        /// Hash code helper
        /// </summary>
        public override int GetHashCode()
        {
            // Equal instances share offset and characterSize, so they hash alike. For example,
            // offset 3 and size 4 give 12. A zero in either field gives 0.
            return offset * characterSize; // Don't use the transformation array
        }
    }
}
