/*
 * Implements the manipulator for paths made of cubic Bezier segments. The shape's point list is
 * read in separate groups of four (start, two control points, end) at indices 0–3, 4–7 and so on,
 * and a trailing group of fewer than four points is ignored. Move, Rotate and Scale change the
 * shape's points in place, while Transform works on a clone and returns it. The hit tests and
 * bounds queries all run the same four-point loop, hand each segment to a private static helper,
 * and combine the answers with a first-hit break or a running minimum or maximum. Bounds are
 * exact, from the roots of each coordinate's derivative; point and edge tests use real roots of a
 * cubic from MathUtil.FindRoot; distance and containment sample t in steps of 0.01.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace Ixtador.Framework.Shapes.Manipulator
{
   /// <summary>
   /// Has no fields, so every member works only on its arguments. Most members cast the shape to
   /// IxtadorBezierPath, so passing any other shape type throws InvalidCastException at the cast.
   /// </summary>
   public class BezierPathManipulator: IShapeManipulator
   {
      public IxtadorManipulatorType ManipulatorType
      {
         get { return IxtadorManipulatorType.BezierPath; }
      }

      /// <summary>
      /// Builds the copy by asking ShapeFactory for a new BezierPath and letting it copy the
      /// source, instead of calling shape.Clone() as Transform does.
      /// </summary>
      public IxtadorShape Clone(IxtadorShape shape)
      {
         IxtadorShape clonedShape = ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
         clonedShape.Copy(shape);

         return clonedShape;
      }

      /// <summary>
      /// Shifts every stored point by (dx, dy), control points included. A Bezier curve moves with
      /// its control points, so the whole path moves without changing form. The input shape itself
      /// is modified.
      /// </summary>
      public void Move(IxtadorShape shape, float dx, float dy)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Move(dx, dy);
         }
      }

      /// <summary>
      /// Rotates each stored point with the point's own one-argument Rotate. Because control points
      /// turn together with the end points, the curves keep their form.
      /// </summary>
      public void Rotate(IxtadorShape shape, float angle)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Rotate(angle);
         }
      }

      /// <summary>
      /// Same as the overload above, but each point turns about refPoint.
      /// </summary>
      public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Rotate(angle, refPoint);
         }
      }


      /// <summary>
      /// Scales every stored point by the same factor through the point's own Scale, changing the
      /// shape in place.
      /// </summary>
      public void Scale(IxtadorShape shape, float scaleFactor)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Scale(scaleFactor);
         }
      }

      /// <summary>
      /// Scales x and y of every stored point by separate factors, in place.
      /// </summary>
      public void Scale(IxtadorShape shape, float scaleX, float scaleY)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Scale(scaleX, scaleY);
         }
      }

      /// <summary>
      /// Delegates to the overload that scales about refPoint; only refPoint is passed on.
      /// </summary>
      public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
      {
          Scale(shape, scaleX, scaleY, refPoint);
      }

      /// <summary>
      /// Per-axis scaling of every stored point about refPoint, in place.
      /// </summary>
      public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
             bezierPath.Points[i].Scale(scaleX, scaleY, refPoint);
         }
      }

      /// <summary>
      /// Applies the same six-number transform to every point of a clone and returns that clone.
      /// Unlike Move, Rotate and Scale, the input shape is left unchanged.
      /// </summary>
      public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
      {
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape.Clone();

         for (int i = 0; i < bezierPath.Points.Count; ++i)
         {
            bezierPath.Points[i].Transform(a, b, c, d, xShift, yShift);
         }

         return bezierPath;
      }

      public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
      {
         // The result is true as soon as one four-point segment reports the point on its curve.
         // With fewer than four points no segment is tested and the result stays false.
         bool onTheLine = false;
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            IxtadorPoint A = points[n + 0];
            IxtadorPoint B = points[n + 1];
            IxtadorPoint C = points[n + 2];
            IxtadorPoint D = points[n + 3];

            onTheLine = IsBezierPointOnTheLine(A, B, C, D, point);

            if (onTheLine == true)
            {
                break;
            }
         }

         return onTheLine;
      }

      //-------------------------------------------------------
      public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
      {
         return PointLocation.Outside;
      }
      //--------------------------------------------------------
      // Determines whether a point lies on a cubic bezier curve.
      // Arguments: [A,B,C,D] = the four bezier points of the curve
      //            [P] = the point in question
      private static bool IsBezierPointOnTheLine(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D, IxtadorPoint P)
      {
         // Solves x(t) = P.X for t, then checks whether y(t) matches P.Y: i + j*t + k*t^2 + l*t^3
         // = 0, handed to the solver highest power first.
         bool pointIsInside = false;
         // These are the power-basis coefficients of x(t) - P.X, from expanding the Bernstein
         // terms. Example: A.X=0, B.X=0, C.X=10, D.X=10 and P.X=5 give i=-5, j=0, k=30, l=-20. The
         // cubic -20t^3 + 30t^2 - 5 is zero at t=0.5 (-2.5 + 7.5 - 5).
         float i = A.X - P.X;
         float j = -3 * A.X + 3 * B.X;
         float k = 3 * A.X - 6 * B.X + 3 * C.X;
         float l = -A.X + 3 * B.X - 3 * C.X + D.X;

         // If all four coefficients are zero, x(t) equals P.X for every t and there is no single t
         // to solve for. The solver is then skipped and the result stays false.
         if (i != 0 || j != 0 || k != 0 || l != 0)
         {
            ComplexNumber[] roots = MathUtil.FindRoot(new float[] { l, k, j, i });

            for (int n = 0; n < roots.Length; ++n)
            {
               // Only roots reported with an imaginary part of exactly zero are used as values of
               // t.
               if (roots[n].ImaginaryNumber == 0)
               {
                  float t = (float)roots[n].RealNumber;

                  // Evaluates y(t) in Bernstein form at the root found for x. In the example above
                  // t=0.5 gives 0.125*A.Y + 0.375*B.Y + 0.375*C.Y + 0.125*D.Y.
                  float y = (1 - t) * (1 - t) * (1 - t) * A.Y + 3 * t * (1 - t) * (1 - t) * B.Y +
                        3 * (t * t) * (1 - t) * C.Y + t * t * t * D.Y;

                  // Y is compared with a tolerance of 3 through FloatEq. X uses no
                  // tolerance, because the root gives an exact solution for x.
                  if (MathUtil.FloatEq(P.Y, y, 3))
                  {
                     pointIsInside = true;
                     break;
                  }
               }
            }
         }

         return pointIsInside;
      }

      //---------------------------------------------------
      public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
      {
         // Tests each four-point segment against the rectangle's edges and stops at the first
         // segment that crosses one. A path with fewer than four points tests nothing and gives
         // false.
         bool polygonCrossesRect = false;
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

         // One list is reused for all segments. It receives the current segment's four points, and
         // Clear empties it before the next segment, so the helper always finds that segment at
         // indices 0 to 3.
         List<IxtadorPoint> A = new List<IxtadorPoint>();

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            A.Add(points[n + 0]);
            A.Add(points[n + 1]);
            A.Add(points[n + 2]);
            A.Add(points[n + 3]);

            polygonCrossesRect = CrossesRectangle(A, rect);

            if (polygonCrossesRect == true)
            {
               break;
            }
            else
            {
               A.Clear();
            }
         }

         return polygonCrossesRect;
      }

      //--------------------------------------------------
      public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
      {
         // True only when the first point and every complete segment lie inside. An empty path, or
         // one whose first point lies on or outside the border, gives false. The first point is
         // tested here because the per-segment helper does not test a segment's start point on its
         // own.
         bool polygonIsInsideRect = false;
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

         if (points.Count > 0)
         {
            if (PointIsInsideRectangle(points[0], rect))
            {
               polygonIsInsideRect = true;

               // Each segment result overwrites the flag, and the loop stops at the first false.
               // With one to three points the loop does not run, so only points[0] decides the
               // answer.
               for (int n = 0; n < points.Count - 3; n += 4)
               {
                  polygonIsInsideRect = InsideRectangle(points[n + 0], points[n + 1], points[n + 2], points[n + 3], rect);

                  if (polygonIsInsideRect == false)
                  {
                     break;
                  }
               }
            }
         }

         return polygonIsInsideRect;
      }

      //-----------------------------------------------------
      public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
      {
         // Uses the shape's own InsideRectangle and CrossesRectangle methods, not this class's
         // overloads. The crossing test runs only when the inside test returns false.
         IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;

         if (bezierPath.InsideRectangle(rect) || bezierPath.CrossesRectangle(rect))
         {
            return true;
         }

         return false;
      }

      //-----------------------------------------------------
      public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
      {
         // Keeps the smallest sampled distance over all segments, so the result is approximate. A
         // path with fewer than four points returns float.MaxValue.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         float d;
         float minimum = float.MaxValue;

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            d = DistanceBetweenBezierPointsAndPoint(points[n + 0], points[n + 1], points[n + 2], points[n + 3], point);

            if (d < minimum)
            {
               minimum = d;
            }
         }

         return minimum;
      }

      //-----------------------------------------------------
      public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
      {
         return null;
      }

      //-----------------------------------------------
      public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
      {
         // Keeps a running minimum of each segment's exact minimum x. The method returns true in
         // every case; for a path with fewer than four points minimumX stays at float.MaxValue, so
         // the return value does not signal an empty path.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         float x = float.MaxValue;

         minimumX = float.MaxValue;
         for (int n = 0; n < points.Count - 3; n += 4)
         {
            x = BoundaryMinimumX(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (x < minimumX)
            {
               minimumX = x;
            }
         }

         return true;
      }

      //------------------------------------------------
      public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
      {
         // Same running minimum as BoundaryMinimumX, over each segment's exact minimum y. With
         // fewer than four points the result is float.MaxValue.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         float y = float.MaxValue;

         minimumY = float.MaxValue;
         for (int n = 0; n < points.Count - 3; n += 4)
         {
            y = BoundaryMinimumY(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (y < minimumY)
            {
               minimumY = y;
            }
         }

         return true;
      }

      //------------------------------------------------------
      public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
      {
         // Starts at float.MinValue, the most negative float, so the first segment's maximum
         // always replaces it. With fewer than four points that value is what the caller receives.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         float x = float.MaxValue;

         maximumX = float.MinValue;
         for (int n = 0; n < points.Count - 3; n += 4)
         {
            x = BoundaryMaximumX(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (x > maximumX)
            {
               maximumX = x;
            }
         }

         return true;
      }

      //--------------------------------------------------------------
      public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
      {
         // Same running maximum as BoundaryMaximumX, over each segment's exact maximum y.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         float y = float.MaxValue;

         maximumY = float.MinValue;
         for (int n = 0; n < points.Count - 3; n += 4)
         {
            y = BoundaryMaximumY(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (y > maximumY)
            {
               maximumY = y;
            }
         }

         return true;
      }


      //------------------------------------------------------------
      public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
      {
         // Fills the caller's point in place with the smallest x and the smallest y over all
         // segments. The two minima can come from different segments and different t, so the
         // corner need not lie on the curve. With fewer than four points it stays at
         // (float.MaxValue, float.MaxValue).
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

         lowerLeftCorner.X = float.MaxValue;
         lowerLeftCorner.Y = float.MaxValue;

         IxtadorPoint point = IxtadorPoint.New();

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            point = LeftLowerBoundaryCorner(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (point.X < lowerLeftCorner.X)
            {
               lowerLeftCorner.X = point.X;
            }
            if (point.Y < lowerLeftCorner.Y)
            {
               lowerLeftCorner.Y = point.Y;
            }
         }

         return true;
      }

      //-----------------------------------------------------
      public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
      {
         // Maximum counterpart of BoundaryLowerLeftCorner: the largest x and largest y over all
         // segments, written into the caller's point. With fewer than four points both stay at
         // float.MinValue.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

         upperRightCorner.X = float.MinValue;
         upperRightCorner.Y = float.MinValue;

         IxtadorPoint point = IxtadorPoint.New();

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            point = RightUpperBoundaryCorner(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (point.X > upperRightCorner.X)
            {
               upperRightCorner.X = point.X;
            }
            if (point.Y > upperRightCorner.Y)
            {
               upperRightCorner.Y = point.Y;
            }
         }

         return true;
      }

      //-------------------------------------------
      public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
      {
         // Resets the caller's rectangle to an inverted box (lower-left at +max, upper-right at
         // -max), so the first segment's box replaces every side, and then widens it with each
         // later segment. Example: segments spanning x 0..7.5 and x 5..12 give LowerLeft.X = 0 and
         // UpperRight.X = 12. The rectangle's LowerLeft and UpperRight points must already exist.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         IxtadorRectangle bezierBoundary;

         shapeBoundary.LowerLeft.X = float.MaxValue;
         shapeBoundary.LowerLeft.Y = float.MaxValue;
         shapeBoundary.UpperRight.X = float.MinValue;
         shapeBoundary.UpperRight.Y = float.MinValue;

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            bezierBoundary = BoundaryBezier(points[n + 0], points[n + 1], points[n + 2], points[n + 3]);

            if (bezierBoundary.LowerLeft.X < shapeBoundary.LowerLeft.X)
            {
               shapeBoundary.LowerLeft.X = bezierBoundary.LowerLeft.X;
            }
            if (bezierBoundary.LowerLeft.Y < shapeBoundary.LowerLeft.Y)
            {
               shapeBoundary.LowerLeft.Y = bezierBoundary.LowerLeft.Y;
            }
            if (bezierBoundary.UpperRight.X > shapeBoundary.UpperRight.X)
            {
               shapeBoundary.UpperRight.X = bezierBoundary.UpperRight.X;
            }
            if (bezierBoundary.UpperRight.Y > shapeBoundary.UpperRight.Y)
            {
               shapeBoundary.UpperRight.Y = bezierBoundary.UpperRight.Y;
            }
         }

         return true;
      }


      //-------------------------------------------------------
      public bool BoundaryWidth(IxtadorShape shape, ref float width)
      {
         // Width runs from the leftmost to the rightmost extent of all segment boxes. With fewer
         // than four points, minX and maxX keep their start values, and float.MinValue -
         // float.MaxValue overflows to negative infinity.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         IxtadorRectangle bezierBoundary;
         float minX = float.MaxValue;
         float maxX = float.MinValue;

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            bezierBoundary = BoundaryBezier(points[n + 0],
                                 points[n + 1], points[n + 2], points[n + 3]);

            if (bezierBoundary.LowerLeft.X < minX)
            {
               minX = bezierBoundary.LowerLeft.X;
            }
            if (bezierBoundary.UpperRight.X > maxX)
            {
               maxX = bezierBoundary.UpperRight.X;
            }
         }

         width = maxX - minX;

         return true;
      }

      //--------------------------------------------------------
      public bool BoundaryHeight(IxtadorShape shape, ref float height)
      {
         // Same as BoundaryWidth on the y extents. An empty or too-short path gives negative
         // infinity.
         IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;
         IxtadorRectangle bezierBoundary;
         float minY = float.MaxValue;
         float maxY = float.MinValue;

         for (int n = 0; n < points.Count - 3; n += 4)
         {
            bezierBoundary = BoundaryBezier(points[n + 0],
                                 points[n + 1], points[n + 2], points[n + 3]);

            if (bezierBoundary.LowerLeft.Y < minY)
            {
               minY = bezierBoundary.LowerLeft.Y;
            }
            if (bezierBoundary.UpperRight.Y > maxY)
            {
               maxY = bezierBoundary.UpperRight.Y;
            }
         }

         height = maxY - minY;

         return true;
      }

      #region B3
      //------------------------------------------------------------------------------------
      private static float DistanceBetweenBezierPointsAndPoint(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D, IxtadorPoint P)
      {
         // Samples the curve at t = 0, 0.01, 0.02, ... while t stays below 1 and keeps the
         // smallest Euclidean distance to P. The answer is therefore the distance to the nearest
         // sample, which can be slightly larger than the exact distance to the curve. Because t is
         // a float summed in steps, the end point D is reached only approximately.
         float x, y, distance;
         float step = 0.01f;
         float minimum = float.MaxValue;
         float t = 0;

         while (t < 1)
         {
            x = (1 - t) * (1 - t) * (1 - t) * A.X + 3 * t * (1 - t) * (1 - t) * B.X +
                3 * t * t * (1 - t) * C.X + t * t * t * D.X;
            y = (1 - t) * (1 - t) * (1 - t) * A.Y + 3 * t * (1 - t) * (1 - t) * B.Y +
                3 * t * t * (1 - t) * C.Y + t * t * t * D.Y;

            distance = (float)Math.Sqrt((P.X - x) * (P.X - x) + (P.Y - y) * (P.Y - y));

            if (distance < minimum)
            {
               minimum = distance;
            }

            t += step;
         }

         return minimum;
      }

      //------------------------------------------------------------------------------------
      private static float BoundaryMaximumX(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Finds the exact largest x of one segment. c1, c2 and c3 are power-basis coefficients,
         // so x(t) = c3 t^3 + c2 t^2 + c1 t + x0. a, b and c are the coefficients of its
         // derivative, 3 c3 t^2 + 2 c2 t + c1. Inside (0,1), x can only turn where that derivative
         // is zero.
         float maxX = float.MinValue;
         double x0 = A.X;
         double x1 = B.X;
         double x2 = C.X;
         double x3 = D.X;
         double c1 = 3 * (x1 - x0);
         double c2 = 3 * (x2 - x1) - c1;
         double c3 = x3 - x0 - c1 - c2;
         double a = 3 * c3;
         double b = 2 * c2;
         double c = c1;
         double t1 = 0, t2 = 0;

         // Uses the quadratic formula when the derivative is quadratic and the single root -c/b
         // when it is linear. When it is constant, t1 = t2 = 0, which only re-tests the start
         // point. A negative discriminant makes Math.Sqrt return NaN, which fails both range
         // checks below, so then only the end points count. Example: A.X=0, B.X=10, C.X=10, D.X=0
         // give c1=30, c2=-30, c3=0, so a=0, b=-60, c=30 and t=0.5.
         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         // The end points are always candidates, since the maximum can fall at t=0 or t=1 where
         // the derivative need not be zero.
         maxX = float.MinValue;
         if (A.X > maxX)
         {
            maxX = A.X;
         }
         if (D.X > maxX)
         {
            maxX = D.X;
         }

         // A turning point counts only for t in [0,1]. In the example, x(0.5) = -30*0.25 + 30*0.5
         // = 7.5, which beats both end points (0), so the result is 7.5.
         if (0 <= t1 && t1 <= 1)
         {
            double x = c3 * t1 * t1 * t1 + c2 * t1 * t1 + c1 * t1 + x0;

            if (x > maxX)
            {
               maxX = (float)x;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double x = c3 * t2 * t2 * t2 + c2 * t2 * t2 + c1 * t2 + x0;

            if (x > maxX)
            {
               maxX = (float)x;
            }
         }

         return maxX;
      }

      //------------------------------------------------------------------
      private static float BoundaryMaximumY(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Same root search as BoundaryMaximumX, applied to the y coordinates.
         float maxY = float.MinValue;
         double y0 = A.Y;
         double y1 = B.Y;
         double y2 = C.Y;
         double y3 = D.Y;
         double c1 = 3 * (y1 - y0);
         double c2 = 3 * (y2 - y1) - c1;
         double c3 = y3 - y0 - c1 - c2;
         double a = 3 * c3;
         double b = 2 * c2;
         double c = c1;
         double t1 = 0, t2 = 0;

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         maxY = float.MinValue;
         if (A.Y > maxY)
         {
            maxY = A.Y;
         }
         if (D.Y > maxY)
         {
            maxY = D.Y;
         }

         if (0 <= t1 && t1 <= 1)
         {
            double y = c3 * t1 * t1 * t1 + c2 * t1 * t1 + c1 * t1 + y0;

            if (y > maxY)
            {
               maxY = (float)y;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double y = c3 * t2 * t2 * t2 + c2 * t2 * t2 + c1 * t2 + y0;

            if (y > maxY)
            {
               maxY = (float)y;
            }
         }

         return maxY;
      }


      //------------------------------------------------------------------------
      private static float BoundaryMinimumX(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Same root search as BoundaryMaximumX, but keeps the smallest value. In that example the
         // turning value 7.5 loses to the end points, so the result is 0.
         float minX = float.MaxValue;
         double x0 = A.X;
         double x1 = B.X;
         double x2 = C.X;
         double x3 = D.X;
         double c1 = 3 * (x1 - x0);
         double c2 = 3 * (x2 - x1) - c1;
         double c3 = x3 - x0 - c1 - c2;
         double a = 3 * c3;
         double b = 2 * c2;
         double c = c1;
         double t1 = 0, t2 = 0;

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         minX = float.MaxValue;
         if (A.X < minX)
         {
            minX = A.X;
         }
         if (D.X < minX)
         {
            minX = D.X;
         }

         if (0 <= t1 && t1 <= 1)
         {
            double x = c3 * t1 * t1 * t1 + c2 * t1 * t1 + c1 * t1 + x0;

            if (x < minX)
            {
               minX = (float)x;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double x = c3 * t2 * t2 * t2 + c2 * t2 * t2 + c1 * t2 + x0;

            if (x < minX)
            {
               minX = (float)x;
            }
         }

         return minX;
      }

      //--------------------------------------------------------------------------
      private static float BoundaryMinimumY(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Same root search as BoundaryMinimumX, applied to the y coordinates.
         float minY = float.MaxValue;
         double y0 = A.Y;
         double y1 = B.Y;
         double y2 = C.Y;
         double y3 = D.Y;
         double c1 = 3 * (y1 - y0);
         double c2 = 3 * (y2 - y1) - c1;
         double c3 = y3 - y0 - c1 - c2;
         double a = 3 * c3;
         double b = 2 * c2;
         double c = c1;
         double t1 = 0, t2 = 0;

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         minY = float.MaxValue;
         if (A.Y < minY)
         {
            minY = A.Y;
         }
         if (D.Y < minY)
         {
            minY = D.Y;
         }

         if (0 <= t1 && t1 <= 1)
         {
            double y = c3 * t1 * t1 * t1 + c2 * t1 * t1 + c1 * t1 + y0;

            if (y < minY)
            {
               minY = (float)y;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double y = c3 * t2 * t2 * t2 + c2 * t2 * t2 + c1 * t2 + y0;

            if (y < minY)
            {
               minY = (float)y;
            }
         }

         return minY;
      }

      //------------------------------------------------------
      private static IxtadorPoint LeftLowerBoundaryCorner(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Computes the minimum x and minimum y of one segment in a single pass. t1 and t2 are the
         // turning points of x(t) and t3 and t4 those of y(t), each found as in BoundaryMaximumX.
         IxtadorPoint corner = IxtadorPoint.New();

         corner.X = float.MaxValue;
         corner.Y = float.MaxValue;

         double x0 = A.X;
         double x1 = B.X;
         double x2 = C.X;
         double x3 = D.X;
         double y0 = A.Y;
         double y1 = B.Y;
         double y2 = C.Y;
         double y3 = D.Y;

         double cx1 = 3 * (x1 - x0);
         double cx2 = 3 * (x2 - x1) - cx1;
         double cx3 = x3 - x0 - cx1 - cx2;

         double cy1 = 3 * (y1 - y0);
         double cy2 = 3 * (y2 - y1) - cy1;
         double cy3 = y3 - y0 - cy1 - cy2;

         double a = 3 * cx3;
         double b = 2 * cx2;
         double c = cx1;
         double t1 = 0, t2 = 0;
         double d = 3 * cy3;
         double e = 2 * cy2;
         double f = cy1;
         double t3 = 0, t4 = 0;

         if (d != 0)
         {
            t3 = (-e + Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
            t4 = (-e - Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
         }
         else if (e != 0)
         {
            t3 = (-f) / e;
            t4 = (-f) / e;
         }

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         corner.X = float.MaxValue;
         corner.Y = float.MaxValue;

         if (A.X < corner.X)
         {
            corner.X = A.X;
         }
         if (D.X < corner.X)
         {
            corner.X = D.X;
         }

         if (A.Y < corner.Y)
         {
            corner.Y = A.Y;
         }
         if (D.Y < corner.Y)
         {
            corner.Y = D.Y;
         }

         // Each axis is checked only with its own roots: the y roots t3 and t4 can lower corner.Y,
         // and the x roots t1 and t2 can lower corner.X.
         if (0 <= t3 && t3 <= 1)
         {
            double y = cy3 * t3 * t3 * t3 + cy2 * t3 * t3 + cy1 * t3 + y0;
            if (y < corner.Y)
            {
               corner.Y = (float)y;
            }
         }
         if (0 <= t4 && t4 <= 1)
         {
            double y = cy3 * t4 * t4 * t4 + cy2 * t4 * t4 + cy1 * t4 + y0;
            if (y < corner.Y)
            {
               corner.Y = (float)y;
            }
         }

         if (0 <= t1 && t1 <= 1)
         {
            double x = cx3 * t1 * t1 * t1 + cx2 * t1 * t1 + cx1 * t1 + x0;
            if (x < corner.X)
            {
               corner.X = (float)x;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double x = cx3 * t2 * t2 * t2 + cx2 * t2 * t2 + cx1 * t2 + x0;
            if (x < corner.X)
            {
               corner.X = (float)x;
            }
         }

         return corner;
      }
      //----------------------------------------------------
      private static IxtadorPoint RightUpperBoundaryCorner(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Maximum counterpart of LeftLowerBoundaryCorner: the largest x and largest y of one
         // segment, found with the same pairing of roots to axes.
         IxtadorPoint corner = IxtadorPoint.New();

         corner.X = float.MinValue;
         corner.Y = float.MinValue;

         double x0 = A.X;
         double x1 = B.X;
         double x2 = C.X;
         double x3 = D.X;
         double y0 = A.Y;
         double y1 = B.Y;
         double y2 = C.Y;
         double y3 = D.Y;

         double cx1 = 3 * (x1 - x0);
         double cx2 = 3 * (x2 - x1) - cx1;
         double cx3 = x3 - x0 - cx1 - cx2;

         double cy1 = 3 * (y1 - y0);
         double cy2 = 3 * (y2 - y1) - cy1;
         double cy3 = y3 - y0 - cy1 - cy2;

         double a = 3 * cx3;
         double b = 2 * cx2;
         double c = cx1;
         double t1 = 0, t2 = 0;
         double d = 3 * cy3;
         double e = 2 * cy2;
         double f = cy1;
         double t3 = 0, t4 = 0;

         if (d != 0)
         {
            t3 = (-e + Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
            t4 = (-e - Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
         }
         else if (e != 0)
         {
            t3 = (-f) / e;
            t4 = (-f) / e;
         }

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         corner.X = float.MinValue;
         corner.Y = float.MinValue;

         if (A.X > corner.X)
         {
            corner.X = A.X;
         }
         if (D.X > corner.X)
         {
            corner.X = D.X;
         }

         if (A.Y > corner.Y)
         {
            corner.Y = A.Y;
         }
         if (D.Y > corner.Y)
         {
            corner.Y = D.Y;
         }

         if (0 <= t3 && t3 <= 1)
         {
            double y = cy3 * t3 * t3 * t3 + cy2 * t3 * t3 + cy1 * t3 + y0;
            if (y > corner.Y)
            {
               corner.Y = (float)y;
            }
         }
         if (0 <= t4 && t4 <= 1)
         {
            double y = cy3 * t4 * t4 * t4 + cy2 * t4 * t4 + cy1 * t4 + y0;
            if (y > corner.Y)
            {
               corner.Y = (float)y;
            }
         }

         if (0 <= t1 && t1 <= 1)
         {
            double x = cx3 * t1 * t1 * t1 + cx2 * t1 * t1 + cx1 * t1 + x0;
            if (x > corner.X)
            {
               corner.X = (float)x;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double x = cx3 * t2 * t2 * t2 + cx2 * t2 * t2 + cx1 * t2 + x0;
            if (x > corner.X)
            {
               corner.X = (float)x;
            }
         }

         return corner;
      }
      //-------------------------------
      private static IxtadorRectangle BoundaryBezier(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D)
      {
         // Returns the exact axis-aligned box of one segment. ll and ur are attached to the
         // rectangle before they are filled, so every update below is made to the points the
         // returned rectangle holds.
         IxtadorRectangle boundary = IxtadorRectangle.New();
         IxtadorPoint ll = IxtadorPoint.New();
         IxtadorPoint ur = IxtadorPoint.New();

         ll.X = float.MaxValue;
         ll.Y = float.MaxValue;

         ur.X = float.MinValue;
         ur.Y = float.MinValue;

         boundary.LowerLeft = ll;
         boundary.UpperRight = ur;

         double x0 = A.X;
         double x1 = B.X;
         double x2 = C.X;
         double x3 = D.X;
         double y0 = A.Y;
         double y1 = B.Y;
         double y2 = C.Y;
         double y3 = D.Y;

         double cx1 = 3 * (x1 - x0);
         double cx2 = 3 * (x2 - x1) - cx1;
         double cx3 = x3 - x0 - cx1 - cx2;

         double cy1 = 3 * (y1 - y0);
         double cy2 = 3 * (y2 - y1) - cy1;
         double cy3 = y3 - y0 - cy1 - cy2;

         // Unlike the corner helpers, a, b and c here come from y, and d, e and f from x. So t1
         // and t2 are y turning points and t3 and t4 are x turning points, and the checks below
         // follow that pairing.
         double a = 3 * cy3;
         double b = 2 * cy2;
         double c = cy1;
         double d = 3 * cx3;
         double e = 2 * cx2;
         double f = cx1;

         double t1 = 0, t2 = 0, t3 = 0, t4 = 0;

         if (a != 0)
         {
            t1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            t2 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
         }
         else if (b != 0)
         {
            t1 = (-c) / b;
            t2 = (-c) / b;
         }

         if (d != 0)
         {
            t3 = (-e + Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
            t4 = (-e - Math.Sqrt(e * e - 4 * d * f)) / (2 * d);
         }
         else if (e != 0)
         {
            t3 = (-f) / e;
            t4 = (-f) / e;
         }

         // Both end points seed both corners, since a segment's extremes can sit at t=0 or t=1.
         if (A.X < ll.X)
         {
            ll.X = A.X;
         }
         if (D.X < ll.X)
         {
            ll.X = D.X;
         }
         if (A.Y < ll.Y)
         {
            ll.Y = A.Y;
         }
         if (D.Y < ll.Y)
         {
            ll.Y = D.Y;
         }

         if (A.X > ur.X)
         {
            ur.X = A.X;
         }
         if (D.X > ur.X)
         {
            ur.X = D.X;
         }
         if (A.Y > ur.Y)
         {
            ur.Y = A.Y;
         }
         if (D.Y > ur.Y)
         {
            ur.Y = D.Y;
         }

         // An interior turning point can be either a maximum or a minimum, so each one is tested
         // against both corners on its axis.
         if (0 <= t1 && t1 <= 1)
         {
            double y = cy3 * t1 * t1 * t1 + cy2 * t1 * t1 + cy1 * t1 + y0;
            if (y < ll.Y)
            {
               ll.Y = (float)y;
            }
            if (y > ur.Y)
            {
               ur.Y = (float)y;
            }
         }
         if (0 <= t2 && t2 <= 1)
         {
            double y = cy3 * t2 * t2 * t2 + cy2 * t2 * t2 + cy1 * t2 + y0;
            if (y < ll.Y)
            {
               ll.Y = (float)y;
            }
            if (y > ur.Y)
            {
               ur.Y = (float)y;
            }
         }

         if (0 <= t3 && t3 <= 1)
         {
            double x = cx3 * t3 * t3 * t3 + cx2 * t3 * t3 + cx1 * t3 + x0;
            if (x < ll.X)
            {
               ll.X = (float)x;
            }
            if (x > ur.X)
            {
               ur.X = (float)x;
            }
         }
         if (0 <= t4 && t4 <= 1)
         {
            double x = cx3 * t4 * t4 * t4 + cx2 * t4 * t4 + cx1 * t4 + x0;
            if (x < ll.X)
            {
               ll.X = (float)x;
            }
            if (x > ur.X)
            {
               ur.X = (float)x;
            }
         }

         return boundary;
      }

      //-------------------------------
      private static bool InsideRectangle(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C, IxtadorPoint D, IxtadorRectangle rect)
      {
         // Checks D first: if the end point is outside, the segment cannot be inside. When B and C
         // are also inside, true is returned without sampling, since the curve stays within the
         // convex hull of its four points. A is not tested by this helper.
         bool inside = PointIsInsideRectangle(D, rect);

         if (inside)
         {
            inside = PointIsInsideRectangle(B, rect);

            if (inside)
            {
               inside = PointIsInsideRectangle(C, rect);
            }

            // A control point outside the rectangle does not mean the curve leaves it, so the
            // curve itself is checked. It is split into chords between samples 0.01 apart in t.
            // Each chord must lie inside, and the first chord that does not returns false.
            if (!inside)
            {
               IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
               float x = 0;
               float y = 0;
               float step = 0.01f;
               float t = 0;

               while (t <= 1 - step)
               {
                  x = (1 - t) * (1 - t) * (1 - t) * A.X + 3 * t * (1 - t) * (1 - t) * B.X +
                      3 * t * t * (1 - t) * C.X + t * t * t * D.X;
                  y = (1 - t) * (1 - t) * (1 - t) * A.Y + 3 * t * (1 - t) * (1 - t) * B.Y +
                      3 * t * t * (1 - t) * C.Y + t * t * t * D.Y;

                  line.StartPoint.X = x;
                  line.StartPoint.Y = y;

                  t += step;

                  x = (1 - t) * (1 - t) * (1 - t) * A.X + 3 * t * (1 - t) * (1 - t) * B.X +
                      3 * t * t * (1 - t) * C.X + t * t * t * D.X;
                  y = (1 - t) * (1 - t) * (1 - t) * A.Y + 3 * t * (1 - t) * (1 - t) * B.Y +
                      3 * t * t * (1 - t) * C.Y + t * t * t * D.Y;

                  line.EndPoint.X = x;
                  line.EndPoint.Y = y;

                  if (!line.InsideRectangle(rect))
                  {
                     return false;
                  }
               }

               // The closing chord runs from the last sample to D exactly, so the chords end at
               // the segment's end point whatever value the summed float t reached.
               line.StartPoint.X = x;
               line.StartPoint.Y = y;
               line.EndPoint.X = D.X;
               line.EndPoint.Y = D.Y;

               inside = line.InsideRectangle(rect);
            }
         }

         return inside;
      }

      //-------------------------------
      private static bool PointIsInsideRectangle(IxtadorPoint point, IxtadorRectangle rect)
      {
         // Uses strict comparisons, so a point on the border counts as outside. Example: for the
         // rectangle (0,0)-(10,10), (5,5) is inside but (0,5) and (10,5) are not. LowerLeft must
         // hold the smaller coordinates for this to work.
         return point.X > rect.LowerLeft.X && point.Y > rect.LowerLeft.Y &&
                point.X < rect.UpperRight.X && point.Y < rect.UpperRight.Y;
      }

      #endregion

      #region //---- geometry ------------------

      //-------------------------------------------------- helper routines------------------
      private static bool CrossesRectangle(List<IxtadorPoint> A, IxtadorRectangle rect)
      {
         // Tests the segment against the rectangle's edges in the order bottom, right, top, left,
         // stopping at the first edge crossed. Only a meeting with an edge counts, so a segment
         // wholly inside or wholly outside gives false.
         bool crossesRect = false;

         float x1 = rect.LowerLeft.X;
         float y1 = rect.LowerLeft.Y;
         float x2 = rect.UpperRight.X;
         float y2 = rect.UpperRight.Y;

         crossesRect = CrossesLine(A, IxtadorPoint.New(x1, y1), IxtadorPoint.New(x2, y1));

         if (crossesRect == false)
         {
            crossesRect = CrossesLine(A, IxtadorPoint.New(x2, y1), IxtadorPoint.New(x2, y2));
         }

         if (crossesRect == false)
         {
            crossesRect = CrossesLine(A, IxtadorPoint.New(x2, y2), IxtadorPoint.New(x1, y2));
         }

         if (crossesRect == false)
         {
            crossesRect = CrossesLine(A, IxtadorPoint.New(x1, y2), IxtadorPoint.New(x1, y1));
         }

         return crossesRect;
      }
      //---------------------------------------------------------------------------
      private static bool CrossesLine(List<IxtadorPoint> A, IxtadorPoint lineStart, IxtadorPoint lineEnd)
      {
         bool crosses = false;

         // C3 to C0 rewrite the segment as P(t) = C3 t^3 + C2 t^2 + C1 t + C0. This is the same
         // power-basis expansion used for x alone in IsBezierPointOnTheLine, here built for both
         // coordinates at once.
         IxtadorPoint C3 = AddPoints(MultiplyPoint(A[0], -1), AddPoints(MultiplyPoint(A[1], 3), AddPoints(MultiplyPoint(A[2], -3), A[3])));
         IxtadorPoint C2 = AddPoints(MultiplyPoint(A[0], 3), AddPoints(MultiplyPoint(A[1], -6), MultiplyPoint(A[2], 3)));
         IxtadorPoint C1 = AddPoints(MultiplyPoint(A[0], -3), MultiplyPoint(A[1], 3));
         IxtadorPoint C0 = IxtadorPoint.New(A[0].X, A[0].Y);

         // N is a normal of the edge, and cl is chosen so that N·Q + cl = 0 for every point Q on
         // the edge's line. Example: the edge (0,0)-(10,0) gives N = (0,10) and cl = 0, that is
         // 10y = 0.
         IxtadorPoint N = IxtadorPoint.New(lineStart.Y - lineEnd.Y, lineEnd.X - lineStart.X);
         float cl = lineStart.X * lineEnd.Y - lineEnd.X * lineStart.Y;

         // Substituting P(t) into N·Q + cl gives the cubic x t^3 + y t^2 + z t + w; here x, y, z
         // and w are coefficients, not coordinates. Its roots are the parameters where the curve
         // meets the edge's infinite line. In the example the cubic is 10 times y(t).
         double x = DotProduct(N, C3);
         double y = DotProduct(N, C2);
         double z = DotProduct(N, C1);
         double w = DotProduct(N, C0) + cl;

         // The coefficients go to the solver highest power first.
         float[] coefficients = new float[] { (float)x, (float)y, (float)z, (float)w };

         // If all four coefficients are zero, the whole curve lies on the edge's line. The solver
         // is then not called and no crossing is reported.
         if (x != 0 || y != 0 || z != 0 || w != 0)
         {
            IxtadorPoint P0 = A[0];
            IxtadorPoint P1 = A[1];
            IxtadorPoint P2 = A[2];
            IxtadorPoint P3 = A[3];

            ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
            IxtadorPoint hit = IxtadorPoint.New();

            for (int i = 0; i < roots.Length; ++i)
            {
               if (roots[i].ImaginaryNumber == 0)
               {
                  float t = (float)roots[i].RealNumber;

                  // Only real roots with t in [0,1] lie on this segment. The curve point at such a
                  // root is then located along the edge.
                  if (t >= 0 && t <= 1)
                  {
                     hit.X = (1 - t) * (1 - t) * (1 - t) * P0.X + 3 * t * (1 - t) * (1 - t) * P1.X +
                            3 * (t * t) * (1 - t) * P2.X + t * t * t * P3.X;

                     hit.Y = (1 - t) * (1 - t) * (1 - t) * P0.Y + 3 * t * (1 - t) * (1 - t) * P1.Y +
                            3 * (t * t) * (1 - t) * P2.Y + t * t * t * P3.Y;

                     // s is the hit's position along the edge, 0 at lineStart and 1 at lineEnd.
                     // Only values in 0..1 lie on the edge itself, so points where the curve meets
                     // the infinite line beyond the rectangle's corners are rejected.
                     float s = LineParameter(hit, lineStart, lineEnd);

                     if (s >= 0 && s <= 1)
                     {
                        crosses = true;
                        break;
                     }
                  }
               }
            }
         }

         return crosses;
      }


      //------------------------------------------------------------
      private static float LineParameter(IxtadorPoint A, IxtadorPoint B, IxtadorPoint C)
      {
         // Returns where A sits between B and C as a fraction of B to C, measured on one
         // coordinate. x is preferred; y is used when the edge is vertical or A shares B's x.
         // Example: B=(0,0), C=(10,0), A=(4,0) gives 0.4; on the vertical edge (10,0)-(10,10),
         // A=(10,4) gives 0.4 through y. A equal to B gives 0, and B equal to C falls through
         // every branch to 0.
         float t = 0;

         if (B.X != C.X && A.X != B.X)
         {
            t = (A.X - B.X) / (C.X - B.X);
         }
         else if (C.Y != B.Y && A.Y != B.Y)
         {
            t = (A.Y - B.Y) / (C.Y - B.Y);
         }
         else if (B.X != C.X)
         {
            t = (A.X - B.X) / (C.X - B.X);
         }
         else if (C.Y != B.Y)
         {
            t = (A.Y - B.Y) / (C.Y - B.Y);
         }

         return t;
      }

      //-------------------------
      private static IxtadorPoint MultiplyPoint(IxtadorPoint p, int s)
      {
         // Scales both coordinates by an integer; CrossesLine uses it with -1, 3, -3 and -6 to
         // build the coefficient points.
         return IxtadorPoint.New(p.X * s, p.Y * s);
      }
      //---------------------
      private static IxtadorPoint AddPoints(IxtadorPoint x, IxtadorPoint w)
      {
         // Returns a new point that is the sum of the two inputs; neither input is changed.
         return IxtadorPoint.New(x.X + w.X, x.Y + w.Y);
      }
      //---------------------
      private static double DotProduct(IxtadorPoint l, IxtadorPoint m)
      {
         // Plain 2D dot product, used to project the coefficient points onto the edge normal N.
         return l.X * m.X + l.Y * m.Y;
      }
      #endregion

   }
}
