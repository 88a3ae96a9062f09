using System.Collections.Generic;
using Ixtador.Framework.Shapes;
namespace App.Fonts
{
	/// <summary>
	/// One line of a hatch pattern definition.
	/// </summary>
	internal sealed class HatchPatternLine2
	{
		/// <summary>
		/// Plain holder for one pattern definition line: angle, base point, offsets and dash
		/// lengths.
		/// </summary>
		private double angle;
		private IxtadorPoint basePoint;
		private float offsetX;
		private float offsetY;
		private IList<double> dashLengths;
		private int dashLengthCount;

		public HatchPatternLine2()
		{
		}

		/// <summary>
		/// Gets and sets angle of the pattern line.
		/// </summary>
		public double Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		/// <summary>
		/// Gets and sets base point of the pattern line.
		/// </summary>
		public IxtadorPoint BasePoint
		{
			get
			{
				return basePoint;
			}
			set
			{
				basePoint = value;
			}
		}

		/// <summary>
		/// Gets and sets X offset of the pattern line.
		/// </summary>
		public float OffsetX
		{
			get
			{
				return offsetX;
			}
			set
			{
				offsetX = value;
			}
		}

		/// <summary>
		/// Gets and sets Y offset of the pattern line.
		/// </summary>
		public float OffsetY
		{
			get
			{
				return offsetY;
			}
			set
			{
				offsetY = value;
			}
		}

		/// <summary>
		/// Gets dash lengths of the pattern line.
		/// </summary>
		public IList<double> DashLengths
		{
			get
			{
				return dashLengths;
			}
		}

		/// <summary>
		/// Gets and sets number of dash lengths.
		/// </summary>
		public int DashLengthCount
		{
			get
			{
				return dashLengthCount;
			}
			set
			{
				dashLengthCount = value;
			}
		}

		/// <summary>
		/// Sets dash lengths of the pattern line.
		/// </summary>
		/// <param name="arrDashLengths">List of dash lengths</param>
		public void SetDashLengths(IList<double> arrDashLengths)
		{
			// Keeps the caller's list by reference; changes made to it later show through
			// DashLengths.
			dashLengths = arrDashLengths;
		}
	}
}
