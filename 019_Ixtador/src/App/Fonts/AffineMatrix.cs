/*
 * Holds a 2D affine transform as six doubles laid out for row vectors, so a point (x, y) maps to
 * (x*m11 + y*m21 + m31, x*m12 + y*m22 + m32). Callers build it from six values or start from the
 * identity, shift it with Translate, combine two with the static Multiply, and read the parts back
 * as floats.
 */
namespace App.Fonts
{
	/// <summary>
	/// Affine transformation matrix.
	/// </summary>
	internal sealed class AffineMatrix
	{
		#region [Constructor/Public Methodss]
        /// <summary>
        /// Constructor
        /// </summary>
		public AffineMatrix()
		{
			// The other four fields keep their default 0, so a matrix built this way is the
			// identity.
			this.m11 = 1;
			this.m22 = 1;

		}

        /// <summary>
        /// Constructor
        /// </summary>
        public AffineMatrix(double eM11,double eM12,double eM21,double eM22,double eM31,double eM32)
		{
			this.m11=eM11;
			this.m12=eM12;
			this.m21=eM21;
			this.m22=eM22;
			this.m31=eM31;
			this.m32=eM32;
		}
		#endregion

		#region [Public Properties]
		public float M11
		{
			get { return (float)m11; }
        }

		public float M12
		{
			get { return (float)m12; }
        }

		public float M21
		{
			get { return (float)m21; }
        }

		public float M22
		{
			get { return (float)m22; }
        }
		
		public float OffsetX
		{
			get { return (float)m31; }
        }

		public float OffsetY
		{
			get { return (float)m32; }
        }
		#endregion

		#region [Public Methods]
        public void Translate(double dx, double dy)
		{
			// Moves the origin along the current axes: with m11 = 2, m22 = 3 and dx = dy = 1, the
			// offset grows by (2, 3).
			this.m31 += (this.m11 * dx) + (this.m21 * dy);
			this.m32 += (this.m12 * dx) + (this.m22 * dy);
		}

        public AffineMatrix Clone()
		{
			AffineMatrix cm = new AffineMatrix();
			cm.m11=m11;
			cm.m12=m12;
			cm.m21=m21;
			cm.m22=m22;
			cm.m31=m31;
			cm.m32=m32;
			return cm;
		}

        /// <summary>
        /// Returns left times right, which applies left first and then right; neither input is
        /// modified.
        /// </summary>
        static public AffineMatrix Multiply(AffineMatrix left, AffineMatrix right)
		{
			AffineMatrix result=new AffineMatrix();
			result.m11=left.m11 * right.m11 + left.m12 * right.m21 ;
			result.m12=left.m11 * right.m12 + left.m12 * right.m22 ;
			result.m21=left.m21 * right.m11 + left.m22 * right.m21 ;
			result.m22=left.m21 * right.m12 + left.m22 * right.m22 ;
			result.m31=left.m31 * right.m11 + left.m32 * right.m21 + right.m31;
			result.m32=left.m31 * right.m12 + left.m32 * right.m22 + right.m32;
			return result;
		}
		#endregion

		#region [Private members]
        double m11;
        double m21;
        double m12;
        double m22;
        double m31;
        double m32;
		#endregion
	}
}
