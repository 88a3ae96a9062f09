/*
 * Holds one boundary loop of a DXF hatch as an array of edge shapes and turns those edges into
 * framework shapes for drawing. The edge slots exist only after NoOfEdges is set and AllocateEdges
 * is called; CreateEdge then fills a slot by edge type code, and GetEdge returns it to be filled
 * in. ShapeList walks the edges and converts lines, polylines, elliptic arcs and splines, and
 * skips inserts and unknown types. Polyline bulges become circular arcs through
 * getHatchEllipticArc, with fixAngle and fixAngleNeg bringing each sweep within one turn. The
 * boundary type is a bit set read by External, Outermost and Derived, which
 * HatchShape.GetBoundaryEdges uses to choose boundaries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Fonts;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
namespace Ixtador.Conversion.Files.Readers.Dxf
{
  [Serializable]
  internal sealed class DxfHatchBoundary
  {
    /// <summary>
    /// Set by the first BuildPolylineShapes call on this boundary; Duplicate leaves it false on the
    /// copy.
    /// </summary>
    private bool shapeListConstructed;
    /// <summary>
    /// Kept out of default serialization; SerializeFields adds the array by hand.
    /// </summary>
    [NonSerialized]
    private LorderiaDxfShape[] edgesList;
    /// <summary>
    /// Bit set: 1 reads as External, 4 as Derived, 16 as Outermost, and exactly 0 as Default. For
    /// example 17 is both External and Outermost, and 5 is External and Derived.
    /// </summary>
    private int hatchBoundaryType;
    /// <summary>
    /// Slot count used by AllocateEdges; set through NoOfEdges, which has no getter.
    /// </summary>
    private int edgesCount;

    public DxfHatchBoundary()
    {
      // Starts empty rather than null so Edges and ShapeList give empty lists before AllocateEdges
      // runs, since building a List from null throws.
      this.edgesList = new LorderiaDxfShape[0];
    }

    public IList<LorderiaDxfShape> Edges
    {
      get
      {
        // Returns a fresh List on each read, so changing it leaves the array alone, though the
        // edge objects are shared. HatchShape.GetBoundaryEdges casts this result to List, which
        // holds because a List is returned here.
        return new List<LorderiaDxfShape>(this.edgesList);
      }
    }

    public int BoundaryType
    {
      get
      {
        return this.hatchBoundaryType;
      }
      set
      {
        this.hatchBoundaryType = value;
      }
    }

    public int NoOfEdges
    {
      set
      {
        this.edgesCount = value;
      }
    }

    public bool External
    {
      get
      {
        return (this.hatchBoundaryType & 1) == 1;
      }
    }

    public bool Outermost
    {
      get
      {
        return (this.hatchBoundaryType & 16) == 16;
      }
    }

    public bool Derived
    {
      get
      {
        return (this.hatchBoundaryType & 4) == 4;
      }
    }

    public bool Default
    {
      get
      {
        return this.hatchBoundaryType == 0;
      }
    }

    public IList<IxtadorShape> ShapeList
    {
      get
      {
        // Each read of Edges copies the array, so this loop copies it several times per edge.
        // Inserts and unknown types add nothing, and a polyline may add several shapes or none.
        List<IxtadorShape> ixtadorShapeList = new List<IxtadorShape>();
        for (int index = 0; index < this.Edges.Count; ++index)
        {
          switch (this.Edges[index].ShapeType)
          {
            case DxfShapeType.Line:
              ixtadorShapeList.Add(DxfHatchBoundary.getHatchLine((LineShape) this.Edges[index]));
              continue;
            case DxfShapeType.Polyline:
              // BuildPolylineShapes works only on its first call for this boundary, so a second
              // read of ShapeList gets no polyline shapes.
              ixtadorShapeList.AddRange(this.BuildPolylineShapes((PolylineEdge) this.Edges[index]));
              continue;
            case DxfShapeType.EllipticArc:
              ixtadorShapeList.Add(DxfHatchBoundary.getHatchEllipticArcFromArc((EllipticArcShape) this.Edges[index]));
              continue;
            case DxfShapeType.Insert:
              continue;
            case DxfShapeType.Spline:
              ixtadorShapeList.Add(DxfHatchBoundary.getHatchSplinedPath((SplineEdge) this.Edges[index]));
              continue;
            default:
              continue;
          }
        }
        return ixtadorShapeList;
      }
    }

    /// <summary>
    /// When the polyline's points are in object coordinates, derives the frame's X axis from the
    /// extrusion normal N (world Y crossed with N when N lies within 1/64 of the Z axis in X and Y,
    /// else world Z crossed with N), then its Y axis as N crossed with that X axis. Only the X part
    /// of the unit X axis and the Y part of the unit Y axis are used, as per-coordinate factors.
    /// For N = (0,0,1) both are 1 and it returns early; for N = (0,0,-1) the X axis is (-1,0,0), so
    /// every X is negated while Y stays.
    /// </summary>
    private static void applyOCStoEdgePoints(List<DxfGroupValue> edgeVertices, PolylineEdge edge)
    {
      if (!edge.PointsRelativeToOcs)
        return;
      double x = edge.Extrusion[0];
      double y = edge.Extrusion[1];
      double z = edge.Extrusion[2];
      double worldYx = 0.0;
      double worldYy = 1.0;
      double worldYz = 0.0;
      double worldZx = 0.0;
      double worldZy = 0.0;
      double worldZz = 1.0;
      double threshold = 0.015625;
      double axisXx;
      double axisXy;
      double axisXz;
      if (Math.Abs(x) < threshold && Math.Abs(y) < threshold)
      {
        axisXx = z * worldYy - y * worldYz;
        axisXy = x * worldYz - z * worldYx;
        axisXz = y * worldYx - x * worldYy;
      }
      else
      {
        axisXx = z * worldZy - y * worldZz;
        axisXy = x * worldZz - z * worldZx;
        axisXz = y * worldZx - x * worldZy;
      }
      double axisYx = y * axisXz - z * axisXy;
      double axisYy = z * axisXx - x * axisXz;
      double axisYz = x * axisXy - y * axisXx;
      double scaleX = axisXx / Math.Sqrt(axisXx * axisXx + axisXy * axisXy + axisXz * axisXz);
      double scaleY = axisYy / Math.Sqrt(axisYx * axisYx + axisYy * axisYy + axisYz * axisYz);
      if (scaleX == 1.0 && scaleY == 1.0)
        return;
      // The list shares its vertex objects with polyline.Vertices, so this scaling also changes
      // the polyline's own points.
      for (int index = 0; index < edgeVertices.Count; ++index)
      {
        edgeVertices[index].Location.X *= (float) scaleX;
        edgeVertices[index].Location.Y *= (float) scaleY;
      }
    }

    /// <summary>
    /// Shifts otherAngle by whole turns until it is at or above startAngle and less than one turn
    /// past it, then returns the gap, a counterclockwise sweep in [0, 2π). Example: start 1, other
    /// 0.5 gives 0.5 + 2π - 1, about 5.783; equal angles give 0.
    /// </summary>
    private static float fixAngle(float startAngle, float otherAngle)
    {
      for (; (double) otherAngle > (double) startAngle; otherAngle -= 6.28318548f)
      {
      }
      for (; (double) otherAngle < (double) startAngle; otherAngle += 6.28318548f)
      {
      }
      return otherAngle - startAngle;
    }

    /// <summary>
    /// Like fixAngle but shifts startAngle instead, returning other minus start in (-2π, 0], a
    /// clockwise sweep. Example: start 0.5, other 1 moves start to about 6.783 and returns about
    /// -5.783.
    /// </summary>
    private static float fixAngleNeg(float startAngle, float otherAngle)
    {
      for (; (double) startAngle > (double) otherAngle; startAngle -= 6.28318548f)
      {
      }
      for (; (double) startAngle < (double) otherAngle; startAngle += 6.28318548f)
      {
      }
      return otherAngle - startAngle;
    }

    /// <summary>
    /// Builds the circular arc for a bulged polyline segment from v1 to v2 using v1's bulge; a
    /// positive bulge gets a positive sweep through fixAngle, a negative one a negative sweep
    /// through fixAngleNeg. Returns null when the two points coincide.
    /// </summary>
    private static IxtadorEllipticalArc getHatchEllipticArc(
      DxfGroupValue v1,
      DxfGroupValue v2)
    {
      IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
      ixtadorEllipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
      double x1 = (double) v1.Location.X;
      double y1 = (double) v1.Location.Y;
      double x2 = (double) v2.Location.X;
      double y2 = (double) v2.Location.Y;
      // A vertical chord makes this infinite and selects the first branch below; coincident points
      // give NaN but are caught by the chord test.
      double slope = (y2 - y1) / (x2 - x1);
      double chord = Math.Sqrt(Math.Pow(x1 - x2, 2.0) + Math.Pow(y1 - y2, 2.0));
      if (chord == 0.0)
        return null;
      // The sagitta is the arc's height over the chord midpoint, and the radius follows from r =
      // (s² + (c/2)²) / (2s). Example: bulge 1 and chord 2 give s = 1 and r = 1, a half circle
      // centered on the chord.
      double sagitta = Math.Abs(v1.Bulge * chord / 2.0);
      ixtadorEllipticalArc.MajorLength = (float) ((sagitta * sagitta + chord / 2.0 * (chord / 2.0)) / (2.0 * sagitta));
      // Equal axes make the elliptical arc a circle.
      ixtadorEllipticalArc.RatioMinorMajor = 1f;
      double startAngle;
      double endAngle;
      if (double.IsInfinity(slope))
      {
        // The center lies on the horizontal bisector of the vertical chord, r - s from the
        // midpoint; the first two angles are measured from the candidate on the right.
        double centerOffset = (double) ixtadorEllipticalArc.MajorLength - sagitta;
        startAngle = Math.Atan2(y1 - (y1 + y2) / 2.0, x1 - (x1 + x2) / 2.0 - centerOffset);
        endAngle = Math.Atan2(y2 - (y1 + y2) / 2.0, x2 - (x1 + x2) / 2.0 - centerOffset);
        ixtadorEllipticalArc.CenterPoint.Y = (float) (y1 + y2) / 2f;
        // Bulge sign and chord direction pick the side for the center; the left-side branches
        // recompute both angles from that center.
        if ((double) v1.Bulge > 0.0)
        {
          if (y1 > y2)
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 + centerOffset);
            // Adding a turn before the remainder maps atan2's (-π, π] into [0, 2π).
            startAngle = (startAngle + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
            endAngle = (endAngle + 6.2831853071795862) % 6.2831853071795862;
          }
          else
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 - centerOffset);
            startAngle = (Math.Atan2(y1 - (y1 + y2) / 2.0, x1 - (x1 + x2) / 2.0 + centerOffset) + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
            endAngle = (Math.Atan2(y2 - (y1 + y2) / 2.0, x2 - (x1 + x2) / 2.0 + centerOffset) + 6.2831853071795862) % 6.2831853071795862;
          }
          ixtadorEllipticalArc.SweepAngle = DxfHatchBoundary.fixAngle((float) startAngle, (float) endAngle);
        }
        else
        {
          if (y1 < y2)
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 + centerOffset);
            endAngle = (endAngle + 6.2831853071795862) % 6.2831853071795862;
            startAngle = (startAngle + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
          }
          else
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 - centerOffset);
            startAngle = (Math.Atan2(y1 - (y1 + y2) / 2.0, x1 - (x1 + x2) / 2.0 + centerOffset) + 6.2831853071795862) % 6.2831853071795862;
            endAngle = (Math.Atan2(y2 - (y1 + y2) / 2.0, x2 - (x1 + x2) / 2.0 + centerOffset) + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
          }
          ixtadorEllipticalArc.SweepAngle = DxfHatchBoundary.fixAngleNeg((float) startAngle, (float) endAngle);
        }
      }
      else
      {
        // For a sloped chord the center lies on the perpendicular bisector along (slope, -1); this
        // is the Y part of the r - s offset, and slope times it is the X part. Example: slope 1
        // and r - s = √2 give 1, so the candidates are the midpoint plus (1, -1) or minus it.
        double centerOffset = ((double) ixtadorEllipticalArc.MajorLength - sagitta) / Math.Sqrt(1.0 + slope * slope);
        startAngle = Math.Atan2(y1 - ((y1 + y2) / 2.0 - centerOffset), x1 - (x1 + x2) / 2.0 - slope * centerOffset);
        endAngle = Math.Atan2(y2 - ((y1 + y2) / 2.0 - centerOffset), x2 - (x1 + x2) / 2.0 - slope * centerOffset);
        if ((double) v1.Bulge > 0.0)
        {
          // The first candidate is kept or swapped for the opposite one by comparing the
          // magnitudes of the two atan2 angles measured from it; the swapped branch recomputes
          // both angles from the other center.
          if (Math.Abs(startAngle) <= Math.Abs(endAngle))
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 + slope * centerOffset);
            ixtadorEllipticalArc.CenterPoint.Y = (float) ((y1 + y2) / 2.0 - centerOffset);
            startAngle = (startAngle + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
            endAngle = (endAngle + 6.2831853071795862) % 6.2831853071795862;
          }
          else
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 - slope * centerOffset);
            ixtadorEllipticalArc.CenterPoint.Y = (float) ((y1 + y2) / 2.0 + centerOffset);
            startAngle = (Math.Atan2(y1 - ((y1 + y2) / 2.0 + centerOffset), x1 - (x1 + x2) / 2.0 + slope * centerOffset) + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
            endAngle = (Math.Atan2(y2 - ((y1 + y2) / 2.0 + centerOffset), x2 - (x1 + x2) / 2.0 + slope * centerOffset) + 6.2831853071795862) % 6.2831853071795862;
          }
          ixtadorEllipticalArc.SweepAngle = DxfHatchBoundary.fixAngle((float) startAngle, (float) endAngle);
        }
        else
        {
          // For a negative bulge the comparison runs the other way.
          if (Math.Abs(startAngle) >= Math.Abs(endAngle))
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 + slope * centerOffset);
            ixtadorEllipticalArc.CenterPoint.Y = (float) ((y1 + y2) / 2.0 - centerOffset);
            endAngle = (endAngle + 6.2831853071795862) % 6.2831853071795862;
            startAngle = (startAngle + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
          }
          else
          {
            ixtadorEllipticalArc.CenterPoint.X = (float) ((x1 + x2) / 2.0 - slope * centerOffset);
            ixtadorEllipticalArc.CenterPoint.Y = (float) ((y1 + y2) / 2.0 + centerOffset);
            startAngle = (Math.Atan2(y1 - ((y1 + y2) / 2.0 + centerOffset), x1 - (x1 + x2) / 2.0 + slope * centerOffset) + 6.2831853071795862) % 6.2831853071795862;
            ixtadorEllipticalArc.StartAngle = (float) startAngle;
            endAngle = (Math.Atan2(y2 - ((y1 + y2) / 2.0 + centerOffset), x2 - (x1 + x2) / 2.0 + slope * centerOffset) + 6.2831853071795862) % 6.2831853071795862;
          }
          ixtadorEllipticalArc.SweepAngle = DxfHatchBoundary.fixAngleNeg((float) startAngle, (float) endAngle);
        }
      }
      return ixtadorEllipticalArc;
    }

    /// <summary>
    /// Assigns the line's points without calling Clone, unlike the polyline and elliptic arc paths.
    /// </summary>
    private static IxtadorLine getHatchLine(LineShape ln)
    {
      IxtadorLine ixtadorLine = (IxtadorLine) ShapeFactory.CreateShape(IxtadorShapeType.Line);
      ixtadorLine.StartPoint = ln.StartPoint;
      ixtadorLine.EndPoint = ln.EndPoint;
      return ixtadorLine;
    }

    private static IxtadorBezierPath getHatchSplinedPath(SplineEdge spline)
    {
      return spline.GetCubicBezierPath();
    }

    /// <summary>
    /// Converts an elliptic arc edge; the major axis length is the length of UnitaryRadiusPoint and
    /// the axis angle is its direction.
    /// </summary>
    private static IxtadorEllipticalArc getHatchEllipticArcFromArc(EllipticArcShape arc)
    {
      float twoPi = 6.283185f;
      IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
      ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
      ellipticalArc.CenterPoint = arc.CenterPoint.Clone();
      ellipticalArc.MajorLength = (float) Math.Sqrt(Math.Pow((double) arc.UnitaryRadiusPoint.X, 2.0) + Math.Pow((double) arc.UnitaryRadiusPoint.Y, 2.0));
      ellipticalArc.RatioMinorMajor = arc.AxisRatio;
      // The remainder applies to atan2 alone, which already lies in (-π, π], so the stored angle
      // is atan2 plus a full turn, in (π, 3π].
      ellipticalArc.AxisAngle = (float) (6.2831853071795862 + Math.Atan2((double) arc.UnitaryRadiusPoint.Y, (double) arc.UnitaryRadiusPoint.X) % 6.2831853071795862);
      float startAngle = arc.AxisRatio;
      float endAngle = arc.EndAngle;
      ellipticalArc.SweepAngle = endAngle - startAngle;
      // A span of a full turn or more is reduced: the start is wrapped into [0, 2π) and, if the
      // end lies ahead, the end becomes start plus one turn, a full ellipse. Example: start 0, end
      // 7 gives a sweep of exactly 2π.
      if ((double) Math.Abs(ellipticalArc.SweepAngle) >= (double) twoPi)
      {
        float startRemainder = arc.AxisRatio % twoPi;
        float normalizedStart = (double) startRemainder >= 0.0 ? startRemainder : twoPi + startRemainder;
        if ((double) arc.EndAngle > (double) arc.AxisRatio)
        {
          endAngle = normalizedStart + twoPi;
        }
        else
        {
          float endRemainder = arc.EndAngle % twoPi;
          endAngle = (double) endRemainder >= 0.0 ? endRemainder : twoPi + endRemainder;
        }
        startAngle = normalizedStart;
      }
      // An end behind the start is moved one turn ahead so the sweep stays positive. Example:
      // start 2, end 1 gives end 1 + 2π and a sweep of about 5.283.
      endAngle = (double) endAngle >= (double) startAngle ? endAngle : twoPi + endAngle;
      ellipticalArc.StartAngle = startAngle;
      ellipticalArc.SweepAngle = endAngle - startAngle;
      return ellipticalArc;
    }

    /// <summary>
    /// Splits a polyline edge into runs of straight segments, each an IxtadorPolyline, plus one
    /// circular arc per bulged vertex. Example, open edge A, B, C (bulge 0.5), D with the rest at
    /// bulge 0: A and B are collected, C ends polyline A-B-C, and C to D becomes an arc, leaving
    /// nothing pending at the end.
    /// </summary>
    public IList<IxtadorShape> BuildPolylineShapes(PolylineEdge polyline)
    {
      List<DxfGroupValue> edgeVertices = new List<DxfGroupValue>();
      edgeVertices.AddRange(polyline.Vertices);
      List<IxtadorShape> ixtadorShapeList = new List<IxtadorShape>();
      IxtadorPolyline shape = (IxtadorPolyline) ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
      // The guard is per boundary, not per edge: once set, every later call returns an empty list.
      if (!this.shapeListConstructed)
      {
        DxfHatchBoundary.applyOCStoEdgePoints(edgeVertices, polyline);
        for (int index = 0; index < edgeVertices.Count - 1; ++index)
        {
          DxfGroupValue v1 = edgeVertices[index];
          DxfGroupValue v2 = edgeVertices[index + 1];
          // Bulge 0 means a straight segment, so only its start is stored; its end comes from the
          // next vertex or the closing step.
          if ((double) v1.Bulge == 0.0)
          {
            shape.Vertices.Add(v1.Location.Clone());
          }
          else
          {
            // A pending run ends at v1, where the arc starts, and a fresh polyline begins for any
            // straight segments after the arc.
            if (shape.Vertices.Count != 0)
            {
              shape.Vertices.Add(v1.Location.Clone());
              ixtadorShapeList.Add(shape);
              shape = (IxtadorPolyline) ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            }
            IxtadorEllipticalArc ellipticalArc = DxfHatchBoundary.getHatchEllipticArc(v1, v2);
            // Coincident points give no arc and are skipped.
            if (ellipticalArc != null)
              ixtadorShapeList.Add(ellipticalArc);
          }
        }
        // Flag 1 marks a closed edge, so the last vertex joins back to the first, either as a
        // straight segment that ends the run or as an arc.
        if (polyline.Flag == 1)
        {
          DxfGroupValue v1 = edgeVertices[edgeVertices.Count - 1];
          DxfGroupValue v2 = edgeVertices[0];
          if ((double) v1.Bulge == 0.0)
          {
            shape.Vertices.Add(v1.Location.Clone());
            shape.Vertices.Add(v2.Location.Clone());
            ixtadorShapeList.Add(shape);
          }
          else
          {
            if (shape.Vertices.Count > 0)
            {
              shape.Vertices.Add(v1.Location.Clone());
              ixtadorShapeList.Add(shape);
            }
            IxtadorEllipticalArc ellipticalArc = DxfHatchBoundary.getHatchEllipticArc(v1, v2);
            if (ellipticalArc != null)
              ixtadorShapeList.Add(ellipticalArc);
          }
        }
        else if (shape.Vertices.Count > 0)
        {
          // For an open edge a pending run gets the final vertex as its end.
          shape.Vertices.Add(edgeVertices[edgeVertices.Count - 1].Location.Clone());
          ixtadorShapeList.Add(shape);
        }
        this.shapeListConstructed = true;
      }
      return ixtadorShapeList;
    }

    /// <summary>
    /// Edge type codes: 1 line, 2 circular arc (an elliptic arc with axis ratio 1), 3 elliptic arc,
    /// 4 spline, 5 polyline; any other code leaves the slot as it was. edgeNo must lie within the
    /// array made by AllocateEdges.
    /// </summary>
    public void CreateEdge(int edgeNo, int edgeType)
    {
      switch (edgeType)
      {
        case 1:
          this.edgesList[edgeNo] = new LineShape();
          break;
        case 2:
          EllipticArcShape ellipticArc = new EllipticArcShape();
          ellipticArc.ElipticalArcType = ShapeManipulatingType.CircularArc;
          ellipticArc.AxisRatio = 1f;
          this.edgesList[edgeNo] = ellipticArc;
          break;
        case 3:
          this.edgesList[edgeNo] = new EllipticArcShape();
          break;
        case 4:
          this.edgesList[edgeNo] = new SplineEdge();
          break;
        case 5:
          this.edgesList[edgeNo] = new PolylineEdge();
          break;
      }
    }

    public LorderiaDxfShape GetEdge(int edgeNo)
    {
      // Returns null for a slot that CreateEdge has not filled.
      return this.edgesList[edgeNo];
    }

    public void AllocateEdges()
    {
      // Replaces the array with edgesCount null slots and drops any edges made before, so
      // NoOfEdges must be set first.
      this.edgesList = new LorderiaDxfShape[this.edgesCount];
    }

    public object Duplicate()
    {
      // Copies only the type and count; the copy keeps the empty edge array from the constructor
      // and a false polyline flag, so its edges must be allocated and built again.
      DxfHatchBoundary dxfHatchBoundary = new DxfHatchBoundary();
      dxfHatchBoundary.hatchBoundaryType = this.hatchBoundaryType;
      dxfHatchBoundary.edgesCount = this.edgesCount;
      return dxfHatchBoundary;
    }

    public void SerializeFields(SerializationInfo info)
    {
      // Writes the edge array, count and type under fixed names; the polyline flag is not written.
      info.AddValue("HatchBoundaryArray", this.edgesList);
      info.AddValue("HatchEdgesCount", this.edgesCount);
      info.AddValue("HatchBoundaryType", this.hatchBoundaryType);
    }
  }
}
