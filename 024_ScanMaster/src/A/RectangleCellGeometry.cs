/*
 * Holds the width, height, center point and angle of a rectangular cell as independent mutable
 * values. No setter validates its input or keeps the values consistent with each other. Every
 * getter and setter follows one pattern: the plain field access sits in a try block, and on
 * failure the exception, the object and, for setters, the incoming value go to QPK before a bare
 * throw rethrows it with its original stack trace.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A
{
    internal class RectangleCellGeometry
    {
		private float width = default(float);

		private float height = default(float);

		/// <summary>
		/// Null until Center is assigned, while width, height and angle start at zero.
		/// </summary>
		private IxtadorPoint center = null;

		private float angle = default(float);

        public float Width
        {
            get
            {
                try
                {
                    return width;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
				throw;
                }
            }

			set
			{
				try
				{
					width = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
				throw;
                }
			}
        }

        public float Height
        {
            get
            {
                try
                {
                    return height;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
				throw;
                }
            }

			set
			{
				try
				{
					height = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
				throw;
                }
			}
        }

        public IxtadorPoint Center
        {
            get
            {
                try
                {
                    return center;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
				throw;
                }
            }

			set
			{
				try
				{
					center = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
				throw;
                }
			}
        }

        /// <summary>
        /// Stored as given, with no unit or range applied, so callers decide what the value means.
        /// </summary>
        public float Angle
        {
            get
            {
                try
                {
                    return angle;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
				throw;
                }
            }

			set
			{
				try
				{
					angle = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
				throw;
                }
			}
        }
    }
}
