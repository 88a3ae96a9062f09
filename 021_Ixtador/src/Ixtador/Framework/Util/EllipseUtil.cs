using System;
using System.Collections.Generic;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using static System.Math;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Provides convenient mathematical methods for efficiently finding properties of Ixtador.Framework.Shapes.IxtadorEllipticalArc
    /// </summary>
    public sealed class EllipseUtil
    {

        #region Private Methods

        /// <summary>
        /// Finds the intersection of the tangent lines on a ellipse at the specified vertex points.</summary>
        /// <param name="vertexOne">The first vertex.</param>
        /// <param name="tangentPointOne">The direction of the tangent at the first vertex.</param>
        /// <param name="vertexTwo">The vertex two.</param>
        /// <param name="tangentPointTwo">The direction of the tangent at the second vertex.</param>
        /// <param name="parameterOne">Output: parameter of the intersection along the first tangent.</param>
        /// <param name="parameterTwo">Output: parameter of the intersection along the second tangent.</param>
        /// <param name="parameterMinimum">Output: the intersection point.</param>
        /// <returns>0 when the tangents intersect, otherwise an error code</returns>
        private static int CalculateIntersectionOfTangentLinesOnEllipse(IxtadorPoint vertexOne, IxtadorPoint tangentPointOne, IxtadorPoint vertexTwo, IxtadorPoint tangentPointTwo, ref double parameterOne, ref double parameterTwo, IxtadorPoint parameterMinimum)
        {
            #region Variables

            double vOneInterX, vOneInterY;
            double intersectionX = 0.0;
            double intersectionY = 0.0;
            double vTwoInterX, vTwoInterY;
            double rayOneInterX = 0.0;
            double rayTwoInterX = 0.0;

            vOneInterX = vertexOne.X;
            vOneInterY = vertexOne.Y;
            vTwoInterX = vertexTwo.X;
            vTwoInterY = vertexTwo.Y;

            double phiOne = Atan2(tangentPointOne.Y, tangentPointOne.X);
            double phiTwo = Atan2(tangentPointTwo.Y, tangentPointTwo.X);

            phiOne = phiOne < 0.0 ? PI + phiOne : phiOne;
            phiTwo = phiTwo < 0.0 ? PI + phiTwo : phiTwo;

            #endregion

            #region Evaluate slope conditions

            // Atan2 results were folded into [0, PI) above, so a tangent and its reverse compare
            // equal here; parallel tangents in either direction have no intersection and return
            // the error code.
            if (Abs(phiOne - phiTwo) < Units.Epsilon)
            {
                return Constants.Error; // No intersection along tangent lines
            }

            // A vertical first tangent has no finite slope, so the intersection takes the first
            // vertex's X and is read off the second tangent's line; EpsilonLoose is used because a
            // float tangent is rarely exactly vertical.
            if (Abs(phiOne - PI / 2) < Units.EpsilonLoose)
            {
                intersectionX = vertexOne.X;
                rayTwoInterX = tangentPointTwo.Y / tangentPointTwo.X;
                intersectionY = vTwoInterY + rayTwoInterX * (intersectionX - vTwoInterX);
            }
            else if (Abs(phiTwo - PI / 2) < Units.EpsilonLoose)
            {
                intersectionX = vertexTwo.X;
                rayOneInterX = tangentPointOne.Y / tangentPointOne.X;
                intersectionY = vOneInterY + rayOneInterX * (intersectionX - vOneInterX);
            }
            else
            {
                rayOneInterX = tangentPointOne.Y / tangentPointOne.X;
                rayTwoInterX = tangentPointTwo.Y / tangentPointTwo.X;
                // Solving y1 + m1(x - x1) = y2 + m2(x - x2) for x; m1 equals m2 cannot reach here
                // because parallel tangents were rejected above.
                intersectionX = (vTwoInterY - vOneInterY + rayOneInterX * vOneInterX - rayTwoInterX * vTwoInterX) / (rayOneInterX - rayTwoInterX);
                intersectionY = vOneInterY + rayOneInterX * (intersectionX - vOneInterX);
            }

            #endregion

            #region Assign Output Data

            // The parameter is measured along the X component unless it is zero, in which case Y
            // is used, so a vertical tangent still gives a finite value.
            parameterOne = tangentPointOne.X != 0.0f ? (intersectionX - vOneInterX) / tangentPointOne.X : (intersectionY - vOneInterY) / tangentPointOne.Y;
            parameterTwo = tangentPointTwo.X != 0.0f ? (intersectionX - vTwoInterX) / tangentPointTwo.X : (intersectionY - vTwoInterY) / tangentPointTwo.Y;

            // parameterMinimum is filled in place and not replaced, so the caller's object
            // receives the intersection point.
            parameterMinimum.SetXY((float)intersectionX, (float)intersectionY);

            return 0;

            #endregion
        }

        /// <summary>
        /// Finds the weight of the middle control point of a conic arc segment
        /// </summary>    
        /// <param name="startPoint">Start point of the arc segment</param>
        /// <param name="startTangent">Direction of the tangent at the start point</param>
        /// <param name="endPoint">End point of the arc segment</param>
        /// <param name="endTangent">Direction of the tangent at the end point</param>
        /// <param name="pointOnArc">A point that lies on the arc between start and end</param>
        /// <param name="controlPoint">Output: the middle control point, or the tangent vector when the tangents are parallel</param>
        /// <returns>The weight of the middle control point</returns>
        private static double FindCurvatureAlongEllipseFromThreePoints(IxtadorPoint startPoint, IxtadorPoint startTangent, IxtadorPoint endPoint, IxtadorPoint endTangent, IxtadorPoint pointOnArc, IxtadorPoint controlPoint)
        {
            IxtadorPoint chord = Vertices.GetInstance();
            IxtadorPoint toPointOnArc = Vertices.GetInstance();
            double ratio = 0.0, splitParameter = 0.0, length = 0.0, parameterOne = 0.0, parameterTwo = 0.0, weight = 0.0;

            chord.SetXY(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
            // On success controlPoint becomes the apex of the control triangle, where the start
            // and end tangents meet.
            if (CalculateIntersectionOfTangentLinesOnEllipse(startPoint, startTangent, endPoint, endTangent, ref parameterOne, ref parameterTwo, controlPoint) == 0)
            {
                toPointOnArc.SetXY(pointOnArc.X - controlPoint.X, pointOnArc.Y - controlPoint.Y);
                // A line from the apex through pointOnArc is met with the chord; parameterTwo is
                // where it hits the chord, as a fraction of the chord from the start point.
                CalculateIntersectionOfTangentLinesOnEllipse(controlPoint, toPointOnArc, startPoint, chord, ref parameterOne, ref parameterTwo, Vertices.GetInstance());
                // Assumes parameterTwo lies strictly between 0 and 1; at 1 the division is by
                // zero, and outside that range Sqrt gets a negative value and gives NaN.
                ratio = Sqrt(parameterTwo / (1.0 - parameterTwo));
                // Example: parameterTwo = 0.5 gives ratio 1 and splitParameter 0.5, the curve
                // parameter at which pointOnArc is reached.
                splitParameter = ratio / (1.0 + ratio);
                double numerator = (1.0 - splitParameter) * (1.0 - splitParameter) * ((pointOnArc.X - startPoint.X) * (controlPoint.X - pointOnArc.X) + (pointOnArc.Y - startPoint.Y) * (controlPoint.Y - pointOnArc.Y))
                                   + splitParameter * splitParameter * ((pointOnArc.X - endPoint.X) * (controlPoint.X - pointOnArc.X) + (pointOnArc.Y - endPoint.Y) * (controlPoint.Y - pointOnArc.Y));
                double denominator = 2.0 * splitParameter * (1.0 - splitParameter) * ((controlPoint.X - pointOnArc.X) * (controlPoint.X - pointOnArc.X) + (controlPoint.Y - pointOnArc.Y) * (controlPoint.Y - pointOnArc.Y));
                // The weight comes from requiring pointOnArc to lie on the rational quadratic at
                // splitParameter. A value of 1 or more marks an ellipse, and a value that is zero
                // or negative leads the caller to subdivide.
                weight = numerator / denominator;
            }
            else
            {
                // With parallel tangents there is no finite apex, so the weight is 0 and
                // controlPoint holds a tangent vector scaled by 2t(1 - t) in place of a point.
                weight = 0.0;
                CalculateIntersectionOfTangentLinesOnEllipse(pointOnArc, startTangent, startPoint, chord, ref parameterOne, ref parameterTwo, Vertices.GetInstance());
                ratio = Sqrt(parameterTwo / (1.0 - parameterTwo));
                splitParameter = ratio / (1.0 + ratio);
                length = 2.0 * splitParameter * (1.0 - splitParameter);
                controlPoint.SetXY((float)(length * startTangent.X), (float)(length * startTangent.Y));
            }

            return weight;
        }

        /// <summary>
        /// Finds the angle at the vertex of the triangle formed by three points
        /// </summary>
        /// <param name="firstPoint">The first point.</param>
        /// <param name="vertex">The vertex at which the angle is measured.</param>
        /// <param name="lastPoint">The last point.</param>
        /// <returns>The angle in radians</returns>
        private static double CalculateAngleAtVertex(IxtadorPoint firstPoint, IxtadorPoint vertex, IxtadorPoint lastPoint)
        {
            double sideOne = Sqrt((firstPoint.X - vertex.X) * (firstPoint.X - vertex.X) + (firstPoint.Y - vertex.Y) * (firstPoint.Y - vertex.Y));
            double sideTwo = Sqrt((vertex.X - lastPoint.X) * (vertex.X - lastPoint.X) + (vertex.Y - lastPoint.Y) * (vertex.Y - lastPoint.Y));
            double sideThree = Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));
            // Law of cosines solved for the angle at vertex; two coincident points give a zero
            // side and a division by zero.
            return Abs(Acos((sideOne * sideOne + sideTwo * sideTwo - sideThree * sideThree) / (2.0 * sideOne * sideTwo)));
        }

        /// <summary>
        /// Splits a conic arc segment in two halves
        /// </summary>
        /// <param name="startPoint">Start point of the segment</param>
        /// <param name="controlPoint">Middle control point of the segment</param>
        /// <param name="weight">Weight of the middle control point</param>
        /// <param name="endPoint">End point of the segment</param>
        /// <param name="firstControlPoint">Output: control point of the first half</param>
        /// <param name="splitPoint">Output: point where the segment is split</param>
        /// <param name="secondControlPoint">Output: control point of the second half</param>
        /// <returns>The weight of the control points of the halves</returns>
        private static double SplitArc(IxtadorPoint startPoint, IxtadorPoint controlPoint, double weight, IxtadorPoint endPoint, IxtadorPoint firstControlPoint, IxtadorPoint splitPoint, IxtadorPoint secondControlPoint)
        {
            // Each half's inner control point is the weighted average of an end point and the
            // shared control point, (P + wC) / (1 + w).
            if (weight == 0.0)
            {
                // With weight 0 the control point is a tangent vector, so it is added to each end point.
                firstControlPoint.SetXY(startPoint.X + controlPoint.X, startPoint.Y + controlPoint.Y);
                secondControlPoint.SetXY(endPoint.X + controlPoint.X, endPoint.Y + controlPoint.Y);
            }
            else
            {
                firstControlPoint.SetXY((float)((startPoint.X + weight * controlPoint.X) / (1.0 + weight)), (float)((startPoint.Y + weight * controlPoint.Y) / (1.0 + weight)));
                secondControlPoint.SetXY((float)((endPoint.X + weight * controlPoint.X) / (1.0 + weight)), (float)((endPoint.Y + weight * controlPoint.Y) / (1.0 + weight)));
            }
            // The split point is the midpoint of the two new control points, which is the conic's
            // point at parameter one half.
            splitPoint.SetXY((firstControlPoint.X + secondControlPoint.X) / 2.0f, (firstControlPoint.Y + secondControlPoint.Y) / 2.0f);
            // Standard weight for each half after splitting a rational quadratic at its middle.
            // Example: w = 0.5 gives Sqrt(0.75), about 0.866.
            return Sqrt((1.0 + weight) / 2.0);
        }

        /// <summary>
        /// Calculates the control points and knots of an elliptical arc
        /// </summary>
        /// <param name="arc">The elliptical arc</param>
        /// <param name="startPoint">Start point of the arc</param>
        /// <param name="startTangent">Unit tangent at the start point</param>
        /// <param name="endPoint">End point of the arc</param>
        /// <param name="endTangent">Unit tangent at the end point</param>
        /// <param name="pointOnArc">Middle point of the arc</param>
        /// <param name="lastIndex">Output: index of the last control point</param>
        /// <param name="knots">Output: the knot vector</param>
        /// <param name="controlPoints">Output: the control points</param>
        /// <returns>0 on success, otherwise an error code</returns>
        private static int EllipseArcToControlPoints(IxtadorEllipticalArc arc, IxtadorPoint startPoint, IxtadorPoint startTangent, IxtadorPoint endPoint, IxtadorPoint endTangent, IxtadorPoint pointOnArc, ref int lastIndex, double[] knots, IxtadorPoint[] controlPoints)
        {
            int segmentCount = 0;
            int knotOffset;
            double weight, splitWeight;
            IxtadorPoint controlPoint = Vertices.GetInstance();
            IxtadorPoint firstControlPoint = Vertices.GetInstance();
            IxtadorPoint secondControlPoint = Vertices.GetInstance();
            IxtadorPoint splitPoint = Vertices.GetInstance();
            IxtadorPoint quarterFirstControlPoint = Vertices.GetInstance();
            IxtadorPoint quarterSplitPoint = Vertices.GetInstance();
            IxtadorPoint quarterSecondControlPoint = Vertices.GetInstance();

            // A sweep of a full turn or more skips the tangent construction and writes eight fixed
            // points on the axis-aligned box of the ellipse, from controlPoints[0] to
            // controlPoints[7]; knots and lastIndex are left untouched on this path.
            if (arc.S2 >= (float)(2 * PI))
            {
                controlPoints[0].SetXY(arc.H, 0.0f);
                controlPoints[1].SetXY(controlPoints[0].X, arc.H * arc.V);
                controlPoints[2].SetXY(0.0f, controlPoints[1].Y);
                controlPoints[3].SetXY(controlPoints[2].X - arc.H, controlPoints[2].Y);
                controlPoints[4].SetXY(-arc.H, 0.0f);
                controlPoints[5].SetXY(controlPoints[4].X, controlPoints[4].Y - arc.H * arc.V);
                controlPoints[6].SetXY(0.0f, -arc.H * arc.V);
                controlPoints[7].SetXY(arc.H, controlPoints[6].Y);
                return 0;
            }

            weight = FindCurvatureAlongEllipseFromThreePoints(startPoint, startTangent, endPoint, endTangent, pointOnArc, controlPoint);
            // A weight of -1 or less is treated as unusable and reported as an error; the outputs
            // are left untouched.
            if (weight <= -1.0)
            {
                return Constants.Error;
            }

            // The arc angle at the apex picks the number of rational quadratic pieces: 1, 2 or 4.
            // Arcs that need more bending are split into more pieces so that every piece keeps a
            // positive, moderate weight.
            if (weight >= 1.0)
            {
                segmentCount = 1;
            }
            else if (weight > 0.0 && CalculateAngleAtVertex(startPoint, controlPoint, endPoint) > PI / 3)
            {
                segmentCount = 1;
            }
            else if (weight < 0.0 && CalculateAngleAtVertex(startPoint, controlPoint, endPoint) > PI / 2)
            {
                segmentCount = 4;
            }
            else
            {
                segmentCount = 2;
            }

            // With n pieces there are 2n + 1 control points (indices 0..2n) and a clamped knot
            // vector of length 2n + 4. Example: n = 2 gives lastIndex 4 and knot slots 0..7.
            lastIndex = 2 * segmentCount;
            knotOffset = lastIndex + 1;
            for (int count = 0; count < 3; count++)
            {
                knots[count] = 0.0;
                // Clamped ends: the first three knots are 0 and the last three are 1, so the curve
                // passes through the start and end points.
                knots[count + knotOffset] = 1.0;
            }

            controlPoints[0].CopyFrom(startPoint);
            controlPoints[lastIndex].CopyFrom(endPoint);
            if (segmentCount == 1)
            {
                // Interior control points are stored premultiplied by their weight (homogeneous
                // x*w, y*w), while end points have weight 1 and are stored as they are.
                controlPoints[1].SetXY((float)(weight * controlPoint.X), (float)(weight * controlPoint.Y));
                return 0;
            }

            splitWeight = SplitArc(startPoint, controlPoint, weight, endPoint, firstControlPoint, splitPoint, secondControlPoint);
            if (segmentCount == 2)
            {
                controlPoints[2].CopyFrom(splitPoint);
                controlPoints[1].SetXY((float)(splitWeight * firstControlPoint.X), (float)(splitWeight * firstControlPoint.Y));
                controlPoints[3].SetXY((float)(splitWeight * secondControlPoint.X), (float)(splitWeight * secondControlPoint.Y));
                // The double knot at 0.5 joins the two quadratic pieces at the split point with C0
                // continuity.
                knots[3] = knots[4] = 0.5;
                return 0;
            }

            controlPoints[4].CopyFrom(splitPoint);
            // The weight of each half becomes the input weight when each half is split again,
            // giving four quarter pieces.
            weight = splitWeight;
            // The splits must happen in order: the first half's apex and the split point are
            // reused before the second half's split overwrites the quarter temporaries.
            splitWeight = SplitArc(startPoint, firstControlPoint, weight, splitPoint, quarterFirstControlPoint, quarterSplitPoint, quarterSecondControlPoint);
            controlPoints[2].CopyFrom(quarterSplitPoint);
            controlPoints[1].SetXY((float)(splitWeight * quarterFirstControlPoint.X), (float)(splitWeight * quarterFirstControlPoint.Y));
            controlPoints[3].SetXY((float)(splitWeight * quarterSecondControlPoint.X), (float)(splitWeight * quarterSecondControlPoint.Y));
            splitWeight = SplitArc(splitPoint, secondControlPoint, weight, endPoint, quarterFirstControlPoint, quarterSplitPoint, quarterSecondControlPoint);
            controlPoints[6].CopyFrom(quarterSplitPoint);
            controlPoints[5].SetXY((float)(splitWeight * quarterFirstControlPoint.X), (float)(splitWeight * quarterFirstControlPoint.Y));
            controlPoints[7].SetXY((float)(splitWeight * quarterSecondControlPoint.X), (float)(splitWeight * quarterSecondControlPoint.Y));
            for (int count = 0; count < 2; count++)
            {
                // Double knots at 0.25, 0.5 and 0.75 fill knot slots 3 through 8 and separate the
                // four pieces.
                knots[count + 3] = 0.25;
                knots[count + 5] = 0.5;
                knots[count + 7] = 0.75;
            }
            return 0;
        }

        /// <summary>
        /// Finds the point on a circular arc closest to the given point
        /// </summary>
        /// <param name="ellipticalArc">The circular arc.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        private static IxtadorPoint ClosestProjectedPointOnCircularArc(IxtadorEllipticalArc ellipticalArc, IxtadorPoint point)
        {
            IxtadorPoint projectedPoint = Vertices.GetInstance();
            // For a circle, the closest point lies on the ray from the center through the point,
            // at radius H; a point at the center makes the direction depend on how Angle treats a
            // zero vector.
            float angle = IxtadorPoint.Angle(ellipticalArc.CenterPoint, point);
            projectedPoint.SetXY((float)(ellipticalArc.CenterPoint.X + ellipticalArc.H * Cos(angle)), (float)(ellipticalArc.CenterPoint.Y + ellipticalArc.H * Sin(angle)));
            return projectedPoint;
        }

        /// <summary>
        /// Converts an elliptical arc to a bezier path using segments of at most the given angle
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc.</param>
        /// <param name="dividingAngle">The angle of each segment.</param>
        /// <returns></returns>
        private static IxtadorBezierPath ConvertEllipticalArcToBezier(IxtadorEllipticalArc ellipticalArc, double dividingAngle)
        {
            IxtadorPoint point = Vertices.GetInstance();
            IxtadorPoint reflectedPoint = Vertices.GetInstance();
            IxtadorBezierPath path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            double sweptAngle = 0.0;
            double remainingAngle, segmentStart, nextStart, segmentSweep;
            int segmentCount = 0;

            double majorRadius = ellipticalArc.H;
            double minorRadius = majorRadius * ellipticalArc.V;
            double centerX = ellipticalArc.CenterPoint.X;
            double centerY = ellipticalArc.CenterPoint.Y;
            double rotation = ellipticalArc.T1;

            // A negative sweep is walked forward from its far end, S1 + 2PI + S2, so that every
            // segment below advances by a positive angle.
            if (ellipticalArc.S2 < 0.0f)
            {
                nextStart = segmentStart = ellipticalArc.S1 + ((float)(2 * PI) + ellipticalArc.S2);
                segmentSweep = -ellipticalArc.S2;
                remainingAngle = segmentSweep;
            }
            else
            {
                nextStart = segmentStart = ellipticalArc.S1;
                segmentSweep = ellipticalArc.S2;
                remainingAngle = segmentSweep;
            }

            // Each pass emits one cubic segment; the last segment takes whatever angle is left
            // below dividingAngle.
            while (Abs(ellipticalArc.S2) > sweptAngle)
            {
                if (remainingAngle >= dividingAngle)
                {
                    sweptAngle += dividingAngle;
                    segmentSweep = dividingAngle;
                    remainingAngle -= dividingAngle;
                    segmentStart = nextStart;
                    nextStart += dividingAngle;
                }
                else
                {
                    segmentSweep = remainingAngle;
                    sweptAngle = Abs(ellipticalArc.S2);
                    segmentStart = nextStart;
                }

                double endOffset = -segmentSweep - segmentStart;
                // Converts between the polar angle and the parametric angle (eta) of the ellipse,
                // because the cubic approximation below is stated in eta.
                double endOffsetPolar = Atan2(minorRadius * Sin(endOffset), majorRadius * Cos(endOffset));
                double startPolar = Atan2(minorRadius * Sin(segmentStart), majorRadius * Cos(segmentStart));
                double endPolar = segmentSweep + segmentStart + endOffset - endOffsetPolar;
                double startEta = Atan2(Sin(startPolar) / minorRadius, Cos(startPolar) / majorRadius);
                double endEta = Atan2(Sin(endPolar) / minorRadius, Cos(endPolar) / majorRadius);
                // Standard cubic length factor for an elliptical arc spanning eta1..eta2: alpha =
                // sin(d)(Sqrt(4 + 3 tan^2(d/2)) - 1) / 3. Example: d = PI/2 gives about 0.5507.
                double alpha = Sin(endEta - startEta) * (Sqrt(4.0 + 3.0 * Tan((endEta - startEta) / 2.0) * Tan((endEta - startEta) / 2.0)) - 1.0) / 3.0;

                // Only the first segment adds the start point and its outgoing control point;
                // after that, segments share end points.
                if (segmentCount == 0)
                {
                    double startX = centerX + majorRadius * Cos(rotation) * Cos(startEta) - minorRadius * Sin(rotation) * Sin(startEta);
                    double startY = centerY + majorRadius * Sin(rotation) * Cos(startEta) + minorRadius * Cos(rotation) * Sin(startEta);
                    point = IxtadorPoint.CreateFromXY((float)startX, (float)startY);
                    path.Points.Add(point);
                    path.ConnectionModes.Add(BezierConnectionMode.Cusp);
                    // Derivative of the rotated parametric ellipse at startEta; the control point
                    // sits alpha times this derivative away from the start.
                    double startDerivativeX = -majorRadius * Cos(rotation) * Sin(startEta) - minorRadius * Sin(rotation) * Cos(startEta);
                    double startDerivativeY = -majorRadius * Sin(rotation) * Sin(startEta) + minorRadius * Cos(rotation) * Cos(startEta);
                    point = IxtadorPoint.CreateFromXY((float)(startX + alpha * startDerivativeX), (float)(startY + alpha * startDerivativeY));
                    path.Points.Add(point);
                    segmentCount += 1;
                }

                double endX = centerX + majorRadius * Cos(rotation) * Cos(endEta) - minorRadius * Sin(rotation) * Sin(endEta);
                double endY = centerY + majorRadius * Sin(rotation) * Cos(endEta) + minorRadius * Cos(rotation) * Sin(endEta);
                double endDerivativeX = -majorRadius * Cos(rotation) * Sin(endEta) - minorRadius * Sin(rotation) * Cos(endEta);
                double endDerivativeY = -majorRadius * Sin(rotation) * Sin(endEta) + minorRadius * Cos(rotation) * Cos(endEta);
                double controlX = endX - alpha * endDerivativeX;
                double controlY = endY - alpha * endDerivativeY;

                // Segments after the first use reflectedPoint, taken from the previous end, as
                // their first control point in place of one computed from the derivative.
                if (segmentCount != 1)
                {
                    path.Points.Add(reflectedPoint);
                }
                point = IxtadorPoint.CreateFromXY((float)controlX, (float)controlY);
                path.Points.Add(point);
                point = IxtadorPoint.CreateFromXY((float)endX, (float)endY);
                path.Points.Add(point);
                path.ConnectionModes.Add(BezierConnectionMode.Smooth);
                // The next first control point is the previous incoming control reflected through
                // the shared end point, so the joint is smooth.
                reflectedPoint = CalculateCurvatureAlongEllipseFromThreePoints(IxtadorPoint.CreateFromXY((float)endX, (float)endY), IxtadorPoint.CreateFromXY((float)controlX, (float)controlY), remainingAngle, dividingAngle);
                segmentCount += 1;
            }
            return path;
        }

        ///<summary>
        /// Reflects a control point through the end point of a segment, scaled by the ratio of the remaining angle to the segment angle
        /// </summary>         
        /// <param name="radiusOfArc">The end point of the segment</param>
        /// <param name="tangentPointOne">The control point to reflect</param>
        /// <param name="distanceOne">The remaining angle</param>
        /// <param name="distanceTwo">The segment angle</param>
        /// <returns></returns>
        private static IxtadorPoint CalculateCurvatureAlongEllipseFromThreePoints(IxtadorPoint radiusOfArc, IxtadorPoint tangentPointOne, double distanceOne, double distanceTwo)
        {

            var point = Vertices.GetInstance();

            // A full reflection (2E - C) is used while at least one full segment remains; for a
            // shorter last segment the handle is scaled by the ratio remaining/segment.
            if (distanceOne > distanceTwo)
            {
                point.SetX((float)(2.0f * radiusOfArc.X) - tangentPointOne.X);
                point.SetY((float)(2.0f * radiusOfArc.Y) - tangentPointOne.Y);
            }
            else
            {
                double percentage = distanceOne / distanceTwo;
                point.SetX((float)((1.0 + percentage) * radiusOfArc.X) - (float)(percentage * (double)tangentPointOne.X));
                point.SetY((float)((1.0 + percentage) * radiusOfArc.Y) - (float)(percentage * (double)tangentPointOne.Y));
            }
            return point;
        }

        /// <summary>
        /// Finds the line intersection, returns null if no intersection
        /// </summary>
        /// <param name="vertexOne"></param>
        /// <param name="vertexTwo"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        private static IxtadorPoint FindLineIntersection(IxtadorPoint vertexOne, IxtadorPoint vertexTwo, IxtadorPoint point1, IxtadorPoint point2)
        {
            LineEquation line;
            LineEquation line2;
            line = Vertices.CreateLineEquationFromTwoPoints(vertexOne, vertexTwo);
            line2 = Vertices.CreateLineEquationFromTwoPoints(point1, point2);
            return Vertices.CalculatePointOfIntersectionOfTwoLines(line, line2);
        }

        /// <summary>
        /// Orders the bounds of an elliptical arc counter clockwise and converts them to integration bounds
        /// </summary>
        /// <param name="intersectionOne">The first angle</param>
        /// <param name="intersectionTwo">The second angle</param>
        /// <param name="aOne">The major length, swapped with the minor length when smaller</param>
        /// <param name="bOne">The minor length</param>
        /// <param name="intOne">Output: the first integration bound</param>
        /// <param name="intTwo">Output: the second integration bound</param>
        private static void OrderEllipseCCW(float intersectionOne, float intersectionTwo, ref float aOne, ref float bOne, ref float intOne, ref float intTwo)
        {
            // Puts the bounds in increasing order, swapping them when they arrive reversed.
            if (((intersectionOne > Units.PiOfDegree90) && ((intersectionTwo <= Units.PiOfDegree90)))
                || ((intersectionOne < Units.PiOfDegree270)
                && ((intersectionTwo < Units.PiOfDegree270)) && (intersectionOne > intersectionTwo))
                || (intersectionOne > intersectionTwo))
            {
                intOne = intersectionTwo;
                intTwo = intersectionOne;
            }
            else
            {
                intOne = intersectionOne;
                intTwo = intersectionTwo;
            }

            // When the second length is larger, the axes are swapped and both bounds are moved by
            // 90 degrees so that the series below always has eccentricity below 1.
            if (bOne > aOne)
            {
                float temp;
                temp = aOne;
                aOne = bOne;
                bOne = temp;
                intOne -= Units.PiOfDegree90;
                intTwo -= Units.PiOfDegree90;
            }
            // Converts the bounds into the complementary angle used by the integrand.
            intOne = Units.PiOfDegree90 - intOne;
            intTwo = Units.PiOfDegree90 - intTwo;
        }

        #endregion

        #region Private Constructor

        /// <summary>
        /// Private constuctor to prevent anyone from creating an instance of this class
        /// </summary>
        private EllipseUtil()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parameterizes Elliptical Arcs, small, medium and large minor/major axis ratios supported
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="controlPoints"></param>
        /// <param name="knotVector"></param>
        public static void EllipseToNurbs(IxtadorEllipticalArc arc, List<IxtadorPointW> controlPoints, List<float> knotVector)
        {
            double ptOneX, ptOneY, ptThreeX, ptThreeY;
            var ptCenter = Vertices.GetInstance();
            var ptVertexTwo = Vertices.GetInstance();
            var tangentPointOne = Vertices.GetInstance();
            var tangentPointTwo = Vertices.GetInstance();
            var iMaxPoints = Vertices.GetInstance();
            // Points and tangents are built in the ellipse's own frame (center at the origin, no
            // rotation), so the control points that come out are local and not in world
            // coordinates.
            ptOneX = arc.H * Cos(arc.S1);
            ptOneY = arc.H * arc.V * Sin(arc.S1);       //X and Y of P1
            ptThreeX = arc.H * Cos(arc.S1 + arc.S2);
            ptThreeY = arc.H * arc.V * Sin(arc.S1 + arc.S2);  //X and Y of P3

            ptVertexTwo.SetXY((float)ptOneX, (float)ptOneY);               //P1 
            // The end point is placed in the variable named tangentPointTwo, and the start tangent
            // and end tangent are passed in the positions EllipseArcToControlPoints expects.
            tangentPointTwo.SetXY((float)ptThreeX, (float)ptThreeY);           //P3
            ptCenter.SetXY((float)(arc.H * Cos(arc.S1 + arc.S2 / Units.Two)),
                                 (float)(arc.H * arc.V * Sin(arc.S1 + arc.S2 / Units.Two))); //Calc midpoint of Arc

            ptOneX = -arc.H * Sin(arc.S1);                 // vt=(-hsin(s1),vhcos(s1))
            ptOneY = arc.H * arc.V * Cos(arc.S1);
            ptThreeX = -arc.H * Sin(arc.S1 + arc.S2);          // vc=(-hsin(s1+s2),vhcos(s1+s2))
            ptThreeY = arc.H * arc.V * Cos(arc.S1 + arc.S2);
            // Tangent of (H cos s, HV sin s) is (-H sin s, HV cos s); it is normalized here. A
            // zero H makes the length zero and the result NaN.
            double vECRads = Sqrt(ptOneX * ptOneX
                                        + ptOneY * ptOneY);
            tangentPointOne.SetXY((float)(ptOneX / vECRads), (float)(ptOneY / vECRads)); // normalize
            vECRads = Sqrt(ptThreeX * ptThreeX + ptThreeY * ptThreeY);
            iMaxPoints.SetXY((float)(ptThreeX / vECRads), (float)(ptThreeY / vECRads)); // normalize

            double[] knots = new double[Units.Knots];
            IxtadorPoint[] iPoints = new IxtadorPoint[Units.MaxPoints];
            for (int counter = 0;
                counter < Units.MaxPoints;
                counter += 1)
            {
                iPoints[counter] = Vertices.GetInstance();
            }

            int maxPoints = 0;
            // The error code is ignored. If the tangents are parallel or the weight is -1 or less,
            // maxPoints stays 0 and no control points are added.
            EllipseArcToControlPoints(arc, ptVertexTwo, tangentPointOne,
                tangentPointTwo, iMaxPoints, ptCenter, ref maxPoints, knots, iPoints);

            // maxPoints holds lastIndex, so the loop runs through it and the point at lastIndex is
            // copied as well.
            for (int cnt = 0; maxPoints > 0 && cnt <= maxPoints; cnt +=
                1)
            {
                controlPoints.Add(iPoints[cnt].AsIxtadorPointW);
            }


            // Only the lastIndex + 4 knots used by this arc are added.
            for (int cnt = 0; cnt < maxPoints + 4; cnt++)
            {
                knotVector.Add((float)knots[cnt]);
            }
        }

        /// <summary>
        /// Calculates the parametric angle of a point that lies on a ellipse from its equation
        /// </summary>
        /// <param name="majorAxisLength">length of the major axis of the ellipse</param>
        /// <param name="minorAxisLength">length of the minor axis of the ellipse</param>
        /// <param name="pointOnEllipticalArc">point that lies on the ellipse</param>
        /// <returns></returns>
        public static double ParametricAngleOfPointOnEllipticalArc(IxtadorPoint pointOnEllipticalArc, float majorAxisLength, float minorAxisLength)
        {
            float llPtOneX;
            float llPtOneY;
            llPtOneX = pointOnEllipticalArc.X;
            llPtOneY = pointOnEllipticalArc.Y;
            // The Y coordinate is scaled by major/minor to undo the ellipse's squash before Atan2;
            // a zero minor length makes the ratio infinite.
            return Atan2((llPtOneY * (majorAxisLength / minorAxisLength)), llPtOneX);
        }

        /// <summary>
        /// Calculates the parametric angle of a point that lies on a ellipse from its equation
        /// </summary>
        /// <param name="xOfEllipticalArc"></param>
        /// <param name="majorAxisLength">length of the major axis of the ellipse</param>
        /// <param name="minorAxisLength">length of the minor axis of the ellipse</param>
        /// <param name="yOfEllipticalArc"></param>
        /// <returns></returns>
        public static double ParametricAngleOfPointOnEllipticalArc(double xOfEllipticalArc, double yOfEllipticalArc, float majorAxisLength, float minorAxisLength)
        {
            double llPtOneX, llPtOneY;
            llPtOneX = xOfEllipticalArc;
            llPtOneY = yOfEllipticalArc;
            return Atan2((llPtOneY * (majorAxisLength / minorAxisLength)), llPtOneX);
        }


        /// <summary>
        /// Finds the angle on an elliptical arc by finding the length along the ellipse arc
        /// </summary>
        /// <param name="lengthOfArc">The length of arc.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        /// <param name="majorLength">The major length.</param>
        /// <param name="minorLength">The minor length.</param>
        /// <returns></returns>
        public static float FindAngleForArcLength(float lengthOfArc, float startAngle,
                                             float sweepAngle, float majorLength, float minorLength)
        {
            float prevAngle = Units.Degree180, lengthFound;
            float angle = startAngle;
            float endAngle = sweepAngle + startAngle;
            float bufferZone = Units.Epsilon;

            // endAngle is brought into the range (angle, angle + 2PI] for a positive sweep, and
            // [angle - 2PI, angle) otherwise, so the bisection below works on a single turn.
            if (sweepAngle > 0.0f)
            {
                while (angle < endAngle) endAngle -= (float)(2 * PI);
                while (angle >= endAngle) endAngle += (float)(2 * PI);
            }
            else
            {
                while (angle > endAngle)
                {
                    endAngle += (float)(2 * PI);
                }

                for (; angle <= endAngle; endAngle -= (float)(2 * PI)) { }
            }
            // Bisection on the end angle: the arc length at the midpoint of [angle, endAngle] is
            // compared with the target, and half of the bracket is discarded on each pass.
            lengthFound = FindLengthOfEllipticalArc(startAngle, (endAngle + angle) / Units.Two, majorLength, minorLength);
            // The loop runs until the length reaches the tolerance; prevAngle holds the previous
            // length, not an angle.
            while (!IxtadorMath.QuickUnitCheck(lengthFound, prevAngle, bufferZone))
            {
                prevAngle = lengthFound;
                if (lengthFound > lengthOfArc)
                {
                    endAngle = (endAngle + angle) / Units.Two;
                }
                else
                {
                    angle = (endAngle + angle) / Units.Two;
                }
                lengthFound = FindLengthOfEllipticalArc(startAngle, (endAngle + angle) / Units.Two, majorLength, minorLength);
            }
            // Returns the upper end of the bracket, not its midpoint.
            return endAngle;
        }

        /// <summary>
        ///Calculates arc length of an ellipse
        /// </summary>
        /// <returns></returns>
        public static float FindLengthOfEllipticalArc(float startAngle, float endAngle, float majorLength, float minorLength)
        {
            float intOne = 0.0f, intTwo = 0.0f, angleChecker = 0.0f;
            double integrand = 0.0, sinSquaredIntegral, sinFourthIntegral, sinSixthIntegral, sinEighthIntegral, sinTenthIntegral, sinTwelfthIntegral;

            #region calculate
            OrderEllipseCCW(startAngle, endAngle, ref majorLength, ref minorLength, ref intOne, ref intTwo);
            // Eccentricity is Sqrt(1 - (b/a)^2); OrderEllipseCCW has already made a >= b, so the
            // square root argument is never negative.
            float eccentricity = (float)Sqrt(1.0 - Pow(minorLength / majorLength, 2.0));

            //set upper bound
            angleChecker = intTwo;

            //calculate the integrals of the sine powers at the upper bound
            sinSquaredIntegral = -0.5 * Sin(angleChecker) * Cos(angleChecker) + angleChecker / 2.0;
            // Each line applies the reduction integral of sin^n = -sin^(n-1)cos/n + (n-1)/n times
            // the integral of sin^(n-2), built up from sin^2.
            sinFourthIntegral = -0.25 * Pow(Sin(angleChecker), 3.0) * Cos(angleChecker) + 0.75 * sinSquaredIntegral;
            sinSixthIntegral = -1.0 / 6.0 * Pow(Sin(angleChecker), 5.0) * Cos(angleChecker) + 5.0 / 6.0 * sinFourthIntegral;
            sinEighthIntegral = -0.125 * Pow(Sin(angleChecker), 7.0) * Cos(angleChecker) + 0.875 * sinSixthIntegral;
            sinTenthIntegral = -0.1 * Pow(Sin(angleChecker), 9.0) * Cos(angleChecker) + 0.9 * sinEighthIntegral;
            sinTwelfthIntegral = -1.0 / 12.0 * Pow(Sin(angleChecker), 11.0) * Cos(angleChecker) + 11.0 / 12.0 * sinTenthIntegral;

            //evaluate integral at the upper bound
            integrand = majorLength * (angleChecker
                        - 0.25 * Pow(eccentricity, 2.0) * (-1.0 * Sin(angleChecker) * Cos(angleChecker) + angleChecker)
                        - 0.125 * Pow(eccentricity, 4.0) * (-0.25 * Pow(Sin(angleChecker), 3.0) * Cos(angleChecker) + 0.75 * sinSquaredIntegral)
                        - 0.0625 * Pow(eccentricity, 6.0) * (-1.0 / 6.0 * Pow(Sin(angleChecker), 5.0) * Cos(angleChecker) + 5.0 / 6.0 * sinFourthIntegral)
                        - 5.0 / 128.0 * Pow(eccentricity, 8.0) * (-0.125 * Pow(Sin(angleChecker), 7.0) * Cos(angleChecker) + 0.875 * sinSixthIntegral)
                        - 7.0 / 256.0 * Pow(eccentricity, 10.0) * (-0.1 * Pow(Sin(angleChecker), 9.0) * Cos(angleChecker) + 0.9 * sinEighthIntegral)
                        - 21.0 / 1024.0 * Pow(eccentricity, 12.0) * (-1.0 / 12.0 * Pow(Sin(angleChecker), 11.0) * Cos(angleChecker) + 11.0 / 12.0 * sinTenthIntegral)
                        - 33.0 / 2048.0 * Pow(eccentricity, 14.0) * (-1.0 / 14.0 * Pow(Sin(angleChecker), 13.0) * Cos(angleChecker) + 13.0 / 14.0 * sinTwelfthIntegral));

            //set lower bound
            angleChecker = intOne;

            //calculate the integrals of the sine powers at the lower bound
            sinSquaredIntegral = -0.5 * Sin(angleChecker) * Cos(angleChecker) + angleChecker / 2.0;
            sinFourthIntegral = -0.25 * Pow(Sin(angleChecker), 3.0) * Cos(angleChecker) + 0.75 * sinSquaredIntegral;
            sinSixthIntegral = -1.0 / 6.0 * Pow(Sin(angleChecker), 5.0) * Cos(angleChecker) + 5.0 / 6.0 * sinFourthIntegral;
            sinEighthIntegral = -0.125 * Pow(Sin(angleChecker), 7.0) * Cos(angleChecker) + 0.875 * sinSixthIntegral;
            sinTenthIntegral = -0.1 * Pow(Sin(angleChecker), 9.0) * Cos(angleChecker) + 0.9 * sinEighthIntegral;
            sinTwelfthIntegral = -1.0 / 12.0 * Pow(Sin(angleChecker), 11.0) * Cos(angleChecker) + 11.0 / 12.0 * sinTenthIntegral;

            //evaluate integral at the lower bound and subtract the upper bound value
            return (float)(majorLength * (angleChecker
                        - 0.25 * Pow(eccentricity, 2.0) * (-1.0 * Sin(angleChecker) * Cos(angleChecker) + angleChecker)
                        - 0.125 * Pow(eccentricity, 4.0) * (-0.25 * Pow(Sin(angleChecker), 3.0) * Cos(angleChecker) + 0.75 * sinSquaredIntegral)
                        - 0.0625 * Pow(eccentricity, 6.0) * (-1.0 / 6.0 * Pow(Sin(angleChecker), 5.0) * Cos(angleChecker) + 5.0 / 6.0 * sinFourthIntegral)
                        - 5.0 / 128.0 * Pow(eccentricity, 8.0) * (-0.125 * Pow(Sin(angleChecker), 7.0) * Cos(angleChecker) + 0.875 * sinSixthIntegral)
                        - 7.0 / 256.0 * Pow(eccentricity, 10.0) * (-0.1 * Pow(Sin(angleChecker), 9.0) * Cos(angleChecker) + 0.9 * sinEighthIntegral)
                        - 21.0 / 1024.0 * Pow(eccentricity, 12.0) * (-1.0 / 12.0 * Pow(Sin(angleChecker), 11.0) * Cos(angleChecker) + 11.0 / 12.0 * sinTenthIntegral)
                        - 33.0 / 2048.0 * Pow(eccentricity, 14.0) * (-1.0 / 14.0 * Pow(Sin(angleChecker), 13.0) * Cos(angleChecker) + 13.0 / 14.0 * sinTwelfthIntegral)) - integrand);

            #endregion
        }

        /// <summary>
        /// Finds the closest point given an ellipse and a point
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public static IxtadorPoint ClosestProjectedPointOnEllipse(IxtadorEllipticalArc ellipticalArc,
                                                                  IxtadorPoint point)
        {
            IxtadorPoint closetProjPoint = null;

            // An exact float comparison: V has to be exactly 1.0 to take the circle path.
            if (ellipticalArc.V == 1.0f)
            {
                closetProjPoint = ClosestProjectedPointOnCircularArc(ellipticalArc, point);
            }
            else
            {
                float majorRadius = ellipticalArc.H;
                float minorRadius = ellipticalArc.H * ellipticalArc.V;
                IxtadorPoint localPoint = IxtadorPoint.CreateFromPoint(point);
                // The point is moved into the ellipse's frame, unrotated about the center and then
                // translated so the center is at the origin.
                localPoint.Rotate(-ellipticalArc.T1, ellipticalArc.CenterPoint);
                localPoint.Offset(-ellipticalArc.CenterPoint.X, -ellipticalArc.CenterPoint.Y);
                double minimumDistance = double.MaxValue;
                double c0 = majorRadius * majorRadius;
                double cv = minorRadius * minorRadius;
                // Quartic in x for a foot point on x^2/a^2 + y^2/b^2 = 1 whose normal passes
                // through the local point; coefficients go from x^4 down to the constant.
                double quarticTerm = (c0 - cv) * (c0 - cv);
                double cubicTerm = -2.0 * c0 * localPoint.X * (c0 - cv);
                double quadraticTerm = c0 * (c0 * localPoint.X * localPoint.X + cv * localPoint.Y * localPoint.Y - (c0 - cv) * (c0 - cv));
                double linearTerm = 2.0 * c0 * c0 * localPoint.X * (c0 - cv);
                double constantTerm = -c0 * c0 * c0 * localPoint.X * localPoint.X;

                float[] roots = new float[4];
                int index = 0;
                var tmpPoint = Vertices.GetInstance();
                float[] polynomialCoefficients = new float[5];
                polynomialCoefficients[0] = (float)quarticTerm;    //set coefficients 
                polynomialCoefficients[1] = (float)cubicTerm;
                polynomialCoefficients[2] = (float)quadraticTerm;
                polynomialCoefficients[3] = (float)linearTerm;
                polynomialCoefficients[4] = (float)constantTerm;

                ComplexNumber[] returnFromFunction = null;
                double pointOnYEllipse, distance;
                // When all middle coefficients are zero the quartic is skipped, and with no roots
                // null is returned.
                if (linearTerm != 0.0 || quadraticTerm != 0.0 || cubicTerm != 0.0)
                {
                    returnFromFunction = MathUtil.FindRoot(polynomialCoefficients);
                    for (int count = 0; count < returnFromFunction.Length; count++)
                    {
                        // Only roots whose imaginary part is exactly zero are kept; a root with a
                        // tiny imaginary part from rounding is dropped.
                        if (returnFromFunction[count].ImaginaryNumber == 0.0)
                        {
                            roots[index] = (float)returnFromFunction[count].RealNumber;
                            index++;
                        }
                    }
                }

                for (int count = 0; count < index; count++)
                {
                    // Abs guards against roots slightly beyond ±a through rounding; both signs of
                    // y are tried because the quartic gives x alone.
                    pointOnYEllipse = minorRadius * Sqrt(Abs(1.0 - roots[count] * roots[count] / c0));

                    tmpPoint.SetX(roots[count]);
                    tmpPoint.SetY((float)pointOnYEllipse);
                    distance = IxtadorPoint.QuickDistance(localPoint, roots[count], (float)pointOnYEllipse);
                    if (distance < minimumDistance)
                    {
                        minimumDistance = distance;
                        // A new point is taken on each improvement because tmpPoint is reused on
                        // every pass.
                        closetProjPoint = tmpPoint.AsIxtadorPoint;
                    }
                    pointOnYEllipse = -pointOnYEllipse;
                    tmpPoint.SetX(roots[count]);
                    tmpPoint.SetY((float)pointOnYEllipse);
                    distance = IxtadorPoint.QuickDistance(localPoint, roots[count], (float)pointOnYEllipse);
                    if (distance < minimumDistance)
                    {
                        minimumDistance = distance;
                        closetProjPoint = tmpPoint.AsIxtadorPoint;
                    }
                }
                if (closetProjPoint != null)
                {
                    // The local result is taken back to world coordinates by undoing the steps in
                    // reverse order: first translate, then rotate.
                    closetProjPoint.Offset(ellipticalArc.CenterPoint.X, ellipticalArc.CenterPoint.Y);
                    closetProjPoint.Rotate(ellipticalArc.T1, ellipticalArc.CenterPoint);
                }
            }
            return closetProjPoint;
        }

        /// <summary>
        /// Determines the intersections of a ellipticalArc and line
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc</param>
        /// <param name="line">The line</param>
        /// <returns></returns>
        public static EllipticalArcLineIntersectionInfo[] IntersectionsOfEllipticalArcAndLine(IxtadorEllipticalArc ellipticalArc, IxtadorLine line)
        {
            return IntersectionsOfEllipticalArcAndLine(ellipticalArc, line.StartPoint, line.EndPoint);
        }

        /// <summary>
        /// Determines the intersecitons of a ellipitcal arc and a line
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc</param>
        /// <param name="startPoint">The start point of the line</param>
        /// <param name="endPoint">The end point of the line</param>
        /// <returns></returns>
        public static EllipticalArcLineIntersectionInfo[] IntersectionsOfEllipticalArcAndLine(IxtadorEllipticalArc ellipticalArc, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            return IntersectionsOfEllipticalArcAndLine(ellipticalArc, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }

        /// <summary>
        /// Determines the intersecitons of a ellipitcal arc and a line
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc</param>
        /// <param name="startX">The x value of the start point</param>
        /// <param name="startY">The y value of the start point</param>
        /// <param name="endX">The x value of the end point</param>
        /// <param name="endY">The y value of the end point</param>
        /// <returns></returns>
        public static EllipticalArcLineIntersectionInfo[] IntersectionsOfEllipticalArcAndLine(IxtadorEllipticalArc ellipticalArc, float startX, float startY, float endX, float endY)
        {
            double centerX = ellipticalArc.CenterPoint.X;
            double centerY = ellipticalArc.CenterPoint.Y;
            double majorRadius = ellipticalArc.H;
            double minorRadius = ellipticalArc.H * ellipticalArc.V;
            double intersectionThreeParameter, intersectionFourParameter, value10, value11, value12, value13, value14, value15;
            double parameterOne = 0.0;
            double parameterTwo = 0.0;
            double cosOfB = Cos(-ellipticalArc.T1);
            double sinOfB = Sin(-ellipticalArc.T1);

            // Rotates both line end points by -T1 about the center, so the line is stated in the
            // ellipse's unrotated frame.
            value10 = ((startX * cosOfB) - (startY * sinOfB) + centerX * (1.0 - cosOfB) + centerY * sinOfB);
            value11 = ((startY * cosOfB) + (startX * sinOfB) + centerY * (1.0 - cosOfB) - centerX * sinOfB);
            value12 = ((endX * cosOfB) - (endY * sinOfB) + centerX * (1.0 - cosOfB) + centerY * sinOfB);
            value13 = ((endY * cosOfB) + (endX * sinOfB) + centerY * (1.0 - cosOfB) - centerX * sinOfB);
            value14 = value12 - value10;
            value15 = value13 - value11;

            // Line Equation parameter
            double coef1 = value15 * majorRadius;
            double coef2 = -value14 * minorRadius;
            double coef3 = value14 * (value11 - centerY) - value15 * (value10 - centerX);

            bool notdoneOne = false;
            bool notdoneTwo = false;

            if (IxtadorMath.SolveEllipseLineIntersections(coef1, coef2, coef3, out intersectionThreeParameter, out intersectionFourParameter))
            {
                // Find the intersection for point one
                if (IxtadorMath.ParametricAngleIsOnEllipticalArc(intersectionThreeParameter, ellipticalArc.S1, ellipticalArc.S2))
                {
                    // Parameter along the line from the coordinate with the larger extent, so the
                    // divisor is nonzero for a line of nonzero length.
                    parameterOne = Abs(value14) >= Abs(value15) ? (centerX + majorRadius * Cos(intersectionThreeParameter) - value10) / value14 : (centerY + minorRadius * Sin(intersectionThreeParameter) - value11) / value15;
                    // Only crossings inside the segment (parameter within [0, 1] up to the
                    // offsets) are counted.
                    if (IxtadorMath.QuickUnitCheck(parameterOne, Constants.ZeroOffset, Constants.OneOffset))
                    {
                        notdoneOne = true;
                    }

                }
                // Find the intersection for point two
                if (IxtadorMath.ParametricAngleIsOnEllipticalArc(intersectionFourParameter, ellipticalArc.S1, ellipticalArc.S2))
                {
                    parameterTwo = Abs(value14) >= Abs(value15) ? (centerX + majorRadius * Cos(intersectionFourParameter) - value10) / value14 : (centerY + minorRadius * Sin(intersectionFourParameter) - value11) / value15;
                    if (IxtadorMath.QuickUnitCheck(parameterTwo, Constants.ZeroOffset, Constants.OneOffset))
                    {
                        notdoneTwo = true;
                    }

                }
                // If there are two intersections, then return the four element array
                if (notdoneOne && notdoneTwo)
                {
                    // Results come in pairs: the angle on the arc, then the parameter on the line.
                    EllipticalArcLineIntersectionInfo[] intersectionsOne = new EllipticalArcLineIntersectionInfo[4];
                    IxtadorMath.ConvertAngleToEllipticalArcLineIntersection(ref intersectionsOne[0], intersectionThreeParameter);
                    IxtadorMath.ConvertParameterToEllipticalArcLineIntersection(ref intersectionsOne[1], parameterOne);
                    IxtadorMath.ConvertAngleToEllipticalArcLineIntersection(ref intersectionsOne[2], intersectionFourParameter);
                    IxtadorMath.ConvertParameterToEllipticalArcLineIntersection(ref intersectionsOne[3], parameterTwo);
                    return intersectionsOne;
                }
                else if (notdoneOne)
                {
                    EllipticalArcLineIntersectionInfo[] intersectionsTwo = new EllipticalArcLineIntersectionInfo[2];
                    IxtadorMath.ConvertAngleToEllipticalArcLineIntersection(ref intersectionsTwo[0], intersectionThreeParameter);
                    IxtadorMath.ConvertParameterToEllipticalArcLineIntersection(ref intersectionsTwo[1], parameterOne);
                    return intersectionsTwo;
                }
                else if (notdoneTwo)
                {
                    EllipticalArcLineIntersectionInfo[] intersectionsThree = new EllipticalArcLineIntersectionInfo[2];
                    IxtadorMath.ConvertAngleToEllipticalArcLineIntersection(ref intersectionsThree[0], intersectionFourParameter);
                    IxtadorMath.ConvertParameterToEllipticalArcLineIntersection(ref intersectionsThree[1], parameterTwo);
                    return intersectionsThree;
                }
            }
            // return null if no intersections are found.
            return null;
        }

        /// <summary>
        /// Converts an elliptical arc to a bezier path
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc.</param>
        /// <returns></returns>
        public static IxtadorBezierPath EllipticalArcToBezierPath(IxtadorEllipticalArc ellipticalArc)
        {
            IxtadorBezierPath path;
            path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            // Splits the sweep into the fewest equal pieces of at most 72 degrees. Example: a
            // sweep of 3PI/2 uses ceil(270/72) = 4 pieces of 67.5 degrees each. A zero sweep gives
            // 0/0.
            double minimumDividingAngle = ellipticalArc.S2 / Ceiling(ellipticalArc.S2 / Units.PiOfDegree72); //Get min angle

            return ConvertEllipticalArcToBezier(ellipticalArc, minimumDividingAngle);
        }

        /// <summary>
        /// Converts an elliptical arc to a bezier path
        /// </summary>
        /// <param name="ellipticalArc">The elliptical arc.</param>
        /// <param name="minimumDividingAngle">The minimum dividing angle.</param>
        /// <returns></returns>
        public static IxtadorBezierPath EllipticalArcToBezierPath(IxtadorEllipticalArc ellipticalArc, float minimumDividingAngle)
        {
            IxtadorBezierPath path;
            path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            double actualMinDividingAngle;
            // A requested angle above 18 degrees is replaced by equal pieces of at most 30
            // degrees.
            if (minimumDividingAngle > Units.PiOfDegree18)
            {
                actualMinDividingAngle = ellipticalArc.S2 / Ceiling(ellipticalArc.S2 / Units.PiOfDegree30); //Get min angle
            }
            else
            {
                actualMinDividingAngle = minimumDividingAngle;
            }

            return ConvertEllipticalArcToBezier(ellipticalArc, actualMinDividingAngle);

        }

        /// <summary>
        /// Creates the circular arc.
        /// </summary>
        /// <param name="vertexList">The vertex list.</param>
        /// <param name="arcCcw">if set to <c>true</c> [arc CCW].</param>
        /// <param name="type">The manipulator type.</param>
        /// <returns></returns>
        public static IxtadorEllipticalArc CreateCircularArc(IList<IxtadorPoint> vertexList, bool arcCcw, IxtadorManipulatorType type)
        {
            int totalNumberOfVertices = vertexList.Count;
            IxtadorPoint vertexOne = IxtadorPolyline.GetVertexByIndex(vertexList, 0);
            IxtadorPoint vertexTwo = IxtadorPolyline.GetVertexByIndex(vertexList, 1);
            // Uses the first, middle and last edges of the polyline; at least 2 vertices are
            // needed, and 4 or more for distinct edges.
            IxtadorPoint vertexThree = IxtadorPolyline.GetVertexByIndex(vertexList, totalNumberOfVertices / 2);
            IxtadorPoint vertexFour = IxtadorPolyline.GetVertexByIndex(vertexList, totalNumberOfVertices / 2 + 1);
            IxtadorPoint vertexFive = IxtadorPolyline.GetVertexByIndex(vertexList, vertexList.Count - 2);
            IxtadorPoint vertexSix = IxtadorPolyline.GetVertexByIndex(vertexList, vertexList.Count - 1);
            IxtadorEllipticalArc aEllipse = null;
            // The center is taken where the first edge's line crosses the middle edge's line.
            IxtadorPoint center = FindLineIntersection(vertexOne, vertexTwo,
                                                                           vertexThree, vertexFour);
            float radius = (float)IxtadorPoint.Distance(center, vertexOne);
            IxtadorPoint center2 = FindLineIntersection(vertexThree, vertexFour,
                                                                            vertexFive, vertexSix);
            IxtadorPolyline tempPolyline;
            tempPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            for (int count = 0; count < vertexList.Count; count +=
                1)
            {
                tempPolyline.Points.Add(IxtadorPolyline.GetVertexByIndex(vertexList, count));
            }

            // An arc is built only when the center from the middle and last edges matches within a
            // tolerance scaled by the radius; otherwise null is returned.
            if (IxtadorMath.QuickUnitCheck(IxtadorPoint.Distance(center, center2), DefaultParameter.DefaultUnitPrecision, (float)radius * DefaultParameter.DefaultUnitPrecision))
            {
                IxtadorPoint ellipticalArcCenter = IxtadorPoint.CreateFromXY(center.X, center.Y);
                double distanceOne = radius;
                double vA0 = Atan2((double)vertexOne.Y - (double)ellipticalArcCenter.Y, (double)vertexOne.X - (double)ellipticalArcCenter.X);
                double vA1 = Atan2((double)vertexSix.Y - (double)ellipticalArcCenter.Y, (double)vertexSix.X - (double)ellipticalArcCenter.X);
                // For these manipulator types the sweep is always the fixed range PI to 2PI,
                // whatever the vertices are.
                if ((type == IxtadorManipulatorType.ManipulatorNeg) || (type == IxtadorManipulatorType.ManipulatorRadius))
                {
                    vA0 = Units.Pi;
                    vA1 = Units.PiOfDegree360;
                }
                else if (arcCcw)
                {
                    // Puts vA1 into (vA0 - 2PI, vA0]... then raises it by a turn if it fell below,
                    // so that vA1 ends up in [vA0, vA0 + 2PI) and the sweep is counter-clockwise
                    // and non-negative.
                    while (vA1 > vA0)
                    {
                        vA1 -= Units.PiOfDegree360;
                    }
                    while (vA1 < vA0)
                    {
                        vA1 += Units.PiOfDegree360;
                    }
                }
                else
                {
                    // The same adjustment in mirror image, so the sweep is zero or negative
                    // (clockwise).
                    while (vA1 < vA0)
                    {
                        vA1 += Units.PiOfDegree360;
                    }
                    while (vA1 > vA0)
                    {
                        vA1 -= Units.PiOfDegree360;
                    }
                }

                aEllipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                aEllipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                aEllipse.H = (float)distanceOne;
                aEllipse.V = 1.0f;
                aEllipse.CenterPoint = ellipticalArcCenter;
                aEllipse.S1 = (float)vA0;
                aEllipse.S2 = (float)(vA1 - vA0);
                aEllipse.T1 = 0.0f;
            }
            return aEllipse;
        }

        /// <summary>
        /// Find the point on the ellipitical arc given an angle 
        /// </summary>
        /// <param name="angleToFindPoint"></param>
        /// <param name="axisAngle"></param>
        /// <param name="majorLength"></param>
        /// <param name="minorLength"></param>
        /// <param name="centerPoint"></param>
        /// <returns></returns>
        public static IxtadorPoint FindPointOnEllipticalArc(float angleToFindPoint, float axisAngle, float majorLength, float minorLength, IxtadorPoint centerPoint)
        {

            IxtadorPoint initialPoint = Vertices.GetInstance();
            // Parametric ellipse point rotated by axisAngle and translated to the center: (a cos t
            // cos r - b sin t sin r, a cos t sin r + b sin t cos r).
            initialPoint.SetX(centerPoint.X + majorLength * (float)Cos(angleToFindPoint)
                                  * (float)Cos(axisAngle) - minorLength * (float)Sin(angleToFindPoint)
                                  * (float)Sin(axisAngle));
            initialPoint.SetY(centerPoint.Y + majorLength * (float)Cos(angleToFindPoint)
                                  * (float)Sin(axisAngle) + minorLength * (float)Sin(angleToFindPoint)
                                  * (float)Cos(axisAngle));
            return initialPoint;
        }

        #endregion
    }
}
