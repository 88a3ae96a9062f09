/*
 * Holds the radius and center point of a circular cell as a plain mutable pair, and nothing checks
 * or derives the values. Each accessor wraps its single read or write in a try block whose catch
 * hands the exception and the object to QPK and then rethrows.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A
{
    internal class CircleCellGeometry
    {
		private float radius = default(float);

		/// <summary>
		/// Stays null until Center is set, so readers must expect a null point.
		/// </summary>
		private IxtadorPoint center = null;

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

        public float Radius
        {
            get
            {
                try
                {
                    return radius;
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
					radius = value;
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
