/*
 * Plain data for one MLINE vertex: origin, direction and miter vectors, and a list of element
 * distances, all read by DxfMlineShape when it builds its polylines.
 */
using System.Collections.Generic;

namespace App.Fonts
{
	sealed class MlineElement
	{

		double x;
		double y;
		double z;
		double drctnX;
		double drctnY;
		double mtrDrctnX;
		double mtrDrctnY;

		/// <summary>
		/// Starts empty; DxfMlineShape reads entries i and i + 1 for each even element index i, so
		/// it must be filled before its polylines are first read.
		/// </summary>
		List<double> objectDataAreas;

		public MlineElement()
			: base()
		{

			objectDataAreas = new List<double>();
		}

		public double OriginX
		{
			get { return x; }
			set { x = value; }
		}

		public double OriginY
		{
			get { return y; }
			set { y = value; }
		}

		public double OriginZ
		{
			get { return z; }
			set { z = value; }
		}

		public double DirectionX
		{
			get { return drctnX; }
			set { drctnX = value; }
		}

		public double DirectionY
		{
			get { return drctnY; }
			set { drctnY = value; }
		}

		public double MiterX
		{
			get { return mtrDrctnX; }
			set { mtrDrctnX = value; }
		}

		public double MiterY
		{
			get { return mtrDrctnY; }
			set { mtrDrctnY = value; }
		}

		public IList<double> Distances
		{
			get { return objectDataAreas; }
		}
	}
}
