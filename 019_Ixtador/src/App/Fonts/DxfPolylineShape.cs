/*
 * Turns a DXF lightweight polyline's vertex list into drawable shapes: straight runs become
 * polylines and bulged segments become circular arcs. Callers fill Vertices and ClosureFlag and
 * then call BuildShapes. It first rescales vertex X and Y in place for OCS input. Then it walks
 * consecutive vertex pairs, flushing the pending straight run whenever an arc starts, and ends
 * with either the closing segment or the trailing run. Results collect in Shapes, and the drawn
 * flag means later BuildShapes calls add no shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace App.Fonts
{
	sealed class DxfPolylineShape : LorderiaDxfShape
	{
		/// <summary>
		/// Holds the closure flag; BuildShapes treats exactly 1 as closed and any other value as
		/// open.
		/// </summary>
		int numVertices = 0;
		/// <summary>
		/// Set to vertices.Count at the start of each BuildShapes call and used as the loop bound
		/// by both BuildShapes and DiagnoseForAccuracy.
		/// </summary>
		int highBitVertexCounter = 0;
		List<DxfGroupValue> vertices;
		List<IxtadorShape> shapes;
		bool drawn;

		public DxfPolylineShape()
		{
			this.SetShapeType( DxfShapeType.LwPolyline );
			this.vertices = new List<DxfGroupValue>();
			this.shapes = new List<IxtadorShape>();
		}

		public int ClosureFlag
		{
			set
			{
				// The setter stores the closure flag checked by BuildShapes, and the getter returns it.
				numVertices = value;
			}

			get
			{
				return numVertices;
			}
		}

		public IList<DxfGroupValue> Vertices
		{
			get { return vertices; }
		}

		public IList<IxtadorShape> Shapes
		{
			get { return shapes; }
		}

		public void BuildShapes()
		{
			// The pending straight run, replaced by a fresh polyline each time it is flushed into
			// shapes.
			IxtadorPolyline lwPolylnShp = (IxtadorPolyline)ShapeFactory.CreateShape( IxtadorShapeType.Polyline );

			highBitVertexCounter = vertices.Count;
			DiagnoseForAccuracy();
			if ( !drawn )
			{
				// Example, open with A straight, B bulged, then C: A starts the run, B ends it and
				// is flushed as polyline A–B, then the arc B–C is added and the run stays empty.
				for ( int vertIndex = 0; vertIndex < highBitVertexCounter - 1; vertIndex++ )
				{
					DxfGroupValue vertex1 = vertices[vertIndex];
					DxfGroupValue vertex2 = vertices[vertIndex + 1];


					// A vertex for which IsNearZero holds only adds its point; the next vertex's
					// point, added later, ends the straight segment.
					if ( IsNearZero( vertex1 ) )
					{
						lwPolylnShp.Vertices.Add( vertex1.Location.Clone() );
					}
					else
					{
						// The run is flushed only if it has points; vertex1 is appended first so
						// the run ends where the arc begins.
						if ( lwPolylnShp.Vertices.Count != 0 )
						{
							lwPolylnShp.Vertices.Add( vertex1.Location.Clone() );
							shapes.Add( lwPolylnShp );
							lwPolylnShp = (IxtadorPolyline)ShapeFactory.CreateShape( IxtadorShapeType.Polyline );
						}

						IxtadorEllipticalArc arc = CreateArc( vertex1, vertex2 );

						// CreateArc returns null for coincident endpoints, and that segment is
						// then skipped.
						if ( arc != null )
						{
							shapes.Add( arc );
						}
					}
				}
				// When the last vertex is straight, both endpoints are added, so even an empty run
				// yields a two-point line from the last vertex back to the first.
				if ( numVertices == 1 && highBitVertexCounter > 0 ) // closed polyline
				{
					DxfGroupValue lastVertex = vertices[highBitVertexCounter - 1];
					DxfGroupValue firstVertex = vertices[0];

					if ( IsNearZero( lastVertex ) )
					{
						//drawing a line between lastpoint in arraylist to 1st point
						lwPolylnShp.Vertices.Add( lastVertex.Location.Clone() );
						lwPolylnShp.Vertices.Add( firstVertex.Location.Clone() );
						this.shapes.Add( lwPolylnShp );
					}
					else
					{
						if ( lwPolylnShp.Vertices.Count > 0 )
						{
							lwPolylnShp.Vertices.Add( lastVertex.Location.Clone() );
							shapes.Add( lwPolylnShp );
						}

						//drawing an arc from lastVertex to first vertex
						IxtadorEllipticalArc arc = CreateArc( lastVertex, firstVertex );

						if ( arc != null )
						{
							shapes.Add( arc );
						}
					}
				}

				else if ( lwPolylnShp.Vertices.Count > 0 )
				{
					// An open polyline with a pending run ends it at the last vertex; when the run
					// is empty, the last vertex already ended an arc, so nothing is added.
					DxfGroupValue lastVertex = vertices[highBitVertexCounter - 1];

					lwPolylnShp.Vertices.Add( lastVertex.Location.Clone() );
					shapes.Add( lwPolylnShp );
				}
				drawn = true;
			}
		}

		private void DiagnoseForAccuracy()
		{
			if ( PointsRelativeToOcs )//multiply all the vertices with the OCS
			{
				float sx = 1;
				float sy = 1;

				float[] ocs;
				// Only the first two factors are used, as X and Y scales, and Z is left as it is;
				// for example, factors −1 and 1 turn a vertex at (3,4) into (−3,4), changed in
				// place.
				ocs = FileConversionUtil.CalculateConversionFactorsForOCSToWCS( Extrusion );
				sx = ocs[0];
				sy = ocs[1];

				if ( sx != 1 || sy != 1 )
				{

					for ( int vertIndex = 0; vertIndex < highBitVertexCounter; vertIndex++ )
					{
						vertices[vertIndex].Location.X *= sx;
						vertices[vertIndex].Location.Y *= sy;
					}
				}
			}
		}
		/// <summary>
		/// http://docs.autodesk.com/ACD/2011/ENU/filesDXF/WSc0ed23051fb67c33616c9e1210ba8a-42d3.htm#WS73099cc142f485591fd4307710da95d50b-4ba2
		/// </summary>
		/// <param name="vertex1"></param>
		/// <param name="vertex2"></param>
		public static IxtadorEllipticalArc CreateArc( DxfGroupValue vertex1, DxfGroupValue vertex2 )
		{              
			IxtadorEllipticalArc arc = ( IxtadorEllipticalArc )ShapeFactory.CreateShape( IxtadorShapeType.EllipticalArc );
			arc.Manipulator =
				ShapeFactory.GetManipulator( IxtadorManipulatorType.CircularArc );

			double c, d1, m;

			double a3X = vertex1.Location.X;
			double a3Y = vertex1.Location.Y;
			double a4X = vertex2.Location.X;
			double a4Y = vertex2.Location.Y;

			// m is the chord slope; a vertical chord gives an infinite slope, which selects the
			// branch below that offsets the centre horizontally.
			m = ( a4Y - a3Y ) / ( a4X - a3X );
			c = System.Math.Sqrt( System.Math.Pow( ( a3X - a4X ), 2 ) + System.Math.Pow( ( a3Y - a4Y ), 2 ) );

			if ( c == 0 )
			{
				return null;
			}
			// d1 is the sagitta, half the chord length times the absolute bulge, and the radius
			// comes from it as (d1² + (c/2)²) / (2·d1); a chord of 2 with bulge 1 gives d1 = 1 and
			// radius 1, a half circle.
			d1 = System.Math.Abs( ( ( vertex1.Bulge * c ) ) / 2 );

			arc.MajorLength = ( float )( ( d1 * d1 + ( ( c / 2 ) * ( c / 2 ) ) ) / ( 2 * d1 ) );
			// Equal axes make the elliptical arc a circle.
			arc.RatioMinorMajor = 1;

			double centreX;

			double angleO1O;
			double angleO1A4;


			if ( double.IsInfinity( m ) )
			{
				// centreX is the distance R − d1 from the chord midpoint to the centre, added to
				// or subtracted from the midpoint X by bulge sign and chord direction; (0,1) to
				// (0,−1) with bulge 1 gives centre (0,0), start π/2, end 3π/2 and sweep π.
				centreX = arc.MajorLength - d1;

				angleO1O = System.Math.Atan2( a3Y - ( a3Y + a4Y ) / 2, a3X - ( a3X + a4X ) / 2 - centreX );
				angleO1A4 = System.Math.Atan2( a4Y - ( a3Y + a4Y ) / 2, a4X - ( a3X + a4X ) / 2 - centreX );

				//center
				arc.CenterPoint.Y = ( float )( a3Y + a4Y ) / 2f;

				if ( vertex1.Bulge > 0 )
				{
					if ( a3Y > a4Y )
					{
						arc.CenterPoint.X = ( float )( ( a3X + a4X ) / 2 + centreX );

						// Adding 2π before the modulo maps atan2's (−π, π] result into [0, 2π).
						angleO1O = ( angleO1O + 2 * System.Math.PI ) % ( 2 * System.Math.PI );

						arc.StartAngle = ( float )angleO1O;
						angleO1A4 = ( angleO1A4 + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
					}
					else
					{
						arc.CenterPoint.X = ( float )( ( a3X + a4X ) / 2 - centreX );
						angleO1O = ( System.Math.Atan2( a3Y - ( a3Y + a4Y ) / 2, a3X - ( a3X + a4X ) / 2 + centreX ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
						angleO1A4 = ( System.Math.Atan2( a4Y - ( a3Y + a4Y ) / 2, a4X - ( a3X + a4X ) / 2 + centreX ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
					}

					arc.SweepAngle = SweepAngle( ( float )angleO1O, ( float )angleO1A4 );
				}
				else//arc.Beta<0
				{
					if ( a3Y < a4Y )
					{
						arc.CenterPoint.X = ( float )( ( a3X + a4X ) / 2 + centreX );
						angleO1A4 = ( angleO1A4 + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						angleO1O = ( angleO1O + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
					}
					else
					{
						arc.CenterPoint.X = ( float )( ( a3X + a4X ) / 2 - centreX );
						angleO1O = ( System.Math.Atan2( a3Y - ( a3Y + a4Y ) / 2, a3X - ( a3X + a4X ) / 2 + centreX ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						angleO1A4 = ( System.Math.Atan2( a4Y - ( a3Y + a4Y ) / 2, a4X - ( a3X + a4X ) / 2 + centreX ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
					}

					arc.SweepAngle = SweepAngleNeg( ( float )angleO1O, ( float )angleO1A4 );
				}
			}
			else//line not parallel to the y axis
			{
				// Here centreX is the Y part of an offset of length R − d1 along the chord normal
				// (m, −1)/√(1+m²); the centre is the midpoint plus or minus centreX·(m, −1).
				centreX = ( arc.MajorLength - d1 ) / System.Math.Sqrt( 1 + m * m );

				// Angles are first measured from the centre on the plus side, and comparing their
				// absolute values picks which side the centre is placed on.
				angleO1O = System.Math.Atan2( a3Y - ( ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a3X - ( ( a3X + a4X ) / 2 ) ) - m * centreX );
				angleO1A4 = System.Math.Atan2( a4Y - ( ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a4X - ( ( a3X + a4X ) / 2 ) ) - m * centreX );

				//Start and Sweepangles
				if ( vertex1.Bulge > 0 )
				{
					// Example: (0,0) to (2,0) with bulge 1 gives m = 0 and centreX = 0, so both
					// sides give centre (1,0), start π and end 0, and SweepAngle returns π.
					if ( System.Math.Abs( angleO1O ) <= System.Math.Abs( angleO1A4 ) )
					{
						arc.CenterPoint.X = ( float )( ( a3X + a4X ) / 2 + m * centreX );
						arc.CenterPoint.Y = ( float )( ( a3Y + a4Y ) / 2 - centreX );

						angleO1O = ( angleO1O + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;

						angleO1A4 = ( angleO1A4 + 2 * System.Math.PI ) % ( 2 * System.Math.PI );


					}
					else
					{
						arc.CenterPoint.X = ( float )( ( ( a3X + a4X ) / 2 ) - m * centreX );
						arc.CenterPoint.Y = ( float )( ( ( a3Y + a4Y ) / 2 ) + centreX );
						angleO1O = ( ( System.Math.Atan2( ( a3Y - ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a3X - ( ( a3X + a4X ) / 2 ) ) + centreX * m ) ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
						angleO1A4 = ( ( System.Math.Atan2( ( a4Y - ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a4X - ( ( a3X + a4X ) / 2 ) + centreX * m ) ) ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
					}
					arc.SweepAngle = SweepAngle( ( float )angleO1O, ( float )angleO1A4 );
				}


				else //negative beta
				{
					if ( System.Math.Abs( angleO1O ) >= System.Math.Abs( angleO1A4 ) )
					{
						arc.CenterPoint.X = ( float )( ( ( a3X + a4X ) / 2 ) + m * centreX );
						arc.CenterPoint.Y = ( float )( ( ( a3Y + a4Y ) / 2 ) - centreX );

						angleO1A4 = ( angleO1A4 + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						angleO1O = ( angleO1O + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
					}
					else
					{
						arc.CenterPoint.X = ( float )( ( ( a3X + a4X ) / 2 ) - m * centreX );
						arc.CenterPoint.Y = ( float )( ( ( a3Y + a4Y ) / 2 ) + centreX );
						angleO1O = ( ( System.Math.Atan2( ( a3Y - ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a3X - ( ( a3X + a4X ) / 2 ) ) + centreX * m ) ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );
						arc.StartAngle = ( float )angleO1O;
						angleO1A4 = ( ( System.Math.Atan2( ( a4Y - ( ( a3Y + a4Y ) / 2 ) - centreX ), ( a4X - ( ( a3X + a4X ) / 2 ) + centreX * m ) ) ) + 2 * System.Math.PI ) % ( 2 * System.Math.PI );

					}
					arc.SweepAngle = SweepAngleNeg( ( float )angleO1O, ( float )angleO1A4 );
				}// end negative beta
			}// end of arcs for non -infinite lines

			return arc;
		}

		/// <summary>
		/// http://docs.autodesk.com/ACD/2011/ENU/filesDXF/WSc0ed23051fb67c33616c9e1210ba8a-42d3.htm#WS73099cc142f485591fd4307710da95d50b-4ba2
		/// </summary>
		/// <param name="currentAngle"></param>
		/// <param name="newAngle"></param>
		/// <returns></returns>
		private static float SweepAngle( float currentAngle, float newAngle )
		{
			// Moves newAngle by whole turns until it lies in [currentAngle, currentAngle + 2π), so
			// the sweep is non-negative and under one turn, and equal angles give 0; π/2 to 3π/2
			// gives π.
			while ( currentAngle < newAngle )
				newAngle -= ( float )( 2 * Math.PI );
			while ( currentAngle > newAngle )
				newAngle += ( float )( 2 * Math.PI );

			float sweepAngle = newAngle - currentAngle;
			return sweepAngle;
		}

		private static float SweepAngleNeg( float currentAngle, float newAngle )
		{
			// Shifts currentAngle by whole turns until it lies in [newAngle, newAngle + 2π), so
			// the result is in (−2π, 0]; for example, 0 to π/2 gives −3π/2.
			while ( currentAngle > newAngle )
				currentAngle -= ( float )( 2 * Math.PI );
			while ( currentAngle < newAngle )
				currentAngle += ( float )( 2 * Math.PI );

			float sweepAngle = newAngle - currentAngle;
			return sweepAngle;
		}
	}
}
