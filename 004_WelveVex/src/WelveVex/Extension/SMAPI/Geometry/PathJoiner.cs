/*
 * Merges two shapes (a line, elliptical arc, path or Bézier path) into one IxtadorPath. A
 * PathEffect chooses which ends meet and which shape is drawn first, and a ClosingOption chooses
 * how the gap between them is bridged. The overloads that take a general IxtadorShape switch on
 * its Typ and forward to a typed overload; when the second shape becomes the first argument there,
 * the effect is passed through ReverseEffect. The typed overloads either hand NoClosing to
 * Connect, or create a Path from the factory, collect subpaths in drawing order, set StartPoint
 * and finally call SetSubpaths. Any effect, option or type that no branch matches leaves the
 * result null.
 */
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
namespace WelveVex.Extension.SMAPI.Geometry
{
internal sealed partial class PathJoiner {
  /// <summary>
  /// Joins a line and an elliptical arc. NoClosing goes to Connect. WithClosing keeps both line
  /// points and bridges them to the arc with one polyline subpath. WithEndClosing drops one of the
  /// line's points, so the polyline runs straight to the arc. The effect decides which line point
  /// meets which arc end, and whether the polyline comes before or after the arc subpath.
  /// </summary>
  static IxtadorShape Combine (IxtadorLine lin, IxtadorEllipticalArc ela, PathEffect peft, float dist, ClosingOption cop, ClosingPoint cpo)
  {
  // Both arc ends are computed up front because every building branch below starts or bridges at
  // one of them.
  IxtadorPoint arcstart = PathJoiner.GetArcPoint(ela, ela.StartAngle);
  // The end is evaluated at StartAngle plus SweepAngle: StartAngle 30 with SweepAngle 90 gives
  // 120, and a sweep of -90 gives 30 - 90 = -60.
  IxtadorPoint arcend = PathJoiner.GetArcPoint(ela, ela.StartAngle + ela.SweepAngle);
  // Stays null unless a branch below assigns it, so an effect or option not listed here returns
  // null.
  IxtadorPath pa = null;
  // Vertices of the single polyline subpath that bridges line and arc; each one added is a Clone
  // of the input point, not the point itself.
  List<IxtadorPoint> gp = new List<IxtadorPoint>();
  // Subpaths in drawing order; the order of the Add calls in each branch decides whether the line
  // part or the arc is traversed first.
  List<Subpath> subpa = new List<Subpath>();
  if (peft == PathEffect.StartTangent)
    {
    // For NoClosing the method returns whatever Connect gives with ClosingType.Start, null
    // included, because neither closing branch below matches NoClosing.
    if (cop == ClosingOption.NoClosing)
      pa = PathJoiner.Connect(lin, ela, dist, ClosingType.Start);
      
    // Connect runs only for NoClosing, so pa is still null here for WithClosingAlways, and that
    // option builds the same path as WithClosing.
    if ((cop == ClosingOption.WithClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      // The path starts at the line start, and the polyline repeats it as its first vertex: line
      // (0,0)-(10,0) and an arc starting at (20,5) give the polyline (0,0),(10,0),(20,5), followed
      // by the arc.
      pa.StartPoint = lin.StartPoint.Clone();
      gp.Add(lin.StartPoint.Clone());
      gp.Add(lin.EndPoint.Clone());
      gp.Add(arcstart.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      // The arc subpath is added after the polyline, so the bridge ends exactly at arcstart, where
      // the arc begins.
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    else if (cop == ClosingOption.WithEndClosing)
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      pa.StartPoint = lin.StartPoint.Clone();
      // The line's end point is left out, so with the example above the polyline is just
      // (0,0),(20,5).
      gp.Add(lin.StartPoint.Clone());
      gp.Add(arcstart.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    }
  if (peft == PathEffect.EndTangent)
    {
    if (cop == ClosingOption.NoClosing)
      pa = PathJoiner.Connect(lin, ela, dist, ClosingType.End);
    
    if ((cop == ClosingOption.WithClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      // Here the arc is drawn first, so the path starts at the arc start, and the polyline after
      // it begins at the arc end.
      pa.StartPoint = arcstart.Clone();
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      // The bridge runs from the arc end to the line start and then along the line: an arc ending
      // at (5,5) and line (10,0)-(20,0) give (5,5),(10,0),(20,0).
      gp.Add(arcend.Clone());
      gp.Add(lin.StartPoint.Clone());
      gp.Add(lin.EndPoint.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    else if (cop == ClosingOption.WithEndClosing)
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      pa.StartPoint = arcstart.Clone();
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      gp.Add(arcend.Clone());
      // Only the line end is kept, so the arc end joins it in one segment and the line start is
      // not drawn.
      gp.Add(lin.EndPoint.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    }
  if (peft == PathEffect.Bow)
    {
    // Bow asks Connect for ClosingType.Intersection rather than Start or End.
    if (cop == ClosingOption.NoClosing)
      pa = PathJoiner.Connect(lin, ela, dist, ClosingType.Intersection);
    
    if ((cop == ClosingOption.WithClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      pa.StartPoint = arcstart.Clone();
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      // Unlike EndTangent, the line is walked backwards: the arc end meets the line end first, and
      // the polyline finishes at the line start.
      gp.Add(arcend.Clone());
      gp.Add(lin.EndPoint.Clone());
      gp.Add(lin.StartPoint.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    else if (cop == ClosingOption.WithEndClosing)
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      pa.StartPoint = arcstart.Clone();
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      gp.Add(arcend.Clone());
      // The line end is skipped, so the arc end joins the line start directly.
      gp.Add(lin.StartPoint.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    }
  if (peft == PathEffect.Thorn)
    {
    // Thorn uses ClosingType.End, the same as EndTangent, although its closed forms below differ.
    if (cop == ClosingOption.NoClosing)
      pa = PathJoiner.Connect(lin, ela, dist, ClosingType.End);
    
    if ((cop == ClosingOption.WithClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      // The path starts at the line end and walks back to the line start before bridging to
      // arcstart, the mirror image of the StartTangent order.
      pa.StartPoint = lin.EndPoint.Clone();
      gp.Add(lin.EndPoint.Clone());
      gp.Add(lin.StartPoint.Clone());
      gp.Add(arcstart.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    else if (cop == ClosingOption.WithEndClosing)
      {
      pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
      pa.StartPoint = lin.EndPoint.Clone();
      // Only the line end is kept, so the bridge is the single segment from it to arcstart.
      gp.Add(lin.EndPoint.Clone());
      gp.Add(arcstart.Clone());
      Subpath polsubpa = Subpath.CreateSubpath(gp);
      subpa.Add(polsubpa);
      Subpath ellsubpa = Subpath.CreateSubpath((IxtadorEllipticalArc)ela.Clone());
      subpa.Add(ellsubpa);
      IxtadorPath.SetSubpaths(pa, subpa);
      }
    }
  // Null when nothing matched, otherwise the built path or Connect's result.
  return pa;
  }

  /// <summary>
  /// Combines a path with a shape of any supported type. For a line, polyline, arc or Bézier path,
  /// the typed overload takes that shape first and the path second, so the effect goes through
  /// ReverseEffect to describe the same join from the swapped side. A second path goes to
  /// CombinePaths with the effect unchanged. Any other Typ returns null.
  /// </summary>
  static IxtadorShape Combine (IxtadorPath pth, IxtadorShape shp, PathEffect peft, float dist, ClosingOption cop, ClosingPoint cpo)
  {
  IxtadorShapeType typ = shp.Typ;
  switch (typ)
    {
    case IxtadorShapeType.Line:
      return PathJoiner.Combine((IxtadorLine)shp, pth, PathJoiner.ReverseEffect(peft), dist, cop, cpo);
    case IxtadorShapeType.Polyline:
      return PathJoiner.Combine((IxtadorPolyline)shp, pth, PathJoiner.ReverseEffect(peft), dist, cop, cpo);
    case IxtadorShapeType.EllipticalArc:
      return PathJoiner.Combine((IxtadorEllipticalArc)shp, pth, PathJoiner.ReverseEffect(peft), dist, cop, cpo);
    case IxtadorShapeType.BezierPath:
      // The Bézier overloads take no distance, so dist is not passed on this route.
      return PathJoiner.Combine((IxtadorBezierPath)shp, pth, PathJoiner.ReverseEffect(peft), cop, cpo);
    case IxtadorShapeType.Path:
      return PathJoiner.CombinePaths(pth, (IxtadorPath)shp, peft, dist, cop, cpo);
    default:
      return null;
    }
  }

  /// <summary>
  /// Joins two paths, each of which must hold more than one subpath, otherwise null is returned.
  /// NoClosing goes to Connect with ClosingType.None and cpo. WithClosing, WithTwinClosing and
  /// WithClosingAlways hand two copies to JoinPaths, in an order and direction set by the effect.
  /// WithEndClosing matches no branch and gives null.
  /// </summary>
  static IxtadorShape CombinePaths (IxtadorPath pth1, IxtadorPath pth2, PathEffect peft, float dist, ClosingOption cop, ClosingPoint cpo)
  {
  IxtadorPath pa = null;
  IList<Subpath> sp1 = pth1.Subpaths;
  IList<Subpath> sp2 = pth2.Subpaths;
  // A path with zero or one subpath fails this test, and the method returns null without calling
  // Connect or JoinPaths.
  if (sp1.Count > 1)
    {
    if (sp2.Count > 1)
      {
      if (peft == PathEffect.StartTangent)
        {
        // All four effects send the same arguments to Connect; the effect only matters for the
        // JoinPaths branches.
        if (cop == ClosingOption.NoClosing)
          pa = PathJoiner.Connect(pth1, pth2, dist, cpo, ClosingType.None);
    
        // pa is null here for WithClosingAlways because Connect only runs for NoClosing, so that
        // option always reaches JoinPaths.
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
          {
          // Only pth1 is reversed; its reversed copy goes first and a clone of pth2 second, so
          // JoinPaths never receives the caller's own path objects.
          IxtadorPath p1 = PathJoiner.ReversePath(pth1);
          IxtadorPath p2 = (IxtadorPath)pth2.Clone();
          pa = PathJoiner.JoinPaths(p1, p2, cop);
          }
        }
      else if (peft == PathEffect.EndTangent)
        {
        if (cop == ClosingOption.NoClosing)
          pa = PathJoiner.Connect(pth1, pth2, dist, cpo, ClosingType.None);
    
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
          {
          IxtadorPath p1 = (IxtadorPath)pth1.Clone();
          IxtadorPath p2 = (IxtadorPath)pth2.Clone();
          // Both paths keep their direction, but their order is swapped so pth2 is passed first.
          pa = PathJoiner.JoinPaths(p2, p1, cop);
          }
        }
      else if (peft == PathEffect.Bow)
        {
        if (cop == ClosingOption.NoClosing)
          pa = PathJoiner.Connect(pth1, pth2, dist, cpo, ClosingType.None);
    
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
          {
          IxtadorPath p1 = (IxtadorPath)pth1.Clone();
          IxtadorPath p2 = (IxtadorPath)pth2.Clone();
          // Both paths are passed as they are and in the order given.
          pa = PathJoiner.JoinPaths(p1, p2, cop);
          }
        }
      else if (peft == PathEffect.Thorn)
        {
        if (cop == ClosingOption.NoClosing)
          pa = PathJoiner.Connect(pth1, pth2, dist, cpo, ClosingType.None);
    
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing) || ((pa == null) && (cop == ClosingOption.WithClosingAlways)))
          {
          IxtadorPath p1 = (IxtadorPath)pth1.Clone();
          // Here pth2 is reversed instead, and pth1 stays first.
          IxtadorPath p2 = PathJoiner.ReversePath(pth2);
          pa = PathJoiner.JoinPaths(p1, p2, cop);
          }
        }
      }
    }
  return pa;
  }

  /// <summary>
  /// Combines a Bézier path with another shape by its Typ. A line, polyline or arc is passed first,
  /// with the effect through ReverseEffect. A path or a second Bézier stays in the second place
  /// with the effect unchanged. No distance is carried on this route, and any other type returns
  /// null.
  /// </summary>
  static IxtadorShape Combine (IxtadorBezierPath bzp, IxtadorShape shp, PathEffect peft, ClosingOption cop, ClosingPoint cpo)
  {
  IxtadorShapeType typ = shp.Typ;
  switch (typ)
    {
    case IxtadorShapeType.Line:
      return PathJoiner.Combine((IxtadorLine)shp, bzp, PathJoiner.ReverseEffect(peft), cop, cpo);
    case IxtadorShapeType.Polyline:
      return PathJoiner.Combine((IxtadorPolyline)shp, bzp, PathJoiner.ReverseEffect(peft), cop, cpo);
    case IxtadorShapeType.EllipticalArc:
      return PathJoiner.Combine((IxtadorEllipticalArc)shp, bzp, PathJoiner.ReverseEffect(peft), cop, cpo);
    case IxtadorShapeType.Path:
      return PathJoiner.Combine(bzp, (IxtadorPath)shp, peft, cop, cpo);
    case IxtadorShapeType.BezierPath:
      return PathJoiner.Combine(bzp, (IxtadorBezierPath)shp, peft, cop, cpo);
    default:
      return null;
    }
  }

  /// <summary>
  /// Joins a Bézier path and a path. Only WithClosing, WithTwinClosing and WithEndClosing build a
  /// result; NoClosing and WithClosingAlways reach no branch and return null, as do a path with one
  /// subpath or fewer and a curve with fewer than two points.
  /// </summary>
  static IxtadorShape Combine (IxtadorBezierPath bzp, IxtadorPath pth, PathEffect peft, ClosingOption cop, ClosingPoint cpo)
  {
  IList<IxtadorPoint> bzppts = IxtadorBezierPath.GetPoints(bzp);
  IxtadorPath pa = null;
  List<IxtadorPoint> gp = new List<IxtadorPoint>();
  if (pth.Subpaths.Count > 1)
    {
    if (bzppts.Count > 1)
      {
      // The curve's join points are taken at index 1 and index Count-2, not at its first and last
      // entries. With four points these are points 1 and 2; with exactly two, "start" is index 1
      // and "end" is index 0.
      IxtadorPoint bzptst = bzppts[1];
      IxtadorPoint bzptend = bzppts[bzppts.Count - 2];
      IxtadorPoint pthptst = pth.StartPoint;
      // The path end is the EndPoint of its last subpath, while its start comes from the path's
      // StartPoint.
      IxtadorPoint pthptend = (pth.Subpaths[pth.Subpaths.Count - 1]).EndPoint;
      List<Subpath> subpa = new List<Subpath>();
      int i = 0;
      // All of pth's subpaths are cloned into subpa first, so the branches below only insert into
      // or edit this list.
      while (i < pth.Subpaths.Count)
        {
        subpa.Add(pth.Subpaths[i].Clone());
        i += 1;
        }
      if (peft == PathEffect.StartTangent)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // The reversed curve's subpaths go in front of the path's, and the result's StartPoint
          // is set to bzptend below.
          IxtadorBezierPath bzpu = PathJoiner.ReverseBezier(bzp);
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          // If the path already starts with a polyline, its first vertex is replaced by bzptst
          // instead of adding a bridge: a polyline (0,0),(5,0),(5,5) with bzptst (-3,2) becomes
          // (-3,2),(5,0),(5,5), and (0,0) is no longer drawn.
          if ((pth.Subpaths[0]).Typ == SubpathType.Polyline)
            {
            IxtadorPolyline fipol = (IxtadorPolyline)PathJoiner.GetSubpathShape(pth, 0);
            fipol.Points[0] = bzptst.Clone();
            subpa[0].Shape = fipol;
            subpa.InsertRange(0, subbaza);
            }
          else
            {
            // Otherwise a two-point bridge from bzptst to the path start is inserted at index 0,
            // and the curve's subpaths are then inserted before it, giving curve, bridge, path.
            gp.Add(bzptst.Clone());
            gp.Add(pthptst.Clone());
            Subpath plsu0 = Subpath.CreateSubpath(gp);
            subpa.Insert(0, plsu0);
            subpa.InsertRange(0, subbaza);
            }
          pa.StartPoint = bzptend.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu = PathJoiner.ReverseBezier(bzp);
          // No bridge is added: the reversed curve's point at Count-2 is given the path start's
          // value through Assign, so the curve itself runs up to the path.
          IxtadorBezierPath.GetPoints(bzpu)[IxtadorBezierPath.GetPoints(bzpu).Count - 2].Assign(pthptst);
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          subpa.InsertRange(0, subbaza);
          pa.StartPoint = bzptend.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.EndTangent)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // EndTangent appends the curve unreversed after the path, and the result keeps the
          // path's own start.
          IxtadorBezierPath bzpu = (IxtadorBezierPath)bzp.Clone();
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          // A trailing polyline is extended with bzptst as a new last vertex; otherwise a bridge
          // from the path end to bzptst is appended. Either way the curve's subpaths follow.
          if ((pth.Subpaths[pth.Subpaths.Count - 1]).Typ == SubpathType.Polyline)
            {
            IxtadorPolyline zapol = (IxtadorPolyline)PathJoiner.GetSubpathShape(pth, pth.Subpaths.Count - 1);
            zapol.Points.Add(bzptst.Clone());
            subpa[subpa.Count - 1].Shape = zapol;
            subpa.AddRange(subbaza);
            }
          else
            {
            gp.Add(pthptend.Clone());
            gp.Add(bzptst.Clone());
            Subpath zasu = Subpath.CreateSubpath(gp);
            subpa.Add(zasu);
            subpa.AddRange(subbaza);
            }
          pa.StartPoint = pthptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu = (IxtadorBezierPath)bzp.Clone();
          // Point 1 of the cloned curve takes the path end's value, so no separate bridge is
          // needed.
          IxtadorBezierPath.GetPoints(bzpu)[1].Assign(pthptend);
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          subpa.AddRange(subbaza);
          pa.StartPoint = pthptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.Bow)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // Bow keeps the curve unreversed and in front, bridging its end bzptend to the path
          // start; the result starts at bzptst.
          IxtadorBezierPath bzpu = (IxtadorBezierPath)bzp.Clone();
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          if ((pth.Subpaths[0]).Typ == SubpathType.Polyline)
            {
            IxtadorPolyline fipol = (IxtadorPolyline)PathJoiner.GetSubpathShape(pth, 0);
            // As in StartTangent, an existing leading polyline absorbs the bridge, but its first
            // vertex becomes bzptend here.
            fipol.Points[0] = bzptend.Clone();
            subpa[0].Shape = fipol;
            subpa.InsertRange(0, subbaza);
            }
          else
            {
            gp.Add(bzptend.Clone());
            gp.Add(pthptst.Clone());
            Subpath plsu0 = Subpath.CreateSubpath(gp);
            subpa.Insert(0, plsu0);
            subpa.InsertRange(0, subbaza);
            }
          pa.StartPoint = bzptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu = (IxtadorBezierPath)bzp.Clone();
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          // The curve's point at Count-2 takes the path start's value in place of a bridge.
          IxtadorBezierPath.GetPoints(bzpu)[IxtadorBezierPath.GetPoints(bzpu).Count - 2].Assign(pthptst);
          subpa.InsertRange(0, subbaza);
          pa.StartPoint = bzptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.Thorn)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // Thorn appends the reversed curve after the path, bridging the path end to bzptend.
          IxtadorBezierPath bzpu = PathJoiner.ReverseBezier(bzp);
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          if ((pth.Subpaths[pth.Subpaths.Count - 1]).Typ == SubpathType.Polyline)
            {
            IxtadorPolyline zapol = (IxtadorPolyline)PathJoiner.GetSubpathShape(pth, pth.Subpaths.Count - 1);
            // A trailing polyline gains bzptend as its last vertex, so the path end runs straight
            // to that curve point.
            zapol.Points.Add(bzptend.Clone());
            subpa[subpa.Count - 1].Shape = zapol;
            subpa.AddRange(subbaza);
            }
          else
            {
            gp.Add(pthptend.Clone());
            gp.Add(bzptend.Clone());
            Subpath zasu = Subpath.CreateSubpath(gp);
            subpa.Add(zasu);
            subpa.AddRange(subbaza);
            }
          pa.StartPoint = pthptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu = PathJoiner.ReverseBezier(bzp);
          List<Subpath> subbaza = PathJoiner.ToSubpaths(bzpu);
          // Point 1 of the reversed curve takes the path end's value, joining it without a bridge.
          IxtadorBezierPath.GetPoints(bzpu)[1].Assign(pthptend);
          subpa.AddRange(subbaza);
          pa.StartPoint = pthptst.Clone();
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      }
    }
  // Null for a too-short path or curve, or for an unmatched effect or option.
  return pa;
  }

  /// <summary>
  /// Joins two Bézier paths, each needing more than one point, and builds a result only for
  /// WithClosing, WithTwinClosing and WithEndClosing. Each curve is either cloned or reversed. The
  /// closing options add a two-point polyline between the curves. WithEndClosing instead gives the
  /// later curve's point 1 the value of the earlier curve's point at Count-2.
  /// </summary>
  static IxtadorShape Combine (IxtadorBezierPath bzp1, IxtadorBezierPath bzp2, PathEffect peft, ClosingOption cop, ClosingPoint cpo)
  {
  IxtadorPath pa = null;
  IList<IxtadorPoint> bzppts1 = IxtadorBezierPath.GetPoints(bzp1);
  IList<IxtadorPoint> bzppts2 = IxtadorBezierPath.GetPoints(bzp2);
  if (bzppts1.Count > 1)
    {
    if (bzppts2.Count > 1)
      {
      // Join points sit at index 1 and Count-2 of each curve: for curves A,B,C,D and E,F,G,H,
      // bzptst1 is B, bzptend1 is C, bzptst2 is F and bzptend2 is G.
      IxtadorPoint bzptst1 = bzppts1[1];
      IxtadorPoint bzptend1 = bzppts1[bzppts1.Count - 2];
      IxtadorPoint bzptst2 = bzppts2[1];
      IxtadorPoint bzptend2 = bzppts2[bzppts2.Count - 2];
      List<IxtadorPoint> gp = new List<IxtadorPoint>();
      List<Subpath> subpa = new List<Subpath>();
      if (peft == PathEffect.StartTangent)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // StartTangent reverses the first curve and puts it first, bridges bzptst1 to bzptst2,
          // then adds the second curve unchanged; with the curves above the bridge is B to F.
          IxtadorBezierPath bzpu1 = PathJoiner.ReverseBezier(bzp1);
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          gp.Add(bzptst1.Clone());
          gp.Add(bzptst2.Clone());
          Subpath plsu1 = Subpath.CreateSubpath(gp);
          subpa.Add(plsu1);
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          // The result starts at bzptend1, where the first curve's reversed copy is placed in
          // front.
          pa.StartPoint = bzptend1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu1 = PathJoiner.ReverseBezier(bzp1);
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          // The second curve's point 1 takes the value of the reversed first curve's point at
          // Count-2, so the two curves share that position.
          IxtadorBezierPath.GetPoints(bzpu2)[1].Assign(IxtadorBezierPath.GetPoints(bzpu1)[IxtadorBezierPath.GetPoints(bzpu1).Count - 2]);
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          pa.StartPoint = bzptend1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.EndTangent)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // EndTangent places the second curve first, bridges its end bzptend2 to bzptst1 (G to B
          // above), then adds the first curve; the result starts at bzptst2.
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          gp.Add(bzptend2.Clone());
          gp.Add(bzptst1.Clone());
          Subpath plsu1 = Subpath.CreateSubpath(gp);
          subpa.Add(plsu1);
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          pa.StartPoint = bzptst2;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          // Here the first curve comes second, so its point 1 takes the second curve's point at
          // Count-2.
          IxtadorBezierPath.GetPoints(bzpu1)[1].Assign(IxtadorBezierPath.GetPoints(bzpu2)[IxtadorBezierPath.GetPoints(bzpu2).Count - 2]);
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          pa.StartPoint = bzptst2;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.Bow)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // Bow keeps both curves unreversed and in order, bridging bzptend1 to bzptst2 (C to F
          // above).
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          gp.Add(bzptend1.Clone());
          gp.Add(bzptst2.Clone());
          Subpath plsu1 = Subpath.CreateSubpath(gp);
          subpa.Add(plsu1);
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          pa.StartPoint = bzptst1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          IxtadorBezierPath bzpu2 = (IxtadorBezierPath)bzp2.Clone();
          IxtadorBezierPath.GetPoints(bzpu2)[1].Assign(IxtadorBezierPath.GetPoints(bzpu1)[IxtadorBezierPath.GetPoints(bzpu1).Count - 2]);
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          pa.StartPoint = bzptst1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      else if (peft == PathEffect.Thorn)
        {
        if ((cop == ClosingOption.WithClosing) || (cop == ClosingOption.WithTwinClosing))
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          // Thorn keeps the first curve, bridges bzptend1 to bzptend2 (C to G above), and appends
          // the second curve reversed.
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          gp.Add(bzptend1.Clone());
          gp.Add(bzptend2.Clone());
          Subpath plsu1 = Subpath.CreateSubpath(gp);
          subpa.Add(plsu1);
          IxtadorBezierPath bzpu2 = PathJoiner.ReverseBezier(bzp2);
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          pa.StartPoint = bzptst1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        else if (cop == ClosingOption.WithEndClosing)
          {
          pa =  (IxtadorPath)IxtadorFactory.CreateShape(IxtadorShapeType.Path);
          IxtadorBezierPath bzpu1 = (IxtadorBezierPath)bzp1.Clone();
          List<Subpath> subben1 = PathJoiner.ToSubpaths(bzpu1);
          subpa.AddRange(subben1);
          IxtadorBezierPath bzpu2 = PathJoiner.ReverseBezier(bzp2);
          // The reversed second curve's point 1 takes the first curve's point at Count-2.
          IxtadorBezierPath.GetPoints(bzpu2)[1].Assign(IxtadorBezierPath.GetPoints(bzpu1)[IxtadorBezierPath.GetPoints(bzpu1).Count - 2]);
          List<Subpath> sspa2 = PathJoiner.ToSubpaths(bzpu2);
          subpa.AddRange(sspa2);
          pa.StartPoint = bzptst1;
          IxtadorPath.SetSubpaths(pa, subpa);
          }
        }
      }
    }
  // Null for a curve with fewer than two points or an unmatched effect or option.
  return pa;
  }

  /// <summary>
  /// Combines an elliptical arc with another shape by its Typ. A line or polyline is passed first,
  /// with the effect through ReverseEffect. A second arc goes to CombineArcs, and a path or Bézier
  /// path stays second with the effect unchanged; the Bézier route drops dist. Any other type
  /// returns null.
  /// </summary>
  static IxtadorShape Combine (IxtadorEllipticalArc ela, IxtadorShape shp, PathEffect peft, float dist, ClosingOption cop, ClosingPoint cpo)
  {
  IxtadorShapeType typ = shp.Typ;
  switch (typ)
    {
    case IxtadorShapeType.Line:
      return PathJoiner.Combine((IxtadorLine)shp, ela, PathJoiner.ReverseEffect(peft), dist, cop, cpo);
    case IxtadorShapeType.Polyline:
      return PathJoiner.Combine((IxtadorPolyline)shp, ela, PathJoiner.ReverseEffect(peft), dist, cop, cpo);
    case IxtadorShapeType.EllipticalArc:
      return PathJoiner.CombineArcs(ela, (IxtadorEllipticalArc)shp, peft, dist, cop, cpo);
    case IxtadorShapeType.Path:
      return PathJoiner.Combine(ela, (IxtadorPath)shp, peft, dist, cop, cpo);
    case IxtadorShapeType.BezierPath:
      return PathJoiner.Combine(ela, (IxtadorBezierPath)shp, peft, cop, cpo);
    default:
      return null;
    }
  }
}
}
