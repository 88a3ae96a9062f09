/*
 * Extends an elliptical arc to the nearest intersection with surrounding lines, polylines and
 * other elliptical arcs, moving whichever end is nearer a picked point. CreateTrimmedArc hands
 * each shape in the list to an intersector. The intersector rotates copies into the target's
 * axis-aligned frame and solves a quadratic for segments or a quartic for arcs. Each crossing
 * lying off the target arc becomes a parameter angle on the target ellipse, and AddAngle adds it
 * to one shared list. The pick point then decides whether the start or the end moves,
 * NormalizeBelow or NormalizeAbove wraps the angles to that side, and the nearest one becomes the
 * new boundary on a cloned arc.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
namespace Ixtador.Forms.Util
{
    /// <summary>
    /// Helper with no state; every member is static and CreateTrimmedArc is its only public entry
    /// point.
    /// </summary>
    internal sealed class EllipticalArcTrimmer
    {
        /// <summary>
        /// Private so no instance can be created.
        /// </summary>
        private EllipticalArcTrimmer()
        {
        }
        // Fields
        private static float angleEpsilon = 1E-06f;

        // Methods
        private static void IntersectLine(IxtadorEllipticalArc target, IxtadorLine other, List<float> angles)
        {
            // Finds where the segment from the line's start to its end crosses the target ellipse,
            // and records each crossing's parameter angle if it lies outside the arc's current
            // span. num10 is the tolerance passed to IsAngleOnArc and stays zero.
            double num = 0.0;
            double num2 = 0.0;
            double num3 = 0.0;
            double num4 = 0.0;
            double num5 = 0.0;
            double num6 = 0.0;
            double num7 = 0.0;
            double num8 = 0.0;
            double num9 = 0.0;
            float num10 = 0f;
            // Copies are rotated rather than the arguments, and both are turned by minus the
            // target's rotation so the ellipse axes line up with x and y.
            IxtadorLine line = (IxtadorLine)other.Clone();
            line.Rotate(-target.getRotation());
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)target.Clone();
            arc.Rotate(-target.getRotation());
            // num8 and num9 are the semi-axes a and b; the second is the ratio times the x radius.
            num8 = arc.XRadius();
            num9 = arc.getRatio() * num8;
            // The segment is P(t) = start + t·(num, num2), with num3 and num4 its start relative
            // to the centre; t runs from 0 to 1 along the segment.
            num = line.getEnd().x - line.getStart().x;
            num2 = line.getEnd().y - line.getStart().y;
            num3 = line.getStart().x - arc.getCenter().x;
            num4 = line.getStart().y - arc.getCenter().y;
            // Substituting P(t) into b²x² + a²y² = a²b² gives num5·t² + num6·t + num7 = 0.
            // Example: a = 2, b = 1, segment (-3,0) to (3,0) about the centre gives 36t² − 36t + 5
            // = 0, so t = 1/6 and 5/6, the points (-2,0) and (2,0).
            num5 = ((num9 * num9) * (num * num)) + ((num8 * num8) * (num2 * num2));
            num6 = ((((num9 * num9) * 2.0) * num) * num3) + ((((num8 * num8) * 2.0) * num2) * num4);
            num7 = ((((num9 * num9) * num3) * num3) + ((num8 * num8) * (num4 * num4))) - ((num8 * num8) * (num9 * num9));
            double[] pfCArray = new double[] { num5, num6, num7 };
            // Skips the degenerate case where both the t² and t coefficients vanish, leaving
            // nothing in t to solve.
            if ((num5 != 0.0) || (num6 != 0.0))
            {
                ComplexNumber[] complexNumberArray = ComplexNumber.SolveQuadratic(pfCArray);
                for (int i = 0; i < complexNumberArray.Length; i++)
                {
                    // Only real roots are crossings; a complex pair means the line misses the
                    // ellipse.
                    if (complexNumberArray[i].Imaginary == 0.0)
                    {
                        double num12 = complexNumberArray[i].Real;
                        // Roots outside 0..1 meet the infinite line beyond the segment's ends.
                        if ((num12 >= 0.0) && (num12 <= 1.0))
                        {
                            // Dividing x by a and y by b before Atan2 yields the ellipse parameter
                            // angle, not the polar angle; in the example above (-2,0) gives π and
                            // (2,0) gives 0.
                            double num13 = ((num12 * num) + num3) / ((double)num8);
                            double num14 = Math.Atan2(((num12 * num2) + num4) / ((double)num9), num13);
                            // Crossings already inside the arc's span are dropped; only those the
                            // arc could grow into are kept.
                            if (!MathEx.IsAngleOnArc((float)num14, arc.getStartAngle(), arc.getSweepAngle(), num10))
                            {
                                AddAngle((float)num14, angles, arc.getStartAngle(), arc.getSweepAngle());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds where the target ellipse meets another elliptical arc, recording the target
        /// parameter angle of each crossing that is off the target arc but on the other arc.
        /// Passing the target itself as other does nothing.
        /// </summary>
        private static void IntersectArc(IxtadorEllipticalArc target, IxtadorEllipticalArc other, List<float> angles)
        {
            float pfEps = 1E-06f;
            if ((object)target != (object)other)
            {
                // Both clones are turned by minus the target's rotation, making the target
                // axis-aligned; the other keeps whatever rotation it reports afterwards, read into
                // cos and sin.
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)other.Clone();
                arc.Rotate(-target.getRotation());
                IxtadorEllipticalArc arc2 = (IxtadorEllipticalArc)target.Clone();
                arc2.Rotate(-target.getRotation());
                // num2, num3 are the target's semi-axes a, b; num4, num5 are the other's a2, b2;
                // dx, dy is the target centre relative to the other centre.
                float num2 = arc2.XRadius();
                float num3 = arc2.getRatio() * num2;
                float num4 = arc.XRadius();
                float num5 = arc.getRatio() * num4;
                double cos = Math.Cos(arc.getRotation());
                double sin = Math.Sin(arc.getRotation());
                double x1 = arc2.getCenter().x;
                double y1 = arc2.getCenter().y;
                double x2 = arc.getCenter().x;
                double y2 = arc.getCenter().y;
                double dx = x1 - x2;
                double dy = y1 - y2;
                // num7, num8 and num9 form the other ellipse's equation num8·px² + num7·px·py +
                // num9·py² = num6 for an offset (px, py) from its centre; num6 reduces to a2²·b2²
                // because cos² + sin² is 1.
                double num6 = num4 * num4 * num5 * num5 * (cos * cos + sin * sin) * (cos * cos + sin * sin);
                double num7 = 2.0 * cos * sin * (num5 * num5 - num4 * num4);
                double num8 = num5 * num5 * cos * cos + num4 * num4 * sin * sin;
                double num9 = num5 * num5 * sin * sin + num4 * num4 * cos * cos;
                // Putting the target point (dx + a·cosθ, dy + b·sinθ) into that equation gives
                // num10·cos²θ + num11·sin²θ + num12·cosθ + num13·sinθ + num14·sinθ·cosθ + num15 =
                // 0.
                double num10 = num8 * num2 * num2;
                double num11 = num9 * num3 * num3;
                double num12 = 2.0 * dx * num8 * num2 + num7 * dy * num2;
                double num13 = 2.0 * dy * num9 * num3 + num7 * dx * num3;
                double num14 = num7 * num2 * num3;
                double num15 = num8 * dx * dx + num9 * dy * dy + num7 * dx * dy - num6;
                // The substitution u = tan(θ/2) turns this into a quartic in u; num16 down to
                // num20 are its coefficients from u⁴ to the constant, kept in that order in the
                // array.
                double num16 = num10 + num15 - num12;
                double num17 = 2.0 * num13 - 2.0 * num14;
                double num18 = 4.0 * num11 + 2.0 * num15 - 2.0 * num10;
                double num19 = 2.0 * num13 + 2.0 * num14;
                double num20 = num10 + num15 + num12;
                float[] pfCArray = new float[] { (float)num16, (float)num17, (float)num18, (float)num19, (float)num20 };
                // Skips the solve when every non-constant coefficient is zero.
                if ((num16 != 0.0) || (num17 != 0.0) || (num18 != 0.0) || (num19 != 0.0))
                {
                    ComplexNumber[] complexNumberArray = ComplexNumber.SolvePolynomial(pfCArray);
                    for (int i = 0; i < complexNumberArray.Length; i++)
                    {
                        if (complexNumberArray[i].Imaginary == 0.0)
                        {
                            // Maps each real root back to θ = 2·atan(u); num22 is the opposite
                            // parameter θ + π, tried when θ does not check out.
                            double num21 = 2.0 * Math.Atan(complexNumberArray[i].Real);
                            double num22 = num21 + Math.PI;
                            num21 = MathEx.NormalizeAngle((float)num21);
                            num22 = MathEx.NormalizeAngle((float)num22);
                            IxtadorPoint point = new IxtadorPoint();
                            IxtadorPoint point2 = new IxtadorPoint();
                            // Recovers the other arc's own parameter angle at the target point by
                            // undoing its rotation and dividing by its radii; denom is a2·b2.
                            double denom = num5 * num4 * (sin * sin + cos * cos);
                            double px = dx + num2 * Math.Cos(num21);
                            double py = dy + num3 * Math.Sin(num21);
                            double sinOther = (-num4 * sin * px + num4 * cos * py) / denom;
                            double cosOther = (num5 * cos * px + num5 * sin * py) / denom;
                            double num23 = Math.Atan2(sinOther, cosOther);
                            // point is the crossing on the target and point2 the point the
                            // recovered angle gives on the other ellipse; they agree within pfEps
                            // only when θ lies on both.
                            point.x = (float)(x1 + num2 * Math.Cos(num21));
                            point.y = (float)(y1 + num3 * Math.Sin(num21));
                            point2.x = (float)(x2 + num4 * cos * cosOther - num5 * sin * sinOther);
                            point2.y = (float)(y2 + num4 * sin * cosOther + num5 * cos * sinOther);
                            bool flag = MathEx.IsAlmostEqual(point.x, point2.x, pfEps);
                            bool flag2 = MathEx.IsAlmostEqual(point.y, point2.y, pfEps);
                            if (flag & flag2)
                            {
                                // Kept only if the crossing is outside the target arc's span yet
                                // inside the other arc's span, so the target can grow to meet it.
                                if (!MathEx.IsAngleOnArc((float)num21, arc2.getStartAngle(), arc2.getSweepAngle(), pfEps))
                                {
                                    if (MathEx.IsAngleOnArc((float)num23, arc.getStartAngle(), arc.getSweepAngle(), pfEps))
                                    {
                                        AddAngle((float)num21, angles, arc2.getStartAngle(), arc2.getSweepAngle());
                                    }
                                }
                            }
                            else if (!MathEx.IsAngleOnArc((float)num22, arc2.getStartAngle(), arc2.getSweepAngle(), pfEps))
                            {
                                // When θ fails the check, θ + π is tried. It is added only if it
                                // is off the target arc, its recomputed angle is on the other arc,
                                // and both points agree.
                                px = dx + num2 * Math.Cos(num22);
                                py = dy + num3 * Math.Sin(num22);
                                sinOther = (-num4 * sin * px + num4 * cos * py) / denom;
                                cosOther = (num5 * cos * px + num5 * sin * py) / denom;
                                num23 = Math.Atan2(sinOther, cosOther);
                                if (MathEx.IsAngleOnArc((float)num23, arc.getStartAngle(), arc.getSweepAngle(), pfEps))
                                {
                                    point.x = (float)(x1 + num2 * Math.Cos(num22));
                                    point.y = (float)(y1 + num3 * Math.Sin(num22));
                                    point2.x = (float)(x2 + num4 * cos * cosOther - num5 * sin * sinOther);
                                    point2.y = (float)(y2 + num4 * sin * cosOther + num5 * cos * sinOther);
                                    flag = MathEx.IsAlmostEqual(point.x, point2.x, pfEps);
                                    flag2 = MathEx.IsAlmostEqual(point.y, point2.y, pfEps);
                                    if (flag & flag2)
                                    {
                                        AddAngle((float)num22, angles, arc2.getStartAngle(), arc2.getSweepAngle());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the segment-ellipse quadratic from IntersectLine to each pair of consecutive
        /// vertices, and to the closing edge of a closed polyline. Coefficients go to
        /// SolvePolynomial as floats, and IsAngleOnArc uses a 1E-06 tolerance.
        /// </summary>
        private static void IntersectPolyline(IxtadorEllipticalArc target, IxtadorPolyline polyline, List<float> angles)
        {
            double num = 0.0;
            double num2 = 0.0;
            float pfEps = 1E-06f;
            IxtadorPolyline geomPolylinePtr = (IxtadorPolyline)polyline.Clone();
            geomPolylinePtr.Rotate(-target.getRotation());
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)target.Clone();
            arc.Rotate(-target.getRotation());
            num = arc.XRadius();
            num2 = arc.getRatio() * num;
            List<IxtadorPoint> pointList = geomPolylinePtr.getPoints();
            // With fewer than two vertices there is no segment and nothing is added.
            if (pointList.Count > 1)
            {
                double num4;
                double num5;
                double num6;
                double num7;
                double num8;
                double num9;
                double num10;
                int num13;
                int num3 = 1;
                while (num3 < pointList.Count)
                {
                    // Segment from vertex num3 − 1 to num3: num4, num5 is its direction and num6,
                    // num7 its start relative to the centre.
                    num4 = pointList[num3].x - pointList[num3 - 1].x;
                    num5 = pointList[num3].y - pointList[num3 - 1].y;
                    num6 = pointList[num3 - 1].x - arc.getCenter().x;
                    num7 = pointList[num3 - 1].y - arc.getCenter().y;
                    num8 = ((num2 * num2) * (num4 * num4)) + ((num * num) * (num5 * num5));
                    num9 = (((num2 * num2) * 2.0) * num4 * num6) + (((num * num) * 2.0) * num5 * num7);
                    num10 = ((((num2 * num2) * num6) * num6) + ((num * num) * (num7 * num7))) - ((num * num) * (num2 * num2));
                    float[] pfCArray = new float[] { (float)num8, (float)num9, (float)num10 };
                    if ((num8 != 0.0) || (num9 != 0.0))
                    {
                        ComplexNumber[] complexNumberArray = ComplexNumber.SolvePolynomial(pfCArray);
                        for (num13 = 0; num13 < complexNumberArray.Length; num13++)
                        {
                            if (complexNumberArray[num13].Imaginary == 0.0)
                            {
                                float pfAngle = (float)complexNumberArray[num13].Real;
                                if ((pfAngle >= 0f) && (pfAngle <= 1f))
                                {
                                    double num15 = ((pfAngle * num4) + num6) / ((double)num);
                                    float num17 = (float)Math.Atan2(((pfAngle * num5) + num7) / ((double)num2), num15);
                                    if (!MathEx.IsAngleOnArc(num17, arc.getStartAngle(), arc.getSweepAngle(), pfEps))
                                    {
                                        AddAngle(num17, angles, arc.getStartAngle(), arc.getSweepAngle());
                                    }
                                }
                            }
                        }
                    }
                    num3++;
                }
                // The closing segment runs from the last vertex back to the first.
                if (geomPolylinePtr.isClosed())
                {
                    double num19;
                    double num20;
                    double num21;
                    double num22;
                    double num23;
                    double num24;
                    double num12;
                    int num25 = pointList.Count;
                    num19 = pointList[0].x - pointList[num25 - 1].x;
                    num20 = pointList[0].y - pointList[num25 - 1].y;
                    num21 = pointList[num25 - 1].x - arc.getCenter().x;
                    num22 = pointList[num25 - 1].y - arc.getCenter().y;
                    num23 = ((num2 * num2) * (num19 * num19)) + ((num * num) * (num20 * num20));
                    num24 = (((num2 * num2) * 2.0) * num19 * num21) + (((num * num) * 2.0) * num20 * num22);
                    num12 = ((((num2 * num2) * num21) * num21) + ((num * num) * (num22 * num22))) - ((num * num) * (num2 * num2));
                    float[] pfCArray = new float[] { (float)num23, (float)num24, (float)num12 };
                    if ((num23 != 0.0) || (num24 != 0.0) || (num12 != 0.0))
                    {
                        ComplexNumber[] complexNumberArray = ComplexNumber.SolvePolynomial(pfCArray);
                        for (num13 = 0; num13 < complexNumberArray.Length; num13++)
                        {
                            if (complexNumberArray[num13].Imaginary == 0.0)
                            {
                                float pfAngle = (float)complexNumberArray[num13].Real;
                                if ((pfAngle >= 0f) && (pfAngle <= 1f))
                                {
                                    double num26 = ((pfAngle * num19) + num21) / ((double)num);
                                    float num27 = (float)Math.Atan2(((pfAngle * num20) + num22) / ((double)num2), num26);
                                    if (!MathEx.IsAngleOnArc(num27, arc.getStartAngle(), arc.getSweepAngle(), pfEps))
                                    {
                                        AddAngle(num27, angles, arc.getStartAngle(), arc.getSweepAngle());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends an angle unless that exact float value is already listed, or IsEq with
        /// angleEpsilon matches it to the arc's start or to start + sweep. Crossings at the arc's
        /// own ends therefore never become a new end.
        /// </summary>
        private static void AddAngle(float angle, List<float> angles, float startAngle, float sweepAngle)
        {
            if (angles.IndexOf(angle) < 0)
            {
                if (!MathEx.IsEq(angle, startAngle, angleEpsilon))
                {
                    if (!MathEx.IsEq(angle, startAngle + sweepAngle, angleEpsilon))
                    {
                        angles.Add(angle);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list with each angle shifted by whole turns into (limit − 2π, limit],
        /// keeping input order. Example: limit 1, angle 8 becomes 8 − 2·6.2832 = −4.566.
        /// </summary>
        private static List<float> NormalizeBelow(List<float> angles, float limit)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < angles.Count; i++)
            {
                float num2 = angles[i];
                while (num2 < limit)
                {
                    num2 += 6.2831855f;
                }
                while (num2 > limit)
                {
                    num2 -= 6.2831855f;
                }
                list.Add(num2);
            }
            return list;
        }

        /// <summary>
        /// Counterpart of NormalizeBelow: each angle ends in [limit, limit + 2π). Example: limit 1,
        /// angle −5 becomes −5 + 6.2832 = 1.283.
        /// </summary>
        private static List<float> NormalizeAbove(List<float> angles, float limit)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < angles.Count; i++)
            {
                float num2 = angles[i];
                while (num2 > limit)
                {
                    num2 -= 6.2831855f;
                }
                while (num2 < limit)
                {
                    num2 += 6.2831855f;
                }
                list.Add(num2);
            }
            return list;
        }

        /// <summary>
        /// Returns a clone of target with its start or end moved to the nearest recorded
        /// intersection. Lines with coincident ends and arcs of zero sweep are skipped, and shape
        /// types other than arc, line and polyline are ignored.
        /// </summary>
        public static IxtadorShape CreateTrimmedArc(IxtadorEllipticalArc target, IList<IxtadorShape> sortedList, IxtadorPoint point)
        {
            IxtadorShape shape = null;
            List<float> pfAngleList = new List<float>();
            // num and num2 hold the original start and sweep for the new-sweep formulas below.
            float num = target.getStartAngle();
            float num2 = target.getSweepAngle();
            float num5;
            float num6;
            bool flag;
            int num4 = 0;
            while (num4 < sortedList.Count)
            {
                switch (sortedList[num4].getShapeType())
                {
                    case IxtadorShapeType.IxtadorEllipticalArcShape:
                        if (((IxtadorEllipticalArc)sortedList[num4]).getSweepAngle() != 0f)
                        {
                            IntersectArc(target, (IxtadorEllipticalArc)sortedList[num4], pfAngleList);
                        }
                        break;

                    case IxtadorShapeType.IxtadorLineShape:
                        IxtadorLine line = (IxtadorLine)sortedList[num4];
                        if (!MathEx.IsSamePoint(line.getStart(), line.getEnd()))
                        {
                            IntersectLine(target, line, pfAngleList);
                        }
                        break;

                    case IxtadorShapeType.IxtadorPolylineShape:
                        IxtadorPolyline polyline = (IxtadorPolyline)sortedList[num4];
                        IntersectPolyline(target, polyline, pfAngleList);
                        break;
                }
                num4++;
            }
            // The pick point is brought into the target's frame: rotated back about the centre,
            // then shifted so the centre is the origin.
            IxtadorPoint point3 = new IxtadorPoint(point.x, point.y);
            point3.Rotate(-target.getRotation(), target.getCenter());
            point3.Translate(-target.getCenter().x, -target.getCenter().y);
            num5 = target.XRadius();
            num6 = target.getRatio() * target.XRadius();
            // flag is true when the pick falls in the half of the arc next to its start (start to
            // start + sweep/2), so the start moves; otherwise the end at start + sweep moves.
            flag = MathEx.IsAngleOnArc((float)point3.getAngleOnEllipse(num5, num6), target.getStartAngle(), target.getSweepAngle() / 2f, angleEpsilon);
            // With no recorded angles nothing is cloned and null is returned.
            if (pfAngleList.Count > 0)
            {
                List<float> list;
                float number = 0f;
                float num8 = 0f;
                // Positive sweep, moving the start: take the largest angle after NormalizeBelow
                // and grow the sweep by the gap. Example: start 0, sweep 1.5708, angle 5.0 wraps
                // to −1.2832, giving start −1.2832 and sweep 2.854.
                if (target.getSweepAngle() > 0f)
                {
                    if (flag)
                    {
                        list = NormalizeBelow(pfAngleList, target.getStartAngle());
                        list.Sort();
                        number = list[list.Count - 1];
                        num8 = num2 + (num - number);
                    }
                    else
                    {
                        // Moving the end keeps the start, takes the smallest angle at or above
                        // start + sweep and adds its distance to the sweep.
                        list = NormalizeAbove(pfAngleList, target.getStartAngle() + target.getSweepAngle());
                        list.Sort();
                        number = num;
                        num8 = num2 + (list[0] - (target.getStartAngle() + target.getSweepAngle()));
                    }
                }
                else if (flag)
                {
                    // A negative sweep runs clockwise, so directions flip: the start moves to the
                    // smallest angle at or above it, and the sweep grows more negative by the gap.
                    list = NormalizeAbove(pfAngleList, target.getStartAngle());
                    list.Sort();
                    number = list[0];
                    num8 = num2 + (num - number);
                }
                else
                {
                    // The end of a clockwise arc moves to the largest angle at or below start +
                    // sweep.
                    list = NormalizeBelow(pfAngleList, target.getStartAngle() + target.getSweepAngle());
                    list.Sort();
                    number = num;
                    num8 = num2 + (list[list.Count - 1] - (target.getStartAngle() + target.getSweepAngle()));
                }
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)target.Clone();
                arc.setStartAngle(number);
                // A positive sweep is capped at one full turn; a negative result passes through
                // unchanged.
                arc.setSweepAngle((num8 <= 6.2831853071795862) ? num8 : 6.2831855f);
                shape = arc;
            }
            return shape;
        }
    }
}
