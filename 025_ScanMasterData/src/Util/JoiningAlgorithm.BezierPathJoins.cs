/*
 * Joins a Bézier path end-to-end with another open shape and returns one new path whose subpath
 * list runs through both shapes. Each join method reads which pair of end points lie closest (the
 * ShapesClosestType). It then orients the pieces so the joined ends meet in the middle and builds
 * the result from cloned subpaths, using GetBezierSubPathListOfBezierPathShape to turn each Bézier
 * into subpaths. ExtendAndTrim and MakeItDiscontinuous close the gap between the two ends with a
 * straight polyline segment, while MakeItContinuous moves one Bézier end point onto the other
 * shape's end instead. The elliptical-arc method only picks the join method that matches the other
 * shape's type.
 */
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Util
{
	/// <summary>
	/// Class to keep   and join method of shape and subpaths
	/// </summary>
	public sealed partial class JoiningAlgorithm
	{
		#region JoinWithPathPrivateMethods

		/// <summary>
		/// Builds a new path from a Bézier path and an existing path. The Bézier goes before the
		/// path when it is near the path's start and after it when it is near the path's end.
		/// Returns null when the path has no subpaths, when the Bézier has no control points, or
		/// when the closest type and option match none of the branches below. StartPointOfPath of
		/// the result is set to whichever end stays free, so the combined subpaths read on from
		/// that point.
		/// </summary>
		private static IxtadorShape JoinBezierPathWithPath(IxtadorBezierPath bezierPath, IxtadorPath path, ShapesClosestType bezierPathToPathClosestType, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
		{
			// The first and last control points serve as the Bézier's two end points throughout
			// this method.
			IList<IxtadorPoint> bezCntrlPtsList = bezierPath.ControlPoints;

			IxtadorPath retUnifiedShape = null;
			List<IxtadorPoint> joinPointList = new List<IxtadorPoint>();

			// This guard keeps the index 0 and Count - 1 lookups below from failing on empty
			// lists.
			if (path.SubpathList.Count > 0 && bezCntrlPtsList.Count > 0)
			{
				IxtadorPoint bezierPathStartPoint = bezCntrlPtsList[0];
				IxtadorPoint bezierPathEndPoint = bezCntrlPtsList[bezCntrlPtsList.Count - 1];

				IxtadorPoint pathStartPoint = path.StartPointOfPath;
				// The path's end is the end point of its last subpath, while its start is the
				// path's own StartPointOfPath.
				IxtadorPoint pathEndPoint = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;
				List<Subpath> retSplList = new List<Subpath>();
				// Each subpath is cloned into a separate list, so the inserts and appends below
				// act on this list rather than on path.SubpathList.
				for (int iIndex = 0; iIndex < path.SubpathList.Count; iIndex++)
				{
					retSplList.Add(path.SubpathList[iIndex].Clone());
				}
				// The Bézier start is nearest the path start, so the Bézier must run backwards
				// into the path. It comes first, reversed, and its original end becomes the start
				// of the result.
				if (bezierPathToPathClosestType == ShapesClosestType.StartStart)
				{
					// ExtendAndTrim and MakeItDiscontinuous are handled the same way here: the gap
					// gets a straight segment and no end point of either shape is moved.
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        // The reversed Bézier runs from its original end to its original start,
                        // which matches the StartPointOfPath set further down.
                        clonedBezierPath = GetReversedBezierPath(bezierPath);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);

                        // When the path already begins with a polyline, the gap becomes an extra
                        // first vertex of that polyline instead of a separate two-point subpath.
                        // Example: control points B0..B3 and a first polyline P0, P1, P2 give the
                        // reversed Bézier B3 to B0, then the polyline B0, P0, P1, P2, with the
                        // path starting at B3.
                        if (path.SubpathList[0].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)FindShapeOfSubPath(path, 0);
							// A clone of the Bézier start is inserted, not the control point
							// object itself.
							ixtadorPolyline.Vertices.Insert(0, bezierPathStartPoint.Clone());
							retSplList[0].SetShape(ixtadorPolyline);
							// The Bézier subpaths are inserted only after SetShape, because index
							// 0 must still address the path's own first subpath when the edited
							// polyline is stored.
							retSplList.InsertRange(0, ixtadorBezierSubpathList);
						}
						else
						{
							// Otherwise a two-point polyline from the Bézier start to the path
							// start goes in at the front. The Bézier subpaths are then inserted
							// ahead of it, giving Bézier, bridge, path.
							joinPointList.Add(bezierPathStartPoint.Clone());
							joinPointList.Add(pathStartPoint.Clone());
							PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
							retSplList.Insert(0, plSpl);
							retSplList.InsertRange(0, ixtadorBezierSubpathList);
						}
						// The free end of the Bézier, its original last control point, becomes the
						// start of the combined path.
						retUnifiedShape.StartPointOfPath = bezierPathEndPoint.Clone();
						retUnifiedShape.AddSubpaths(retSplList);
					}
					else if (option == ClosingOption.MakeItContinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = GetReversedBezierPath(bezierPath);
                        // No bridge is added here. The reversed copy's last control point, which
                        // is the Bézier's original start, is overwritten with the path start, so
                        // the curve ends exactly where the path begins.
                        clonedBezierPath.ControlPoints[clonedBezierPath.ControlPoints.Count - 1].Copy(pathStartPoint);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.InsertRange(0, ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPathEndPoint.Clone();
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
				}
				else if (bezierPathToPathClosestType == ShapesClosestType.StartEnd)
				{
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        // This mirrors the StartStart case at the other end. A trailing polyline
                        // gets the Bézier start appended as its last vertex. The edited polyline
                        // is stored at the last index before the Bézier subpaths are appended, so
                        // that index still refers to the path's own subpath.
                        if (path.SubpathList[path.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)FindShapeOfSubPath(path, path.SubpathList.Count - 1);
							ixtadorPolyline.Vertices.Add(bezierPathStartPoint.Clone());
							retSplList[retSplList.Count - 1].SetShape(ixtadorPolyline);
							retSplList.AddRange(ixtadorBezierSubpathList);
						}
						else
						{
							// Without a trailing polyline, a two-point bridge from the path end to
							// the Bézier start is appended, and the Bézier subpaths follow it.
							joinPointList.Add(pathEndPoint.Clone());
							joinPointList.Add(bezierPathStartPoint.Clone());
							PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
							retSplList.Add(plSpl);
							retSplList.AddRange(ixtadorBezierSubpathList);
						}
						// The path's own start stays the start of the result, because the Bézier
						// is appended after the path.
						retUnifiedShape.StartPointOfPath = pathStartPoint.Clone();
						retUnifiedShape.AddSubpaths(retSplList);
					}
					else if (option == ClosingOption.MakeItContinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath.Clone();
                        // The copy's first control point is moved onto the path end, so the
                        // appended curve starts where the path stops.
                        clonedBezierPath.ControlPoints[0].Copy(pathEndPoint);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = pathStartPoint.Clone();
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
				}
				else if (bezierPathToPathClosestType == ShapesClosestType.EndStart)
				{
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);

                        // A leading polyline gets the Bézier end inserted as vertex 0. Otherwise a
                        // two-point bridge from the Bézier end to the path start goes first. In
                        // both cases the Bézier subpaths are then inserted ahead of everything.
                        if (path.SubpathList[0].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)FindShapeOfSubPath(path, 0);
							ixtadorPolyline.Vertices.Insert(0, bezierPathEndPoint.Clone());
							retSplList[0].SetShape(ixtadorPolyline);
							retSplList.InsertRange(0, ixtadorBezierSubpathList);
						}
						else
						{
							joinPointList.Add(bezierPathEndPoint.Clone());
							joinPointList.Add(pathStartPoint.Clone());
							PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
							retSplList.Insert(0, plSpl);
							retSplList.InsertRange(0, ixtadorBezierSubpathList);
						}
						retUnifiedShape.StartPointOfPath = bezierPathStartPoint.Clone();
						retUnifiedShape.AddSubpaths(retSplList);
					}
					else if (option == ClosingOption.MakeItContinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        clonedBezierPath.ControlPoints[clonedBezierPath.ControlPoints.Count - 1].Copy(pathStartPoint);
                        retSplList.InsertRange(0, ixtadorBezierSubpathList);
                        retUnifiedShape.StartPointOfPath = bezierPathStartPoint.Clone();
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
				}
				else if (bezierPathToPathClosestType == ShapesClosestType.EndEnd)
				{
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = GetReversedBezierPath(bezierPath);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);

                        // A trailing polyline is extended to the Bézier end. Otherwise a bridge
                        // from the path end to the Bézier end is appended, followed by the
                        // reversed Bézier subpaths.
                        if (path.SubpathList[path.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
						{
							IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)FindShapeOfSubPath(path, path.SubpathList.Count - 1);
							ixtadorPolyline.Vertices.Add(bezierPathEndPoint.Clone());
							retSplList[retSplList.Count - 1].SetShape(ixtadorPolyline);
							retSplList.AddRange(ixtadorBezierSubpathList);
						}
						else
						{
							joinPointList.Add(pathEndPoint.Clone());
							joinPointList.Add(bezierPathEndPoint.Clone());
							PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
							retSplList.Add(plSpl);
							retSplList.AddRange(ixtadorBezierSubpathList);
						}
						// The result starts at the path's start, since both additions are appended
						// after the path.
						retUnifiedShape.StartPointOfPath = pathStartPoint.Clone();
						retUnifiedShape.AddSubpaths(retSplList);
					}
					else if (option == ClosingOption.MakeItContinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = GetReversedBezierPath(bezierPath);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        clonedBezierPath.ControlPoints[0].Copy(pathEndPoint);
                        retSplList.AddRange(ixtadorBezierSubpathList);
                        retUnifiedShape.StartPointOfPath = pathStartPoint.Clone();
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
				}
			}
			// Null here means the inputs were empty or no pair of closest type and option matched.
			return retUnifiedShape;
        }

		/// <summary>
		/// Joins two Bézier paths into one new path made of cloned, and where needed reversed,
		/// Bézier subpaths around the joined ends. A two-point bridge sits between the two curves
		/// unless MakeItContinuous is chosen. Returns null if either Bézier has no control points
		/// or no branch matches. Unlike the path join there is no polyline to extend, so the
		/// discontinuous options always add a separate bridge subpath.
		/// </summary>
		private static IxtadorShape JoinBezierPathWithBezierpath(IxtadorBezierPath bezierPath1, IxtadorBezierPath bezierPath2, ShapesClosestType bezierPath1ToBezierPath2ClosestType, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
		{
			IxtadorPath retUnifiedShape = null;
			IList<IxtadorPoint> bezCntrlPtsList1 = bezierPath1.ControlPoints;
			IList<IxtadorPoint> bezCntrlPtsList2 = bezierPath2.ControlPoints;

			// This guard protects the reads of the first and last control points below.
			if (bezCntrlPtsList1.Count > 0 && bezCntrlPtsList2.Count > 0)
			{
				IxtadorPoint bezierPath1StartPoint = bezCntrlPtsList1[0];
				IxtadorPoint bezierPath1EndPoint = bezCntrlPtsList1[bezCntrlPtsList1.Count - 1];

				IxtadorPoint bezierPath2StartPoint = bezCntrlPtsList2[0];
				IxtadorPoint bezierPath2EndPoint = bezCntrlPtsList2[bezCntrlPtsList2.Count - 1];

				List<IxtadorPoint> joinPointList = new List<IxtadorPoint>();
				List<Subpath> retSplList = new List<Subpath>();

				// Both starts are closest. The first Bézier is reversed so it ends at its original
				// start, then comes the bridge, then the second Bézier forwards. Example: A0..A3
				// and C0..C3 give A3 to A0, a bridge from A0 to C0, then C0 to C3, and the result
				// starts at A3.
				if (bezierPath1ToBezierPath2ClosestType == ShapesClosestType.StartStart)
				{
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = GetReversedBezierPath(bezierPath1);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        joinPointList.Add(bezierPath1StartPoint.Clone());
                        joinPointList.Add(bezierPath2StartPoint.Clone());
                        PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
                        retSplList.Add(plSpl);

                        clonedBezierPath = (IxtadorBezierPath)bezierPath2.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        // The result starts at the first Bézier's original end, which is the free
                        // end of its reversed copy.
                        retUnifiedShape.StartPointOfPath = bezierPath1EndPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        IxtadorBezierPath clonedBezierPath2;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = GetReversedBezierPath(bezierPath1);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        clonedBezierPath2 = (IxtadorBezierPath)bezierPath2.Clone();
                        // The second copy's first control point is overwritten with the reversed
                        // first Bézier's last point, its original start. The two curves then share
                        // that point and need no bridge.
                        clonedBezierPath2.ControlPoints[0].Copy(clonedBezierPath.ControlPoints[clonedBezierPath.ControlPoints.Count - 1]);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath2);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPath1EndPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                }
                else if (bezierPath1ToBezierPath2ClosestType == ShapesClosestType.StartEnd)
				{
					// The second Bézier's end is closest to the first Bézier's start. So the
					// second Bézier goes first and unreversed, then the bridge from its end to the
					// first Bézier's start, then the first Bézier.
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath2.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        joinPointList.Add(bezierPath2EndPoint.Clone());
                        joinPointList.Add(bezierPath1StartPoint.Clone());
                        PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
                        retSplList.Add(plSpl);

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        // The second Bézier's start is the free end here, so it becomes the start
                        // of the result.
                        retUnifiedShape.StartPointOfPath = bezierPath2StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        IxtadorBezierPath clonedBezierPath2;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath2 = (IxtadorBezierPath)bezierPath2.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath2);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        // The first Bézier's copy has its starting control point moved onto the
                        // second copy's last point, so the curves meet without a bridge.
                        clonedBezierPath.ControlPoints[0].Copy(clonedBezierPath2.ControlPoints[clonedBezierPath2.ControlPoints.Count - 1]);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPath2StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                }
                else if (bezierPath1ToBezierPath2ClosestType == ShapesClosestType.EndStart)
				{
					// The first Bézier's end is closest to the second's start. Both keep their
					// direction, in the order first Bézier, bridge, second Bézier.
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        joinPointList.Add(bezierPath1EndPoint.Clone());
                        joinPointList.Add(bezierPath2StartPoint.Clone());
                        PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
                        retSplList.Add(plSpl);

                        clonedBezierPath = (IxtadorBezierPath)bezierPath2.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);
                        // The first Bézier's start is the free end of this layout, so the result
                        // begins there.
                        retUnifiedShape.StartPointOfPath = bezierPath1StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        IxtadorBezierPath clonedBezierPath2;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        clonedBezierPath2 = (IxtadorBezierPath)bezierPath2.Clone();
                        // The second copy's start is moved onto the first copy's last control
                        // point, so the second curve begins where the first ends.
                        clonedBezierPath2.ControlPoints[0].Copy(clonedBezierPath.ControlPoints[clonedBezierPath.ControlPoints.Count - 1]);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath2);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPath1StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                }
                else if (bezierPath1ToBezierPath2ClosestType == ShapesClosestType.EndEnd)
				{
					// The two end points are closest. The first Bézier runs forwards and the
					// second is reversed, so the join sits between their original ends and the
					// result runs from the first's start to the second's start.
					if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous)
					{
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        joinPointList.Add(bezierPath1EndPoint.Clone());
                        joinPointList.Add(bezierPath2EndPoint.Clone());
                        PolylineSubpath plSpl = new PolylineSubpath(joinPointList);
                        retSplList.Add(plSpl);

                        // The second Bézier is reversed so that, after the bridge from the first
                        // end to the second end, it continues from its original end back to its
                        // original start.
                        clonedBezierPath = GetReversedBezierPath(bezierPath2);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPath1StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        retUnifiedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        IxtadorBezierPath clonedBezierPath;
                        IxtadorBezierPath clonedBezierPath2;
                        List<Subpath> ixtadorBezierSubpathList;

                        clonedBezierPath = (IxtadorBezierPath)bezierPath1.Clone();
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        clonedBezierPath2 = GetReversedBezierPath(bezierPath2);
                        // The reversed second copy begins at the second Bézier's original end.
                        // That point is overwritten with the first copy's last control point so
                        // the curves touch.
                        clonedBezierPath2.ControlPoints[0].Copy(clonedBezierPath.ControlPoints[clonedBezierPath.ControlPoints.Count - 1]);
                        ixtadorBezierSubpathList = GetBezierSubPathListOfBezierPathShape(clonedBezierPath2);
                        retSplList.AddRange(ixtadorBezierSubpathList);

                        retUnifiedShape.StartPointOfPath = bezierPath1StartPoint;
                        retUnifiedShape.AddSubpaths(retSplList);
                    }
                }
            }
			// Null for empty control point lists or when no branch matched.
			return retUnifiedShape;
		}

		/// <summary>
		/// Sends an elliptical-arc join to the method written for the other shape's type. The line
		/// and polyline joins take the other shape first and the arc second. For those two, the
		/// closest type goes through GetReversedTypeOfTheShapeClosestType so it describes the same
		/// ends in that order. The arc-first methods receive it unchanged.
		/// </summary>
		private static IxtadorShape JoinEllipticalArcWithShape(IxtadorEllipticalArc ellipticalArc, IxtadorShape shape, ShapesClosestType arcToShapeClosestType, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
		{
			switch (shape.ShapeType)
			{
				case IxtadorShapeType.Line:
					// Example: an arc whose end is closest to a line's start is EndStart here, and
					// the line join receives the reversed form of that value.
					return JoinLineWithEllipticalArc((IxtadorLine)shape, ellipticalArc, GetReversedTypeOfTheShapeClosestType(arcToShapeClosestType), closingTolerance, option, conflictDataInfo);
				case IxtadorShapeType.Polyline:
					return JoinPolylineWithEllipticalArc((IxtadorPolyline)shape, ellipticalArc, GetReversedTypeOfTheShapeClosestType(arcToShapeClosestType), closingTolerance, option, conflictDataInfo);
				case IxtadorShapeType.EllipticalArc:
					return JoinEllipticalArcWithEllipticalArc(ellipticalArc, (IxtadorEllipticalArc)shape, arcToShapeClosestType, closingTolerance, option, conflictDataInfo);
				case IxtadorShapeType.BezierPath:
					// The Bézier join takes no closing tolerance, so closingTolerance is not
					// passed on in this case.
					return JoinEllipticalArcWithBezierPath(ellipticalArc, (IxtadorBezierPath)shape, arcToShapeClosestType, option, conflictDataInfo);
				case IxtadorShapeType.Path:
					return JoinEllipticalArcWithPath(ellipticalArc, (IxtadorPath)shape, arcToShapeClosestType, closingTolerance, option, conflictDataInfo);
				// Any other shape type has no join with an arc here, and the result is null.
				default:
					return null;
			}
		}

		#endregion
	}
}
