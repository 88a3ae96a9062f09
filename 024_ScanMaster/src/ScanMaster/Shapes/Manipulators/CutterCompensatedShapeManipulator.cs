/*
 * Adapts the generic shape-manipulation interface to a cutter-compensated shape, which holds an
 * original shape, a list of clipping boundary points and a list of resulted cutter shapes (the
 * offset pieces). Move, rotate and scale change the original shape and then call
 * InvalidateResultedData, so results derived from the old geometry are not reused. Transform
 * instead returns the transformed original and invalidates nothing. Queries such as distance,
 * boundary, containment and point location read only the resulted cutter shape list, and each
 * returns a neutral value (0, null, false or Nondeterministic) when that list is empty.
 */
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;
using System;
using System.Collections.Generic;

namespace ScanMaster.Shapes.Manipulators;

/// <summary>
/// Every method casts its shape argument to CutterCompensatedShape, so passing any other shape type
/// throws InvalidCastException.
/// </summary>
internal class CutterCompensatedShapeManipulator : IShapeManipulator
{
  /// <summary>
  /// Holds the same value as ManipulatorType, but as a compile-time constant, so it can appear
  /// where a constant expression is required, such as a switch label.
  /// </summary>
  public const IxtadorManipulatorType CutterCompensatedManipulatorType = IxtadorManipulatorType.CuttererCompensatedShape;

  public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.CuttererCompensatedShape;

  /// <summary>
  /// Translates a reference point given on the compensated shape's bounding box to the matching
  /// anchor on the original shape's box. Eight anchors are recognised: four corners and four edge
  /// midpoints. The centre is not mapped. Example: compensated box (-1,-1)-(11,11) and original box
  /// (0,0)-(10,10); refPoint (11,5) equals middleRight (11,(-1+11)/2), so the result is
  /// (10,(0+10)/2) = (10,5).
  /// </summary>
  private static IxtadorPoint MapReferencePoint(CutterCompensatedShape shape, IxtadorPoint refPoint)
  {
    IxtadorPoint mappedPoint = new IxtadorPoint();
    // The result starts as a copy, so the caller's refPoint is never modified. It comes back
    // unchanged when there is no original shape, when either boundary fails, or when no anchor
    // matches.
    mappedPoint.Copy(refPoint);
    if (shape.OriginalShape != null)
    {
      // Anchor matching uses this tolerance, so a point that is only slightly off an anchor
      // through float arithmetic still maps.
      float tolerance = 1E-05f;
      IxtadorRectangle compensatedBoundary = new IxtadorRectangle();
      IxtadorRectangle originalBoundary = new IxtadorRectangle();
      bool hasCompensatedBoundary = shape.Boundary(compensatedBoundary);
      bool hasOriginalBoundary = shape.OriginalShape.Boundary(originalBoundary);
      // The non-short-circuit & evaluates both Boundary calls. Mapping happens only when both
      // boxes were obtained.
      if (hasCompensatedBoundary & hasOriginalBoundary)
      {
        float left = compensatedBoundary.LowerLeftPoint.X;
        float bottom = compensatedBoundary.LowerLeftPoint.Y;
        float right = compensatedBoundary.UpperRightPoint.X;
        float top = compensatedBoundary.UpperRightPoint.Y;
        IxtadorPoint lowerRight = new IxtadorPoint(right, bottom);
        IxtadorPoint upperLeft = new IxtadorPoint(left, top);
        IxtadorPoint middleLeft = new IxtadorPoint(left, (bottom + top) / 2f);
        IxtadorPoint middleBottom = new IxtadorPoint((left + right) / 2f, bottom);
        IxtadorPoint middleRight = new IxtadorPoint(right, (bottom + top) / 2f);
        IxtadorPoint middleTop = new IxtadorPoint((left + right) / 2f, top);
        // The checks run corners first, then midpoints, and the first match wins. In a zero-height
        // box the lower-left corner and middleLeft coincide, so the corner mapping is chosen.
        if (compensatedBoundary.LowerLeftPoint.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.LowerLeftPoint);
        else if (compensatedBoundary.UpperRightPoint.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.UpperRightPoint);
        else if (lowerRight.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.UpperRightPoint.X, originalBoundary.LowerLeftPoint.Y);
        else if (upperLeft.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.LowerLeftPoint.X, originalBoundary.UpperRightPoint.Y);
        else if (middleLeft.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.LowerLeftPoint.X, (originalBoundary.LowerLeftPoint.Y + originalBoundary.UpperRightPoint.Y) / 2f);
        else if (middleBottom.EqualXY(refPoint, tolerance))
          mappedPoint.Copy((originalBoundary.LowerLeftPoint.X + originalBoundary.UpperRightPoint.X) / 2f, originalBoundary.LowerLeftPoint.Y);
        else if (middleRight.EqualXY(refPoint, tolerance))
          mappedPoint.Copy(originalBoundary.UpperRightPoint.X, (originalBoundary.LowerLeftPoint.Y + originalBoundary.UpperRightPoint.Y) / 2f);
        else if (middleTop.EqualXY(refPoint, tolerance))
          mappedPoint.Copy((originalBoundary.LowerLeftPoint.X + originalBoundary.UpperRightPoint.X) / 2f, originalBoundary.UpperRightPoint.Y);
      }
    }
    return mappedPoint;
  }

