#region using

using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.DataStructures;
#endregion using

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// This class provides utility methods for Trim Command.
    /// Each method calculate each type of geometry intersection.
    /// In Trim and Extend Command, the method is used.
    /// </summary>
    public sealed class TrimIntersectionUtil
    {
        #region constructor

        /// <summary>
        /// Constructor. 
        /// The contructor is not be used.
        /// </summary>
        private TrimIntersectionUtil()
        {
        }

        #endregion constructor

        #region constant

        /// <summary>
        /// 1.0E-06
        /// </summary>
        private static float _tolerance = 1.0E-06f;

        #endregion constant

        #region privateMethod

        /// <summary>
        /// Adds intersection info of t to tList.
        /// Also some fixes are applied in a way.
        /// </summary>
        /// <param name="tList">Destination list for storing the t.</param>
        /// <param name="t">0 or bigger than 0</param>
        private static void AddParameter(IList<float> tList, double t)
        {
            // Adds t to tList under these rules. An exact 0 is added only while the list holds
            // fewer than two 0s, and an exact 1 only while it holds fewer than two 1s. A value
            // strictly between 0 and 1 is always added, and anything outside [0, 1] is silently
            // dropped. Callers snap t with BoundParameter first, because 0 and 1 are tested with
            // exact equality here.
            bool aIsAlmost0 = false;
            bool aIsAlmost1 = false;
            int countAlmostZero = 0;
            int countAlmostOne = 0;

            // Check condition
            // almostZero and almostOne.
            for (int i = 0; i < tList.Count; i++)
            {
                // These are exact comparisons. A near-zero value that BoundParameter did not snap
                // is not counted here.
                if (tList[i] == 0.0f)
                {
                    countAlmostZero++;
                }
                if (tList[i] == 1.0f)
                {
                    countAlmostOne++;
                }
            }

            // Up to two copies of each end value are kept. When a line passes through the shared
            // vertex of two boundary segments, each segment reports the same end hit, and a third
            // report is then rejected.
            if (countAlmostOne < 2)
            {
                aIsAlmost1 = true;
            }

            if (countAlmostZero < 2)
            {
                aIsAlmost0 = true;
            }

            // A is between 1 and 0
            if (t == 0.0)
            {
                // Can't find between 0 and 1, 
                // Put 0.0
                if (aIsAlmost0)
                {
                    tList.Add(0.0f);
                }
            }

            else if (t == 1.0)
            {
                // Can't find between 0 and 1, 
                // Put 1.0
                if (aIsAlmost1)
                {
                    tList.Add(1.0f);
                }
            }
            else if (t > 0 && t < 1)
            {
                tList.Add((float)t);
            }
        }

        /// <summary>
        /// Gives bound to the t value.
        /// It means trying to convert it to 0 or 1
        /// For example,
        /// if t is 0.000001 then t = 0.
        /// if t is 0.999999 then t = 1.
        /// </summary>
        /// <param name="t">Parameter</param>
        /// <returns>T after being bounded.</returns>
        private static float BoundParameter(float t)
        {
            if (IxtadorMath.EqualsFloat(t, 0.0f, _tolerance))
            {
                t = 0.0f;
            }
            else if (IxtadorMath.EqualsFloat(t, 1.0f, _tolerance))
            {
                t = 1.0f;
            }

            return t;
        }

        /// <summary>
        /// Add parameter t to the parametricList.
        /// </summary>
        /// <param name="parametricList">Destination list to be stored the parameter t</param>
        /// <param name="t">Parameter</param>
        /// <param name="polylineIndex">The polyline index</param>
        /// <param name="polylinePointsList">The polyline list</param>
        private static void AddParameter(
            IList<PolylineParameter> parametricList,
            float t,
            int polylineIndex, List<IxtadorPoint> polylinePointsList)
        {
            // Adds a trim-polyline parameter. Counting is per segment, so hits on different
            // segments never suppress one another. An end value of 0 or 1 is deduplicated so that
            // a boundary crossing exactly at a vertex is not stored once for every segment that
            // reports it.
            bool tIsAlmost0 = false;
            bool tIsAlmost1 = false;
            int countAlmostZero = 0;
            int countAlmostOne = 0;

            // Repeated parameters at the vertex are removed
            // 0.0 is added when at almost 0.0
            // 1.0 is added when at almost 1.0
            for (int i = 0; i < parametricList.Count; i++)
            {
                // Only entries on the same segment as polylineIndex are counted.
                if (polylineIndex == parametricList[i].Index)
                {
                    if (parametricList[i].T == 0.0)
                    {
                        countAlmostZero++;
                    }

                    if (parametricList[i].T == 1.0)
                    {
                        countAlmostOne++;
                    }
                }
            }

            // The first segment (index 0) may hold two 0s and the last open segment (index Count -
            // 2) may hold two 1s; every other segment holds at most one of each. A closing segment
            // of a closed polyline has index Count - 1, so it falls under the one-copy rule.
            if (countAlmostZero < 2 && polylineIndex == 0)
            {
                tIsAlmost0 = true;
            }
            else if (countAlmostZero < 1)
            {
                tIsAlmost0 = true;
            }

            if (countAlmostOne < 2 && polylineIndex == polylinePointsList.Count - 2)
            {
                tIsAlmost1 = true;
            }
            else if (countAlmostOne < 1)
            {
                tIsAlmost1 = true;
            }

            // t is between 1 and 0
            if (t == 0.0f)
            {
                // If can't find between 0 and 1,
                // Put 0.0
                if (tIsAlmost0)
                {
                    PolylineParameter input = new PolylineParameter();
                    input.T = t;

                    input.Index = polylineIndex;
                    parametricList.Add(input);
                }
            }
            else if (t == 1.0f)
            {
                // If can't find between 0 and 1,
                // Put 1.0
                if (tIsAlmost1)
                {
                    PolylineParameter input = new PolylineParameter();
                    input.T = t;

                    input.Index = polylineIndex;
                    parametricList.Add(input);
                }
            }
            else if (t > 0.0f && t < 1.0f)
            {
                PolylineParameter input = new PolylineParameter();
                input.T = t;

                input.Index = polylineIndex;
                parametricList.Add(input);
            }
        }

        /// <summary>
        /// Add angle t to the thetaList.
        /// </summary>
        /// <param name="parametricList">Destination list to be stored the angle t</param>
        /// <param name="t">Angle on the arc</param>
        /// <param name="arc">The arc the angle belongs to</param>
        private static void AddParameter(IList<float> parametricList, float t, IxtadorEllipticalArc arc)
        {
            // Adds an angle on the trim arc. Every stored angle is unwrapped into the arc's own
            // sweep range, starting at thetaStart and running towards thetaEnd, so that callers
            // can order and compare the angles along the arc.
            bool tIsAlmost0 = false;
            bool tIsAlmost1 = false;
            int countAlmostZero = 0;
            int countAlmostOne = 0;

            double theta = MathUtil.GetAngleInZeroTo2PI(t);

            // thetaStart is normalized to [0, 2π). thetaEnd is then moved by whole turns until it
            // lies on the sweep side of thetaStart: above it for a positive sweep, and at or below
            // it for a negative one. For example, a start of 5.5 rad with a sweep of 1.0 gives an
            // end of 6.5, which is left as it is because it already lies above the start.
            float thetaStart = (float)MathUtil.GetAngleInZeroTo2PI(arc.StartAngle);
            float thetaEnd = thetaStart + arc.SweepAngle;

            // Sweep angle is bigger than 0
            if (arc.SweepAngle > 0)
            {
                // The loop body is empty; each pass only adds one full turn to thetaEnd.
                for (; thetaEnd < thetaStart; thetaEnd += 6.2831855f)
                {
                    // Do nothing
                }
            }
            else
            {
                while (thetaEnd > thetaStart)
                {
                    thetaEnd -= 6.2831855f;
                }
            }

            // These are exact comparisons against the computed end angles. An end angle appears in
            // the list only when it was added through the branches below, which store thetaStart
            // and thetaEnd themselves.
            for (int i = 0; i < parametricList.Count; i++)
            {
                if (parametricList[i] == thetaStart)
                {
                    countAlmostZero++;
                }

                if (parametricList[i] == thetaEnd)
                {
                    countAlmostOne++;
                }
            }

            // theta is thetaEnd
            if (countAlmostOne < 2)
            {
                tIsAlmost1 = true;
            }

            // theta is thetaStart
            if (countAlmostZero < 2)
            {
                tIsAlmost0 = true;
            }

            // The end test uses the raw t with tolerance _tolerance. A match stores the exact end angle,
            // not t, so that repeated end hits are equal and get counted above.
            if (IxtadorMath.EqualsFloat(t, thetaStart, _tolerance))
            {
                if (tIsAlmost0)
                {
                    parametricList.Add(thetaStart);
                }
            }
            else if (IxtadorMath.EqualsFloat(t, thetaEnd, _tolerance))
            {
                if (tIsAlmost1)
                {
                    parametricList.Add(thetaEnd);
                }
            }
            else
            {
                // theta > thetaStart
                if (arc.SweepAngle >= 0)
                {
                    // An interior angle is shifted by whole turns onto the sweep side of
                    // thetaStart. For example, with thetaStart = 5.5 and a positive sweep, theta =
                    // 0.2 becomes 0.2 + 2π ≈ 6.483. For a negative sweep it is shifted down until
                    // it is no greater than thetaStart.
                    for (; theta < thetaStart; theta += 6.283185307179586)
                    {
                        // Do nothing
                    }

                    parametricList.Add((float)theta);
                }
                else
                {
                    while (theta > thetaStart)
                    {
                        theta -= 6.283185307179586;
                    }

                    parametricList.Add((float)theta);
                }
            }
        }

        /// <summary>
        /// Adds the parameter t of a bezier segment to the parametricList.
        /// </summary>
        /// <param name="parametricList">Destination list to be stored the t value</param>
        /// <param name="t">Parameter</param>
        /// <param name="segmentIndex">Index of the bezier segment</param>
        /// <param name="lastSegmentIndex">Index of the last bezier segment</param>
        private static void AddParameter(IList<BezierParameter> parametricList, float t, int segmentIndex, int lastSegmentIndex)
        {
            // Adds a parameter on a trim Bezier segment. Here the snapping to 0 or 1 is done
            // inline with tolerance _tolerance instead of through BoundParameter. Deduplication is per
            // SegmentIndex: segment 0 may hold two 0s and the last segment may hold two 1s, while
            // every other segment holds at most one of each.
            bool tIsAlmost0 = false;
            bool tIsAlmost1 = false;
            int countAlmostZero = 0;
            int countAlmostOne = 0;
            // A single new instance is filled and added in each branch that adds.
            BezierParameter temp = new BezierParameter();

            for (int i = 0; i < parametricList.Count; i++)
            {
                if (segmentIndex == parametricList[i].Segment)
                {
                    if (parametricList[i].U == 0.0)
                    {
                        countAlmostZero++;
                    }

                    if (parametricList[i].U == 1.0)
                    {
                        countAlmostOne++;
                    }
                }
            }

            // 0 is almost equal to t.
            if (countAlmostZero < 2 && segmentIndex == 0)
            {
                tIsAlmost0 = true;
            }
            else if (countAlmostZero < 1)
            {
                tIsAlmost0 = true;
            }

            // 1 is almost equal to t.
            if (countAlmostOne < 2 && segmentIndex == lastSegmentIndex)
            {
                tIsAlmost1 = true;
            }
            else if (countAlmostOne < 1)
            {
                tIsAlmost1 = true;
            }

            // t is between 0 and 1
            if (t >= -_tolerance && t <= _tolerance)
            {
                if (tIsAlmost0)
                {
                    temp.U = 0.0;
                    temp.Segment = segmentIndex;
                    parametricList.Add(temp);
                }
            }
            else if (t >= (1 - _tolerance) && t <= (1 + _tolerance))
            {
                if (tIsAlmost1)
                {
                    temp.U = 1.0;
                    temp.Segment = segmentIndex;
                    parametricList.Add(temp);
                }
            }
            else if (t > 0 && t < 1)
            {
                temp.U = t;
                temp.Segment = segmentIndex;
                parametricList.Add(temp);
            }
        }

        /// <summary>
        /// Adds the parameter alpha of the line to the parametricList
        /// when the point lies within the arc.
        /// </summary>
        /// <param name="parametricList">Destination list to be stored the parameter.</param>
        /// <param name="boundaryLine">The line</param>
        /// <param name="boundaryArcOriginal">The boundary arc, entity of intersection</param>
        /// <param name="alpha">Parameter on the line</param>
        private static void AddParameter(IList<float> parametricList, IxtadorLine boundaryLine, IxtadorEllipticalArc boundaryArcOriginal, float alpha)
        {
            // Keeps a line hit found against the full ellipse only if the hit point also lies on
            // the arc's angular span. The point is rebuilt from alpha, then mapped to unit-circle
            // coordinates by dividing the x offset by radiusA and the y offset by radiusB. Its
            // angle is then checked against StartAngle and SweepAngle. The arc is expected to be
            // unrotated already, because the mapping uses no rotation.
            float radiusA = boundaryArcOriginal.MajorLength;
            // radiusB is derived from the ratio. For example, RadiusA = 10 with Ratio = 0.5 gives
            // radiusB = 5.
            float radiusB = boundaryArcOriginal.Ratio * radiusA;
            IxtadorPoint center = boundaryArcOriginal.CenterPoint;

            double c2c4;

            c2c4 = ((alpha * (boundaryLine.EndPoint.X - boundaryLine.StartPoint.X))
                + (boundaryLine.StartPoint.X - center.X))
                / radiusA;

            if (IxtadorMath.EqualsFloat(
                (float)IxtadorMath.StandardizeAngle(
                ((alpha * (boundaryLine.EndPoint.Y - boundaryLine.StartPoint.Y))
                + (boundaryLine.StartPoint.Y - center.Y)) / radiusB, c2c4),
                boundaryArcOriginal.StartAngle,
                boundaryArcOriginal.SweepAngle,
                _tolerance))
            {
                AddParameter(parametricList, (double)alpha);
            }
        }

        /// <summary>
        /// Finds the intersection of a line and a bezier segment of a trimmed bezier path.
        /// </summary>
        /// <param name="lineStart">Start point of the line</param>
        /// <param name="lineEnd">End point of the line</param>
        /// <param name="p0">Control point 0 of the bezier segment</param>
        /// <param name="p1">Control point 1 of the bezier segment</param>
        /// <param name="p2">Control point 2 of the bezier segment</param>
        /// <param name="p3">Control point 3 of the bezier segment</param>
        /// <param name="segmentIndex">Index of the bezier segment</param>
        /// <param name="lastSegmentIndex">Index of the last bezier segment</param>
        /// <param name="parametricList">Destination list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint lineStart,
            IxtadorPoint lineEnd,
            IxtadorPoint p0,
            IxtadorPoint p1,
            IxtadorPoint p2,
            IxtadorPoint p3,
            int segmentIndex,
            int lastSegmentIndex,
            IList<BezierParameter> parametricList)
        {
            // Finds hits between a boundary line and one trim Bezier segment, and stores the
            // Bezier parameter u. The line parameter alpha is used only to reject hits that lie
            // outside the finite line.
            float x1 = lineStart.X;
            float y1 = lineStart.Y;
            float x2 = lineEnd.X;
            float bm = lineEnd.Y - y1;
            float bx = x2 - x1;

            List<float> intersectionCandidates = new List<float>();

            BezierUtil.FindBezierLineIntersection(
                lineStart, lineEnd, p0, p1, p2, p3, intersectionCandidates);

            for (int count = 0; count < intersectionCandidates.Count; count++)
            {
                float uvalue = intersectionCandidates[count];

                // u is accepted with a margin of _tolerance on each side. AddParameter then snaps it to
                // 0 or 1 or drops it.
                if (uvalue >= (0 - _tolerance))
                {
                    if (uvalue <= (1 + _tolerance))
                    {
                        float alpha = 0;

                        // alpha is the hit's offset along the line divided by the line's extent.
                        // The x extent is used unless the line is nearly vertical, in which case
                        // the y extent is used. For example, a line from x = 2 to x = 6 with the
                        // Bezier point at x = 5 gives alpha = (5 - 2) / 4 = 0.75.
                        if (!(bx >= 0 - _tolerance && bx <= 0 + _tolerance))
                        {
                            alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.X
                                + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.X
                                + 3 * uvalue * uvalue * (1 - uvalue) * p2.X
                                + uvalue * uvalue * uvalue * p3.X - x1) / bx;
                        }
                        else if (!(bm >= 0 - _tolerance && bm <= 0 + _tolerance))
                        {
                            alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.Y
                                + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.Y
                                + 3 * uvalue * uvalue * (1 - uvalue) * p2.Y
                                + uvalue * uvalue * uvalue * p3.Y - y1) / bm;
                        }

                        if (alpha >= 0 - _tolerance && alpha <= 1 + _tolerance)
                        {
                            AddParameter(parametricList, uvalue, segmentIndex, lastSegmentIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersection of a bezier segment and an elliptical arc
        /// which is centered at the origin without rotation.
        /// </summary>
        /// <param name="p0">Control point 0 of the bezier segment</param>
        /// <param name="p1">Control point 1 of the bezier segment</param>
        /// <param name="p2">Control point 2 of the bezier segment</param>
        /// <param name="p3">Control point 3 of the bezier segment</param>
        /// <param name="segmentIndex">Index of the bezier segment</param>
        /// <param name="lastSegmentIndex">Index of the last bezier segment</param>
        /// <param name="arc">The boundary arc</param>
        /// <param name="parametricList">Destination list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint p0,
            IxtadorPoint p1,
            IxtadorPoint p2,
            IxtadorPoint p3,
            int segmentIndex,
            int lastSegmentIndex,
            IxtadorEllipticalArc arc,
            IList<BezierParameter> parametricList)
        {
            // Stores Bezier parameters where a trim segment meets a boundary arc. The arc must
            // already be centered at the origin and unrotated, because the angle below is read
            // straight from the curve point without any offset.
            float radiusA = arc.MajorLength;
            float radiusB = arc.Ratio * radiusA;
            float tol = 1.0E-06f;

            List<float> intersectionCandidates = new List<float>();

            BezierUtil.FindBezierArcIntersection(p0, p1, p2, p3, arc, intersectionCandidates);

            for (int count = 0; count < intersectionCandidates.Count; count++)
            {
                float uvalue = intersectionCandidates[count];

                if (uvalue >= 0 && uvalue <= 1)
                {
                    float oneMinusU = 1 - uvalue;

                    float x = oneMinusU * oneMinusU * oneMinusU * p0.X
                        + 3 * uvalue * oneMinusU * oneMinusU * p1.X
                        + 3 * uvalue * uvalue * oneMinusU * p2.X
                        + uvalue * uvalue * uvalue * p3.X;

                    float y = oneMinusU * oneMinusU * oneMinusU * p0.Y
                        + 3 * uvalue * oneMinusU * oneMinusU * p1.Y
                        + 3 * uvalue * uvalue * oneMinusU * p2.Y
                        + uvalue * uvalue * uvalue * p3.Y;

                    // StandardizeAngle receives (y * radiusA, x * radiusB). This is proportional
                    // to (y / radiusB, x / radiusA), so it gives the ellipse's parametric angle of
                    // the point, not its polar angle.
                    if (IxtadorMath.EqualsFloat(
                        (float)IxtadorMath.StandardizeAngle(y * radiusA, x * radiusB),
                        arc.StartAngle,
                        arc.SweepAngle,
                        tol))
                    {
                        AddParameter(parametricList, uvalue, segmentIndex, lastSegmentIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersection of an elliptical arc, which is centered at the origin
        /// without rotation, and a bezier segment.
        /// </summary>
        /// <param name="p0">Control point 0 of the bezier segment</param>
        /// <param name="p1">Control point 1 of the bezier segment</param>
        /// <param name="p2">Control point 2 of the bezier segment</param>
        /// <param name="p3">Control point 3 of the bezier segment</param>
        /// <param name="arc">The trimmed arc</param>
        /// <param name="thetaList">Destination list to be stored the angles</param>
        private static void FindPointOfIntersection(
            IxtadorPoint p0,
            IxtadorPoint p1,
            IxtadorPoint p2,
            IxtadorPoint p3,
            IxtadorEllipticalArc arc,
            IList<float> thetaList)
        {
            // This is the arc-side counterpart of the method above: the trim arc is at the origin
            // and unrotated, and each hit is stored as an angle on the arc instead of a Bezier
            // parameter.
            float radiusA = arc.MajorLength;
            float radiusB = arc.Ratio * radiusA;
            float tol = 1.0E-06f;

            List<float> intersectionCandidates = new List<float>();

            BezierUtil.FindBezierArcIntersection(p0, p1, p2, p3, arc, intersectionCandidates);

            for (int count = 0; count < intersectionCandidates.Count; count++)
            {
                float uvalue = intersectionCandidates[count];

                if (uvalue >= 0 && uvalue <= 1)
                {
                    float oneMinusU = 1 - uvalue;

                    float x = oneMinusU * oneMinusU * oneMinusU * p0.X
                        + 3 * uvalue * oneMinusU * oneMinusU * p1.X
                        + 3 * uvalue * uvalue * oneMinusU * p2.X
                        + uvalue * uvalue * uvalue * p3.X;

                    float y = oneMinusU * oneMinusU * oneMinusU * p0.Y
                        + 3 * uvalue * oneMinusU * oneMinusU * p1.Y
                        + 3 * uvalue * uvalue * oneMinusU * p2.Y
                        + uvalue * uvalue * uvalue * p3.Y;

                    float theta = (float)IxtadorMath.StandardizeAngle(y * radiusA, x * radiusB);

                    // A hit is stored only when its angle falls within the arc's span. It is
                    // normalized to [0, 2π) before AddParameter unwraps it into the sweep range.
                    if (IxtadorMath.EqualsFloat(theta, arc.StartAngle, arc.SweepAngle, tol))
                    {
                        float adjustedTheta = MathUtil.GetAngleInZeroTo2PI(theta);
                        AddParameter(thetaList, adjustedTheta, arc);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersection of a trimmed line and a bezier segment.
        /// </summary>
        /// <param name="lineStart">Start point of the line</param>
        /// <param name="lineEnd">End point of the line</param>
        /// <param name="p0">Control point 0 of the bezier segment</param>
        /// <param name="p1">Control point 1 of the bezier segment</param>
        /// <param name="p2">Control point 2 of the bezier segment</param>
        /// <param name="p3">Control point 3 of the bezier segment</param>
        /// <param name="parametricList">Destination list to be stored the point paramter list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint lineStart,
            IxtadorPoint lineEnd,
            IxtadorPoint p0,
            IxtadorPoint p1,
            IxtadorPoint p2,
            IxtadorPoint p3,
            IList<float> parametricList)
        {
            // Stores the trim-line parameter alpha where a boundary Bezier segment crosses the
            // line. Here u decides whether the point is on the finite segment, and alpha is the
            // value that is kept.
            float x1 = lineStart.X;
            float y1 = lineStart.Y;
            float x2 = lineEnd.X;

            float bm = lineEnd.Y - y1;
            float bx = x2 - x1;

            List<float> intersectionCandidates = new List<float>();

            BezierUtil.FindBezierLineIntersection(
                lineStart, lineEnd, p0, p1, p2, p3, intersectionCandidates);

            for (int count = 0; count < intersectionCandidates.Count; count++)
            {
                float uvalue = intersectionCandidates[count];

                if ((uvalue >= (0 - _tolerance)) && (uvalue <= (1 + _tolerance)))
                {
                    float alpha = 0;

                    // This uses exact tests against zero, whereas the segment-index overload tests
                    // against _tolerance. When both extents are zero, alpha stays 0.
                    if (bx != 0)
                    {
                        alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.X
                            + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.X
                            + 3 * uvalue * uvalue * (1 - uvalue) * p2.X
                            + uvalue * uvalue * uvalue * p3.X - x1) / bx;
                    }
                    else if (bm != 0)
                    {
                        alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.Y
                            + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.Y
                            + 3 * uvalue * uvalue * (1 - uvalue) * p2.Y
                            + uvalue * uvalue * uvalue * p3.Y - y1) / bm;
                    }

                    if ((alpha >= (0 - _tolerance)) && (alpha <= (1 + _tolerance)))
                    {
                        // alpha is snapped before the add, because AddParameter compares against 0
                        // and 1 exactly.
                        alpha = BoundParameter(alpha);
                        AddParameter(parametricList, (double)alpha);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersection of two bezier segments.
        /// The parameter on the trimmed segment is stored.
        /// </summary>
        /// <param name="trimP0">Control point 0 of the trimmed segment</param>
        /// <param name="trimP1">Control point 1 of the trimmed segment</param>
        /// <param name="trimP2">Control point 2 of the trimmed segment</param>
        /// <param name="trimP3">Control point 3 of the trimmed segment</param>
        /// <param name="boundaryP0">Control point 0 of the boundary segment</param>
        /// <param name="boundaryP1">Control point 1 of the boundary segment</param>
        /// <param name="boundaryP2">Control point 2 of the boundary segment</param>
        /// <param name="boundaryP3">Control point 3 of the boundary segment</param>
        /// <param name="parametricList">Destination list to be stored the point parameter list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint trimP0,
            IxtadorPoint trimP1,
            IxtadorPoint trimP2,
            IxtadorPoint trimP3,
            IxtadorPoint boundaryP0,
            IxtadorPoint boundaryP1,
            IxtadorPoint boundaryP2,
            IxtadorPoint boundaryP3,
            IList<BezierParameter> parametricList)
        {
            // Polynomial coefficients of the trimmed segment
            float ax1 = -trimP0.X + 3f * trimP1.X - 3f * trimP2.X + trimP3.X;
            // Power-basis coefficients of the cubic: P(t) = a t³ + b t² + c t + d. They come from
            // expanding the Bernstein form of p0 to p3.
            float bx1 = 3f * trimP0.X - 6f * trimP1.X + 3f * trimP2.X;
            float cx1 = -3f * trimP0.X + 3f * trimP1.X;
            float dx1 = trimP0.X;
            float dy1 = trimP0.Y;
            float ay1 = -trimP0.Y + 3f * trimP1.Y - 3f * trimP2.Y + trimP3.Y;
            float by1 = 3f * trimP0.Y - 6f * trimP1.Y + 3f * trimP2.Y;
            float cy1 = -3f * trimP0.Y + 3f * trimP1.Y;

            // Polynomial coefficients of the boundary segment
            float ax2 = -boundaryP0.X + 3f * boundaryP1.X - 3f * boundaryP2.X + boundaryP3.X;
            float bx2 = 3f * boundaryP0.X - 6f * boundaryP1.X + 3f * boundaryP2.X;
            float cx2 = -3f * boundaryP0.X + 3f * boundaryP1.X;
            float dx2 = boundaryP0.X;
            float dy2 = boundaryP0.Y;
            float ay2 = -boundaryP0.Y + 3f * boundaryP1.Y - 3f * boundaryP2.Y + boundaryP3.Y;
            float by2 = 3f * boundaryP0.Y - 6f * boundaryP1.Y + 3f * boundaryP2.Y;
            float cy2 = -3f * boundaryP0.Y + 3f * boundaryP1.Y;

            // deltaX is the x offset between the two segment starts. It enters the shift term
            // below.
            float deltaX = dx1 - dx2;

            // Cubic in the trim parameter: ca * t^3 + cb * t^2 + cc * t + cd
            float ca = ax1 * ay2 - ay1 * ax2;
            float cb = bx1 * ay2 - by1 * ax2;
            float cc = cx1 * ay2 - cy1 * ax2;
            float cd = (dx1 - dx2) * ay2 - (dy1 - dy2) * ax2;

            // Quadratic in the boundary parameter: qa * s^2 + qb * s + cubic(t) = 0
            float qa = by2 * ax2 - bx2 * ay2;
            float qb = cy2 * ax2 - cx2 * ay2;

            float negBoundaryAx = -ax2;
            float termY = 3f * ax2 * qb - 2f * bx2 * qa;
            float termZ = -3f * ax2 * qb * qb + 4f * qa * bx2 * qb - 4f * qa * qa * cx2;
            float scaledTermY = 8f * qa * termY;
            float termZY = 2f * termZ * negBoundaryAx - termY * termY;

            float cubeFactor = -64f * ax2 * ax2 * qa * qa * qa;
            float squareFactor = 48f * ax2 * ax2 * qb * qb * qa * qa + 16f * termZY * qa * qa;
            float shiftTerm = 8f * qa * qa * qa * deltaX + ax2 * qb * qb * qb - 2f * qa * bx2 * qb * qb + 4f * qa * qa * cx2 * qb;
            float linearFactor = -12f * ax2 * ax2 * qb * qb * qb * qb * qa - 8f * termZY * qa * qb * qb - 4f * qa * termZ * termZ + 8f * qa * termY * shiftTerm;

            // c9 to c0 are the coefficients of a degree-9 polynomial in t, built by a further
            // elimination of s. A real root of it is a candidate trim parameter.
            float c9 = cubeFactor * ca * ca * ca;

            float c8 = 3f * cubeFactor * ca * ca * cb;

            float c7 = 3f * cubeFactor * ca * cb * cb + 3f * cubeFactor * ca * ca * cc;

            float c6 = cubeFactor * cb * cb * cb
                + 3f * cubeFactor * ca * ca * cd
                + 6f * cubeFactor * ca * cb * cc
                + squareFactor * ca * ca
                - 64f * qa * qa * qa * qa * qa * qa * ax1 * ax1
                + 8f * scaledTermY * qa * qa * qa * ax1 * ca;

            float c5 = 6f * cubeFactor * ca * cb * cd
                + 3f * cubeFactor * cb * cb * cc
                + 3f * cubeFactor * ca * cc * cc
                + 2f * squareFactor * ca * cb
                - 128f * qa * qa * qa * qa * qa * qa * ax1 * bx1
                + 8f * scaledTermY * qa * qa * qa * ax1 * cb
                + 8f * scaledTermY * qa * qa * qa * bx1 * ca;

            float c4 = 3f * cubeFactor * cb * cb * cd
                + 6f * cubeFactor * ca * cc * cd
                + 3f * cubeFactor * cb * cc * cc
                + squareFactor * cb * cb
                + 2f * squareFactor * ca * cc
                - 128f * qa * qa * qa * qa * qa * qa * ax1 * cx1
                - 64f * qa * qa * qa * qa * qa * qa * bx1 * bx1
                + 8f * scaledTermY * qa * qa * qa * ax1 * cc
                + 8f * scaledTermY * qa * qa * qa * bx1 * cb
                + 8f * scaledTermY * qa * qa * qa * cx1 * ca;

            float c3 = 3f * cubeFactor * ca * cd * cd
                + 6f * cubeFactor * cb * cc * cd
                + cubeFactor * cc * cc * cc
                + 2f * squareFactor * ca * cd
                + 2f * squareFactor * cb * cc
                + linearFactor * ca
                + 8f * qa * qa * qa * ax1 * (-2f * qb * qb * termY - 2f * shiftTerm)
                - 128f * qa * qa * qa * qa * qa * qa * bx1 * cx1
                + 8f * scaledTermY * qa * qa * qa * ax1 * cd
                + 8f * scaledTermY * qa * qa * qa * bx1 * cc
                + 8f * scaledTermY * qa * qa * qa * cx1 * cb;

            float c2 = 3f * cubeFactor * cb * cd * cd
                + 3f * cubeFactor * cc * cc * cd
                + 2f * squareFactor * cb * cd
                + squareFactor * cc * cc
                + linearFactor * cb
                + 8f * qa * qa * qa * bx1 * (-2f * qb * qb * termY - 2f * shiftTerm)
                - 64f * qa * qa * qa * qa * qa * qa * cx1 * cx1
                + 8f * scaledTermY * qa * qa * qa * bx1 * cd
                + 8f * scaledTermY * qa * qa * qa * cx1 * cc;

            float c1 = 3f * cubeFactor * cc * cd * cd
                + 2f * squareFactor * cc * cd
                + linearFactor * cc
                + 8f * qa * qa * qa * cx1 * (-2f * qb * qb * termY - 2f * shiftTerm)
                + 8f * scaledTermY * qa * qa * qa * cx1 * cd;

            float c0 = cubeFactor * cd * cd
                + squareFactor * cd * cd
                + linearFactor * cd
                + (qb * qb * (ax2 * ax2 * qb * qb * qb * qb + termZY * qb * qb + termZ * termZ)
                - shiftTerm * shiftTerm
                + -2f * qb * qb * termY * shiftTerm);

            double[] coefficientsArray = new double[] { c9, c8, c7, c6, c5, c4, c3, c2, c1, c0 };

            // c9 is not part of this test. When every one of the other coefficients is exactly
            // zero, the solve is skipped and nothing is added.
            if (c8 != 0f || c7 != 0f || c6 != 0f || c5 != 0f || c4 != 0f
                || c3 != 0f || c2 != 0f || c1 != 0f || c0 != 0f)
            {
                ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

                for (int i = 0; i < roots.Length; i++)
                {
                    // Only roots with an imaginary part of exactly zero are used.
                    if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                    {
                        float valve = (float)ComplexNumber.GetRe(ref roots[i]);

                        float cubicValue = ca * valve * valve * valve + cb * valve * valve + cc * valve + cd;

                        // The negative of the square root of (qb² - 4 qa cubic(t)) below is never
                        // taken. A negative discriminant produces whatever SquareRoot returns for
                        // it.
                        float discriminantRoot = (float)Math.Sqrt(qb * qb - 4f * qa * cubicValue);

                        if (valve >= (0 - _tolerance) && valve <= (1 + _tolerance))
                        {
                            // t is kept if either root for s lies in [0, 1] (within _tolerance), that
                            // is, if the point also lies on the boundary segment. The larger root
                            // is tried first, and the smaller one only if the larger root misses.
                            float ss = (-qb + discriminantRoot) / (2f * qa);
                            if (ss >= (0 - _tolerance) && ss <= (1 + _tolerance))
                            {
                                // The segment index is always passed as 0 here, and the caller
                                // then overwrites SegmentIndex. Because both indices are 0, this
                                // call allows up to two 0s and two 1s per call list.
                                AddParameter(parametricList, valve, 0, 0);
                            }
                            else
                            {
                                float sl = (-qb - discriminantRoot) / (2f * qa);

                                if (sl >= (0 - _tolerance) && sl <= (1 + _tolerance))
                                {
                                    AddParameter(parametricList, valve, 0, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the intersection of a polyline segment and a bezier path.
        /// </summary>
        /// <param name="lineStart">Start point of the polyline segment</param>
        /// <param name="lineEnd">End point of the polyline segment</param>
        /// <param name="bezierPath">The boundary bezier path</param>
        /// <param name="polylineIndex">Polyline Index.</param>
        /// <param name="polylinePointsList">The polyline list</param>
        /// <param name="parametricList">Destination list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint lineStart,
            IxtadorPoint lineEnd,
            IxtadorBezierPath bezierPath,
            int polylineIndex,
            List<IxtadorPoint> polylinePointsList,
            IList<PolylineParameter> parametricList)
        {
            // Runs the polyline segment against each cubic segment of the path. The points are
            // read as p0, p1, p2, p3, p3 = next p0, and so on, so a path with n segments has 3n +
            // 1 points. With fewer than 4 points, nothing is done.
            IList<IxtadorPoint> bezierPointsList = bezierPath.Points;

            if (bezierPointsList.Count > 3)
            {
                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    FindPointOfIntersection(
                        lineStart,
                        lineEnd,
                        bezierPointsList[count],
                        bezierPointsList[count + 1],
                        bezierPointsList[count + 2],
                        bezierPointsList[count + 3],
                        polylineIndex,
                        polylinePointsList,
                        parametricList);
                }
            }
        }

        /// <summary>
        /// Finds the intersection of a polyline segment and a bezier segment.
        /// </summary>
        /// <param name="lineStart">Start point of the polyline segment</param>
        /// <param name="lineEnd">End point of the polyline segment</param>
        /// <param name="p0">Control point 0 of the bezier segment</param>
        /// <param name="p1">Control point 1 of the bezier segment</param>
        /// <param name="p2">Control point 2 of the bezier segment</param>
        /// <param name="p3">Control point 3 of the bezier segment</param>
        /// <param name="p">Polyline Index.</param>
        /// <param name="polylinePointsList">The polyline list</param>
        /// <param name="parametricList">Destination list</param>
        private static void FindPointOfIntersection(
            IxtadorPoint lineStart,
            IxtadorPoint lineEnd,
            IxtadorPoint p0,
            IxtadorPoint p1,
            IxtadorPoint p2,
            IxtadorPoint p3,
            int p,
            List<IxtadorPoint> polylinePointsList,
            IList<PolylineParameter> parametricList)
        {
            // This matches the line overload above, except that the stored parameter is alpha on
            // polyline segment p, deduplicated per segment through the polyline AddParameter.
            float x1 = lineStart.X;
            float y1 = lineStart.Y;
            float x2 = lineEnd.X;

            float bm = lineEnd.Y - y1;
            float bx = x2 - x1;

            List<float> intersectionCandidates = new List<float>();

            BezierUtil.FindBezierLineIntersection(lineStart, lineEnd, p0, p1, p2, p3, intersectionCandidates);

            for (int count = 0; count < intersectionCandidates.Count; count++)
            {
                float uvalue = intersectionCandidates[count];

                if (uvalue >= (0 - _tolerance))
                {
                    if (uvalue <= (1 + _tolerance))
                    {
                        float alpha = 0;

                        if (bx != 0)
                        {
                            alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.X
                                + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.X
                                + 3 * uvalue * uvalue * (1 - uvalue) * p2.X
                                + uvalue * uvalue * uvalue * p3.X - x1) / bx;
                        }
                        else if (bm != 0)
                        {
                            alpha = ((1 - uvalue) * (1 - uvalue) * (1 - uvalue) * p0.Y
                                + 3 * uvalue * (1 - uvalue) * (1 - uvalue) * p1.Y
                                + 3 * uvalue * uvalue * (1 - uvalue) * p2.Y
                                + uvalue * uvalue * uvalue * p3.Y - y1) / bm;
                        }

                        if (alpha >= (0 - _tolerance) && alpha <= (1 + _tolerance))
                        {
                            alpha = BoundParameter(alpha);
                            AddParameter(parametricList, alpha, p, polylinePointsList);
                        }
                    }
                }
            }
        }

        #endregion privateMethod

        #region publicMethod

        // *****************************************************************
        // Line AND
        // *****************************************************************

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between two lines.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimLine">This is trimeed Line.</param>
        /// <param name="boundaryLine">This is a boundary Line.</param>
        /// <param name="tList">This is the result list of intersection t parameters.</param>
        public static void LineLineIntersection(IxtadorLine trimLine, IxtadorLine boundaryLine, IList<float> tList)
        {
            // A line is never intersected with itself; without this check it would report a hit
            // along its whole length. Only reference identity is checked, so an equal but separate
            // line is still processed.
            if (!ReferenceEquals(trimLine, boundaryLine))
            {
                float t1Value = 0;
                float t2Value = 0;

                IxtadorPoint intersectPoint = LineEquation.Intersection(
                    trimLine.StartPoint,
                    trimLine.EndPoint,
                    boundaryLine.StartPoint,
                    boundaryLine.EndPoint);

                // A null result means no single intersection point, for example when the lines are
                // parallel. In that case nothing is added.
                if ((object)intersectPoint != null)
                {
                    t1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                        trimLine.StartPoint,
                        trimLine.EndPoint);

                    t2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                        boundaryLine.StartPoint,
                        boundaryLine.EndPoint);

                    // The hit must lie on both finite segments, within a margin of _tolerance. Only the
                    // trim-line parameter t1 is stored.
                    if (t1Value >= (0 - _tolerance) && t1Value <= (1 + _tolerance))
                    {
                        if (t2Value >= (0 - _tolerance) && t2Value <= (1 + _tolerance))
                        {
                            t1Value = BoundParameter(t1Value);
                            AddParameter(tList, (double)t1Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a line and a polyline.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// 
        /// </summary>
        /// <param name="trimLine">This is trimeed Line.</param>
        /// <param name="boundaryPolyline">This is boundary Polyline.</param>
        /// <param name="tList">This is the result list of intersection t parameters.</param>
        public static void LinePolylineIntersection(IxtadorLine trimLine, IxtadorPolyline boundaryPolyline, IList<float> tList)
        {
            // Tests every segment of the boundary polyline. Zero-length segments are skipped,
            // since they have no direction.
            List<IxtadorPoint> polylinePointsList = boundaryPolyline.Points;

            if (polylinePointsList.Count > 1)
            {
                for (int count = 1; count < polylinePointsList.Count; count++)
                {
                    if (polylinePointsList[count].EqualPoint(polylinePointsList[count - 1]) == false)
                    {
                        double t1Value = 0;
                        double t2Value = 0;

                        IxtadorPoint intersectPoint = LineEquation.Intersection(
                            trimLine.StartPoint,
                            trimLine.EndPoint,
                            polylinePointsList[count - 1],
                            polylinePointsList[count]);

                        if ((object)intersectPoint != null)
                        {
                            t1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                trimLine.StartPoint,
                                trimLine.EndPoint);

                            t2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                polylinePointsList[count - 1],
                                polylinePointsList[count]);

                            if (t1Value >= (0 - _tolerance) && t1Value <= (1 + _tolerance))
                            {
                                if (t2Value >= (0 - _tolerance) && t2Value <= (1 + _tolerance))
                                {
                                    t1Value = BoundParameter((float)t1Value);

                                    // The round trip through float mirrors BoundParameter's float
                                    // precision, so the exact 0 and 1 tests in AddParameter see
                                    // the snapped value.
                                    AddParameter(tList, (double)(float)t1Value);
                                }
                            }
                        }
                    }
                }

                // A closed polyline has an extra closing segment from the last point back to the
                // first. It is skipped when those two points coincide.
                if (boundaryPolyline.IsClosed)
                {
                    double lastT1Value = 0;
                    double lastT2Value = 0;
                    int count = polylinePointsList.Count;

                    if (polylinePointsList[0].EqualPoint(polylinePointsList[count - 1]) == false)
                    {
                        IxtadorPoint intersectPoint = LineEquation.Intersection(
                            trimLine.StartPoint,
                            trimLine.EndPoint,
                            polylinePointsList[count - 1],
                            polylinePointsList[0]);

                        if ((object)intersectPoint != null)
                        {
                            lastT1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                trimLine.StartPoint,
                                trimLine.EndPoint);

                            lastT2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                polylinePointsList[count - 1],
                                polylinePointsList[0]);

                            if (lastT1Value >= (0 - _tolerance) && lastT1Value <= (1 + _tolerance))
                            {
                                if (lastT2Value >= (0 - _tolerance) && lastT2Value <= (1 + _tolerance))
                                {
                                    lastT1Value = BoundParameter((float)lastT1Value);
                                    AddParameter(tList, (double)(float)lastT1Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a line and an elliptical arc.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimLineOriginal">This is trimeed Line.</param>
        /// <param name="boundaryArcOriginal">This is boundary Elliptical Arc.</param>
        /// <param name="tList">This is the result list of intersection t parameters.</param>
        public static void LineEllipticArcIntersection(
            IxtadorLine trimLineOriginal,
            IxtadorEllipticalArc boundaryArcOriginal,
            IList<float> tList)
        {
            // Both shapes are cloned and rotated by minus the arc's rotation, so that the ellipse
            // equation below needs no xy term. The caller's shapes are never changed. The clones
            // are turned about the same reference, so their relative position is kept.
            IxtadorLine trimLine = (IxtadorLine)trimLineOriginal.Clone();
            trimLine.Rotate(-boundaryArcOriginal.RotationAngle);

            IxtadorEllipticalArc boundaryArc = (IxtadorEllipticalArc)boundaryArcOriginal.Clone();
            boundaryArc.Rotate(-boundaryArcOriginal.RotationAngle);

            float radiusA = boundaryArc.MajorLength;
            float radiusB = boundaryArc.Ratio * radiusA;
            IxtadorPoint center = IxtadorPoint.Clone(boundaryArc.CenterPoint);
            IxtadorPoint.Add(center, -boundaryArc.RotationAngle);

            double n3x = 0;
            double n3y = 0;
            double d1x = 0;
            double d1y = 0;
            double d2x = 0;
            double d2y = 0;
            double a3 = 0;
            double b3 = 0;
            double c3 = 0;

            // Putting X = S + t(E - S) into b²(x - cx)² + a²(y - cy)² = a²b² gives a3 t² + b3 t +
            // c3 = 0. Here a3 = (a·dy)² + (b·dx)², b3 is the linear term, and c3 is the constant
            // term minus a²b².
            n3x = Math.Pow(
                radiusA * (trimLine.EndPoint.Y - trimLine.StartPoint.Y),
                2);

            n3y = Math.Pow(
                radiusB * (trimLine.EndPoint.X - trimLine.StartPoint.X),
                2);

            d1x = 2 * Math.Pow(
                radiusA,
                2) * (trimLine.EndPoint.Y - trimLine.StartPoint.Y) * (trimLine.StartPoint.Y - center.Y);

            d1y = 2 * Math.Pow(
                radiusB,
                2) * (trimLine.EndPoint.X - trimLine.StartPoint.X) * (trimLine.StartPoint.X - center.X);

            d2x = Math.Pow(
                radiusB,
                2) * Math.Pow(
                radiusA,
                2);

            double d2x2
                = Math.Pow(
                    radiusB * (trimLine.StartPoint.X - center.X),
                    2);

            d2y
                = Math.Pow(
                    radiusA * (trimLine.StartPoint.Y - center.Y),
                    2);

            a3 = n3x + n3y;
            b3 = d1x + d1y;
            c3 = d2x2 + d2y - d2x;

            float[] coefficientsArray = new float[] { (float)a3, (float)b3, (float)c3 };

            ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

            // The result of the solve does not depend on this test: roots is already assigned
            // above whether or not the test holds.
            if (a3 != 0.0 || b3 != 0.0)
            {
                roots = MathUtil.FindRoot(coefficientsArray);
            }

            for (int count = 0; count < roots.Length; count++)
            {
                if (ComplexNumber.GetIm(ref roots[count]) == 0.0)
                {
                    // -1 marks "no hit". It is replaced only when the root lies in [0, 1] within
                    // _tolerance.
                    float intersectParameter = -1.0f;

                    if (ComplexNumber.GetRe(ref roots[count]) >= (0 - _tolerance))
                    {
                        if (ComplexNumber.GetRe(ref roots[count]) <= (1 + _tolerance))
                        {
                            // put intersectParameter;
                            intersectParameter = (float)ComplexNumber.GetRe(ref roots[count]);

                            // BoundParameter within 1.0f to avoid numerical problems.
                            intersectParameter = BoundParameter(intersectParameter);

                            // intersectParameter is in [0, 1]
                            if (intersectParameter >= 0 &&
                                intersectParameter <= 1)
                            {
                                // Add Parameter
                                AddParameter(tList, trimLine, boundaryArc, intersectParameter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a line and a bezierPath.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimLine">This is trimeed Line.</param>
        /// <param name="boundaryBezierPath">This is boundary bezierPath.</param>
        /// <param name="tList">This is the result list of intersection t parameters.</param>
        public static void LineBezierPathIntersection(
            IxtadorLine trimLine,
            IxtadorBezierPath boundaryBezierPath,
            IList<float> tList)
        {
            // Runs the line against each cubic segment of the path. With fewer than 4 points,
            // nothing is done.
            IList<IxtadorPoint> bezierPointsList = boundaryBezierPath.Points;

            if (bezierPointsList.Count > 3)
            {
                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    FindPointOfIntersection(
                        trimLine.StartPoint,
                        trimLine.EndPoint,
                        bezierPointsList[count],
                        bezierPointsList[count + 1],
                        bezierPointsList[count + 2],
                        bezierPointsList[count + 3],
                        tList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a line and a path.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimLine">This is trimeed Line.</param>
        /// <param name="boundaryPath">This is boundary path.</param>
        /// <param name="trimLineSubpathIndex">Subpath index of the trimmed line in the path.</param>
        /// <param name="tList">This is the result list of intersection t parameters.</param>
        public static void LinePathIntersection(IxtadorLine trimLine, IxtadorPath boundaryPath,
            int trimLineSubpathIndex, IList<float> tList)
        {
            // For a closed path the loop runs up to and including subpaths.Count, so one index
            // past the last subpath is also requested from GetSubpathShape. For an open path it
            // stops at the last subpath.
            IList<Subpath> subpaths = boundaryPath.Subpaths;
            int subpathCount;

            if (boundaryPath.IsClosed == true)
            {
                subpathCount = subpaths.Count;
            }
            else
            {
                subpathCount = subpaths.Count - 1;
            }

            for (int i = 0; i <= subpathCount; i++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(boundaryPath, i);

                if (subpath.Type == IxtadorShapeType.Line)
                {
                    IxtadorLine subpathLine = (IxtadorLine)subpath;

                    // Zero-length lines are skipped, and so is the subpath that is the trim line
                    // itself; otherwise the line would report hits against itself.
                    if (subpathLine.StartPoint.EqualPoint(subpathLine.EndPoint) || trimLineSubpathIndex == i)
                    {
                        continue;
                    }

                    LineLineIntersection(trimLine, subpathLine, tList);
                }
                else if (subpath.Type == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc subpathEllipticalArc = (IxtadorEllipticalArc)subpath;

                    // An arc with zero sweep covers no points and is skipped.
                    if (subpathEllipticalArc.SweepAngle == 0.0f)
                    {
                        continue;
                    }

                    LineEllipticArcIntersection(trimLine, subpathEllipticalArc, tList);
                }
                else if (subpath.Type == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline subpathPolyline = (IxtadorPolyline)subpath;

                    LinePolylineIntersection(trimLine, subpathPolyline, tList);
                }
                else if (subpath.Type == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath subpathBezierPath = (IxtadorBezierPath)subpath;

                    LineBezierPathIntersection(trimLine, subpathBezierPath, tList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and a line.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimPolyline">This is trimeed Polyline.</param>
        /// <param name="boundaryLine">This is boundary Line.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylineLineIntersection(
            IxtadorPolyline trimPolyline,
            IxtadorLine boundaryLine,
            IList<PolylineParameter> parametricList)
        {
            // Same as LinePolylineIntersection, but the polyline is the trimmed shape. Each hit is
            // stored with the index of its trim segment, count - 1, so that callers know which
            // segment it belongs to.
            List<IxtadorPoint> polylinePointsList = trimPolyline.Points;

            if (polylinePointsList.Count > 1)
            {
                for (int count = 1; count < polylinePointsList.Count; count++)
                {
                    if (polylinePointsList[count].EqualPoint(polylinePointsList[count - 1]) == false)
                    {
                        double t1Value = 0;
                        double t2Value = 0;

                        IxtadorPoint intersectPoint = LineEquation.Intersection(
                            polylinePointsList[count - 1],
                            polylinePointsList[count],
                            boundaryLine.StartPoint,
                            boundaryLine.EndPoint);

                        if ((object)intersectPoint != null)
                        {
                            t1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                polylinePointsList[count - 1],
                                polylinePointsList[count]);

                            t2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                boundaryLine.StartPoint,
                                boundaryLine.EndPoint);

                            if (t1Value >= (0 - _tolerance) && t1Value <= (1 + _tolerance))
                            {
                                if (t2Value >= (0 - _tolerance) && t2Value <= (1 + _tolerance))
                                {
                                    // In polyline w=0, w=1 find.
                                    t1Value = BoundParameter((float)t1Value);
                                    AddParameter(parametricList, (float)t1Value, (count - 1), polylinePointsList);
                                }
                            }
                        }
                    }
                }

                // If boundaryPolyline is Closed, Calculate addtionally.
                if (trimPolyline.IsClosed)
                {
                    double findT1Value = 0;
                    double findT2Value = 0;
                    // The closing segment is stored with index Count - 1, one past the last open
                    // segment.
                    int count = polylinePointsList.Count;

                    if (polylinePointsList[0].EqualPoint(polylinePointsList[count - 1]) == false)
                    {
                        IxtadorPoint intersectPoint = LineEquation.Intersection(
                            polylinePointsList[count - 1],
                            polylinePointsList[0],
                            boundaryLine.StartPoint,
                            boundaryLine.EndPoint);

                        if ((object)intersectPoint != null)
                        {
                            findT1Value
                                = intersectPoint.GetTValueWithinTwoPointEqation(
                                polylinePointsList[count - 1],
                                polylinePointsList[0]);

                            findT2Value
                                = intersectPoint.GetTValueWithinTwoPointEqation(
                                boundaryLine.StartPoint,
                                boundaryLine.EndPoint);

                            if (findT1Value >= (0 - _tolerance) && findT1Value <= (1 + _tolerance))
                            {
                                if (findT2Value >= (0 - _tolerance) && findT2Value <= (1 + _tolerance))
                                {
                                    findT1Value = BoundParameter((float)findT1Value);
                                    AddParameter(parametricList, (float)findT1Value, (count - 1), polylinePointsList);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and a polyline.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// 
        /// </summary>
        /// <param name="trimPolyline">This is trimed Polyline.</param>
        /// <param name="trimUid">This is the trim Polyline UID.</param>
        /// <param name="boundaryPolyline">This is boundary Polyline.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylinePolylineIntersection(
            IxtadorPolyline trimPolyline,
            int trimUid,
            IxtadorPolyline boundaryPolyline,
            IList<PolylineParameter> parametricList)
        {
            // A uid match means the trim and boundary are the same polyline. This enables the
            // self-intersection filtering in the overload.
            bool trimPolylineAndBoundaryPolyLineAreSame = trimUid == boundaryPolyline.Id;

            PolylinePolylineIntersection(
                trimPolyline,
                boundaryPolyline,
                trimPolylineAndBoundaryPolyLineAreSame,
                parametricList);
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and a polyline.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// 
        /// </summary>
        /// <param name="trimPolyline">This is trimed Polyline.</param>
        /// <param name="boundaryPolyline">This is boundary Polyline.</param>
        /// <param name="trimPolylineAndBoundaryPolylineAreSame">
        /// This is the trimPolyline is the same as boundary Polyline.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylinePolylineIntersection(
            IxtadorPolyline trimPolyline,
            IxtadorPolyline boundaryPolyline,
            bool trimPolylineAndBoundaryPolylineAreSame,
            IList<PolylineParameter> parametricList)
        {
            // Tests every boundary segment against every trim segment, then each closing segment
            // if closed. The accepting tolerance here is 0.01, wider than _tolerance.
            List<IxtadorPoint> trimPolylineList = trimPolyline.Points;
            List<IxtadorPoint> boundaryPolylineList = boundaryPolyline.Points;
            float internalCal;
            float directionalCal;

            float tol = 0.01f;

            if (boundaryPolylineList.Count > 1)
            {
                for (int count = 1; count < boundaryPolylineList.Count; count++)
                {
                    if (trimPolylineList.Count > 1)
                    {
                        for (int innerCount = 1; innerCount < trimPolylineList.Count; innerCount++)
                        {
                            // When the polylines are the same, a segment is never tested against
                            // itself or against its direct neighbours, since those always meet at
                            // a shared vertex. Only pairs with count < innerCount - 1 or count >
                            // innerCount + 1 are tested.
                            if (!trimPolylineAndBoundaryPolylineAreSame
                                || (count < (innerCount - 1) || count > (innerCount + 1)))
                            {
                                // For the same polyline, pairs that touch end to start at a vertex
                                // are skipped as well. This covers coinciding points that are not
                                // adjacent by index.
                                if (!trimPolylineAndBoundaryPolylineAreSame
                                    || (!trimPolylineList[innerCount].EqualPoint(boundaryPolylineList[count - 1])
                                    &&
                                    !boundaryPolylineList[count].EqualPoint(trimPolylineList[innerCount - 1])))
                                {
                                    double t1Value = 0;
                                    double t2Value = 0;

                                    if (trimPolylineList[innerCount].EqualPoint(
                                        trimPolylineList[innerCount - 1]) == false)
                                    {
                                        if (boundaryPolylineList[count].EqualPoint(
                                            boundaryPolylineList[count - 1]) == false)
                                        {
                                            IxtadorPoint intersectPoint = LineEquation.Intersection(
                                            trimPolylineList[innerCount - 1],
                                            trimPolylineList[innerCount],
                                            boundaryPolylineList[count - 1],
                                            boundaryPolylineList[count]);

                                            if ((object)intersectPoint != null)
                                            {
                                                t1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                    trimPolylineList[innerCount - 1],
                                                    trimPolylineList[innerCount]);

                                                t2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                    boundaryPolylineList[count - 1],
                                                    boundaryPolylineList[count]);

                                                if (t1Value >= (0 - tol) && t1Value <= (1 + tol)
                                                    && t2Value >= (0 - tol) && t2Value <= (1 + tol))
                                                {
                                                    t1Value = BoundParameter((float)t1Value);

                                                    AddParameter(
                                                        parametricList,
                                                        (float)t1Value,
                                                        innerCount - 1, trimPolylineList);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // This runs the trim polyline's closing segment (last point to first)
                        // against boundary segment count. For the same polyline, boundary segments
                        // 1 and Count - 1 are skipped, as those are the neighbours of the closing
                        // segment.
                        if (trimPolyline.IsClosed)
                        {
                            double lastT1Value = 0;
                            double lastT2Value = 0;
                            int innerCount = trimPolylineList.Count;

                            if (!trimPolylineAndBoundaryPolylineAreSame || count != 1 && count != boundaryPolylineList.Count - 1)
                            {
                                if (!trimPolylineAndBoundaryPolylineAreSame
                                    || (
                                    !trimPolylineList[0].EqualPoint(boundaryPolylineList[count - 1])
                                    &&
                                    !boundaryPolylineList[count].EqualPoint(trimPolylineList[innerCount - 1])))
                                {
                                    if (trimPolylineList[0].EqualPoint(trimPolylineList[innerCount - 1]) == false)
                                    {
                                        if (boundaryPolylineList[count].EqualPoint(boundaryPolylineList[count - 1]) ==
                                            false)
                                        {
                                            internalCal = IxtadorMath.LineAngle(
                                                trimPolylineList[innerCount - 1], trimPolylineList[0]);

                                            directionalCal = IxtadorMath.LineAngle(
                                                boundaryPolylineList[count - 1], boundaryPolylineList[count]);

                                            // Pairs that are parallel or anti-parallel within tol
                                            // are skipped before any intersection is computed.
                                            // internalCal + π is the reversed direction.
                                            if ((!MathUtil.AngleEq(
                                                internalCal, directionalCal, tol))
                                                &&
                                                (!MathUtil.AngleEq(
                                                internalCal + 3.1415927f, directionalCal, tol)))
                                            {
                                                IxtadorPoint intersectPoint
                                                    = LineEquation.Intersection(
                                                    trimPolylineList[innerCount - 1],
                                                    trimPolylineList[0],
                                                    boundaryPolylineList[count - 1],
                                                    boundaryPolylineList[count]);

                                                if ((object)intersectPoint != null)
                                                {
                                                    lastT1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                        trimPolylineList[innerCount - 1],
                                                        trimPolylineList[0]);

                                                    lastT2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                        boundaryPolylineList[count - 1],
                                                        boundaryPolylineList[count]);

                                                    if (lastT1Value >= (0 - tol) && lastT1Value <= (1 + tol)
                                                        && lastT2Value >= (0 - tol) && lastT2Value <= (1 + tol))
                                                    {
                                                        lastT1Value = BoundParameter((float)lastT1Value);

                                                        AddParameter(
                                                            parametricList,
                                                            (float)lastT1Value,
                                                            innerCount - 1, trimPolylineList);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // If boundaryPolyline is Closed, Calculate additionally.
                if (boundaryPolyline.IsClosed)
                {
                    // countPlus1 is the boundary point count. The boundary's closing segment runs
                    // from index countPlus1 - 1 back to 0.
                    int countPlus1 = boundaryPolylineList.Count;

                    if (trimPolylineList.Count > 1)
                    {
                        for (int innerCount = 1; innerCount < trimPolylineList.Count; innerCount++)
                        {
                            // For the same polyline, trim segments 1 and Count - 1 are the
                            // neighbours of the closing segment and are skipped.
                            if (!trimPolylineAndBoundaryPolylineAreSame
                                || (innerCount != 1 && innerCount != trimPolylineList.Count - 1))
                            {
                                if (!trimPolylineAndBoundaryPolylineAreSame ||
                                    (
                                    !trimPolylineList[innerCount].EqualPoint(boundaryPolylineList[countPlus1 - 1])
                                    &&
                                    !boundaryPolylineList[0].EqualPoint(trimPolylineList[innerCount - 1])))
                                {
                                    if (!trimPolylineList[innerCount].EqualPoint(
                                        trimPolylineList[innerCount - 1])
                                        &&
                                        !boundaryPolylineList[0].EqualPoint(boundaryPolylineList[countPlus1 - 1]))
                                    {
                                        double t1Value = 0;
                                        double t2Value = 0;

                                        IxtadorPoint intersectPoint = LineEquation.Intersection(
                                            trimPolylineList[innerCount - 1],
                                            trimPolylineList[innerCount],
                                            boundaryPolylineList[countPlus1 - 1],
                                            boundaryPolylineList[0]);

                                        if ((object)intersectPoint != null)
                                        {
                                            t1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                trimPolylineList[innerCount - 1],
                                                trimPolylineList[innerCount]);

                                            t2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                boundaryPolylineList[countPlus1 - 1],
                                                boundaryPolylineList[0]);

                                            if (t1Value >= (0 - tol) && t1Value <= (1 + tol)
                                                && t2Value >= (0 - tol) && t2Value <= (1 + tol))
                                            {
                                                t1Value = BoundParameter((float)t1Value);

                                                AddParameter(
                                                    parametricList,
                                                    (float)t1Value,
                                                    innerCount - 1, trimPolylineList);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Add more
                        if (trimPolyline.IsClosed)
                        {
                            double lastT1Value = 0;
                            double lastT2Value = 0;
                            int innerCount = trimPolylineList.Count;

                            // The closing segment of the trim is tested against the closing
                            // segment of the boundary. For the same polyline (with equal point
                            // counts) this would be a segment against itself, so it is skipped.
                            if (!trimPolylineAndBoundaryPolylineAreSame
                                || (countPlus1 != innerCount))
                            {
                                if (!trimPolylineAndBoundaryPolylineAreSame
                                    || (
                                    !trimPolylineList[0].EqualPoint(boundaryPolylineList[countPlus1 - 1])
                                    &&
                                    !boundaryPolylineList[0].EqualPoint(trimPolylineList[innerCount - 1])))
                                {
                                    if (!trimPolylineList[0].EqualPoint(trimPolylineList[innerCount - 1])
                                        &&
                                        !boundaryPolylineList[0].EqualPoint(boundaryPolylineList[countPlus1 - 1]))
                                    {
                                        internalCal = IxtadorMath.LineAngle(
                                            trimPolylineList[innerCount - 1], trimPolylineList[0]);

                                        directionalCal = IxtadorMath.LineAngle(
                                            boundaryPolylineList[countPlus1 - 1],
                                            boundaryPolylineList[0]);

                                        if (!MathUtil.AngleEq(
                                            internalCal, directionalCal, tol))
                                        {
                                            if (!MathUtil.AngleEq(
                                                internalCal + 3.1415927f, directionalCal, tol))
                                            {
                                                IxtadorPoint intersectPoint
                                                    = LineEquation.Intersection(
                                                    trimPolylineList[innerCount - 1],
                                                    trimPolylineList[0],
                                                    boundaryPolylineList[countPlus1 - 1],
                                                    boundaryPolylineList[0]);

                                                if ((object)intersectPoint != null)
                                                {
                                                    lastT1Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                        trimPolylineList[innerCount - 1],
                                                        trimPolylineList[0]);

                                                    lastT2Value = intersectPoint.GetTValueWithinTwoPointEqation(
                                                        boundaryPolylineList[countPlus1 - 1],
                                                        boundaryPolylineList[0]);

                                                    if (lastT1Value >= (0 - tol) && lastT1Value <= (1 + tol)
                                                        && lastT2Value >= (0 - tol) && lastT2Value <= (1 + tol))
                                                    {
                                                        lastT1Value = BoundParameter((float)lastT1Value);

                                                        AddParameter(
                                                            parametricList,
                                                            (float)lastT1Value,
                                                            innerCount - 1, trimPolylineList);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and an arc.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimPolylineOriginal">This is trimeed Polyline</param>
        /// <param name="boundaryArcOriginal">This is boundary Elliptical Arc.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylineEllipticalArcIntersection(
            IxtadorPolyline trimPolylineOriginal,
            IxtadorEllipticalArc boundaryArcOriginal,
            IList<PolylineParameter> parametricList)
        {
            // The polyline and the arc are cloned and unrotated, so that the ellipse is
            // axis-aligned. The caller's shapes stay unchanged.
            IxtadorPolyline trimPolyline = (IxtadorPolyline)trimPolylineOriginal.Clone();
            trimPolyline.Rotate(-boundaryArcOriginal.RotationAngle);

            IxtadorEllipticalArc boundaryArc = (IxtadorEllipticalArc)boundaryArcOriginal.Clone();
            boundaryArc.Rotate(-boundaryArcOriginal.RotationAngle);

            double radiusA = boundaryArc.MajorLength;
            double radiusB = boundaryArc.Ratio * radiusA;
            List<IxtadorPoint> polylinePointsList = trimPolyline.Points;

            if (polylinePointsList.Count > 1)
            {
                for (int count = 1; count < polylinePointsList.Count; count++)
                {
                    double n1 = polylinePointsList[count].X - polylinePointsList[count - 1].X;
                    double n2 = polylinePointsList[count].Y - polylinePointsList[count - 1].Y;
                    double d1 = polylinePointsList[count - 1].X - boundaryArc.CenterPoint.X;
                    double d2 = polylinePointsList[count - 1].Y - boundaryArc.CenterPoint.Y;

                    // This is the quadratic in t from the axis-aligned ellipse equation b²x² +
                    // a²y² = a²b², with the segment written as P(count - 1) + t·(n1, n2) relative
                    // to the center. Unlike the other overloads in this method, this one has no
                    // zero-length skip: a zero segment gives a3 = b3 = 0.
                    double a3 = radiusB * radiusB * n1 * n1 + radiusA * radiusA * n2 * n2;
                    double b3 = radiusB * radiusB * 2 * n1 * d1 + radiusA * radiusA * 2 * n2 * d2;
                    double c3 = radiusB * radiusB * d1 * d1 + radiusA * radiusA * d2 * d2 - radiusA * radiusA * radiusB * radiusB;

                    float[] coefficientsArray = new float[] { (float)a3, (float)b3, (float)c3 };

                    // intersectParameter in [0, 1]
                    ComplexNumber[] roots;

                    if ((a3 != 0.0) || (b3 != 0.0) || (c3 != 0.0))
                    {
                        roots = MathUtil.FindRoot(coefficientsArray);

                        for (int i = 0; i < roots.Length; i++)
                        {
                            if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                            {
                                float valve = (float)(ComplexNumber.GetRe(ref roots[i]));

                                if (valve >= (0 - _tolerance) && valve <= (1 + _tolerance))
                                {
                                    double xs = (valve * n1 + d1) / radiusA;

                                    // The angle of the hit on the ellipse is read from the offset
                                    // scaled by 1/radiusA and 1/radiusB. The hit is kept only if
                                    // that angle lies within the arc's span.
                                    float ys = (float)IxtadorMath.StandardizeAngle((valve * n2 + d2) / radiusB, xs);

                                    if (IxtadorMath.EqualsFloat(ys, boundaryArc.StartAngle,
                                        boundaryArc.SweepAngle, _tolerance))
                                    {
                                        // the condition we must put intersection point to parametricList

                                        valve = BoundParameter(valve);

                                        AddParameter(parametricList, valve, count - 1, polylinePointsList);
                                    }
                                }
                            }
                        }
                    }
                }

                // If trimPolyline is Closed, Calculate addtionally.
                if (trimPolyline.IsClosed)
                {
                    int count = polylinePointsList.Count;

                    double n1 = polylinePointsList[0].X - polylinePointsList[count - 1].X;
                    double n2 = polylinePointsList[0].Y - polylinePointsList[count - 1].Y;
                    double d1 = polylinePointsList[count - 1].X - boundaryArc.CenterPoint.X;
                    double d2 = polylinePointsList[count - 1].Y - boundaryArc.CenterPoint.Y;

                    double a3 = radiusB * radiusB * n1 * n1 + radiusA * radiusA * n2 * n2;
                    double b3 = radiusB * radiusB * 2 * n1 * d1 + radiusA * radiusA * 2 * n2 * d2;
                    double c3 = radiusB * radiusB * d1 * d1 + radiusA * radiusA * d2 * d2 - radiusA * radiusA * radiusB * radiusB;

                    float[] coefficientsArray = new float[] { (float)a3, (float)b3, (float)c3 };
                    ComplexNumber[] roots;

                    // This condition is not the same as the one for open segments above: here c3
                    // is left out of the test.
                    if (a3 != 0.0 || b3 != 0.0)
                    {
                        roots = MathUtil.FindRoot(coefficientsArray);

                        for (int i = 0; i < roots.Length; i++)
                        {
                            if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                            {
                                float valve = (float)(ComplexNumber.GetRe(ref roots[i]));

                                if ((valve >= 0 - _tolerance) && (valve <= 1 + _tolerance))
                                {
                                    double xs = (valve * n1 + d1) / radiusA;

                                    float ys = (float)IxtadorMath.StandardizeAngle((valve * n2 + d2) / radiusB, xs);

                                    if (IxtadorMath.EqualsFloat(ys, boundaryArc.StartAngle,
                                        boundaryArc.SweepAngle, _tolerance))
                                    {
                                        // the condition we must put intersection point to parametricList
                                        valve = BoundParameter(valve);

                                        AddParameter(parametricList, valve, count - 1, polylinePointsList);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and Bezier.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimPolyline">This is trimeed Polyline.</param>
        /// <param name="boundaryBezierPath">This is boundary Bezier Path.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylineBezierPathIntersection(
            IxtadorPolyline trimPolyline,
            IxtadorBezierPath boundaryBezierPath,
            IList<PolylineParameter> parametricList)
        {
            // Each non-degenerate polyline segment, plus the closing segment when closed, is run
            // against all cubic segments of the boundary path. The boundary needs at least 4
            // points.
            List<IxtadorPoint> polylinePointsList = trimPolyline.Points;

            IList<IxtadorPoint> bezierPointsList = boundaryBezierPath.Points;

            if (polylinePointsList.Count > 1)
            {
                if (bezierPointsList.Count > 3)
                {
                    for (int count = 1; count < polylinePointsList.Count; count++)
                    {
                        if (!polylinePointsList[count].EqualPoint(polylinePointsList[count - 1]))
                        {
                            FindPointOfIntersection(
                                polylinePointsList[count - 1],
                                polylinePointsList[count],
                                boundaryBezierPath,
                                count - 1,
                                polylinePointsList,
                                parametricList);
                        }
                    }

                    // If boundaryPolyline is Closed, Calculate addtionally.
                    if (trimPolyline.IsClosed)
                    {
                        int innerCount = polylinePointsList.Count;

                        if (!polylinePointsList[0].EqualPoint(polylinePointsList[innerCount - 1]))
                        {
                            FindPointOfIntersection(
                                polylinePointsList[innerCount - 1],
                                polylinePointsList[0],
                                boundaryBezierPath,
                                innerCount - 1,
                                polylinePointsList,
                                parametricList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a polyline and a path.
        /// 
        /// The return value t means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimPolyline">This is trimeed Polyline.</param>
        /// <param name="pathUidOfTheTrimPolyline">UID of the path holding the trimmed polyline.</param>
        /// <param name="boundaryPath">This is boundary path.</param>
        /// <param name="trimPolylineSubpathIndex">Subpath index of the trimmed polyline in the path.</param>
        /// <param name="parametricList">This is the result list of intersection t parameters.</param>
        public static void PolylinePathIntersection(IxtadorPolyline trimPolyline,
            int pathUidOfTheTrimPolyline, IxtadorPath boundaryPath, int trimPolylineSubpathIndex,
            IList<PolylineParameter> parametricList)
        {
            IList<Subpath> subpaths = boundaryPath.Subpaths;
            int subpathCount;

            if (boundaryPath.IsClosed == true)
            {
                subpathCount = subpaths.Count;
            }
            else
            {
                subpathCount = subpaths.Count - 1;
            }

            // A match means the boundary path is the path that holds the trim polyline. Only
            // polyline subpaths use this, to filter self-intersections.
            bool trimPolylineAndBoundaryPolyLineAreSame
                = pathUidOfTheTrimPolyline == boundaryPath.Id;

            for (int i = 0; i <= subpathCount; i++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(boundaryPath, i);

                if (subpath.Type == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc subpathEllipticalArc = (IxtadorEllipticalArc)subpath;

                    float sweepAngle = subpathEllipticalArc.SweepAngle;

                    if (sweepAngle == 0.0f)
                    {
                        continue;
                    }

                    PolylineEllipticalArcIntersection(trimPolyline,
                        subpathEllipticalArc,
                        parametricList);
                }
                else if (subpath.Type == IxtadorShapeType.Line)
                {
                    IxtadorLine subpathLine = (IxtadorLine)subpath;

                    if (subpathLine.StartPoint.EqualPoint(subpathLine.EndPoint))
                    {
                        continue;
                    }
                    else
                    {
                        PolylineLineIntersection(trimPolyline,
                        subpathLine,
                        parametricList);
                    }
                }
                else if (subpath.Type == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline subpathPolyline = (IxtadorPolyline)subpath;

                    bool trimPolylineSubpathIndexAndSubpathIndexAreSame = false;

                    // Self-intersection filtering applies only to the very subpath being trimmed.
                    // Other polyline subpaths of the same path are treated as separate polylines.
                    if (trimPolylineAndBoundaryPolyLineAreSame)
                    {
                        if (trimPolylineSubpathIndex == i)
                        {
                            trimPolylineSubpathIndexAndSubpathIndexAreSame = true;
                        }
                    }

                    PolylinePolylineIntersection(trimPolyline,
                        subpathPolyline,
                        trimPolylineSubpathIndexAndSubpathIndexAreSame,
                        parametricList);
                }
                else if (subpath.Type == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath subpathBezierPath = (IxtadorBezierPath)subpath;

                    PolylineBezierPathIntersection(trimPolyline,
                        subpathBezierPath,
                        parametricList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the angular position of 
        /// the intersection point between an arc and a line.
        /// </summary>
        /// <param name="trimArcOriginal">This is trimeed Arc.</param>
        /// <param name="boundaryLineOriginal">This is boundary Line.</param>
        /// <param name="thetaList">This is the result list of intersection angles.</param>
        public static void EllipticalArcLineIntersection(
            IxtadorEllipticalArc trimArcOriginal,
            IxtadorLine boundaryLineOriginal,
            IList<float> thetaList)
        {
            // Stores the angles on the trim arc where a boundary line crosses it. The line is
            // unrotated into the arc's frame and solved as a quadratic in the line parameter t.
            // Each hit is then turned into the arc's parametric angle.
            double n1 = 0;
            double n2 = 0;
            double d1 = 0;
            double d2 = 0;
            double a3 = 0;
            double b3 = 0;
            double c3 = 0;
            double radiusA = 0;
            double radiusB = 0;

            IxtadorLine boundaryLine = (IxtadorLine)boundaryLineOriginal.Clone();
            boundaryLine.Rotate(-trimArcOriginal.RotationAngle);

            IxtadorEllipticalArc trimArc = (IxtadorEllipticalArc)trimArcOriginal.Clone();
            trimArc.Rotate(-trimArcOriginal.RotationAngle);

            radiusA = trimArc.MajorLength;
            radiusB = trimArc.Ratio * radiusA;

            n1 = boundaryLine.EndPoint.X - boundaryLine.StartPoint.X;
            n2 = boundaryLine.EndPoint.Y - boundaryLine.StartPoint.Y;

            d1 = boundaryLine.StartPoint.X - trimArc.CenterPoint.X;
            d2 = boundaryLine.StartPoint.Y - trimArc.CenterPoint.Y;

            a3 = radiusB * radiusB * n1 * n1 + radiusA * radiusA * n2 * n2;
            b3 = radiusB * radiusB * 2 * n1 * d1 + radiusA * radiusA * 2 * n2 * d2;
            c3 = radiusB * radiusB * d1 * d1 + radiusA * radiusA * d2 * d2 - radiusA * radiusA * radiusB * radiusB;

            float[] coefficientsArray = new float[] { (float)a3, (float)b3, (float)c3 };

            // When a3 and b3 are both zero, nothing is solved and nothing is added. a3 is zero
            // only for a zero-length line.
            if (a3 != 0.0 || b3 != 0.0)
            {
                ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

                for (int i = 0; i < roots.Length; i++)
                {
                    if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                    {
                        float t = (float)ComplexNumber.GetRe(ref roots[i]);

                        // t in [0, 1] within _tolerance means the hit is on the finite line.
                        if (t >= (0 - _tolerance) && t <= (1 + _tolerance))
                        {
                            double xs = (t * n1 + d1) / radiusA;

                            float ys = (float)IxtadorMath.StandardizeAngle((t * n2 + d2) / radiusB, xs);

                            if (IxtadorMath.EqualsFloat(ys, trimArc.StartAngle, trimArc.SweepAngle, _tolerance))
                            {
                                // The angle is normalized to [0, 2π) and then unwrapped by
                                // AddParameter into the sweep range of the arc.
                                ys = MathUtil.GetAngleInZeroTo2PI(ys);

                                // Add Parameter
                                AddParameter(thetaList, ys, trimArc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the angular position of 
        /// the intersection point between an arc and a polyline.
        /// </summary>
        /// <param name="trimArcOriginal">This is trimeed Elliptical Arc.</param>
        /// <param name="boundaryPolylineOriginal">This is boundary Polyline.</param>
        /// <param name="thetaList">This is the result list of intersection angles.</param>
        public static void EllipticalArcPolylineIntersection(
            IxtadorEllipticalArc trimArcOriginal,
            IxtadorPolyline boundaryPolylineOriginal,
            IList<float> thetaList)
        {
            // This works like EllipticalArcLineIntersection, applied to every polyline segment
            // and, when closed, to the closing segment.
            double radiusA = 0;
            double radiusB = 0;

            IxtadorPolyline boundaryPolyline = (IxtadorPolyline)boundaryPolylineOriginal.Clone();
            boundaryPolyline.Rotate(-trimArcOriginal.RotationAngle);

            IxtadorEllipticalArc trimArc = (IxtadorEllipticalArc)trimArcOriginal.Clone();
            trimArc.Rotate(-trimArcOriginal.RotationAngle);

            radiusA = trimArc.MajorLength;
            radiusB = trimArc.Ratio * radiusA;

            List<IxtadorPoint> polylinePointsList = boundaryPolyline.Points;
            if (polylinePointsList.Count > 1)
            {
                for (int count = 1; count < polylinePointsList.Count; count++)
                {
                    double n1 = polylinePointsList[count].X - polylinePointsList[count - 1].X;
                    double n2 = polylinePointsList[count].Y - polylinePointsList[count - 1].Y;
                    double d1 = polylinePointsList[count - 1].X - trimArc.CenterPoint.X;
                    double d2 = polylinePointsList[count - 1].Y - trimArc.CenterPoint.Y;

                    double a3 = radiusB * radiusB * n1 * n1 + radiusA * radiusA * n2 * n2;
                    double b3 = radiusB * radiusB * 2 * n1 * d1 + radiusA * radiusA * 2 * n2 * d2;
                    double c3 = radiusB * radiusB * d1 * d1 + radiusA * radiusA * d2 * d2 - radiusA * radiusA * radiusB * radiusB;

                    float[] coefficientsArray = new float[] { (float)a3, (float)b3, (float)c3 };

                    if (a3 != 0.0 || b3 != 0.0)
                    {
                        ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

                        for (int i = 0; i < roots.Length; i++)
                        {
                            if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                            {
                                float t = (float)ComplexNumber.GetRe(ref roots[i]);

                                if ((t >= (0 - _tolerance)) &&
                                    (t <= (1 + _tolerance)))
                                {
                                    double xs = (t * n1 + d1) / radiusA;

                                    float ys = (float)IxtadorMath.StandardizeAngle((t * n2 + d2) / radiusB, xs);

                                    if (IxtadorMath.EqualsFloat(ys, trimArc.StartAngle, trimArc.SweepAngle, _tolerance))
                                    {
                                        ys = MathUtil.GetAngleInZeroTo2PI(ys);

                                        // Add Parameter
                                        AddParameter(thetaList, ys, trimArc);
                                    }
                                }
                            }
                        }
                    }
                }
                if (boundaryPolyline.IsClosed)
                {
                    int count = polylinePointsList.Count;

                    double lastN1 = polylinePointsList[0].X - polylinePointsList[count - 1].X;
                    double lastN2 = polylinePointsList[0].Y - polylinePointsList[count - 1].Y;
                    double lastD1 = polylinePointsList[count - 1].X - trimArc.CenterPoint.X;
                    double lastD2 = polylinePointsList[count - 1].Y - trimArc.CenterPoint.Y;

                    double lastA3 = radiusB * radiusB * lastN1 * lastN1 + radiusA * radiusA * lastN2 * lastN2;
                    double lastB3 = radiusB * radiusB * 2 * lastN1 * lastD1 + radiusA * radiusA * 2 * lastN2 * lastD2;
                    double lastC3 = radiusB * radiusB * lastD1 * lastD1 + radiusA * radiusA * lastD2 * lastD2 - radiusA * radiusA * radiusB * radiusB;

                    float[] coefficientsArray = new float[] { (float)lastA3, (float)lastB3, (float)lastC3 };

                    // This condition is not the same as the one for open segments above: here c3
                    // is included in the test.
                    if (lastA3 != 0.0 || lastB3 != 0.0 || lastC3 != 0.0)
                    {
                        ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

                        for (int i = 0; i < roots.Length; i++)
                        {
                            if (ComplexNumber.GetIm(ref roots[i]) == 0.0)
                            {
                                float t = (float)ComplexNumber.GetRe(ref roots[i]);

                                if ((t >= (0 - _tolerance)) &&
                                    (t <= (1 + _tolerance)))
                                {
                                    double xs = (t * lastN1 + lastD1) / radiusA;

                                    float ys = (float)IxtadorMath.StandardizeAngle((t * lastN2 + lastD2) / radiusB, xs);

                                    if (IxtadorMath.EqualsFloat(ys, trimArc.StartAngle, trimArc.SweepAngle, _tolerance))
                                    {
                                        ys = MathUtil.GetAngleInZeroTo2PI(ys);

                                        // Add Parameter
                                        AddParameter(thetaList, ys, trimArc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the angular position of 
        /// the intersection point between an arc and an arc.
        /// </summary>
        /// <param name="trimArcOriginal">This is trimeed Arc.</param>
        /// <param name="boundaryArcOriginal">This is boundary Elliptical Arc.</param>
        /// <param name="thetaList">This is the result list of intersection angles.</param>
        public static void EllipticalArcEllipticalArcIntersection(
            IxtadorEllipticalArc trimArcOriginal,
            IxtadorEllipticalArc boundaryArcOriginal,
            IList<float> thetaList)
        {
            // An arc is never intersected with itself. Only reference identity is checked.
            if (!ReferenceEquals(trimArcOriginal, boundaryArcOriginal))
            {
                IxtadorEllipticalArc boundaryArc
                    = (IxtadorEllipticalArc)boundaryArcOriginal.Clone();

                // Both arcs are unrotated by the trim arc's rotation. The trim arc becomes
                // axis-aligned, while the boundary keeps its relative rotation, read back from
                // boundaryArc.RotationAngle.
                boundaryArc.Rotate(-trimArcOriginal.RotationAngle);

                IxtadorEllipticalArc trimArc
                    = (IxtadorEllipticalArc)trimArcOriginal.Clone();

                trimArc.Rotate(-trimArcOriginal.RotationAngle);

                float trimRadiusA = trimArc.MajorLength;
                float trimRadiusB = trimArc.Ratio * trimRadiusA;

                float boundaryRadiusA = boundaryArc.MajorLength;
                float boundaryRadiusB = boundaryArc.Ratio * boundaryRadiusA;

                double cosRotation = Math.Cos(boundaryArc.RotationAngle);
                double sinRotation = Math.Sin(boundaryArc.RotationAngle);

                double trimCenterX = trimArc.CenterPoint.X;
                double trimCenterY = trimArc.CenterPoint.Y;

                double boundaryCenterX = boundaryArc.CenterPoint.X;
                double boundaryCenterY = boundaryArc.CenterPoint.Y;

                // Implicit equation of the boundary ellipse:
                // xxTerm * X^2 + yyTerm * Y^2 + xyTerm * X * Y - radiusTerm = 0
                double radiusTerm = boundaryRadiusA * boundaryRadiusA * boundaryRadiusB * boundaryRadiusB
                    * (cosRotation * cosRotation + sinRotation * sinRotation)
                    * (cosRotation * cosRotation + sinRotation * sinRotation);

                double xyTerm = 2 * cosRotation * sinRotation
                    * (boundaryRadiusB * boundaryRadiusB - boundaryRadiusA * boundaryRadiusA);

                // deltaX and deltaY give the trim center relative to the boundary center. Trim
                // points are taken as (center + a cos θ, center + b sin θ).
                double deltaX = trimCenterX - boundaryCenterX;
                double deltaY = trimCenterY - boundaryCenterY;

                double xxTerm = boundaryRadiusB * boundaryRadiusB * cosRotation * cosRotation
                    + boundaryRadiusA * boundaryRadiusA * sinRotation * sinRotation;

                double yyTerm = boundaryRadiusB * boundaryRadiusB * sinRotation * sinRotation
                    + boundaryRadiusA * boundaryRadiusA * cosRotation * cosRotation;

                // Substituting the trim arc point gives terms in cos and sin of its angle.
                double cosSquareTerm = xxTerm * trimRadiusA * trimRadiusA;
                double sinSquareTerm = yyTerm * trimRadiusB * trimRadiusB;
                double cosTerm = 2 * deltaX * xxTerm * trimRadiusA + xyTerm * deltaY * trimRadiusA;
                double sinTerm = 2 * deltaY * yyTerm * trimRadiusB + xyTerm * deltaX * trimRadiusB;
                double sinCosTerm = xyTerm * trimRadiusA * trimRadiusB;
                double constantTerm = xxTerm * deltaX * deltaX + yyTerm * deltaY * deltaY
                    + xyTerm * deltaX * deltaY - radiusTerm;

                // Quartic in tan(theta / 2)
                double a4 = cosSquareTerm + constantTerm - cosTerm;
                double b4 = 2 * sinTerm - 2 * sinCosTerm;
                double c4 = 4 * sinSquareTerm + 2 * constantTerm - 2 * cosSquareTerm;
                double d4 = 2 * sinTerm + 2 * sinCosTerm;
                double e4 = cosSquareTerm + constantTerm + cosTerm;

                float[] coefficientsArray = new float[] { (float)a4, (float)b4, (float)c4, (float)d4, (float)e4 };

                // e4 is left out of this test. When a4 to d4 are all exactly zero, no roots are
                // sought.
                if (a4 != 0.0 || b4 != 0.0 || c4 != 0.0 || d4 != 0.0)
                {
                    ComplexNumber[] roots = MathUtil.FindRoot(coefficientsArray);

                    for (int j1 = 0; j1 < roots.Length; j1++)
                    {
                        if (ComplexNumber.GetIm(ref roots[j1]) == 0.0)
                        {
                            // θ = 2·atan(u) gives an angle in (-π, π). root2 = root1 + π is
                            // checked as a second candidate. Both are then normalized to [0, 2π).
                            double root1 = 2 * Math.Atan(ComplexNumber.GetRe(ref roots[j1]));
                            double root2 = root1 + Math.PI;

                            root1 = MathUtil.GetAngleInZeroTo2PI((float)root1);
                            root2 = MathUtil.GetAngleInZeroTo2PI((float)root2);

                            IxtadorPoint trimPoint = new IxtadorPoint();

                            double boundarySin = 0;
                            double boundaryCos = 0;

                            float tol = 1.0E-06f;

                            IxtadorPoint boundaryPoint = new IxtadorPoint();

                            bool xsIsalmostEqual = false;
                            bool ysIsalmostEqual = false;

                            // Position of the trim arc point in the frame of the boundary ellipse.
                            boundarySin = (-boundaryRadiusA * sinRotation * (deltaX + trimRadiusA * Math.Cos(root1))
                                + boundaryRadiusA * cosRotation * (deltaY + trimRadiusB * Math.Sin(root1)))
                                / (boundaryRadiusB * boundaryRadiusA * (sinRotation * sinRotation + cosRotation * cosRotation));

                            boundaryCos = (boundaryRadiusB * cosRotation * (deltaX + trimRadiusA * Math.Cos(root1))
                                + boundaryRadiusB * sinRotation * (deltaY + trimRadiusB * Math.Sin(root1)))
                                / (boundaryRadiusB * boundaryRadiusA * (sinRotation * sinRotation + cosRotation * cosRotation));

                            double boundaryTheta = IxtadorMath.StandardizeAngle(boundarySin, boundaryCos);

                            // The trim point and the boundary point are rebuilt and must agree
                            // within 1.0E-06 in both x and y. This rejects roots that do not meet
                            // the two ellipses at the same spot.
                            trimPoint.X = (float)(trimCenterX + trimRadiusA * Math.Cos(root1));
                            trimPoint.Y = (float)(trimCenterY + trimRadiusB * Math.Sin(root1));

                            boundaryPoint.X = (float)(boundaryCenterX + boundaryRadiusA * cosRotation * boundaryCos
                                - boundaryRadiusB * sinRotation * boundarySin);
                            boundaryPoint.Y = (float)(boundaryCenterY + boundaryRadiusA * sinRotation * boundaryCos
                                + boundaryRadiusB * cosRotation * boundarySin);

                            xsIsalmostEqual = IxtadorMath.EqualsFloat(trimPoint.X, boundaryPoint.X, tol);
                            ysIsalmostEqual = IxtadorMath.EqualsFloat(trimPoint.Y, boundaryPoint.Y, tol);

                            if (xsIsalmostEqual && ysIsalmostEqual)
                            {
                                // The hit must lie within the spans of both arcs before it is
                                // stored.
                                if (IxtadorMath.EqualsFloat((float)root1, trimArc.StartAngle, trimArc.SweepAngle, tol))
                                {
                                    if (IxtadorMath.EqualsFloat((float)boundaryTheta, boundaryArc.StartAngle, boundaryArc.SweepAngle, tol))
                                    {
                                        AddParameter(thetaList, (float)root1, trimArc);
                                    }
                                }
                            }

                            // The first root is not on both arcs, so the second root is checked.
                            else if (IxtadorMath.EqualsFloat((float)root2, trimArc.StartAngle, trimArc.SweepAngle, tol))
                            {
                                boundarySin = (-boundaryRadiusA * sinRotation * (deltaX + trimRadiusA * Math.Cos(root2))
                                    + boundaryRadiusA * cosRotation * (deltaY + trimRadiusB * Math.Sin(root2)))
                                    / (boundaryRadiusB * boundaryRadiusA * (sinRotation * sinRotation + cosRotation * cosRotation));

                                boundaryCos = (boundaryRadiusB * cosRotation * (deltaX + trimRadiusA * Math.Cos(root2))
                                    + boundaryRadiusB * sinRotation * (deltaY + trimRadiusB * Math.Sin(root2)))
                                    / (boundaryRadiusB * boundaryRadiusA * (sinRotation * sinRotation + cosRotation * cosRotation));

                                boundaryTheta = IxtadorMath.StandardizeAngle(boundarySin, boundaryCos);
                                if (IxtadorMath.EqualsFloat((float)boundaryTheta, boundaryArc.StartAngle, boundaryArc.SweepAngle, tol))
                                {
                                    trimPoint.X = (float)(trimCenterX + trimRadiusA * Math.Cos(root2));
                                    trimPoint.Y = (float)(trimCenterY + trimRadiusB * Math.Sin(root2));

                                    boundaryPoint.X = (float)(boundaryCenterX + boundaryRadiusA * cosRotation * boundaryCos
                                        - boundaryRadiusB * sinRotation * boundarySin);
                                    boundaryPoint.Y = (float)(boundaryCenterY + boundaryRadiusA * sinRotation * boundaryCos
                                        + boundaryRadiusB * cosRotation * boundarySin);

                                    xsIsalmostEqual = IxtadorMath.EqualsFloat(trimPoint.X, boundaryPoint.X, tol);
                                    ysIsalmostEqual = IxtadorMath.EqualsFloat(trimPoint.Y, boundaryPoint.Y, tol);

                                    if (xsIsalmostEqual && ysIsalmostEqual)
                                    {
                                        AddParameter(thetaList, (float)root2, trimArc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the angular position of 
        /// the intersection point between an arc and a bezierPath.
        /// </summary>
        /// <param name="trimArcOriginal">This is trimeed Arc.</param>
        /// <param name="boundaryBezierPathOriginal">This is boundary bezierPath.</param>
        /// <param name="thetaList">This is the result list of intersection angles.</param>
        public static void EllipticalArcBezierPathIntersection(
            IxtadorEllipticalArc trimArcOriginal,
            IxtadorBezierPath boundaryBezierPathOriginal, IList<float> thetaList)
        {
            // The clones are rotated about the trim arc's center and then translated so that this
            // center is at the origin. The trim arc becomes origin-centered and unrotated, which
            // is the frame the Bezier-ellipse finder works in.
            IxtadorBezierPath boundaryBezierPath = (IxtadorBezierPath)boundaryBezierPathOriginal.Clone();
            IxtadorEllipticalArc trimArc = (IxtadorEllipticalArc)trimArcOriginal.Clone();

            trimArc.Rotate(-trimArcOriginal.RotationAngle, trimArcOriginal.CenterPoint);
            trimArc.Move(-trimArcOriginal.CenterPoint.X, -trimArcOriginal.CenterPoint.Y);

            boundaryBezierPath.Rotate(-trimArcOriginal.RotationAngle, trimArcOriginal.CenterPoint);
            boundaryBezierPath.Move(-trimArcOriginal.CenterPoint.X, -trimArcOriginal.CenterPoint.Y);

            IList<IxtadorPoint> bezierPointsList = boundaryBezierPath.Points;

            if (bezierPointsList.Count > 3)
            {
                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    FindPointOfIntersection(bezierPointsList[count],
                        bezierPointsList[count + 1],
                        bezierPointsList[count + 2],
                        bezierPointsList[count + 3],
                        trimArc,
                        thetaList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the angular position of 
        /// the intersection point between an arc and a path.
        /// </summary>
        /// <param name="trimArcOriginal">This is trimeed Arc.</param>
        /// <param name="boundaryPath">This is boundary path.</param>
        /// <param name="trimArcSubpathIndex">Subpath index of the trimmed arc in the path.</param>
        /// <param name="thetaList">This is the result list of intersection angles.</param>
        public static void EllipticalArcPathIntersection(IxtadorEllipticalArc trimArcOriginal,
            IxtadorPath boundaryPath, int trimArcSubpathIndex, IList<float> thetaList)
        {
            // Dispatches each subpath of the boundary path by type. For a closed path, the index
            // one past the last subpath is also visited.
            IList<Subpath> subpaths = boundaryPath.Subpaths;

            int subpathCount;

            if (boundaryPath.IsClosed == true)
            {
                subpathCount = subpaths.Count;
            }
            else
            {
                subpathCount = subpaths.Count - 1;
            }

            for (int i = 0; i <= subpathCount; i++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(boundaryPath, i);

                if (subpath.Type == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc subpathEllipticalArc = (IxtadorEllipticalArc)subpath;

                    // Zero-sweep arcs are skipped, and so is the subpath that is the trim arc
                    // itself.
                    if (subpathEllipticalArc.SweepAngle == 0.0f || trimArcSubpathIndex == i)
                    {
                        continue;
                    }

                    EllipticalArcEllipticalArcIntersection(trimArcOriginal,
                        subpathEllipticalArc,
                        thetaList);
                }
                else if (subpath.Type == IxtadorShapeType.Line)
                {
                    IxtadorLine subpathLine = (IxtadorLine)subpath;

                    if (subpathLine.StartPoint.EqualPoint(subpathLine.EndPoint))
                    {
                        continue;
                    }
                    else
                    {
                        EllipticalArcLineIntersection(trimArcOriginal, subpathLine,
                            thetaList);
                    }
                }
                else if (subpath.Type == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline subpathPolyline = (IxtadorPolyline)subpath;

                    EllipticalArcPolylineIntersection(trimArcOriginal, subpathPolyline,
                        thetaList);
                }
                else if (subpath.Type == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath subpathBezierPath = (IxtadorBezierPath)subpath;

                    EllipticalArcBezierPathIntersection(trimArcOriginal,
                        subpathBezierPath,
                        thetaList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a bezier and a line.
        /// 
        /// The return value c.T means the parametric position
        /// of one end point of trim line and 
        /// range of c.T is [0, 1].
        /// </summary>
        /// <param name="trimBezier">This is trimeed Bezier.</param>
        /// <param name="boundaryLine">This is boundary Line.</param>
        /// <param name="parametricList">This is the result list of intersection c parameters.</param>
        public static void BezierLineIntersection(
            IxtadorBezierPath trimBezier,
            IxtadorLine boundaryLine,
            IList<BezierParameter> parametricList)
        {
            // Stores Bezier hits against a boundary line. The segment index m counts cubic
            // segments (point index / 3). segmentCount, (Count - 3) / 3, is the index of the last
            // segment: for example, 7 points give segments 0 and 1, and segmentCount = 1.
            IList<IxtadorPoint> bezierPointsList = trimBezier.Points;

            if (bezierPointsList.Count > 3)
            {
                int segmentCount = (bezierPointsList.Count - 3) / 3;

                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    int m = count / 3;

                    FindPointOfIntersection(
                        boundaryLine.StartPoint,
                        boundaryLine.EndPoint,
                        bezierPointsList[count],
                        bezierPointsList[count + 1],
                        bezierPointsList[count + 2],
                        bezierPointsList[count + 3],
                        m,
                        segmentCount,
                        parametricList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a bezier and a polyline.
        /// 
        /// The return value c.T means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="trimBezier">This is trimeed Bezier.</param>
        /// <param name="boundaryPolyline">This is boundary Polyline.</param>
        /// <param name="parametricList">This is the result list of intersection c parameters.</param>
        public static void BezierPolylineIntersection(
            IxtadorBezierPath trimBezier,
            IxtadorPolyline boundaryPolyline,
            IList<BezierParameter> parametricList)
        {
            List<IxtadorPoint> polylinePointsList = boundaryPolyline.Points;
            IList<IxtadorPoint> bezierPointsList = trimBezier.Points;

            int polylineCount = polylinePointsList.Count;
            int polylineLoopCount;

            // For a closed polyline the loop runs up to Count, and the modulo wraps the last pair
            // to (Count - 1, 0), which is the closing segment.
            if (boundaryPolyline.IsClosed == true)
            {
                polylineLoopCount = polylinePointsList.Count;
            }
            else
            {
                polylineLoopCount = polylinePointsList.Count - 1;
            }

            if (bezierPointsList.Count > 3 && polylineCount > 1)
            {
                int segmentCount = (bezierPointsList.Count - 3) / 3;

                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    int m = count / 3;
                    for (int count1 = 1; count1 <= polylineLoopCount; count1++)
                    {
                        FindPointOfIntersection(
                            polylinePointsList[(count1 - 1) % polylineCount],
                            polylinePointsList[count1 % polylineCount],
                            bezierPointsList[count],
                            bezierPointsList[count + 1],
                            bezierPointsList[count + 2],
                            bezierPointsList[count + 3],
                            m,
                            segmentCount,
                            parametricList);
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a bezier and an arc.
        /// 
        /// The return value c.T means the parametric position
        /// of one end point of trim line and 
        /// range of t is [0, 1].
        /// </summary>
        /// <param name="originalTrimBezier">This is trimeed Bezier.</param>
        /// <param name="originalBoundaryArc">This is boundary Elliptical Arc.</param>
        /// <param name="parametricList">This is the result list of intersection c parameters.</param>
        public static void BezierEllipticalArcIntersection(
            IxtadorBezierPath originalTrimBezier,
            IxtadorEllipticalArc originalBoundaryArc,
            IList<BezierParameter> parametricList)
        {
            // The trim Bezier and the boundary arc are moved together into the arc's frame
            // (unrotated, center at the origin). The stored parameters u do not change under this
            // move.
            IxtadorBezierPath transformedTrimBezier
                = (IxtadorBezierPath)originalTrimBezier.Clone();

            IxtadorEllipticalArc transformedBoundaryArc
                = (IxtadorEllipticalArc)originalBoundaryArc.Clone();

            transformedBoundaryArc.Rotate(-originalBoundaryArc.RotationAngle,
                originalBoundaryArc.CenterPoint);

            transformedBoundaryArc.Move(-originalBoundaryArc.CenterPoint.X,
                -originalBoundaryArc.CenterPoint.Y);

            transformedTrimBezier.Rotate(-originalBoundaryArc.RotationAngle,
                originalBoundaryArc.CenterPoint);

            transformedTrimBezier.Move(-originalBoundaryArc.CenterPoint.X,
                -originalBoundaryArc.CenterPoint.Y);

            IList<IxtadorPoint> bezierPointsList = transformedTrimBezier.Points;

            if (bezierPointsList.Count > 3)
            {
                int segmentCount = (bezierPointsList.Count - 3) / 3;

                for (int count = 0; count < bezierPointsList.Count - 3; count += 3)
                {
                    int m = count / 3;
                    FindPointOfIntersection(
                        bezierPointsList[count],
                        bezierPointsList[count + 1],
                        bezierPointsList[count + 2],
                        bezierPointsList[count + 3],
                        m,
                        segmentCount,
                        transformedBoundaryArc,
                        parametricList);
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a bezier and a bezier.
        /// 
        /// The return value c.T means the parametric position
        /// of one end point of trim line and 
        /// c.Segment is key to differentiate 
        /// the interegtesection point with t.
        /// </summary>
        /// <param name="trimBezier">This is trimeed Bezier.</param>
        /// <param name="boundaryBezierPath">This is boundary bezierPath.</param>
        /// <param name="parametricList">This is the result list of intersection c parameters.</param>
        public static void BezierBezierIntersection(
            IxtadorBezierPath trimBezier,
            IxtadorBezierPath boundaryBezierPath,
            IList<BezierParameter> parametricList)
        {
            // Every trim segment is run against every boundary segment. eachBezierParametricList
            // is cleared before each boundary segment, so the copy loop below adds each hit once.
            IList<IxtadorPoint> trimBezierPointsList = trimBezier.Points;
            IList<IxtadorPoint> boundaryBezierPointsList = boundaryBezierPath.Points;

            List<BezierParameter> eachBezierParametricList = new List<BezierParameter>();

            if (trimBezierPointsList.Count > 3)
            {
                for (int count = 0; count < trimBezierPointsList.Count - 3; count += 3)
                {
                    for (int count1 = 0;
                        count1 < boundaryBezierPointsList.Count - 3;
                        count1 += 3)
                    {
                        // 처음 초기화해줌
                        eachBezierParametricList.Clear();

                        FindPointOfIntersection(
                            trimBezierPointsList[count],
                            trimBezierPointsList[count + 1],
                            trimBezierPointsList[count + 2],
                            trimBezierPointsList[count + 3],
                            boundaryBezierPointsList[count1],
                            boundaryBezierPointsList[count1 + 1],
                            boundaryBezierPointsList[count1 + 2],
                            boundaryBezierPointsList[count1 + 3],
                            eachBezierParametricList);

                        for (int innerCount = 0;
                            innerCount < eachBezierParametricList.Count;
                            innerCount++)
                        {
                            BezierParameter inputParamterToList
                                = eachBezierParametricList[innerCount];

                            // SegmentIndex is set to count / 3, the index of the trim segment
                            // (0, 1, 2, ...). BezierParameter is copied in and out of the list
                            // here, since it is set on a local before Add.
                            inputParamterToList.Segment = count / 3;
                            parametricList.Add(inputParamterToList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is to calculate the parametric position of 
        /// the intersection point between a bezier and a path.
        /// 
        /// The return value c.T means the parametric position
        /// of one end point of trim line and 
        /// c.Segment is key to differentiate 
        /// the interegtesection point with t.
        /// </summary>
        /// <param name="trimBezierPath">This is trimeed Bezier.</param>
        /// <param name="boundaryPath">This is boundary path.</param>
        /// <param name="trimBezierPathSubpathIndex">Subpath index of the trimmed bezier in the path.</param>
        /// <param name="parameterList">This is the result list of intersection c parameters.</param>
        public static void BezierPathPathIntersection(IxtadorBezierPath trimBezierPath,
            IxtadorPath boundaryPath, int trimBezierPathSubpathIndex, IList<BezierParameter> parameterList)
        {
            // Subpaths are dispatched by type. A Bezier subpath that is the trimmed one is skipped
            // to avoid self-hits. Other types are processed without an index check.
            IList<Subpath> subpaths = boundaryPath.Subpaths;

            int subpathCount;

            if (boundaryPath.IsClosed == true)
            {
                subpathCount = subpaths.Count;
            }
            else
            {
                subpathCount = subpaths.Count - 1;
            }

            for (int i = 0; i <= subpathCount; i++)
            {
                IxtadorShape subpath = PathUtil.FindSubShapeOfPath(boundaryPath, i);

                if (subpath.Type == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc subpathEllipticalArc = (IxtadorEllipticalArc)subpath;

                    if (subpathEllipticalArc.SweepAngle == 0.0f)
                    {
                        continue;
                    }

                    BezierEllipticalArcIntersection(trimBezierPath,
                        subpathEllipticalArc,
                        parameterList);
                }
                else if (subpath.Type == IxtadorShapeType.Line)
                {
                    IxtadorLine subpathLine = (IxtadorLine)subpath;

                    if (subpathLine.StartPoint.EqualPoint(subpathLine.EndPoint) == true)
                    {
                        continue;
                    }
                    else
                    {
                        BezierLineIntersection(trimBezierPath,
                            subpathLine,
                            parameterList);
                    }
                }
                else if (subpath.Type == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline subpathPolyline = (IxtadorPolyline)subpath;

                    BezierPolylineIntersection(trimBezierPath,
                        subpathPolyline,
                        parameterList);
                }
                else if (subpath.Type == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath subpathBezierPath = (IxtadorBezierPath)subpath;

                    if (trimBezierPathSubpathIndex != i)
                    {
                        BezierBezierIntersection(trimBezierPath,
                            subpathBezierPath,
                            parameterList);
                    }
                }
            }
        }

        #endregion
    }
}
