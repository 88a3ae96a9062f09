/*
 * Describes a line hatch by a pattern name, a line gap, and vertical and serpentine flags. The
 * constructor fills all four from EYJ and FYJ values. Unlike the other hatch patterns here,
 * Line_Gap, Is_Vertical and Is_Serpentine have public setters. Callers can therefore change them
 * after construction, while the pattern name stays fixed.
 */
using System;

namespace A
{
	internal class LineHatchPattern : INamedHatchPattern
	{
		private string pattern;

		private float lineGap;

		private bool isVertical;

		private bool isSerpentine;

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
			set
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

		public bool Is_Vertical
		{
			get
			{
				try
				{
					return isVertical;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					isVertical = value;
				}
				catch (Exception ex)
				{
					EZJ.D(ex, this, value);
					throw;
				}
			}
		}

		public bool Is_Serpentine
		{
			get
			{
				try
				{
					return isSerpentine;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					isSerpentine = value;
				}
				catch (Exception ex)
				{
					EZJ.D(ex, this, value);
					throw;
				}
			}
		}

		public LineHatchPattern()
		{
			Pattern = EYJ.A(106660);
			Line_Gap = FYJ.egw(33927);
			// FYJ.A returns integers here, and each becomes a flag where any nonzero value means
			// true.
			Is_Vertical = FYJ.A(33931) != 0;
			Is_Serpentine = FYJ.A(33935) != 0;
		}
	}
}
