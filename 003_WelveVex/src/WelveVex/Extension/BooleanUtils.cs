/*
 * Joins the end contours of shapes for the Boolean algorithms. A polyline, an elliptical arc, or
 * the last contour of a whole path is merged onto the first or last contour of another path, and
 * two arcs with equal radii are merged into one when their ends meet within the flatness distance.
 * JoinPaths takes the last contour of the first path and hands it to JoinPolylineToPath or
 * JoinArcToPath. Those call JoinPolylines, JoinPolylineToArc or JoinArcsToPath and splice the
 * result into the path returned by CloneToIxtadorPath or ReversePath. The ClosedPathAccess value
 * picks which ends meet and which of those two calls supplies the target. ConnectPaths instead
 * chains two paths end to start, merging or bridging the contours that touch, and every method
 * returns null when nothing could be joined.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Algorithms;

namespace WelveVex.Extension
{
	/// <summary>
	/// Utiliy class for utility routines that support the Boolean algorithms.
	/// </summary>
	internal sealed partial class BooleanUtils
	{
		#region	Join Methods
		/// <summary>
		/// Joins the polyline with the first or last contour of the path.
		/// </summary>
		/// <param name="polyline">Polyline to join</param>
		/// <param name="path">Path to join with</param>
		/// <param name="flatness">Flatness distance</param>
		/// <param name="direction">Path direction</param>
		/// <param name="access">Whether to work with open or closed paths</param>
		/// <returns>IxtadorPath is successful; else returns null</returns>
		private static IxtadorPath JoinPolylineToPath(IxtadorPolyline polyline, IxtadorPath path, float flatness, PathDirection direction, ClosedPathAccess access)
		{
			// polygon stays null unless a branch succeeds. A path with no contours, a target
			// contour that is neither a polyline nor an ellipse, or a failed helper call all
			// return null.
			IxtadorPath polygon = null;
			IList<Subpath> contoursOfPath = path.Contours;
			if (contoursOfPath.Count > 0)
			{
				// None and EndPoint work on contour 0 of CloneToIxtadorPath(path). StartPoint and
				// StartAndEndPoints test the last contour, then edit contour 0 of
				// ReversePath(path).
				if (access == ClosedPathAccess.None)
				{
					// The path's first subpath is a polyline
					if (contoursOfPath[0].SubpathType == SubpathType.Polyline)
					{
						// Contours and Subpaths are read at the same index, so the subpath cast
						// here belongs to the contour whose type was just tested.
						IxtadorPolyline polylineOfPath = path.Subpaths[0] as IxtadorPolyline;
						IxtadorPolyline joined = JoinPolylines(polyline, polylineOfPath, flatness, direction, access);
						// A joined polyline with two or fewer vertices counts as a failed join,
						// and polygon stays null.
						if (joined != null && joined.Vertices.Count > 2)
						{
							polygon = path.CloneToIxtadorPath();
							// The path start is moved to the first vertex of the joined polyline,
							// so the path begins where the merged contour begins.
							polygon.SetStartPoint(joined.Vertices[0].CloneToIxtadorPoint());
							// For a polyline, the joined result is added to contour 0 without
							// removing anything first; the ellipse branch instead removes contour
							// 0 and inserts new contours.
							polygon.Contours[0].Add(joined);
						}
					}
					// The path's first subpath is an ellipse
					else if (contoursOfPath[0].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[0] as IxtadorEllipticalArc;
						IxtadorPath arcResult = JoinPolylineToArc(polyline, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (arcResult != null)
						{
							polygon = path.CloneToIxtadorPath();
							// The arc join returns a whole path, so the old first contour is
							// dropped and all of arcResult's contours go in at index 0, in their
							// order.
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(arcResult.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, arcResult.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.StartPoint)
				{
					// The path's last subpath is a polyline
					if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Polyline)
					{
						// Index Count - 1 selects the last contour, since with StartPoint access
						// the polyline is joined at the path's far end.
						IxtadorPolyline polylineOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorPolyline;
						IxtadorPolyline joined = JoinPolylines(polyline, polylineOfPath, flatness, direction, access);
						if (joined != null && joined.Vertices.Count > 2)
						{
							// The result is built on ReversePath(path), and it is contour 0 of
							// that reversed path that receives the joined polyline.
							polygon = ReversePath(path);
							polygon.SetStartPoint(joined.Vertices[0].CloneToIxtadorPoint());
							polygon.Contours[0].Add(joined);
						}
					}
					// The path's last subpath is an ellipse
					else if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorEllipticalArc;
						IxtadorPath arcResult = JoinPolylineToArc(polyline, ellipseOfPath, flatness, ClosedPathAccess.StartPoint);
						if (arcResult != null)
						{
							polygon = ReversePath(path);
							polygon.SetStartPoint(arcResult.StartPoint.CloneToIxtadorPoint());
							polygon.Contours.RemoveAt(0);
							polygon.InsertContours(0, arcResult.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.EndPoint)
				{
					// The path's first subpath is a polyline
					if (contoursOfPath[0].SubpathType == SubpathType.Polyline)
					{
						IxtadorPolyline polylineOfPath = path.Subpaths[0] as IxtadorPolyline;
						// None is passed down explicitly, so with EndPoint access this branch does
						// the same work as the None branch above.
						IxtadorPolyline joined = JoinPolylines(polyline, polylineOfPath, flatness, direction, ClosedPathAccess.None);
						if (joined != null && joined.Vertices.Count > 2)
						{
							polygon = path.CloneToIxtadorPath();
							polygon.SetStartPoint(joined.Vertices[0].CloneToIxtadorPoint());
							polygon.Contours[0].Add(joined);
						}
					}
					// The path's first subpath is an ellipse
					else if (contoursOfPath[0].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[0] as IxtadorEllipticalArc;
						IxtadorPath arcResult = JoinPolylineToArc(polyline, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (arcResult != null)
						{
							polygon = path.CloneToIxtadorPath();
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(arcResult.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, arcResult.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.StartAndEndPoints)
				{
					// The path's last subpath is a polyline
					if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Polyline)
					{
						IxtadorPolyline polylineOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorPolyline;
						// Unlike the ellipse branch below, which passes StartPoint to
						// JoinPolylineToArc, this call forwards StartAndEndPoints to JoinPolylines
						// unchanged.
						IxtadorPolyline joined = JoinPolylines(polyline, polylineOfPath, flatness, direction, access);
						if (joined != null && joined.Vertices.Count > 2)
						{
							polygon = ReversePath(path);
							polygon.SetStartPoint(joined.Vertices[0].CloneToIxtadorPoint());
							polygon.Contours[0].Add(joined);
						}
					}
					// The path's last subpath is an ellipse
					else if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorEllipticalArc;
						// StartPoint is passed down here, so for an ellipse contour
						// StartAndEndPoints does the same work as the StartPoint branch.
						IxtadorPath arcResult = JoinPolylineToArc(polyline, ellipseOfPath, flatness, ClosedPathAccess.StartPoint);
						if (arcResult != null)
						{
							polygon = ReversePath(path);
							polygon.SetStartPoint(arcResult.StartPoint.CloneToIxtadorPoint());
							polygon.Contours.RemoveAt(0);
							polygon.InsertContours(0, arcResult.Contours);
						}
					}
				}
			}
			// Null means no join; callers test for it before using the result.
			return polygon;
		}

		/// <summary>
		/// Joins the elliptical arc with the first or last contour of the path.
		/// </summary>
		/// <param name="arc">Elliptical arc to join</param>
		/// <param name="path">Path to join with</param>
		/// <param name="flatness">Flatness distance</param>
		/// <param name="access">Whether to work with open or closed paths</param>
		/// <returns>IxtadorPath is successful; else returns null</returns>
		private static IxtadorPath JoinArcToPath(IxtadorEllipticalArc arc, IxtadorPath path, float flatness, ClosedPathAccess access)
		{
			// Like JoinPolylineToPath, this returns null on an empty path, on a contour that is
			// neither a polyline nor an ellipse, or when the helper fails. Every branch passes
			// None to the helpers whatever access was given.
			IxtadorPath polygon = null;
			IList<Subpath> contoursOfPath = path.Contours;
			if (contoursOfPath.Count > 0)
			{
				if (access == ClosedPathAccess.None)
				{
					if (contoursOfPath[0].SubpathType == SubpathType.Polyline)
					{
						// The path's polyline goes in as the first argument and the arc as the
						// second. The joined path is then reversed before it is spliced in, so the
						// spliced contours run in the opposite order from JoinPolylineToArc's
						// output.
						IxtadorPath joined = JoinPolylineToArc(path.Subpaths[0] as IxtadorPolyline, arc, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							IxtadorPath reverse = ReversePath(joined);
							polygon = path.CloneToIxtadorPath();
							polygon.Contours.RemoveAt(0);
							// The start point comes from the reversed join, so the new path starts
							// where the reversed contours start.
							polygon.SetStartPoint(reverse.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, reverse.Contours);
						}
					}
					else if (contoursOfPath[0].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[0] as IxtadorEllipticalArc;
						// Two arcs are handed to JoinArcsToPath, and its returned contours replace
						// contour 0 as they are.
						IxtadorPath joined = JoinArcsToPath(arc, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							polygon = path.CloneToIxtadorPath();
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(joined.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, joined.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.StartPoint)
				{
					// StartPoint and StartAndEndPoints run the same steps here: they test the last
					// contour and splice into contour 0 of ReversePath(path).
					if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Polyline)
					{
						IxtadorPath joined = JoinPolylineToArc(path.Subpaths[contoursOfPath.Count - 1] as IxtadorPolyline, arc, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							IxtadorPath reverse = ReversePath(joined);
							polygon = ReversePath(path);
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(reverse.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, reverse.Contours);
						}
					}
					else if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorEllipticalArc;
						IxtadorPath joined = JoinArcsToPath(arc, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							polygon = ReversePath(path);
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(joined.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, joined.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.EndPoint)
				{
					// With EndPoint access this branch repeats the None branch step for step.
					if (contoursOfPath[0].SubpathType == SubpathType.Polyline)
					{
						IxtadorPath joined = JoinPolylineToArc(path.Subpaths[0] as IxtadorPolyline, arc, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							IxtadorPath reverse = ReversePath(joined);
							polygon = path.CloneToIxtadorPath();
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(reverse.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, reverse.Contours);
						}
					}
					else if (contoursOfPath[0].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[0] as IxtadorEllipticalArc;
						IxtadorPath joined = JoinArcsToPath(arc, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							polygon = path.CloneToIxtadorPath();
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(joined.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, joined.Contours);
						}
					}
				}
				else if (access == ClosedPathAccess.StartAndEndPoints)
				{
					if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Polyline)
					{
						IxtadorPath joined = JoinPolylineToArc(path.Subpaths[contoursOfPath.Count - 1] as IxtadorPolyline, arc, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							IxtadorPath reverse = ReversePath(joined);
							polygon = ReversePath(path);
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(reverse.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, reverse.Contours);
						}
					}
					else if (contoursOfPath[contoursOfPath.Count - 1].SubpathType == SubpathType.Ellipse)
					{
						IxtadorEllipticalArc ellipseOfPath = path.Subpaths[contoursOfPath.Count - 1] as IxtadorEllipticalArc;
						IxtadorPath joined = JoinArcsToPath(arc, ellipseOfPath, flatness, ClosedPathAccess.None);
						if (joined != null)
						{
							polygon = ReversePath(path);
							polygon.Contours.RemoveAt(0);
							polygon.SetStartPoint(joined.StartPoint.CloneToIxtadorPoint());
							polygon.InsertContours(0, joined.Contours);
						}
					}
				}
			}
			return polygon;
		}

		/// <summary>
		/// Joins the last contour of the first path with the second path.
		/// </summary>
		/// <param name="first">First path</param>
		/// <param name="second">Second path</param>
		/// <param name="flatness">Flatness distance</param>
		/// <param name="direction">Path direction</param>
		/// <param name="access">Whether to work with open or closed paths</param>
		/// <returns>IxtadorPath is successful; else returns null</returns>
		private static IxtadorPath JoinPaths(IxtadorPath first, IxtadorPath second, float flatness, PathDirection direction, ClosedPathAccess access)
		{
			// Both paths must have at least one contour; otherwise the result is null without
			// further checks.
			IxtadorPath polygon = null;
			if (first.Contours.Count > 0)
			{
				if (second.Contours.Count > 0)
				{
					if (access == ClosedPathAccess.None)
					{
						// None and StartPoint both take the first path through ReversePath and
						// pass None to the helpers, so they yield the same result.
						IxtadorPath firstCopy = ReversePath(first);
						IList<Subpath> contoursOfFirst = firstCopy.Contours;
						if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline polyline = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
							IxtadorPath result = JoinPolylineToPath(polyline, second, flatness, direction, ClosedPathAccess.None);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								// The index taken from firstCopy is applied to its clone, removing
								// the contour that was just joined into result.
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								// result already holds all of second's contours with the joined
								// one in front. The new path is first without its last contour,
								// followed by result.
								polygon.AddContours(result.Contours);
							}
						}
						else if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Ellipse)
						{
							IxtadorEllipticalArc ellipse = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorEllipticalArc;
							IxtadorPath result = JoinArcToPath(ellipse, second, flatness, ClosedPathAccess.None);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
					}
					else if (access == ClosedPathAccess.StartPoint)
					{
						IxtadorPath firstCopy = ReversePath(first);
						IList<Subpath> contoursOfFirst = firstCopy.Contours;
						if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline polyline = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
							IxtadorPath result = JoinPolylineToPath(polyline, second, flatness, direction, ClosedPathAccess.None);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
						else if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Ellipse)
						{
							IxtadorEllipticalArc ellipse = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorEllipticalArc;
							IxtadorPath result = JoinArcToPath(ellipse, second, flatness, ClosedPathAccess.None);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
					}
					// EndPoint and StartAndEndPoints keep the first path in its own direction
					// through CloneToIxtadorPath instead of ReversePath.
					if (access == ClosedPathAccess.EndPoint)
					{
						IxtadorPath firstCopy = first.CloneToIxtadorPath();
						IList<Subpath> contoursOfFirst = firstCopy.Contours;
						if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline polyline = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
							// EndPoint is passed to JoinPolylineToPath, which handles it like
							// None, while the ellipse branch below passes None directly.
							IxtadorPath result = JoinPolylineToPath(polyline, second, flatness, direction, ClosedPathAccess.EndPoint);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
						else if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Ellipse)
						{
							IxtadorEllipticalArc ellipse = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorEllipticalArc;
							IxtadorPath result = JoinArcToPath(ellipse, second, flatness, ClosedPathAccess.None);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
					}
					else if (access == ClosedPathAccess.StartAndEndPoints)
					{
						IxtadorPath firstCopy = first.CloneToIxtadorPath();
						IList<Subpath> contoursOfFirst = firstCopy.Contours;
						if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline polyline = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
							// StartAndEndPoints maps to StartPoint for both helpers, so the second
							// path is joined at its last contour via ReversePath.
							IxtadorPath result = JoinPolylineToPath(polyline, second, flatness, direction, ClosedPathAccess.StartPoint);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
						else if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Ellipse)
						{
							IxtadorEllipticalArc ellipse = firstCopy.Subpaths[contoursOfFirst.Count - 1] as IxtadorEllipticalArc;
							IxtadorPath result = JoinArcToPath(ellipse, second, flatness, ClosedPathAccess.StartPoint);
							if (result != null)
							{
								polygon = firstCopy.CloneToIxtadorPath();
								polygon.Contours.RemoveAt(contoursOfFirst.Count - 1);
								polygon.AddContours(result.Contours);
							}
						}
					}
				}
			}
			// Null is returned when either path is empty, when the last contour of the first path
			// is neither a polyline nor an ellipse, or when the helper join fails.
			return polygon;
		}

		/// <summary>
		/// Connects the end of the first path with the start of the second path.
		/// </summary>
		/// <param name="first">First path</param>
		/// <param name="second">Second path</param>
		/// <param name="option">Closing option</param>
		/// <returns>IxtadorPath is successful; else returns null</returns>
		private static IxtadorPath ConnectPaths(IxtadorPath first, IxtadorPath second, ClosingOption option)
		{
			// Only the Join, JoinStart and JoinEnd options build a result; any other option
			// returns null. The last contour of first and contour 0 of second are read without a
			// count check, so both paths need at least one contour.
			IxtadorPath polygon = null;
			IList<Subpath> contoursOfFirst = first.Contours;
			IList<Subpath> contoursOfSecond = second.Contours;
			// connection collects the two end points of a bridging line and is used only when
			// neither touching subpath is a polyline.
			List<IxtadorPoint> connection = new List<IxtadorPoint>();
			List<Subpath> contours = new List<Subpath>();
			if (option == ClosingOption.Join || option == ClosingOption.JoinStart || option == ClosingOption.JoinEnd)
			{
				// Both touching subpaths are polylines: merge them into one
				if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline && contoursOfSecond[0].SubpathType == SubpathType.Polyline)
				{
					IxtadorPolyline lastOfFirst = first.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
					IxtadorPolyline firstOfSecond = second.Subpaths[0] as IxtadorPolyline;
					// The vertices of second's first polyline are appended, through CloneToArray,
					// after those of first's last polyline, giving one polyline across the
					// junction.
					lastOfFirst.Vertices.AddRange(firstOfSecond.Vertices.CloneToArray());
					contoursOfFirst[contoursOfFirst.Count - 1].Add(lastOfFirst);
					// Contour 0 of second is dropped because its vertices now sit in first's last
					// polyline; keeping it would draw that stretch twice.
					contoursOfSecond.RemoveAt(0);
					contours.AddRange(contoursOfFirst);
					contours.AddRange(contoursOfSecond);
					polygon = new IxtadorPath();
					// Every branch starts the new path at first.StartPoint, since the connected
					// path always begins with first's contours.
					polygon.SetStartPoint(first.StartPoint.CloneToIxtadorPoint());
					polygon.AddContours(contours);
				}
				// Only the last subpath of the first path is a polyline: extend it to the second path
				else if (contoursOfFirst[contoursOfFirst.Count - 1].SubpathType == SubpathType.Polyline)
				{
					IxtadorPolyline lastOfFirst = first.Subpaths[contoursOfFirst.Count - 1] as IxtadorPolyline;
					// The start of second is appended as a final vertex, so the polyline runs on
					// to where second begins.
					lastOfFirst.Vertices.Add(second.StartPoint.CloneToIxtadorPoint());
					contoursOfFirst[contoursOfFirst.Count - 1].Add(lastOfFirst);
					contours.AddRange(contoursOfFirst);
					contours.AddRange(contoursOfSecond);
					polygon = new IxtadorPath();
					polygon.SetStartPoint(first.StartPoint.CloneToIxtadorPoint());
					polygon.AddContours(contours);
				}
				// Only the first subpath of the second path is a polyline: extend it to the first path
				else if (contoursOfSecond[0].SubpathType == SubpathType.Polyline)
				{
					IxtadorPolyline firstOfSecond = second.Subpaths[0] as IxtadorPolyline;
					// The end point of first's last contour becomes vertex 0, so second's polyline
					// now begins where first ends.
					firstOfSecond.Vertices.Insert(0, contoursOfFirst[contoursOfFirst.Count - 1].EndPoint.CloneToIxtadorPoint());
					contoursOfSecond[0].Add(firstOfSecond);
					contours.AddRange(contoursOfFirst);
					contours.AddRange(contoursOfSecond);
					polygon = new IxtadorPath();
					polygon.SetStartPoint(first.StartPoint.CloneToIxtadorPoint());
					polygon.AddContours(contours);
				}
				// Neither is a polyline: insert a connecting line
				else
				{
					// A two-point polyline from the end of first's last contour to second's start
					// is placed between the two contour lists.
					connection.Add(contoursOfFirst[contoursOfFirst.Count - 1].EndPoint.CloneToIxtadorPoint());
					connection.Add(second.StartPoint.CloneToIxtadorPoint());
					PolylineSubpath connectingLine = new PolylineSubpath(connection);
					contours.AddRange(contoursOfFirst);
					contours.Add(connectingLine);
					contours.AddRange(contoursOfSecond);
					polygon = new IxtadorPath();
					polygon.SetStartPoint(first.StartPoint.CloneToIxtadorPoint());
					polygon.AddContours(contours);
				}
			}
			return polygon;
		}

		/// <summary>
		/// Joins two elliptical arcs of the same ellipse that meet at their end points.
		/// </summary>
		/// <param name="first">First elliptical arc</param>
		/// <param name="second">Second elliptical arc</param>
		/// <param name="flatness">Flatness distance</param>
		/// <param name="access">Which end points to join</param>
		/// <returns>IxtadorEllipticalArc is successful; else returns null</returns>
		private static IxtadorEllipticalArc JoinArcs(IxtadorEllipticalArc first, IxtadorEllipticalArc second, float flatness, ClosedPathAccess access)
		{
			// Arcs join only when they have the same shape type and equal major and minor radii,
			// each compared by exact float equality; otherwise arc stays null.
			IxtadorEllipticalArc arc = null;
			float startAngleFirst = first.StartAngle;
			float startAngleSecond = second.StartAngle;
			// commonStartAngle is the end angle of second and is used only by the None branch; for
			// second start 90, sweep -45 it is 45.
			float commonStartAngle = second.StartAngle + second.SweepAngle;
			if (first.IxtadorShapeType == second.IxtadorShapeType && first.MajorRadius == second.MajorRadius && first.MinorRadius == second.MinorRadius)
			{
				// Each arc's end points are taken from GetPointOnArc at its start angle and at
				// start plus sweep. Two ends count as meeting when IxtadorMath.IsWithin accepts
				// their distance between 0 and flatness.
				IxtadorPoint startPointFirst = GetPointOnArc(first, first.StartAngle);
				IxtadorPoint startPointSecond = GetPointOnArc(second, second.StartAngle);
				IxtadorPoint endPointFirst = GetPointOnArc(first, first.StartAngle + first.SweepAngle);
				IxtadorPoint endPointSecond = GetPointOnArc(second, second.StartAngle + second.SweepAngle);
				if (access == ClosedPathAccess.None)
				{
					if (IxtadorMath.IsWithin(startPointFirst.DistanceTo(startPointSecond), 0f, flatness))
					{
						// Both arcs leave the shared start point, so they must turn opposite ways.
						// Example: first start 90, sweep 30 and second start 90, sweep -45 give
						// start 45, sweep 75. A zero sweep on either arc makes the product 0, so
						// such an arc never joins in any branch.
						if (first.SweepAngle * second.SweepAngle < 0f)
						{
							arc = first.CloneToIxtadorEllipticalArc();
							arc.SetStartAngle(commonStartAngle);
							arc.SetSweepAngle(first.SweepAngle - second.SweepAngle);
						}
					}
				}
				else if (access == ClosedPathAccess.StartPoint)
				{
					// The start of first meets the end of second, so both arcs must turn the same
					// way. Example: second start 0, sweep 40 and first start 40, sweep 50 give
					// start 0, sweep 90.
					if (IxtadorMath.IsWithin(startPointFirst.DistanceTo(endPointSecond), 0f, flatness))
					{
						if (first.SweepAngle * second.SweepAngle > 0f)
						{
							arc = first.CloneToIxtadorEllipticalArc();
							arc.SetStartAngle(startAngleSecond);
							arc.SetSweepAngle(second.SweepAngle + first.SweepAngle);
						}
					}
				}
				else if (access == ClosedPathAccess.EndPoint)
				{
					// The end of first meets the start of second. Example: first start 0, sweep 40
					// and second start 40, sweep 50 give start 0, sweep 90.
					if (IxtadorMath.IsWithin(endPointFirst.DistanceTo(startPointSecond), 0f, flatness))
					{
						if (first.SweepAngle * second.SweepAngle > 0f)
						{
							arc = first.CloneToIxtadorEllipticalArc();
							arc.SetStartAngle(startAngleFirst);
							arc.SetSweepAngle(first.SweepAngle + second.SweepAngle);
						}
					}
				}
				if (access == ClosedPathAccess.StartAndEndPoints)
				{
					// The end points meet, so the arcs must turn opposite ways. Example: first
					// start 0, sweep 60 and second start 90, sweep -30, which ends at 60, give
					// start 0, sweep 90, ending where second starts.
					if (IxtadorMath.IsWithin(endPointFirst.DistanceTo(endPointSecond), 0f, flatness))
					{
						if (first.SweepAngle * second.SweepAngle < 0f)
						{
							arc = first.CloneToIxtadorEllipticalArc();
							arc.SetStartAngle(startAngleFirst);
							arc.SetSweepAngle(first.SweepAngle - second.SweepAngle);
						}
					}
				}
				if (arc != null)
				{
					// A merged sweep above 360 in magnitude, such as 200 plus 200, is kept only if
					// it wraps onto its own start. The end point is compared with the point 0.1
					// past the start angle.
					if (IxtadorMath.GetAbsoluteValue(arc.SweepAngle) > 360f)
					{
						IxtadorPoint endPoint = GetPointOnArc(arc, arc.StartAngle + arc.SweepAngle);
						IxtadorPoint nearStartPoint = GetPointOnArc(arc, arc.StartAngle + 0.1f);
						// Example: a sweep of 360.1 ends at start plus 0.1, which matches the
						// near-start point, so the sweep is set to 0; a sweep of 400 ends at start
						// plus 40, fails the test, and arc becomes null.
						if (IxtadorMath.IsWithin(endPoint.DistanceTo(nearStartPoint), 0f, flatness))
						{
							arc.SetSweepAngle(0f);
							// The manipulator follows the arc's shape type, so the clockwise or
							// counter-clockwise setting is kept; other shape types keep their
							// manipulator.
							if (arc.IxtadorShapeType == IxtadorShapeType.ClockWiseEllipticalArc)
							{
								arc.SetManipulator(new IxtadorManipulator(IxtadorManipulatorType.ClockWiseEllipticalArc));
							}
							else if (arc.IxtadorShapeType == IxtadorShapeType.CounterClockWiseEllipticalArc)
							{
								arc.SetManipulator(new IxtadorManipulator(IxtadorManipulatorType.CounterClockWiseEllipticalArc));
							}
						}
						else
						{
							arc = null;
						}
					}
				}
			}
			// Null is returned on mismatched type or radii, ends that do not meet, wrong sweep
			// signs, or an over-360 sweep that does not wrap onto its start.
			return arc;
		}
		#endregion
	}
}
