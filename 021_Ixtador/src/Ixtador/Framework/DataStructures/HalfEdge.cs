using System;

namespace Ixtador.Framework.DataStructures
{
	public class HalfEdge
	{
		/// <summary>
		/// Gives the direction from this edge's vertex to the next edge's vertex in the XY plane,
		/// in radians between -π and π. Z is ignored.
		/// </summary>
		public double Angle
		{
			get
			{
				Vector3dHE item = this.Next.Vertex.Point;
				return Math.Atan2(item.Y - this.Vertex.Point.Y, item.X - this.Vertex.Point.X);
			}
		}

		public HalfEdge Next
		{
			get;
			set;
		}

		public HalfEdge Pair
		{
			get;
			set;
		}

		public HalfEdge Previous
		{
			get;
			set;
		}

		public HEFace Face
		{
			get;
			set;
		}

		public HEVertex Vertex
		{
			get;
			set;
		}

		public HalfEdge()
		{
		}
	}
}
