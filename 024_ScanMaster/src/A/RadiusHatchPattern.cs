/*
 * Holds a hatch pattern name and a float radius. The constructor sets both from EYJ and FYJ
 * values. The setters are private, so outside code can only read them.
 */
using System;

namespace A
{
	internal class RadiusHatchPattern : INamedHatchPattern
	{
		private string pattern;

		private float radius;

		public string Pattern
		{
			get
			{
				try
				{
					return pattern;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					pattern = value;
				}
				catch (Exception ex)
				{
					EZJ.D(ex, this, value);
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
					EZJ.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					this.radius = value;
				}
				catch (Exception ex)
				{
					EZJ.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The values go through the private setters, so any exception there reaches EZJ.D along
		/// with the value.
		/// </summary>
		public RadiusHatchPattern()
		{
			Pattern = EYJ.A(106669);
			Radius = FYJ.egw(33939);
		}
	}
}
