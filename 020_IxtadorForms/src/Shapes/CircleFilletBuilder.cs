/*
 * Builds a circular fillet between an arc and a line, the end segment of a polyline, or a second
 * arc, and returns a traced locus polyline. Results go into the caller's lists: the trimmed inputs
 * and the connecting arc go into results. CreateFillet dispatches by shape type. Each path first
 * reads the pick point to decide whether each arc's offset grows or shrinks and which way a line
 * shifts. It then steps offset arcs and lines away from the inputs, collecting one intersection
 * per step. The locus segment nearest the pick point gives a center and a radius, which are
 * re-solved once at that radius and then turned into trimmed angle ranges. Nothing is appended on
 * failure, and the locus comes back null.
 */
using System.Collections.Generic;
using A;

namespace Ixtador.Forms.Shapes
{
	/// <summary>
	/// Holds no fields of its own; every member is static and works only on its arguments, so calls
	/// need no setup or order.
	/// </summary>
	internal sealed class CircleFilletBuilder
	{
		/// <summary>
		/// Grow flags for the arc-to-arc case, set once in FilletWithArc and then read by
		/// TraceArcArcLocus, CreateArcArcFillet and the four Fillet* builders. A true flag means
		/// YUD.A receives that arc's SJC.A value plus the offset; false means minus the offset.
		/// </summary>
		private class ArcArcDirections
		{
			private bool growFirst;

			private bool growSecond;

			/// <summary>
			/// Set true when the pick point's distance from QJC.A(firstArc) exceeds
			/// SJC.A(firstArc); an equal distance gives false.
			/// </summary>
			public bool GrowFirst
			{
				get
				{
					return growFirst;
				}
				set
				{
					growFirst = value;
				}
			}

			/// <summary>
			/// Same rule as GrowFirst, measured against the second arc.
			/// </summary>
			public bool GrowSecond
			{
				get
				{
					return growSecond;
				}
				set
				{
					growSecond = value;
				}
			}
		}

		/// <summary>
		/// Direction flags for the arc-to-line case, set in FindArcLineLocus. TraceArcLineLocus and
		/// TryCreateArcLineFillet both read them and apply the same signs, so the center taken from
		/// the traced locus matches the one re-solved at the final radius.
		/// </summary>
		private class ArcLineDirections
		{
			private bool growArc;

			private bool shiftPositive;

			/// <summary>
			/// True when the pick point lies farther from QJC.A(arc) than SJC.A(arc); the arc's
			/// offset then uses SJC.A plus the offset instead of minus.
			/// </summary>
			public bool GrowArc
			{
				get
				{
					return growArc;
				}
				set
				{
					growArc = value;
				}
			}

			/// <summary>
			/// When true, each line endpoint gets +offset·WL.A(lineAngle) on the IS.A/LK.A value
			/// and −offset·XL.A(lineAngle) on the FS.A/KK.A value; when false both signs flip.
			/// </summary>
			public bool ShiftPositive
			{
				get
				{
					return shiftPositive;
				}
				set
				{
					shiftPositive = value;
				}
			}
		}

		/// <summary>
		/// Arc-to-line path, used both for a real line and for a two-point polyline turned into a
		/// line by CreateFillet. On success results receives, in order, the trimmed arc, the
		/// connecting arc and a line from LKC.A(line). That line's JS.A end is given tangentPoint
		/// and its GS.A end keptEnd through MM.A, so the original end not chosen as keptEnd is not
		/// used. On failure nothing is appended and null is returned.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline FilletWithLine(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			// filletArc stays null on every failure path, so callers can test it alongside the
			// returned locus.
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorPolyline locus = FindArcLineLocus(arc, line, pickPoint, bounds, out var trimmedArc, out var connectingArc, out var tangentPoint, out var keptEnd);
			// FindArcLineLocus returns a non-null locus only after a builder ran its success
			// branch and assigned all four out values, so the null checks below pass whenever this
			// block runs.
			if (locus != null)
			{
				if (trimmedArc != null)
				{
					ES.A(results, trimmedArc);
				}
				if (connectingArc != null)
				{
					ES.A(results, connectingArc);
				}
				if (tangentPoint != null && keptEnd != null)
				{
					Ixtador.Framework.Shapes.IxtadorLine trimmedLine = (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
					MM.A(JS.A(trimmedLine), tangentPoint);
					MM.A(GS.A(trimmedLine), keptEnd);
					ES.A(results, trimmedLine);
				}
				// filletArc is what LKC.A returns for connectingArc; connectingArc itself is the
				// instance placed in results.
				filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
			}
			return locus;
		}

		/// <summary>
		/// Fillets only the first or last segment of a polyline. In this file it is reached from
		/// CreateFillet only when FKC.A(polyline) is false and the point count is not two.
		/// FindNearestSegment picks the segment from segmentPoint, and a middle segment yields null
		/// with nothing appended. The chosen segment is rebuilt as a line whose GS.A end is the
		/// polyline's inner neighbor vertex, and the fillet is accepted only if the kept end is
		/// that inner vertex.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline FilletWithPolyline(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPoint segmentPoint, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorLine endSegment = null;
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			// segmentPoint, not pickPoint, selects the segment; pickPoint is used later to place
			// the fillet.
			int segmentIndex = FindNearestSegment(polyline, segmentPoint);
			List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
			// Example with 5 points: segment 0 runs from point 0 to point 1, and the last segment
			// (index 5 − 2 = 3) is built from point 4 to point 3, so the free end always sits at
			// JS.A and the inner vertex at GS.A. Indices 1 and 2 leave endSegment null.
			if (segmentIndex == 0)
			{
				endSegment = (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
				MM.A(JS.A(endSegment), DKC.A(points, 0));
				MM.A(GS.A(endSegment), DKC.A(points, 1));
			}
			else if (segmentIndex == ZIC.A(points) - 2)
			{
				endSegment = (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
				MM.A(JS.A(endSegment), DKC.A(points, ZIC.A(points) - 1));
				MM.A(GS.A(endSegment), DKC.A(points, ZIC.A(points) - 2));
			}
			if (endSegment != null)
			{
				// The fillet is solved against the rebuilt end segment as if it were a standalone
				// line, so the rest of the polyline plays no part in the geometry.
				locus = FindArcLineLocus(arc, endSegment, pickPoint, bounds, out var trimmedArc, out var connectingArc, out var tangentPoint, out var keptEnd);
				if (locus != null && tangentPoint != null && keptEnd != null)
				{
					// EKC.A tests keptEnd against the inner vertex. If the fillet would keep the
					// polyline's free end instead, the locus is set to null and nothing is added
					// to results.
					if (EKC.A(keptEnd, GS.A(endSegment)))
					{
						if (trimmedArc != null)
						{
							ES.A(results, trimmedArc);
						}
						if (connectingArc != null)
						{
							ES.A(results, connectingArc);
						}
						Ixtador.Framework.Shapes.IxtadorPolyline trimmedPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)LKC.A(polyline);
						// For segment 0, XJE.A puts tangentPoint at index 0 of trimmedPolyline's
						// point list. For the last segment the list first goes through IHF.A and
						// then gets the same XJE.A call at index 0.
						if (segmentIndex == 0)
						{
							XJE.A(GKC.A(trimmedPolyline), 0, tangentPoint);
						}
						else if (segmentIndex == ZIC.A(points) - 2)
						{
							IHF.A(GKC.A(trimmedPolyline));
							XJE.A(GKC.A(trimmedPolyline), 0, tangentPoint);
						}
						// Order in results matches FilletWithLine: trimmed arc, connecting arc,
						// then the shape that was filleted.
						ES.A(results, trimmedPolyline);
						filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
					}
					else
					{
						locus = null;
					}
				}
			}
			return locus;
		}

		/// <summary>
		/// Returns the index i of the segment from point i to point i+1 with the smallest TWD.A
		/// distance to point. The strict less-than keeps the lower index on ties, and at least two
		/// points are read. When FKC.A(polyline) is true the loop runs one step further, and the
		/// modulo wraps to test the segment from the last point back to point 0. Example: 4 points
		/// with FKC.A true give a limit of 5; i = 2, 3, 4 tests segments 1, 2 and 3, where segment
		/// 3 is point 3 to point 0.
		/// </summary>
		private static int FindNearestSegment(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPoint point)
		{
			List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(polyline);
			float nearestDistance = TWD.A(point, DKC.A(points, 0), DKC.A(points, 1));
			int nearestIndex = 0;
			int limit = (FKC.A(polyline) ? (ZIC.A(points) + 1) : ZIC.A(points));
			for (int i = 2; i < limit; i++)
			{
				float distance = TWD.A(point, DKC.A(points, (i - 1) % ZIC.A(points)), DKC.A(points, i % ZIC.A(points)));
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearestIndex = i - 1;
				}
			}
			return nearestIndex;
		}

