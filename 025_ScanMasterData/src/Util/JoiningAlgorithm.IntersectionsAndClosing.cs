using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using System.Linq;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Joining Master manages the joining shapes with all closing option. Extending, cutting, shifting and deleting nodes are available here.
    /// When needToConsiderLaserPropertyValues flag is true, this class saves the values of the laser properties which are user-defined at
    /// the time of shape creation.
    /// </summary>
    public sealed partial class JoiningAlgorithm
    {

        /// <summary>
        /// Takes an ellipse and a line, identifying the points where those two geometries intersect.  The ellipse is defined by a major and minor axis.  This technique rotates the line and the ellipse by the negative of the ellipse's axis angle, making it easier to calculate the intersection points.  The intersection points on the ellipse are identified with DeParametrization equations:  x = a*cos(theta), y = b*sin(theta), where a is the major length, b is the minor length, and theta is an arbitrary angle.  The resulting x and y values are reinserted into the Line equation to solve for the value for theta at each intersection.
        /// </summary>
        /// <param name="arcOriginal">An Arc to be checked for intersection</param>
        /// <param name="lineOriginal">A Line to be checked for intersection</param>
        /// <param name="thetaList">A List of floats that receives the thetas which identify any and all intersection points</param>
        private static void EllipticalArcLineIntersection(IxtadorEllipticalArc arcOriginal, IxtadorLine lineOriginal, List<Single> thetaList)
        {
            // Both shapes are turned by the negative axis angle so the ellipse's major axis lies
            // along x; the thetas returned are measured in this rotated frame. Clones are rotated
            // so the caller's shapes stay untouched.
            IxtadorLine line = (IxtadorLine)lineOriginal.Clone();
            line.Rotate(-arcOriginal.AxisAngle);
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)arcOriginal.Clone();
            arc.Rotate(-arcOriginal.AxisAngle);

            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;
            double f = 0;
            double g = 0;

            double majorLength = arc.MajorLength;
            // The minor length is derived from the ratio; for example, a major length of 10 with a
            // ratio of 0.5 gives a minor length of 5.
            double minorLength = arc.RatioMinorMajor * majorLength;

            // The line is written as P(r) = start + r*(a, b), so r = 0 is the start point and r =
            // 1 is the end point, and (c, d) is the start point relative to the ellipse centre.
            a = line.EndPoint.X - line.StartPoint.X;
            b = line.EndPoint.Y - line.StartPoint.Y;
            c = line.StartPoint.X - arc.CenterPoint.X;
            d = line.StartPoint.Y - arc.CenterPoint.Y;

            // Substituting the line into x^2/major^2 + y^2/minor^2 = 1 and multiplying through by
            // major^2*minor^2 gives the quadratic e*r^2 + f*r + g = 0 in the line parameter r.
            e = ((Math.Pow(minorLength, 2) * Math.Pow(a, 2)) + (Math.Pow(majorLength, 2) * Math.Pow(b, 2)));
            f = ((Math.Pow(minorLength, 2) * 2 * a * c) + (Math.Pow(majorLength, 2) * 2 * b * d));
            g = ((Math.Pow(minorLength, 2) * Math.Pow(c, 2)) + (Math.Pow(majorLength, 2) * Math.Pow(d, 2)) - ((Math.Pow(majorLength, 2) * Math.Pow(minorLength, 2))));

            // The coefficients are ordered from the highest power down, matching the order passed
            // to MathUtil.FindRoot.
            double[] polynomial = new double[3] { e, f, g };


            // Only search for points of intersection if the first two coefficients are not both zero.
            if (e != 0 || f != 0)
            {
                // Each real root r is a line parameter; it is not bounded to 0..1, so
                // intersections beyond either end of the line segment are also reported.
                ComplexNumber[] roots = MathUtil.FindRoot(polynomial);

                for (int j = 0; j < roots.Length; j++)
                {
                    // Only roots with an exact zero imaginary part are kept; a line that just
                    // misses the ellipse gives complex roots and adds nothing.
                    if (roots[j].ImaginaryNumber == 0)
                    {
                        double root = roots[j].RealNumber;
                        // At the intersection, x = major*cos(theta) and y = minor*sin(theta), so
                        // dividing the relative coordinates by the axis lengths recovers cos and
                        // sin of the parameter angle.
                        double cosOfTheta = (root * a + c) / majorLength;
                        double sinOfThetaOverTanOfTheta = (root * b + d) / minorLength;

                        // Atan2 of (sin, cos) gives theta in the range -PI to PI; unlike the
                        // ellipse-ellipse method, it is not normalised to 0..2PI here.
                        float theta = (float)Math.Atan2(sinOfThetaOverTanOfTheta, cosOfTheta);

                        // Zero, one or two thetas are appended to the caller's list; the list is
                        // not cleared first, so earlier entries are kept.
                        thetaList.Add(theta);
                    }
                }
            }
        } // End of method EllipticalArcLineIntersection

        /// <summary>
        /// This method calculates the points of intersection between two ellipses. Both ellipses are rotated by the negative of the first ellipse's axis angle, which aligns that ellipse's minor and major axes with the cartesian axis. The resulting quartic is solved for the parametric angle of the first ellipse, and each candidate point is checked against the second ellipse.  However, be careful because the thetas identify the angle parameter but do not give the shape's x,y location directly.
        /// </summary>
        /// <param name="arcOriginal1">One of the geometries whose points of intersection will be identified</param>
        /// <param name="arcOriginal2">The other geometry whose points of intersection will be identified</param>
        /// <param name="thetaList">A list of floats that receives the thetas identifying the points of intersection</param>
        private static void EllipticalArcEllipticalArcIntersection(IxtadorEllipticalArc arcOriginal1, IxtadorEllipticalArc arcOriginal2, List<Single> thetaList)
        {
            // Tolerance used to accept a candidate point as lying on both ellipses, compared per
            // coordinate.
            float tolerance = 0.000001F;
            // This is a reference comparison; when the same arc is passed twice, no thetas are
            // added.
            if (arcOriginal1 != arcOriginal2)
            {
                IxtadorEllipticalArc arc2 = (IxtadorEllipticalArc)arcOriginal2.Clone();
                // Both arcs are rotated by the first arc's axis angle, so afterwards the first arc
                // is axis-aligned and only the second keeps a residual axis angle.
                arc2.Rotate(-arcOriginal1.AxisAngle);
                IxtadorEllipticalArc arc1 = (IxtadorEllipticalArc)arcOriginal1.Clone();
                arc1.Rotate(-arcOriginal1.AxisAngle);

                // These lengths are floats, so the quartic coefficients carry single-precision
                // error from the start.
                float majorLength1 = arc1.MajorLength;
                float minorLength1 = arc1.RatioMinorMajor * majorLength1;
                float majorLength2 = arc2.MajorLength;
                float minorLength2 = arc2.RatioMinorMajor * majorLength2;

                double cosOfAxisAngle2 = Math.Cos(arc2.AxisAngle);
                double sinOfAxisAngle2 = Math.Sin(arc2.AxisAngle);

                double x1 = arc1.CenterPoint.X;
                double y1 = arc1.CenterPoint.Y;
                double x2 = arc2.CenterPoint.X;
                double y2 = arc2.CenterPoint.Y;

                double e = 0;
                double f1 = 0;
                double g = 0;
                double h = 0;
                double k = 0;
                double l = 0;
                double m = 0;
                double n = 0;
                double p = 0;
                double q = 0;
                double s = 0;
                double t = 0;
                double u = 0;
                double v = 0;
                double w = 0;

                // The cos^2 + sin^2 factor equals 1 in exact arithmetic, so g is major2^2 *
                // minor2^2 up to rounding.
                g = (Math.Pow(majorLength2, 2) * Math.Pow(minorLength2, 2) * Math.Pow((Math.Pow(cosOfAxisAngle2, 2) + Math.Pow(sinOfAxisAngle2, 2)), 2));
                h = 2 * cosOfAxisAngle2 * sinOfAxisAngle2 * (Math.Pow(minorLength2, 2) - Math.Pow(majorLength2, 2));
                // k and l are the offsets of the first centre from the second centre in the
                // rotated frame.
                k = x1 - x2;
                l = y1 - y2;
                e = (Math.Pow(minorLength2, 2) * Math.Pow(cosOfAxisAngle2, 2)) + (Math.Pow(majorLength2, 2) * Math.Pow(sinOfAxisAngle2, 2));
                f1 = (Math.Pow(minorLength2, 2) * Math.Pow(sinOfAxisAngle2, 2)) + (Math.Pow(majorLength2, 2) * Math.Pow(cosOfAxisAngle2, 2));
                // The first ellipse point (x1 + major1*cos(theta), y1 + minor1*sin(theta)) is
                // substituted into the implicit equation of the rotated second ellipse, and the
                // result is grouped into coefficients of cos^2, sin^2, cos, sin and cos*sin.
                m = (e) * Math.Pow(majorLength1, 2);
                s = (f1) * Math.Pow(minorLength1, 2);
                n = 2 * k * (e) * majorLength1 + h * (l) * majorLength1;
                p = 2 * (l) * (f1) * minorLength1 + h * k * minorLength1;
                q = h * majorLength1 * minorLength1;
                t = e * Math.Pow(k, 2) + f1 * Math.Pow(l, 2) + h * k * l - g;
                // The half-angle substitution r = tan(theta/2) turns the trigonometric equation
                // into the quartic u*r^4 + v*r^3 + w*r^2 + x*r + y = 0; this is why each root is
                // later turned back with 2*atan.
                u = m + t - n;
                v = 2 * p - 2 * q;
                w = 4 * s + 2 * t - 2 * m;
                double x = 2 * p + 2 * q;
                double y = m + t + n;

                // The coefficients are cast to float before root finding, so the roots and the
                // accepted thetas carry single-precision error.
                float[] polynomial = new float[] { (float)u, (float)v, (float)w, (float)x, (float)y };

                // The constant term y is not checked; if every other coefficient is zero, no roots
                // are searched for.
                if (u != 0 || v != 0 || w != 0 || x != 0)
                {
                    ComplexNumber[] roots = MathUtil.FindRoot(polynomial);

                    for (int i = 0; i < roots.Length; i++)
                    {
                        if (roots[i].ImaginaryNumber == 0)
                        {
                            // theta = 2*atan(r) covers only -PI to PI; theta + PI is kept as an
                            // alternative candidate because a root can correspond to either side
                            // of the ellipse after rounding.
                            double theta = 2 * Math.Atan(roots[i].RealNumber);
                            double theta2 = theta + Math.PI;

                            // Both candidates are normalised to 0..2PI before the points are
                            // built, so any added theta lies in that range.
                            theta = MathUtil.GetAngleInZeroTo2PI((float)theta);
                            theta2 = MathUtil.GetAngleInZeroTo2PI((float)theta2);

                            IxtadorPoint point = new IxtadorPoint();

                            double cosP = 0;
                            double sinQ = 0;

                            IxtadorPoint compare = new IxtadorPoint();
                            bool xBool = false;
                            bool yBool = false;


                            // cosP and sinQ map the candidate point back into the second ellipse's
                            // own parameter space, undoing its residual rotation and dividing by
                            // its axis lengths.
                            cosP = ((-majorLength2 * sinOfAxisAngle2 * (k + majorLength1 * Math.Cos(theta))) + (majorLength2 * cosOfAxisAngle2 * (l + minorLength1 * Math.Sin(theta)))) / (minorLength2 * majorLength2 * (Math.Pow(sinOfAxisAngle2, 2) + Math.Pow(cosOfAxisAngle2, 2)));
                            sinQ = ((minorLength2 * cosOfAxisAngle2 * (k + majorLength1 * Math.Cos(theta))) + (minorLength2 * sinOfAxisAngle2 * (l + minorLength1 * Math.Sin(theta)))) / (minorLength2 * majorLength2 * (Math.Pow(sinOfAxisAngle2, 2) + Math.Pow(cosOfAxisAngle2, 2)));


                            // The candidate point on the first ellipse, found from theta.
                            point.X = (float)(x1 + majorLength1 * Math.Cos(theta));
                            point.Y = (float)(y1 + minorLength1 * Math.Sin(theta));
                            // The same location rebuilt from the second ellipse's parameters; if
                            // the two agree within the tolerance, the point lies on both ellipses.
                            compare.X = (float)(x2 + majorLength2 * cosOfAxisAngle2 * sinQ - minorLength2 * sinOfAxisAngle2 * cosP);
                            compare.Y = (float)(y2 + majorLength2 * sinOfAxisAngle2 * sinQ + minorLength2 * cosOfAxisAngle2 * cosP);

                            xBool = MathUtil.FloatEq(point.X, compare.X, tolerance);
                            yBool = MathUtil.FloatEq(point.Y, compare.Y, tolerance);

                            if (xBool && yBool)
                            {
                                // theta is accepted, and the theta + PI alternative is not tried
                                // for this root.
                                thetaList.Add((float)theta);
                            }
                            else
                            {

                                // theta did not land on the second ellipse, so the opposite
                                // candidate theta2 is tested the same way.
                                point.X = (float)(x1 + majorLength1 * Math.Cos(theta2));
                                point.Y = (float)(y1 + minorLength1 * Math.Sin(theta2));


                                // The same expressions as used for theta above, evaluated
                                // at theta2.
                                cosP = ((-majorLength2 * sinOfAxisAngle2 * (k + majorLength1 * Math.Cos(theta2))) + (majorLength2 * cosOfAxisAngle2 * (l + minorLength1 * Math.Sin(theta2)))) / (minorLength2 * majorLength2 * (Math.Pow(sinOfAxisAngle2, 2) + Math.Pow(cosOfAxisAngle2, 2)));
                                sinQ = ((minorLength2 * cosOfAxisAngle2 * (k + majorLength1 * Math.Cos(theta2))) + (minorLength2 * sinOfAxisAngle2 * (l + minorLength1 * Math.Sin(theta2)))) / (minorLength2 * majorLength2 * (Math.Pow(sinOfAxisAngle2, 2) + Math.Pow(cosOfAxisAngle2, 2)));

                                compare.X = (float)(x2 + majorLength2 * cosOfAxisAngle2 * sinQ - minorLength2 * sinOfAxisAngle2 * cosP);
                                compare.Y = (float)(y2 + majorLength2 * sinOfAxisAngle2 * sinQ + minorLength2 * cosOfAxisAngle2 * cosP);

                                xBool = MathUtil.FloatEq(point.X, compare.X, tolerance);
                                yBool = MathUtil.FloatEq(point.Y, compare.Y, tolerance);

                                // If neither candidate matches within tolerance, the root adds no
                                // theta.
                                if (xBool && yBool)
                                {
                                    thetaList.Add((float)theta2);
                                }

                            }

                        } // end of if (if root is real)

                    } // end of for loop

                } // end of first if statement

            } // end of if arc != arc

        } // end of method EllipticalArcEllipticalArcIntersection

        /// <summary>
        /// Takes a path and gets the point of the start of an individual subPath
        /// </summary>
        /// <param name="path">A path that should end with a gap</param>
        /// <param name="subPathIndex">The index of the subPath that will be returned</param>
        /// <returns>The start point of the subPath identified by the index</returns>
        private static IxtadorPoint GetStartPointOfSubPath(IxtadorPath path, int subPathIndex)
        {
            // A fresh point is returned so the caller can change it without moving the path's own
            // start point or a subpath end point.
            IxtadorPoint startPoint = new IxtadorPoint();
            // Subpaths store only their end point; the start of subpath i is the end of subpath
            // i-1, or the path start when i is 0. The index must lie in 0..Count-1.
            if (subPathIndex == 0)
            {
                startPoint.Copy(path.StartPointOfPath);
            }
            else
            {
                startPoint.Copy(path.SubpathList[subPathIndex - 1].SubpathEndPoint);
            }
            return startPoint;
        }

        /// <summary>
        /// Takes a path and gets the a shape for a single subPath
        /// </summary>
        /// <param name="path">A path that should end with a gap</param>
        /// <param name="subPathIndex">The index of the subpath that will be returned</param>
        /// <returns>The subPath identified by the index</returns>
        private static IxtadorShape FindShapeOfSubPath(IxtadorPath path, int subPathIndex)
        {
            IxtadorPoint startPoint = GetStartPointOfSubPath(path, subPathIndex);
            // The subpath needs its start point supplied to build a stand-alone shape.
            return path.SubpathList[subPathIndex].GetShape(startPoint);
        }

        /// <summary>
        /// Takes an arc and reverses its clockwise and counterClockwise directions but makes sure that it still occupies the same points in cartesian space
        /// </summary>
        /// <param name="arc">Any arc</param>
        /// <returns>An arc with reversed parameters</returns>
        private static IxtadorEllipticalArc GetReversedArc(IxtadorEllipticalArc arc)
        {
            IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)arc.Clone();

            // The new start is the old end angle, and the negated sweep walks back over the same
            // span. For example, a start of 30 degrees with a sweep of 90 becomes a start of 120
            // with a sweep of -90.
            reversedArc.StartAngle = arc.StartAngle + arc.SweepAngle;
            reversedArc.SweepAngle = -arc.SweepAngle;

            return reversedArc;
        } // end of method GetReversedArc

        /// <summary>
        /// Takes a bezier and changes its "forwards" and "backwards."  Before, the forwards parameters go from index 0 to the end. Now, the forwards starts at the end of the list.
        /// </summary>
        /// <param name="bezierPath">Any bezier path</param>
        /// <returns>A bezier path with reversed parameters</returns>
        private static IxtadorBezierPath GetReversedBezierPath(IxtadorBezierPath bezierPath)
        {
            IxtadorBezierPath reversedBezierPath = (IxtadorBezierPath)bezierPath.Clone();
            // The control points are copied into a new list first, because the clone's own list is
            // cleared just below.
            List<IxtadorPoint> reversedControlPoints = new List<IxtadorPoint>(reversedBezierPath.ControlPoints);

            reversedBezierPath.ControlPoints.Clear();

            for (int i = reversedControlPoints.Count - 1; i >= 0; i--)
            {
                // The same point objects are added back in reverse order, so the reversed path
                // shares point instances with its clone.
                reversedBezierPath.ControlPoints.Add(reversedControlPoints[i]);
            }

            // The connection modes are reversed as well, so each mode stays paired with its
            // segment joint after the control points are flipped.
            IList<BezierConnectionMode> reverseConnectionMode = new List<BezierConnectionMode>(reversedBezierPath.ConnectionModes);

            reversedBezierPath.ConnectionModes.Clear();

            for (int i = reverseConnectionMode.Count - 1; i >= 0; i--)
            {
                reversedBezierPath.ConnectionModes.Add(reverseConnectionMode[i]);
            }

            return reversedBezierPath;
        } // end of method GetReversedBezierPath

        /// <summary>
        /// Takes a polyline and changes its "forwards" and "backwards".  Before, the forwards parameters go from index 0 to the end. Now, the forwards starts at the end of the list.
        /// </summary>
        /// <param name="polyline">Any polyline</param>
        /// <returns>A polyline with reversed parameters</returns>
        private static IxtadorPolyline GetReversedPolyline(IxtadorPolyline polyline)
        {
            IxtadorPolyline reversedPolyline = (IxtadorPolyline)polyline.Clone();
            // Only the vertex order changes; the Closed flag and other properties come from the
            // clone unchanged.
            reversedPolyline.Vertices.Reverse();

            return reversedPolyline;
        } // end of method GetReversedPolyline

        /// <summary>
        /// Takes a path and changes its "forwards" and "backwards".  Before, the forwards parameters go from index 0 to the end. Now, the forwards starts at the end of the list.
        /// </summary>
        /// <param name="path">Any path</param>
        /// <returns>A path with reversed parameters</returns>
        private static IxtadorPath GetReversedPath(IxtadorPath path)
        {
            IxtadorPath reversedPath = (IxtadorPath)path.Clone();
            IList<Subpath> subpathList = path.SubpathList;
            List<Subpath> reversedSubpathList = new List<Subpath>();

            // Subpaths are visited from last to first, and each one is itself reversed, so the
            // whole path is traversed backwards.
            for (int i = subpathList.Count - 1; i >= 0; i--)
            {
                // Each subpath is rebuilt as a stand-alone shape with its real start point,
                // because reversing needs both of its ends.
                IxtadorShape currentShape = FindShapeOfSubPath(path, i);
                // Subpath types other than polyline, elliptical arc and bezier are skipped, and so
                // are dropped from the reversed path.
                if (subpathList[i].SubpathType == Ixtador.Framework.Shapes.SubpathType.Polyline)
                {
                    PolylineSubpath reversedPSubpath = new PolylineSubpath(GetReversedPolyline((IxtadorPolyline)currentShape));
                    reversedSubpathList.Add(reversedPSubpath);
                }
                else if (subpathList[i].SubpathType == Ixtador.Framework.Shapes.SubpathType.EllipticalArc)
                {
                    EllipticalArcSubpath reversedESubpath = new EllipticalArcSubpath(GetReversedArc((IxtadorEllipticalArc)currentShape));
                    reversedSubpathList.Add(reversedESubpath);
                }
                else if (subpathList[i].SubpathType == Ixtador.Framework.Shapes.SubpathType.BezierPath)
                {
                    BezierSubpath reveresedBSubpath = new BezierSubpath(GetReversedBezierPath((IxtadorBezierPath)currentShape));
                    reversedSubpathList.Add(reveresedBSubpath);
                }
            }

            // The reversed path starts where the original ended. This needs at least one subpath,
            // or the index is -1.
            reversedPath.StartPointOfPath = subpathList[subpathList.Count - 1].SubpathEndPoint.Clone();
            // The old subpaths are cleared only after the end point has been read from the
            // original list, not from the clone.
            reversedPath.SubpathList.Clear();
            reversedPath.AddSubpaths(reversedSubpathList);

            return reversedPath;
        } // end of method GetReversedPath

        /// <summary>
        /// Takes a bezierPath and converts that BezierPath to a List of Subpaths
        /// </summary>
        /// <param name="bezierPath">Any bezier path</param>
        /// <returns>A list of bezier subpaths separated from the <paramref name="bezierPath"/>
        ///  </returns>
        private static List<Subpath> GetBezierSubPathListOfBezierPathShape(IxtadorBezierPath bezierPath)
        {
            List<Subpath> bezierSubPathList = new List<Subpath>();
            IList<IxtadorPoint> cPointList = bezierPath.ControlPoints;

            // The control points are read as groups of start, two controls and end, with each end
            // shared as the next start; for example, 7 points give 2 subpaths. Trailing points
            // that do not fill a group of four are ignored, and fewer than 4 points give an empty
            // list.
            for (int i = 0; i < cPointList.Count - 3; i = i + 3)
            {
                IxtadorPoint startPt = cPointList[i];
                IxtadorPoint controlPt1 = cPointList[i + 1];
                IxtadorPoint controlPt2 = cPointList[i + 2];
                IxtadorPoint endPt = cPointList[i + 3];
                BezierSubpath newBSubpath = new BezierSubpath(startPt, controlPt1, controlPt2, endPt);

                bezierSubPathList.Add(newBSubpath);
            }
            return bezierSubPathList;
        } // end of method GetBezierSubPathListOfBezierPathShape

        /// <summary>
        /// Takes a ShapesClosestType options enum and gets its opposite
        /// </summary>
        /// <param name="closestOption">Should be StartEnd or EndStart</param>
        /// <returns>The opposite version of the option that was used for extending a path</returns>
        private static ShapesClosestType GetReversedTypeOfTheShapeClosestType(ShapesClosestType closestOption)
        {
            // Options other than StartEnd and EndStart come back unchanged.
            ShapesClosestType typeReversed = closestOption;
            if (closestOption == ShapesClosestType.StartEnd)
            {
                typeReversed = ShapesClosestType.EndStart;
            }
            else if (closestOption == ShapesClosestType.EndStart)
            {
                typeReversed = ShapesClosestType.StartEnd;
            }
            return typeReversed;
        }

        /// <summary>
        /// Takes four points in a certain order serving as the bounds for creating a Line/Polyline.  Two of the points (line1NearestPoint and line2NearestPoint) represent the stationary bounds for the line, and the other two bounds (line1FarPoint and line2FarPoint) have the potential to move and alter the line's length.  The method calculates the intersection point as the bounds are moving, to see if the intersection point violates the closing tolerance.  If not, then it saves the conflict data and creates the Line/Polyline in extend or trim mode.
        /// </summary>
        /// <param name="line1NearestPoint">The single nearest point that is part of the first line</param>
        /// <param name="line1FarPoint">The far point that is or will be the first of two end points for the first line</param>
        /// <param name="line2NearestPoint">The single nearest point that is part of the second line</param>
        /// <param name="line2FarPoint">The far point that is or will be the last of two end points for the second line</param>
        /// <param name="polylineVertices">List of points that are contained inside another geometry in the polyline</param>
        /// <param name="closingTolerance">The closingTolerance is how far vertices fly in search of partners.</param>
        /// <param name="conflictDataInfo">The part of the conflict data that is responsible for tracking conflicts regarding elevation and groups of associated shapes.</param>
        private static void LinePolylineLineExtendOrTrim(IxtadorPoint line1NearestPoint, IxtadorPoint line1FarPoint,
                                                                        IxtadorPoint line2NearestPoint, IxtadorPoint line2FarPoint,
                                                                        List<IxtadorPoint> polylineVertices, float closingTolerance,
                                                                        JoinConflictDataInfo conflictDataInfo, ref IxtadorPolyline resultPolyline)
        {

            // intersectionPt is filled in by CheckLineIntersection and is also recorded as
            // conflict data.
            IxtadorPoint intersectionPt = new IxtadorPoint();
            float? currentConflictedElevation = null;
            // check intersection point
            if (CheckLineIntersection(line1NearestPoint, line1FarPoint, line2NearestPoint, line2FarPoint, conflictDataInfo,
                                            out currentConflictedElevation, intersectionPt) != Ixtador.Framework.Util.IntersectionTypes.None &&
                (intersectionPt.DistanceTo(line1NearestPoint) < closingTolerance) && (intersectionPt.DistanceTo(line2NearestPoint) < closingTolerance))
            {

                //"parametrically" about which line the intersection point is outside, and the intersection point is still within closeTolerance
                float parametricT1 = PointUtil.FindParametricTOfAPointOnLine(intersectionPt, line1NearestPoint, line1FarPoint);

                // A parameter below 1 means the intersection lies on the near-point side of the
                // far point, measured from the near point.
                float parametricT2 = PointUtil.FindParametricTOfAPointOnLine(intersectionPt, line2NearestPoint, line2FarPoint);

                // if the intersection point is outside both lines (more than line1 or line2 points, view from nearest point)
                if ((parametricT1 < 1) && (parametricT2 < 1))
                {
                    // When both parameters are below 1, the intersection replaces the first
                    // remaining vertex, which is why the first vertex is removed from
                    // polylineVertices. That list must therefore be non-empty here.
                    resultPolyline.Vertices.Add(intersectionPt);
                    //even if the intersection is outside the line, the intersection point is the closet to the previous end point.
                    polylineVertices.RemoveAt(0);

                }
                else
                {
                    // Otherwise the shape keeps its own near point, and polylineVertices is
                    // appended unchanged.
                    resultPolyline.Vertices.Add(line1NearestPoint.Clone());
                }

                if (polylineVertices.Count > 0)
                {
                    resultPolyline.Vertices.AddRange(polylineVertices);
                }

                //collect conflict points
                UpdateConflictData(line1NearestPoint, line1FarPoint, line2NearestPoint,
                                     line2FarPoint, intersectionPt, currentConflictedElevation,
                                     conflictDataInfo);
            }
            else
            {
                // Because resultPolyline is passed by reference, the caller's variable becomes
                // null, and this null is how the failure is signalled.
                resultPolyline = null;
            }
        } // end of method LinePolylineLineExtendOrTrim

        /// <summary>
        /// Takes four points in a certain order serving as the bounds for creating a Line/Polyline.  Two of the points (line1NearestPoint and line2NearestPoint) represent the stationary bounds for the line, and the other two bounds (line1FarPoint and line2FarPoint) have the potential to move and alter the line's length.  The method calculates the intersection point as the bounds are moving, to see if the intersection point violates the closing tolerance.  If not, then it saves the conflict data and creates the Line/Polyline in extend or trim mode.
        /// </summary>
        /// <param name="line1NearestPoint">The single nearest point that is part of the first line</param>
        /// <param name="line1FarPoint">The far point that is or will be the first of two end points for the first line</param>
        /// <param name="line2NearestPoint">The single nearest point that is part of the second line</param>
        /// <param name="line2FarPoint">The far point that is or will be the last of two end points for the second line</param>
        /// <param name="closingTolerance">The closingTolerance is how far vertices fly in search of partners.</param>
        /// <param name="conflictDataInfo">The part of the conflict data that is responsible for tracking conflicts regarding elevation and groups of associated shapes.</param>
        private static void LineLineExtendOrTrim(IxtadorPoint line1NearestPoint, IxtadorPoint line1FarPoint,
                                                                        IxtadorPoint line2NearestPoint, IxtadorPoint line2FarPoint,
                                                                        float closingTolerance, JoinConflictDataInfo conflictDataInfo,
                                                                        IxtadorPolyline resultPolyline)
        {
            IxtadorPoint intersectionPt = new IxtadorPoint();
            float? currentConflictedElevation = null;
            if (CheckLineIntersection(line1NearestPoint, line1FarPoint, line2NearestPoint, line2FarPoint, conflictDataInfo,
                                            out currentConflictedElevation, intersectionPt) != Ixtador.Framework.Util.IntersectionTypes.None &&
                  (intersectionPt.DistanceTo(line1NearestPoint) < closingTolerance) && (intersectionPt.DistanceTo(line2NearestPoint) < closingTolerance))
            {
                // On success, the last vertex is moved onto the intersection in place, so
                // resultPolyline must already hold at least one vertex.
                resultPolyline.Vertices[resultPolyline.Vertices.Count - 1].Copy(intersectionPt);
            }
            else
            {
                // On failure, the second near point is added as an extra vertex; unlike the
                // polyline variant, the result is never set to null.
                resultPolyline.Vertices.Add(line2NearestPoint.Clone());
            }
            // Conflict data is recorded on both branches, including the default point when no
            // intersection was found.
            UpdateConflictData(line1NearestPoint, line1FarPoint, line2NearestPoint,
                                    line2FarPoint, intersectionPt, currentConflictedElevation,
                                    conflictDataInfo);
        } // end of method LineLineExtendOrTrim

        /// <summary>
        /// Given four points which are the bounds for two lines, this method determines if the two lines conflict with eachother. Conflict is a general term indicating that the lines should not intersect.  This might be because the intersection violates the closing tolerance, or because the lines' elevations are different.
        /// </summary>
        /// <param name="line1NearestPoint">The single nearest point that is part of the first line</param>
        /// <param name="line1FarPoint">The far point that is or will be the first of two end points for the first line</param>
        /// <param name="line2NearestPoint">The single nearest point that is part of the second line</param>
        /// <param name="line2FarPoint">The far point that is or will be the last of two end points for the second line</param>
        /// <param name="conflictDataInfo">The part of the conflict data that is responsible for tracking conflicts regarding elevation and groups of associated shapes.</param>
        /// <param name="intersectionPoint">The intersection point which should be filled in by this method, and used afterwards to modify the length of the lines involved.</param>
        /// <returns>An IntersectionTypes value, outlining how the two lines intersected (PARALLEL, COINCIDE, etc.)</returns>
        private static Ixtador.Framework.Util.IntersectionTypes CheckLineIntersection(IxtadorPoint line1NearestPoint, IxtadorPoint line1FarPoint, IxtadorPoint line2NearestPoint, IxtadorPoint line2FarPoint,
                                                                                JoinConflictDataInfo conflictDataInfo, out float? currentConflictedElevation, IxtadorPoint intersectionPoint)
        {
            currentConflictedElevation = null;

            // The far points are passed first, in the order the PointUtil call expects.
            IntersectionTypes interResult = PointUtil.CheckLineIntersection(line1FarPoint, line1NearestPoint, line2FarPoint, line2NearestPoint, intersectionPoint);

            if (intersectionPoint != null && interResult != IntersectionTypes.None)
            {
                // When the near points differ in elevation, the first line's elevation is recorded
                // as the conflict. The intersection takes the override elevation only when the
                // override is enabled; otherwise its Z is left as the intersection call set it.
                if (line1NearestPoint.Z != line2NearestPoint.Z)
                {
                    currentConflictedElevation = line1NearestPoint.Z;
                    if (conflictDataInfo.ElevationInfo.OverrideElevation == true)
                    {
                        intersectionPoint.Z = conflictDataInfo.ElevationInfo.Elevation;
                    }
                }
                else
                {
                    intersectionPoint.Z = line1NearestPoint.Z;
                }
            }
            return interResult;
        } // end of method CheckLineIntersection

        /// <summary>
        /// This method saves the conflict data.
        /// </summary>
        /// <param name="line1NearestPoint">The start point of the first line with a conflict</param>
        /// <param name="line1FarPoint">The end point of the first line with a conflict</param>
        /// <param name="line2NearestPoint">The start point of the second line with a conflict</param>
        /// <param name="line2FarPoint">The end point of the second line with a conflict</param>
        /// <param name="intersectionPt">The location of a conflict with an intersection</param>
        /// <param name="currentConflictedElevation">The elevation required by the first line with a conflict</param>
        /// <param name="conflictDataInfo">An object that manages the conflict data.  THIS IS THE MEAT OF THE UPDATE!</param>
        private static void UpdateConflictData(IxtadorPoint line1NearestPoint, IxtadorPoint line1FarPoint, IxtadorPoint line2NearestPoint,
                                                IxtadorPoint line2FarPoint, IxtadorPoint intersectionPt, float? currentConflictedElevation,
                                                JoinConflictDataInfo conflictDataInfo)
        {
            if (currentConflictedElevation != null)
            {
                // An elevation is added only when there was a conflict, so this list can be
                // shorter than the edge and point lists.
                conflictDataInfo.ElevationInfo.CurrentElevationList.Add((float)currentConflictedElevation);
            }

            IxtadorLine conflictedShapeEdge;
            // Each call appends two edges, one per line, and one intersection point; the edge list
            // grows by two for each point added.
            conflictedShapeEdge = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            conflictedShapeEdge.StartPoint.Copy(line1NearestPoint);
            conflictedShapeEdge.EndPoint.Copy(line1FarPoint);
            conflictDataInfo.ConflictedShapeEdgeList.Add(conflictedShapeEdge);

            conflictedShapeEdge = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            conflictedShapeEdge.StartPoint.Copy(line2NearestPoint);
            conflictedShapeEdge.EndPoint.Copy(line2FarPoint);
            conflictDataInfo.ConflictedShapeEdgeList.Add(conflictedShapeEdge);

            // The point is cloned so that later changes to the caller's point do not change the
            // recorded conflict.
            conflictDataInfo.ConflictedIntersectionPointList.Add(intersectionPt.Clone());
        } // end of method UpdateConflictData

        /// <summary>
        /// Hook for adjusting the conflicts created in extend/trim calculations; it leaves the result shape and the conflict data unchanged.
        /// </summary>
        /// <param name="resultPolyline">The polyline that passed calculations for extending or trimming</param>
        /// <param name="closingType">A option that specifies which ends of the shape were joined</param>
        /// <param name="conflictDataInfo">The part of the conflict data that is responsible for tracking conflicts regarding elevation and groups of associated shapes.</param>
        private static void UpdateResultShapeAndJoiningInfo(IxtadorPolyline resultPolyline, ShapesClosestType closingType, JoinConflictDataInfo conflictDataInfo)
        {
        }

        /// <summary>
        /// Is an overload of the above method using an enum of GapClosingTypeOfLineArc rather than a ShapesClosestType
        /// </summary>
        /// <param name="resultPolyline">The polyline that passed calculations for extending or trimming</param>
        /// <param name="closingType">A option that specifies which ends of the shape were joined</param>
        /// <param name="conflictDataInfo">The part of the conflict data that is responsible for tracking conflicts regarding elevation and groups of associated shapes.</param>
        private static void UpdateResultShapeAndJoiningInfo(IxtadorPolyline resultPolyline, GapClosingTypeOfLineArc closingType, JoinConflictDataInfo conflictDataInfo)
        {
            // The enum is converted by cast, so the two enums are assumed to share their
            // underlying values.
            UpdateResultShapeAndJoiningInfo(resultPolyline, (ShapesClosestType)closingType, conflictDataInfo);
        }

        /// <summary>
        /// Calls a more specific close shape for the different types of shapes.
        /// </summary>
        /// <param name="shape">A shape to be closed</param>
        /// <param name="closingTolerance">How far the shape should extend to close the gap</param>
        /// <param name="option">An enum option outlining what the method should prioritize in terms of preserving the aesthetics of the shape or preserving the physical length of the shape</param>
        /// <param name="conflictDataInfo">A struct the keeps track of conflict data</param>
        /// <returns>A closed shape or null if the shape was not closed due to an inability to close within closingTolerance</returns>
        private static IxtadorShape CloseShape(IxtadorShape shape, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo, bool needToConsiderLaserPropertyValues)
        {
            // Shape types not handled in this switch give null.
            IxtadorShape closedShape = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    closedShape = ClosePolyline((IxtadorPolyline)shape, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.BezierPath:
                    closedShape = CloseBezierPath((IxtadorBezierPath)shape, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.Path:
                    closedShape = ClosePath((IxtadorPath)shape, closingTolerance, option, conflictDataInfo);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    closedShape = CloseEllipticalArc((IxtadorEllipticalArc)shape, closingTolerance, option, conflictDataInfo);
                    break;
            }

            // Laser properties are applied even when closing failed, so this call receives a null
            // closed shape in that case.
            SetLaserProperties(closedShape, shape, conflictDataInfo.LaserInfo, needToConsiderLaserPropertyValues);

            return closedShape;
        } // end of method CloseShape

        /// <summary>
        /// This method closes the polyline with two options: gap closing with extend or trim, and gap closing with shifting one end of the polyline
        /// </summary>
        /// <param name="polyline">The polyline itself</param>
        /// <param name="closingTolerance">The closing tolerance is how far a gap or end point should be from existing elements of the shape in order to be connected to a closed model which will not need to extend far.</param>
        /// <param name="option">The option selected by the user on extending or trimming</param>
        /// <param name="conflictDataInfo">A class that contains info regarding whether extending or trimming caused conflicts</param>
        /// <returns>a closed polyline</returns>
        private static IxtadorShape ClosePolyline(IxtadorPolyline polyline, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // The last vertex must lie within the tolerance of the first one; with 2 or fewer
            // vertices, or a wider gap, the result is null.
            if ((polyline.Vertices.Count > 2) && (polyline.Vertices[polyline.Vertices.Count - 1].DistanceTo(polyline.Vertices[0]) < closingTolerance))
            {
                IxtadorPolyline resultPolyline = null;
                if (option == ClosingOption.ExtendAndTrim)
                {
                    IxtadorPolyline polylineClone = (IxtadorPolyline)polyline.Clone();
                    IxtadorLine bordLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    // The closing edge runs from the second-last vertex to the last vertex, and
                    // that last vertex is removed from the clone before the edge is joined to the
                    // clone's start.
                    bordLine.StartPoint.Copy(polylineClone.Vertices[polylineClone.Vertices.Count - 2]);
                    bordLine.EndPoint.Copy(polylineClone.Vertices[polylineClone.Vertices.Count - 1]);
                    polylineClone.Vertices.RemoveRange(polylineClone.Vertices.Count - 1, 1);
                    resultPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(bordLine, polylineClone, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);

                    if ((resultPolyline != null) && (resultPolyline.Vertices.Count > 1))
                    {
                        // The first vertex is dropped so that the closed polyline does not hold a
                        // duplicate of the join point.
                        resultPolyline.Vertices.RemoveAt(0);
                        resultPolyline.Closed = true;
                        return resultPolyline;
                    }
                }
                else if (option == ClosingOption.MakeItContinuous)
                {
                    // More than 3 vertices are needed so that at least 3 remain after the last one
                    // is dropped.
                    if (polyline.Vertices.Count > 3)
                    {
                        IxtadorPolyline shiftedPolyline = (IxtadorPolyline)polyline.Clone();
                        // The last vertex is dropped, and the closing segment then runs from the
                        // new last vertex to the first.
                        shiftedPolyline.Vertices.RemoveAt(shiftedPolyline.Vertices.Count - 1);
                        shiftedPolyline.Closed = true;

                        return shiftedPolyline;
                    }
                    else
                    {
                        return null;
                    }
                }

                // When extend or trim fails, closing falls back to simply flagging the original
                // shape as closed. A result with only one vertex does not fall back and gives
                // null.
                if ((option == ClosingOption.MakeItDiscontinuous) || ((option == ClosingOption.ExtendAndTrim) && (resultPolyline == null)))
                {
                    IxtadorPolyline ignoredPolyline = (IxtadorPolyline)polyline.Clone();
                    ignoredPolyline.Closed = true;
                    return ignoredPolyline;
                }
            }
            return null;
        } // end of method ClosePolyline

        /// <summary>
        /// This method closes a Path with two options: gap closing with extend or trim, and gap closing with shifting one end of a path.  It works by dividing the path into subPaths and closing the first and last one whose parents are still lines, polylines, arcs, or ellipses.  Bezier is a special case because it doesn't get divided by joining.
        /// </summary>
        /// <param name="path">The path itself</param>
        /// <param name="closingTolerance">The closing tolerance is how far a gap or end point should be from existing elements of the shape in order to be connected to a closed model which will not need to extend far.</param>
        /// <param name="option">The option selected by the user on extending or trimming</param>
        /// <param name="conflictDataInfo">A class that contains info regarding whether extending or trimming caused conflicts</param>
        /// <returns>a closed path</returns>        
        private static IxtadorShape ClosePath(IxtadorPath path, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            IList<Subpath> subpathList = path.SubpathList;
            IxtadorPath resultPath = null;
            IxtadorPoint pathStart = path.StartPointOfPath;
            // The path must have at least one subpath; an empty list makes this index -1.
            IxtadorPoint pathEnd = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;


            if (subpathList.Count > 1)
            {
                if (pathStart.DistanceTo(pathEnd) < closingTolerance)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // ExtendOrTrimOfPathClosing and ShiftOneEndOfPathClosing can return null,
                        // and that null triggers the fallback below.
                        resultPath = ExtendOrTrimOfPathClosing(path, closingTolerance);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        resultPath = ShiftOneEndOfPathClosing(path);
                    }

                    if ((option == ClosingOption.MakeItDiscontinuous) || ((resultPath == null) && ((option == ClosingOption.ExtendAndTrim) || (option == ClosingOption.MakeItContinuous))))
                    {
                        IxtadorPoint firstStartPt = path.StartPointOfPath;
                        IxtadorPoint lastEndPt = subpathList[subpathList.Count - 1].SubpathEndPoint;
                        // This repeats the tolerance check above with the same points, so it
                        // always passes here.
                        if (firstStartPt.DistanceTo(lastEndPt) < closingTolerance)
                        {
                            resultPath = (IxtadorPath)path.Clone();
                            resultPath.Closed = true;
                        }
                    }
                }
            }
            else if (subpathList.Count == 1)
            {
                // For a single subpath, extend or trim is attempted only when that subpath is a
                // polyline; other types go straight to the fallback.
                if (option == ClosingOption.ExtendAndTrim)
                {
                    IxtadorShape firstShape = FindShapeOfSubPath(path, 0);
                    if (firstShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline originalPolyline = (IxtadorPolyline)firstShape.Clone();

                        if (originalPolyline.Vertices.Count > 2)
                        {
                            IxtadorLine lastLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                            lastLine.StartPoint.Copy(originalPolyline.Vertices[originalPolyline.Vertices.Count - 2]);
                            lastLine.EndPoint.Copy(originalPolyline.Vertices[originalPolyline.Vertices.Count - 1]);
                            originalPolyline.Vertices.RemoveRange(originalPolyline.Vertices.Count - 1, 1);
                            IxtadorPolyline trimedPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(lastLine, originalPolyline, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);

                            if ((trimedPolyline != null) && (trimedPolyline.Vertices.Count > 1))
                            {
                                // The first vertex of the result becomes the path start point,
                                // since a path stores its start separately from its subpaths.
                                IxtadorPoint newStartPt = trimedPolyline.Vertices[0].Clone();

                                trimedPolyline.Closed = false;
                                // The last vertex is removed because it duplicates the new start
                                // point once the path is closed.
                                trimedPolyline.Vertices.RemoveAt(trimedPolyline.Vertices.Count - 1);

                                Subpath subpath = new PolylineSubpath(trimedPolyline);
                                resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                                resultPath.SubpathList.Add(subpath);
                                resultPath.StartPointOfPath = newStartPt;
                                resultPath.Closed = true;
                            }
                        }
                    }
                }
                // MakeItContinuous is not attempted for a single subpath; it simply closes
                // the path by flagging it when the ends are within tolerance.
                if ((option == ClosingOption.MakeItDiscontinuous) || (option == ClosingOption.MakeItContinuous) ||
                  ((resultPath == null) && (option == ClosingOption.ExtendAndTrim)))
                {
                    IxtadorPoint firstStartPt = path.StartPointOfPath;
                    IxtadorPoint lastEndPt = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;
                    if (firstStartPt.DistanceTo(lastEndPt) < closingTolerance)
                    {
                        resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        resultPath.Copy(path);
                        resultPath.Closed = true;
                    }
                }
            }
            return resultPath;
        } // end of method ClosePath
    } // end of class JoiningAlgorithm
} // end of namespace ScanMaster.Data.Util