  /// <summary>
  /// Builds a fresh shape of the cutter-compensated type through the factory, then copies the
  /// source's state into it with Copy.
  /// </summary>
  public IxtadorShape Clone(IxtadorShape shape)
  {
    IxtadorShape clone = ShapeFactory.CreateShape(CutterCompensatedShape.CutterCompensatedShapeType);
    clone.Copy(shape);
    return clone;
  }

  /// <summary>
  /// This is the only transform that also shifts the clipping boundary points, by the same dx and
  /// dy as the original. Nothing moves when there is no original, even if clipping points exist.
  /// </summary>
  public void Move(IxtadorShape shape, float dx, float dy)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape != null)
    {
      cutterCompensatedShape.OriginalShape.Move(dx, dy);
      if (cutterCompensatedShape.ClippingBoundaryPointList.Count > 0)
      {
        foreach (IxtadorPoint clippingBoundaryPoint in cutterCompensatedShape.ClippingBoundaryPointList)
          clippingBoundaryPoint.Move(dx, dy);
      }
      // Called after the original has changed, so resulted data computed from the old position is
      // not reused.
      cutterCompensatedShape.InvalidateResultedData();
    }
  }

  /// <summary>
  /// Only the original shape is rotated. The clipping boundary points keep their positions.
  /// </summary>
  public void Rotate(IxtadorShape shape, float angle)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape == null)
      return;
    cutterCompensatedShape.OriginalShape.Rotate(angle);
    cutterCompensatedShape.InvalidateResultedData();
  }

  /// <summary>
  /// refPoint is passed to the original as is, without the anchor mapping that the reference-point
  /// Scale overload applies.
  /// </summary>
  public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape == null)
      return;
    cutterCompensatedShape.OriginalShape.Rotate(angle, refPoint);
    cutterCompensatedShape.InvalidateResultedData();
  }

  public void Scale(IxtadorShape shape, float scaleFactor)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape == null)
      return;
    cutterCompensatedShape.OriginalShape.Scale(scaleFactor);
    cutterCompensatedShape.InvalidateResultedData();
  }

  public void Scale(IxtadorShape shape, float scaleX, float scaleY)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape == null)
      return;
    cutterCompensatedShape.OriginalShape.Scale(scaleX, scaleY);
    cutterCompensatedShape.InvalidateResultedData();
  }

  /// <summary>
  /// Scaling about an anchor of the compensated box becomes scaling about the same anchor of the
  /// original's box. For example, the compensated lower-left corner maps to the original's
  /// lower-left corner. Any other refPoint is used unchanged.
  /// </summary>
  public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.OriginalShape == null)
      return;
    IxtadorPoint ixtadorPoint = CutterCompensatedShapeManipulator.MapReferencePoint(cutterCompensatedShape, refPoint);
    cutterCompensatedShape.OriginalShape.Scale(scaleX, scaleY, ixtadorPoint);
    cutterCompensatedShape.InvalidateResultedData();
  }

  /// <summary>
  /// shapeBoundary is ignored. Behaviour is exactly that of the four-argument overload, including
  /// the anchor mapping.
  /// </summary>
  public void Scale(
    IxtadorShape shape,
    float scaleX,
    float scaleY,
    IxtadorRectangle shapeBoundary,
    IxtadorPoint refPoint)
  {
    this.Scale(shape, scaleX, scaleY, refPoint);
  }

  /// <summary>
  /// Returns whatever the original shape's Transform returns, not a compensated shape. It returns
  /// null when there is no original. The shape itself is not invalidated here.
  /// </summary>
  public IxtadorShape Transform(
    IxtadorShape shape,
    float a,
    float b,
    float c,
    float d,
    float xShift,
    float yShift)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.OriginalShape != null ? cutterCompensatedShape.OriginalShape.Transform(a, b, c, d, xShift, yShift) : (IxtadorShape) null;
  }

  /// <summary>
  /// Returns the minimum of the per-piece distances. With an empty list it returns 0.0, not
  /// float.MaxValue.
  /// </summary>
  public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return 0.0f;
    float num = float.MaxValue;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      float val2 = cutterShape.ShortestDistanceFromPoint(point);
      num = val2 < num ? val2 : num;
    }
    return num;
  }

  /// <summary>
  /// Returns Nondeterministic when there are no offset pieces. If every piece reports the same
  /// location, that location is returned. If any two differ, the result is Nondeterministic. A
  /// Nondeterministic from the first piece is replaced by the next piece's answer.
  /// </summary>
  public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    PointLocation pointLocation1 = PointLocation.Nondeterministic;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return pointLocation1;
    PointLocation pointLocation2 = PointLocation.Nondeterministic;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      pointLocation2 = cutterShape.WhereThePointIs(point);
      // After the first definite answer is latched, a later piece reporting Nondeterministic
      // counts as a difference. For example, Inside then Nondeterministic returns
      // Nondeterministic, while Nondeterministic, Inside, Inside returns Inside.
      if (pointLocation1 == PointLocation.Nondeterministic)
        pointLocation1 = pointLocation2;
      if (pointLocation2 != pointLocation1)
        return PointLocation.Nondeterministic;
    }
    return pointLocation1;
  }

  /// <summary>
  /// Produces the combined box of all offset pieces through ShapeUtil. With an empty list,
  /// &amp;&amp; short-circuits: the method returns false and shapeBoundary is left untouched.
  /// </summary>
  public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.Boundary((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, shapeBoundary);
  }

  /// <summary>
  /// Follows the same pattern as Boundary. The ref argument is written only when the list is
  /// non-empty; otherwise it keeps the caller's value and the method returns false.
  /// </summary>
  public bool BoundaryHeight(IxtadorShape shape, ref float height)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryHeight((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref height);
  }

  /// <summary>
  /// The corner is written into the caller's lowerLeftCorner point instead of being returned. On an
  /// empty list the point is left as it was.
  /// </summary>
  public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryLowerLeftCorner((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, lowerLeftCorner);
  }

  public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryMaximumX((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref maximumX);
  }

  public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryMaximumY((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref maximumY);
  }

  public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryMinimumX((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref minimumX);
  }

  public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryMinimumY((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref minimumY);
  }

  /// <summary>
  /// Fills boundaryUpperRightCorner in place, with the same empty-list behaviour as
  /// BoundaryLowerLeftCorner.
  /// </summary>
  public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint boundaryUpperRightCorner)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryUpperRightCorner((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, boundaryUpperRightCorner);
  }

  public bool BoundaryWidth(IxtadorShape shape, ref float width)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    return cutterCompensatedShape.ResultedCutterShapeList.Count > 0 && ShapeUtil.BoundaryWidth((IEnumerable<IxtadorShape>) cutterCompensatedShape.ResultedCutterShapeList, ref width);
  }

  /// <summary>
  /// Returns the closest point found on any piece, or null with an empty list.
  /// </summary>
  public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    IxtadorPoint ixtadorPoint1 = (IxtadorPoint) null;
    float num2 = float.MaxValue;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return ixtadorPoint1;
    // The result is seeded with the first piece's answer, so if every piece returns null the
    // result is null. The first piece is queried again inside the loop.
    ixtadorPoint1 = cutterCompensatedShape.ResultedCutterShapeList[0].ClosestPointTo(point);
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      IxtadorPoint ixtadorPoint2 = cutterShape.ClosestPointTo(point);
      if (ixtadorPoint2 != null)
      {
        float val2 = Math.Abs(ixtadorPoint2.DistanceTo(point));
        // The strict < keeps the earlier piece on a tie. For example, distances 3, 1, 1 select the
        // second piece's point.
        if (val2 < num2)
        {
          num2 = val2;
          ixtadorPoint1 = ixtadorPoint2;
        }
      }
    }
    return ixtadorPoint1;
  }

  /// <summary>
  /// Returns true as soon as any single piece crosses or lies inside rect.
  /// </summary>
  public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return false;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      if (cutterShape.CrossesOrInsideRectangle(rect))
        return true;
    }
    return false;
  }

  public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return false;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      if (cutterShape.CrossesRectangle(rect))
        return true;
    }
    return false;
  }

  /// <summary>
  /// Returns true when any one piece lies inside rect, even if other pieces extend outside it.
  /// </summary>
  public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return false;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      if (cutterShape.InsideRectangle(rect))
        return true;
    }
    return false;
  }

  /// <summary>
  /// Returns true when point lies on any offset piece. Points on the original shape alone do not
  /// count.
  /// </summary>
  public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
  {
    CutterCompensatedShape cutterCompensatedShape = (CutterCompensatedShape) shape;
    if (cutterCompensatedShape.ResultedCutterShapeList.Count <= 0)
      return false;
    foreach (IxtadorShape cutterShape in cutterCompensatedShape.ResultedCutterShapeList)
    {
      if (cutterShape.IsPointOnTheShape(point))
        return true;
    }
    return false;
  }
}
