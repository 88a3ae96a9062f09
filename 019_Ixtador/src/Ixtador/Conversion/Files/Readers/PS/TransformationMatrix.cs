namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// A PDF transformation matrix [A B C D E F], applied to row vectors: a point (x, y) maps to
    /// (A·x + C·y + E, B·x + D·y + F). E and F are also read as XShift and YShift.
    /// </summary>
    public sealed class TransformationMatrix
    {
        private float a;
        private float b;
        private float c;
        private float d;
        private float e;
        private float f;

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public TransformationMatrix()
            : this(1, 0, 0, 1, 0, 0)
        {
        }

        public TransformationMatrix(double a, double b, double c, double d, double e, double f)
        {
            this.a = (float)a;
            this.b = (float)b;
            this.c = (float)c;
            this.d = (float)d;
            this.e = (float)e;
            this.f = (float)f;
        }

        public float A { get { return a; } set { a = value; } }
        public float B { get { return b; } set { b = value; } }
        public float C { get { return c; } set { c = value; } }
        public float D { get { return d; } set { d = value; } }
        public float E { get { return e; } set { e = value; } }
        public float F { get { return f; } set { f = value; } }

        public float XShift { get { return e; } }
        public float YShift { get { return f; } }

        /// <summary>
        /// Translates before the current transform, as the text operators Td and T* do: the offset
        /// moves by (dx, dy) mapped through the linear part.
        /// </summary>
        public void TranslateTransform(double dx, double dy)
        {
            e += (float)(a * dx + c * dy);
            f += (float)(b * dx + d * dy);
        }

        /// <summary>
        /// Maps the point (x, y) through the matrix.
        /// </summary>
        public double[] Transform(double x, double y)
        {
            return new double[] { a * x + c * y + e, b * x + d * y + f };
        }

        public TransformationMatrix Clone()
        {
            return new TransformationMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// The product for row vectors: a point goes through left first, then right.
        /// </summary>
        public static TransformationMatrix operator *(TransformationMatrix left, TransformationMatrix right)
        {
            return new TransformationMatrix(
                (double)left.a * right.a + (double)left.b * right.c,
                (double)left.a * right.b + (double)left.b * right.d,
                (double)left.c * right.a + (double)left.d * right.c,
                (double)left.c * right.b + (double)left.d * right.d,
                (double)left.e * right.a + (double)left.f * right.c + right.e,
                (double)left.e * right.b + (double)left.f * right.d + right.f);
        }
    }
}
