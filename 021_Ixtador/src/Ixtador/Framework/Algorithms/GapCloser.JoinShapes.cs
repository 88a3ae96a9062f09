/*
 * Joins open shapes whose end points lie within a tolerance into longer chains, and tries to close
 * each chain. BuildTree puts both end points of every joinable shape into a TwoDTree as partnered
 * TreeEndPoint elements. JoinShapes then grows one chain at a time: FindNearest looks for the
 * closest unused end point at either end, JoinPair merges the pair, and the merged shape is
 * searched again until nothing matches. After that CloseShape is tried and NextShape picks a new
 * start. The Used flags on the tree elements are the shared state that keeps an end point from
 * being joined twice.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Algorithms
{
	public sealed partial class GapCloser
	{
		private enum JoinType
		{
			StartToStart = 0,
			StartToEnd = 1,
			EndToStart = 2,
			EndToEnd = 3
		}

		/// <summary>
		/// Tree element for one end of a shape. X and Y are copied at construction, and Partner
		/// links the opposite end of the same shape so both ends can be retired together.
		/// </summary>
		private class TreeEndPoint : ITwoDTreeElement
		{
			private IxtadorShape shape;

			private TreeEndPoint partner;

			private EndType end;

			private float x;

			private float y;

			private bool used;

			public TreeEndPoint(IxtadorPoint point, IxtadorShape shape, EndType end)
			{
				x = point.X;
				y = point.Y;
				this.shape = shape;
				this.end = end;
			}

			public TreeEndPoint Partner
			{
				get
				{
					return partner;
				}
				set
				{
					partner = value;
				}
			}

			public IxtadorShape Shape => shape;

			public EndType End => end;

			public bool Used
			{
				get
				{
					return used;
				}
				set
				{
					used = value;
				}
			}

			public float X => x;

			public float Y => y;
		}

		/// <summary>
		/// Result of FindNearest. default(Match) has Found false, which callers test before reading
		/// any other field.
		/// </summary>
		private struct Match
		{
			private IxtadorShape shape;

			private IxtadorShape otherShape;

			private JoinType joinType;

			private bool found;

			private float distance;

			private TreeEndPoint endPoint;

			public IxtadorShape Shape => shape;

			public IxtadorShape OtherShape => otherShape;

			public JoinType JoinType => joinType;

			public bool Found => found;

			public float Distance => distance;

			public TreeEndPoint EndPoint => endPoint;

			public Match(IxtadorShape shape, IxtadorShape otherShape, TreeEndPoint endPoint, JoinType joinType, float distance, bool found)
			{
				this.shape = shape;
				this.otherShape = otherShape;
				this.joinType = joinType;
				this.found = found;
				this.distance = distance;
				this.endPoint = endPoint;
			}
		}

		private enum JoinSide
		{
			Start = 0,
			End = 1,
			None = 2
		}

		private enum EndType
		{
			Start = 0,
			End = 1
		}

		/// <summary>
		/// Returns null unless the path has at least two points and its first and last points are
		/// closer than tolerance. For Close or CloseAndJoin it builds a new path from subpaths of a
		/// clone, starting at the first point and flagged Hidden. For SnapEndPoints it returns a
		/// clone whose last point is copied from the first, and any other option gives null.
		/// </summary>
		private static IxtadorShape CloseBezierPath(IxtadorBezierPath path, float tolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
		{
			if (path.Points.Count >= 2)
			{
				IxtadorPoint firstPoint = path.Points[0];
				IxtadorPoint lastPoint = path.Points[path.Points.Count - 1];
				if (IxtadorPoint.DistanceBetween(firstPoint, lastPoint) < tolerance)
				{
					if (option == ClosingOption.Close || option == ClosingOption.CloseAndJoin)
					{
						IxtadorPath y = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						List<Subpath> subpaths = ToSubpaths((IxtadorBezierPath)path.Clone());
						y.AddSubpaths(subpaths);
						y.StartPoint = path.Points[0].Clone();
						y.ShapeFlag |= IxtadorShapeFlags.Hidden;
						return y;
					}
					if (option == ClosingOption.SnapEndPoints && IxtadorPoint.DistanceBetween(path.Points[0], path.Points[path.Points.Count - 1]) < tolerance)
					{
						IxtadorBezierPath closedPath = (IxtadorBezierPath)path.Clone();
						closedPath.Points[closedPath.Points.Count - 1].CopyFrom(closedPath.Points[0]);
						return closedPath;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the shape of the next unused element and retires both of its ends. Reaching the
		/// end of the enumeration resets it once, so elements skipped earlier can still be found.
		/// If a full second pass finds nothing, it returns null, which ends the caller's loop.
		/// </summary>
		private static IxtadorShape NextShape(IEnumerator<ITwoDTreeElement> elements)
		{
			bool wrapped = false;
			IxtadorShape result = null;
			while (true)
			{
				if (elements.MoveNext())
				{
					TreeEndPoint current = (TreeEndPoint)elements.Current;
					if (current.Used)
					{
						continue;
					}
					result = current.Shape;
					current.Used = true;
					current.Partner.Used = true;
					break;
				}
				if (wrapped)
				{
					result = null;
					break;
				}
				elements.Reset();
				wrapped = true;
			}
			return result;
		}

		/// <summary>
		/// Shapes that fail IsJoinable or have no end points go to notJoinable, and every other
		/// shape adds two elements.
		/// </summary>
		private static TwoDTree BuildTree(IEnumerable<IxtadorShape> shapes, IList<IxtadorShape> notJoinable)
		{
			TwoDTree twoDTree = new TwoDTree();
			// These two points are reused for every shape, which works because the TreeEndPoint
			// constructor copies the coordinates instead of keeping the point.
			IxtadorPoint startPoint = new IxtadorPoint();
			IxtadorPoint endPoint = new IxtadorPoint();
			bool added = false;
			foreach (IxtadorShape item in shapes)
			{
				added = false;
				if (IsJoinable(item) && TryGetEndPoints(item, startPoint, endPoint))
				{
					TreeEndPoint start = new TreeEndPoint(startPoint, item, EndType.Start);
					TreeEndPoint end = new TreeEndPoint(endPoint, item, EndType.End);
					start.Partner = end;
					end.Partner = start;
					twoDTree.AddElement(start);
					twoDTree.AddElement(end);
					added = true;
				}
				if (!added)
				{
					notJoinable.Add(item);
				}
			}
			return twoDTree;
		}

		/// <summary>
		/// Lines always qualify, while polylines and paths qualify only when open and arcs only
		/// with a non-zero sweep. Bezier paths qualify only when their first and last control
		/// points differ in X or Y, and any other type is not joinable.
		/// </summary>
		private static bool IsJoinable(IxtadorShape shape)
		{
			bool result = false;
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Line:
				result = true;
				break;

			case IxtadorShapeType.Polyline:
				result = !((IxtadorPolyline)shape).IsClosed;
				break;

			case IxtadorShapeType.EllipticalArc:
			{
				IxtadorEllipticalArc ixtadorEllipticalArc = shape as IxtadorEllipticalArc;
				result = ixtadorEllipticalArc.SweepAngle != 0f;
				break;
			}
			case IxtadorShapeType.BezierPath:
				result = !((IxtadorBezierPath)shape).ControlPoints[0].EqualXY(((IxtadorBezierPath)shape).ControlPoints[((IxtadorBezierPath)shape).ControlPoints.Count - 1]);
				break;

			case IxtadorShapeType.Path:
				result = !((IxtadorPath)shape).Closed;
				break;
			}
			return result;
		}

		/// <summary>
		/// Searches only within tolerance of point and ignores used elements, so the shape's own
		/// end points, which are marked used before a search, never match. The join type pairs the
		/// searched end with the found end: the searched shape's End near another shape's Start
		/// gives EndToStart.
		/// </summary>
		private static Match FindNearest(TwoDTree tree, IxtadorShape shape, IxtadorPoint point, EndType end, float tolerance)
		{
			Match result = default(Match);
			IxtadorShape nearestShape = null;
			TreeEndPoint nearest = null;
			float minDistance = float.MaxValue;
			ITwoDTreeElement[] candidates = tree.NearestSet(point.X, point.Y, tolerance);
			for (int i = 0; i < candidates.Length; i++)
			{
				TreeEndPoint candidate = (TreeEndPoint)candidates[i];
				if (!candidate.Used)
				{
					float distance = point.DistanceTo(candidate.X, candidate.Y);
					if (distance < minDistance)
					{
						nearest = candidate;
						nearestShape = candidate.Shape;
						minDistance = distance;
					}
				}
			}
			// The distance must be strictly below tolerance, so with tolerance 0.5 a gap of
			// exactly 0.5 is not matched.
			if (nearestShape != null && minDistance < tolerance)
			{
				JoinType joinType = JoinType.EndToEnd;
				if (end == EndType.Start && nearest.End == EndType.Start)
				{
					joinType = JoinType.StartToStart;
				}
				else if (end == EndType.Start && nearest.End == EndType.End)
				{
					joinType = JoinType.StartToEnd;
				}
				else if (end == EndType.End && nearest.End == EndType.Start)
				{
					joinType = JoinType.EndToStart;
				}
				else if (end == EndType.End && nearest.End == EndType.End)
				{
					joinType = JoinType.EndToEnd;
				}
				result = new Match(shape, nearestShape, nearest, joinType, minDistance, true);
			}
			return result;
		}

		/// <summary>
		/// Retiring the partner as well keeps the absorbed shape from being matched again through
		/// its other end.
		/// </summary>
		private static void MarkUsed(TreeEndPoint endPoint)
		{
			endPoint.Used = true;
			endPoint.Partner.Used = true;
		}

		/// <summary>Joins a list of shapes. Ignores shapes not eligable for joining and returns them back in the results.</summary>
		/// <param name="shapeListToJoin">The shape list to join.</param>
		/// <param name="closingTolerance">The closing tolerance to join distant shape vertices together.</param>
		/// <param name="option">Control the shape closing. Closing when distance between start and end is less than specified tolerance.</param>
		/// <returns>Sets of closed results. The shapes that were not closable will be set to NonClosableShapes</returns>
		public static GapCloseResult JoinShapes(IEnumerable<IxtadorShape> shapeListToJoin, float closingTolerance, ClosingOption option, GapCloserElevationInfo elevationInfo)
		{
			GapCloseResult result = new GapCloseResult();
			IxtadorShape ixtadorShape = null;
			IxtadorPoint startPoint = new IxtadorPoint();
			IxtadorPoint endPoint = new IxtadorPoint();
			List<IxtadorShape> list = new List<IxtadorShape>();
			// Shapes that cannot be joined are reported unchanged and never enter the loop.
			TwoDTree twoDTree = BuildTree(shapeListToJoin, list);
			foreach (IxtadorShape shape in list)
			{
				result.NonClosableShapes.Add(shape);
			}
			IEnumerator<ITwoDTreeElement> elements = twoDTree.GetEnumerator();
			TreeEndPoint first;
			// Finds the first unused element. An empty tree returns a result with only
			// NonClosableShapes filled.
			do
			{
				if (!elements.MoveNext())
				{
					return result;
				}
				first = (TreeEndPoint)elements.Current;
			}
			while (first.Used);
			ixtadorShape = first.Shape;
			first.Used = true;
			first.Partner.Used = true;
			// isFirst stays true while current is still the original shape of a chain, so that
			// shape is recorded once: in RemovedShapes if it was joined or closed, otherwise in
			// NonClosableShapes.
			bool isFirst = true;
			JoinSide side = JoinSide.None;
			while (ixtadorShape != null)
			{
				IxtadorShape joined = null;
				IxtadorShape other = null;
				IxtadorShape current = ixtadorShape;
				if (TryGetEndPoints(current, startPoint, endPoint))
				{
					Match startMatch = FindNearest(twoDTree, current, startPoint, EndType.Start, closingTolerance);
					Match endMatch = FindNearest(twoDTree, current, endPoint, EndType.End, closingTolerance);
					if (startMatch.Found && endMatch.Found)
					{
						// When both ends match, the nearer one wins, and an equal distance picks
						// the end because the comparison is strict.
						side = ((startMatch.Distance < endMatch.Distance) ? JoinSide.Start : JoinSide.End);
					}
					else if (startMatch.Found)
					{
						side = JoinSide.Start;
					}
					else if (endMatch.Found)
					{
						side = JoinSide.End;
					}
					else
					{
						side = JoinSide.None;
						joined = null;
					}
					if (side == JoinSide.Start)
					{
						current = startMatch.Shape;
						other = startMatch.OtherShape;
						MarkUsed(startMatch.EndPoint);
						joined = JoinPair(startMatch.Shape, startMatch.OtherShape, startMatch.JoinType, closingTolerance, option, elevationInfo);
					}
					else if (side == JoinSide.End)
					{
						current = endMatch.Shape;
						other = endMatch.OtherShape;
						MarkUsed(endMatch.EndPoint);
						joined = JoinPair(endMatch.Shape, endMatch.OtherShape, endMatch.JoinType, closingTolerance, option, elevationInfo);
					}
					// The merged shape becomes the next search subject, which extends the chain
					// until neither end finds an unused neighbour.
					if (joined != null)
					{
						if (isFirst && current != null)
						{
							result.RemovedShapes.Add(current);
							isFirst = false;
						}
						if (other != null)
						{
							result.RemovedShapes.Add(other);
						}
						ixtadorShape = joined;
						continue;
					}
					// Reached when no join happened, either because nothing matched or because
					// JoinPair returned null.
					joined = CloseShape(current, closingTolerance, option, elevationInfo);
					if (joined != null)
					{
						if (isFirst)
						{
							result.RemovedShapes.Add(current);
							isFirst = false;
						}
						result.JoinedShapes.Add(joined);
					}
					else if (isFirst)
					{
						result.NonClosableShapes.Add(current);
						isFirst = false;
					}
					else
					{
						// A joined chain that cannot be closed is still reported as joined, left
						// open.
						result.JoinedShapes.Add(current);
					}
					// If a match was found but JoinPair gave null, processing moves to the matched
					// shape with isFirst cleared. Otherwise a fresh chain starts.
					if (other != null)
					{
						ixtadorShape = other;
						isFirst = false;
					}
					else
					{
						ixtadorShape = NextShape(elements);
						isFirst = true;
					}
				}
				else
				{
					// Shapes whose end points cannot be read are treated like shapes that cannot
					// be closed.
					if (isFirst)
					{
						result.NonClosableShapes.Add(current);
						isFirst = false;
					}
					else
					{
						result.JoinedShapes.Add(current);
					}
					ixtadorShape = NextShape(elements);
					isFirst = true;
				}
			}
			return result;
		}
	}
}
