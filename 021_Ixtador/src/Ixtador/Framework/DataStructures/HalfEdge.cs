using System;

namespace Ixtador.Framework.DataStructures
{
	public class HalfEdge
	{
		/// <summary>
		/// Gives the direction from this edge's vertex to its end, the vertex of its pair, in the
		/// XY plane, in radians between -π and π. Z is ignored. The structure sorts edges by it
		/// before it links them, so it cannot take the end from the next edge.
		/// </summary>
		public double Angle
		{
			get
			{
				HEVertex item = this.Pair.Vertex;
				return Math.Atan2(item.Y - this.Vertex.Y, item.X - this.Vertex.X);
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

		/// <summary>
		/// The names the half-edge structure and its faces and vertices give these links.
		/// </summary>
		public HalfEdge Prev { get { return Previous; } set { Previous = value; } }
		public HalfEdge Last { get { return Previous; } set { Previous = value; } }
		public HalfEdge Twin { get { return Pair; } set { Pair = value; } }
		public HalfEdge Opposite { get { return Pair; } set { Pair = value; } }
		public HEVertex StartVertex { get { return Vertex; } set { Vertex = value; } }
		public double GetAngle() { return Angle; }
	}
}
