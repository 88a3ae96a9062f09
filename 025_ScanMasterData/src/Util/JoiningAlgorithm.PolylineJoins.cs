/*
 * Joins an open polyline onto either a general path or a Bezier path, at the pair of ends the
 * caller names as closest, and returns the result as a path. The ShapesClosestType value picks
 * which end of each shape meets the other. The ClosingOption picks how the gap is bridged:
 * MakeItDiscontinuous keeps both facing end points, so the gap becomes a straight segment.
 * MakeItContinuous drops the polyline's facing vertex, so its neighbour connects straight to the
 * other shape's end. ExtendAndTrim goes to FindPathShapeOfPolylinePathExtendTrimOption for general
 * paths but is treated like MakeItDiscontinuous for Bezier paths.
 */
namespace ScanMaster.Data.Util
{
  public sealed partial class JoiningAlgorithm
  {
    // Join polyline(1) with path (2 or N) based on their closesttype. it will not check that closesttype is correct or not
    static Ixtador.Framework.Shapes.IxtadorShape JoinPolylineWithPath(Ixtador.Framework.Shapes.IxtadorPolyline polyline,
            Ixtador.Framework.Shapes.IxtadorPath path, JoiningAlgorithm.ShapesClosestType polyline1ToPathClosestType,
            float closingTolerance, Ixtador.Framework.Algorithms.ClosingOption option,
            JoinConflictDataInfo conflictDataInfo)
    {
      // Works on a clone of the path and cloned polyline vertices. The polyline's vertices are
      // spliced onto the path's first subpath when the polyline meets the path start, or onto its
      // last subpath when it meets the path end. They are reversed where needed so the vertex
      // facing the path sits next to the joint.
      var polylineVertices = polyline.Vertices;
      // Filled by a fresh CreateClone in every branch, so reversing or removing entries never
      // reorders the caller's polyline.
      System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> pointList;

      // Stays null when the path has no subpaths, the polyline has no vertices, or the closest
      // type or option matches none of the branches below. Callers receive that null.
      Ixtador.Framework.Shapes.IxtadorPath retPath = null;
      // Used only when the subpath at the joint is not a polyline. It collects the vertices of a
      // new polyline subpath that also contains the path's joint point.
      var tmpPolylineVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();

      // Both counts must be positive, because every branch below indexes SubpathList[0] or
      // SubpathList[Count - 1] and removes a polyline vertex.
      if (path.SubpathList.Count > 0 && polylineVertices.Count > 0)
      {
        // Both joint points are read from the input path before any clone is made. The path's end
        // is the end point of its last subpath.
        Ixtador.Framework.Shapes.IxtadorPoint pathStartPoint = path.StartPointOfPath;
        Ixtador.Framework.Shapes.IxtadorPoint pathEndPoint = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;

        // StartStart: the polyline's first vertex faces the path's start, so the polyline is
        // reversed and placed in front of the path.
        if (polyline1ToPathClosestType == JoiningAlgorithm.ShapesClosestType.StartStart)
        {
          // ExtendAndTrim is resolved entirely by FindPathShapeOfPolylinePathExtendTrimOption.
          // These calls are the only use of closingTolerance and conflictDataInfo. The
          // GapClosingTypeOfLineArc value passed mirrors the closest type.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
          {
            retPath = FindPathShapeOfPolylinePathExtendTrimOption(polyline, path, closingTolerance, conflictDataInfo, JoiningAlgorithm.GapClosingTypeOfLineArc.StartStart);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (retPath == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
          {
            // Discontinuous keeps every polyline vertex. Example: polyline A,B,C with A facing
            // path start P. The list is reversed to C,B,A, so the path becomes C,B,A,P,… and the
            // segment A–P bridges the gap.
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            // When the first subpath is already a polyline, the vertices are merged into it. The
            // result then has one polyline subpath at the front rather than two adjacent ones.
            if (retPath.SubpathList[0].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, 0);

              pointList.Reverse();
              subpathPolyline.Vertices.InsertRange(0, pointList);
              // SetShape stores the extended polyline back into the cloned path's first subpath.
              retPath.SubpathList[0].SetShape(subpathPolyline);
              // The start point must move to the new first vertex (C in the example). Otherwise
              // StartPointOfPath would still name P, which is now inside the subpath.
              retPath.StartPointOfPath = subpathPolyline.Vertices[0].Clone();
            }
            else
            {
              // The first subpath is some other type, so a new polyline subpath C,B,A,P is
              // inserted. It ends at P, exactly where the old first subpath begins.
              pointList.Reverse();
              tmpPolylineVertices.AddRange(pointList);
              tmpPolylineVertices.Add(pathStartPoint.Clone());

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Insert(0, subpathPolylineSubpath);

              retPath.StartPointOfPath = tmpPolylineVertices[0].Clone();
            }

          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            // Same placement as the discontinuous branch above, except that the facing polyline
            // vertex is removed before reversing.
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[0].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, 0);

              // MakeItContinuous drops the polyline vertex nearest the path. The path's own
              // start then stands in for it as the joint, so no separate gap segment is drawn.
              // With a single-vertex polyline, nothing is prepended.
              pointList.RemoveAt(0);

              pointList.Reverse();
              subpathPolyline.Vertices.InsertRange(0, pointList);
              retPath.SubpathList[0].SetShape(subpathPolyline);
              retPath.StartPointOfPath = subpathPolyline.Vertices[0].Clone();
            }
            else
            {
              // Example: A,B,C with A facing P becomes B,C, then C,B. The new subpath is C,B,P.
              // With a single-vertex polyline, the new subpath holds only P.
              pointList.RemoveAt(0);

              pointList.Reverse();
              tmpPolylineVertices.AddRange(pointList);
              tmpPolylineVertices.Add(pathStartPoint.Clone());

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Insert(0, subpathPolylineSubpath);

              retPath.StartPointOfPath = tmpPolylineVertices[0].Clone();
            }

          }

        }
        else if (polyline1ToPathClosestType == JoiningAlgorithm.ShapesClosestType.StartEnd)
        {
          // StartEnd: the polyline's first vertex faces the path's end. Its vertices keep their
          // order and go after the last subpath. StartPointOfPath is left as it is, because the
          // front of the path is not touched.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
          {
            retPath = FindPathShapeOfPolylinePathExtendTrimOption(polyline, path, closingTolerance, conflictDataInfo, JoiningAlgorithm.GapClosingTypeOfLineArc.StartEnd);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (retPath == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
          {
            // Example: polyline A,B,C and path end E. The path then ends …,E,A,B,C, and the
            // segment E–A bridges the gap.
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[retPath.SubpathList.Count - 1].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, retPath.SubpathList.Count - 1);


              // A polyline last subpath already ends at E, so appending A,B,C directly continues
              // it.
              subpathPolyline.Vertices.AddRange(pointList);
              retPath.SubpathList[retPath.SubpathList.Count - 1].SetShape(subpathPolyline);
            }
            else
            {
              // The new polyline subpath starts with a clone of E, so it joins the end of the old
              // last subpath.
              tmpPolylineVertices.Add(pathEndPoint.Clone());
              tmpPolylineVertices.AddRange(pointList);

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Add(subpathPolylineSubpath);
            }

          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[retPath.SubpathList.Count - 1].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, retPath.SubpathList.Count - 1);

              // Removing A (index 0, the vertex facing E) makes the path end …,E,B,C, so E
              // connects straight to B.
              pointList.RemoveAt(0);
              subpathPolyline.Vertices.AddRange(pointList);
              retPath.SubpathList[retPath.SubpathList.Count - 1].SetShape(subpathPolyline);
            }
            else
            {
              tmpPolylineVertices.Add(pathEndPoint.Clone());

              // Same removal as above. With a single-vertex polyline, the appended subpath holds
              // only E.
              pointList.RemoveAt(0);
              tmpPolylineVertices.AddRange(pointList);

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Add(subpathPolylineSubpath);
            }

          }

        }
        else if (polyline1ToPathClosestType == JoiningAlgorithm.ShapesClosestType.EndStart)
        {
          // EndStart: the polyline's last vertex faces the path's start. The vertices keep their
          // order and go in front, giving A,B,C,P,… with C–P as the bridge.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
          {
            retPath = FindPathShapeOfPolylinePathExtendTrimOption(polyline, path, closingTolerance, conflictDataInfo, JoiningAlgorithm.GapClosingTypeOfLineArc.EndStart);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (retPath == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[0].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, 0);


              subpathPolyline.Vertices.InsertRange(0, pointList);
              retPath.SubpathList[0].SetShape(subpathPolyline);
              // The path now starts at the polyline's first vertex A, so StartPointOfPath is
              // updated to match.
              retPath.StartPointOfPath = subpathPolyline.Vertices[0].Clone();
            }
            else
            {
              tmpPolylineVertices.AddRange(pointList);
              tmpPolylineVertices.Add(pathStartPoint.Clone());

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Insert(0, subpathPolylineSubpath);

              // The new polyline subpath A,B,C,P is inserted at index 0, and the path start
              // becomes A.
              retPath.StartPointOfPath = tmpPolylineVertices[0].Clone();
            }

          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[0].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, 0);

