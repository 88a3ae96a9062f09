/*
 * Computes axis-aligned bounding rectangles for scan shapes by dispatching on ShapeType to
 * per-shape routines, each of which writes min and max corners into a caller-supplied
 * IxtadorRectangle. Lines, polylines, arcs, ellipses and cubic Bézier paths are bounded from
 * endpoints, control points and the parametric angles where the curve reaches a horizontal or
 * vertical extreme. Hatches and groups recurse over their child shapes and take the union.
 * Barcodes, spirals, text, arc text and raster images first get a closed four-vertex outline built
 * with Ixtador framework objects, and ShapeBoundaryUsingMargins reduces that outline to min/max,
 * falling back to a single location point when no outline is built. The text helpers also resolve
 * reference-position points, which are used to place generated text so that its chosen anchor
 * lands on the shape's location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using System.Linq;
using Ixtador.Framework;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Static host for boundary extension methods; it declares no fields, so each call works only
    /// on its arguments and on the framework objects it creates along the way.
    /// </summary>
    public static class BoundaryHelper
    {
        /// <summary>
        /// Bounds a polyline by its vertex coordinates alone; segments add nothing beyond their end
        /// vertices, so min/max over VerticeList is exact. The result comes from the point-list
        /// overload, which returns false only when the list is null.
        /// </summary>
        private static bool PolylineBoundary(PolylineShape polyline, IxtadorRectangle shapeBoundary)
        {
            // Boundary here resolves to the IList<Point3D> overload, not the ScanShape extension,
            // because VerticeList is a point list.
            return Boundary(polyline.VerticeList, shapeBoundary);
        }

        /// <summary>
        /// Bounds a circular arc in two passes: first the box spanned by the two endpoints, then it
        /// widens that box with any of the four axis-extreme points (top, bottom, left, right) that
        /// lie within the swept range. Angles are used directly in Math.Cos/Math.Sin, so they are
        /// in radians. Returns true on every path.
        /// </summary>
        private static bool ArcBoundary(ArcShape arc, IxtadorRectangle shapeBoundary)
        {
            //The factor of radius in Y direction 
            const float ratioYX = 1.0f;
            // angleo is a fixed axis rotation of 0, so every Sin(angleo) term below is 0 and every
            // Cos(angleo) term is 1; the formulas keep the rotated ellipse form used by the other
            // curve routines.
            const float angleo = 0.0f;
            // start is the arc's start angle; end adds the sweep, so a negative sweep gives an end
            // angle below start.
            float start = arc.StartAngle + angleo;
            float end = arc.StartAngle + angleo + arc.SweepAngle;

            // yr equals xr because ratioYX is 1, which makes the general ellipse formulas below
            // describe a circle of radius xr.
            var xr = arc.Radius;
            var yr = xr*ratioYX;

            //Arc Boundary
            double x1 = arc.CenterPoint.X + xr * Math.Cos(start);
            // The two endpoints are computed in double precision; the box is narrowed to float
            // only when written into shapeBoundary.
            double x2 = arc.CenterPoint.X + xr * Math.Cos(end);
            double y1 = arc.CenterPoint.Y + yr * Math.Sin(start);
            double y2 = arc.CenterPoint.Y + yr*Math.Sin(end);

            // The box is seeded from the endpoints only, ordered with Min/Max so the corners are
            // correct whatever the sweep direction; the tangency checks below can only widen it.
            shapeBoundary.LowerLeftPoint.X = (float)Math.Min(x1, x2);
            shapeBoundary.LowerLeftPoint.Y = (float)Math.Min(y1, y2);
            shapeBoundary.UpperRightPoint.X = (float)Math.Max(x1, x2);
            shapeBoundary.UpperRightPoint.Y = (float)Math.Max(y1, y2);

            //Find if the theta is in the point of tangency

            double theta;

            //Point of tangency respect To Y Axis
            theta = Math.Atan2(yr * Math.Cos(angleo), xr * Math.Sin(angleo));
            // With angleo 0, Atan2(yr, 0) is π/2, the topmost point of the circle. Example: center
            // (0,0), radius 2, start 0, sweep π: endpoints (2,0) and (-2,0) seed Y to 0..0, π/2
            // lies in the sweep, so y = 0 + 2·sin(π/2) = 2 raises the upper Y to 2.
            if (MathUtil.AngleInsideRange((float)theta, arc.StartAngle, arc.SweepAngle))
            {
                // Y of the rotated parametric point at theta; with angleo 0 it reduces to center Y
                // + yr·sin(theta).
                var y = (float)(arc.CenterPoint.Y + xr * Math.Cos(theta) * Math.Sin(angleo) + yr * Math.Sin(theta) * Math.Cos(angleo));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);

            }
            // Adding 3π then taking the remainder by 2π moves theta to the opposite side of the
            // circle (theta + π) while keeping it within 0..2π for the range test; π/2 becomes
            // 3π/2, the bottommost point.
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            if (MathUtil.AngleInsideRange((float)theta, arc.StartAngle, arc.SweepAngle))
            {
                var y = (float)(arc.CenterPoint.Y + xr * Math.Cos(theta) * Math.Sin(angleo) + yr * Math.Sin(theta) * Math.Cos(angleo));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);

            }

            //Point of tangency respect To X Axis
            theta = Math.Atan2(-yr * Math.Sin(angleo), xr * Math.Cos(angleo));
            // Atan2(-yr·0, xr·1) is 0, the rightmost point of the circle; it widens X only if the
            // sweep reaches angle 0 according to MathUtil.AngleInsideRange.
            if (MathUtil.AngleInsideRange((float)theta, arc.StartAngle, arc.SweepAngle))
            {
                var x = (float)(arc.CenterPoint.X + xr * Math.Cos(theta) * Math.Cos(angleo) - yr * Math.Sin(theta) * Math.Sin(angleo));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            // The opposite X extreme at theta + π, which for angleo 0 is π, the leftmost point.
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            if (MathUtil.AngleInsideRange((float)theta, arc.StartAngle, arc.SweepAngle))
            {
                var x = (float)(arc.CenterPoint.X + xr * Math.Cos(theta) * Math.Cos(angleo) - yr * Math.Sin(theta) * Math.Sin(angleo));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            // Every path of this routine reports success; a zero radius simply yields a one-point
            // box at the center.
            return true;
        }

        /// <summary>
        /// Bounds a full ellipse with the same two-pass method as the arc routine, but with a fixed
        /// sweep of 2π and minor radius MajorLength × RatioMinorMajor. Example: MajorLength 10,
        /// ratio 0.5, center (0,0), start 0: the seed point is (10,0); the tangency angles π/2,
        /// 3π/2, 0 and π then give Y ±5 and X ±10 when AngleInsideRange accepts them, for a box of
        /// (-10,-5)-(10,5).
        /// </summary>
        private static bool EllipseBounday(EllipseShape ellipse, IxtadorRectangle shapeBoundary)
        {
            // Fixed axis rotation of 0, so the ellipse's major axis lies along X in every formula
            // below.
            const float angleo = 0.0f;
            // radiusM is the semi-axis along the major direction and radiusN the other one,
            // derived from the stored minor/major ratio.
            float radiusM = ellipse.MajorLength;
            float radiusN = ellipse.MajorLength * ellipse.RatioMinorMajor;
            // A full turn in radians; start + end lands on the start point again, so x1/x2 and
            // y1/y2 below describe the same point up to rounding.
            float end = (float)(2 * Math.PI);

            //Arc Boundary
            double x1 = ellipse.CenterPoint.X + radiusM * Math.Cos(ellipse.StartAngle) * Math.Cos(angleo) - radiusN * Math.Sin(ellipse.StartAngle) * Math.Sin(angleo);
            double x2 = ellipse.CenterPoint.X + radiusM * Math.Cos(ellipse.StartAngle + end) * Math.Cos(angleo) - radiusN * Math.Sin(ellipse.StartAngle + end) * Math.Sin(angleo);
            double y1 = ellipse.CenterPoint.Y + radiusM * Math.Cos(ellipse.StartAngle) * Math.Sin(angleo) + radiusN * Math.Sin(ellipse.StartAngle) * Math.Cos(angleo);
            double y2 = ellipse.CenterPoint.Y + radiusM * Math.Cos(ellipse.StartAngle + end) * Math.Sin(angleo) + radiusN * Math.Sin(ellipse.StartAngle + end) * Math.Cos(angleo);

            // Seeds the box with what is effectively the start point alone; the four tangency
            // checks are what give the ellipse its real extent.
            shapeBoundary.LowerLeftPoint.X = (float)Math.Min(x1, x2);
            shapeBoundary.LowerLeftPoint.Y = (float)Math.Min(y1, y2);
            shapeBoundary.UpperRightPoint.X = (float)Math.Max(x1, x2);
            shapeBoundary.UpperRightPoint.Y = (float)Math.Max(y1, y2);

            //Find if the theta is in the point of tangency

            double theta;

            //Point of tangency respect To Y Axis
            theta = Math.Atan2(radiusN * Math.Cos(angleo), radiusM * Math.Sin(angleo));
            // Atan2(radiusN·cos 0, radiusM·sin 0) is π/2, where the Y coordinate peaks; the range
            // uses the full 2π sweep from StartAngle.
            if (MathUtil.AngleInsideRange((float)theta, ellipse.StartAngle, end))
            {
                var y = (float)(ellipse.CenterPoint.Y + radiusM * Math.Cos(theta) * Math.Sin(angleo) + radiusN * Math.Sin(theta) * Math.Cos(angleo));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);
            }
            // Opposite Y extreme at theta + π, wrapped into 0..2π by the +3π and remainder step.
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            if (MathUtil.AngleInsideRange((float)theta, ellipse.StartAngle, end))
            {
                var y = (float)(ellipse.CenterPoint.Y + radiusM * Math.Cos(theta) * Math.Sin(angleo) + radiusN * Math.Sin(theta) * Math.Cos(angleo));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);
            }

            //Point of tangency respect To X Axis
            theta = Math.Atan2(-radiusN * Math.Sin(angleo), radiusM * Math.Cos(angleo));
            // Atan2(0, radiusM) is 0, where X peaks at center X + radiusM.
            if (MathUtil.AngleInsideRange((float)theta, ellipse.StartAngle, end))
            {
                var x = (float)(ellipse.CenterPoint.X + radiusM * Math.Cos(theta) * Math.Cos(angleo) - radiusN * Math.Sin(theta) * Math.Sin(angleo));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            // Opposite X extreme at π, where X is center X − radiusM.
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            if (MathUtil.AngleInsideRange((float)theta, ellipse.StartAngle, end))
            {
                var x = (float)(ellipse.CenterPoint.X + radiusM * Math.Cos(theta) * Math.Cos(angleo) - radiusN * Math.Sin(theta) * Math.Sin(angleo));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            // As with arcs, every path returns true, even when both radii are 0.
            return true;
        }

        /// <summary>
        /// Bounds a rotated elliptical arc whose major axis makes angle φ = MajorAxisAngle with X.
        /// Points follow x = cx + M·cosθ·cosφ − N·sinθ·sinφ and y = cy + M·cosθ·sinφ + N·sinθ·cosφ;
        /// the box starts at the two endpoints and then takes in each axis-extreme angle that lies
        /// within StartAngle..StartAngle+SweepAngle. Returns true on every path.
        /// </summary>
        private static bool EllipticalArcBounday(EllipticalArcShape ellipticalArc, IxtadorRectangle shapeBoundary)
        {
            // M is the major semi-axis and N = M × RatioMinorMajor the minor one, both in the
            // shape's own units.
            float radiusM = ellipticalArc.MajorLength;
            float radiusN = ellipticalArc.MajorLength * ellipticalArc.RatioMinorMajor;

            //Arc Boundary
            double x1 = ellipticalArc.CenterPoint.X + radiusM * Math.Cos(ellipticalArc.StartAngle) * Math.Cos(ellipticalArc.MajorAxisAngle) - radiusN * Math.Sin(ellipticalArc.StartAngle) * Math.Sin(ellipticalArc.MajorAxisAngle);
            double x2 = ellipticalArc.CenterPoint.X + radiusM * Math.Cos(ellipticalArc.StartAngle + ellipticalArc.SweepAngle) * Math.Cos(ellipticalArc.MajorAxisAngle) - radiusN * Math.Sin(ellipticalArc.StartAngle + ellipticalArc.SweepAngle) * Math.Sin(ellipticalArc.MajorAxisAngle);
            double y1 = ellipticalArc.CenterPoint.Y + radiusM * Math.Cos(ellipticalArc.StartAngle) * Math.Sin(ellipticalArc.MajorAxisAngle) + radiusN * Math.Sin(ellipticalArc.StartAngle) * Math.Cos(ellipticalArc.MajorAxisAngle);
            double y2 = ellipticalArc.CenterPoint.Y + radiusM * Math.Cos(ellipticalArc.StartAngle + ellipticalArc.SweepAngle) * Math.Sin(ellipticalArc.MajorAxisAngle) + radiusN * Math.Sin(ellipticalArc.StartAngle + ellipticalArc.SweepAngle) * Math.Cos(ellipticalArc.MajorAxisAngle);

            // Endpoint box, ordered by Min/Max so a negative sweep still yields lower-left below
            // upper-right.
            shapeBoundary.LowerLeftPoint.X = (float)Math.Min(x1, x2);
            shapeBoundary.LowerLeftPoint.Y = (float)Math.Min(y1, y2);
            shapeBoundary.UpperRightPoint.X = (float)Math.Max(x1, x2);
            shapeBoundary.UpperRightPoint.Y = (float)Math.Max(y1, y2);

            //Find if the theta is in the point of tangency

            double theta;

            //Point of tangency respect To Y Axis
            theta = Math.Atan2(radiusN * Math.Cos(ellipticalArc.MajorAxisAngle), radiusM * Math.Sin(ellipticalArc.MajorAxisAngle));
            // Setting dy/dθ = −M·sinθ·sinφ + N·cosθ·cosφ to zero gives tanθ = N·cosφ / (M·sinφ),
            // hence this Atan2. Example with φ 0, M 10, N 4: theta is π/2 and y = cy + 4, the top
            // of the arc.
            if (MathUtil.AngleInsideRange((float)theta, ellipticalArc.StartAngle, ellipticalArc.SweepAngle))
            {
                var y = (float)(ellipticalArc.CenterPoint.Y + radiusM * Math.Cos(theta) * Math.Sin(ellipticalArc.MajorAxisAngle) + radiusN * Math.Sin(theta) * Math.Cos(ellipticalArc.MajorAxisAngle));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);
            }
            // The other Y extreme sits half a turn away; +3π and remainder by 2π give theta + π
            // within 0..2π.
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            if (MathUtil.AngleInsideRange((float)theta, ellipticalArc.StartAngle, ellipticalArc.SweepAngle))
            {
                var y = (float)(ellipticalArc.CenterPoint.Y + radiusM * Math.Cos(theta) * Math.Sin(ellipticalArc.MajorAxisAngle) + radiusN * Math.Sin(theta) * Math.Cos(ellipticalArc.MajorAxisAngle));
                shapeBoundary.LowerLeftPoint.Y = Math.Min(shapeBoundary.LowerLeftPoint.Y, y);
                shapeBoundary.UpperRightPoint.Y = Math.Max(shapeBoundary.UpperRightPoint.Y, y);
            }

            //Point of tangency respect To X Axis
            theta = Math.Atan2(-radiusN * Math.Sin(ellipticalArc.MajorAxisAngle), radiusM * Math.Cos(ellipticalArc.MajorAxisAngle));
            // Setting dx/dθ = −M·sinθ·cosφ − N·cosθ·sinφ to zero gives tanθ = −N·sinφ / (M·cosφ);
            // with φ 0 this is theta 0 and x = cx + M.
            if (MathUtil.AngleInsideRange((float)theta, ellipticalArc.StartAngle, ellipticalArc.SweepAngle))
            {
                var x = (float)(ellipticalArc.CenterPoint.X + radiusM * Math.Cos(theta) * Math.Cos(ellipticalArc.MajorAxisAngle) - radiusN * Math.Sin(theta) * Math.Sin(ellipticalArc.MajorAxisAngle));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            theta = ((theta + 3 * Math.PI) % (2 * Math.PI));
            // The opposite X extreme at theta + π, checked against the same swept range before it
            // can widen the box.
            if (MathUtil.AngleInsideRange((float)theta, ellipticalArc.StartAngle, ellipticalArc.SweepAngle))
            {
                var x = (float)(ellipticalArc.CenterPoint.X + radiusM * Math.Cos(theta) * Math.Cos(ellipticalArc.MajorAxisAngle) - radiusN * Math.Sin(theta) * Math.Sin(ellipticalArc.MajorAxisAngle));
                shapeBoundary.LowerLeftPoint.X = Math.Min(shapeBoundary.LowerLeftPoint.X, x);
                shapeBoundary.UpperRightPoint.X = Math.Max(shapeBoundary.UpperRightPoint.X, x);

            }
            return true;
        }

        /// <summary>
        /// Orders a segment's two endpoints per axis into lower-left and upper-right; when
        /// coordinates are equal the else branch runs and both corners get the same value, giving a
        /// zero-width or zero-height box. Returns true on every path.
        /// </summary>
        private static bool LineBounday(LineShape line, IxtadorRectangle shapeBoundary)
        {
            // X is ordered independently of Y, so a line from (5,1) to (2,4) gives X 2..5 and Y
            // 1..4.
            if (line.StartPoint.X < line.EndPoint.X)
            {
                shapeBoundary.LowerLeftPoint.X = line.StartPoint.X;
                shapeBoundary.UpperRightPoint.X = line.EndPoint.X;
            }
            else
            {
                shapeBoundary.LowerLeftPoint.X = line.EndPoint.X;
                shapeBoundary.UpperRightPoint.X = line.StartPoint.X;
            }
            if (line.StartPoint.Y < line.EndPoint.Y)
            {
                shapeBoundary.LowerLeftPoint.Y = line.StartPoint.Y;
                shapeBoundary.UpperRightPoint.Y = line.EndPoint.Y;
            }
            else
            {
                shapeBoundary.LowerLeftPoint.Y = line.EndPoint.Y;
                shapeBoundary.UpperRightPoint.Y = line.StartPoint.Y;
            }

            return true;
        }
        /// <summary>
        /// Same endpoint ordering as LineBounday, applied to a dashed line; the dash pattern plays
        /// no part, only StartPoint and EndPoint.
        /// </summary>
        private static bool DashLineBounday(DashLineShape line, IxtadorRectangle shapeBoundary)
        {
            if (line.StartPoint.X < line.EndPoint.X)
            {
                shapeBoundary.LowerLeftPoint.X = line.StartPoint.X;
                shapeBoundary.UpperRightPoint.X = line.EndPoint.X;
            }
            else
            {
                shapeBoundary.LowerLeftPoint.X = line.EndPoint.X;
                shapeBoundary.UpperRightPoint.X = line.StartPoint.X;
            }
            if (line.StartPoint.Y < line.EndPoint.Y)
            {
                shapeBoundary.LowerLeftPoint.Y = line.StartPoint.Y;
                shapeBoundary.UpperRightPoint.Y = line.EndPoint.Y;
            }
            else
            {
                shapeBoundary.LowerLeftPoint.Y = line.EndPoint.Y;
                shapeBoundary.UpperRightPoint.Y = line.StartPoint.Y;
            }
            return true;
        }

        /// <summary>
        /// Bounds a chain of cubic Bézier segments that share endpoints: points i..i+3 form one
        /// segment and the next starts at i+3. Each segment's exact box comes from
        /// FindBezierControlPointsBoundary and the boxes are merged by min/max. Returns true on
        /// every path.
        /// </summary>
        private static bool BezierBounday(Degree3BezierShape bezierPath, IxtadorRectangle shapeBoundary)
        {
            IList<Point3D> pointList = bezierPath.ControlPointList;
            // The corners start at float.MaxValue/MinValue so the first segment's box replaces
            // them; with fewer than four control points the loop body never runs and these
            // starting values remain in shapeBoundary.
            shapeBoundary.LowerLeftPoint.X = float.MaxValue;
            shapeBoundary.LowerLeftPoint.Y = float.MaxValue;
            shapeBoundary.UpperRightPoint.X = float.MinValue;
            shapeBoundary.UpperRightPoint.Y = float.MinValue;

            // Stepping by 3 walks segment start points; the bound Count − 3 keeps i + 3 in range.
            // Example: 7 points give segments 0..3 and 3..6.
            for (int i = 0; i < pointList.Count - 3; i += 3)
            {
                // Returns a per-segment box that includes the interior extremes, not just the
                // control points, so it is tighter than the control-point hull.
                var boundary = FindBezierControlPointsBoundary(pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3]);

                if (boundary.LowerLeftPoint.X < shapeBoundary.LowerLeftPoint.X)
                {
                    shapeBoundary.LowerLeftPoint.X = boundary.LowerLeftPoint.X;
                }
                if (boundary.LowerLeftPoint.Y < shapeBoundary.LowerLeftPoint.Y)
                {
                    shapeBoundary.LowerLeftPoint.Y = boundary.LowerLeftPoint.Y;
                }
                if (boundary.UpperRightPoint.X > shapeBoundary.UpperRightPoint.X)
                {
                    shapeBoundary.UpperRightPoint.X = boundary.UpperRightPoint.X;
                }
                if (boundary.UpperRightPoint.Y > shapeBoundary.UpperRightPoint.Y)
                {
                    shapeBoundary.UpperRightPoint.Y = boundary.UpperRightPoint.Y;
                }
            }

            return true;
        }

        /// <summary>
        /// Bounds a hatch by the union of its boundary shapes' boxes, each found through the
        /// recursive ScanShape extension below. Returns false, leaving shapeBoundary untouched,
        /// when no child reports a box or when any of the four extremes never moved from its
        /// starting value.
        /// </summary>
        private static bool HatchBoundary(HatchShape hatch, IxtadorRectangle shapeBoundary)
        {
            // Starting values chosen so that the first found child box replaces each of them.
            float shapeMinX=float.MaxValue;
            float shapeMinY=float.MaxValue;
            float shapeMaxX=float.MinValue;
            float shapeMaxY=float.MinValue;
            // Tracks whether at least one child yielded a boundary; children that report none are
            // skipped.
            bool flagBoundaryFinded = false;

            for (int i = 0; i < hatch.BoundaryShapeList.Count; i++)
            {
                var shape = hatch.BoundaryShapeList[i];
                var boundary = new IxtadorRectangle();
                // A fresh rectangle per child keeps one child's partial writes from mixing into
                // another's result.
                var flagBoundaryFind = shape.Boundary(boundary);

                if (flagBoundaryFind)
                {
                    flagBoundaryFinded = true;
                    if (boundary.LowerLeftPoint.X < shapeMinX)
                    {
                        shapeMinX = boundary.LowerLeftPoint.X;
                    }

                    if (boundary.LowerLeftPoint.Y < shapeMinY)
                    {
                        shapeMinY = boundary.LowerLeftPoint.Y;
                    }

                    if (boundary.UpperRightPoint.X > shapeMaxX)
                    {
                        shapeMaxX = boundary.UpperRightPoint.X;
                    }

                    if (boundary.UpperRightPoint.Y > shapeMaxY)
                    {
                        shapeMaxY = boundary.UpperRightPoint.Y;
                    }
                }
            }

            // shapeBoundary is written only here, after every child has been merged.
            if (flagBoundaryFinded)
            {
                // Even with a found child, the result is rejected if any extreme still equals its
                // MaxValue/MinValue seed, so callers never receive those values as coordinates.
                if (shapeMinX != float.MaxValue && shapeMinY != float.MaxValue && shapeMaxX != float.MinValue && shapeMaxY != float.MinValue)
                {
                    shapeBoundary.LowerLeftPoint.X = shapeMinX;
                    shapeBoundary.LowerLeftPoint.Y = shapeMinY;
                    shapeBoundary.UpperRightPoint.X = shapeMaxX;
                    shapeBoundary.UpperRightPoint.Y = shapeMaxY;
                    flagBoundaryFinded = true;
                }
                else
                {
                    flagBoundaryFinded = false;
                }
            }

            return flagBoundaryFinded;

        }

        /// <summary>
        /// Computes the exact box of one cubic Bézier segment. Each axis is written in power form,
        /// e.g. x(t) = b·t³ + c·t² + dx·t + x0, its derivative 3b·t² + 2c·t + dx is solved for t,
        /// and any root within 0..1 is evaluated alongside the two endpoints. Example: p0 (0,0), p1
        /// (0,1), p2 (1,1), p3 (1,0) gives a = 0 for Y, so the linear branch yields t = 0.5 and Y
        /// peaks at 0.75.
        /// </summary>
        private static IxtadorRectangle FindBezierControlPointsBoundary(Point3D p0, Point3D p1, Point3D p2, Point3D p3)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            IxtadorPoint boundaryMin = new IxtadorPoint();
            IxtadorPoint boundaryMax = new IxtadorPoint();

            boundaryMin.X = float.MaxValue;
            boundaryMin.Y = float.MaxValue;
            boundaryMax.X = float.MinValue;
            boundaryMax.Y = float.MinValue;
            // The rectangle holds the very point objects boundaryMin and boundaryMax, so all the
            // later updates to those points appear in the returned rectangle.
            boundary.LowerLeftPoint = boundaryMin;
            boundary.UpperRightPoint = boundaryMax;

            // h, il and jl hold the curve coordinate evaluated at each candidate root.
            double a, b, c, dx, dy, divisor, e, f, g, h, il, jl;

            jl = 0;
            il = 0;
            h = 0;

            double x0, x1, x2, x3, y0, y1, y2, y3;

            x0 = p0.X;
            x1 = p1.X;
            x2 = p2.X;
            x3 = p3.X;
            y0 = p0.Y;
            y1 = p1.Y;
            y2 = p2.Y;
            y3 = p3.Y;

            // Power-form coefficients for X: dx = 3(x1 − x0), c = 3(x2 − x1) − dx, b = (x3 − x0) −
            // dx − c; f and a below are the matching Y coefficients, with dy as the linear term.
            dx = 3 * (x1 - x0);
            c = 3 * (x2 - x1) - dx;
            b = (x3 - x0) - dx - c;
            dy = 3 * (y1 - y0);
            f = 3 * (y2 - y1) - dy;
            a = (y3 - y0) - dy - f;
            // For Y the derivative is 3a·t² + 2f·t + dy, so divisor, e and g are its quadratic,
            // linear and constant coefficients.
            divisor = 3 * a;
            e = 2 * f;
            g = dy;
            // −1 marks "no root"; it falls outside 0..1, so an unsolved candidate is ignored by
            // the range checks below.
            var y = -1.0;
            var hy = -1.0;
            var hx = -1.0;
            var hx1 = -1.0;
            // Quadratic formula for the Y derivative. A negative discriminant makes Math.Sqrt
            // return NaN, and NaN fails both comparisons in the 0..1 test, so no interior Y
            // extreme is added.
            if (divisor != 0)
            {
                y = (-e + Math.Sqrt(e * e - 4 * divisor * g)) / (2 * divisor);
                hy = (-e - Math.Sqrt(e * e - 4 * divisor * g)) / (2 * divisor);
            }
            else if (e != 0)
            {
                // With a zero t² term the derivative is linear, 2f·t + dy = 0, giving one root
                // that is stored in both slots. If e is also 0 both stay −1 and only the endpoints
                // count.
                y = -g / e;
                hy = -g / e;
            }

            // The same solving is repeated for X, reusing divisor, e and g with the X coefficients
            // b, c and dx.
            divisor = 3 * b;
            e = 2 * c;
            g = dx;

            // In the earlier example the X coefficients are b = −2, c = 3, dx = 0, so roots are t
            // = 0 and t = 1, both endpoints, and X stays 0..1.
            if (divisor != 0)
            {
                hx = (-e + Math.Sqrt(e * e - 4 * divisor * g)) / (2 * divisor);
                hx1 = (-e - Math.Sqrt(e * e - 4 * divisor * g)) / (2 * divisor);
            }
            else if (e != 0)
            {
                hx = -g / e;
                hx1 = -g / e;
            }

            // The curve always passes through p0 and p3, so these seed the box; p1 and p2 are used
            // only through the coefficients, since the curve need not reach them.
            if (p0.X < boundaryMin.X)
            {
                boundaryMin.X = (float)(p0.X);
            }

            if (p3.X < boundaryMin.X)
            {
                boundaryMin.X = (float)(p3.X);
            }

            if (p0.Y < boundaryMin.Y)
            {
                boundaryMin.Y = (float)(p0.Y);
            }

            if (p3.Y < boundaryMin.Y)
            {
                boundaryMin.Y = (float)(p3.Y);


            }

            if (p0.X > boundaryMax.X)
            {
                boundaryMax.X = (float)(p0.X);
            }

            if (p3.X > boundaryMax.X)
            {
                boundaryMax.X = (float)(p3.X);
            }

            if (p0.Y > boundaryMax.Y)
            {
                boundaryMax.Y = (float)(p0.Y);
            }

            if (p3.Y > boundaryMax.Y)
            {
                boundaryMax.Y = (float)(p3.Y);
            }

            // Roots are used only for t within 0..1, the part of the parameter range the segment
            // covers; roots beyond it belong to the extended cubic.
            if ((0.0 <= y) && (y <= 1))
            {
                // Evaluates y(t). Example root 0.5 with a 0, f −3, dy 3, y0 0: −3·0.25 + 3·0.5 =
                // 0.75, which raises the max Y.
                h = (a * (y * y * y) + f * (y * y) + dy * y + y0);
                if (h < boundaryMin.Y)
                {
                    boundaryMin.Y = (float)h;
                }
                if (h > boundaryMax.Y)
                {
                    boundaryMax.Y = (float)h;
                }
            }

            if ((0.0 <= hy) && (hy <= 1))
            {
                il = (a * (hy * hy * hy) + f * (hy * hy) + dy * hy + y0);
                if (il < boundaryMin.Y)
                {
                    boundaryMin.Y = (float)il;
                }
                if (il > boundaryMax.Y)
                {
                    boundaryMax.Y = (float)il;
                }
            }

            // X roots are evaluated with the X coefficients b, c and dx, and widen only the X
            // extremes.
            if ((0.0 <= hx) && (hx <= 1))
            {
                jl = (b * (hx * hx * hx) + c * (hx * hx) + dx * hx + x0);
                if (jl < boundaryMin.X)
                {
                    boundaryMin.X = (float)jl;
                }
                if (jl > boundaryMax.X)
                {
                    boundaryMax.X = (float)jl;
                }
            }

            if ((0.0 <= hx1) && (hx1 <= 1))
            {
                h = (b * (hx1 * hx1 * hx1) + c * (hx1 * hx1) + dx * hx1 + x0);
                if (h < boundaryMin.X)
                {
                    boundaryMin.X = (float)h;
                }
                if (h > boundaryMax.X)
                {
                    boundaryMax.X = (float)h;
                }
            }

            return boundary;
        }

        /// <summary>
        /// Builds a closed rectangular outline for the six barcode shape types and reports the
        /// barcode location through the ref parameter. Width and height come from the shape, except
        /// for DataMatrix, QR and MicroQR, whose width is measured from generated barcode outline
        /// data. Returns null with location null for other shape types, and null polyline when the
        /// barcode has no location.
        /// </summary>
        private static IxtadorPolyline CreateBarcodeMargins(ScanShape shape, ref Point3D location)
        {
            IxtadorPolyline polyline = null;
            float width = 0;
            float height = 0;
            float angle = 0;

            // Cleared first so the caller's fallback point is null unless a barcode case assigns
            // it.
            location = null;

            // The outer switch limits work to barcode types; the inner one chooses the concrete
            // type to cast to.
            switch (shape.ShapeType)
            {
                case ScanShapeType.DataMatrix:
                case ScanShapeType.LinearBarcode:
                case ScanShapeType.QRBarcode:
                case ScanShapeType.MicroQRBarcode:
                case ScanShapeType.PdfBarcode:
                case ScanShapeType.MacroPDFBarcode:
                    {
                        switch (shape.ShapeType)
                        {
                            case ScanShapeType.DataMatrix:
                                {
                                    var barcodeShape = shape as DataMatrixBarcodeShape;
                                    height = barcodeShape.Height;
                                    // Matrix codes take their width from the generated outline
                                    // rather than from a stored Width property, so the outline
                                    // matches the encoded symbol size.
                                    width = GetBarcodeWidth(barcodeShape);
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                            case ScanShapeType.LinearBarcode:
                                {
                                    var barcodeShape = shape as LinearBarcodeShape;
                                    height = barcodeShape.Height;
                                    // Linear and PDF barcodes use their stored Width directly; no
                                    // barcode data is generated for them.
                                    width = barcodeShape.Width;
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                            case ScanShapeType.QRBarcode:
                                {
                                    var barcodeShape = shape as QRCodeBarcodeShape;
                                    height = barcodeShape.Height;
                                    width = GetBarcodeWidth(barcodeShape);
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                            case ScanShapeType.MicroQRBarcode:
                                {
                                    var barcodeShape = shape as MicroQRCodeBarcodeShape;
                                    height = barcodeShape.Height;
                                    width = GetBarcodeWidth(barcodeShape);
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                            case ScanShapeType.PdfBarcode:
                                {
                                    var barcodeShape = shape as PdfBarcodeShape;
                                    height = barcodeShape.Height;
                                    width = barcodeShape.Width;
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                            case ScanShapeType.MacroPDFBarcode:
                                {
                                    var barcodeShape = shape as MacroPdfBarcodeShape;
                                    height = barcodeShape.Height;
                                    width = barcodeShape.Width;
                                    angle = barcodeShape.Angle;
                                    location = barcodeShape.Location;
                                    break;
                                }
                        }
                        break;
                    }
            }

            // Without a location no outline is built; the caller then gets false from
            // ShapeBoundaryUsingMargins because both its inputs are null.
            if (location != null)
            {
                // Four default points are added and offset by width and height, giving corners at
                // offsets (0,0), (w,0), (w,h) and (0,h) in that order.
                polyline = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                polyline.Vertices.Add(new IxtadorPoint());
                polyline.Vertices.Add(new IxtadorPoint());
                polyline.Vertices.Add(new IxtadorPoint());
                polyline.Vertices.Add(new IxtadorPoint());
                // Vertex 0 is left in place; each other corner is offset from its default
                // position.
                polyline.Vertices[1].Move(width, 0);
                polyline.Vertices[2].Move(width, height);
                polyline.Vertices[3].Move(0, height);
                polyline.Closed = true;

                // Rotation is applied before the move, while the outline's first corner still sits
                // at its default position, so the barcode turns about that corner and not about
                // the final location.
                if (angle != 0)
                {
                    polyline.Rotate(angle);
                }

                // Shifts the whole outline by the barcode location's X and Y; Z is not applied.
                polyline.Move(location.X, location.Y);
            }
            // The returned polyline is used only for its vertex extremes, so a rotated barcode
            // yields the axis-aligned box around its rotated corners.
            return polyline;
        }

        /// <summary>
        /// Measures a DataMatrix barcode's width by copying the shape's settings into framework
        /// DataMatrixSettings, generating its BarcodeData and taking the largest X in the outline.
        /// The framework barcode object receives the settings, flips and location.
        /// </summary>
        private static float GetBarcodeWidth(DataMatrixBarcodeShape barcodeShape)
        {
            float width = 0;

            // The framework barcode is created through ShapeFactory so it can carry the settings
            // object assigned next.
            var ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            var barcodeSetting = new DataMatrixSettings();

            ixtadorBarcode.BarcodeSettings = barcodeSetting;
            barcodeSetting.Text = barcodeShape.Text;
            // Format and size are cast from the shape's own enum values to the integers the
            // framework settings take.
            barcodeSetting.DataFormat = (int)barcodeShape.DataMatrixFormat;
            barcodeSetting.Size = (int)barcodeShape.DataMatrixSize;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.InvertImage = barcodeShape.InvertImage;
            barcodeSetting.QuietZone = barcodeShape.QuietZone;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.AutoExpand = barcodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = barcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = barcodeShape.FlipVertically;
            // The hatch pattern is converted through ScanShapeSupporter so the settings match what
            // would be marked.
            barcodeSetting.HatchPattern = GenerateBarcodeHatchPattern(barcodeShape.HatchPattern);
            barcodeSetting.MarkingOrder = Ixtador.Framework.MarkingOrder.StartMarking;
            ixtadorBarcode.Location = new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z);

            int validErrorCodewords;
            // GetBarcodeData produces the outline; the valid error codeword count is returned by
            // the call but not used for the width.
            var barcodeData = barcodeSetting.GetBarcodeData(out validErrorCodewords);

            try
            {
                // Any exception from reading the outline propagates to the caller of Boundary.
                width = GetBarcodeDataWidth(barcodeData);
            }
            catch
            {
                throw;
            }

            return width;
        }

        /// <summary>
        /// QR variant of the width measurement: copies text, error correction, size, encoding mode
        /// and mask into QRCodeSettings, then takes the maximum outline X.
        /// </summary>
        private static float GetBarcodeWidth(QRCodeBarcodeShape barcodeShape)
        {
            float width = 0;

            var ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            var barcodeSetting = new QRCodeSettings();

            ixtadorBarcode.BarcodeSettings = barcodeSetting;
            barcodeSetting.Text = barcodeShape.Text;
            // QR enum values are cast across to the framework's QR enums, so both enums must keep
            // matching underlying values.
            barcodeSetting.ErrorCorrectionLevel = (Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel)barcodeShape.ErrorCorrectionLevel;
            barcodeSetting.QRCodeSize = (Ixtador.Framework.Barcode.QRCodeSize)barcodeShape.CodeSize;
            barcodeSetting.EncodingMode = (Ixtador.Framework.Barcode.QRCodeEncodingMode)barcodeShape.EncodingMode;
            barcodeSetting.MaskPattern = (Ixtador.Framework.Barcode.QRCodeMaskPattern)barcodeShape.MaskPattern;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.InvertImage = barcodeShape.InvertImage;
            barcodeSetting.QuietZone = barcodeShape.QuietZone;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.AutoExpand = barcodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = barcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = barcodeShape.FlipVertically;
            barcodeSetting.HatchPattern = GenerateBarcodeHatchPattern(barcodeShape.HatchPattern);
            barcodeSetting.MarkingOrder = Ixtador.Framework.MarkingOrder.StartMarking;
            ixtadorBarcode.Location = new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z);

            int validErrorCodewords;
            var barcodeData = barcodeSetting.GetBarcodeData(out validErrorCodewords);

            try
            {
                width = GetBarcodeDataWidth(barcodeData);
            }
            catch
            {
                throw;
            }

            return width;
        }

        /// <summary>
        /// MicroQR variant; the shape's CodeSize, EncodingMode and MaskPattern are passed as
        /// integers to Version, EncodeMode and Mask.
        /// </summary>
        private static float GetBarcodeWidth(MicroQRCodeBarcodeShape barcodeShape)
        {
            float width = 0;

            var ixtadorBarcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            var barcodeSetting = new MicroQRCodeSettings();

            ixtadorBarcode.BarcodeSettings = barcodeSetting;
            barcodeSetting.Text = barcodeShape.Text;
            barcodeSetting.ErrorCorrectionLevel = (Ixtador.Framework.Barcode.QRCodeErrorCorrectionLevel)barcodeShape.ErrorCorrectionLevel;
            // CodeSize becomes the MicroQR version number by a plain integer cast.
            barcodeSetting.Version = (int)barcodeShape.CodeSize;
            barcodeSetting.EncodeMode = (int)barcodeShape.EncodingMode;
            barcodeSetting.Mask = (int)barcodeShape.MaskPattern;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.InvertImage = barcodeShape.InvertImage;
            barcodeSetting.QuietZone = barcodeShape.QuietZone;
            barcodeSetting.Height = barcodeShape.Height;
            barcodeSetting.AutoExpand = barcodeShape.AutoExpand;
            ixtadorBarcode.FlipHorizontally = barcodeShape.FlipHorizontally;
            ixtadorBarcode.FlipVertically = barcodeShape.FlipVertically;
            barcodeSetting.HatchPattern = GenerateBarcodeHatchPattern(barcodeShape.HatchPattern);
            barcodeSetting.MarkingOrder = Ixtador.Framework.MarkingOrder.StartMarking;
            ixtadorBarcode.Location = new IxtadorPoint(barcodeShape.Location.X, barcodeShape.Location.Y, barcodeShape.Location.Z);

            int validErrorCodewords;
            var barcodeData = barcodeSetting.GetBarcodeData(out validErrorCodewords);

            try
            {
                width = GetBarcodeDataWidth(barcodeData);
            }
            catch
            {
                throw;
            }

            return width;
        }

        /// <summary>
        /// Returns the largest X in the outline, not max minus min, so the width is measured from x
        /// = 0. Example: OutlineData [0,0, 5,0, 5,5, 0,5] gives points with X 0, 5, 5, 0 and a
        /// width of 5.
        /// </summary>
        private static float GetBarcodeDataWidth(BarcodeData barcodeData)
        {
            List<PointF> points = new List<PointF>();

            // OutlineData is read as flat x,y pairs; i steps by 2 and reads i + 1 as the Y of each
            // pair.
            for (int i = 0; i < barcodeData.OutlineData.Length; i += 2)
            {
                points.Add(new PointF(barcodeData.OutlineData[i], barcodeData.OutlineData[i + 1]));
            }
            // points[0] seeds the maximum, so the outline must hold at least one pair; an empty
            // list makes this index throw.
            float maxX = points[0].X;
            for (int i = 1; i < points.Count; i++)
            {
                var point = points[i];
                // Using >= rather than > does not change the result; equal X values leave the same
                // maximum.
                if (point.X >= maxX)
                {
                    maxX = point.X;
                }
            }
            return maxX;
        }

        /// <summary>
        /// Adapts the scan shape's hatch pattern to the framework type through ScanShapeSupporter,
        /// discarding the border size it also returns.
        /// </summary>
        private static Ixtador.Framework.Barcode.BarcodeHatchPattern GenerateBarcodeHatchPattern(BarcodeHatchPattern pattern)
        {
            int borderSize;
            return ScanShapeSupporter.GenerateBarcodeHatchPattern(pattern, out borderSize);
        }

        /// <summary>
        /// Outlines a spiral as the axis-aligned square around its outer circle, from center −
        /// OuterRadius to center + OuterRadius on both axes. Example: center (10,10), radius 5
        /// gives corners (5,5), (15,5), (15,15), (5,15).
        /// </summary>
        private static IxtadorPolyline CreateSpiralMargins(SpiralShape spiral)
        {
            var spiralBoundaryRectangle = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
            var radius = spiral.OuterRadius;
            var center = new Point3D(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z);
            // Corners are listed counter-clockwise from lower-left, the same order as the other
            // outlines built here.
            spiralBoundaryRectangle.Vertices.Add(new IxtadorPoint(center.X - radius, center.Y - radius));
            spiralBoundaryRectangle.Vertices.Add(new IxtadorPoint(center.X + radius, center.Y - radius));
            spiralBoundaryRectangle.Vertices.Add(new IxtadorPoint(center.X + radius, center.Y + radius));
            spiralBoundaryRectangle.Vertices.Add(new IxtadorPoint(center.X - radius, center.Y + radius));
            spiralBoundaryRectangle.Closed = true;
            return spiralBoundaryRectangle;
        }

        /// <summary>
        /// Outlines static text by converting it to a framework text shape, exploding that into
        /// dots and polylines, and taking the rectangle around the resulting geometry. Returns null
        /// when ShapeUtil.Boundary reports no boundary, which sends the caller to the text location
        /// fallback.
        /// </summary>
        private static IxtadorPolyline CreateTextShapeMargins(TextShape text)
        {
            var tmpIxtadorText = ScanShapeSupporter.GetIxtadorTextShape(text);

            IxtadorPolyline textMargins = null;
            // Tolerance passed to the explode step; smaller values follow glyph curves more
            // closely at the cost of more polyline points.
            var maxDeviance = 0.001f;

            // Exploding turns glyph outlines into plain geometry so the box reflects the drawn
            // strokes, not font metrics.
            var shapeResult = ShapeExploder.ExplodeShapes(tmpIxtadorText, ExplodeOption.DotsAndPolylines, true, maxDeviance);

            IxtadorRectangle textRectangle = new IxtadorRectangle();

            // ShapeUtil.Boundary fills textRectangle from all exploded pieces and returns whether
            // it found any.
            if (ShapeUtil.Boundary(shapeResult.ResultShapes, textRectangle))
            {
                textMargins = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;

                // The box corners go counter-clockwise from lower-left; no transform is applied
                // because the exploded geometry already carries the text's placement.
                IxtadorPoint[] vertices = new IxtadorPoint[]
                {
                    new IxtadorPoint(textRectangle.LowerLeftPoint.X, textRectangle.LowerLeftPoint.Y),
                    new IxtadorPoint(textRectangle.UpperRightPoint.X, textRectangle.LowerLeftPoint.Y),
                    new IxtadorPoint(textRectangle.UpperRightPoint.X, textRectangle.UpperRightPoint.Y),
                    new IxtadorPoint(textRectangle.LowerLeftPoint.X, textRectangle.UpperRightPoint.Y)
                };
                textMargins.Vertices.AddRange(vertices.ToList());
                textMargins.Closed = true;
            }

            // Null means no outline, not an empty box.
            return textMargins;
        }

        /// <summary>
        /// Outlines dynamic text by building an equivalent framework text shape, taking its Cbn
        /// corner box and mapping the four corners through the text transform matrix. The result
        /// can be a rotated quadrilateral, and ShapeBoundaryUsingMargins later takes its
        /// axis-aligned extremes.
        /// </summary>
        private static IxtadorPolyline CreateDynamicTextShapeMargins(DynamicTextShape text)
        {
            var tmpIxtadorText = GetIxtadorTextShape(text);
            // GetLoadedData is called before the transform matrix and the Cbn corners are read
            // from the text.
            tmpIxtadorText.GetLoadedData();
            // Built from the text shape through TextUtil; it is disposed here only once the
            // corners have been transformed.
            var textTransformMatrix = GetTransformMatrixOfTextShapes(tmpIxtadorText);

            IxtadorPolyline textMargins = null;

            // Both corners must exist; otherwise no outline is returned and the caller falls back
            // to the text location.
            if (tmpIxtadorText.CbnLowerLeft != null && tmpIxtadorText.CbnUpperRight != null)
            {
                textMargins = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;

                IxtadorPoint[] vertices = new IxtadorPoint[]
                {
                    new IxtadorPoint(tmpIxtadorText.CbnLowerLeft.X, tmpIxtadorText.CbnLowerLeft.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnUpperRight.X, tmpIxtadorText.CbnLowerLeft.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnUpperRight.X, tmpIxtadorText.CbnUpperRight.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnLowerLeft.X, tmpIxtadorText.CbnUpperRight.Y)
                };

                // The corners are transformed by the text's matrix and then added, so rotation and
                // scaling of the text are reflected in the outline.
                PointUtil.TransformPoints(textTransformMatrix, vertices);
                // Matrix wraps a native object, so it is disposed once the corner transform is
                // done.
                textTransformMatrix.Dispose();
                textMargins.Vertices.AddRange(vertices.ToList());
                textMargins.Closed = true;
            }

            return textMargins;
        }

        /// <summary>
        /// Outlines dynamic arc text by building a framework path text on a circle and transforming
        /// the four corners of its Cbn box. Empty or null text returns null at once, before any
        /// framework object is created.
        /// </summary>
        private static IxtadorPolyline CreateDynamicArcTextShapeMargins(DynamicArcTextShape arcText)
        {
            IxtadorPolyline textMargins = null;

            // With no characters there is nothing to lay out on the path, so no outline is built.
            if (!string.IsNullOrEmpty(arcText.Text))
            {
                // Uses this class's own path-text builder for DynamicArcTextShape rather than the
                // ScanShapeSupporter one used for ArcTextShape.
                var tmpIxtadorText = GetIxtadorPathTextShape(arcText);

                // The Cbn corners can be absent; then null is returned and the arc center becomes
                // the fallback point.
                if (tmpIxtadorText.CbnLowerLeft != null && tmpIxtadorText.CbnUpperRight != null)
                {
                    textMargins = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                    IxtadorPoint[] points = new IxtadorPoint[4];

                    // The matrix is fetched only inside this branch, so it is created only when
                    // corners exist to transform.
                    var textTransformMatrix = GetTransformMatrixOfTextShapes(tmpIxtadorText);

                    // The corner points are cloned before transformation so the transform does not
                    // alter the text's own Cbn points.
                    points[0] = tmpIxtadorText.CbnLowerLeft.ToIxtadorPoint().Clone();
                    points[1] = new IxtadorPoint(tmpIxtadorText.CbnUpperRight.X, tmpIxtadorText.CbnLowerLeft.Y);
                    points[2] = tmpIxtadorText.CbnUpperRight.ToIxtadorPoint().Clone();
                    points[3] = new IxtadorPoint(tmpIxtadorText.CbnLowerLeft.X, tmpIxtadorText.CbnUpperRight.Y);
                    PointUtil.TransformPoints(textTransformMatrix, points);
                    textTransformMatrix.Dispose();
                    textMargins.Vertices.AddRange(points.ToList());
                    textMargins.Closed = true;
                }
                // Both return statements yield the same variable; null covers empty text and
                // missing corners.
                return textMargins;
            }

            return textMargins;
        }

        /// <summary>
        /// Outlines a raster image as its width × height rectangle anchored at Location and rotated
        /// by Angle about that anchor. Example: location (1,1), width 4, height 2, angle 0 gives
        /// (1,1), (5,1), (5,3), (1,3). Returns null when Location is null.
        /// </summary>
        private static IxtadorPolyline CreateRasterImageShapeMargins(RasterImageShape image)
        {
            IxtadorPolyline imageMargins = null;

            // Without a location there is no anchor, so no outline is built and the caller also
            // has no fallback point.
            if (image.Location != null)
            {
                var location = new IxtadorPoint(image.Location.X, image.Location.Y, image.Location.Z);
                // Slant is fixed at 0, so Tan(slant) is 0 and the horizontal offsets applied to
                // the upper corners vanish.
                var slant = (float)0;
                var ll = location.Clone();
                var ul = location.Clone();
                var lr = location.Clone();
                var ur = location.Clone();

                // Each corner starts as a clone of the location and is moved and then rotated
                // about ll, the unrotated lower-left, so the rectangle turns as a whole around its
                // anchor.
                lr.Move(image.Width, 0);
                lr.Rotate(image.Angle, ll);

                // Upper-left moves up by Height, plus a slant offset that is 0 here.
                ul.Move((float)(image.Height * Math.Tan(slant)), image.Height);
                ul.Rotate(image.Angle, ll);

                // Upper-right combines the width and height moves before being rotated, like the
                // other corners.
                ur.Move(image.Width, 0);
                ur.Move((float)(image.Height * Math.Tan(slant)), image.Height);
                // Rotation uses ll as its center; ll itself is added unmoved, so it stays the
                // anchor.
                ur.Rotate(image.Angle, ll);

                imageMargins = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                imageMargins.Vertices.Add(ll);
                imageMargins.Vertices.Add(lr);
                imageMargins.Vertices.Add(ur);
                imageMargins.Vertices.Add(ul);
                imageMargins.Closed = true;
            }
            return imageMargins;
        }

        /// <summary>
        /// Outlines arc text whose framework path text comes from ScanShapeSupporter, using the
        /// same Cbn corners and transform as the dynamic variants. The matrix is fetched before the
        /// corner check and disposed only inside it.
        /// </summary>
        private static IxtadorPolyline CreateArcTextShapeMargins(ArcTextShape arcText)
        {
            // The path text is built by ScanShapeSupporter, not by GetIxtadorPathTextShape in this
            // class.
            var tmpIxtadorText = ScanShapeSupporter.GetIxtadorPathTextShape(arcText);
            var textTransformMatrix = GetTransformMatrixOfTextShapes(tmpIxtadorText);

            IxtadorPolyline textMargins = null;

            if (tmpIxtadorText.CbnLowerLeft != null && tmpIxtadorText.CbnUpperRight != null)
            {
                textMargins = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
                IxtadorPoint[] vertices = new IxtadorPoint[]
                {
                    new IxtadorPoint(tmpIxtadorText.CbnLowerLeft.X, tmpIxtadorText.CbnLowerLeft.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnUpperRight.X, tmpIxtadorText.CbnLowerLeft.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnUpperRight.X, tmpIxtadorText.CbnUpperRight.Y),
                    new IxtadorPoint(tmpIxtadorText.CbnLowerLeft.X, tmpIxtadorText.CbnUpperRight.Y)
                };

                // Corners are mapped through the path-text matrix before being added, so the
                // outline follows the arc text's placement.
                PointUtil.TransformPoints(textTransformMatrix, vertices);
                textTransformMatrix.Dispose();
                textMargins.Vertices.AddRange(vertices.ToList());
                textMargins.Closed = true;
            }

            return textMargins;
        }

        /// <summary>
        /// Reduces an outline polyline to its axis-aligned min/max box. With no polyline, a
        /// non-null location point gives a zero-size box; with neither, false is returned and
        /// shapeBoundary is left as it was.
        /// </summary>
        private static bool ShapeBoundaryUsingMargins(IxtadorPolyline barcodeBoundaryRectangle, IxtadorRectangle shapeBoundary, Point3D locationPointOfShape)
        {
            // The infinities are overwritten by the first vertex; an outline with no vertices
            // would leave them in place and still report true.
            float minX = float.PositiveInfinity;
            float minY = float.PositiveInfinity;
            float maxX = float.NegativeInfinity;
            float maxY = float.NegativeInfinity;
            bool flagBoundaryFinded = false;

            // The outline takes priority; the location is used only when no outline could be
            // built.
            if (barcodeBoundaryRectangle != null)
            {
                for (int j = 0; j < barcodeBoundaryRectangle.Vertices.Count; j++)
                {
                    // The first vertex seeds all four extremes, and the comparisons that follow in
                    // the same pass leave them unchanged for that vertex.
                    if (j == 0)
                    {
                        maxY = barcodeBoundaryRectangle.Vertices[j].Y;
                        maxX = barcodeBoundaryRectangle.Vertices[j].X;
                        minX = barcodeBoundaryRectangle.Vertices[j].X;
                        minY = barcodeBoundaryRectangle.Vertices[j].Y;
                    }

                    if (maxY < barcodeBoundaryRectangle.Vertices[j].Y)
                    {
                        maxY = barcodeBoundaryRectangle.Vertices[j].Y;
                    }
                    if (minY > barcodeBoundaryRectangle.Vertices[j].Y)
                    {
                        minY = barcodeBoundaryRectangle.Vertices[j].Y;
                    }
                    if (maxX < barcodeBoundaryRectangle.Vertices[j].X)
                    {
                        maxX = barcodeBoundaryRectangle.Vertices[j].X;
                    }
                    if (minX > barcodeBoundaryRectangle.Vertices[j].X)
                    {
                        minX = barcodeBoundaryRectangle.Vertices[j].X;
                    }
                }
                // The box is written only after every vertex has been visited.
                flagBoundaryFinded = true;
                shapeBoundary.LowerLeftPoint.X = minX;
                shapeBoundary.LowerLeftPoint.Y = minY;
                shapeBoundary.UpperRightPoint.X = maxX;
                shapeBoundary.UpperRightPoint.Y = maxY;
            }

            else if (locationPointOfShape != null)
            {
                // A shape with only a known location gets a degenerate box at that point, so it
                // still counts as having a boundary.
                flagBoundaryFinded = true;
                shapeBoundary.LowerLeftPoint.X = locationPointOfShape.X;
                shapeBoundary.LowerLeftPoint.Y = locationPointOfShape.Y;
                shapeBoundary.UpperRightPoint.X = locationPointOfShape.X;
                shapeBoundary.UpperRightPoint.Y = locationPointOfShape.Y;
            }

            return flagBoundaryFinded;
        }

        /// <summary>
        /// Builds a framework text shape equivalent to a dynamic text shape: placement, angle,
        /// scale, marking order and a cloned transform are copied, every character gets its own
        /// CharacterSetting, and the text is emitted as RTF. The text is then moved so the point
        /// chosen by ReferencePosition lands on the shape's Location. Example: location (10,10),
        /// reference point found at (12,9): the move is (−2, 1).
        /// </summary>
        private static IxtadorText GetIxtadorTextShape(DynamicTextShape dynamicTextShape)
        {
            var ixtadorText = ShapeFactory.CreateShape(IxtadorShapeType.Text) as IxtadorText;

            // An Extender is created only when the factory did not supply one.
            if (ixtadorText.Extender == null)
            {
                ixtadorText.Extender = new PropertyExtender();
            }

            // Location is copied into a new point so later moves of the text do not alter the scan
            // shape's Location.
            ixtadorText.SetLocation(new IxtadorPoint(dynamicTextShape.Location.X, dynamicTextShape.Location.Y, dynamicTextShape.Location.Z));
            ixtadorText.TextAngle = dynamicTextShape.Angle;
            ixtadorText.ScaleX = dynamicTextShape.ScaleX;
            ixtadorText.ScaleY = dynamicTextShape.ScaleY;
            ixtadorText.MarkingOrder = (Ixtador.Framework.MarkingOrder)dynamicTextShape.MarkingOrder;
            // The matrix is cloned so the framework text owns its own copy.
            ixtadorText.TransformationMatrix = dynamicTextShape.TransformationMatrix.Clone();

            var hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            // A primitive line hatch, when set, replaces the hatch pattern list entirely;
            // otherwise every pattern in the list is converted. A null primitive hatch leaves the
            // characters unhatched.
            if (dynamicTextShape.IsPrimitiveLineHatchPatternSet)
            {
                var hatchLine = dynamicTextShape.GetPrimitiveLineHatchPattern();
                if (hatchLine != null)
                {
                    hatchPatternList.Add(hatchLine.ToFrameworkHatchPattern());
                }
            }
            else
            {
                foreach (var hp in dynamicTextShape.HatchPatternList)
                {
                    hatchPatternList.Add(hp.ToFrameworkHatchPattern());
                }
            }

            var charSettingList = new List<CharacterSetting>();
            // One CharacterSetting per character, all sharing font, height, gap, hatch patterns
            // and marking order; the same converted hatch objects are added to each character.
            foreach (var ch in dynamicTextShape.Text.ToCharArray())
            {
                var charSetting = new CharacterSetting();
                charSetting.FontFaceName = dynamicTextShape.FontName;
                charSetting.TextHeight = dynamicTextShape.Height;
                charSetting.HorizontalCharGap = dynamicTextShape.CharacterGap;
                charSetting.HatchPatternList.AddRange(hatchPatternList);
                charSetting.Character = ch;
                // Auto-kerning is turned off so character spacing comes from CharacterGap alone.
                charSetting.AutoKerning = false;
                charSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)dynamicTextShape.MarkingOrder;
                charSettingList.Add(charSetting);
            }

            // The RTF generator turns the character settings into the text content the framework
            // shape reads.
            var generator = new RtfGenerator();
            ixtadorText.Text = generator.GenerateRtf(charSettingList);

            // The reference style is set by casting the enum's underlying value, not through
            // GetReferenceStyle.
            ixtadorText.SetReferencePointStyle((ReferencePositionStyle)dynamicTextShape.ReferencePosition, false);
            // This point is measured on the generated text, including its transform, while the
            // text still sits at Location.
            var point = UpdateTextReferncePositionLocation(ixtadorText, dynamicTextShape.ReferencePosition);
            var originOffsetX = ixtadorText.Location.X - point.X;
            var originOffsetY = ixtadorText.Location.Y - point.Y;
            // Moving by Location − point shifts the text so the measured reference point ends up
            // exactly on Location.
            ixtadorText.Move(originOffsetX, originOffsetY);
            return ixtadorText;
        }

        /// <summary>
        /// Returns the four corners of the text's Cbn box in the order lower-left, lower-right,
        /// upper-right, upper-left; the reference-position code indexes them by that order. Returns
        /// null when either corner is missing.
        /// </summary>
        private static IxtadorPoint[] GetTextBoundary(IxtadorText text)
        {
            if (text.CbnLowerLeft != null && text.CbnUpperRight != null)
            {
                // Indices 0 and 2 come from the stored corners; 1 and 3 are built by mixing their
                // X and Y.
                return new IxtadorPoint[4]
                                       {
                                           text.CbnLowerLeft.ToIxtadorPoint(),
                                           new IxtadorPoint(text.CbnUpperRight.X, text.CbnLowerLeft.Y),
                                           text.CbnUpperRight.ToIxtadorPoint(),
                                           new IxtadorPoint(text.CbnLowerLeft.X, text.CbnUpperRight.Y)
                                       };
            }
            else
            {
                // Null tells callers to fall back to their zero coordinates.
                return null;
            }
        }

        /// <summary>
        /// Picks a reference point on the untransformed text box: a corner, an edge midpoint or the
        /// center. Example: box (0,0)-(10,4) with CenterMiddle gives (5,2). When no box exists or
        /// the type matches no case, the point is (0,0) at the text's Z.
        /// </summary>
        private static IxtadorPoint GetReferencePositionAccordingToTextBoundary(IxtadorText text, ReferencePositionType referencePositionType)
        {
            var text3Ds = GetTextBoundary(text);
            float x = 0;
            float y = 0;

            // The length check guards the fixed indices 0 to 3 used in every case.
            if (text3Ds != null && text3Ds.Length > 3)
            {
                switch (referencePositionType)
                {
                    case ReferencePositionType.LowerLeft:
                        // Index 0 is lower-left; x and y are taken from it directly.
                        x = text3Ds[0].X;
                        y = text3Ds[0].Y;
                        break;
                    // Middle points average the X of the two corners on the same edge; Y comes
                    // from one of them because they share it.
                    case ReferencePositionType.LowerMiddle:
                        x = ((text3Ds[0].X + text3Ds[1].X) / 2);
                        y = text3Ds[0].Y;
                        break;
                    case ReferencePositionType.LowerRight:
                        x = text3Ds[1].X;
                        y = text3Ds[1].Y;
                        break;
                    case ReferencePositionType.CenterLeft:
                        x = text3Ds[0].X;
                        y = ((text3Ds[0].Y + text3Ds[3].Y) / 2);
                        break;
                    case ReferencePositionType.CenterMiddle:
                        x = ((text3Ds[0].X + text3Ds[1].X) / 2);
                        y = ((text3Ds[0].Y + text3Ds[3].Y) / 2);
                        break;
                    case ReferencePositionType.CenterRight:
                        x = text3Ds[1].X;
                        y = ((text3Ds[0].Y + text3Ds[3].Y) / 2);
                        break;
                    case ReferencePositionType.UpperLeft:
                        x = text3Ds[3].X;
                        y = text3Ds[3].Y;
                        break;
                    case ReferencePositionType.UpperMiddle:
                        x = ((text3Ds[3].X + text3Ds[2].X) / 2);
                        y = text3Ds[2].Y;
                        break;
                    case ReferencePositionType.UpperRight:
                        x = text3Ds[2].X;
                        y = text3Ds[2].Y;
                        break;
                }
            }

            // Z comes from the text location so the point stays on the text's plane.
            return new IxtadorPoint(x, y, text.Location.Z);
        }

        /// <summary>
        /// Returns the text's reference point in transformed (placed) coordinates: box-based types
        /// use the Cbn box, baseline types use the cursor baselines, and the result is mapped
        /// through the text's transform matrix. Any other type returns null without a transform.
        /// </summary>
        public static IxtadorPoint UpdateTextReferncePositionLocation(IxtadorText text, ReferencePositionType referencePositionType)
        {
            IxtadorPoint point = null;
            // The nine box positions share one routine; the three baseline positions share
            // another.
            switch (referencePositionType)
            {
                case ReferencePositionType.LowerLeft:
                case ReferencePositionType.LowerMiddle:
                case ReferencePositionType.LowerRight:
                case ReferencePositionType.CenterLeft:
                case ReferencePositionType.CenterMiddle:
                case ReferencePositionType.CenterRight:
                case ReferencePositionType.UpperLeft:
                case ReferencePositionType.UpperMiddle:
                case ReferencePositionType.UpperRight:
                    point = GetReferencePositionAccordingToTextBoundary(text, referencePositionType);
                    break;
                // Baseline positions take X from the box but Y from the first line's baseline, so
                // the anchor sits on the text line rather than on the box edge.
                case ReferencePositionType.BaselineLeft:
                case ReferencePositionType.BaselineMiddle:
                case ReferencePositionType.BaselineRight:
                    point = GetBaselinePosition(text, referencePositionType);
                    break;
            }

            // The transform is applied only to a found point; the matrix from TextUtil is not
            // disposed here.
            if (point != null)
            {
                var transformationMatrix = TextUtil.GetTransformMatrix(text);
                point.Transform(transformationMatrix);
            }
            return point;
        }

        /// <summary>
        /// Resolves BaselineLeft, BaselineMiddle or BaselineRight: X from the left edge, midpoint
        /// or right edge of the Cbn box, Y from entries 0, 1 or 2 of the line positions, which for
        /// the first line are its start, midpoint and last character. Falls back to (0,0) at the
        /// text Z when the data is too short.
        /// </summary>
        private static IxtadorPoint GetBaselinePosition(IxtadorText text, ReferencePositionType referencePositionType)
        {
            float x = 0;
            float y = 0;

            // Built from cursor data, each line contributing a start point and later a midpoint
            // and end point.
            var baseLinePoints = UpdateTextLinePositions(text);

            var text3Ds = GetTextBoundary(text);

            // Requires at least three line entries so indices 0 to 2 exist, and four box corners
            // for the X values.
            if (baseLinePoints.Count > 2 && text3Ds != null && text3Ds.Length > 3)
            {
                switch (referencePositionType)
                {
                    case ReferencePositionType.BaselineLeft:
                        x = text3Ds[0].X;
                        // Only the first line's entries are read, so a multi-line text is anchored
                        // on its first baseline.
                        y = baseLinePoints[0].Y;
                        break;
                    case ReferencePositionType.BaselineMiddle:
                        x = ((text3Ds[0].X + text3Ds[1].X) / 2);
                        // For a single line the midpoint entry shares the start's baseline Y, so
                        // Middle and Left differ only in X.
                        y = baseLinePoints[1].Y;
                        break;
                    case ReferencePositionType.BaselineRight:
                        x = text3Ds[1].X;
                        y = baseLinePoints[2].Y;
                        break;
                }
            }

            return new IxtadorPoint(x, y, text.Location.Z);
        }

        /// <summary>
        /// Walks the cursor positions and records, per line, its start point, then a midpoint and
        /// the last character's start point. Example: one line with character StartX 0, 5 and 10 on
        /// baseline 0 gives (0,0), (5,0), (10,0). The midpoint uses the last character's StartX,
        /// not its right edge.
        /// </summary>
        private static List<IxtadorPoint> UpdateTextLinePositions(IxtadorText text)
        {
            // One entry per character, in text order, each carrying its StartX, BaselineY and a
            // start-of-line flag.
            var cursorPositionArray = text.GetCursorPositionData();
            List<IxtadorPoint> lineStartPositions = new List<IxtadorPoint>();

            // Until the first start-of-line entry is seen this holds a default CursorPosition,
            // which a text whose first entry lacks the flag would use for its midpoint.
            CursorPosition startCharCursorPosition = new CursorPosition();
            for (int i = 0; i < cursorPositionArray.Length; i++)
            {
                var cursorPosition = cursorPositionArray[i];
                // A new line first closes the previous one and then opens itself, keeping the list
                // in start, mid, end order per line.
                if (cursorPosition.StartOfNewLine)
                {
                    // The first character has no previous line to close.
                    if (i != 0)
                    {
                        var lastCursorPosition = cursorPositionArray[i - 1];
                        lineStartPositions.Add(new IxtadorPoint((startCharCursorPosition.StartX + lastCursorPosition.StartX) / 2, startCharCursorPosition.BaselineY));
                        lineStartPositions.Add(new IxtadorPoint(lastCursorPosition.StartX, lastCursorPosition.BaselineY));
                    }
                    // Remembered so the midpoint and baseline of this line can be computed when it
                    // closes.
                    startCharCursorPosition = cursorPosition;
                    lineStartPositions.Add(new IxtadorPoint(cursorPosition.StartX, cursorPosition.BaselineY));
                }
                else if (i == cursorPositionArray.Length - 1)
                {
                    // The last character closes the final line. When that last character itself
                    // starts a new line, only its start point is recorded and no midpoint or end
                    // follows.
                    var lastCursorPosition = cursorPositionArray[i];
                    lineStartPositions.Add(new IxtadorPoint((startCharCursorPosition.StartX + lastCursorPosition.StartX) / 2, startCharCursorPosition.BaselineY));
                    lineStartPositions.Add(new IxtadorPoint(lastCursorPosition.StartX, lastCursorPosition.BaselineY));
                }
            }

            return lineStartPositions;
        }

        /// <summary>
        /// Builds a framework path text that lays a dynamic arc text around a full circle: an
        /// elliptical arc with ratio 1, the shape's radius and center, and a 2π sweep from the
        /// shape's StartAngle. Direction, alignment, hatch patterns and per-character settings
        /// follow the shape.
        /// </summary>
        private static IxtadorPathText GetIxtadorPathTextShape(DynamicArcTextShape arcTextShape)
        {
            var ixtadorArcText = ShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText;

            if (ixtadorArcText.Extender == null)
            {
                ixtadorArcText.Extender = new PropertyExtender();
            }

            // The arc is given an elliptical-arc manipulator from ShapeFactory so the path text
            // can work with it as a path.
            var arc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
            arc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc);
            arc.MajorLength = arcTextShape.Radius;
            arc.CenterPoint.Copy(arcTextShape.Center.X, arcTextShape.Center.Y, arcTextShape.Center.Z);
            // Ratio 1 makes the elliptical arc a circle with radius MajorLength.
            arc.RatioMinorMajor = 1.0f;
            arc.StartAngle = arcTextShape.StartAngle;
            // A full turn, so the text path is the whole circle from StartAngle.
            arc.SweepAngle = (float)(2 * Math.PI);
            ixtadorArcText.Path = arc;
            ixtadorArcText.TransformationMatrix = arcTextShape.TransformationMatrix.Clone();
            ixtadorArcText.TextAlign = (PathTextAlign)arcTextShape.Align;
            ixtadorArcText.MarkingOrder = (Ixtador.Framework.MarkingOrder)arcTextShape.MarkingOrder;

            // The sweep was just set to +2π, so this is false and the path runs counter-clockwise.
            var clockwise = (arc.SweepAngle < 0);
            // Text direction is chosen relative to the path's own direction: with a
            // counter-clockwise path, Clockwise text is laid EndToStart and counter-clockwise text
            // StartToEnd.
            if (arcTextShape.Clockwise)
            {
                if (clockwise)
                    ixtadorArcText.TextDirection = PathTextDirection.StartToEnd;
                else
                    ixtadorArcText.TextDirection = PathTextDirection.EndToStart;
            }
            else
            {
                if (!clockwise)
                    ixtadorArcText.TextDirection = PathTextDirection.StartToEnd;
                else
                    ixtadorArcText.TextDirection = PathTextDirection.EndToStart;
            }

            // Same hatch rule as for dynamic text: a primitive line hatch, if set, replaces the
            // list.
            var hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            if (arcTextShape.IsPrimitiveLineHatchPatternSet)
            {
                var hatchLine = arcTextShape.GetPrimitiveLineHatchPattern();
                if (hatchLine != null)
                {
                    hatchPatternList.Add(hatchLine.ToFrameworkHatchPattern());
                }
            }
            else
            {
                foreach (var hp in arcTextShape.HatchPatternList)
                {
                    hatchPatternList.Add(hp.ToFrameworkHatchPattern());
                }
            }

            var charSettingList = new List<CharacterSetting>();
            // Unlike dynamic text, horizontal scale is set per character through CharacterScaleX,
            // since path text has no ScaleX of its own here.
            foreach (var ch in arcTextShape.Text.ToCharArray())
            {
                var charSetting = new CharacterSetting();
                charSetting.AutoKerning = false;
                charSetting.FontFaceName = arcTextShape.FontName;
                charSetting.TextHeight = arcTextShape.Height;
                charSetting.HorizontalCharGap = arcTextShape.CharacterGap;
                charSetting.HatchPatternList.AddRange(hatchPatternList);
                charSetting.Character = ch;
                charSetting.CharacterScaleX = arcTextShape.ScaleX;
                charSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)arcTextShape.MarkingOrder;
                charSettingList.Add(charSetting);
            }

            var generator = new RtfGenerator();
            // No reference-position move is made; the placement comes from the circle and the
            // cloned transform.
            ixtadorArcText.Text = generator.GenerateRtf(charSettingList);
            return ixtadorArcText;
        }

        /// <summary>
        /// Internal dispatcher that fills an IxtadorRectangle for one scan shape by type. Returns
        /// false and leaves the rectangle untouched for types with no case, GroupShape among them.
        /// Hatch and group routines call back into it for their children.
        /// </summary>
        private static bool Boundary(this ScanShape shape, IxtadorRectangle shapeBoundary)
        {
            var result = false;

            // Each case casts with as and reads members at once, so a shape whose ShapeType
            // disagrees with its class would fail inside that case.
            switch (shape.ShapeType)
            {
                // A dot is a zero-size box at its own coordinates.
                case ScanShapeType.Dot:
                    var dotShape = shape as DotShape;
                    shapeBoundary.LowerLeftPoint.X = dotShape.X;
                    shapeBoundary.LowerLeftPoint.Y = dotShape.Y;
                    shapeBoundary.UpperRightPoint.X = dotShape.X;
                    shapeBoundary.UpperRightPoint.Y = dotShape.Y;
                    result = true;
                    break;
                case ScanShapeType.Polyline:
                    result = PolylineBoundary(shape as PolylineShape, shapeBoundary);
                    break;
                case ScanShapeType.Arc:
                    result = ArcBoundary(shape as ArcShape, shapeBoundary);
                    break;
                case ScanShapeType.Circle:
                    var cirle = shape as CircleShape;
                    // A full circle is simply center ± radius on both axes, with no angle checks
                    // needed.
                    shapeBoundary.LowerLeftPoint.Copy(cirle.CenterPoint.X - cirle.Radius, cirle.CenterPoint.Y - cirle.Radius);
                    shapeBoundary.UpperRightPoint.Copy(cirle.CenterPoint.X + cirle.Radius, cirle.CenterPoint.Y + cirle.Radius);
                    result = true;
                    break;

                case ScanShapeType.Ellipse:
                    result = EllipseBounday(shape as EllipseShape, shapeBoundary);
                    break;

                case ScanShapeType.EllipticalArc:
                    result = EllipticalArcBounday(shape as EllipticalArcShape, shapeBoundary);
                    break;
                case ScanShapeType.Line:
                    result = LineBounday(shape as LineShape, shapeBoundary);
                    break;

                case ScanShapeType.BezierPath:
                    result = BezierBounday(shape as Degree3BezierShape, shapeBoundary);
                    break;
                case ScanShapeType.Spiral:
                    {
                        var spiral = shape as SpiralShape;
                        // The spiral center is the fallback point, though the square outline is
                        // always built, so the outline is what gets used.
                        result = ShapeBoundaryUsingMargins(CreateSpiralMargins(shape as SpiralShape), shapeBoundary, spiral.CenterPoint);
                    }
                    break;

                case ScanShapeType.DataMatrix:
                case ScanShapeType.LinearBarcode:
                case ScanShapeType.QRBarcode:
                case ScanShapeType.MicroQRBarcode:
                case ScanShapeType.PdfBarcode:
                case ScanShapeType.MacroPDFBarcode:
                    {
                        // location is filled through ref by the margins builder and used as the
                        // fallback when no outline is built.
                        Point3D location = null;
                        result = ShapeBoundaryUsingMargins(CreateBarcodeMargins(shape, ref location), shapeBoundary, location);
                        break;
                    }

                // Recurses into the hatch's boundary shapes through this same dispatcher.
                case ScanShapeType.Hatch:
                    result = HatchBoundary(shape as HatchShape, shapeBoundary);
                    break;

                case ScanShapeType.Text:
                    {
                        var textShape = shape as TextShape;
                        // Text location is the fallback point when the exploded text yields no
                        // geometry.
                        result = ShapeBoundaryUsingMargins(CreateTextShapeMargins(shape as TextShape), shapeBoundary, textShape.Location);
                        break;
                    }

                case ScanShapeType.DynamicText:
                    {
                        var textShape = shape as DynamicTextShape;
                        result = ShapeBoundaryUsingMargins(CreateDynamicTextShapeMargins(shape as DynamicTextShape), shapeBoundary, textShape.Location);
                        break;
                    }

                case ScanShapeType.DynamicArcText:
                    {
                        var arcTextShape = shape as DynamicArcTextShape;
                        // Arc text falls back to its center, the natural anchor when the text is
                        // empty and no outline exists.
                        result = ShapeBoundaryUsingMargins(CreateDynamicArcTextShapeMargins(shape as DynamicArcTextShape), shapeBoundary, arcTextShape.Center);
                        break;
                    }

                case ScanShapeType.RasterImage:
                    {
                        var imageShape = shape as RasterImageShape;
                        result = ShapeBoundaryUsingMargins(CreateRasterImageShapeMargins(shape as RasterImageShape), shapeBoundary, imageShape.Location);
                        break;
                    }

                // Drill shapes supply their own boundary through an extension defined with
                // DrillShape.
                case ScanShapeType.DrillShape:
                    result = (shape as DrillShape).DrillShapeBounday(shapeBoundary);
                    break;
                case ScanShapeType.DashLine:
                    result = DashLineBounday(shape as DashLineShape, shapeBoundary);
                    break;
                case ScanShapeType.ArcText:
                    {
                        var arcTextShape = shape as ArcTextShape;
                        result = ShapeBoundaryUsingMargins(CreateArcTextShapeMargins(shape as ArcTextShape), shapeBoundary, arcTextShape.Center);
                        break;
                    }
            }

            // False covers both unhandled types and routines that found nothing.
            return result;
        }

        /// <summary>
        /// Min/max over a point list. A null list returns false and leaves the rectangle untouched;
        /// an empty list returns true with the infinities still in place.
        /// </summary>
        private static bool Boundary(IList<Point3D> pointList, IxtadorRectangle shapeBoundary)
        {
            var result = false;
            if (pointList != null)
            {
                // Infinities make the first point replace every extreme.
                shapeBoundary.UpperRightPoint.X = float.NegativeInfinity;
                shapeBoundary.UpperRightPoint.Y = float.NegativeInfinity;
                shapeBoundary.LowerLeftPoint.X = float.PositiveInfinity;
                shapeBoundary.LowerLeftPoint.Y = float.PositiveInfinity;

                for (int j = 0; j < pointList.Count; j++)
                {
                    Point3D iter = pointList[j];

                    if (iter.X < shapeBoundary.LowerLeftPoint.X)
                    {
                        shapeBoundary.LowerLeftPoint.X = iter.X;
                    }

                    if (iter.Y < shapeBoundary.LowerLeftPoint.Y)
                    {
                        shapeBoundary.LowerLeftPoint.Y = iter.Y;
                    }

                    if (iter.X > shapeBoundary.UpperRightPoint.X)
                    {
                        shapeBoundary.UpperRightPoint.X = iter.X;
                    }

                    if (iter.Y > shapeBoundary.UpperRightPoint.Y)
                    {
                        shapeBoundary.UpperRightPoint.Y = iter.Y;
                    }
                }

                // Success means only that the list existed, not that it held points.
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the placement matrix for framework text or path text, or null for any other
        /// shape type. The matrix is a System.Drawing.Drawing2D Matrix, and callers dispose it, as
        /// the margin builders do.
        /// </summary>
        public static Matrix GetTransformMatrixOfTextShapes(IxtadorShape shape)
        {
            Matrix result = null;

            // Dispatch is on the framework shape type, not on the scan shape type.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Text:
                    result = TextUtil.GetTransformMatrix(shape as IxtadorText);
                    break;
                case IxtadorShapeType.PathText:
                    result = PathTextUtil.GetPathTextTransformMatrix(shape as IxtadorPathText);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Translates the scan-side reference position enum into the framework's
        /// ReferencePositionStyle name by name; LowerLeft maps to BottomLeft. Unlisted values
        /// default to CenterMiddle.
        /// </summary>
        internal static ReferencePositionStyle GetReferenceStyle(Base.ReferencePositionType referencePositionType)
        {
            var referenceStyle = ReferencePositionStyle.CenterMiddle;

            switch (referencePositionType)
            {
                // Only LowerLeft changes name in the mapping; the others keep the same names on
                // both sides.
                case Base.ReferencePositionType.LowerLeft:
                    referenceStyle = ReferencePositionStyle.BottomLeft;
                    break;
                case Base.ReferencePositionType.LowerMiddle:
                    referenceStyle = ReferencePositionStyle.LowerMiddle;
                    break;
                case Base.ReferencePositionType.LowerRight:
                    referenceStyle = ReferencePositionStyle.LowerRight;
                    break;
                case Base.ReferencePositionType.CenterLeft:
                    referenceStyle = ReferencePositionStyle.CenterLeft;
                    break;
                case Base.ReferencePositionType.CenterMiddle:
                    referenceStyle = ReferencePositionStyle.CenterMiddle;
                    break;
                case Base.ReferencePositionType.CenterRight:
                    referenceStyle = ReferencePositionStyle.CenterRight;
                    break;
                case Base.ReferencePositionType.UpperLeft:
                    referenceStyle = ReferencePositionStyle.UpperLeft;
                    break;
                case Base.ReferencePositionType.UpperMiddle:
                    referenceStyle = ReferencePositionStyle.UpperMiddle;
                    break;
                case Base.ReferencePositionType.UpperRight:
                    referenceStyle = ReferencePositionStyle.UpperRight;
                    break;
                case Base.ReferencePositionType.BaselineLeft:
                    referenceStyle = ReferencePositionStyle.BaselineLeft;
                    break;
                case Base.ReferencePositionType.BaselineMiddle:
                    referenceStyle = ReferencePositionStyle.BaselineMiddle;
                    break;
                case Base.ReferencePositionType.BaselineRight:
                    referenceStyle = ReferencePositionStyle.BaselineRight;
                    break;
            }

            return referenceStyle;
        }

        /// <summary>
        /// Public entry for filling a BoundingBox: groups use the union of their children, shapes
        /// implementing IScanShapeManipulator supply their own boundary, and all others go through
        /// the internal dispatcher with a temporary rectangle. The BoundingBox is written only when
        /// a boundary was found.
        /// </summary>
        public static bool Boundary(this ScanShape shape, BoundingBox shapeBoundary)
        {
            var hasBoudary = false;
            // Groups are handled here because the internal dispatcher has no GroupShape case.
            if (shape.ShapeType == ScanShapeType.GroupShape)
            {
                var groupBoundaryRectangle = new IxtadorRectangle();
                // GetGroupBoundary only widens the box, so it must start from these
                // MaxValue/MinValue seeds.
                groupBoundaryRectangle.LowerLeftPoint.X = float.MaxValue;
                groupBoundaryRectangle.LowerLeftPoint.Y = float.MaxValue;
                groupBoundaryRectangle.UpperRightPoint.X = float.MinValue;
                groupBoundaryRectangle.UpperRightPoint.Y = float.MinValue;
                if (GetGroupBoundary(shape as GroupShape, groupBoundaryRectangle))
                {
                    shapeBoundary.LowerLeftPoint.X = groupBoundaryRectangle.LowerLeftPoint.X;
                    shapeBoundary.LowerLeftPoint.Y = groupBoundaryRectangle.LowerLeftPoint.Y;
                    shapeBoundary.UpperRightPoint.X = groupBoundaryRectangle.UpperRightPoint.X;
                    shapeBoundary.UpperRightPoint.Y = groupBoundaryRectangle.UpperRightPoint.Y;
                    hasBoudary = true;
                }
            }
            else
            {
                // A shape that implements IScanShapeManipulator is trusted to fill the BoundingBox
                // itself, and the internal dispatcher is not used for it.
                var manipulator = shape as IScanShapeManipulator;
                if (manipulator != null)
                {
                    hasBoudary = manipulator.Boundary(shapeBoundary);
                }
                else
                {
                    // The temporary rectangle keeps a failed computation from writing into
                    // shapeBoundary.
                    var boundary = new IxtadorRectangle();
                    hasBoudary = shape.Boundary(boundary);
                    if (hasBoudary)
                    {
                        shapeBoundary.LowerLeftPoint.X = boundary.LowerLeftPoint.X;
                        shapeBoundary.LowerLeftPoint.Y = boundary.LowerLeftPoint.Y;
                        shapeBoundary.UpperRightPoint.X = boundary.UpperRightPoint.X;
                        shapeBoundary.UpperRightPoint.Y = boundary.UpperRightPoint.Y;
                    }
                }
            }
            return hasBoudary;
        }

        /// <summary>
        /// Widens groupBoundingBox to include every child that reports a boundary, and returns
        /// whether any did. The caller must seed the box beforehand, since existing values are only
        /// pushed outward, never reset.
        /// </summary>
        public static bool GetGroupBoundary(GroupShape groupScanShape, IxtadorRectangle groupBoundingBox)
        {
            var hasBoudanry = false;

            // Children go through the internal IxtadorRectangle dispatcher, so a child that is
            // itself a group matches no case there and is skipped.
            foreach (var childScanShape in groupScanShape.ShapeList)
            {
                var childBoundingBox = new IxtadorRectangle();
                // Each child gets its own fresh rectangle, so a child that fails leaves no partial
                // values behind.
                if (childScanShape.Boundary(childBoundingBox))
                {
                    if (groupBoundingBox.LowerLeftPoint.X > childBoundingBox.LowerLeftPoint.X)
                    {
                        groupBoundingBox.LowerLeftPoint.X = childBoundingBox.LowerLeftPoint.X;
                    }
                    if (groupBoundingBox.LowerLeftPoint.Y > childBoundingBox.LowerLeftPoint.Y)
                    {
                        groupBoundingBox.LowerLeftPoint.Y = childBoundingBox.LowerLeftPoint.Y;
                    }
                    if (groupBoundingBox.UpperRightPoint.X < childBoundingBox.UpperRightPoint.X)
                    {
                        groupBoundingBox.UpperRightPoint.X = childBoundingBox.UpperRightPoint.X;
                    }
                    if (groupBoundingBox.UpperRightPoint.Y < childBoundingBox.UpperRightPoint.Y)
                    {
                        groupBoundingBox.UpperRightPoint.Y = childBoundingBox.UpperRightPoint.Y;
                    }
                    // Set once any child succeeds; children without a boundary simply leave the
                    // box as it was.
                    hasBoudanry = true;
                }
            }

            return hasBoudanry;
        }

        /// <summary>
        /// Widens the caller's ref extremes to cover every shape in the list that reports a
        /// boundary, returning whether any did. The caller seeds the extremes, e.g. with
        /// float.MaxValue and float.MinValue, and can call again with further lists to accumulate
        /// one overall box.
        /// </summary>
        public static bool Boundary(IList<ScanShape> shapeList, ref float minX, ref float minY, ref float maxX, ref float maxY)
        {
            var hasBoundary = false;

            // An empty list leaves the ref values unchanged and returns false.
            for (int i = 0; i < shapeList.Count; i++)
            {
                var shape = shapeList[i];
                var boundary = new IxtadorRectangle();
                // Uses the internal dispatcher, so groups and IScanShapeManipulator shapes in the
                // list are handled only as far as that dispatcher covers them.
                var findBoundary = shape.Boundary(boundary);

                if (findBoundary)
                {
                    hasBoundary = true;
                    if (boundary.LowerLeftPoint.X < minX)
                    {
                        minX = boundary.LowerLeftPoint.X;
                    }

                    if (boundary.LowerLeftPoint.Y < minY)
                    {
                        minY = boundary.LowerLeftPoint.Y;
                    }

                    if (boundary.UpperRightPoint.X > maxX)
                    {
                        maxX = boundary.UpperRightPoint.X;
                    }

                    if (boundary.UpperRightPoint.Y > maxY)
                    {
                        maxY = boundary.UpperRightPoint.Y;
                    }
                }
            }
            return hasBoundary;
        }

        /// <summary>
        /// Asks ShapeUtil for the point of a text's bounding box named by the reference position,
        /// after converting the position through GetReferenceStyle. Returns a new point copied from
        /// the framework result, or null when none is found.
        /// </summary>
        public static IxtadorPoint FindPointOfShapeAccordingToBoundaryBox(IxtadorText text, Base.ReferencePositionType referencePositionType)
        {
            IxtadorPoint positionPoint = null;
            // Unknown reference types become CenterMiddle through GetReferenceStyle before the
            // lookup.
            var ps = ShapeUtil.FindPointOfShapeAccordingToBoundaryBox(GetReferenceStyle(referencePositionType), text);
            if (ps != null)
            {
                positionPoint = new IxtadorPoint(ps.X, ps.Y, ps.Z);
            }
            return positionPoint;
        }

    }
}
