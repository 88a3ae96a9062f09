/*
 * Stores a contour as an ordered list of hatch points with three flags, and builds a
 * sideways-shifted copy of it. Offset walks the source points as overlapping pairs of edges,
 * taking indices modulo the current count. It shifts each edge with OffsetSegment and intersects
 * neighbouring shifted edges through HatchGeometry.ClassifyIntersection. From that result it
 * appends a crossing point, an arc from AddArcPoints or two edge endpoints to the target, or it
 * removes or moves a source point and steps back. Offset edits the list it reads from this contour
 * and the points in it, so a caller that still needs the input should work on a Clone.
 */
using System.Collections.Generic;

using A;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
	class HatchContour : HatchResultShape
	{
		bool isValidAsSource;
		bool isClosed;
		bool isSimple;
		/// <summary>
		/// Backing list for Vertices; the setter is internal, so code outside the assembly can
		/// change the list's contents but cannot swap in another list.
		/// </summary>
		List<HatchPoint> vertices;
		/// <summary>
		/// Every instance gets a newly created empty list here, so two contours never start out
		/// sharing one point list.
		/// </summary>
		public HatchContour()
		{
			DDD.A(this, true);
			CDD.A(this, new List<HatchPoint>());
			KCD.B(this, true);
		}

		public bool IsValidAsSource
		{
			get
			{
				return isValidAsSource;
			}
			set
			{
				isValidAsSource = value;
			}
		}

		public bool IsClosed
		{
			get
			{
				return isClosed;
			}
			set
			{
				isClosed = value;
			}
		}

		public bool IsSimple
		{
			get
			{
				return isSimple;
			}
			set
			{
				isSimple = value;
			}
		}

		public List<HatchPoint> Vertices
		{
			get
			{
				return vertices;
			}
			internal set
			{
				vertices = value;
			}
		}

		/// <summary>
		/// Reports the polyline result type no matter how IsClosed or IsSimple are set.
		/// </summary>
		public override IxtadorShapeType ShapeType
		{
			get
			{
				return IxtadorShapeType.HatchResultPolyline;
			}
		}

		/// <summary>
		/// Shifts a segment sideways in place. The direction is scaled by a value computed from its
		/// squared length, then turned a quarter to the left by swapping its components and
		/// negating the new first one, so (1, 0) becomes (0, 1). A positive distance moves both
		/// endpoints to the left of the travel direction and a negative one to the right. Offset
		/// removes repeated points before both calls, so the segment here always has distinct
		/// endpoints.
		/// </summary>
		private static void OffsetSegment(ref double x1, ref double y1, ref double x2, ref double y2, double distance)
		{
			double dirX = x2 - x1;
			double dirY = y2 - y1;
			double length = TP.A(dirX * dirX + dirY * dirY);
			dirX /= length;
			dirY /= length;
			length = dirY;
			dirY = dirX;
			dirX = -length;
			x1 += distance * dirX;
			y1 += distance * dirY;
			x2 += distance * dirX;
			y2 += distance * dirY;
		}

		/// <summary>
		/// Appends points around the centre to the contour's list, each computed from the centre,
		/// the radius and the current angle. Only intermediate angles are emitted: the start angle
		/// is skipped and stepping stops before reaching the end, because Offset appends the two
		/// shifted edge endpoints itself around this call.
		/// </summary>
		private static void AddArcPoints(double centerX, double centerY, double radius, double startAngle, double endAngle, HatchContour contour)
		{
			HatchPoint point;
			double angle;
			double sweep = endAngle - startAngle;
			double step = sweep / ID.god(22956);
			angle = startAngle;
			List<HatchPoint> points = JCD.A(contour);
			// The sweep chooses the direction. Below the threshold the angle climbs toward
			// endAngle; otherwise endAngle is shifted by a constant and the angle walks down
			// toward it, in steps taken from that shifted span.
			if (sweep < ID.god(22964))
			{
				step = sweep / ID.god(22972);
				while (angle < endAngle)
				{
					if (!(angle + step < endAngle))
					{
						break;
					}
					angle += step;
					point = MCD.A(centerX + radius * DK.A(angle), centerY + radius * BK.A(angle));
					LCD.A(points, point);
				}
				return;
			}
			endAngle -= ID.god(22980);
			step = (startAngle - endAngle) / ID.god(22988);
			while (angle > endAngle)
			{
				if (!(angle - step > endAngle))
				{
					break;
				}
				angle -= step;
				point = MCD.A(centerX + radius * DK.A(angle), centerY + radius * BK.A(angle));
				LCD.A(points, point);
			}
		}

		/// <summary>
		/// Writes the offset of this contour into target's list. Each iteration treats the point at
		/// index and the following points as a corner between two edges, shifts both edges by
		/// distance and intersects them. isInner and cornerStyle are read only when deciding
		/// whether a corner becomes an arc.
		/// </summary>
		public void Offset(HatchContour target, double distance, bool isInner, HatchCornerStyle cornerStyle)
		{
			HatchPoint corner, segmentStart, segmentEnd, before, first, afterNext, next;
			List<HatchPoint> source = JCD.B(this);
			List<HatchPoint> result = JCD.A(target);
			int count = ICD.A(source);
			double crossX, crossY, startAngle, endAngle, hitX, hitY, cornerX, cornerY, x1, y1, x2, y2, x3, y3, x4, y4, deltaY;
			// Kept squared so it can be compared directly with the squared corner-to-crossing
			// distance below, without taking a root.
			double roundLimit = SP.A(distance) * ID.god(22996);
			roundLimit *= roundLimit;
			CrossingPosition crossing, hit;
			// Carries over between iterations whether the last corner emitted an arc; later
			// branches use it to know how many appended points to take back or trim.
			bool rounded = ID.A(23004) != 0;
			// The loop limit is recomputed from count on every pass, and count and index change
			// inside the loop when source points are removed, so the walk shrinks along with the
			// list; every lookup wraps with % count.
			for (int index = count - ID.A(23008); index < ID.A(23288) * count - ID.A(23292); index += ID.A(23284))
			{
				x1 = UBD.A(GCD.A(source, index % count));
				y1 = TBD.A(GCD.A(source, index % count));
				x2 = UBD.A(GCD.A(source, (index + ID.A(23012)) % count));
				y2 = TBD.A(GCD.A(source, (index + ID.A(23016)) % count));
				x3 = x2;
				y3 = y2;
				x4 = UBD.A(GCD.A(source, (index + ID.A(23020)) % count));
				y4 = TBD.A(GCD.A(source, (index + ID.A(23024)) % count));
				// A repeated point gives an edge with no direction, so one point is removed and
				// both count and index are reduced; the same position is then examined again with
				// its new neighbour.
				if (x1 == x2 && y1 == y2 || x3 == x4 && y3 == y4)
				{
					PCD.A(source, (index + ID.A(23028)) % count);
					count -= ID.A(23032);
					index -= ID.A(23036);
				}
				else
				{
					HatchContour.OffsetSegment(ref x1, ref y1, ref x2, ref y2, distance);
					HatchContour.OffsetSegment(ref x3, ref y3, ref x4, ref y4, distance);
					// The second shifted edge is passed with its endpoints reversed, so its
					// parameter in the classification runs from its far point toward the shared
					// corner.
					crossing = HatchGeometry.ClassifyIntersection(x1, y1, x2, y2, x4, y4, x3, y3, out crossX, out crossY);
					// For this classification value the crossing point alone is appended and the
					// arc flag is reset.
					if ((int)crossing == ID.A(23040))
					{
						LCD.A(result, MCD.A(crossX, crossY));
						rounded = ID.A(23044) != 0;
					}
					else
					{
						corner = GCD.A(source, (index + ID.A(23048)) % count);
						cornerX = UBD.A(corner);
						cornerY = TBD.A(corner);
						if ((int)crossing == ID.A(23052))
						{
							// With a zero corner style the flag keeps whatever the previous corner
							// left in it; otherwise it is recomputed here.
							if (cornerStyle != 0)
							{
								// Only corners whose shifted crossing lies farther from the source
								// corner than the limit can be rounded; closer ones get a fixed
								// flag value.
								if ((cornerX - crossX) * (cornerX - crossX) + (cornerY - crossY) * (cornerY - crossY) > roundLimit)
								{
									if (!isInner)
									{
										rounded = ID.A(23056) != 0;
										segmentStart = GCD.A(source, index % count);
										segmentEnd = GCD.A(source, (index + ID.A(23060)) % count);
										// The directions into and out of the corner are turned
										// into angles. The outgoing angle is raised by a constant
										// until it is not below the incoming one, so their
										// difference is a non-negative turn, which is then
										// compared with a threshold.
										double angleIn = FP.A(cornerY - TBD.A(segmentStart), cornerX - UBD.A(segmentStart));
										double angleOut = FP.A(-cornerY + TBD.A(segmentEnd), -cornerX + UBD.A(segmentEnd));
										while (angleOut < angleIn)
										{
											angleOut += ID.god(23064);
										}
										rounded = (!(angleOut - angleIn >= ID.god(23072)) ? 1 : 0) == ID.A(23080);
									}
									else
									{
										// Same turn test as the outer branch, with its own set of
										// constants.
										segmentStart = GCD.A(source, index % count);
										segmentEnd = GCD.A(source, (index + ID.A(23084)) % count);
										double angleIn = FP.A(cornerY - TBD.A(segmentStart), cornerX - UBD.A(segmentStart));
										double angleOut = FP.A(-cornerY + TBD.A(segmentEnd), -cornerX + UBD.A(segmentEnd));
										while (angleOut < angleIn)
										{
											angleOut += ID.god(23088);
										}
										rounded = (!(angleOut - angleIn >= ID.god(23096)) ? 1 : 0) == ID.A(23104);
									}
								}
								else
								{
									rounded = ID.A(23108) != 0;
								}
							}
							// A rounded corner is written as three parts: the end of the first
							// shifted edge, intermediate arc points around the source corner with
							// a radius derived from distance, and the start of the second shifted
							// edge. endAngle is raised first so the arc is swept in increasing
							// angle.
							if (rounded)
							{
								startAngle = FP.A(y2 - cornerY, x2 - cornerX);
								endAngle = FP.A(y3 - cornerY, x3 - cornerX);
								while (endAngle < startAngle)
								{
									endAngle += ID.god(23112);
								}
								LCD.A(result, MCD.A(x2, y2));
								HatchContour.AddArcPoints(cornerX, cornerY, SP.A(distance), startAngle, endAngle, target);
								LCD.A(result, MCD.A(x3, y3));
							}
							else
							{
								LCD.A(result, MCD.A(crossX, crossY));
							}
						}
						else
						{
							// For the remaining classifications the code checks whether a shifted
							// edge overruns a neighbouring source edge. The first test intersects
							// the edge from afterNext to next with the segment from first to the
							// corner.
							first = GCD.A(source, index % count);
							next = GCD.A(source, (index + ID.A(23120)) % count);
							afterNext = GCD.A(source, (index + ID.A(23124)) % count);
							hit = HatchGeometry.ClassifyIntersection(UBD.A(afterNext), TBD.A(afterNext), UBD.A(next), TBD.A(next), UBD.A(first), TBD.A(first), cornerX, cornerY, out hitX, out hitY);
							if ((int)hit == ID.A(23128))
							{
								// When enough points remain, one source point is removed, next is
								// moved onto the hit point and the walk steps back. If the smaller
								// count leaves index past the new loop end, the result is passed
								// to EDD.A and the walk restarts from a fresh index with the arc
								// flag reset.
								if (ICD.A(source) > ID.A(23132))
								{
									PCD.A(source, (index + ID.A(23136)) % count);
									YBD.A(next, hitX);
									XBD.A(next, hitY);
									index -= ID.A(23140);
									count -= ID.A(23144);
									if (index >= ID.A(23148) * count - ID.A(23152))
									{
										EDD.A(result);
										count = ICD.A(source);
										index = count - ID.A(23156);
										rounded = ID.A(23160) != 0;
									}
								}
							}
							else
							{
								// Second overrun test: the previous source edge, from before to
								// first, against the segment from next to the corner.
								before = GCD.A(source, (index - ID.A(23164)) % count);
								hit = HatchGeometry.ClassifyIntersection(UBD.A(before), TBD.A(before), UBD.A(first), TBD.A(first), UBD.A(next), TBD.A(next), cornerX, cornerY, out hitX, out hitY);
								if ((int)hit == ID.A(23168))
								{
									if (ICD.A(source) > ID.A(23172))
									{
										// When enough output is already written, the points
										// appended for the previous corner are taken back: a fixed
										// number of them if it was an arc, otherwise one. Then
										// first is moved to the hit point and the corner is
										// revisited. With too little output the walk restarts
										// instead.
										if (ICD.A(result) > ID.A(23176))
										{
											PCD.A(source, (index + ID.A(23180)) % count);
											if (rounded)
											{
												for (int removed = ID.A(23184); removed < ID.A(23196); removed += ID.A(23192))
												{
													PCD.A(result, ICD.A(result) - ID.A(23188));
												}
												rounded = ID.A(23200) != 0;
											}
											else
											{
												PCD.A(result, ICD.A(result) - ID.A(23204));
											}
											index -= ID.A(23208);
											YBD.A(first, hitX);
											XBD.A(first, hitY);
											count -= ID.A(23212);
										}
										else
										{
											PCD.A(source, (index + ID.A(23216)) % count);
											YBD.A(first, hitX);
											XBD.A(first, hitY);
											EDD.A(result);
											count = ICD.A(source);
											index = count - ID.A(23220);
											rounded = ID.A(23224) != 0;
										}
									}
								}
								else if ((int)crossing == ID.A(23228))
								{
									if (count > ID.A(23232))
									{
										double firstDeltaX = cornerX - UBD.A(first);
										deltaY = cornerY - TBD.A(first);
										double firstDistanceSquared = firstDeltaX * firstDeltaX + deltaY * deltaY;
										double nextDeltaX = cornerX - UBD.A(next);
										deltaY = cornerY - TBD.A(next);
										double nextDistanceSquared = nextDeltaX * nextDeltaX + deltaY * deltaY;
										if (firstDistanceSquared < nextDistanceSquared)
										{
											double firstDistance = TP.A(firstDistanceSquared);
											double nextDistance = TP.A(nextDistanceSquared);
											double movedX = UBD.A(corner) - firstDistance / nextDistance * (cornerX - UBD.A(next));
											double movedY = TBD.A(corner) - firstDistance / nextDistance * (cornerY - TBD.A(next));
											// If the move leaves the point unchanged in floating
											// point, the crossing is appended instead, so stepping
											// back cannot return to the same corner forever.
											if (UBD.A(corner) != movedX || TBD.A(corner) != movedY)
											{
												YBD.A(corner, UBD.A(corner) - firstDistance / nextDistance * (cornerX - UBD.A(next)));
												XBD.A(corner, TBD.A(corner) - firstDistance / nextDistance * (cornerY - TBD.A(next)));
												index -= ID.A(23236);
											}
											else
											{
												LCD.A(result, MCD.A(crossX, crossY));
											}
										}
										else
										{
											double firstDistance = TP.A(firstDistanceSquared);
											double nextDistance = TP.A(nextDistanceSquared);
											double movedX = UBD.A(corner) - nextDistance / firstDistance * (cornerX - UBD.A(first));
											double movedY = TBD.A(corner) - nextDistance / firstDistance * (cornerY - TBD.A(first));
											if (UBD.A(corner) != movedX || TBD.A(corner) != movedY)
											{
												YBD.A(corner, UBD.A(corner) - nextDistance / firstDistance * (cornerX - UBD.A(first)));
												XBD.A(corner, TBD.A(corner) - nextDistance / firstDistance * (cornerY - TBD.A(first)));
												index -= ID.A(23240);
											}
											else
											{
												LCD.A(result, MCD.A(crossX, crossY));
											}
										}
									}
									else
									{
										LCD.A(result, MCD.A(crossX, crossY));
									}
								}
								else if (rounded)
								{
									int resultCount = ICD.A(result);
									for (int stop = resultCount - ID.A(23244), position = resultCount - ID.A(23248); position > stop; position -= ID.A(23276))
									{
										before = GCD.A(result, position - ID.A(23252));
										first = GCD.A(result, position);
										hit = HatchGeometry.ClassifyIntersection(UBD.A(before), TBD.A(before), UBD.A(first), TBD.A(first), x3, y3, x4, y4, out hitX, out hitY);
										if (((int)hit & ID.A(23256)) > ID.A(23260))
										{
											YBD.A(before, hitX);
											XBD.A(before, hitY);
											PCD.A(result, ICD.A(result) - ID.A(23264));
											break;
										}
										if ((int)hit == ID.A(23268))
										{
											LCD.A(result, MCD.A(crossX, crossY));
											break;
										}
										PCD.A(result, ICD.A(result) - ID.A(23272));
									}
									rounded = ID.A(23280) != 0;
								}
								else if (crossing != 0)
								{
									LCD.A(result, MCD.A(x2, y2));
									LCD.A(result, MCD.A(x3, y3));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a new contour, copies three values through helper calls, and adds each vertex's
		/// Clone rather than the original object.
		/// </summary>
		internal HatchContour Clone()
		{
			HatchContour copy = new HatchContour();
			KCD.A(copy, HCD.B(this));
			JDD.A(copy, KDD.A(this));
			DDD.B(copy, IDD.A(this));
			foreach (HatchPoint vertex in JCD.B(this))
			{
				LCD.A(JCD.A(copy), vertex.Clone());
			}
			return copy;
		}

		/// <summary>
		/// Adds up the cross product of each point with the next one, then adds a closing term that
		/// pairs the last point with a fixed index, and divides by a constant. A list too short to
		/// pass the size check returns the starting value unchanged.
		/// </summary>
		internal double Area()
		{
			int index, last;
			double area = ID.god(23296);
			last = ICD.A(JCD.B(this)) - ID.A(23304);
			if (last > ID.A(23308))
			{
				index = ID.A(23312);
				for (; index < last; index += ID.A(23324))
				{
					area += UBD.A(GCD.A(JCD.B(this), index)) * TBD.A(GCD.A(JCD.B(this), index + ID.A(23316)));
					area -= TBD.A(GCD.A(JCD.B(this), index)) * UBD.A(GCD.A(JCD.B(this), index + ID.A(23320)));
				}
				area += UBD.A(GCD.A(JCD.B(this), index)) * TBD.A(GCD.A(JCD.B(this), ID.A(23328)));
				area -= TBD.A(GCD.A(JCD.B(this), index)) * UBD.A(GCD.A(JCD.B(this), ID.A(23332)));
				area /= ID.god(23336);
			}
			return area;
		}

		/// <summary>
		/// The tolerance goes through SP.A and is multiplied by a fixed factor. The points are then
		/// simplified as a closed outline, so a repeated closing point is removed and one point
		/// beside the seam may also go.
		/// </summary>
		internal void Simplify(double tolerance)
		{
			tolerance = SP.A(tolerance);
			double scaledTolerance = tolerance * 1.7453292519943295;
			HatchGeometry.SimplifyPolyline(JCD.B(this), scaledTolerance, true);
		}
	}
}