              // Here the facing vertex is the last one. Removing C gives A,B,P,…, so B connects
              // straight to the path start.
              pointList.RemoveAt(pointList.Count - 1);
              subpathPolyline.Vertices.InsertRange(0, pointList);
              retPath.SubpathList[0].SetShape(subpathPolyline);
              retPath.StartPointOfPath = subpathPolyline.Vertices[0].Clone();
            }
            else
            {
              // Same removal for the new-subpath case. The inserted subpath becomes A,B,P.
              pointList.RemoveAt(pointList.Count - 1);
              tmpPolylineVertices.AddRange(pointList);
              tmpPolylineVertices.Add(pathStartPoint.Clone());

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Insert(0, subpathPolylineSubpath);

              retPath.StartPointOfPath = tmpPolylineVertices[0].Clone();
            }

          }

        }
        else if (polyline1ToPathClosestType == JoiningAlgorithm.ShapesClosestType.EndEnd)
        {
          // EndEnd: the polyline's last vertex faces the path's end. The vertices are reversed so
          // that C follows E, giving …,E,C,B,A.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim)
          {
            retPath = FindPathShapeOfPolylinePathExtendTrimOption(polyline, path, closingTolerance, conflictDataInfo, JoiningAlgorithm.GapClosingTypeOfLineArc.EndEnd);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous || (retPath == null && option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim))
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[retPath.SubpathList.Count - 1].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, retPath.SubpathList.Count - 1);

              // Reversing puts the facing vertex C first, so appending continues the last polyline
              // subpath from E to C.
              pointList.Reverse();
              subpathPolyline.Vertices.AddRange(pointList);
              retPath.SubpathList[retPath.SubpathList.Count - 1].SetShape(subpathPolyline);
            }
            else
            {
              // The new subpath is E,C,B,A. Its first point matches the end of the old last
              // subpath.
              tmpPolylineVertices.Add(pathEndPoint.Clone());
              pointList.Reverse();
              tmpPolylineVertices.AddRange(pointList);

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Add(subpathPolylineSubpath);
            }
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();
            pointList = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            if (retPath.SubpathList[retPath.SubpathList.Count - 1].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
            {
              Ixtador.Framework.Shapes.IxtadorPolyline subpathPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)FindShapeOfSubPath(retPath, retPath.SubpathList.Count - 1);

              // C is removed before reversing. Removing after reversing would drop A, the far end,
              // instead. The result is …,E,B,A.
              pointList.RemoveAt(pointList.Count - 1);
              pointList.Reverse();
              subpathPolyline.Vertices.AddRange(pointList);
              retPath.SubpathList[retPath.SubpathList.Count - 1].SetShape(subpathPolyline);
            }
            else
            {
              tmpPolylineVertices.Add(pathEndPoint.Clone());
              // Same order of steps for the new-subpath case. The appended subpath becomes E,B,A.
              pointList.RemoveAt(pointList.Count - 1);
              pointList.Reverse();
              tmpPolylineVertices.AddRange(pointList);

              var subpathPolylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(tmpPolylineVertices);
              retPath.SubpathList.Add(subpathPolylineSubpath);
            }
          }

        }

      }

      // Returns the joined clone, or null when the guard or the branch selection failed.
      return retPath;
    }

    // Join polyline(1) with bezier path(2 or N) based on their closesttype. it will not check that closesttype is correct or not
    static Ixtador.Framework.Shapes.IxtadorShape JoinPolylineWithBezierPath(Ixtador.Framework.Shapes.IxtadorPolyline polyline,
      Ixtador.Framework.Shapes.IxtadorBezierPath bezierpath, JoiningAlgorithm.ShapesClosestType polyline1ToBezierPathClosestType,
      Ixtador.Framework.Algorithms.ClosingOption option, JoinConflictDataInfo conflictDataInfo)
    {
      // Unlike the general-path join, the result is a new path assembled from scratch. It holds
      // one polyline subpath plus one Bezier subpath per control-point group, and it stays null if
      // the guard fails or no branch matches.
      Ixtador.Framework.Shapes.IxtadorPath retPath = null;
      // The loops below read these as start, tangent, tangent, end for each segment. Each
      // segment's end point is also the next segment's start.
      var bezierPathVertices = bezierpath.ControlPoints;
      var polylineVertices = polyline.Vertices;
      // The guard needs only one control point. With fewer than four, the loops build no Bezier
      // subpath and the result is just the polyline subpath.
      if (bezierPathVertices.Count > 0 && polylineVertices.Count > 0)
      {
        // Replaced by a fresh CreateClone in every branch before it is reordered or trimmed.
        var polylinevertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();

        if (polyline1ToBezierPathClosestType == JoiningAlgorithm.ShapesClosestType.StartStart)
        {
          // This join has no extend-and-trim step, so ExtendAndTrim produces the same result as
          // MakeItDiscontinuous.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim || option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous)
          {
            // ShapeFactory returns a general shape, which is cast to a path so subpaths can be
            // added.
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            // Example: polyline A,B,C with A facing the first control point Q0. Reversing gives
            // C,B,A, and the polyline subpath becomes C,B,A,Q0.
            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            polylinevertices.Reverse();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.AddRange(polylinevertices);
            mergedVertices.Add(bezierPathVertices[0].Clone());
            // The polyline subpath comes first here, so the path starts at the polyline's far end
            // C.
            retPath.StartPointOfPath = mergedVertices[0].Clone();

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);

            // Steps of three over overlapping groups of four. With 7 control points, i = 0 gives
            // points 0–3 and i = 3 gives points 3–6. The loop stops at i = 6, because 6 < 4 is
            // false.
            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            // The facing vertex A is removed before reversing. The polyline subpath becomes
            // C,B,Q0, so B connects straight to the curve.
            polylinevertices.RemoveAt(0);
            polylinevertices.Reverse();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.AddRange(polylinevertices);
            mergedVertices.Add(bezierPathVertices[0].Clone());
            retPath.StartPointOfPath = mergedVertices[0].Clone();

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }
          }
        }
        else if (polyline1ToBezierPathClosestType == JoiningAlgorithm.ShapesClosestType.StartEnd)
        {
          // StartEnd: the polyline's first vertex faces the last control point. The Bezier
          // subpaths are added first and the polyline is appended after them.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim || option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }

            // The path starts at the first control point Q0, because the curve now leads.
            retPath.StartPointOfPath = bezierPathVertices[0].Clone();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            // The polyline subpath starts at the last control point Qn, the end of the final
            // Bezier segment. With A,B,C it becomes Qn,A,B,C.
            mergedVertices.Add(bezierPathVertices[bezierPathVertices.Count - 1].Clone());

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            mergedVertices.AddRange(polylinevertices);

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }

            retPath.StartPointOfPath = bezierPathVertices[0].Clone();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.Add(bezierPathVertices[bezierPathVertices.Count - 1].Clone());

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            // Removing A, the facing vertex, gives Qn,B,C.
            polylinevertices.RemoveAt(0);
            mergedVertices.AddRange(polylinevertices);

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);
          }

        }
        else if (polyline1ToBezierPathClosestType == JoiningAlgorithm.ShapesClosestType.EndStart)
        {
          // EndStart: the polyline's last vertex faces Q0. The vertices keep their order, giving
          // A,B,C,Q0, followed by the Bezier subpaths.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim || option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.AddRange(polylinevertices);
            mergedVertices.Add(bezierPathVertices[0].Clone());
            // The path starts at the polyline's first vertex A.
            retPath.StartPointOfPath = mergedVertices[0].Clone();

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            // The facing vertex is the last one here. Removing C gives A,B,Q0.
            polylinevertices.RemoveAt(polylinevertices.Count - 1);

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.AddRange(polylinevertices);
            mergedVertices.Add(bezierPathVertices[0].Clone());
            retPath.StartPointOfPath = mergedVertices[0].Clone();

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }
          }
        }
        else if (polyline1ToBezierPathClosestType == JoiningAlgorithm.ShapesClosestType.EndEnd)
        {
          // EndEnd: the polyline's last vertex faces Qn. The curve goes first, then the reversed
          // polyline: Qn,C,B,A.
          if (option == Ixtador.Framework.Algorithms.ClosingOption.ExtendAndTrim || option == Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }

            // The path starts at Q0, because the Bezier subpaths lead.
            retPath.StartPointOfPath = bezierPathVertices[0].Clone();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.Add(bezierPathVertices[bezierPathVertices.Count - 1].Clone());

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);
            polylinevertices.Reverse();
            mergedVertices.AddRange(polylinevertices);

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);
          }
          else if (option == Ixtador.Framework.Algorithms.ClosingOption.MakeItContinuous)
          {
            retPath = (Ixtador.Framework.Shapes.IxtadorPath)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Path);

            for (int i = 0; i < bezierPathVertices.Count - 3; i = i + 3)
            {
              var mergedStartPoint = bezierPathVertices[i];
              var mergedStartTangent = bezierPathVertices[i + 1];
              var mergedEndTangent = bezierPathVertices[i + 2];
              var mergedEndPoint = bezierPathVertices[i + 3];

              var bezierSubpath = new Ixtador.Framework.Shapes.BezierSubpath(mergedStartPoint, mergedStartTangent, mergedEndTangent, mergedEndPoint);
              retPath.SubpathList.Add(bezierSubpath);
            }

            retPath.StartPointOfPath = bezierPathVertices[0].Clone();

            var mergedVertices = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint>();
            mergedVertices.Add(bezierPathVertices[bezierPathVertices.Count - 1].Clone());

            polylinevertices = Ixtador.Framework.Util.PointUtil.CreateClone(polylineVertices);

            // C is removed before reversing, so the far end A survives. The result is Qn,B,A.
            polylinevertices.RemoveAt(polylinevertices.Count - 1);

            polylinevertices.Reverse();
            mergedVertices.AddRange(polylinevertices);

            var polylineSubpath = new Ixtador.Framework.Shapes.PolylineSubpath(mergedVertices);
            retPath.SubpathList.Add(polylineSubpath);
          }
        }
      }

      // Returns the assembled path, or null when the guard or the branch selection failed.
      return retPath;
    }
  }
}
