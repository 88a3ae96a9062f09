/*
 * Holds a polyline as an ordered vertex list plus a closed flag, and exposes that list under
 * several property names. LineSegments builds the segment endpoint pairs again on every read.
 * CopyShape brings over the vertices, the closed flag and the manipulator from another polyline.
 * Serialize and Deserialize write and read the same fields in the same order, after the base
 * shape's data.
 */
namespace Ixtador.Framework.Shapes
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	[Serializable()]
	public class IxtadorPolyline : IxtadorShape
	{
		private List<IxtadorPoint> vertices = null;
		private bool           closed;

		public IxtadorPolyline ()
		{
			// The constructor sets the fields through the property setters, so a new polyline
			// starts closed with an empty vertex list.
			Closed = true;

			Vertices = new List<IxtadorPoint> ();
		}

		public bool Closed
		{
			get
			{
				return closed;
			}
			set
			{
				closed = value;
			}
		}

		public List<IxtadorPoint> Vertices
		{
			get
			{
				return vertices;
			}
			set
			{
				vertices = value;
			}
		}

		/// <summary>
		/// The segments as start and end point pairs, [A,B,B,C] for vertices A, B, C; a closed
		/// polyline ends with the pair back to its first vertex.
		/// </summary>
		public List<IxtadorPoint> LineSegments
		{
			get
			{
				List<IxtadorPoint> segments = new List<IxtadorPoint> ();

				// Each pair of neighbouring vertices adds two entries. For example, 4 vertices
				// give 3 pairs, or 6 points, while 0 or 1 vertex gives an empty list.
				for (int i = 1; i < vertices.Count; i++)
				{
					segments.Add (vertices [i - 1]);
					segments.Add (vertices [i]);
				}

				// The closing pair needs at least three vertices, so a closed polyline with two
				// vertices yields only [A,B].
				if (closed && vertices.Count > 2)
				{
					segments.Add (vertices [vertices.Count - 1]);
					segments.Add (vertices [0]);
				}

				return segments;
			}
		}

		/// <summary>
		/// Each of these aliases returns the object held in the vertices field, so a change made
		/// through any of them is seen through Vertices.
		/// </summary>
		public List<IxtadorPoint> Points { get { return Vertices; } set { Vertices = value; } }
		public List<IxtadorPoint> Coordinates { get { return Vertices; } }
		public static IxtadorPoint GetVertexByIndex(IList<IxtadorPoint> vertices, int index) { return vertices[index]; }
		public List<IxtadorPoint> Point2DList { get { return Vertices; } }
		public List<IxtadorPoint> PointCollection { get { return Vertices; } }
		public List<IxtadorPoint> Hotspots { get { return Vertices; } }
		public IxtadorPoint GetPoint(Ixtador.Framework.Util.PolylineParameter parameter) { return Ixtador.Framework.Util.PolylineUtil.PointOnPolyline(this, parameter); }

		public bool IsClosed { get { return Closed; } set { Closed = value; } }

		#region members the manipulators use
		public IxtadorPoint GetPoint (int index) { return Vertices [index]; }
		public int PointCount () { return Vertices.Count; }
		public void AddPoint (IxtadorPoint point) { Vertices.Add (point); }
		#endregion

		public override IxtadorShapeType ShapeType
		{
			get
			{
				return IxtadorShapeType.Polyline;
			}
		}

		protected override void CopyShape (IxtadorShape sourceShape)
		{
			IxtadorPolyline sourcePolyline = (IxtadorPolyline) sourceShape;

			// Vertices gets the list returned by IxtadorPoint.CloneList rather than the source
			// polyline's own list reference.
			Vertices    = IxtadorPoint.CloneList (sourcePolyline.Vertices);
			Closed      = sourcePolyline.Closed;
			Manipulator = sourcePolyline.Manipulator;
		}

		public override string ToString ()
		{
			return
					"IxtadorPolyline(" +
					"Vertices=" + Vertices.Count + ", " +
					"Closed=" + System.Convert.ToString (Closed) +
					")";
		}

		#region Implementation of IBinarySerializable

		public override void Serialize (BinaryWriter writer, float serializeVersion)
		{
			base.Serialize (writer, serializeVersion);

			// The format after the base data is a presence flag, then the count, then for each
			// point a presence flag followed by its data when present, and finally the closed
			// flag.
			if (vertices == null)
			{
				writer.Write (false);
			}
			else
			{
				writer.Write (true);
				writer.Write (vertices.Count);

				for (int i = 0; i < vertices.Count; i++)
				{
					IxtadorPoint p = vertices [i];

					if (p == null)
					{
						writer.Write (false);
					}
					else
					{
						writer.Write (true);
						p.Serialize (writer);
					}
				}
			}

			writer.Write (closed);
		}

		public override void Deserialize (BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize (reader, deserializeVersion);

			if (reader.ReadBoolean ())
			{
				// Points read here are appended to the current vertices list. Entries written as
				// absent are skipped, so the count read can be larger than the number of points
				// added.
				for (int count = reader.ReadInt32 (), i = 0; i < count; i++)
				{
					if (reader.ReadBoolean ())
					{
						IxtadorPoint p = new IxtadorPoint ();

						p.Deserialize (reader);
						vertices.Add (p);
					}
				}
			}
			else
			{
				vertices = null;
			}

			// Closed is read last, which matches the order in which Serialize writes it.
			closed = reader.ReadBoolean ();
		}

		#endregion

	}
}
