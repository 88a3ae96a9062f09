/*
 * Stores the values read for a DXF MLINE entity and turns its vertex list into two polylines when
 * they are first read. Callers set the scalar properties and fill Vertices, then read BasePolyline
 * or OuterPolyLine, which calls PolylineConstruction. That method offsets each vertex along its
 * own direction by the element distances, sending element 0 to the base polyline and every later
 * even-indexed element to the other one. Both polylines are kept for the object's life and are
 * only ever appended to, so the vertex data must be complete before the first read.
 */
using System.Collections.Generic;
using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;

namespace App.Fonts
{
	sealed class DxfMlineShape : LorderiaDxfShape
	{
		string styleName;
		int flags;
		int vertexCount;
		int lineCount;
		double scale;
		int code;
		int properties;
		/// <summary>
		/// Filled by callers through Vertices; PolylineConstruction indexes it from 0 to
		/// VertexCount − 1 and reads two Distances entries per element, so missing entries throw
		/// ArgumentOutOfRangeException, which is rethrown.
		/// </summary>
		List<MlineElement> vertices;
		/// <summary>
		/// Receives the element-0 points and is returned by BasePolyline; shapePolygon receives
		/// every later element and is returned by OuterPolyLine.
		/// </summary>
		IxtadorPolyline shapePolyLine;
		IxtadorPolyline shapePolygon;

		public DxfMlineShape()
		{
			SetShapeType( DxfShapeType.Mline );
			vertices = new List<MlineElement>();
			shapePolyLine = ( IxtadorPolyline )ShapeFactory.CreateShape( IxtadorShapeType.Polyline );
			shapePolygon = ( IxtadorPolyline )ShapeFactory.CreateShape( IxtadorShapeType.Polyline );
		}

		public string StyleName
		{
			set { styleName = value; }
		}

		public double Scale
		{
			set { scale = value; }
		}

		public int VertexCount
		{
			// Backed by the properties field; PolylineConstruction uses this value as the number
			// of vertices to walk.
			get { return properties; }
			set { properties = value; }
		}

		public IList<MlineElement> Vertices
		{
			get { return vertices; }
		}

		public int MlineJustification
		{
			// PolylineConstruction doubles this value to bound its element loop, so 2 visits
			// element indexes 0 and 2.
			get { return code; }
			set { code = value; }
		}

		/// <summary>
		/// The setter and the getter both use vertexCount.
		/// </summary>
		public int Segments
		{
			set { vertexCount = value; }
			get { return vertexCount; }
		}

		/// <summary>
		/// Gets and sets the flags of the mline (group 71).
		/// </summary>
		public int Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		public IxtadorPolyline OuterPolyLine
		{
			get
			{
				// Built lazily on first read; a rebuild happens only while both polylines are
				// still empty.
				if ( shapePolygon.Vertices.Count == 0 && shapePolyLine.Vertices.Count == 0 )
				{
					//MLINE to Polygon  -- or rather is two Polyline is built -- one OuterPolyline and InnerPolyline..
					// The write up in DXF defines them to as not Outer/Inner but as Element for each.
					this.PolylineConstruction( this );
				}
				return shapePolygon;
			}
		}
		
		public IxtadorPolyline BasePolyline
		{
			get
			{
				// Only the base polyline is checked here, so a read that left both lists empty,
				// e.g. with VertexCount below 2, is retried on the next read.
				if(shapePolyLine.Vertices.Count == 0)
				{
					this.PolylineConstruction( this );
				}
				return shapePolyLine;
			}
		}

		void PolylineConstruction( DxfMlineShape mline )
		{
			int vertexCount = mline.VertexCount;
			// Stepping by 2 from 0 while below this bound visits MlineJustification elements, each
			// using Distances[i] for the offset and Distances[i + 1] as its pair.
			int numOfElements = 2 * mline.MlineJustification;
			
			try
			{
				for ( int indexElement = 0; indexElement <= numOfElements - 1; indexElement += 2 )
				{
					for ( int indexVertex = 1; indexVertex < vertexCount; indexVertex++ )
					{
						double x1 = 0, y1 = 0, z1 = 0, x2 = 0, y2 = 0, z2 = 0;
						IxtadorPoint point1 = new IxtadorPoint();
						IxtadorPoint point2 = new IxtadorPoint();
						// Each point is offset along its vertex's own direction angle. Example:
						// origin (1,2), direction (0,1) and distance 0.5 give alpha π/2 and the
						// point (1, 2.5).
						double alpha1 = Math.Atan2( mline.Vertices[indexVertex - 1].DirectionY,
													mline.Vertices[indexVertex - 1].DirectionX );
						// Angle of current vertex with the prev vertex
						double alpha2 = Math.Atan2( mline.Vertices[indexVertex].DirectionY,
													mline.Vertices[indexVertex].DirectionX );
						// Angle to miter line joint
						double alphaMiter = Math.Atan2( mline.Vertices[indexVertex - 1].MiterY,
														mline.Vertices[indexVertex - 1].MiterX );

						x1 = mline.Vertices[indexVertex - 1].OriginX + mline.Vertices[indexVertex - 1].Distances[indexElement] *
							 Math.Cos( alpha1 );
						y1 = mline.Vertices[indexVertex - 1].OriginY + mline.Vertices[indexVertex - 1].Distances[indexElement] *
							 Math.Sin( alpha1 );
						z1 = mline.Vertices[indexVertex - 1].OriginZ;

						// Coordinates are narrowed to float when stored in the point.
						point1.X = ( float ) x1;
						point1.Y = ( float ) y1;
						point1.Z = ( float ) z1;

						x2 = mline.Vertices[indexVertex].OriginX + mline.Vertices[indexVertex].Distances[indexElement] *
							 Math.Cos( alpha2 );
						y2 = mline.Vertices[indexVertex].OriginY + mline.Vertices[indexVertex].Distances[indexElement] *
							 Math.Sin( alpha2 );
						z2 = mline.Vertices[indexVertex].OriginZ;

						point2.X = ( float ) x2;
						point2.Y = ( float ) y2;
						point2.Z = ( float ) z2;

						// Each segment adds its start point, and the last segment also adds its
						// end, so n vertices give n points per element; for example, 3 vertices
						// add v0, then v1 and v2.
						if ( indexElement == 0 )
						{
							if ( indexVertex == vertexCount - 1 )
							{
								shapePolyLine.Vertices.Add( point1 );
								shapePolyLine.Vertices.Add( point2 );
							}
							else
							{
								shapePolyLine.Vertices.Add( point1 );
							}
						}
						else
						{
							if ( indexVertex == vertexCount - 1 )
							{
								shapePolygon.Vertices.Add( point1 );
								shapePolygon.Vertices.Add( point2 );
							}
							else
							{
								shapePolygon.Vertices.Add( point1 );
							}
						}

						if ( mline.Vertices[indexVertex - 1].Distances[indexElement + 1] != 0 || indexVertex == 1 )
						{
							x1 = x1 + mline.Vertices[indexVertex - 1].Distances[indexElement + 1] * Math.Cos( alphaMiter );
							y1 = y1 + mline.Vertices[indexVertex - 1].Distances[indexElement + 1] * Math.Sin( alphaMiter );
						}
					}
				}
			}
			catch ( Exception )
			{
				throw;
			}

			// Segments reads vertexCount, so closure depends on that field being 3.
			if ( this.Segments == 3 ) //Closed
			{
				shapePolygon.Closed = true;
				shapePolyLine.Closed = true;
			}
		}
	}
}
