/*
 * Rounds one corner of a polyline with a circular arc that passes through a given point, then
 * rebuilds the polyline as separate line and arc shapes, trying to round each other corner with
 * the same radius. FilletNearestCorner finds the segment nearest the pick point, builds two lines
 * meeting at the corner to round and passes them to FilletCorner, which gets the arc from
 * FindCornerFillet (bisector choice in FindCenterLine, arc in CreateArcOnBisector). On success the
 * open or closed rebuild walks the vertices in order, calling FilletWithRadius and
 * CreateArcWithRadius for each other corner. The rebuild carries the end of the previous arc
 * forward, so each new segment starts where that arc ended. Output goes into the caller's lists:
 * new pieces into newShapes, the original polyline into replacedShapes.
 */
using System.Collections.Generic;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace A
{
	internal class PolylineCornerFillet
	{
		/// <summary>
		/// Every member is static, so the private constructor only keeps the type from being
		/// instantiated.
		/// </summary>
		private PolylineCornerFillet()
		{
		}

		/// <summary>
		/// Rounds the corner shared by firstLine and secondLine. It returns null and leaves both
		/// lists untouched when no fitting arc exists. Otherwise it returns the line from
		/// FindCornerFillet, and newShapes receives the rebuilt pieces.
		/// </summary>
		private static IxtadorLine FilletCorner(IxtadorPolyline polyline, int segmentIndex, IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint throughPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out IxtadorEllipticalArc filletArc, out bool filleted)
		{
			filletArc = null;
			filleted = false;
			IxtadorPoint arcStart;
			IxtadorPoint arcEnd;
			IxtadorEllipticalArc arc;
			// The vertex both lines share is the corner; each line's other end serves as the far
			// point of its side.
			IxtadorLine radiusLine = FindCornerFillet(firstLine, secondLine, throughPoint, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out arcStart, out arcEnd, out arc);
			if (radiusLine != null)
			{
				filletArc = (IxtadorEllipticalArc)LKC.A(arc);
				// When FKC.A(polyline) is true the last vertex links back to the first, so the
				// closed rebuild also rounds across that wrap.
				if (FKC.A(polyline))
				{
					RebuildClosedPolyline(polyline, segmentIndex, arcStart, arcEnd, arc, newShapes, out filleted);
				}
				else
				{
					RebuildOpenPolyline(polyline, segmentIndex, arcStart, arcEnd, arc, newShapes, out filleted);
				}
				ES.A(replacedShapes, polyline);
				// filleted ends up true whenever an arc was found, overriding the false value both
				// rebuild methods write to it.
				filleted = true;
			}
			return radiusLine;
		}

		/// <summary>
		/// Emits an open polyline's pieces from the first vertex to the last. The filleted corner
		/// is at vertex count+1, where count is worked out below. Each corner before it and after
		/// it is tried with FilletWithRadius at the fillet's radius. rounded and lastPoint carry
		/// state between corners: after a successful rounding, the next segment starts at that
		/// arc's end instead of at the vertex.
		/// </summary>
		private static void RebuildOpenPolyline(IxtadorPolyline polyline, int segmentIndex, IxtadorPoint arcStart, IxtadorPoint arcEnd, IxtadorEllipticalArc arc, List<IxtadorShape> newShapes, out bool filleted)
		{
			filleted = false;
			IxtadorLine firstLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			IxtadorLine secondLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			List<IxtadorPoint> points = GKC.A(polyline);
			IxtadorPoint tangentStart;
			IxtadorPoint tangentEnd;
			IxtadorPoint lastPoint = OM.A();
			IxtadorEllipticalArc cornerArc;
			bool rounded = false;
			IxtadorLine segment;
			float radius = SJC.A(arc);
			// FilletNearestCorner moves the corner back one vertex when the nearest segment is the
			// last one. Example: 5 vertices with segmentIndex 3 gives count 2, so the corner is
			// vertex 3, as it is for segmentIndex 2.
			int count = (segmentIndex == ZIC.A(points) - 2) ? (segmentIndex - 1) : segmentIndex;
			for (int i = 0; i < count; i++)
			{
				// This test comes before the i == 0 test. When count is 1, the first corner is
				// therefore built against the trimmed side ending at arcStart rather than against
				// vertex 2.
				if (i == count - 1)
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, i));
					}
					MM.A(GS.A(firstLine), DKC.A(points, i + 1));
					MM.A(JS.A(secondLine), arcStart);
					MM.A(GS.A(secondLine), DKC.A(points, i + 1));
					// The corner just before the fillet is rounded against the side cut short at
					// arcStart. This keeps its arc clear of the fillet's arc.
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				else if (i == 0)
				{
					MM.A(JS.A(firstLine), DKC.A(points, 0));
					MM.A(GS.A(firstLine), DKC.A(points, 1));
					MM.A(GS.A(secondLine), DKC.A(points, 1));
					MM.A(JS.A(secondLine), DKC.A(points, 2));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				else
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, i));
					}
					MM.A(GS.A(firstLine), DKC.A(points, i + 1));
					MM.A(JS.A(secondLine), DKC.A(points, i + 2));
					MM.A(GS.A(secondLine), DKC.A(points, i + 1));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				// On success a line runs to the first tangent point, followed by the corner arc.
				// lastPoint moves to the second tangent point, and the next segment begins there.
				if (rounded)
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), tangentStart);
					ES.A(newShapes, segment);
					// A corner arc is added only when CHC.A of it is nonzero; the connecting line
					// is added either way.
					if (CHC.A(cornerArc) != 0f)
					{
						ES.A(newShapes, cornerArc);
					}
					lastPoint = tangentEnd;
				}
				else
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), GS.A(firstLine));
					ES.A(newShapes, segment);
					// An unrounded corner keeps its vertex, so the next segment starts exactly
					// there.
					lastPoint = GS.A(firstLine);
				}
			}
			segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			// Lead-in to the fillet. It starts at the previous arc's end, or, when that corner
			// stayed sharp, at the vertex before the filleted corner (vertex count).
			if (rounded)
			{
				MM.A(JS.A(segment), lastPoint);
			}
			else if (segmentIndex == ZIC.A(points) - 2)
			{
				MM.A(JS.A(segment), BPC.A(DKC.A(points, segmentIndex - 1)));
			}
			else
			{
				MM.A(JS.A(segment), BPC.A(DKC.A(points, segmentIndex)));
			}
			MM.A(GS.A(segment), arcStart);
			ES.A(newShapes, segment);
			if (CHC.A(arc) != 0f)
			{
				ES.A(newShapes, arc);
			}
			// The fillet counts as a rounded corner, so the first side after it starts at arcEnd
			// instead of at the corner vertex.
			lastPoint = arcEnd;
			rounded = true;
			int j = segmentIndex + 1;
			// Rounds corners at vertices segmentIndex+2 through count-2 (count being the number of
			// vertices). The open ends are never rounded. When the last segment was picked, this
			// loop does not run.
			while (j < ZIC.A(points) - 2)
			{
				if (rounded)
				{
					MM.A(JS.A(firstLine), lastPoint);
				}
				else
				{
					MM.A(JS.A(firstLine), DKC.A(points, j));
				}
				MM.A(GS.A(firstLine), DKC.A(points, j + 1));
				MM.A(JS.A(secondLine), DKC.A(points, j + 2));
				MM.A(GS.A(secondLine), DKC.A(points, j + 1));
				rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				if (rounded)
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), tangentStart);
					ES.A(newShapes, segment);
					if (CHC.A(cornerArc) != 0f)
					{
						ES.A(newShapes, cornerArc);
					}
					lastPoint = tangentEnd;
				}
				else
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), GS.A(firstLine));
					ES.A(newShapes, segment);
					lastPoint = GS.A(firstLine);
				}
				j++;
			}
			// Closing segment to the last vertex. It starts from the last arc's end, or from the
			// second-to-last vertex if that corner stayed sharp.
			if (rounded)
			{
				segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
				MM.A(JS.A(segment), lastPoint);
				MM.A(GS.A(segment), DKC.A(points, ZIC.A(points) - 1));
				ES.A(newShapes, segment);
				return;
			}
			segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			MM.A(JS.A(segment), DKC.A(points, ZIC.A(points) - 2));
			MM.A(GS.A(segment), DKC.A(points, ZIC.A(points) - 1));
			ES.A(newShapes, segment);
		}

		/// <summary>
		/// Rebuilds a closed polyline with the fillet at vertex (segmentIndex+1) mod count. Vertex
		/// 0 is rounded too, across the wrap. The leading side into vertex 1 is not emitted up
		/// front; firstTangent remembers where that corner's arc starts, so the final piece can
		/// close the loop onto it.
		/// </summary>
		private static void RebuildClosedPolyline(IxtadorPolyline polyline, int segmentIndex, IxtadorPoint arcStart, IxtadorPoint arcEnd, IxtadorEllipticalArc arc, List<IxtadorShape> newShapes, out bool filleted)
		{
			filleted = false;
			IxtadorLine firstLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			IxtadorLine secondLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			List<IxtadorPoint> points = GKC.A(polyline);
			IxtadorPoint tangentStart;
			IxtadorPoint tangentEnd;
			IxtadorPoint lastPoint = OM.A();
			IxtadorEllipticalArc cornerArc;
			bool rounded = false;
			IxtadorLine segment;
			float radius = SJC.A(arc);
			IxtadorPoint firstTangent = null;
			int count = segmentIndex;
			for (int i = 0; i < count; i++)
			{
				if (i == count - 1)
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, i));
					}
					MM.A(GS.A(firstLine), DKC.A(points, i + 1));
					MM.A(JS.A(secondLine), arcStart);
					MM.A(GS.A(secondLine), DKC.A(points, i + 1));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				else if (i == 0)
				{
					// When the fillet sits at vertex 0, through the wrap segment, the side leaving
					// vertex 0 already begins at arcEnd.
					if (count == ZIC.A(points) - 1)
					{
						MM.A(JS.A(firstLine), arcEnd);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, 0));
					}
					MM.A(GS.A(firstLine), DKC.A(points, 1));
					MM.A(GS.A(secondLine), DKC.A(points, 1));
					MM.A(JS.A(secondLine), DKC.A(points, 2));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				else
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, i));
					}
					MM.A(GS.A(firstLine), DKC.A(points, i + 1));
					MM.A(JS.A(secondLine), DKC.A(points, i + 2));
					MM.A(GS.A(secondLine), DKC.A(points, i + 1));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				if (rounded)
				{
					// For the first corner only the arc is emitted, with no line before it. The
					// side from vertex 0 into vertex 1 is produced last, ending at firstTangent.
					if (i == 0)
					{
						ES.A(newShapes, cornerArc);
						firstTangent = tangentStart;
					}
					else
					{
						segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
						MM.A(JS.A(segment), JS.A(firstLine));
						MM.A(GS.A(segment), tangentStart);
						ES.A(newShapes, segment);
						if (CHC.A(cornerArc) != 0f)
						{
							ES.A(newShapes, cornerArc);
						}
					}
					lastPoint = tangentEnd;
				}
				else
				{
					// Nothing is emitted for a sharp vertex 1 either; the closing piece then ends
					// at vertex 1 itself.
					if (i != 0)
					{
						segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
						MM.A(JS.A(segment), JS.A(firstLine));
						MM.A(GS.A(segment), GS.A(firstLine));
						ES.A(newShapes, segment);
					}
					lastPoint = GS.A(firstLine);
				}
			}
			segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			// With segmentIndex 0 the fillet is at vertex 1, so the closing piece must end at
			// arcStart and no lead-in line is needed.
			if (count == 0)
			{
				firstTangent = arcStart;
			}
			else
			{
				if (rounded)
				{
					MM.A(JS.A(segment), lastPoint);
				}
				else
				{
					MM.A(JS.A(segment), BPC.A(DKC.A(points, count)));
				}
				MM.A(GS.A(segment), arcStart);
				ES.A(newShapes, segment);
			}
			if (CHC.A(arc) != 0f)
			{
				ES.A(newShapes, arc);
			}
			lastPoint = arcEnd;
			rounded = true;
			int j = count + 1;
			while (j < ZIC.A(points))
			{
				// The final pass rounds vertex 0 against the side leading to firstTangent, or to
				// vertex 1 if none was recorded. The arc there then stays clear of the arc at
				// vertex 1.
				if (j == ZIC.A(points) - 1)
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, j));
					}
					MM.A(GS.A(firstLine), DKC.A(points, 0));
					if (firstTangent != null)
					{
						MM.A(JS.A(secondLine), firstTangent);
					}
					else
					{
						MM.A(JS.A(secondLine), DKC.A(points, 1));
					}
					MM.A(GS.A(secondLine), DKC.A(points, 0));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				else
				{
					if (rounded)
					{
						MM.A(JS.A(firstLine), lastPoint);
					}
					else
					{
						MM.A(JS.A(firstLine), DKC.A(points, j));
					}
					// Indices wrap with the modulo. Example: with 4 vertices and j = 2, the corner
					// is vertex 3 between vertices 2 and 0.
					MM.A(GS.A(firstLine), DKC.A(points, (j + 1) % ZIC.A(points)));
					MM.A(JS.A(secondLine), DKC.A(points, (j + 2) % ZIC.A(points)));
					MM.A(GS.A(secondLine), DKC.A(points, (j + 1) % ZIC.A(points)));
					rounded = FilletWithRadius(firstLine, secondLine, radius, GS.A(firstLine), JS.A(firstLine), JS.A(secondLine), out tangentStart, out tangentEnd, out cornerArc);
				}
				if (rounded)
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), tangentStart);
					ES.A(newShapes, segment);
					if (CHC.A(cornerArc) != 0f)
					{
						ES.A(newShapes, cornerArc);
					}
					lastPoint = tangentEnd;
				}
				else
				{
					segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
					MM.A(JS.A(segment), JS.A(firstLine));
					MM.A(GS.A(segment), GS.A(firstLine));
					ES.A(newShapes, segment);
					lastPoint = GS.A(firstLine);
				}
				j++;
			}
			// Closing piece into the start of the loop. It runs from the last arc's end, or from
			// vertex 0 when vertex 0 stayed sharp, to firstTangent or to vertex 1.
			if (rounded)
			{
				segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
				MM.A(JS.A(segment), lastPoint);
				if (firstTangent != null)
				{
					MM.A(GS.A(segment), firstTangent);
				}
				else
				{
					MM.A(GS.A(segment), DKC.A(points, 1));
				}
				ES.A(newShapes, segment);
				return;
			}
			segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			MM.A(JS.A(segment), DKC.A(points, 0));
			if (firstTangent != null)
			{
				MM.A(GS.A(segment), firstTangent);
			}
			else
			{
				MM.A(GS.A(segment), DKC.A(points, 1));
			}
			ES.A(newShapes, segment);
		}

		/// <summary>
		/// Tries the bisectors from WYD.A in order; the first one FindCenterLine accepts is used.
		/// The fillet is kept only if CreateArcOnBisector can place both tangent points on the
		/// sides. Otherwise the result is null and the arc outputs stay freshly created, empty
		/// shapes.
		/// </summary>
		private static IxtadorLine FindCornerFillet(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint throughPoint, IxtadorPoint corner, IxtadorPoint firstStart, IxtadorPoint secondStart, out IxtadorPoint arcStart, out IxtadorPoint arcEnd, out IxtadorEllipticalArc arc)
		{
			arcStart = OM.A();
			arcEnd = OM.A();
			arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			bool found = false;
			IxtadorLine result = null;
			float bisectorAngle = 0f;
			LineEquation[] bisectors = WYD.A(firstLine, secondLine);
			if (bisectors.Length != 0)
			{
				int i = 0;
				// Indexes 0 and 1 directly, so a non-empty bisector array is expected to hold at
				// least two entries. After a match, later entries are skipped.
				while (i < 2)
				{
					if (result == null)
					{
						result = FindCenterLine(firstLine, secondLine, firstStart, secondStart, bisectors[i], corner, throughPoint, out bisectorAngle);
					}
					i++;
				}
				if (result != null)
				{
					found = CreateArcOnBisector(firstStart, secondStart, corner, throughPoint, bisectorAngle, out arcStart, out arcEnd, out arc);
				}
				if (!found)
				{
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// The center is found by PYC.A from the corner, the bisector direction and throughPoint.
		/// The tangent points are found from each side's direction and the center, and the radius
		/// is the center-to-first-tangent distance. Returns false, leaving the out values at their
		/// defaults, when either tangent point falls outside its side.
		/// </summary>
		private static bool CreateArcOnBisector(IxtadorPoint firstStart, IxtadorPoint secondStart, IxtadorPoint corner, IxtadorPoint throughPoint, float bisectorAngle, out IxtadorPoint arcStart, out IxtadorPoint arcEnd, out IxtadorEllipticalArc arc)
		{
			arcStart = OM.A();
			arcEnd = OM.A();
			arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			bool result = false;
			IxtadorEllipticalArc newArc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			float firstAngle = YKC.A(firstStart, corner);
			float secondAngle = YKC.A(secondStart, corner);
			IxtadorPoint center = PYC.A(corner, bisectorAngle, throughPoint);
			IxtadorPoint firstTangent = PYC.A(firstStart, firstAngle, center);
			IxtadorPoint secondTangent = PYC.A(secondStart, secondAngle, center);
			float radius = YXC.A(center, firstTangent);
			// BKC.A gives each tangent point's position along its side; only values from 0 to 1
			// inclusive are accepted.
			float firstParameter = BKC.A(firstTangent, firstStart, corner);
			float secondParameter = BKC.A(secondTangent, secondStart, corner);
			float startAngle = YKC.A(center, firstTangent);
			float sweepAngle = IMF.A(center, firstTangent, secondTangent);
			// Keeps the sweep within −π to π so the arc takes the short way between the tangent
			// points. Example: a sweep of 4.0 becomes 4.0 − 2π ≈ −2.28.
			if (sweepAngle > 3.1415926535897931 && sweepAngle > 0f)
			{
				sweepAngle -= 6.2831855f;
			}
			else if (sweepAngle < -3.1415926535897931 && sweepAngle < 0f)
			{
				sweepAngle += 6.2831855f;
			}
			KXD.A(newArc, center);
			YUD.A(newArc, radius);
			XUD.A(newArc, 1f);
			WSD.A(newArc, startAngle);
			VSD.A(newArc, sweepAngle);
			VUD.A(newArc, RSD.A(IxtadorManipulatorType.CircularArc));
			if (firstParameter >= 0f && firstParameter <= 1f && secondParameter >= 0f && secondParameter <= 1f)
			{
				arcStart = BPC.A(firstTangent);
				arcEnd = BPC.A(secondTangent);
				arc = newArc;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Accepts a bisector only if its crossing with firstStart–secondStart lies on the same
		/// side of both lines as throughPoint. A product of the two side values of zero or more
		/// counts as the same side. When accepted, it returns a line from the corner to the nearer
		/// of the two points where the end normals meet the bisector. bisectorAngle is written even
		/// for a rejected bisector.
		/// </summary>
		private static IxtadorLine FindCenterLine(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint firstStart, IxtadorPoint secondStart, LineEquation bisector, IxtadorPoint corner, IxtadorPoint throughPoint, out float bisectorAngle)
		{
			bisectorAngle = 0f;
			IxtadorPoint intersection = OM.A();
			IxtadorLine result = null;
			LineEquation firstNormal = FZD.A();
			LineEquation secondNormal = FZD.A();
			IxtadorPoint firstFoot = OM.A();
			IxtadorPoint secondFoot = OM.A();
			firstNormal = DZD.A(firstLine, firstStart);
			secondNormal = DZD.A(secondLine, secondStart);
			// No crossing means this bisector cannot be used; bisectorAngle stays 0.
			intersection = EZD.A(bisector, firstStart, secondStart);
			if (intersection == null)
			{
				return null;
			}
			LineEquation firstEquation = AZD.A(firstLine);
			LineEquation secondEquation = AZD.A(secondLine);
			double firstSide = BZD.A(firstEquation, throughPoint);
			double secondSide = BZD.A(secondEquation, throughPoint);
			firstFoot = CZD.A(firstNormal, bisector);
			secondFoot = CZD.A(secondNormal, bisector);
			bisectorAngle = YKC.A(corner, intersection);
			double firstIntersectionSide = BZD.A(firstEquation, intersection);
			double secondIntersectionSide = BZD.A(secondEquation, intersection);
			// Example: if throughPoint gives +2 against the first line but the crossing gives −1,
			// the product is negative and the bisector is rejected.
			bool sameSide = firstSide * firstIntersectionSide >= 0.0 && secondSide * secondIntersectionSide >= 0.0;
			if (sameSide)
			{
				float firstDistance = 0f;
				float secondDistance = 0f;
				result = (IxtadorLine)KS.A(IxtadorShapeType.Line);
				MM.A(JS.A(result), corner);
				if (firstFoot != null)
				{
					firstDistance = YXC.A(corner, firstFoot);
				}
				if (secondFoot != null)
				{
					secondDistance = YXC.A(corner, secondFoot);
				}
				// Only one foot may exist. If neither does, the candidate is dropped even though
				// its sides matched.
				if (firstFoot != null && secondFoot != null)
				{
					if (firstDistance <= secondDistance)
					{
						MM.A(GS.A(result), firstFoot);
					}
					else
					{
						MM.A(GS.A(result), secondFoot);
					}
				}
				else if (firstFoot != null)
				{
					MM.A(GS.A(result), firstFoot);
				}
				else if (secondFoot != null)
				{
					MM.A(GS.A(result), secondFoot);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Rounds a corner to a fixed radius. It uses the first bisector that crosses
		/// firstStart–secondStart. Unlike FindCornerFillet, it does not check which side of the
		/// lines the crossing lies on.
		/// </summary>
		private static bool FilletWithRadius(IxtadorLine firstLine, IxtadorLine secondLine, float radius, IxtadorPoint corner, IxtadorPoint firstStart, IxtadorPoint secondStart, out IxtadorPoint arcStart, out IxtadorPoint arcEnd, out IxtadorEllipticalArc arc)
		{
			arcStart = OM.A();
			arcEnd = OM.A();
			arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			bool result = false;
			float angle = 0f;
			bool intersects = false;
			int bisectorIndex = 0;
			LineEquation[] bisectors = WYD.A(firstLine, secondLine);
			if (bisectors.Length != 0)
			{
				int i = 0;
				while (i < 2)
				{
					if (!intersects)
					{
						intersects = TryIntersectBisector(firstStart, secondStart, bisectors[i], corner, out angle);
						if (intersects)
						{
							bisectorIndex = i;
							break;
						}
					}
					i++;
				}
				if (intersects)
				{
					// Fails, returning false, when no bisector crosses or when the tangent points
					// land outside the sides.
					result = CreateArcWithRadius(firstStart, secondStart, corner, radius, bisectors[bisectorIndex], out arcStart, out arcEnd, out arc);
				}
			}
			return result;
		}

		/// <summary>
		/// The distance from the corner to the first tangent point is the radius divided by XRC.A
		/// of half the corner angle. That point is placed along the direction from the corner
		/// toward firstStart. The center is where a line through that point, built by IZD.A, meets
		/// the bisector. The second tangent point and the range checks follow the same pattern as
		/// CreateArcOnBisector.
		/// </summary>
		private static bool CreateArcWithRadius(IxtadorPoint firstStart, IxtadorPoint secondStart, IxtadorPoint corner, float radius, LineEquation bisector, out IxtadorPoint arcStart, out IxtadorPoint arcEnd, out IxtadorEllipticalArc arc)
		{
			arcStart = OM.A();
			arcEnd = OM.A();
			arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			bool result = false;
			IxtadorEllipticalArc newArc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
			float secondAngle = YKC.A(secondStart, corner);
			// The corner angle is the angle at the corner between the two far points, passed
			// through EJC.A.
			float cornerAngle = EJC.A(IMF.A(corner, firstStart, secondStart));
			float tangentLength = TIB.A(radius / (float)XRC.A(cornerAngle / 2f));
			double firstDirection = PJC.A((double)(-KK.A(corner) + KK.A(firstStart)), (double)(-LK.A(corner) + LK.A(firstStart)));
			IxtadorPoint center = OM.A();
			IxtadorPoint firstTangent = OM.A();
			IS.A(firstTangent, LK.A(corner) + tangentLength * (float)XL.A(firstDirection));
			FS.A(firstTangent, KK.A(corner) + tangentLength * (float)WL.A(firstDirection));
			LineEquation perpendicular = IZD.A(corner, firstStart, firstTangent);
			center = CZD.A(bisector, perpendicular);
			IxtadorPoint secondTangent = PYC.A(secondStart, secondAngle, center);
			float firstParameter = BKC.A(firstTangent, firstStart, corner);
			float secondParameter = BKC.A(secondTangent, secondStart, corner);
			float startAngle = YKC.A(center, firstTangent);
			float sweepAngle = IMF.A(center, firstTangent, secondTangent);
			if (sweepAngle > 3.1415926535897931 && sweepAngle > 0f)
			{
				sweepAngle -= 6.2831855f;
			}
			else if (sweepAngle < -3.1415926535897931 && sweepAngle < 0f)
			{
				sweepAngle += 6.2831855f;
			}
			KXD.A(newArc, center);
			YUD.A(newArc, radius);
			XUD.A(newArc, 1f);
			WSD.A(newArc, startAngle);
			VSD.A(newArc, sweepAngle);
			VUD.A(newArc, RSD.A(IxtadorManipulatorType.CircularArc));
			if (firstParameter >= 0f && firstParameter <= 1f && secondParameter >= 0f && secondParameter <= 1f)
			{
				arcStart = BPC.A(firstTangent);
				arcEnd = BPC.A(secondTangent);
				arc = newArc;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Succeeds when the bisector crosses firstStart–secondStart. angle then holds the
		/// direction from the corner to that crossing.
		/// </summary>
		private static bool TryIntersectBisector(IxtadorPoint firstStart, IxtadorPoint secondStart, LineEquation bisector, IxtadorPoint corner, out float angle)
		{
			angle = 0f;
			bool result = false;
			IxtadorPoint intersection = OM.A();
			intersection = EZD.A(bisector, firstStart, secondStart);
			if (intersection != null)
			{
				angle = YKC.A(corner, intersection);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns the index of the segment whose start vertex is that index. Ties keep the lower
		/// index because the comparison is strict.
		/// </summary>
		private static int FindNearestSegment(IxtadorPolyline polyline, IxtadorPoint point)
		{
			List<IxtadorPoint> points = GKC.A(polyline);
			float nearestDistance = TWD.A(point, DKC.A(points, 0), DKC.A(points, 1));
			int nearestIndex = 0;
			// A closed polyline gets one extra pass for the wrap segment. Example: with 4
			// vertices, j = 4 checks vertex 3 to vertex 0 as segment 3.
			int end = FKC.A(polyline) ? (ZIC.A(points) + 1) : ZIC.A(points);
			int j = 2;
			while (j < end)
			{
				float distance = TWD.A(point, DKC.A(points, (j - 1) % ZIC.A(points)), DKC.A(points, j % ZIC.A(points)));
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearestIndex = j - 1;
				}
				j++;
			}
			return nearestIndex;
		}

		/// <summary>
		/// Public entry point. It returns the line from FilletCorner, or null when there are fewer
		/// than three vertices or no fitting arc.
		/// </summary>
		public static IxtadorLine FilletNearestCorner(IxtadorPolyline polyline, IxtadorPoint pickPoint, IxtadorPoint throughPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out IxtadorEllipticalArc filletArc, out bool filleted)
		{
			filletArc = null;
			IxtadorLine result = null;
			filleted = false;
			IxtadorLine firstLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			IxtadorLine secondLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
			List<IxtadorPoint> points = GKC.A(polyline);
			int segmentIndex = FindNearestSegment(polyline, pickPoint);
			if (ZIC.A(points) < 3)
			{
				return result;
			}
			// An open polyline has no corner after its last segment. The corner between the last
			// two segments, at vertex count−2, is used instead.
			if (!FKC.A(polyline) && segmentIndex == ZIC.A(points) - 2)
			{
				JTD.A(firstLine, BPC.A(DKC.A(points, ZIC.A(points) - 3)));
				ITD.A(firstLine, BPC.A(DKC.A(points, ZIC.A(points) - 2)));
				JTD.A(secondLine, BPC.A(DKC.A(points, ZIC.A(points) - 1)));
				ITD.A(secondLine, BPC.A(DKC.A(points, ZIC.A(points) - 2)));
			}
			else
			{
				// Normally the corner is the vertex ending the nearest segment; modulo wraps it
				// for closed polylines. Example: 4 vertices, segment 3 gives corner vertex 0
				// between vertices 3 and 1.
				JTD.A(firstLine, BPC.A(DKC.A(points, segmentIndex % ZIC.A(points))));
				ITD.A(firstLine, BPC.A(DKC.A(points, (segmentIndex + 1) % ZIC.A(points))));
				JTD.A(secondLine, BPC.A(DKC.A(points, (segmentIndex + 2) % ZIC.A(points))));
				ITD.A(secondLine, BPC.A(DKC.A(points, (segmentIndex + 1) % ZIC.A(points))));
			}
			result = FilletCorner(polyline, segmentIndex, firstLine, secondLine, throughPoint, newShapes, replacedShapes, out filletArc, out filleted);
			return result;
		}
	}
}