		/// <summary>
		/// Chooses both direction flags, traces the locus, and turns the pick point into a fillet
		/// radius for TryCreateArcLineFillet. The locus is returned only when that builder
		/// succeeds. Otherwise the result is null with all four outs null, including when the
		/// traced locus has fewer than two points.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline FindArcLineLocus(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedArc, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc, out Ixtador.Framework.Shapes.IxtadorPoint tangentPoint, out Ixtador.Framework.Shapes.IxtadorPoint keptEnd)
		{
			ArcLineDirections directions = new ArcLineDirections();
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			filletArc = null;
			trimmedArc = null;
			tangentPoint = null;
			keptEnd = null;
			bool found = false;
			// pickDistance is TIB.A of the YXC.A value between pickPoint and QJC.A(arc); GrowArc
			// needs it strictly above SJC.A(arc).
			float pickDistance = TIB.A(YXC.A(pickPoint, QJC.A(arc)));
			double lineSide = GZD.A(line, pickPoint);
			if (pickDistance > SJC.A(arc))
			{
				directions.GrowArc = true;
			}
			else
			{
				directions.GrowArc = false;
			}
			// ShiftPositive is true exactly when two tests agree: GZD.A(line, pickPoint) ≥ 0 and
			// the line's YKC.A angle > 0. Example: lineSide −2 with angle −0.5 fails both tests,
			// giving true; lineSide 3 with angle −0.5 gives false.
			if (lineSide >= 0.0)
			{
				if (YKC.A(JS.A(line), GS.A(line)) > 0f)
				{
					directions.ShiftPositive = true;
				}
				else
				{
					directions.ShiftPositive = false;
				}
			}
			else if (YKC.A(JS.A(line), GS.A(line)) > 0f)
			{
				directions.ShiftPositive = false;
			}
			else
			{
				directions.ShiftPositive = true;
			}
			locus = TraceArcLineLocus(arc, line, pickPoint, bounds, directions);
			// A locus with fewer than two points cannot supply a segment, so found stays false and
			// the locus is dropped below.
			if (locus != null && ZIC.A(GKC.A(locus)) >= 2)
			{
				List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(locus);
				float nearestDistance = float.MaxValue;
				int nearestIndex = -1;
				float distance = 0f;
				float segmentAngle = 0f;
				// Scans every locus segment for the smallest TIB.A of its TWD.A distance to
				// pickPoint; the strict less-than keeps the earliest segment on ties.
				for (int i = 1; i < ZIC.A(points); i++)
				{
					segmentAngle = YKC.A(DKC.A(points, i - 1), DKC.A(points, i));
					distance = TIB.A(TWD.A(pickPoint, DKC.A(points, i - 1), DKC.A(points, i)));
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i - 1;
					}
				}
				if (nearestIndex >= 0)
				{
					// The angle is recomputed for the chosen segment, since the loop value belongs
					// to the last segment scanned. PYC.A then combines the segment's first point,
					// that angle and pickPoint into the candidate center.
					segmentAngle = YKC.A(DKC.A(points, nearestIndex), DKC.A(points, nearestIndex + 1));
					Ixtador.Framework.Shapes.IxtadorPoint center = PYC.A(DKC.A(points, nearestIndex), segmentAngle, pickPoint);
					// Only the first and last locus segments check that the center falls within
					// them; a middle segment accepts it as is.
					found = IsWithinEndSegment(center, locus, nearestIndex);
					if (found)
					{
						// The radius is the gap between the center's distance from QJC.A(arc) and
						// SJC.A(arc), passed through TIB.A. Example: a center 13 away with SJC.A
						// 10 gives 3 before TIB.A, and one 7 away gives −3.
						float radius = TIB.A(TIB.A(YXC.A(center, QJC.A(arc))) - SJC.A(arc));
						found = TryCreateArcLineFillet(arc, line, pickPoint, directions, radius, out trimmedArc, out filletArc, out tangentPoint, out keptEnd);
					}
				}
			}
			// Any failure after tracing also discards the locus, so null is the single "no fillet"
			// signal for callers.
			if (!found)
			{
				locus = null;
			}
			return locus;
		}

		/// <summary>
		/// Re-solves the center at the final radius. The arc's offset size moves by radius in the
		/// GrowArc direction, and the line shifts by radius in the ShiftPositive direction, exactly
		/// as one step of TraceArcLineLocus. The intersection nearest pickPoint becomes the center,
		/// and the outside or inside builder then trims the arc and chooses the line end. It
		/// returns false with all outs null when there is no intersection or the builder rejects
		/// the geometry.
		/// </summary>
		private static bool TryCreateArcLineFillet(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, ArcLineDirections directions, float radius, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedArc, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc, out Ixtador.Framework.Shapes.IxtadorPoint tangentPoint, out Ixtador.Framework.Shapes.IxtadorPoint keptEnd)
		{
			bool created = false;
			filletArc = null;
			trimmedArc = null;
			tangentPoint = null;
			keptEnd = null;
			float lineAngle = YKC.A(JS.A(line), GS.A(line));
			Ixtador.Framework.Shapes.IxtadorEllipticalArc offsetArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
			Ixtador.Framework.Shapes.IxtadorLine offsetLine = (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
			// Every offset arc in this file gets this same setup: WSD.A 0, VSD.A 2π and the
			// Ellipse manipulator type from RSD.A, before YUD.A changes its size.
			WSD.A(offsetArc, 0f);
			VSD.A(offsetArc, 6.2831855f);
			VUD.A(offsetArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			// Example: with SJC.A(arc) 10 and radius 3, YUD.A gets 13 when growing and 7 when
			// shrinking.
			if (directions.GrowArc)
			{
				YUD.A(offsetArc, SJC.A(arc) + radius);
			}
			else
			{
				YUD.A(offsetArc, SJC.A(arc) - radius);
			}
			// Both endpoints get identical terms scaled by radius. The signs must stay the same as
			// in TraceArcLineLocus, or this re-solve would land on a different center than the one
			// the locus gave.
			if (directions.ShiftPositive)
			{
				IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) + radius * WL.A(lineAngle)));
				IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) + radius * WL.A(lineAngle)));
				FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) - radius * XL.A(lineAngle)));
				FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) - radius * XL.A(lineAngle)));
			}
			else
			{
				IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) - radius * WL.A(lineAngle)));
				IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) - radius * WL.A(lineAngle)));
				FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) + radius * XL.A(lineAngle)));
				FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) + radius * XL.A(lineAngle)));
			}
			List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = CPC.A();
			// IntersectArcLine puts no limit on the line parameter, so an intersection beyond the
			// ends of offsetLine can still become the center.
			IntersectArcLine(offsetArc, offsetLine, intersections);
			if (ZIC.A(intersections) > 0)
			{
				float nearestDistance = float.MaxValue;
				float distance = 0f;
				int nearestIndex = -1;
				int i = 0;
				// The intersection with the smallest YXC.A value to pickPoint wins; the strict
				// less-than keeps the earliest on ties.
				while (i < ZIC.A(intersections))
				{
					distance = YXC.A(pickPoint, DKC.A(intersections, i));
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i;
					}
					i++;
				}
				if (nearestIndex >= 0)
				{
					Ixtador.Framework.Shapes.IxtadorPoint center = BPC.A(DKC.A(intersections, nearestIndex));
					// A grown arc goes to CreateFilletOutsideArc and a shrunk one to
					// CreateFilletInsideArc; both share the same out contract.
					if (directions.GrowArc)
					{
						created = CreateFilletOutsideArc(arc, line, radius, center, out trimmedArc, out filletArc, out tangentPoint, out keptEnd);
					}
					else
					{
						created = CreateFilletInsideArc(arc, line, radius, center, out trimmedArc, out filletArc, out tangentPoint, out keptEnd);
					}
				}
			}
			return created;
		}

		/// <summary>
		/// Given a center on the grown side, works out three things: the fillet arc's start angle
		/// and signed sweep, the trimmed range of arc from arcStart to arcEnd, and which line end
		/// is kept. footPoint from PYC.A becomes the tangent point. The line end is accepted only
		/// if normalizedLineAngle matches endDirection, or endDirection ± π, within 0.001, and
		/// footParameter is on the allowed side of 0 or 1. Otherwise created stays false and every
		/// out stays null.
		/// </summary>
		private static bool CreateFilletOutsideArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedArc, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc, out Ixtador.Framework.Shapes.IxtadorPoint tangentPoint, out Ixtador.Framework.Shapes.IxtadorPoint keptEnd)
		{
			// Tolerance for every VIC.A angle comparison in this method.
			float tolerance = 0.001f;
			bool created = false;
			filletArc = null;
			trimmedArc = null;
			tangentPoint = null;
			keptEnd = null;
			float lineAngle = YKC.A(JS.A(line), GS.A(line));
			// arcEnd takes QJC.A(arc) first in YKC.A and later becomes one end of the trimmed
			// arc's range.
			float arcEnd = YKC.A(QJC.A(arc), center);
			Ixtador.Framework.Shapes.IxtadorPoint footPoint = PYC.A(JS.A(line), lineAngle, center);
			// For the outside case, filletStart takes the center first and QJC.A(arc) second in
			// YKC.A; CreateFilletInsideArc uses the reverse order.
			float filletStart = EJC.A(YKC.A(center, QJC.A(arc)));
			float filletEnd = YKC.A(center, footPoint);
			// Wrap rule used throughout the file: the first loop brings filletEnd down to at most
			// filletStart, and the second brings it back to at least filletStart. That leaves
			// filletEnd in [filletStart, filletStart + 2π) and the sweep in [0, 2π).
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			// A sweep above π is replaced by going the other way round, leaving the sweep in (−π,
			// 0). Example: filletStart 0.5 and filletEnd 5.0 give a sweep of 4.5; the second loop
			// moves filletEnd to −1.2831855, for a sweep of −1.7831855.
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			// footParameter comes from BKC.A of footPoint against the JS.A and GS.A ends. Keeping
			// GS.A needs it below 1, and keeping JS.A needs it above 0.
			float footParameter = BKC.A(footPoint, JS.A(line), GS.A(line));
			float normalizedLineAngle = EJC.A(lineAngle);
			float arcStart = 0f;
			// Four cases, split by the sign of CHC.A(arc) and the sign of filletSweep, choose
			// arcStart and the direction arcEnd is wrapped. arcStart is EJC.A of either FJC.A +
			// IKC.A or FJC.A + CHC.A + IKC.A. In every case a positive sweep keeps GS.A on a
			// direct match, and a negative sweep keeps GS.A on a reversed match. A zero sweep
			// differs by the sign of CHC.A.
			if (CHC.A(arc) > 0f)
			{
				if (filletSweep < 0f)
				{
					arcStart = EJC.A(FJC.A(arc) + IKC.A(arc));
					// This wrap puts arcEnd in [arcStart, arcStart + 2π), so the trimmed range
					// arcEnd − arcStart is zero or positive.
					for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
					{
					}
					for (; arcEnd < arcStart; arcEnd += 6.2831855f)
					{
					}
					// endDirection is JHF.A of PJC.A built from XL.A and the negated WL.A of the
					// fillet's end angle, filletStart + filletSweep.
					float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
					// A reversed match (± π) keeps GS.A when footParameter < 1; a direct match
					// keeps JS.A when footParameter > 0. Neither match leaves created false.
					if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
					{
						if (footParameter < 1f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(GS.A(line));
						}
					}
					else if (VIC.A(normalizedLineAngle, endDirection, tolerance) && footParameter > 0f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(JS.A(line));
					}
				}
				else
				{
					// Here arcStart uses the other end, FJC.A + CHC.A + IKC.A, and arcEnd is
					// wrapped into (arcStart − 2π, arcStart], giving a range of zero or below.
					arcStart = EJC.A(FJC.A(arc) + CHC.A(arc) + IKC.A(arc));
					for (; arcEnd < arcStart; arcEnd += 6.2831855f)
					{
					}
					for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
					{
					}
					// Same endDirection formula; in this case a direct match keeps GS.A and a
					// reversed match keeps JS.A.
					float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
					if (VIC.A(normalizedLineAngle, endDirection, tolerance))
					{
						if (footParameter < 1f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(GS.A(line));
						}
					}
					else if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
					{
						if (footParameter > 0f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(JS.A(line));
						}
					}
				}
			}
			else if (filletSweep > 0f)
			{
				// CHC.A(arc) ≤ 0 with a positive sweep: arcStart from FJC.A + IKC.A, and arcEnd
				// wrapped into (arcStart − 2π, arcStart].
				arcStart = EJC.A(FJC.A(arc) + IKC.A(arc));
				for (; arcEnd < arcStart; arcEnd += 6.2831855f)
				{
				}
				for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
				{
				}
				float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
				if (VIC.A(normalizedLineAngle, endDirection, tolerance))
				{
					if (footParameter < 1f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(GS.A(line));
					}
				}
				else if ((VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance)) && footParameter > 0f)
				{
					created = true;
					tangentPoint = BPC.A(footPoint);
					keptEnd = BPC.A(JS.A(line));
				}
			}
			else
			{
				// CHC.A(arc) ≤ 0 with a sweep of zero or below: arcStart from FJC.A + CHC.A +
				// IKC.A, and arcEnd wrapped into [arcStart, arcStart + 2π).
				arcStart = EJC.A(FJC.A(arc) + CHC.A(arc) + IKC.A(arc));
				for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
				{
				}
				for (; arcEnd < arcStart; arcEnd += 6.2831855f)
				{
				}
				float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
				if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
				{
					if (footParameter < 1f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(GS.A(line));
					}
				}
				else if (VIC.A(normalizedLineAngle, endDirection, tolerance) && footParameter > 0f)
				{
					created = true;
					tangentPoint = BPC.A(footPoint);
					keptEnd = BPC.A(JS.A(line));
				}
			}
			// If arc's IOD.A manipulator type is EllipticalArc, trimmedArc gets WSD.A arcStart and
			// VSD.A arcEnd − arcStart. Otherwise it is switched to EllipticalArc with WSD.A arcEnd
			// and a full span whose sign follows arcEnd − arcStart. Example: arcStart 1.0 and
			// arcEnd −0.5 give WSD.A −0.5 and VSD.A −2π.
			if (created)
			{
				if (HOD.A(IOD.A(arc)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
				{
					trimmedArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
					WUD.A(trimmedArc, 0f);
					WSD.A(trimmedArc, arcStart);
					VSD.A(trimmedArc, arcEnd - arcStart);
				}
				else
				{
					trimmedArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
					WUD.A(trimmedArc, 0f);
					VUD.A(trimmedArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
					WSD.A(trimmedArc, arcEnd);
					if (arcEnd - arcStart > 0f)
					{
						VSD.A(trimmedArc, 6.2831855f);
					}
					else
					{
						VSD.A(trimmedArc, -6.2831855f);
					}
				}
				// The fillet arc is a new EllipticalArc shape. Its QJC.A point is set to center,
				// XUD.A to 1 and YUD.A to TIB.A(radius), and it gets WSD.A filletStart and VSD.A
				// filletSweep.
				filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
				VUD.A(filletArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
				MM.A(QJC.A(filletArc), center);
				XUD.A(filletArc, 1f);
				YUD.A(filletArc, (float)TIB.A(radius));
				WSD.A(filletArc, filletStart);
				VSD.A(filletArc, filletSweep);
			}
			return created;
		}

		/// <summary>
		/// Counterpart of CreateFilletOutsideArc for a shrunk arc. filletStart takes QJC.A(arc)
		/// first in YKC.A. For each CHC.A sign, the arcStart choice and arcEnd wrap that the
		/// outside builder uses for a negative sweep are used here for a positive one, and the
		/// reverse. The line-end rules and the construction of the outputs are the same.
		/// </summary>
		private static bool CreateFilletInsideArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedArc, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc, out Ixtador.Framework.Shapes.IxtadorPoint tangentPoint, out Ixtador.Framework.Shapes.IxtadorPoint keptEnd)
		{
			float tolerance = 0.001f;
			bool created = false;
			filletArc = null;
			trimmedArc = null;
			tangentPoint = null;
			keptEnd = null;
			float lineAngle = YKC.A(JS.A(line), GS.A(line));
			float arcEnd = YKC.A(QJC.A(arc), center);
			Ixtador.Framework.Shapes.IxtadorPoint footPoint = PYC.A(JS.A(line), lineAngle, center);
			// Reversed argument order compared with the outside case: the fillet now starts from
			// the QJC.A(arc) side and heads toward the center.
			float filletStart = EJC.A(YKC.A(QJC.A(arc), center));
			float filletEnd = YKC.A(center, footPoint);
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			float footParameter = BKC.A(footPoint, JS.A(line), GS.A(line));
			float normalizedLineAngle = EJC.A(lineAngle);
			float arcStart = 0f;
			// A zero sweep goes to the else branch when CHC.A(arc) > 0, and to the final branch
			// when CHC.A(arc) ≤ 0.
			if (CHC.A(arc) > 0f)
			{
				if (filletSweep > 0f)
				{
					// Positive sweep with CHC.A(arc) > 0: arcStart from FJC.A + IKC.A, and arcEnd
					// wrapped into [arcStart, arcStart + 2π).
					arcStart = EJC.A(FJC.A(arc) + IKC.A(arc));
					for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
					{
					}
					for (; arcEnd < arcStart; arcEnd += 6.2831855f)
					{
					}
					float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
					if (VIC.A(normalizedLineAngle, endDirection, tolerance))
					{
						if (footParameter < 1f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(GS.A(line));
						}
					}
					else if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
					{
						if (footParameter > 0f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(JS.A(line));
						}
					}
				}
				else
				{
					// Sweep of zero or below with CHC.A(arc) > 0: arcStart from FJC.A + CHC.A +
					// IKC.A, and arcEnd wrapped into (arcStart − 2π, arcStart].
					arcStart = EJC.A(FJC.A(arc) + CHC.A(arc) + IKC.A(arc));
					for (; arcEnd < arcStart; arcEnd += 6.2831855f)
					{
					}
					for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
					{
					}
					float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
					if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
					{
						if (footParameter < 1f)
						{
							created = true;
							tangentPoint = BPC.A(footPoint);
							keptEnd = BPC.A(GS.A(line));
						}
					}
					else if (VIC.A(normalizedLineAngle, endDirection, tolerance) && footParameter > 0f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(JS.A(line));
					}
				}
			}
			else if (filletSweep < 0f)
			{
				// Negative sweep with CHC.A(arc) ≤ 0: arcStart from FJC.A + IKC.A, and arcEnd
				// wrapped into (arcStart − 2π, arcStart].
				arcStart = EJC.A(FJC.A(arc) + IKC.A(arc));
				for (; arcEnd < arcStart; arcEnd += 6.2831855f)
				{
				}
				for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
				{
				}
				float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
				if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
				{
					if (footParameter < 1f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(GS.A(line));
					}
				}
				else if (VIC.A(normalizedLineAngle, endDirection, tolerance) && footParameter > 0f)
				{
					created = true;
					tangentPoint = BPC.A(footPoint);
					keptEnd = BPC.A(JS.A(line));
				}
			}
			else
			{
				// Sweep of zero or above with CHC.A(arc) ≤ 0: arcStart from FJC.A + CHC.A + IKC.A,
				// and arcEnd wrapped into [arcStart, arcStart + 2π).
				arcStart = EJC.A(FJC.A(arc) + CHC.A(arc) + IKC.A(arc));
				for (; arcEnd > arcStart; arcEnd -= 6.2831855f)
				{
				}
				for (; arcEnd < arcStart; arcEnd += 6.2831855f)
				{
				}
				float endDirection = (float)JHF.A(PJC.A(XL.A(filletStart + filletSweep), -WL.A(filletStart + filletSweep)));
				if (VIC.A(normalizedLineAngle, endDirection, tolerance))
				{
					if (footParameter < 1f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(GS.A(line));
					}
				}
				else if (VIC.A(normalizedLineAngle, endDirection + 3.1415927f, tolerance) || VIC.A(normalizedLineAngle, endDirection - 3.1415927f, tolerance))
				{
					if (footParameter > 0f)
					{
						created = true;
						tangentPoint = BPC.A(footPoint);
						keptEnd = BPC.A(JS.A(line));
					}
				}
			}
			// The trimmed arc and fillet arc are built exactly as in CreateFilletOutsideArc.
			if (created)
			{
				if (HOD.A(IOD.A(arc)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
				{
					trimmedArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
					WUD.A(trimmedArc, 0f);
					WSD.A(trimmedArc, arcStart);
					VSD.A(trimmedArc, arcEnd - arcStart);
				}
				else
				{
					trimmedArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
					WUD.A(trimmedArc, 0f);
					VUD.A(trimmedArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
					WSD.A(trimmedArc, arcEnd);
					if (arcEnd - arcStart > 0f)
					{
						VSD.A(trimmedArc, 6.2831855f);
					}
					else
					{
						VSD.A(trimmedArc, -6.2831855f);
					}
				}
				filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
				VUD.A(filletArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
				MM.A(QJC.A(filletArc), center);
				XUD.A(filletArc, 1f);
				YUD.A(filletArc, (float)TIB.A(radius));
				WSD.A(filletArc, filletStart);
				VSD.A(filletArc, filletSweep);
			}
			return created;
		}

		/// <summary>
		/// Steps an offset arc and an offset line together, one offset per iteration. Each step
		/// keeps one intersection on the pick point's side of the DZD.A line equation, giving a
		/// polyline of candidate centers. The loop stops when a shrinking offset reaches
		/// SJC.A(arc), when a step has intersections but none qualifies, or after 1000 iterations
		/// with no point. It returns null when no step had two or more intersections, and a
		/// polyline without an HZD.A call when steps intersected but nothing qualified.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline TraceArcLineLocus(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, ArcLineDirections directions)
		{
			float tolerance = 1E-05f;
			List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = CPC.A();
			Ixtador.Framework.DataStructures.LineEquation sideEquation = null;
			List<Ixtador.Framework.Shapes.IxtadorPoint> locusPoints = CPC.A();
			bool intersected = false;
			bool accepted = false;
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			float lineAngle = YKC.A(JS.A(line), GS.A(line));
			// The step scales with the sizes of both shapes; see GetStepSize.
			float step = GetStepSize(arc, line);
			Ixtador.Framework.Shapes.IxtadorEllipticalArc offsetArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
			Ixtador.Framework.Shapes.IxtadorLine offsetLine = (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
			WSD.A(offsetArc, 0f);
			VSD.A(offsetArc, 6.2831855f);
			VUD.A(offsetArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			sideEquation = DZD.A(line, QJC.A(arc));
			float offset = 0f;
			float growth = 0f;
			if (directions.GrowArc)
			{
				growth = step;
			}
			else
			{
				growth = 0f;
			}
			int iteration = 0;
			while (true)
			{
				WTD.A(intersections);
				// offset = iteration · (step + iteration · growth). Growing, with step 0.01, gives
				// 0, 0.02, 0.06, 0.12, so larger outward distances are covered quickly. Shrinking
				// uses growth 0, giving 0, 0.01, 0.02.
				offset = iteration * (step + iteration * growth);
				if (directions.GrowArc)
				{
					YUD.A(offsetArc, SJC.A(arc) + offset);
				}
				else
				{
					// Shrinking stops before YUD.A would receive zero or less. Example: SJC.A(arc)
					// 0.05 with step 0.01 breaks at iteration 5.
					if (offset >= SJC.A(arc))
					{
						break;
					}
					YUD.A(offsetArc, SJC.A(arc) - offset);
				}
				if (directions.ShiftPositive)
				{
					IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) + offset * WL.A(lineAngle)));
					IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) + offset * WL.A(lineAngle)));
					FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) - offset * XL.A(lineAngle)));
					FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) - offset * XL.A(lineAngle)));
				}
				else
				{
					IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) - offset * WL.A(lineAngle)));
					IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) - offset * WL.A(lineAngle)));
					FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) + offset * XL.A(lineAngle)));
					FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) + offset * XL.A(lineAngle)));
				}
				IntersectArcLine(offsetArc, offsetLine, intersections);
				// Only a step with at least two intersections is scanned. A step with exactly one
				// leaves accepted as the previous step set it, so a single intersection on the
				// very first step ends tracing at the check below.
				if (ZIC.A(intersections) > 1)
				{
					intersected = true;
					accepted = false;
					// An intersection qualifies only if its BZD.A value has the same sign as
					// pickSide, and never while pickSide is within 1e-5 of zero.
					double pickSide = BZD.A(sideEquation, pickPoint);
					for (int j = 0; j < ZIC.A(intersections); j++)
					{
						if (BZD.A(sideEquation, DKC.A(intersections, j)) * pickSide > 0.0)
						{
							if (!VIC.A((float)pickSide, 0f, tolerance))
							{
								// When growing, IsValidLinePoint must also accept the point, or
								// the next intersection is tried. The first qualifying point is
								// stored through BPC.A and the scan stops.
								if (directions.GrowArc)
								{
									accepted = IsValidLinePoint(arc, line, DKC.A(intersections, j), bounds);
									if (!accepted)
									{
										continue;
									}
									APC.A(locusPoints, BPC.A(DKC.A(intersections, j)));
									break;
								}
								APC.A(locusPoints, BPC.A(DKC.A(intersections, j)));
								accepted = true;
								break;
							}
						}
					}
					// A step where nothing qualifies ends tracing, and points from earlier steps
					// are kept.
					if (!accepted)
					{
						break;
					}
				}
				// With zero intersections the other exits never fire, so this guard ends the loop
				// after iteration 1000 when no point was ever stored.
				if (iteration > 1000 && ZIC.A(locusPoints) == 0)
				{
					break;
				}
				if (!accepted && ZIC.A(intersections) > 0)
				{
					break;
				}
				iteration++;
			}
			// intersected only records that some step had two or more intersections, so the
			// returned polyline may have no points.
			if (intersected)
			{
				locus = (Ixtador.Framework.Shapes.IxtadorPolyline)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Polyline);
				if (ZIC.A(locusPoints) > 0)
				{
					HZD.A(locus, locusPoints);
				}
			}
			return locus;
		}

		/// <summary>
		/// Filters locus points for the growing arc-to-line case. A point must lie strictly inside
		/// the rectangle read from bounds: the LK.A value between bounds[0] and bounds[1], and the
		/// KK.A value between bounds[2] and bounds[3]. Its BZD.A side against the DZD.A equation of
		/// line and QJC.A(arc) is then compared with each line end. The BKC.A parameter of its
		/// PYC.A foot on the line must be above 0 or below 1 according to which end applies.
		/// </summary>
		private static bool IsValidLinePoint(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, Ixtador.Framework.Shapes.IxtadorPoint point, List<float> bounds)
		{
			bool valid = false;
			if (LK.A(point) > QM.A(bounds, 0))
			{
				if (LK.A(point) < QM.A(bounds, 1))
				{
					if (KK.A(point) > QM.A(bounds, 2))
					{
						if (KK.A(point) < QM.A(bounds, 3))
						{
							Ixtador.Framework.DataStructures.LineEquation sideEquation = DZD.A(line, QJC.A(arc));
							float lineAngle = YKC.A(JS.A(line), GS.A(line));
							float footParameter = BKC.A(PYC.A(JS.A(line), lineAngle, point), JS.A(line), GS.A(line));
							double pointSide = BZD.A(sideEquation, point);
							double startSide = BZD.A(sideEquation, JS.A(line));
							double endSide = BZD.A(sideEquation, GS.A(line));
							// With the point on the side of both ends (a zero product counts), the
							// end farther from QJC.A(arc) decides: a farther start needs parameter
							// > 0, otherwise it must be < 1. With only the start matching it needs
							// > 0, with only the end < 1, and with neither it is rejected.
							if (pointSide * startSide >= 0.0 && pointSide * endSide >= 0.0)
							{
								float startDistance = TIB.A(YXC.A(JS.A(line), QJC.A(arc)));
								float endDistance = TIB.A(YXC.A(GS.A(line), QJC.A(arc)));
								if (startDistance > endDistance)
								{
									if (footParameter > 0f)
									{
										valid = true;
									}
								}
								else if (footParameter < 1f)
								{
									valid = true;
								}
							}
							else if (pointSide * startSide >= 0.0)
							{
								if (footParameter > 0f)
								{
									valid = true;
								}
							}
							else if (pointSide * endSide >= 0.0)
							{
								if (footParameter < 1f)
								{
									valid = true;
								}
							}
							else
							{
								valid = false;
							}
						}
					}
				}
			}
			else
			{
				valid = false;
			}
			return valid;
		}

		/// <summary>
		/// Appends the points where the unbounded line through line's ends meets the ellipse of
		/// arc. They are found as roots of a quadratic in the line parameter t. Both shapes pass
		/// through KKC.A with −IKC.A(arc), and the equation used below has no rotation term.
		/// Substituting x = originX + t·directionX and y = originY + t·directionY, measured from
		/// QJC.A, into ry²x² + rx²y² = rx²ry² gives the three coefficients.
		/// </summary>
		private static void IntersectArcLine(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorLine line, List<Ixtador.Framework.Shapes.IxtadorPoint> intersections)
		{
			double directionX = 0.0;
			double directionY = 0.0;
			double originX = 0.0;
			double originY = 0.0;
			double quadratic = 0.0;
			double linear = 0.0;
			double constant = 0.0;
			double radiusX = 0.0;
			double radiusY = 0.0;
			Ixtador.Framework.Shapes.IxtadorLine rotatedLine = (Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
			KKC.A(rotatedLine, -IKC.A(arc));
			Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
			KKC.A(rotatedArc, -IKC.A(arc));
			radiusX = SJC.A(rotatedArc);
			// radiusY is RJC.A times SJC.A, so when RJC.A is 1 both radii are equal.
			radiusY = RJC.A(rotatedArc) * radiusX;
			directionX = LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine));
			directionY = KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine));
			originX = LK.A(JS.A(rotatedLine)) - LK.A(QJC.A(rotatedArc));
			originY = KK.A(JS.A(rotatedLine)) - KK.A(QJC.A(rotatedArc));
			quadratic = radiusY * radiusY * directionX * directionX + radiusX * radiusX * directionY * directionY;
			linear = radiusY * radiusY * 2.0 * directionX * originX + radiusX * radiusX * 2.0 * directionY * originY;
			constant = radiusY * radiusY * originX * originX + radiusX * radiusX * originY * originY - radiusX * radiusX * radiusY * radiusY;
			double[] coefficients = new double[3] { quadratic, linear, constant };
			// When quadratic and linear are both zero, for example when the two ends coincide,
			// nothing is appended.
			if (quadratic != 0.0 || linear != 0.0)
			{
				Ixtador.Framework.Util.ComplexNumber[] roots = XJC.A(coefficients);
				for (int i = 0; i < roots.Length; i++)
				{
					// Only roots whose WJC.A value is exactly 0.0 are used. VJC.A gives t, which
					// is applied to line's own JS.A and GS.A ends through PointAlongSegment, with
					// no limit to 0..1.
					if (WJC.A(ref roots[i]) == 0.0)
					{
						Ixtador.Framework.Shapes.IxtadorPoint point = PointAlongSegment((float)VJC.A(ref roots[i]), JS.A(line), GS.A(line));
						APC.A(intersections, point);
					}
				}
			}
		}

		/// <summary>
		/// Interpolates each coordinate as start + t·(end − start): t = 0 gives start and t = 1
		/// gives end. For example, a start of 0 and end of 4 on one coordinate with t = 0.25 gives
		/// 1. Values outside 0..1 extrapolate past the ends.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPoint PointAlongSegment(float parameter, Ixtador.Framework.Shapes.IxtadorPoint start, Ixtador.Framework.Shapes.IxtadorPoint end)
		{
			Ixtador.Framework.Shapes.IxtadorPoint result = OM.A();
			IS.A(result, parameter * (LK.A(end) - LK.A(start)) + LK.A(start));
			FS.A(result, parameter * (KK.A(end) - KK.A(start)) + KK.A(start));
			return result;
		}

		/// <summary>
		/// Arc-to-arc path, following the same flow as FindArcLineLocus. Each grow flag compares
		/// the pick point's distance from that arc's QJC.A with its SJC.A. The locus is traced, the
		/// nearest locus segment gives a center, and the radius is measured from the first arc.
		/// CreateArcArcFillet re-solves at that radius and appends three pieces to results.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline FilletWithArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			ArcArcDirections directions = new ArcArcDirections();
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			filletArc = null;
			bool found = false;
			float firstDistance = TIB.A(YXC.A(pickPoint, QJC.A(firstArc)));
			float secondDistance = TIB.A(YXC.A(pickPoint, QJC.A(secondArc)));
			if (firstDistance > SJC.A(firstArc))
			{
				directions.GrowFirst = true;
			}
			else
			{
				directions.GrowFirst = false;
			}
			if (secondDistance > SJC.A(secondArc))
			{
				directions.GrowSecond = true;
			}
			else
			{
				directions.GrowSecond = false;
			}
			locus = TraceArcArcLocus(firstArc, secondArc, pickPoint, bounds, directions);
			if (locus != null && ZIC.A(GKC.A(locus)) >= 2)
			{
				List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(locus);
				float nearestDistance = float.MaxValue;
				int nearestIndex = -1;
				float distance = 0f;
				float segmentAngle = 0f;
				for (int i = 1; i < ZIC.A(points); i++)
				{
					segmentAngle = YKC.A(DKC.A(points, i - 1), DKC.A(points, i));
					distance = TIB.A(TWD.A(pickPoint, DKC.A(points, i - 1), DKC.A(points, i)));
					if (distance < nearestDistance)
					{
						nearestDistance = distance;
						nearestIndex = i - 1;
					}
				}
				if (nearestIndex >= 0)
				{
					segmentAngle = YKC.A(DKC.A(points, nearestIndex), DKC.A(points, nearestIndex + 1));
					Ixtador.Framework.Shapes.IxtadorPoint center = PYC.A(DKC.A(points, nearestIndex), segmentAngle, pickPoint);
					found = IsWithinEndSegment(center, locus, nearestIndex);
					if (found)
					{
						// The radius is measured from firstArc only. Example: a center 14 from
						// QJC.A(firstArc) with SJC.A 10 gives 4.
						float radius = TIB.A(TIB.A(YXC.A(center, QJC.A(firstArc))) - SJC.A(firstArc));
						CreateArcArcFillet(firstArc, secondArc, pickPoint, directions, radius, results, out filletArc);
						// Success is judged by filletArc coming back non-null from
						// CreateArcArcFillet.
						found = filletArc != null;
					}
				}
				// Without a built fillet the locus is returned as null, including a locus with
				// fewer than two points. Callers then also see filletArc as null.
				if (!found)
				{
					locus = null;
				}
			}
			return found ? locus : null;
		}

		/// <summary>
		/// Offsets both arcs by radius in their grow directions, intersects them, and takes the
		/// intersection nearest pickPoint as center. It then hands off to the builder for that flag
		/// pair. With no intersection it returns with filletArc null and results unchanged.
		/// </summary>
		private static void CreateArcArcFillet(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, ArcArcDirections directions, float radius, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc firstOffset = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(firstArc);
			Ixtador.Framework.Shapes.IxtadorEllipticalArc secondOffset = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(secondArc);
			WSD.A(firstOffset, 0f);
			VSD.A(firstOffset, 6.2831855f);
			VUD.A(firstOffset, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			WSD.A(secondOffset, 0f);
			VSD.A(secondOffset, 6.2831855f);
			VUD.A(secondOffset, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			if (directions.GrowFirst)
			{
				YUD.A(firstOffset, SJC.A(firstArc) + radius);
			}
			else
			{
				YUD.A(firstOffset, SJC.A(firstArc) - radius);
			}
			if (directions.GrowSecond)
			{
				YUD.A(secondOffset, SJC.A(secondArc) + radius);
			}
			else
			{
				YUD.A(secondOffset, SJC.A(secondArc) - radius);
			}
			List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = CPC.A();
			IntersectArcs(firstOffset, secondOffset, intersections);
			// IntersectArcs appends nothing for the same instance or for degenerate coefficients,
			// so this also covers those cases.
			if (ZIC.A(intersections) <= 0)
			{
				return;
			}
			float nearestDistance = float.MaxValue;
			float distance = 0f;
			int nearestIndex = -1;
			int i = 0;
			while (i < ZIC.A(intersections))
			{
				distance = YXC.A(pickPoint, DKC.A(intersections, i));
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearestIndex = i;
				}
				i++;
			}
			if (nearestIndex < 0)
			{
				return;
			}
			Ixtador.Framework.Shapes.IxtadorPoint center = BPC.A(DKC.A(intersections, nearestIndex));
			// The four flag tests are mutually exclusive and cover every pair, so exactly one
			// builder runs.
			if (directions.GrowFirst && directions.GrowSecond)
			{
				FilletGrowBoth(firstArc, secondArc, radius, center, results, out filletArc);
			}
			if (!directions.GrowFirst && !directions.GrowSecond)
			{
				FilletShrinkBoth(firstArc, secondArc, radius, center, results, out filletArc);
			}
			if (directions.GrowFirst && !directions.GrowSecond)
			{
				FilletGrowFirst(firstArc, secondArc, radius, center, results, out filletArc);
			}
			if (!directions.GrowFirst && directions.GrowSecond)
			{
				FilletGrowSecond(firstArc, secondArc, radius, center, results, out filletArc);
			}
		}

		/// <summary>
		/// Arc-to-arc builder for two grown arcs. firstEnd and secondStart come from YKC.A with
		/// each arc's QJC.A first and the center second. The fillet angles take the center first
		/// because both arcs grow. The four Fillet* builders share this shape: a growing arc always
		/// gets the end choice and wrap used here, and a shrinking one those of FilletShrinkBoth.
		/// They differ only in that pairing and in YKC.A argument order.
		/// </summary>
		private static void FilletGrowBoth(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc connectingArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedFirst = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedSecond = null;
			float firstStart;
			float secondEnd;
			float firstEnd = YKC.A(QJC.A(firstArc), center);
			float filletStart = EJC.A(YKC.A(center, QJC.A(firstArc)));
			float filletEnd = YKC.A(center, QJC.A(secondArc));
			float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
			// Same wrap rule as in CreateFilletOutsideArc; the sweep ends in [0, π] or (−π, 0).
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			// Positive sweep: firstStart is EJC.A of FJC.A + CHC.A + IKC.A when CHC.A > 0,
			// otherwise FJC.A + IKC.A, and firstEnd is wrapped into (firstStart − 2π, firstStart].
			// secondEnd takes the opposite formula without EJC.A and is wrapped into (secondStart
			// − 2π, secondStart].
			if (filletSweep > 0f)
			{
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
			}
			else
			{
				// Sweep of zero or below: each arc takes the other end formula, and the wraps
				// become [firstStart, firstStart + 2π) and [secondStart, secondStart + 2π).
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
			}
			// The three pieces go into results inside AddArcArcPieces; filletArc is taken from
			// connectingArc through LKC.A.
			AddArcArcPieces(firstArc, secondArc, radius, center, results, firstStart, firstEnd, filletStart, filletSweep, secondStart, secondEnd, out connectingArc, out trimmedFirst, out trimmedSecond);
			filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
		}

		/// <summary>
		/// Builder for a grown first arc and a shrunk second arc. The first arc is treated as in
		/// FilletGrowBoth and the second as in FilletShrinkBoth. filletEnd therefore takes
		/// QJC.A(secondArc) first in YKC.A.
		/// </summary>
		private static void FilletGrowFirst(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc connectingArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedFirst = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedSecond = null;
			float firstStart;
			float secondEnd;
			float firstEnd = YKC.A(QJC.A(firstArc), center);
			float filletStart = EJC.A(YKC.A(center, QJC.A(firstArc)));
			float filletEnd = YKC.A(QJC.A(secondArc), center);
			float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			// Positive sweep: the first arc follows FilletGrowBoth. secondEnd uses FJC.A + CHC.A +
			// IKC.A when CHC.A > 0 and is wrapped into [secondStart, secondStart + 2π).
			if (filletSweep > 0f)
			{
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
			}
			else
			{
				// Sweep of zero or below: the first arc wraps upward from firstStart, and
				// secondEnd wraps into (secondStart − 2π, secondStart].
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
			}
			AddArcArcPieces(firstArc, secondArc, radius, center, results, firstStart, firstEnd, filletStart, filletSweep, secondStart, secondEnd, out connectingArc, out trimmedFirst, out trimmedSecond);
			filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
		}

		/// <summary>
		/// Builder for two shrunk arcs: both fillet angles take the arc's QJC.A first in YKC.A.
		/// With a positive sweep, firstStart uses FJC.A + IKC.A when CHC.A &gt; 0 and firstEnd
		/// wraps into [firstStart, firstStart + 2π). The second arc also wraps upward. A sweep of
		/// zero or below reverses both.
		/// </summary>
		private static void FilletShrinkBoth(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc connectingArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedFirst = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedSecond = null;
			float firstStart;
			float secondEnd;
			float firstEnd = YKC.A(QJC.A(firstArc), center);
			float filletStart = EJC.A(YKC.A(QJC.A(firstArc), center));
			float filletEnd = YKC.A(QJC.A(secondArc), center);
			float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			if (filletSweep > 0f)
			{
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
			}
			else
			{
				// Sweep of zero or below: firstStart uses FJC.A + CHC.A + IKC.A when CHC.A > 0,
				// and both ends wrap into the range ending at their start angle.
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
			}
			AddArcArcPieces(firstArc, secondArc, radius, center, results, firstStart, firstEnd, filletStart, filletSweep, secondStart, secondEnd, out connectingArc, out trimmedFirst, out trimmedSecond);
			filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
		}

		/// <summary>
		/// Builder for a shrunk first arc and a grown second arc. The first arc is treated as in
		/// FilletShrinkBoth and the second as in FilletGrowBoth. filletStart takes QJC.A(firstArc)
		/// first and filletEnd takes the center first.
		/// </summary>
		private static void FilletGrowSecond(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, List<Ixtador.Framework.Shapes.IxtadorShape> results, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc)
		{
			filletArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc connectingArc = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedFirst = null;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedSecond = null;
			float firstStart;
			float secondEnd;
			float firstEnd = YKC.A(QJC.A(firstArc), center);
			float filletStart = EJC.A(YKC.A(QJC.A(firstArc), center));
			float filletEnd = YKC.A(center, QJC.A(secondArc));
			float secondStart = EJC.A(YKC.A(QJC.A(secondArc), center));
			for (; filletEnd > filletStart; filletEnd -= 6.2831855f)
			{
			}
			for (; filletEnd < filletStart; filletEnd += 6.2831855f)
			{
			}
			float filletSweep = filletEnd - filletStart;
			if (filletSweep > 3.1415927f || filletSweep < -3.1415927f)
			{
				while (filletEnd < filletStart)
				{
					filletEnd += 6.2831855f;
				}
				while (filletEnd > filletStart)
				{
					filletEnd -= 6.2831855f;
				}
				filletSweep = filletEnd - filletStart;
			}
			// Positive sweep: the first arc follows FilletShrinkBoth, wrapping upward. secondEnd
			// uses FJC.A + IKC.A when CHC.A > 0 and wraps into (secondStart − 2π, secondStart].
			if (filletSweep > 0f)
			{
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
			}
			else
			{
				if (CHC.A(firstArc) > 0f)
				{
					firstStart = EJC.A(FJC.A(firstArc) + CHC.A(firstArc) + IKC.A(firstArc));
				}
				else
				{
					firstStart = EJC.A(FJC.A(firstArc) + IKC.A(firstArc));
				}
				while (firstEnd < firstStart)
				{
					firstEnd += 6.2831855f;
				}
				while (firstEnd > firstStart)
				{
					firstEnd -= 6.2831855f;
				}
				if (CHC.A(secondArc) > 0f)
				{
					secondEnd = FJC.A(secondArc) + CHC.A(secondArc) + IKC.A(secondArc);
				}
				else
				{
					secondEnd = FJC.A(secondArc) + IKC.A(secondArc);
				}
				while (secondEnd > secondStart)
				{
					secondEnd -= 6.2831855f;
				}
				while (secondEnd < secondStart)
				{
					secondEnd += 6.2831855f;
				}
			}
			AddArcArcPieces(firstArc, secondArc, radius, center, results, firstStart, firstEnd, filletStart, filletSweep, secondStart, secondEnd, out connectingArc, out trimmedFirst, out trimmedSecond);
			filletArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(connectingArc);
		}

		/// <summary>
		/// Builds the trimmed first arc, the connecting arc and the trimmed second arc, and appends
		/// them to results in that order. An input whose IOD.A manipulator type is EllipticalArc
		/// gets WSD.A at its start angle and VSD.A for the signed range. Any other input is
		/// switched to EllipticalArc with a ±2π span. Example: firstStart 2.0 and firstEnd 0.5 give
		/// VSD.A −1.5.
		/// </summary>
		private static void AddArcArcPieces(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, float radius, Ixtador.Framework.Shapes.IxtadorPoint center, List<Ixtador.Framework.Shapes.IxtadorShape> results, float firstStart, float firstEnd, float filletStart, float filletSweep, float secondStart, float secondEnd, out Ixtador.Framework.Shapes.IxtadorEllipticalArc connectingArc, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedFirst, out Ixtador.Framework.Shapes.IxtadorEllipticalArc trimmedSecond)
		{
			if (HOD.A(IOD.A(firstArc)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
			{
				trimmedFirst = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(firstArc);
				WUD.A(trimmedFirst, 0f);
				WSD.A(trimmedFirst, firstStart);
				VSD.A(trimmedFirst, firstEnd - firstStart);
			}
			else
			{
				trimmedFirst = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(firstArc);
				WUD.A(trimmedFirst, 0f);
				VUD.A(trimmedFirst, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
				// In the switched case the first arc starts at firstEnd, while the second starts
				// at secondStart; both are the angles taken toward the fillet center.
				WSD.A(trimmedFirst, firstEnd);
				if (firstEnd - firstStart > 0f)
				{
					VSD.A(trimmedFirst, 6.2831855f);
				}
				else
				{
					VSD.A(trimmedFirst, -6.2831855f);
				}
			}
			// The connecting arc is built the same way as the fillet arc in the arc-to-line
			// builders.
			connectingArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
			VUD.A(connectingArc, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
			MM.A(QJC.A(connectingArc), center);
			XUD.A(connectingArc, 1f);
			YUD.A(connectingArc, (float)TIB.A(radius));
			WSD.A(connectingArc, filletStart);
			VSD.A(connectingArc, filletSweep);
			if (HOD.A(IOD.A(secondArc)) == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
			{
				trimmedSecond = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(secondArc);
				WUD.A(trimmedSecond, 0f);
				WSD.A(trimmedSecond, secondStart);
				VSD.A(trimmedSecond, secondEnd - secondStart);
			}
			else
			{
				trimmedSecond = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(secondArc);
				WUD.A(trimmedSecond, 0f);
				VUD.A(trimmedSecond, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
				WSD.A(trimmedSecond, secondStart);
				if (secondEnd - secondStart > 0f)
				{
					VSD.A(trimmedSecond, 6.2831855f);
				}
				else
				{
					VSD.A(trimmedSecond, -6.2831855f);
				}
			}
			ES.A(results, trimmedFirst);
			ES.A(results, connectingArc);
			ES.A(results, trimmedSecond);
		}

		/// <summary>
		/// Like TraceArcLineLocus, but both arcs are offset by the same amount each step. Growth is
		/// quadratic only when both arcs grow, and either shrinking arc stops the loop once the
		/// offset reaches its SJC.A. Every candidate must lie strictly inside the bounds rectangle,
		/// whether growing or not. It must also be on the pick point's side of the line through the
		/// first two intersections, with pickSide not within 1e-5 of zero.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPolyline TraceArcArcLocus(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, List<float> bounds, ArcArcDirections directions)
		{
			float tolerance = 1E-05f;
			List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = CPC.A();
			Ixtador.Framework.DataStructures.LineEquation chordEquation = null;
			List<Ixtador.Framework.Shapes.IxtadorPoint> locusPoints = CPC.A();
			bool intersected = false;
			bool accepted = false;
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			float step = GetStepSize(firstArc, secondArc);
			Ixtador.Framework.Shapes.IxtadorEllipticalArc firstOffset = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(firstArc);
			Ixtador.Framework.Shapes.IxtadorEllipticalArc secondOffset = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(secondArc);
			WSD.A(firstOffset, 0f);
			VSD.A(firstOffset, 6.2831855f);
			VUD.A(firstOffset, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			WSD.A(secondOffset, 0f);
			VSD.A(secondOffset, 6.2831855f);
			VUD.A(secondOffset, RSD.A(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse));
			float offset = 0f;
			float growth = 0f;
			if (directions.GrowFirst)
			{
				if (directions.GrowSecond)
				{
					growth = step;
				}
				else
				{
					growth = 0f;
				}
			}
			else
			{
				growth = 0f;
			}
			int iteration = 0;
			while (true)
			{
				WTD.A(intersections);
				// Same offset formula as the line case; example step 0.01 with both growing gives
				// 0, 0.02, 0.06; otherwise 0, 0.01, 0.02.
				offset = iteration * (step + iteration * growth);
				if (directions.GrowFirst)
				{
					YUD.A(firstOffset, SJC.A(firstArc) + offset);
				}
				else
				{
					if (offset >= SJC.A(firstArc))
					{
						break;
					}
					YUD.A(firstOffset, SJC.A(firstArc) - offset);
				}
				if (directions.GrowSecond)
				{
					YUD.A(secondOffset, SJC.A(secondArc) + offset);
				}
				else
				{
					if (offset >= SJC.A(secondArc))
					{
						break;
					}
					YUD.A(secondOffset, SJC.A(secondArc) - offset);
				}
				IntersectArcs(firstOffset, secondOffset, intersections);
				if (ZIC.A(intersections) > 1)
				{
					intersected = true;
					accepted = false;
					// The side line is rebuilt each step from IZD.A of intersections 0 and 1 with
					// their ZXC.A value, since those points move with the offset.
					chordEquation = IZD.A(DKC.A(intersections, 0), DKC.A(intersections, 1), ZXC.A(DKC.A(intersections, 0), DKC.A(intersections, 1)));
					double pickSide = BZD.A(chordEquation, pickPoint);
					for (int j = 0; j < ZIC.A(intersections); j++)
					{
						if (LK.A(DKC.A(intersections, j)) > QM.A(bounds, 0) && LK.A(DKC.A(intersections, j)) < QM.A(bounds, 1) && KK.A(DKC.A(intersections, j)) > QM.A(bounds, 2) && KK.A(DKC.A(intersections, j)) < QM.A(bounds, 3) && BZD.A(chordEquation, DKC.A(intersections, j)) * pickSide > 0.0 && !VIC.A((float)pickSide, 0f, tolerance))
						{
							APC.A(locusPoints, BPC.A(DKC.A(intersections, j)));
							accepted = true;
							break;
						}
					}
					if (!accepted)
					{
						break;
					}
				}
				// Same exits as the line case: no stored point after iteration 1000, or a step
				// with intersections where nothing qualified.
				if (iteration > 1000 && ZIC.A(locusPoints) == 0)
				{
					break;
				}
				if (!accepted && ZIC.A(intersections) > 0)
				{
					break;
				}
				iteration++;
			}
			if (intersected)
			{
				locus = (Ixtador.Framework.Shapes.IxtadorPolyline)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Polyline);
				if (ZIC.A(locusPoints) > 0)
				{
					HZD.A(locus, locusPoints);
				}
			}
			return locus;
		}

		/// <summary>
		/// Appends the points where the ellipses of two arcs meet. Both pass through KKC.A with
		/// −IKC.A(firstArc), and the first is written by angle as (firstCenterX +
		/// firstRadiusX·XL.A(angle), firstCenterY + firstRadiusY·WL.A(angle)). Substituted into the
		/// second's equation, this gives five coefficients for HKC.A. Each root with WJC.A exactly
		/// 0 gives angle = 2·CLC.A(root), and also angle + π. A candidate is kept only if mapping
		/// it through the second's localCos and localSin reproduces it within 1e-6 on both
		/// coordinates. Accepted points go through ZL.A with IKC.A(firstArc).
		/// </summary>
		private static void IntersectArcs(Ixtador.Framework.Shapes.IxtadorEllipticalArc firstArc, Ixtador.Framework.Shapes.IxtadorEllipticalArc secondArc, List<Ixtador.Framework.Shapes.IxtadorPoint> intersections)
		{
			float tolerance = 1E-06f;
			// The same instance on both sides yields no points, so an arc is never intersected
			// with itself.
			if (firstArc == secondArc)
			{
				return;
			}
			Ixtador.Framework.Shapes.IxtadorEllipticalArc second = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(secondArc);
			KKC.A(second, -IKC.A(firstArc));
			Ixtador.Framework.Shapes.IxtadorEllipticalArc first = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(firstArc);
			KKC.A(first, -IKC.A(firstArc));
			float firstRadiusX = SJC.A(first);
			float firstRadiusY = RJC.A(first) * firstRadiusX;
			float secondRadiusX = SJC.A(second);
			float secondRadiusY = RJC.A(second) * secondRadiusX;
			double cosRotation = XL.A(IKC.A(second));
			double sinRotation = WL.A(IKC.A(second));
			double firstCenterX = LK.A(QJC.A(first));
			double firstCenterY = KK.A(QJC.A(first));
			double secondCenterX = LK.A(QJC.A(second));
			double secondCenterY = KK.A(QJC.A(second));
			double cosSquaredTerm = 0.0;
			double cosTerm = 0.0;
			double sinTerm = 0.0;
			double sinCosTerm = 0.0;
			double xWeight = 0.0;
			double yWeight = 0.0;
			double radiusTerm = 0.0;
			double crossWeight = 0.0;
			double centerDx = 0.0;
			double centerDy = 0.0;
			double sinSquaredTerm = 0.0;
			double constantTerm = 0.0;
			double coefficient0 = 0.0;
			double coefficient1 = 0.0;
			double coefficient2 = 0.0;
			double coefficient3 = 0.0;
			double coefficient4 = 0.0;
			radiusTerm = secondRadiusX * secondRadiusX * secondRadiusY * secondRadiusY * (cosRotation * cosRotation + sinRotation * sinRotation) * (cosRotation * cosRotation + sinRotation * sinRotation);
			crossWeight = 2.0 * cosRotation * sinRotation * (secondRadiusY * secondRadiusY - secondRadiusX * secondRadiusX);
			centerDx = firstCenterX - secondCenterX;
			centerDy = firstCenterY - secondCenterY;
			xWeight = secondRadiusY * secondRadiusY * cosRotation * cosRotation + secondRadiusX * secondRadiusX * sinRotation * sinRotation;
			yWeight = secondRadiusY * secondRadiusY * sinRotation * sinRotation + secondRadiusX * secondRadiusX * cosRotation * cosRotation;
			cosSquaredTerm = xWeight * firstRadiusX * firstRadiusX;
			sinSquaredTerm = yWeight * firstRadiusY * firstRadiusY;
			cosTerm = 2.0 * centerDx * xWeight * firstRadiusX + crossWeight * centerDy * firstRadiusX;
			sinTerm = 2.0 * centerDy * yWeight * firstRadiusY + crossWeight * centerDx * firstRadiusY;
			sinCosTerm = crossWeight * firstRadiusX * firstRadiusY;
			constantTerm = xWeight * centerDx * centerDx + yWeight * centerDy * centerDy + crossWeight * centerDx * centerDy - radiusTerm;
			coefficient0 = cosSquaredTerm + constantTerm - cosTerm;
			coefficient1 = 2.0 * sinTerm - 2.0 * sinCosTerm;
			coefficient2 = 4.0 * sinSquaredTerm + 2.0 * constantTerm - 2.0 * cosSquaredTerm;
			coefficient3 = 2.0 * sinTerm + 2.0 * sinCosTerm;
			coefficient4 = cosSquaredTerm + constantTerm + cosTerm;
			// The coefficients are narrowed to float before HKC.A, and the matching tolerance
			// below is applied to the float coordinates.
			float[] coefficients = new float[5] { (float)coefficient0, (float)coefficient1, (float)coefficient2, (float)coefficient3, (float)coefficient4 };
			// Nothing is appended when coefficients 0 to 3 are all exactly zero; coefficient4 is
			// not part of this test.
			if (coefficient0 == 0.0 && coefficient1 == 0.0 && coefficient2 == 0.0 && coefficient3 == 0.0)
			{
				return;
			}
			Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
			for (int i = 0; i < roots.Length; i++)
			{
				if (WJC.A(ref roots[i]) != 0.0)
				{
					continue;
				}
				double angle = 2.0 * CLC.A(VJC.A(ref roots[i]));
				double oppositeAngle = angle + 3.141592653589793;
				angle = EJC.A((float)angle);
				oppositeAngle = EJC.A((float)oppositeAngle);
				Ixtador.Framework.Shapes.IxtadorPoint firstPoint = OM.A();
				double localSin = 0.0;
				double localCos = 0.0;
				Ixtador.Framework.Shapes.IxtadorPoint secondPoint = OM.A();
				bool matchesY = false;
				localSin = (-secondRadiusX * sinRotation * (centerDx + firstRadiusX * XL.A(angle)) + secondRadiusX * cosRotation * (centerDy + firstRadiusY * WL.A(angle))) / (secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));
				localCos = (secondRadiusY * cosRotation * (centerDx + firstRadiusX * XL.A(angle)) + secondRadiusY * sinRotation * (centerDy + firstRadiusY * WL.A(angle))) / (secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));
				IS.A(firstPoint, (float)(firstCenterX + firstRadiusX * XL.A(angle)));
				FS.A(firstPoint, (float)(firstCenterY + firstRadiusY * WL.A(angle)));
				IS.A(secondPoint, (float)(secondCenterX + secondRadiusX * cosRotation * localCos - secondRadiusY * sinRotation * localSin));
				FS.A(secondPoint, (float)(secondCenterY + secondRadiusX * sinRotation * localCos + secondRadiusY * cosRotation * localSin));
				bool matchesX = VIC.A(LK.A(firstPoint), LK.A(secondPoint), tolerance);
				matchesY = VIC.A(KK.A(firstPoint), KK.A(secondPoint), tolerance);
				// The first angle is tried first, and oppositeAngle only if it fails, so each root
				// adds at most one point.
				if (matchesX & matchesY)
				{
					ZL.A(firstPoint, IKC.A(firstArc));
					APC.A(intersections, BPC.A(firstPoint));
				}
				else
				{
					IS.A(firstPoint, (float)(firstCenterX + firstRadiusX * XL.A(oppositeAngle)));
					FS.A(firstPoint, (float)(firstCenterY + firstRadiusY * WL.A(oppositeAngle)));
					localSin = (-secondRadiusX * sinRotation * (centerDx + firstRadiusX * XL.A(oppositeAngle)) + secondRadiusX * cosRotation * (centerDy + firstRadiusY * WL.A(oppositeAngle))) / (secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));
					localCos = (secondRadiusY * cosRotation * (centerDx + firstRadiusX * XL.A(oppositeAngle)) + secondRadiusY * sinRotation * (centerDy + firstRadiusY * WL.A(oppositeAngle))) / (secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));
					IS.A(secondPoint, (float)(secondCenterX + secondRadiusX * cosRotation * localCos - secondRadiusY * sinRotation * localSin));
					FS.A(secondPoint, (float)(secondCenterY + secondRadiusX * sinRotation * localCos + secondRadiusY * cosRotation * localSin));
					bool oppositeMatchesX = VIC.A(LK.A(firstPoint), LK.A(secondPoint), tolerance);
					matchesY = VIC.A(KK.A(firstPoint), KK.A(secondPoint), tolerance);
					if (oppositeMatchesX & matchesY)
					{
						ZL.A(firstPoint, IKC.A(firstArc));
						APC.A(intersections, BPC.A(firstPoint));
					}
				}
			}
		}

		/// <summary>
		/// Only the first and last locus segments are checked: the BKC.A parameter of point on that
		/// segment must lie in [0, 1], ends included. Any middle segment passes. Example: with a
		/// 5-point locus, index 3 is last, so a parameter of 1.2 there fails, while index 1 always
		/// passes. A 2-point locus has index 0 as both first and last.
		/// </summary>
		private static bool IsWithinEndSegment(Ixtador.Framework.Shapes.IxtadorPoint point, Ixtador.Framework.Shapes.IxtadorPolyline locus, int segmentIndex)
		{
			bool result = false;
			List<Ixtador.Framework.Shapes.IxtadorPoint> points = GKC.A(locus);
			if (segmentIndex == ZIC.A(GKC.A(locus)) - 2 || segmentIndex == 0)
			{
				float parameter = BKC.A(point, DKC.A(points, segmentIndex), DKC.A(points, segmentIndex + 1));
				result = parameter >= 0f && parameter <= 1f;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The step is WIB.A of the two sizes, each TIB.A of the YXC.A value between LM.A and KM.A
		/// of the rectangle JZD.A fills, times 0.001. It is floored at 0.001. Example: if WIB.A
		/// yields 250 the step is 0.25; if it yields 0.4 the product 0.0004 is raised to 0.001.
		/// </summary>
		private static float GetStepSize(Ixtador.Framework.Shapes.IxtadorShape firstShape, Ixtador.Framework.Shapes.IxtadorShape secondShape)
		{
			Ixtador.Framework.Shapes.IxtadorRectangle firstBounds = EW.A();
			Ixtador.Framework.Shapes.IxtadorRectangle secondBounds = EW.A();
			JZD.A(firstShape, firstBounds);
			JZD.A(secondShape, secondBounds);
			float firstSize = TIB.A(YXC.A(LM.A(firstBounds), KM.A(firstBounds)));
			float secondSize = TIB.A(YXC.A(LM.A(secondBounds), KM.A(secondBounds)));
			float step = WIB.A(firstSize, secondSize) * 0.001f;
			if ((double)step < 0.001)
			{
				step = 0.001f;
			}
			return step;
		}

		/// <summary>
		/// Public entry point. arc and shape must be different references and RJC.A(arc) must be
		/// exactly 1f, or null comes back with nothing appended. Lines, polylines and arcs each go
		/// to their own path, and any other shape type yields null. results is filled by those
		/// paths. On a non-null locus, arc and then shape are appended to consumedShapes.
		/// </summary>
		public static Ixtador.Framework.Shapes.IxtadorPolyline CreateFillet(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorPoint pickPoint, Ixtador.Framework.Shapes.IxtadorPoint segmentPoint, List<float> bounds, List<Ixtador.Framework.Shapes.IxtadorShape> results, List<Ixtador.Framework.Shapes.IxtadorShape> consumedShapes, out Ixtador.Framework.Shapes.IxtadorEllipticalArc filletArc, out bool handled)
		{
			Ixtador.Framework.Shapes.IxtadorPolyline locus = null;
			handled = false;
			filletArc = null;
			if (arc != shape)
			{
				if (RJC.A(arc) == 1f)
				{
					switch (XR.A(shape))
					{
					case Ixtador.Framework.Shapes.IxtadorShapeType.Line:
					{
						Ixtador.Framework.Shapes.IxtadorLine line = (Ixtador.Framework.Shapes.IxtadorLine)shape;
						locus = FilletWithLine(arc, line, pickPoint, bounds, results, out filletArc);
						break;
					}
					case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
					{
						Ixtador.Framework.Shapes.IxtadorPolyline polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
						// Polylines for which FKC.A is true are not filleted; the result stays
						// null.
						if (FKC.A(polyline))
						{
							break;
						}
						// A two-point polyline is handled as a line built from its two points, so
						// results then receives a Line rather than a polyline.
						if (ZIC.A(GKC.A(polyline)) == 2)
						{
							Ixtador.Framework.Shapes.IxtadorLine segment = (Ixtador.Framework.Shapes.IxtadorLine)KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
							MM.A(JS.A(segment), DKC.A(GKC.A(polyline), 0));
							MM.A(GS.A(segment), DKC.A(GKC.A(polyline), 1));
							locus = FilletWithLine(arc, segment, pickPoint, bounds, results, out filletArc);
						}
						else
						{
							locus = FilletWithPolyline(arc, polyline, segmentPoint, pickPoint, bounds, results, out filletArc);
						}
						break;
					}
					case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc:
					{
						Ixtador.Framework.Shapes.IxtadorEllipticalArc otherArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)shape;
						// The second arc must also have RJC.A exactly 1f; otherwise the result
						// stays null.
						if (RJC.A(otherArc) == 1f)
						{
							locus = FilletWithArc(arc, otherArc, pickPoint, bounds, results, out filletArc);
						}
						break;
					}
					}
				}
				// consumedShapes changes only on success, so a failed call leaves both output
				// lists untouched.
				if (locus != null)
				{
					ES.A(consumedShapes, arc);
					ES.A(consumedShapes, shape);
				}
			}
			return locus;
		}
	}
}
