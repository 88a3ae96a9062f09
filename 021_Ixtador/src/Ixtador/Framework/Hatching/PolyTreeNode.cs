/*
 * Node of the containment tree built by CurveStrategy.OrientContours. It holds one contour, the
 * absolute value of its area, a flag set from the area's sign, and the nodes nested inside it.
 */
using System;
using System.Collections.Generic;
using Contour = Ixtador.Framework.Hatching.HatchContour;

namespace Ixtador.Framework.Hatching
{
	internal class PolyTreeNode
	{
		public List<PolyTreeNode> InnerPolyNodeList
		{
			get
			{
				return this.innerPolyNodeList;
			}
			set
			{
				this.innerPolyNodeList = value;
			}
		}

		public Contour OuterPolyline
		{
			get
			{
				return this.outerPolyline;
			}
			set
			{
				this.outerPolyline = value;
			}
		}

		public bool ClockwisePolygon
		{
			get
			{
				return this.clockwisePolygon;
			}
			set
			{
				this.clockwisePolygon = value;
			}
		}

		public double OuterPolyArea
		{
			get
			{
				return this.outerPolyArea;
			}
			set
			{
				this.outerPolyArea = value;
			}
		}

		public PolyTreeNode(Contour outerPolyline, double outerPolyArea, bool clockwisePolygon)
		{
			this.OuterPolyline = outerPolyline;
			this.OuterPolyArea = outerPolyArea;
			this.ClockwisePolygon = clockwisePolygon;
			this.InnerPolyNodeList = new List<PolyTreeNode>();
		}

		/// <summary>
		/// Sorts larger areas first: nodes with areas 5 and 9 give 9.CompareTo(5), which is
		/// positive, so the 9 node comes before the 5 node.
		/// </summary>
		public static int Compare(PolyTreeNode first, PolyTreeNode second)
		{
			double area = second.OuterPolyArea;
			return area.CompareTo(first.OuterPolyArea);
		}

		private List<PolyTreeNode> innerPolyNodeList;

		private Contour outerPolyline;

		private bool clockwisePolygon;

		private double outerPolyArea;
	}
}
