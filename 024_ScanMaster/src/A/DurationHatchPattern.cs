/*
 * Holds a hatch pattern name and an integer duration. The constructor fixes both from EYJ and FYJ
 * values. The setters are private, so every instance carries the same pair and outside code can
 * only read it.
 */
using System;

namespace A
{
	internal class DurationHatchPattern : INamedHatchPattern
	{
		private string pattern;

		private int duration;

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

		public int Duration
		{
			get
			{
				try
				{
					return duration;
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
					this.duration = value;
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
		public DurationHatchPattern()
		{
			Pattern = EYJ.A(106653);
			Duration = FYJ.A(33943);
		}
	}
}
