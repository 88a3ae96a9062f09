/*
 * Cuts and reorders hatching contours in three ways. It can split one self-intersecting contour
 * into separate loops, merge several contours by cutting their edges where they cross, and nest
 * contours by area, reversing the vertex lists of some of them. SplitSelfIntersections runs
 * BuildSegments and a pairwise segment scan, then inserts vertices, builds pieces with reversed
 * twins and hands them to AssembleLoops. MergeContours goes through FindIntersections (BuildEdges,
 * then SplitAtIntersections) and then BuildContours, which reads back the Next links rewired at
 * each crossing. OrientContours feeds contours into InsertNode, largest first; InsertNode relies
 * on Encloses, GetQuadrant and AdjustDelta.
 */
using System.Collections.Generic;
using System;
using Ixtador.Framework.Hatching;
using Contour = Ixtador.Framework.Hatching.HatchContour;
using SweepEdge = A.OffsetEdge;
using EdgeDirection = A.OffsetEdgeDirection;
using EdgeChain = A.OffsetLoop;

namespace Ixtador.Framework.Hatching
{
	internal class CurveStrategy
	{
		public CurveStrategy()
		{
		}

		/// <summary>
		/// Places node under parent or under one of parent's descendants. It returns false at once
		/// unless parent's area is strictly larger and Encloses accepts the node's outline. Each
		/// child is tried first, so the node sinks to the deepest level that accepts it. The same
		/// isHole value is passed to every level.
		/// </summary>
		private static bool InsertNode(PolyTreeNode parent, PolyTreeNode node, bool isHole)
		{
			bool result;
			if (parent.OuterPolyArea > node.OuterPolyArea)
			{
				if (CurveStrategy.Encloses(parent.OuterPolyline, node.OuterPolyline))
				{
					List<PolyTreeNode> list = parent.InnerPolyNodeList;
					int i = 0;
					while (i < list.Count)
					{
						if (CurveStrategy.InsertNode(list[i], node, isHole == true))
						{
							return true;
						}
						i += 1;
					}
					list.Add(node);
					// Reverses the node's vertices when ClockwisePolygon equals isHole. For
					// example, isHole true and a flag that is also true gives !(true ^ true),
					// which is true.
					if (!(node.ClockwisePolygon ^ isHole))
					{
						node.OuterPolyline.Vertices.Reverse();
					}
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The outcome depends only on the first inner vertex that does not lie on an outer edge.
		/// If its winding sum is 0 or 4 the result is false, otherwise true. If every inner vertex
		/// lies on an edge, the result stays false.
		/// </summary>
		private static bool Encloses(Contour outer, Contour inner)
		{
			bool result = false;
			List<Ixtador.Framework.Hatching.HatchPoint> list = outer.Vertices;
			for (int innerCount = inner.Vertices.Count, j = 0; j < innerCount; j += 1)
			{
				Ixtador.Framework.Hatching.HatchPoint innerPoint = inner.Vertices[j];
				double x = innerPoint.X;
				double y = innerPoint.Y;
				int pointCount = list.Count;
				// The walk starts from the last outer vertex so that the closing edge is tested
				// first; outer must have at least one vertex or this index is out of range.
				Ixtador.Framework.Hatching.HatchPoint previous = list[pointCount - 1];
				int quadrant = CurveStrategy.GetQuadrant(previous, x, y);
				int winding = 0;
				bool onEdge = false;
				for (int k = 0; k < pointCount; k++)
				{
					Ixtador.Framework.Hatching.HatchPoint current = list[k];
					// Vertical edges get a separate test because the slope used below would divide
					// by zero for them.
					if (current.X == previous.X)
					{
						if (x == current.X && (current.Y - y) * (previous.Y - y) <= 0.0)
						{
							onEdge = true;
							break;
						}
					}
					else if ((current.Y - y) * (previous.Y - y) <= 0.0 && (current.X - x) * (previous.X - x) <= 0.0)
					{
						// Gives the edge's Y at the test X by linear interpolation. It is only
						// reached when the point lies within the edge's X and Y ranges.
						double lineY = (previous.Y - current.Y) / (previous.X - current.X) * (x - previous.X) + previous.Y;
						if (y == lineY)
						{
							onEdge = true;
							break;
						}
					}
					int nextQuadrant = CurveStrategy.GetQuadrant(current, x, y);
					int delta = nextQuadrant - quadrant;
					CurveStrategy.AdjustDelta(ref delta, previous, current, x, y);
					winding += delta;
					quadrant = nextQuadrant;
					previous = current;
				}
				// onEdge stops the edge walk early, so the partial winding is ignored for that
				// vertex and the next inner vertex is tried.
				if (winding == 0 || winding == 4)
				{
					if (onEdge)
					{
						continue;
					}
					break;
				}
				else
				{
					if (!onEdge)
					{
						result = true;
						break;
					}
					continue;
				}
			}
			return result;
		}

		/// <summary>
		/// Codes a vertex by its side of (x, y): 1 is right and above, 2 is left and above, 5 is
		/// left and below, 6 is right and below. Equal X counts as left and equal Y counts as
		/// below, so (1, 0) against (1, 1) gives 5.
		/// </summary>
		private static int GetQuadrant(Ixtador.Framework.Hatching.HatchPoint point, double x, double y)
		{
			int result;
			if (point.X > x)
			{
				if (point.Y > y)
				{
					result = 1;
				}
				else
				{
					result = 6;
				}
			}
			else if (point.Y > y)
			{
				result = 2;
			}
			else
			{
				result = 5;
			}
			return result;
		}

		/// <summary>
		/// Gives the X where the line through the two points meets the horizontal at y. For (0,0),
		/// (2,2) and y = 1 this is 2 − 1·(−2)/(−2) = 1. For a horizontal pair the denominator is
		/// zero, and the double result is infinite or NaN.
		/// </summary>
		private static double CrossingX(Ixtador.Framework.Hatching.HatchPoint first, Ixtador.Framework.Hatching.HatchPoint second, double y)
		{
			return second.X - (second.Y - y) * (first.X - second.X) / (first.Y - second.Y);
		}

		/// <summary>
		/// Only deltas 1 to 5 are touched; zero and negative steps pass unchanged. A listed delta
		/// is negated when the crossing X is at or right of x.
		/// </summary>
		private static void AdjustDelta(ref int delta, Ixtador.Framework.Hatching.HatchPoint previous, Ixtador.Framework.Hatching.HatchPoint current, double x, double y)
		{
			int value = delta;
			if (value == 1 || value == 5 || value == 2 || value == 3 || value == 4)
			{
				if (CurveStrategy.CrossingX(previous, current, y) >= x)
				{
					delta = -delta;
				}
			}
		}

		/// <summary>
		/// Follows Next links from each edge that has no Chain yet and collects the End point of
		/// every edge reached into a new contour. The walk stops on a null link, on an edge already
		/// taken, or on returning to the start.
		/// </summary>
		private static void BuildContours(List<SweepEdge> edges, List<Contour> contours)
		{
			int count = edges.Count;
			EdgeChain chain = new EdgeChain();
			for (int i = 0; i < count; i += 1)
			{
				SweepEdge first = edges[i];
				if (first.Chain == null)
				{
					Contour contour = new Contour();
					List<Ixtador.Framework.Hatching.HatchPoint> points = contour.Vertices;
					SweepEdge edge = first;
					do
					{
						if (edge == null)
						{
							break;
						}
						if (edge.Chain != null)
						{
							break;
						}
						points.Add(edge.End.Clone());
						// A single shared chain object serves as a taken marker, so no edge is
						// emitted into two contours.
						edge.Chain = chain;
						edge = edge.Next;
					}
					while (first != edge);
					contours.Add(contour);
				}
			}
		}

		/// <summary>
		/// Turns each contour into SweepEdges linked by Next into one ring per contour. An edge is
		/// Forward when X increases and Backward when X decreases; a vertical edge in the loop is
		/// Backward when Y increases. Each contour needs at least one vertex.
		/// </summary>
		private static void BuildEdges(IList<Contour> contours, IList<SweepEdge> edges)
		{
			SweepEdge firstEdge = null;
			for (int contourCount = contours.Count, j = 0; j < contourCount; j++)
			{
				List<Ixtador.Framework.Hatching.HatchPoint> list = contours[j].Vertices;
				SweepEdge lastEdge = null;
				int last = list.Count - 1;
				Ixtador.Framework.Hatching.HatchPoint start = list[0];
				for (int k = 0; k < last; k += 1)
				{
					start = list[k];
					Ixtador.Framework.Hatching.HatchPoint end = list[k + 1];
					if (end.X > start.X)
					{
						while (end.X > start.X)
						{
							SweepEdge edge = new SweepEdge(start.X, start.Y, end.X, end.Y, EdgeDirection.Forward);
							if (lastEdge != null)
							{
								lastEdge.Next = edge;
							}
							else
							{
								firstEdge = edge;
							}
							lastEdge = edge;
							edges.Add(edge);
							k += 1;
							if (k >= last)
							{
								break;
							}
							start = end;
							end = list[k + 1];
						}
						// The run loop stops at the first segment it did not emit; stepping back
						// lets the for loop's increment land on that segment again.
						k -= 1;
					}
					else if (end.X < start.X)
					{
						while (end.X < start.X)
						{
							SweepEdge edge = new SweepEdge(start.X, start.Y, end.X, end.Y, EdgeDirection.Backward);
							edges.Add(edge);
							if (lastEdge != null)
							{
								lastEdge.Next = edge;
							}
							else
							{
								firstEdge = edge;
							}
							lastEdge = edge;
							k += 1;
							if (k >= last)
							{
								break;
							}
							start = end;
							end = list[k + 1];
						}
						k -= 1;
					}
					else
					{
						SweepEdge edge;
						if (end.Y > start.Y)
						{
							edge = new SweepEdge(start.X, start.Y, end.X, end.Y, EdgeDirection.Backward);
						}
						else
						{
							edge = new SweepEdge(start.X, start.Y, end.X, end.Y, EdgeDirection.Forward);
						}
						edges.Add(edge);
						if (lastEdge != null)
						{
							lastEdge.Next = edge;
						}
						else
						{
							firstEdge = edge;
						}
						lastEdge = edge;
					}
				}
				// Adds the edge from the last vertex back to the first. Here a vertical edge is
				// Forward when Y increases.
				start = list[list.Count - 1];
				Ixtador.Framework.Hatching.HatchPoint closingPoint = list[0];
				if (start.X < closingPoint.X)
				{
					SweepEdge edge = new SweepEdge(start.X, start.Y, closingPoint.X, closingPoint.Y, EdgeDirection.Forward);
					edges.Add(edge);
					if (lastEdge != null)
					{
						lastEdge.Next = edge;
					}
					lastEdge = edge;
				}
				else if (start.X > closingPoint.X)
				{
					SweepEdge edge = new SweepEdge(start.X, start.Y, closingPoint.X, closingPoint.Y, EdgeDirection.Backward);
					edges.Add(edge);
					if (lastEdge != null)
					{
						lastEdge.Next = edge;
					}
					lastEdge = edge;
				}
				else
				{
					SweepEdge edge;
					if (closingPoint.Y > start.Y)
					{
						edge = new SweepEdge(start.X, start.Y, closingPoint.X, closingPoint.Y, EdgeDirection.Forward);
					}
					else
					{
						edge = new SweepEdge(start.X, start.Y, closingPoint.X, closingPoint.Y, EdgeDirection.Backward);
					}
					edges.Add(edge);
					if (lastEdge != null)
					{
						lastEdge.Next = edge;
					}
					lastEdge = edge;
				}
				// Closes the ring so that BuildContours and the crossing rewiring can walk around
				// it.
				lastEdge.Next = firstEdge;
			}
		}

		/// <summary>
		/// Finds every pair of edges that SegmentIntersector reports as Crossing and cuts both
		/// edges at that point. Returns true when at least one crossing was found.
		/// </summary>
		private static bool SplitAtIntersections(List<SweepEdge> edges)
		{
			edges.Sort(new Comparison<SweepEdge>(SweepEdge.Compare));
			int count = edges.Count;
			double x = 0.0;
			double y = 0.0;
			List<EdgeCrossing> list = new List<EdgeCrossing>();
			bool result = false;
			for (int i = 0; i < count; i += 1)
			{
				SweepEdge edge = edges[i];
				double startX = edge.Start.X;
				double startY = edge.Start.Y;
				double endX = edge.End.X;
				double endY = edge.End.Y;
				double minY = edge.MinY;
				double maxY = edge.MaxY;
				double maxX = edge.MaxX;
				for (int j = i + 1; j < count; j++)
				{
					SweepEdge other = edges[j];
					double otherMinX = other.MinX;
					// The scan ends at the first later edge whose MinX is at or past this edge's
					// MaxX. This relies on the order produced by the sort above.
					if (maxX <= otherMinX)
					{
						break;
					}
					double otherMinY = other.MinY;
					double otherMaxY = other.MaxY;
					// A strict Y overlap is required, so edges that only touch at one Y are never
					// tested.
					if (otherMinY < maxY && otherMaxY > minY)
					{
						double otherStartX = other.Start.X;
						double otherStartY = other.Start.Y;
						double otherEndX = other.End.X;
						double otherEndY = other.End.Y;
						if (SegmentIntersector.Intersect(startX, startY, endX, endY, otherStartX, otherStartY, otherEndX, otherEndY, out x, out y) == SegmentRelation.Crossing)
						{
							EdgeCrossing crossing = new EdgeCrossing(x, y, edge, other);
							list.Add(crossing);
							result = true;
						}
					}
				}
			}
			int crossingCount = list.Count;
			if (crossingCount > 1)
			{
				list.Sort(new Comparison<EdgeCrossing>(EdgeCrossing.Compare));
			}
			if (crossingCount != 0)
			{
				for (int i = 0; i < crossingCount; i++)
				{
					EdgeCrossing crossing = list[i];
					SweepEdge first = crossing.First;
					SweepEdge second = crossing.Second;
					x = crossing.X;
					y = crossing.Y;
					// Each edge keeps its start and now ends at the crossing; a new tail runs from
					// the crossing to the old end with the same Direction.
					SweepEdge firstTail = new SweepEdge(x, y, first.End.X, first.End.Y, first.Direction);
					first.End.X = x;
					first.End.Y = y;
					SweepEdge secondTail = new SweepEdge(x, y, second.End.X, second.End.Y, second.Direction);
					second.End.X = x;
					second.End.Y = y;
					// The two tails take over the old successors, and each cut edge now continues
					// into the other edge's tail. This swaps the paths at the crossing, which
					// BuildContours later follows.
					secondTail.Next = second.Next;
					firstTail.Next = first.Next;
					first.Next = secondTail;
					second.Next = firstTail;
					first.UpdateBounds();
					second.UpdateBounds();
					// The tails are appended after the sort, so the list is no longer in sorted
					// order when the method returns.
					edges.Add(firstTail);
					edges.Add(secondTail);
					// Later crossings that name a just-cut edge are redirected to its tail,
					// depending on Direction and, for the second edge, on whether the crossing X
					// lies strictly between its new Start and End.
					for (int j = i + 1; j < crossingCount; j++)
					{
						crossing = list[j];
						if (crossing.First == first)
						{
							if (first.Direction == 0)
							{
								crossing.First = firstTail;
								continue;
							}
						}
						if (crossing.First == second)
						{
							if (second.Direction == 0)
							{
								crossing.First = secondTail;
								continue;
							}
						}
						if (crossing.Second == first)
						{
							if (first.Direction == 0)
							{
								crossing.Second = firstTail;
								continue;
							}
						}
						if (crossing.Second == second)
						{
							if (second.Direction == 0 || second.Direction == EdgeDirection.Up)
							{
								if (second.Direction == EdgeDirection.Down)
								{
									crossing.Second = secondTail;
								}
								else if (second.Start.X < second.End.X)
								{
									if (second.Start.X < crossing.X)
									{
										if (crossing.X < second.End.X)
										{
											continue;
										}
									}
									crossing.Second = secondTail;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Matches only on equal point count and pointwise Equals in the same order, so a reversed
		/// copy of a piece is not a match.
		/// </summary>
		private static bool ContainsPiece(LoopPiece piece, List<LoopPiece> pieces)
		{
			int count = pieces.Count;
			int pointCount = piece.Points.Count;
			bool result = false;
			for (int i = 0; i < count; i += 1)
			{
				LoopPiece other = pieces[i];
				if (other.Points.Count == pointCount)
				{
					result = true;
					for (int j = 0; j < pointCount; j += 1)
					{
						if (!piece.Points[j].Equals(other.Points[j]))
						{
							result = false;
							break;
						}
					}
					if (result)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Links pieces into closed loops. At each end point the next piece is taken from those
		/// that start there, and each finished loop becomes a contour. The largest loop by absolute
		/// area is then moved to position 0. With outerOnly, only that loop is returned; otherwise
		/// every loop except it is returned.
		/// </summary>
		private static void AssembleLoops(List<LoopPiece> pieces, List<Contour> result, bool outerOnly)
		{
			List<LoopPiece> candidates = new List<LoopPiece>();
			List<Contour> loops = new List<Contour>();
			int count = pieces.Count;
			for (int i = 0; i < count; i += 1)
			{
				LoopPiece piece = pieces[i];
				LoopPiece first = piece;
				if (!piece.Visited)
				{
					do
					{
						int lastIndex = piece.Points.Count - 1;
						for (int j = 0; j < count; j += 1)
						{
							LoopPiece candidate = pieces[j];
							// A twin holds its piece's points reversed, so its last point is the
							// piece's first point; candidates are therefore the pieces that start
							// where the current piece ends.
							if (piece.Points[lastIndex].Equals(candidate.Twin.Points[candidate.Twin.Points.Count - 1]))
							{
								candidates.Add(candidate);
							}
						}
						candidates.Sort(new Comparison<LoopPiece>(LoopPiece.Compare));
						// Takes the entry just before the current piece's twin in sorted order,
						// wrapping at the front. With 3 candidates and the twin at index 0: −1
						// becomes (−1 + 3) % 3 = 2.
						int index = candidates.IndexOf(piece.Twin) - 1;
						index = (index + candidates.Count) % candidates.Count;
						LoopPiece next = candidates[index];
						piece.Next = next;
						piece.Visited = true;
						candidates.Clear();
						piece = next;
					}
					while (piece != first);
					CurveStrategy.AddLoop(loops, first);
				}
			}
			CurveStrategy.MoveLargestFirst(loops);
			if (outerOnly)
			{
				result.Add(loops[0]);
				return;
			}
			int k = 1;
			while (k < loops.Count)
			{
				result.Add(loops[k]);
				k += 1;
			}
		}

		/// <summary>
		/// Adds one PolySegment per pair of consecutive vertices, tagged with the first vertex's
		/// index, plus a closing segment with index last when the contour IsClosed. Adds nothing
		/// for fewer than two vertices.
		/// </summary>
		private static void BuildSegments(Contour contour, List<PolySegment> segments)
		{
			List<Ixtador.Framework.Hatching.HatchPoint> list = contour.Vertices;
			int last = list.Count - 1;
			if (list.Count > 1)
			{
				Ixtador.Framework.Hatching.HatchPoint start = list[0];
				for (int i = 0; i < last; i += 1)
				{
					Ixtador.Framework.Hatching.HatchPoint end = list[i + 1];
					segments.Add(new PolySegment(start, end, i));
					start = end;
				}
				if (contour.IsClosed && last != 0)
				{
					start = list[last];
					Ixtador.Framework.Hatching.HatchPoint closingPoint = list[0];
					segments.Add(new PolySegment(start, closingPoint, last));
				}
				segments.Sort(new Comparison<PolySegment>(PolySegment.Compare));
			}
		}

		/// <summary>
		/// Ties go to the later index because of &gt;=. The list must not be empty, since
		/// contours[0] is read.
		/// </summary>
		private static void MoveLargestFirst(List<Contour> contours)
		{
			double largestArea = -1E+300;
			int largestIndex = 0;
			int count = contours.Count;
			for (int i = 0; i < count; i += 1)
			{
				Contour contour = contours[i];
				double area = Math.Abs(contour.Area());
				if (area >= largestArea)
				{
					largestArea = area;
					largestIndex = i;
				}
			}
			Contour value = contours[largestIndex];
			contours[largestIndex] = contours[0];
			contours[0] = value;
		}

		/// <summary>
		/// Joins the pieces' points in Next order. Each piece's last point is dropped because it
		/// repeats the next piece's first point.
		/// </summary>
		private static void AddLoop(List<Contour> loops, LoopPiece start)
		{
			Contour contour = new Contour();
			List<Ixtador.Framework.Hatching.HatchPoint> list = contour.Vertices;
			LoopPiece piece = start;
			List<Ixtador.Framework.Hatching.HatchPoint> piecePoints;
			do
			{
				piecePoints = piece.Points;
				int last = piecePoints.Count - 1;
				for (int i = 0; i < last; i += 1)
				{
					list.Add(piecePoints[i].Clone());
				}
				piece = piece.Next;
			}
			while (start != piece);
			loops.Add(contour);
		}

		/// <summary>
		/// Writes the result into the caller's min and max points. An empty contour leaves min at
		/// 1E+300 and max at −1E+300.
		/// </summary>
		private static void GetBounds(Contour contour, Ixtador.Framework.Hatching.HatchPoint min, Ixtador.Framework.Hatching.HatchPoint max)
		{
			double maxX = -1E+300;
			double maxY = -1E+300;
			double minX = 1E+300;
			double minY = 1E+300;
			int i = 0;
			while (i < contour.Vertices.Count)
			{
				Ixtador.Framework.Hatching.HatchPoint hatchPoint = contour.Vertices[i];
				if (hatchPoint.X > maxX)
				{
					maxX = hatchPoint.X;
				}
				if (hatchPoint.Y > maxY)
				{
					maxY = hatchPoint.Y;
				}
				if (hatchPoint.X < minX)
				{
					minX = hatchPoint.X;
				}
				if (hatchPoint.Y < minY)
				{
					minY = hatchPoint.Y;
				}
				i++;
			}
			min.X = minX;
			min.Y = minY;
			max.X = maxX;
			max.Y = maxY;
		}

		/// <summary>
		/// Finds where the contour's segments cross, overlap collinearly or touch, inserts those
		/// points into the vertex list and cuts the outline into pieces that AssembleLoops joins.
		/// The input contour's Vertices list is changed in place. Returns true only if a Crossing
		/// relation was seen.
		/// </summary>
		public static bool SplitSelfIntersections(Contour contour, List<Contour> result, bool outerOnly, double tolerance)
		{
			bool intersects = false;
			List<PolySegment> segments = new List<PolySegment>();
			List<SplitPoint> splitPoints = new List<SplitPoint>();
			List<Ixtador.Framework.Hatching.HatchPoint> points = contour.Vertices;
			CurveStrategy.BuildSegments(contour, segments);
			int segmentCount = segments.Count;
			int i = 0;
			while (i < segmentCount)
			{
				PolySegment segment = segments[i];
				double startX = segment.Start.X;
				double endX = segment.End.X;
				double minX = Math.Min(startX, endX);
				double maxX = Math.Max(startX, endX);
				for (int j = i + 1; j < segmentCount; j++)
				{
					PolySegment other = segments[j];
					double otherStartX = other.Start.X;
					double otherEndX = other.End.X;
					double otherMinX = Math.Min(otherStartX, otherEndX);
					// Stops at the first later segment whose minimum X falls outside this
					// segment's X range, relying on PolySegment.Compare.
					if (otherMinX < minX || otherMinX > maxX)
					{
						break;
					}
					SegmentRelation relation = SegmentIntersector.Intersect(startX, segment.Start.Y, endX, segment.End.Y, otherStartX, other.Start.Y, otherEndX, other.End.Y, out double crossX, out double crossY);
					if (relation == SegmentRelation.Crossing)
					{
						splitPoints.Add(new SplitPoint(crossX, crossY, segment.Index + 2, segment));
						splitPoints.Add(new SplitPoint(crossX, crossY, other.Index + 1, other));
						if (!intersects)
						{
							intersects = true;
						}
					}
					else if (relation == SegmentRelation.Collinear)
					{
						// Maps each endpoint to x·cos − y·sin of this segment's angle. An endpoint
						// whose value lies strictly between the other segment's two values, with
						// the product below −1E−15, becomes a split point on that segment.
						double angle = Math.Atan2(segment.End.Y - segment.Start.Y, endX - startX);
						double cos = Math.Cos(angle);
						double sin = Math.Sin(angle);
						double startOffset = startX * cos - segment.Start.Y * sin;
						double endOffset = endX * cos - segment.End.Y * sin;
						double otherStartOffset = otherStartX * cos - other.Start.Y * sin;
						double otherEndOffset = otherEndX * cos - other.End.Y * sin;
						if ((startOffset - otherStartOffset) * (startOffset - otherEndOffset) < -1E-15)
						{
							splitPoints.Add(new SplitPoint(startX, segment.Start.Y, other.Index + 2, other));
							splitPoints.Add(new SplitPoint(startX, segment.Start.Y, segment.Index + 1, segment));
						}
						if ((endOffset - otherStartOffset) * (endOffset - otherEndOffset) < -1E-15)
						{
							splitPoints.Add(new SplitPoint(endX, segment.End.Y, other.Index + 2, other));
							splitPoints.Add(new SplitPoint(endX, segment.End.Y, segment.Index + 1, segment));
						}
						if ((otherStartOffset - startOffset) * (otherStartOffset - endOffset) < -1E-15)
						{
							splitPoints.Add(new SplitPoint(otherStartX, other.Start.Y, segment.Index + 2, segment));
							splitPoints.Add(new SplitPoint(otherStartX, other.Start.Y, other.Index + 1, other));
						}
						if ((otherEndOffset - startOffset) * (otherEndOffset - endOffset) < -1E-15)
						{
							splitPoints.Add(new SplitPoint(otherEndX, other.End.Y, segment.Index + 2, segment));
							splitPoints.Add(new SplitPoint(otherEndX, other.End.Y, other.Index + 1, other));
						}
					}
					else if (relation == SegmentRelation.TouchStart)
					{
						splitPoints.Add(new SplitPoint(crossX, crossY, segment.Index + 2, segment));
					}
					else if (relation == SegmentRelation.TouchEnd)
					{
						splitPoints.Add(new SplitPoint(crossX, crossY, segment.Index + 1, segment));
					}
					else if (relation == SegmentRelation.SharedVertex)
					{
						// Segments that are neighbours by index, or that have index 0, are left
						// alone here. Other shared vertices get split points without coordinates.
						if (Math.Abs(other.Index - segment.Index) != 1)
						{
							if (other.Index != 0)
							{
								if (segment.Index != 0)
								{
									splitPoints.Add(new SplitPoint(segment.Index + 1, segment));
									splitPoints.Add(new SplitPoint(other.Index + 2, other));
								}
							}
						}
					}
				}
				i++;
			}
			int splitCount = splitPoints.Count;
			// With three or fewer split points, no pieces are built and a clone of the contour is
			// returned instead.
			if (splitCount > 3)
			{
				splitPoints.Sort(new Comparison<SplitPoint>(SplitPoint.Compare));
				List<LoopPiece> pieces = new List<LoopPiece>();
				int offset = 2;
				int pieceStart = 0;
				int pieceEnd;
				for (int k = 0; k < splitCount; k++)
				{
					SplitPoint splitPoint = splitPoints[k];
					int nextStart;
					if (splitPoint.IsExisting)
					{
						pieceEnd = splitPoint.Index + offset;
						nextStart = pieceEnd - 2;
					}
					else
					{
						// Inserts the new vertex into the contour itself. offset then grows by 2
						// so that later positions from Index land past it.
						points.Insert(splitPoint.Index + offset, new Ixtador.Framework.Hatching.HatchPoint(splitPoint.X, splitPoint.Y));
						offset += 2;
						pieceEnd = splitPoint.Index + offset;
						nextStart = pieceEnd - 1;
					}
					if (pieceEnd - pieceStart >= 1)
					{
						LoopPiece piece = new LoopPiece();
						piece.SetPoints(points, pieceStart, pieceEnd - pieceStart);
						double pieceArea = piece.SignedArea();
						double reversedArea = piece.ReverseArea();
						// A duplicate piece is skipped. Otherwise the piece and a reversed twin
						// are stored as a pair, each with its own area.
						if (!CurveStrategy.ContainsPiece(piece, pieces))
						{
							LoopPiece twin = new LoopPiece();
							twin.Points.AddRange(piece.Points);
							twin.Points.Reverse();
							piece.Twin = twin;
							twin.Twin = piece;
							piece.Area = pieceArea;
							twin.Area = reversedArea;
							pieces.Add(piece);
							pieces.Add(twin);
						}
						pieceStart = nextStart;
					}
				}
				// The last piece runs from pieceStart to the end of the list and then wraps to
				// vertex 0.
				LoopPiece lastPiece = new LoopPiece();
				int pointCount = points.Count;
				for (int k = pieceStart; k < pointCount; k++)
				{
					lastPiece.Points.Add(points[k]);
				}
				lastPiece.Points.Add(points[0]);
				double lastArea = lastPiece.SignedArea();
				double lastReversedArea = lastPiece.ReverseArea();
				if (!CurveStrategy.ContainsPiece(lastPiece, pieces))
				{
					LoopPiece twin = new LoopPiece();
					twin.Points.AddRange(lastPiece.Points);
					twin.Points.Reverse();
					lastPiece.Twin = twin;
					twin.Twin = lastPiece;
					lastPiece.Area = lastArea;
					twin.Area = lastReversedArea;
					pieces.Add(lastPiece);
					pieces.Add(twin);
				}
				CurveStrategy.AssembleLoops(pieces, result, outerOnly);
			}
			else
			{
				result.Add(contour.Clone());
			}
			double sourceArea = contour.Area();
			int resultCount = result.Count;
			int m = 0;
			while (m < resultCount)
			{
				contour = result[m];
				// Reverses every contour in result, including any already there before the call,
				// whose area times the source area is below 1E−50. This makes its sign agree with
				// the source or catches an area near zero.
				if (sourceArea * contour.Area() < 1E-50)
				{
					contour.Vertices.Reverse();
				}
				m += 1;
			}
			return intersects;
		}

		/// <summary>
		/// Splits the contours' edges at their crossings and rebuilds contours by following the
		/// rewired Next links.
		/// </summary>
		public static void MergeContours(IList<Contour> contours, List<Contour> result)
		{
			List<SweepEdge> list = new List<SweepEdge>();
			CurveStrategy.FindIntersections(contours, list);
			CurveStrategy.BuildContours(list, result);
		}

		public static bool FindIntersections(IList<Contour> contours, List<SweepEdge> edges)
		{
			CurveStrategy.BuildEdges(contours, edges);
			return CurveStrategy.SplitAtIntersections(edges);
		}

		/// <summary>
		/// Sorted largest area first, so a larger contour is already in the tree when a smaller one
		/// is tested against it. Each node's flag is area &gt; 0.
		/// </summary>
		public static void OrientContours(List<Contour> contours)
		{
			int count = contours.Count;
			if (count != 0)
			{
				List<PolyTreeNode> list = new List<PolyTreeNode>();
				// The root is a placeholder with no contour; only its child list is used, as the
				// top level.
				PolyTreeNode root = new PolyTreeNode(null, -1E+300, true);
				for (int i = 0; i < count; i++)
				{
					Contour contour = contours[i];
					double area = contour.Area();
					list.Add(new PolyTreeNode(contour, Math.Abs(area), area > 0.0));
				}
				list.Sort(new Comparison<PolyTreeNode>(PolyTreeNode.Compare));
				root.OuterPolyline = null;
				int nodeCount = list.Count;
				List<PolyTreeNode> topLevel = root.InnerPolyNodeList;
				for (int i = 0; i < nodeCount; i++)
				{
					PolyTreeNode node = list[i];
					bool inserted = false;
					int j = 0;
					while (j < topLevel.Count)
					{
						if (CurveStrategy.InsertNode(topLevel[j], node, true))
						{
							inserted = true;
							break;
						}
						j++;
					}
					// A contour that no top-level node accepts becomes top-level itself, and it is
					// reversed if its area was positive.
					if (!inserted)
					{
						topLevel.Add(node);
						if (node.ClockwisePolygon)
						{
							node.OuterPolyline.Vertices.Reverse();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the diagonal of the box that bounds all contours: a box from (0,0) to (3,4)
		/// gives 5. An empty list leaves the extremes at ±1E+300, and the square overflows to
		/// infinity.
		/// </summary>
		public static double GetDiagonal(IList<Contour> contours)
		{
			double maxX = -1E+300;
			double maxY = -1E+300;
			double minX = 1E+300;
			double minY = 1E+300;
			Ixtador.Framework.Hatching.HatchPoint min = new Ixtador.Framework.Hatching.HatchPoint();
			Ixtador.Framework.Hatching.HatchPoint max = new Ixtador.Framework.Hatching.HatchPoint();
			for (int i = 0; i < contours.Count; i += 1)
			{
				CurveStrategy.GetBounds(contours[i], min, max);
				if (max.X > maxX)
				{
					maxX = max.X;
				}
				if (max.Y > maxY)
				{
					maxY = max.Y;
				}
				if (min.X < minX)
				{
					minX = min.X;
				}
				if (min.Y < minY)
				{
					minY = min.Y;
				}
			}
			return Math.Sqrt((maxX - minX) * (maxX - minX) + (maxY - minY) * (maxY - minY));
		}

		/// <summary>
		/// Copies the contours that report IsValidAsSource into result, keeping their order.
		/// </summary>
		public static void CollectValid(List<Contour> contours, List<Contour> result)
		{
			int count = contours.Count;
			for (int i = 0; i < count; i += 1)
			{
				Contour contour = contours[i];
				if (contour.IsValidAsSource)
				{
					result.Add(contour);
				}
			}
		}
	}
}
