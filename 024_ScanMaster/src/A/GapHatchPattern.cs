/*
 * Holds a hatch pattern name and a float line gap. The constructor sets both from EYJ and FYJ
 * values. The setters are private, so every instance keeps the same pair for its whole life.
 */
using System;

namespace A
{
	internal class GapHatchPattern : INamedHatchPattern
	{
		private string pattern;

		private float lineGap;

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

		public float Line_Gap
		{
			get
			{
				try
				{
					return lineGap;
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
					this.lineGap = value;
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
		public GapHatchPattern()
		{
			Pattern = EYJ.A(108784);
			Line_Gap = FYJ.egw(33947);
		}
	}
}
