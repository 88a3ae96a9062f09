using System;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{

  /// <summary>
  /// <para>The connecting of patches is performed by a gap closer. A gap closer is based on a geometry operation. It is an algorithm that returns a geometry shape object that can
  /// connect two other geometry shape objects, based on the provided closing constraints. Operation shows an example of the connection between two rectangles and the resulting connection shape. It also shows gap closer's constraints. In the example, gap closer will return another rectangle that can connect the two patches, but with the constraint that the gap rectangle has to have the same width as well as the exact side orientation as the two rectangles that are being connected.</para>
  /// <para>Closing constraints define the connection conditions according to specific application needs. With Gap Closer Elevation Info the hard surfaces can be taken into account or not. ClosingOption specifies if bounding rectangle and/or points dimensions will be used.</para>
  /// </summary>
  public sealed partial class GapCloser
  {

    /// <summary>
    /// Builds one path that joins an elliptical arc and a spline, with a straight polyline piece
    /// bridging the chosen ends. The spline is tessellated first and rebuilt as cubic Bezier
    /// subpaths from groups of four points. Returns null when the spline has fewer than two
    /// tessellated points or the constraint is not one of the four arc/spline cases handled here.
    /// </summary>
    private static IxtadorShape GetConnectionForEllipticalArcAndSplinePath(IxtadorEllipticalArc Arc, IxtadorBezierPath Spline, ClosingConstraints ConnectionConstraints, ClosingOption ConstraintsOption, GapCloserElevationInfo ClosingElevationInfo)
    {

      IxtadorPath path = null;

      // The tessellated points are read four at a time as cubic Bezier control points, so the
      // rebuilt spline depends on this list keeping that grouping.
      IList<IxtadorPoint> splinepath = Spline.GetTessallatedPoints();
      List<IxtadorPoint> polyline;
      // Both arc ends are computed up front at the arc center's elevation. Every branch joins its
      // polyline bridge to one of them.
      IxtadorPoint arcfirstPoint = GetPointAlongEllipticalArc(Arc, Arc.StartAngle);
      IxtadorPoint arclastPoint = GetPointAlongEllipticalArc(Arc, Arc.StartAngle + Arc.SweepAngle);
      // With fewer than two points there is no end to connect, so path stays null and null is
      // returned.
      if (splinepath.Count > 1)
      {
        List<IxtadorPoint> temp = new List<IxtadorPoint>();

        if (ConnectionConstraints == ClosingConstraints.ArcFirstPointSplineFirstPoint)
        {
          if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
              ConstraintsOption == ClosingOption.UsePointsDimensions ||
              ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            polyline = new List<IxtadorPoint>(splinepath);

            EllipticalArcSubpath arcpath;
            // reverse it
            polyline.Reverse();
            // Groups advance by three, so neighbouring Bezier groups share the point at i + 3 as
            // end and next start. With 7 points the groups are 0-3 and 3-6.
            for (int i = 0; i < polyline.Count - 3; i = i + 3)
            {
              IxtadorPoint p1 = polyline[i];
              IxtadorPoint p2 = polyline[i + 1];
              IxtadorPoint p3 = polyline[i + 2];
              IxtadorPoint p4 = polyline[i + 3];

              BezierSubpath bezierpath = SubpathServices.CreateBezierSubpath(p1, p2, p3, p4);
              PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), bezierpath);
            }

            // The start point is taken from the reversed list, so the path begins at the spline
            // end away from the arc.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(polyline[0]));

            // combining points back without repeating the first and last points of the spline
            temp.Add(PointServices.ClonePoint(polyline[polyline.Count - 1]));
            // The bridge runs from the spline's far point to the arc's start, so the arc subpath
            // that follows continues from where the bridge ends.
            temp.Add(PointServices.ClonePoint(arcfirstPoint));

            PolylineSubpath polylinepath2 = SubpathServices.CreatePolylineSubpath(temp);
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), polylinepath2);
            // A clone is added so the caller's arc is not tied to the new path.
            arcpath = SubpathServices.CreateEllipticalArcSubpath((IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(Arc));
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), arcpath);
          }
        }
        else if (ConnectionConstraints == ClosingConstraints.ArcLastPointSplineLastPoint)
        {
          if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
              ConstraintsOption == ClosingOption.UsePointsDimensions ||
              ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            polyline = new List<IxtadorPoint>(splinepath);

            // Groups advance by four here, so groups do not share points. With 10 points the
            // groups start at 0 and 4, and i = 8 stops the loop because 8 < 7 is false.
            int i = 0;
            while (i < polyline.Count - 3)
            {

              IxtadorPoint p1 = polyline[i];
              IxtadorPoint p2 = polyline[i + 1];
              IxtadorPoint p3 = polyline[i + 2];
              IxtadorPoint p4 = polyline[i + 3];

              BezierSubpath bezierpath = SubpathServices.CreateBezierSubpath(p1, p2, p3, p4);
              PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), bezierpath);
              i = i + 4;
            }
            // The path starts at the first spline point, so the spline subpaths come first and the
            // bridge and arc follow.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(polyline[0]));

            // combining points back without repeating the first and last points of the spline
            temp.Add(PointServices.ClonePoint(polyline[polyline.Count - 1]));
            temp.Add(PointServices.ClonePoint(arcfirstPoint));
            PolylineSubpath polylinepath2 = SubpathServices.CreatePolylineSubpath(temp);

            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), polylinepath2);

            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(Arc);
            EllipticalArcSubpath arcpath = SubpathServices.CreateEllipticalArcSubpath(arc);
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), arcpath);
          }
        }
        else if (ConnectionConstraints == ClosingConstraints.SplineFirstPointArcFirstPoint)
        {
          if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
              ConstraintsOption == ClosingOption.UsePointsDimensions ||
              ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
          {
            // In this order the arc comes first, then a bridge from the arc's end to the spline's
            // first point, then the spline in its own direction.
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);

            // The path starts at the arc's start point because the arc subpath is the first piece
            // added.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(arcfirstPoint));
            EllipticalArcSubpath arcpath = SubpathServices.CreateEllipticalArcSubpath((IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(Arc));
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), arcpath);

            polyline = new List<IxtadorPoint>(splinepath);
            // combining points back without repeating the first and last points of the spline

            temp.Add(PointServices.ClonePoint(arclastPoint));
            temp.Add(PointServices.ClonePoint(polyline[0]));
            PolylineSubpath polylinepath2 = SubpathServices.CreatePolylineSubpath(temp);
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), polylinepath2);

            int i = 0;
            while (i < polyline.Count - 3)
            {
              IxtadorPoint p1 = polyline[i];
              IxtadorPoint p2 = polyline[i + 1];
              IxtadorPoint p3 = polyline[i + 2];
              IxtadorPoint p4 = polyline[i + 3];

              BezierSubpath bezierpath = SubpathServices.CreateBezierSubpath(p1, p2, p3, p4);
              PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), bezierpath);
              i = i + 4;
            }
          }
        }
        else if (ConnectionConstraints == ClosingConstraints.SplineLastPointArcLastPoint)
        {
          if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
              ConstraintsOption == ClosingOption.UsePointsDimensions ||
              ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);

            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(arcfirstPoint));
            EllipticalArcSubpath arcpath = SubpathServices.CreateEllipticalArcSubpath((IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(Arc));
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), arcpath);

            polyline = new List<IxtadorPoint>(splinepath);
            // Reversed so the spline's last point comes first. The bridge from the arc's end then
            // meets the spline at its last point.
            polyline.Reverse();

            temp.Add(PointServices.ClonePoint(arclastPoint));
            temp.Add(PointServices.ClonePoint(polyline[0]));
            PolylineSubpath polylinepath2 = SubpathServices.CreatePolylineSubpath(temp);
            PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), polylinepath2);

            int i = 0;
            while (i < polyline.Count - 3)
            {
              IxtadorPoint p1 = polyline[i];
              IxtadorPoint p2 = polyline[i + 1];
              IxtadorPoint p3 = polyline[i + 2];
              IxtadorPoint p4 = polyline[i + 3];

              BezierSubpath bezierpath = SubpathServices.CreateBezierSubpath(p1, p2, p3, p4);
              PathServices.AddSubpath(IxtadorPathHelper.GetBasicPath(path), bezierpath);
              i = i + 4;
            }
          }
        }
      }
      return path;
    }

    /// <summary>
    /// <para>Creates a geometry shape that connects patches based on provided constraints.</para>
    /// <para>The connecting of patches is performed by a gap closer. A gap closer is based on a geometry operation. It is an algorithm that returns a geometry shape object that can
    /// connect two other geometry shape objects, based on the provided closing constraints. Operation shows an example of the connection between two rectangles and the resulting connection shape. It also shows gap closer's constraints. In the example, gap closer will return another rectangle that can connect the two patches, but with the constraint that the gap rectangle has to have the same width as well as the exact side orientation as the two rectangles that are being connected.</para>
    /// <para>Closing constraints define the connection conditions according to specific application needs. With Gap Closer Elevation Info the hard surfaces can be taken into account or not. ClosingOption specifies if bounding rectangle and/or points dimensions will be used.</para>
    /// </summary>
    /// <param name="FirstObject">First arc.</param>
    /// <param name="SecondObject">Second arc.</param>
    /// <param name="ConnectionConstraints">Constraint for the connection between two points in the end of arcs.</param>
    /// <param name="HorizontalSlopeRatio">Ratio for Horizontal Slope. This is slope that starts on the first object.</param>
    /// <param name="ConstraintsOption">Choose between bounding rectangle and points dimensions</param>
    /// <param name="ClosingElevationInfo">Follow the slope of hard surfaces (isWorkingAm) or not.</param>
    /// <returns>Path geometry that connects two objects and satisfy constraints </returns>
    private static IxtadorShape GetConnectionForTwoElipseArcs(IxtadorEllipticalArc FirstObject, IxtadorEllipticalArc SecondObject, ClosingConstraints ConnectionConstraints, float HorizontalSlopeRatio, ClosingOption ConstraintsOption, GapCloserElevationInfo ClosingElevationInfo)
    {

      // Three attempts are tried in order: slope-based, then vertical-line based, then a plain
      // arc-line-arc path. Each later attempt runs only while presetShape is still null.
      IxtadorShape presetShape = null;

      IxtadorPath path = null;
      IxtadorPoint firstArcFirstPoint = GetPointAlongEllipticalArc(FirstObject, FirstObject.StartAngle);
      IxtadorPoint firstArcLastPoint = GetPointAlongEllipticalArc(FirstObject, FirstObject.StartAngle + FirstObject.SweepAngle);

      IxtadorPoint secondArcFirstPoint = GetPointAlongEllipticalArc(SecondObject, SecondObject.StartAngle);
      IxtadorPoint secondArcLastPoint = GetPointAlongEllipticalArc(SecondObject, SecondObject.StartAngle + SecondObject.SweepAngle);

      List<IxtadorPoint> points = new List<IxtadorPoint>();
      List<Subpath> subpaths = new List<Subpath>();

      // Each constraint maps to a ConnectionEnds value for the helper calls. The mapping is not
      // one-to-one by name; for example, ArcFirstPointArcFirstPoint uses LastPointFirstPoint.
      if (ConnectionConstraints == ClosingConstraints.ArcFirstPointArcSecondPoint)
      {
        // with slopes
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          // The slope-based attempt runs only for the bounding-rectangle options.
          // UsePointsDimensions alone skips it.
          presetShape = GetArcArcConnectionUseSlopesAndPatchConstraints(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.FirstPointFirstPoint);
        }

        // without slopes
        if (ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          // The vertical-line attempt runs only for the options that include point dimensions, and
          // only if the slope attempt produced nothing.
          if (presetShape == null)
            presetShape = GetArcArcConnectionWithVerticalLine(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.FirstPointFirstPoint);
        }

        // the last attempt - bezier and line
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
          {
            // Fallback path: the first arc traversed backward, a straight line from its first
            // point to the second arc's first point, then the second arc forward.
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            // The path starts at the first arc's last point because the reversed arc begins there.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(firstArcLastPoint));

            IxtadorEllipticalArc newArc = (IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(FirstObject);
            // Reversing an arc: start at the old end angle with a negated sweep. For start 0.5 and
            // sweep 1.0 this gives start 1.5 and sweep -1.0, the same curve ending at the original
            // first point where the line begins.
            EllipticalArcServices.SetStartAngle(newArc, FirstObject.StartAngle + FirstObject.SweepAngle);
            EllipticalArcServices.SetSweepAngle(newArc, -FirstObject.SweepAngle);

            EllipticalArcSubpath arcpath = SubpathServices.CreateEllipticalArcSubpath(newArc);
            subpaths.Add(arcpath);

            points.Add(PointServices.ClonePoint(firstArcFirstPoint));
            points.Add(PointServices.ClonePoint(secondArcFirstPoint));

            PolylineSubpath linepath = SubpathServices.CreatePolylineSubpath(points);
            subpaths.Add(linepath);

            EllipticalArcSubpath arcpath2 = SubpathServices.CreateEllipticalArcSubpath((IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(SecondObject));
            subpaths.Add(arcpath2);

            IxtadorPathHelper.AddSubpaths(path, subpaths);
          }
        }
      }

      else if (ConnectionConstraints == ClosingConstraints.ArcSecondPointArcFirstPoint)
      {
        // with slopes
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          presetShape = GetArcArcConnectionUseSlopesAndPatchConstraints(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.FirstPointLastPoint);
        }

        // without slopes
        if (ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
            presetShape = GetArcArcConnectionWithVerticalLine(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.FirstPointLastPoint);
        }

        // the last attempt - bezier and line
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
           ConstraintsOption == ClosingOption.UsePointsDimensions ||
           ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            // This path runs second arc, then a line from its last point to the first arc's first
            // point, then the first arc.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(secondArcFirstPoint));

            // The arcs here are passed without cloning, unlike the clones used in the other
            // branches.
            EllipticalArcSubpath arcpath2 = SubpathServices.CreateEllipticalArcSubpath(SecondObject);
            subpaths.Add(arcpath2);

            points.Add(PointServices.ClonePoint(secondArcLastPoint));
            points.Add(PointServices.ClonePoint(firstArcFirstPoint));

            PolylineSubpath polylinepath = SubpathServices.CreatePolylineSubpath(points);
            subpaths.Add(polylinepath);

            EllipticalArcSubpath arcpath1 = SubpathServices.CreateEllipticalArcSubpath(FirstObject);

            subpaths.Add(arcpath1);

            IxtadorPathHelper.AddSubpaths(path, subpaths);
          }
        }
      }

      else if (ConnectionConstraints == ClosingConstraints.ArcFirstPointArcFirstPoint)
      {
        // with slopes
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          presetShape = GetArcArcConnectionUseSlopesAndPatchConstraints(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.LastPointFirstPoint);
        }

        // without slopes
        if (ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
            presetShape = GetArcArcConnectionWithVerticalLine(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.LastPointFirstPoint);
        }

        // the last attempt - bezier and line
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(firstArcFirstPoint));

            EllipticalArcSubpath arcpath0 = SubpathServices.CreateEllipticalArcSubpath(FirstObject);

            subpaths.Add(arcpath0);

            points.Add(PointServices.ClonePoint(firstArcLastPoint));
            points.Add(PointServices.ClonePoint(secondArcFirstPoint));

            PolylineSubpath linepath = SubpathServices.CreatePolylineSubpath(points);
            subpaths.Add(linepath);

            EllipticalArcSubpath arcpath2 = SubpathServices.CreateEllipticalArcSubpath(SecondObject);

            subpaths.Add(arcpath2);

            IxtadorPathHelper.AddSubpaths(path, subpaths);
          }
        }
      }

      else if (ConnectionConstraints == ClosingConstraints.ArcSecondPointArcSecondPoint)
      {
        // with slopes
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          presetShape = GetArcArcConnectionUseSlopesAndPatchConstraints(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.LastPointLastPoint);
        }

        // without slopes
        if (ConstraintsOption == ClosingOption.UsePointsDimensions ||
          ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
            presetShape = GetArcArcConnectionWithVerticalLine(FirstObject, SecondObject, HorizontalSlopeRatio, ConnectionEnds.LastPointLastPoint);
        }

        // the last attempt - bezier and line
        if (ConstraintsOption == ClosingOption.UseBoundingRectangle ||
            ConstraintsOption == ClosingOption.UsePointsDimensions ||
            ConstraintsOption == ClosingOption.UseBoundingRectangleAndPoints)
        {
          if (presetShape == null)
          {
            path = (IxtadorPath)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Path);
            // This path runs the first arc forward, then a line between both arcs' last points,
            // then the second arc reversed so it ends at its own first point.
            IxtadorPathHelper.SetStartPoint(path, PointServices.ClonePoint(firstArcFirstPoint));

            EllipticalArcSubpath arcpath = SubpathServices.CreateEllipticalArcSubpath((IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(FirstObject));

            subpaths.Add(arcpath);

            points.Add(PointServices.ClonePoint(firstArcLastPoint));
            points.Add(PointServices.ClonePoint(secondArcLastPoint));

            PolylineSubpath polylinepath = SubpathServices.CreatePolylineSubpath(points);
            subpaths.Add(polylinepath);

            IxtadorEllipticalArc newArc2 = (IxtadorEllipticalArc)EllipticalArcServices.CloneIxtadorEllipticalArc(SecondObject);
            // Same reversal as for the first arc: the start moves to the old end angle and the
            // sweep is negated.
            EllipticalArcServices.SetStartAngle(newArc2, SecondObject.StartAngle + SecondObject.SweepAngle);
            EllipticalArcServices.SetSweepAngle(newArc2, -SecondObject.SweepAngle);

            EllipticalArcSubpath arcpath2 = SubpathServices.CreateEllipticalArcSubpath(newArc2);

            subpaths.Add(arcpath2);

            IxtadorPathHelper.AddSubpaths(path, subpaths);
          }
        }
      }
      // When no helper produced a shape, the fallback path is returned. It is null if the
      // constraint matched no branch.
      if (presetShape == null)
        presetShape = path;

      return presetShape;
    }

    /// <summary>
    /// Calculates the point of an elliptical arc at the given angle, at the elevation of the arc's center.
    /// </summary>
    /// <param name="Arc">Elliptical arc.</param>
    /// <param name="Angle">Angle along the arc.</param>
    /// <returns>Point on the arc.</returns>
    private static IxtadorPoint GetPointAlongEllipticalArc(IxtadorEllipticalArc Arc, float Angle)
    {
      IxtadorPoint point = new IxtadorPoint();
      float radiusX = Arc.Radius;
      // The Y radius is the X radius scaled by the aspect ratio. Radius 4 with aspect 0.5 gives
      // radiusY 2.
      float radiusY = Arc.AspectRatio * radiusX;
      // Parametric point of an ellipse rotated by Arc.Rotation, with angles in radians as Math.Cos
      // and Math.Sin expect. For radius 2, aspect 0.5, rotation 0 and angle 0 the point is (cx +
      // 2, cy); at angle pi/2 it is (cx, cy + 1).
      point.X = (float)(Arc.Center.X + radiusX * Math.Cos(Angle) * Math.Cos(Arc.Rotation) - radiusY * Math.Sin(Angle) * Math.Sin(Arc.Rotation));
      point.Y = (float)(Arc.Center.Y + radiusX * Math.Cos(Angle) * Math.Sin(Arc.Rotation) + radiusY * Math.Sin(Angle) * Math.Cos(Arc.Rotation));
      // Z is always the center's elevation, so arc end points carry no slope of their own.
      point.Z = Arc.Center.Z;
      return point;
    }

    /// <summary>
    /// Creates a polyline that connects a line with a polyline, following slopes and elevations.
    /// </summary>
    /// <param name="FirstObject">Line that gives the start and direction of the connection.</param>
    /// <param name="SecondObject">Polyline to connect to.</param>
    /// <param name="HorizontalSlopeRatio">Ratio for Horizontal Slope. This is slope that starts on the first object.</param>
    /// <param name="ClosingElevationInfo">Follow the slope of hard surfaces or not.</param>
    /// <param name="Approach">Ends of the objects that are connected.</param>
    /// <returns>Polyline that connects two objects</returns>
    private static IxtadorPolyline GetLinePolylineConnectionUseSlopesAndPatchConstraints(IxtadorLine FirstObject, IxtadorPolyline SecondObject, float HorizontalSlopeRatio, GapCloserElevationInfo ClosingElevationInfo, ConnectionEnds Approach)
    {
      // An Approach outside the four handled values leaves this null.
      IxtadorPolyline connection = null;

      if (Approach == ConnectionEnds.FirstPointFirstPoint)
      {
        connection = (IxtadorPolyline)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Polyline);
        // The connection is seeded with the line's EndPoint, the end being joined. StartPoint to
        // EndPoint gives the outgoing direction.
        connection.Segments.Add(PointServices.ClonePoint(FirstObject.EndPoint));
        List<IxtadorPoint> points = new List<IxtadorPoint>(SecondObject.Segments);
        // The second polyline's end point and its neighbour give the direction at the far side.
        // The full point list is passed in walking order from that end.
        ApproachMultipleElevations(FirstObject.StartPoint, FirstObject.EndPoint, SecondObject.Segments[0], SecondObject.Segments[1], points, HorizontalSlopeRatio, ClosingElevationInfo, ref connection);
      }
      else if (Approach == ConnectionEnds.FirstPointLastPoint)
      {
        connection = (IxtadorPolyline)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Polyline);
        connection.Segments.Add(PointServices.ClonePoint(FirstObject.EndPoint));
        List<IxtadorPoint> points = new List<IxtadorPoint>(SecondObject.Segments);
        // Reversed so the list starts at the second polyline's last point, matching the last and
        // second-to-last points passed alongside.
        points.Reverse();
        ApproachMultipleElevations(FirstObject.StartPoint, FirstObject.EndPoint, SecondObject.Segments[SecondObject.Segments.Count - 1], SecondObject.Segments[SecondObject.Segments.Count - 2], points, HorizontalSlopeRatio, ClosingElevationInfo, ref connection);
      }
      else if (Approach == ConnectionEnds.LastPointFirstPoint)
      {
        connection = (IxtadorPolyline)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Polyline);
        // For the LastPoint approaches the line's roles swap: StartPoint is the joined end and
        // EndPoint gives the direction.
        connection.Segments.Add(PointServices.ClonePoint(FirstObject.StartPoint));
        List<IxtadorPoint> points = new List<IxtadorPoint>(SecondObject.Segments);
        ApproachMultipleElevations(FirstObject.EndPoint, FirstObject.StartPoint, SecondObject.Segments[0], SecondObject.Segments[1], points, HorizontalSlopeRatio, ClosingElevationInfo, ref connection);
      }
      else if (Approach == ConnectionEnds.LastPointLastPoint)
      {
        connection = (IxtadorPolyline)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Polyline);
        connection.Segments.Add(PointServices.ClonePoint(FirstObject.StartPoint));
        List<IxtadorPoint> points = new List<IxtadorPoint>(SecondObject.Segments);
        points.Reverse();
        ApproachMultipleElevations(FirstObject.EndPoint, FirstObject.StartPoint, SecondObject.Segments[SecondObject.Segments.Count - 1], SecondObject.Segments[SecondObject.Segments.Count - 2], points, HorizontalSlopeRatio, ClosingElevationInfo, ref connection);
      }

      return connection;
    }

    /// <summary>
    /// Creates a polyline that connects two polylines, following slopes and elevations.
    /// </summary>
    /// <param name="FirstObject">First polyline.</param>
    /// <param name="SecondObject">Second polyline.</param>
    /// <param name="HorizontalSlopeRatio">Ratio for Horizontal Slope. This is slope that starts on the first object.</param>
    /// <param name="ClosingElevationInfo">Follow the slope of hard surfaces or not.</param>
    /// <param name="Approach">Ends of the polylines that are connected.</param>
    /// <returns>Polyline that connects two objects</returns>
    private static IxtadorPolyline GetConnectionBetweenPolylines(IxtadorPolyline FirstObject, IxtadorPolyline SecondObject, float HorizontalSlopeRatio, GapCloserElevationInfo ClosingElevationInfo, ConnectionEnds Approach)
    {
      // The line is filled from the two points at the chosen end of the first polyline. These act
      // as its direction into the gap.
      IxtadorLine initialPoints = (IxtadorLine)IxtadorShapesHelper.CreateShape(IxtadorShapeType.Line);
      IxtadorPolyline presetShape = null;

      List<IxtadorPoint> FisrtPolyPoints = new List<IxtadorPoint>(FirstObject.Segments);
      // An empty first polyline returns null.
      if (FisrtPolyPoints.Count > 0)
      {
        // The second polyline needs at least two points because its end point and the neighbouring
        // point are both read.
        if (SecondObject.Segments.Count > 1)
        {
          if (Approach == ConnectionEnds.FirstPointFirstPoint)
          {
            // EndPoint is the first polyline's end point and StartPoint its neighbour, so the line
            // points outward from the end being joined.
            PointServices.SetPoint(initialPoints.StartPoint, FisrtPolyPoints[1]);
            PointServices.SetPoint(initialPoints.EndPoint, FisrtPolyPoints[0]);

            presetShape = GetLinePolylineConnectionUseSlopesAndPatchConstraints(initialPoints, SecondObject, HorizontalSlopeRatio, ClosingElevationInfo, ConnectionEnds.FirstPointFirstPoint);
            if (presetShape != null)
            {
              // With more than two points, the rest of the first polyline is prepended to the
              // result. Index 0 is dropped because the connection already starts with it. The
              // remainder is reversed so it leads into that point: for A,B,C the result begins
              // C,B,A.
              if (FirstObject.Segments.Count > 2)
              {
                FisrtPolyPoints.RemoveRange(0, 1);
                FisrtPolyPoints.Reverse();
                presetShape.Segments.InsertRange(0, FisrtPolyPoints);
              }
            }
          }
          else if (Approach == ConnectionEnds.FirstPointLastPoint)
          {
            PointServices.SetPoint(initialPoints.StartPoint, FisrtPolyPoints[1]);
            PointServices.SetPoint(initialPoints.EndPoint, FisrtPolyPoints[0]);

            presetShape = GetLinePolylineConnectionUseSlopesAndPatchConstraints(initialPoints, SecondObject, HorizontalSlopeRatio, ClosingElevationInfo, ConnectionEnds.FirstPointLastPoint);
            if (presetShape != null)
            {
              if (FirstObject.Segments.Count > 2)
              {
                FisrtPolyPoints.RemoveRange(0, 1);
                FisrtPolyPoints.Reverse();
                presetShape.Segments.InsertRange(0, FisrtPolyPoints);
              }
            }
          }
          else if (Approach == ConnectionEnds.LastPointFirstPoint)
          {
            // For the last end, the final point becomes EndPoint so the line still points outward,
            // away from the polyline's interior.
            PointServices.SetPoint(initialPoints.StartPoint, FisrtPolyPoints[FisrtPolyPoints.Count - 1]);
            PointServices.SetPoint(initialPoints.EndPoint, FisrtPolyPoints[FisrtPolyPoints.Count - 2]);

            presetShape = GetLinePolylineConnectionUseSlopesAndPatchConstraints(initialPoints, SecondObject, HorizontalSlopeRatio, ClosingElevationInfo, ConnectionEnds.LastPointFirstPoint);
            if (presetShape != null)
            {
              if (FirstObject.Segments.Count > 2)
              {
                // Only the final point is dropped, as the connection already starts with it. The
                // order is kept, so A,B,C gives A,B followed by the connection starting at C.
                FisrtPolyPoints.RemoveRange(FisrtPolyPoints.Count - 1, 1);
                presetShape.Segments.InsertRange(0, FisrtPolyPoints);
              }
            }
          }
          else if (Approach == ConnectionEnds.LastPointLastPoint)
          {
            PointServices.SetPoint(initialPoints.StartPoint, FisrtPolyPoints[FisrtPolyPoints.Count - 1]);
            PointServices.SetPoint(initialPoints.EndPoint, FisrtPolyPoints[FisrtPolyPoints.Count - 2]);

            presetShape = GetLinePolylineConnectionUseSlopesAndPatchConstraints(initialPoints, SecondObject, HorizontalSlopeRatio, ClosingElevationInfo, ConnectionEnds.LastPointLastPoint);
            if (presetShape != null)
            {
              if (FirstObject.Segments.Count > 2)
              {
                FisrtPolyPoints.RemoveRange(FisrtPolyPoints.Count - 1, 1);
                presetShape.Segments.InsertRange(0, FisrtPolyPoints);
              }
            }
          }
        }
      }

      return presetShape;
    }

  }
}
