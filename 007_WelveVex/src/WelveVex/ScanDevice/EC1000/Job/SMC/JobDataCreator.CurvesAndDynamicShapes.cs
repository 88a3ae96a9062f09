/*
 * Turns spiral, circular and elliptical arc, precision circle and Bézier scan commands into jump
 * and mark calls on a BinaryVectorImage, and writes the Lua script that creates dynamic barcode,
 * text and image objects. With skywriting on, spirals and circle arcs get lead segments: a jump to
 * a point before the start and a jump past the end, placed either along a chord of the sampled
 * spiral or along the tangent of a circle. Circular lead-ins zero the mark and jump delays and
 * change the jump speed, and circular lead-outs write the jump speed and delays read by
 * GetShapeLaserProperties back, so the two bracket the marked path. Ellipses and Bézier paths are
 * exploded into polylines by ShapeExploder and passed on as polyline commands or as separate
 * jump-mark pairs. Dynamic shapes are set up once per variable name, tracked in the dynamicShapes
 * dictionary shared with the rest of the class.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WelveVex.ScanDevice.EC1000.Job.SMC
{
    internal partial class JobDataCreator
    {
        #region Private Methods

        /// <summary>
        /// Without skywriting the spiral goes straight to the two-argument overload. With it, the
        /// spiral is sampled as a list of parameters t, where a point lies at radius pitch*t and
        /// polar angle 2πt+startingAngle with y mirrored by direction. The first or last two
        /// samples set a straight lead direction. Where the command asks for rotations at the inner
        /// or outer radius, a tangent lead on that circle is used instead. Lead-in, spiral and
        /// lead-out are emitted in that order.
        /// </summary>
        private static void AddSpiralScanCommand(BinaryVectorImage vectorImage, SpiralScanCommand spiralScanCommand,
            bool enableSkyWriting, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables)
        {
            if (enableSkyWriting)
            {
                float jumpSpeed = 0;
                float markSpeed = 0;
                int jumpDelay = 0;
                int firstMarkDelay = 0;
                int lastMarkDelay = 0;
                float laserTraversalTime = 0;
                // Fills the timing of this command set from the laser variables; the traversal
                // value, jump speed, jump delay and first mark delay are the ones read below.
                GetShapeLaserProperties(
                    scanningShapes,
                    laserVariables,
                    ref laserTraversalTime,
                    ref jumpSpeed,
                    ref jumpDelay,
                    ref firstMarkDelay,
                    ref lastMarkDelay,
                    ref markSpeed);

                float xCenter = spiralScanCommand.CenterPoint.X;
                float yCenter = spiralScanCommand.CenterPoint.Y;
                float pitch = spiralScanCommand.Pitch;
                float outerScanRadius = spiralScanCommand.OuterRadius;
                float innerScanRadius = spiralScanCommand.InnerRadius;
                // Lead length is the traversal value times the first mark delay, divided by a
                // million; a traversal of 500 with a delay of 200 gives 0.1.
                float innerOffset = laserTraversalTime * firstMarkDelay / 1000000;
                var maxSegemtationError = 0.020f;
                bool outwards = spiralScanCommand.Outwards;
                bool clockwise = spiralScanCommand.Clockwise;
                float angle = spiralScanCommand.Angle;
                // Constants of the adaptive step search near the centre: the initial step is
                // 0.228*(maxSegmentL/pitch)^0.388 turns, and the test point lies at 0.75 of each
                // trial step.
                const float radiusDependentScaleConst = 0.228f;
                const float radiusDependentScaleExp = 0.388f;
                const float minEvaluatorIncrementDistance = 0.75f;

                // The parameter list is always built from the inner to the outer radius, so an
                // inward spiral reverses the sense of rotation here so that running it from
                // outside in still turns in the commanded sense.
                if (!outwards) { clockwise = !clockwise; }
                // Inner and outer radius expressed in turns of the spiral: with pitch 0.1, radii
                // 0.5 and 2 give parameters 5 and 20.
                float overwriteAngle = innerScanRadius / pitch;
                float maxRadDivPitch = outerScanRadius / pitch;
                // A direction of -1 mirrors every y coordinate below, turning the
                // counter-clockwise spiral into a clockwise one; a mirrored point at polar angle a
                // equals a point at angle -a, which is why later circle angles are multiplied by
                // direction.
                int direction = clockwise ? -1 : 1;
                float calcRadX = outerScanRadius * (float)Math.Cos(angle); // to calculate angle
                // outerScanRadius/pitch/maxRadDivPitch equals 1, so this is
                // atan2(direction*sin(angle), cos(angle)): angle itself for direction 1, its
                // negation wrapped into (-π, π] for -1, so π/2 becomes -π/2.
                float startingAngle = (float)Math.Atan2(direction * outerScanRadius * (float)Math.Sin(angle) / pitch / maxRadDivPitch, calcRadX / pitch / maxRadDivPitch);
                // Subtracting 2π times the start parameter makes 2πt+startingAngle equal the value
                // above at the end where marking begins: the inner parameter for an outward
                // spiral, the outer one for an inward spiral.
                if (outwards)
                {
                    startingAngle -= (float)(2 * Math.PI * overwriteAngle);
                }
                else
                {
                    startingAngle -= (float)(2 * Math.PI * maxRadDivPitch);
                }

                // Allowed chord deviation is pitch/4 but never above 0.020; pitch 0.05 gives
                // 0.0125, pitch 0.1 gives 0.020.
                float maxSegmentL = pitch / 4;
                if (maxSegmentL > maxSegemtationError)
                {
                    maxSegmentL = maxSegemtationError;
                }

                float invPitch = 1 / pitch;
                // Initial trial step in turns for the adaptive search; with maxSegmentL/pitch of
                // 0.2 it is 0.228*0.2^0.388, about 0.122. The value is carried from one sample to
                // the next and keeps its last rescaled size.
                float maxSegment = (float)(radiusDependentScaleConst * (Math.Pow((maxSegmentL * invPitch), radiusDependentScaleExp)));
                // Parameter threshold below which the adaptive search runs. As maxSegmentL is at
                // most pitch/4, the quotient is at most 0.125 and the clamp sets the threshold to
                // 1 for a positive pitch, so the first turn around the centre is searched
                // adaptively.
                float minSegment = maxSegmentL * invPitch / 2; // minimum angle between points
                if (minSegment < 1) { minSegment = 1; }
                // Lower deviation bound: a trial step whose test point lies closer to the chord
                // than a quarter of maxSegmentL is grown.
                float minCheckDstance = maxSegmentL / 4;
                //calculate angle
                float tA = overwriteAngle;
                // Accepted parameters in ascending order, from the inner parameter up to exactly
                // the outer one. When the inner radius is below the outer radius the list holds at
                // least two entries, which the lead segments below index from both ends.
                List<float> arc = new List<float>();
                do
                {
                    arc.Add(tA); // add calcualted point
                    // Exact float comparison works because the step below is clamped to
                    // maxRadDivPitch itself, so the final sample equals it.
                    if (tA == maxRadDivPitch)
                    {
                        break; // Calculation is over.
                    }
                    if (tA < minSegment)
                    {
                        // Use radius dependent scales for smallest radim.
                        float nA = tA;
                        double d = -1E+06;
                        // Current point on an unrotated spiral without the centre offset; rotation
                        // and offset do not change a chord's deviation, so the search leaves them
                        // out.
                        float x00 = pitch * tA * (float)Math.Cos(2 * Math.PI * tA), y00 = pitch * tA * (float)Math.Sin(2 * Math.PI * tA), x11, y11, x12, y12, angle12;
                        // Tries a step, measures how far the point at 75% of it lies from the
                        // chord between the current point and the trial end, and rescales: above
                        // maxSegmentL the step shrinks by 5/6 and is retried, between a quarter of
                        // maxSegmentL and maxSegmentL it is accepted, below that it grows by
                        // 13/10. A step of 0.12 shrinks to 0.10 or grows to 0.156.
                        do
                        {
                            nA = tA + maxSegment;
                            float magicNumber = tA + minEvaluatorIncrementDistance * (nA - tA);
                            x11 = pitch * nA * (float)Math.Cos(2 * Math.PI * nA);
                            y11 = pitch * nA * (float)Math.Sin(2 * Math.PI * nA);
                            angle12 = (float)(2 * Math.PI * magicNumber);
                            x12 = pitch * magicNumber * (float)Math.Cos(angle12);
                            y12 = pitch * magicNumber * (float)Math.Sin(angle12);
                            // The chord direction is taken as an angle with Math.Atan2, so a
                            // vertical chord needs no special case.
                            d = DistanceToProjection(x00, y00, (float)Math.Atan2(y11 - y00, x11 - x00), x12, y12);
                            //// Make sure that the distance to the projection is smaller (double projection, third point error).
                            if (d > maxSegmentL)
                            {
                                maxSegment = maxSegment * 5 / 6;
                                continue;
                            }
                            if (d > minCheckDstance)
                            {
                                break;
                            }
                            // Else if distance probably could be larger.
                            maxSegment = maxSegment * 13 / 10;
                        }
                        while (true);
                        // An accepted step longer than 0.1 turn advances only 0.1, about 36
                        // degrees, so near the centre no chord spans more than that; maxSegment
                        // keeps its searched size for the next sample.
                        if (nA - tA > 0.1f)
                        {
                            tA += 0.1f;
                        }
                        else
                        {
                            tA = nA;
                        }
                    }
                    else
                    {
                        // Outside the first turn a closed form is used: at radius r = pitch*tA, a
                        // chord spanning 2φ with φ = acos(1 - maxSegmentL/r) sags exactly
                        // maxSegmentL below the circle, and φ/π is that span in turns. With pitch
                        // 0.1 and maxSegmentL 0.02, tA 1 (r 0.1) gives acos(0.8)/π, about 0.205
                        // turn, and tA 10 (r 1) gives acos(0.98)/π, about 0.064, so steps in turns
                        // shrink as the radius grows.
                        tA = Math.Abs((float)(Math.Acos(1 - maxSegmentL / tA * invPitch) / Math.PI)) + tA;
                    }
                    // Clamping lands the last sample exactly on the outer parameter, which ends
                    // the loop at the next check.
                    if (tA > maxRadDivPitch)
                    { tA = maxRadDivPitch; } // Prevent from getting out of range
                } while (true);

                // Lead-in: an outward spiral starts at the inner end, an inward one at the outer
                // end.
                if (outwards)
                {
                    // No rotations at the inner radius: the lead-in runs straight back from
                    // arc[0], away from arc[1], along the first chord.
                    if (spiralScanCommand.InnerRotations == 0)
                    {
                        float a1 = arc[0];
                        float a2 = arc[1];

                        // Spiral point for parameter t: radius pitch*t at angle 2πt+startingAngle
                        // around the centre, with y mirrored by direction.
                        float tV = pitch * a1 * (float)Math.Cos(2 * Math.PI * a1 + startingAngle) + xCenter;
                        float tV1 = direction * pitch * a1 * (float)Math.Sin(2 * Math.PI * a1 + startingAngle) + yCenter;
                        float tV2 = pitch * a2 * (float)Math.Cos(2 * Math.PI * a2 + startingAngle) + xCenter;
                        float tV3 = direction * pitch * a2 * (float)Math.Sin(2 * Math.PI * a2 + startingAngle) + yCenter;

                        AddSkyWritingSegment(tV, tV1, tV2, tV3, spiralScanCommand.CenterPoint.Z, innerOffset, vectorImage, true);
                    }
                    else
                    {
                        // With inner rotations the lead-in is tangent to the inner circle at the
                        // point InnerRotations full turns before the spiral's start; multiplying
                        // by direction turns the mirrored spiral angle into a plain polar angle.
                        float sweepAngle = (float)(2 * Math.PI * spiralScanCommand.InnerRotations * direction);
                        float startAngle2 = (float)((2 * Math.PI * overwriteAngle) + startingAngle) * direction - sweepAngle;
                        AddLeadInForCircularArc(
                            spiralScanCommand.CenterPoint.X,
                            spiralScanCommand.CenterPoint.Y,
                            spiralScanCommand.CenterPoint.Z,
                            startAngle2,
                            innerScanRadius,
                            sweepAngle,
                            innerOffset,
                            vectorImage,
                            laserTraversalTime);
                    }
                }
                else
                {
                    // An inward spiral without outer rotations leads in along the chord from the
                    // last sample towards the second-to-last, extended back past the outer end.
                    if (spiralScanCommand.OuterRotations == 0)
                    {
                        float g0_3 = arc[arc.Count - 1];
                        float g0_2 = arc[arc.Count - 2];

                        float tV = pitch * g0_3 * (float)Math.Cos(2 * Math.PI * g0_3 + startingAngle) + xCenter;
                        float tV1 = direction * pitch * g0_3 * (float)Math.Sin(2 * Math.PI * g0_3 + startingAngle) + yCenter;
                        float tV2 = pitch * g0_2 * (float)Math.Cos(2 * Math.PI * g0_2 + startingAngle) + xCenter;
                        float tV3 = direction * pitch * g0_2 * (float)Math.Sin(2 * Math.PI * g0_2 + startingAngle) + yCenter;

                        AddSkyWritingSegment(tV, tV1, tV2, tV3, spiralScanCommand.CenterPoint.Z, innerOffset, vectorImage, true);
                    }
                    else
                    {
                        // Here the start angle is the command's Angle advanced by OuterRotations
                        // full turns, and the sweep runs against direction.
                        float startAngle2 = (float)(spiralScanCommand.Angle + 2 * Math.PI * spiralScanCommand.OuterRotations);
                        float sweepAngle = (float)-(2 * Math.PI * direction * spiralScanCommand.OuterRotations);
                        AddLeadInForCircularArc(
                            spiralScanCommand.CenterPoint.X,
                            spiralScanCommand.CenterPoint.Y,
                            spiralScanCommand.CenterPoint.Z,
                            startAngle2,
                            outerScanRadius,
                            sweepAngle,
                            innerOffset,
                            vectorImage,
                            laserTraversalTime);
                    }
                }

                // The spiral itself is emitted by the two-argument overload; the parameter list
                // only shapes the leads around it.
                AddSpiralScanCommand(vectorImage, spiralScanCommand);

                // Lead-out: without ReturnToStart the scan ends at the far end, outer for outward
                // and inner for inward; with it, the lead-out is placed at the starting end
                // instead.
                if (!spiralScanCommand.ReturnToStart)
                {
                    if (outwards)
                    {
                        if (spiralScanCommand.OuterRotations == 0)
                        {
                            // The straight lead-out continues past the last sample along the chord
                            // from the second-to-last sample to the last.
                            float k = arc[arc.Count - 2];
                            float m = arc[arc.Count - 1];

                            float tV = pitch * k * (float)Math.Cos(2 * Math.PI * k + startingAngle) + xCenter;
                            float tV1 = direction * pitch * k * (float)Math.Sin(2 * Math.PI * k + startingAngle) + yCenter;
                            float tV2 = pitch * m * (float)Math.Cos(2 * Math.PI * m + startingAngle) + xCenter;
                            float tV3 = direction * pitch * m * (float)Math.Sin(2 * Math.PI * m + startingAngle) + yCenter;

                            AddSkyWritingSegment(tV, tV1, tV2, tV3, spiralScanCommand.CenterPoint.Z, innerOffset, vectorImage, false);
                        }
                        else
                        {
                            // Tangent lead-out on the outer circle: the end angle is the spiral's
                            // outer angle in plain polar form, advanced OuterRotations turns in
                            // the spiral's sense.
                            float sweepAngle = (float)(2 * Math.PI * spiralScanCommand.OuterRotations * direction);
                            float endAngle = (float)(2 * Math.PI * maxRadDivPitch + startingAngle);
                            endAngle *= direction;
                            AddLeadOutForCircularArc(
                                spiralScanCommand.CenterPoint.X,
                                spiralScanCommand.CenterPoint.Y,
                                spiralScanCommand.CenterPoint.Z,
                                endAngle + sweepAngle,
                                outerScanRadius,
                                sweepAngle,
                                innerOffset,
                                vectorImage,
                                jumpSpeed,
                                jumpDelay,
                                firstMarkDelay);
                        }
                    }
                    else
                    {
                        // An inward spiral ends at the centre side, so the lead-out extends beyond
                        // arc[0] along the chord coming from arc[1].
                        if (spiralScanCommand.InnerRotations == 0)
                        {
                            float m = arc[1];
                            float b = arc[0];

                            float tV = pitch * m * (float)Math.Cos(2 * Math.PI * m + startingAngle) + xCenter;
                            float tV1 = direction * pitch * m * (float)Math.Sin(2 * Math.PI * m + startingAngle) + yCenter;
                            float tV2 = pitch * b * (float)Math.Cos(2 * Math.PI * b + startingAngle) + xCenter;
                            float tV3 = direction * pitch * b * (float)Math.Sin(2 * Math.PI * b + startingAngle) + yCenter;

                            AddSkyWritingSegment(tV, tV1, tV2, tV3, spiralScanCommand.CenterPoint.Z, innerOffset, vectorImage, false);
                        }
                        else
                        {
                            // For inner rotations the end angle is the inner start angle in polar
                            // form, moved InnerRotations turns clockwise for direction 1 and
                            // counter-clockwise for -1.
                            float endAngle = direction * (float)(2 * Math.PI * overwriteAngle + startingAngle);
                            float sweepAngle = (float)(2 * Math.PI * spiralScanCommand.InnerRotations);
                            if (direction > 0)
                                sweepAngle *= -1;
                            AddLeadOutForCircularArc(
                                spiralScanCommand.CenterPoint.X,
                                spiralScanCommand.CenterPoint.Y,
                                spiralScanCommand.CenterPoint.Z,
                                endAngle + sweepAngle,
                                innerScanRadius,
                                sweepAngle,
                                innerOffset,
                                vectorImage,
                                jumpSpeed,
                                jumpDelay,
                                firstMarkDelay);
                        }
                    }
                }
                else
                {
                    // With ReturnToStart an outward spiral ends at the inner end, so the straight
                    // lead-out extends past arc[0] moving inwards.
                    if (outwards)
                    {
                        if (spiralScanCommand.InnerRotations == 0)
                        {
                            float arc1 = arc[1];
                            float arc0 = arc[0];
                            float tX = pitch * arc1 * (float)Math.Cos(2 * Math.PI * arc1 + startingAngle) + xCenter;
                            float tY = direction * pitch * arc1 * (float)Math.Sin(2 * Math.PI * arc1 + startingAngle) + yCenter;
                            float tX2 = pitch * arc0 * (float)Math.Cos(2 * Math.PI * arc0 + startingAngle) + xCenter;
                            float tY2 = direction * pitch * arc0 * (float)Math.Sin(2 * Math.PI * arc0 + startingAngle) + yCenter;
                            AddSkyWritingSegment(
                                tX,
                                tY,
                                tX2,
                                tY2,
                                spiralScanCommand.CenterPoint.Z,
                                innerOffset,
                                vectorImage,
                                false);
                        }
                        else
                        {
                            // The sweep runs against the spiral's sense; its sign also picks the
                            // tangent side inside AddLeadOutForCircularArc.
                            float sweepAngle = -(float)(2 * Math.PI * direction * spiralScanCommand.InnerRotations);
                            float startAngle2 = (float)(2 * Math.PI * overwriteAngle + startingAngle);
                            startAngle2 *= direction;
                            AddLeadOutForCircularArc(
                                spiralScanCommand.CenterPoint.X,
                                spiralScanCommand.CenterPoint.Y,
                                spiralScanCommand.CenterPoint.Z,
                                startAngle2 + sweepAngle,
                                innerScanRadius,
                                sweepAngle,
                                innerOffset,
                                vectorImage,
                                jumpSpeed,
                                jumpDelay,
                                firstMarkDelay);
                        }
                    }
                    else
                    {
                        // With ReturnToStart an inward spiral ends at the outer end, so the
                        // lead-out continues past the last sample.
                        if (spiralScanCommand.OuterRotations == 0)
                        {
                            float tLi = arc[arc.Count - 2];
                            float ai = arc[arc.Count - 1];
                            float tX = pitch * tLi * (float)Math.Cos(2 * Math.PI * tLi + startingAngle) + xCenter;
                            float tY = direction * pitch * tLi * (float)Math.Sin(2 * Math.PI * tLi + startingAngle) + yCenter;
                            float tX2 = pitch * ai * (float)Math.Cos(2 * Math.PI * ai + startingAngle) + xCenter;
                            float tY2 = direction * pitch * ai * (float)Math.Sin(2 * Math.PI * ai + startingAngle) + yCenter;
                            AddSkyWritingSegment(
                                tX,
                                tY,
                                tX2,
                                tY2,
                                spiralScanCommand.CenterPoint.Z,
                                innerOffset,
                                vectorImage,
                                false);
                        }
                        else
                        {
                            // angle1 is the outer end's polar angle; angle2 ends up as
                            // 2π*direction*OuterRotations, and the lead-out is placed that far
                            // beyond angle1 with that sweep.
                            float angle1 = (float)(2 * Math.PI * maxRadDivPitch + startingAngle) * direction;
                            float angle2 = 2 * (float)Math.PI * direction * spiralScanCommand.OuterRotations;
                            angle2 *= -1;
                            float startAngle2 = angle1 - angle2;
                            startAngle2 = angle1;
                            angle2 = -angle2;
                            AddLeadOutForCircularArc(
                                spiralScanCommand.CenterPoint.X,
                                spiralScanCommand.CenterPoint.Y,
                                spiralScanCommand.CenterPoint.Z,
                                startAngle2 + angle2,
                                outerScanRadius,
                                angle2,
                                innerOffset,
                                vectorImage,
                                jumpSpeed,
                                jumpDelay,
                                firstMarkDelay);
                        }
                    }
                }
            }
            else
            {
                // Without skywriting no lead segments or laser timing are involved.
                AddSpiralScanCommand(vectorImage, spiralScanCommand);
            }
        }

        /// <summary>
        /// Jumps to a point on the line through (x0,y0) and (x1,y1), leadLength beyond one end:
        /// before (x0,y0) for a lead-in, past (x1,y1) for a lead-out, both measured along the
        /// direction from the first point to the second. With (0,0), (0.02,0) and lead 0.5, f is
        /// 25, the lead-in point is (-0.5,0) and the lead-out point (0.52,0). The two points must
        /// differ, as the lead length is divided by their distance. No speed or delay is changed
        /// here.
        /// </summary>
        private static void AddSkyWritingSegment(float x0, float y0, float x1, float y1, float z, float leadLength, BinaryVectorImage vectorImage, bool leadIn)
        {
            var dx = x1 - x0;
            var dy = y1 - y0;

            var x = 0.0f;
            var y = 0.0f;

            var leadLineLength = (float)Math.Sqrt((dx * dx) + (dy * dy));
            var f = leadLength / leadLineLength;

            if (leadIn)
            {
                x = x0 - (f * dx);
                y = y0 - (f * dy);
            }
            else
            {
                x = x1 + (f * dx);
                y = y1 + (f * dy);
            }

            vectorImage.JumpAbs(x, y, z);
        }

        /// <summary>
        /// Jumps to a point leadLength behind the arc start on its tangent, then sets mark and jump
        /// delay to 0 and the jump speed to markingSpeed before jumping onto the start, so the move
        /// onto the arc runs at that speed with no delay. For a positive sweep the
        /// counter-clockwise tangent at angle a is (-sin a, cos a), and the lead point is the start
        /// minus leadLength times it. These settings stay in effect until AddLeadOutForCircularArc
        /// writes new ones.
        /// </summary>
        private static void AddLeadInForCircularArc(float centerX, float centerY, float centerZ, float startAngle,
            float radius, float sweepAngle, float leadLength, BinaryVectorImage vectorImage, float markingSpeed)
        {
            var x0 = (radius * (float)Math.Cos(startAngle)) + centerX;
            var y0 = (radius * (float)Math.Sin(startAngle)) + centerY;
            var z = centerZ;
            // A negative sweep, clockwise in this convention, puts the tangent the other way. The
            // lead side is flipped for every negative sweep.
            if (sweepAngle < 0)
            {
                leadLength *= -1;
            }
            var x = x0 + (leadLength * (float)Math.Sin(startAngle));
            var y = y0 - (leadLength * (float)Math.Cos(startAngle));
            vectorImage.JumpAbs(x, y, z);
            vectorImage.SetMarkDelay(0);
            vectorImage.SetJumpDelay(0);
            // Callers in this file pass the laser traversal value as markingSpeed.
            vectorImage.SetJumpSpeed(markingSpeed);
            vectorImage.JumpAbs(x0, y0, z);
        }

        /// <summary>
        /// Places the lead-out point leadLength past the arc end on the tangent in the sweep's
        /// sense and jumps there with whatever speed and delays are in effect, then writes the
        /// given jump delay, jump speed and mark delay. For a positive sweep at end angle e the
        /// point is the end plus leadLength*(-sin e, cos e); a negative sweep flips the side.
        /// </summary>
        private static void AddLeadOutForCircularArc(float centerX, float centerY, float centerZ, float endAngle, float radius,
            float sweepAngle, float leadLength, BinaryVectorImage vectorImage, float jumpSpeed, int jumpDelay, int markDelay)
        {
            if (sweepAngle < 0)
            {
                leadLength *= -1;
            }
            var x = (radius * (float)Math.Cos(endAngle)) + centerX;
            var y = (radius * (float)Math.Sin(endAngle)) + centerY;
            var xL = x - (leadLength * (float)Math.Sin(endAngle));
            var yL = y + (leadLength * (float)Math.Cos(endAngle));
            vectorImage.JumpAbs(xL, yL, centerZ);
            vectorImage.SetJumpDelay(jumpDelay);
            vectorImage.SetJumpSpeed(jumpSpeed);
            vectorImage.SetMarkDelay(markDelay);
        }

        /// <summary>
        /// Circle arc with skywriting: a tangent lead-in at the start angle, the arc marked by
        /// MarkArc, then a tangent lead-out at start plus sweep. MajorAxisLength serves as the
        /// radius since the caller only comes here for a minor-to-major ratio of 1. The lead length
        /// and the lead-in speed both come from the laser traversal value.
        /// </summary>
        private static void AddCircularArcWithSkywriting(EllipticalArcScanCommand ellipticalArcScanCommand, BinaryVectorImage vectorImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables)
        {
            float startAngle = ellipticalArcScanCommand.StartAngle;
            float endAngle = startAngle + ellipticalArcScanCommand.SweepAngle;
            float radius = ellipticalArcScanCommand.MajorAxisLength;
            float jumpSpeed = 0;
            float markSpeed = 0;
            int jumpDelay = 0;
            int firstMarkDelay = 0;
            int lastMarkDelay = 0;
            float laserTraversalTime = 0;

            GetShapeLaserProperties(
                    scanningShapes,
                    laserVariables,
                    ref laserTraversalTime,
                    ref jumpSpeed,
                    ref jumpDelay,
                    ref firstMarkDelay,
                    ref lastMarkDelay,
                    ref markSpeed);

            float offsetDist = (float)laserTraversalTime * firstMarkDelay / 1000000; //in mm
            AddLeadInForCircularArc(ellipticalArcScanCommand.CenterPoint.X, ellipticalArcScanCommand.CenterPoint.Y,
                ellipticalArcScanCommand.CenterPoint.Z, startAngle, ellipticalArcScanCommand.MajorAxisLength,
                ellipticalArcScanCommand.SweepAngle, offsetDist, vectorImage, laserTraversalTime);

            vectorImage.MarkArc(ellipticalArcScanCommand.CenterPoint.X, ellipticalArcScanCommand.CenterPoint.Y,
                ellipticalArcScanCommand.CenterPoint.Z, ellipticalArcScanCommand.MajorAxisLength,
                ellipticalArcScanCommand.StartAngle, ellipticalArcScanCommand.SweepAngle,
                ellipticalArcScanCommand.MaximumSegmentationError);

            AddLeadOutForCircularArc(ellipticalArcScanCommand.CenterPoint.X, ellipticalArcScanCommand.CenterPoint.Y, ellipticalArcScanCommand.CenterPoint.Z, endAngle, radius,
                ellipticalArcScanCommand.SweepAngle, offsetDist, vectorImage, jumpSpeed, jumpDelay, firstMarkDelay);
        }

        /// <summary>
        /// Copies the control points into a Bézier path shape and explodes it into polylines. A
        /// positive tolerance goes through the polyline command path with the skywriting flag; zero
        /// or a negative value uses the minimumSegmentSize field and plain jump-mark pairs, without
        /// skywriting.
        /// </summary>
        private void AddDegree3BezierScanCommand(BinaryVectorImage vectorImage,
            Degree3BezierPathScanCommand degree3BezierPathScanCommand, ScanCommandSet scanninghsapes, bool skyWritingEnabled,
            IEnumerable<LaserVariable> laserVariables)
        {
            var ixtadorBezierPath = ShapeFactory.CreateShape(IxtadorShapeType.BezierPath) as IxtadorBezierPath;

            foreach (var controlPoint in degree3BezierPathScanCommand.ControlPoints)
            {
                ixtadorBezierPath.ControlPoints.Add(new IxtadorPoint(controlPoint.X, controlPoint.Y, controlPoint.Z));
            }

            if (degree3BezierPathScanCommand.MaximumSegmentationError > 0f)
            {
                ExplodeAndAddIxtadorShape(
                        vectorImage,
                        ixtadorBezierPath,
                        degree3BezierPathScanCommand.MaximumSegmentationError,
                        scanninghsapes,
                        skyWritingEnabled,
                        laserVariables);
            }
            else
            {
                ExplodeAndAddIxtadorShape(vectorImage, ixtadorBezierPath);
            }
        }

        /// <summary>
        /// Exactly equal axes are marked as a circle arc with MarkArc, with skywriting leads if
        /// enabled; any other ratio becomes an elliptical arc shape exploded into polylines, with
        /// 0.01 as the tolerance when the command's is not positive.
        /// </summary>
        private void AddEllipticalArcScanCommand(BinaryVectorImage vectorImage, EllipticalArcScanCommand ellipticalArcScanCommand, ScanCommandSet scanninghsapes,
            bool skyWritingEnabled, IEnumerable<LaserVariable> laserVariables)
        {
            if (ellipticalArcScanCommand.RatioMinorMajor == 1)
            {
                if (skyWritingEnabled)
                {
                    AddCircularArcWithSkywriting(ellipticalArcScanCommand, vectorImage, scanninghsapes, laserVariables);
                }
                else
                {
                    vectorImage.MarkArc(
                        ellipticalArcScanCommand.CenterPoint.X,
                        ellipticalArcScanCommand.CenterPoint.Y,
                        ellipticalArcScanCommand.CenterPoint.Z,
                        ellipticalArcScanCommand.MajorAxisLength,
                        ellipticalArcScanCommand.StartAngle,
                        ellipticalArcScanCommand.SweepAngle,
                        ellipticalArcScanCommand.MaximumSegmentationError);
                }
            }
            else
            {
                var ixtadorEllipticalArc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;

                ixtadorEllipticalArc.AxisAngle = ellipticalArcScanCommand.AxisAngle;
                ixtadorEllipticalArc.CenterPoint.Copy(
                    ellipticalArcScanCommand.CenterPoint.X,
                    ellipticalArcScanCommand.CenterPoint.Y,
                    ellipticalArcScanCommand.CenterPoint.Z);
                ixtadorEllipticalArc.MajorLength = ellipticalArcScanCommand.MajorAxisLength;
                ixtadorEllipticalArc.RatioMinorMajor = ellipticalArcScanCommand.RatioMinorMajor;
                ixtadorEllipticalArc.StartAngle = ellipticalArcScanCommand.StartAngle;
                ixtadorEllipticalArc.SweepAngle = ellipticalArcScanCommand.SweepAngle;

                if (ellipticalArcScanCommand.MaximumSegmentationError > 0.0f)
                {
                    ExplodeAndAddIxtadorShape(
                        vectorImage,
                        ixtadorEllipticalArc,
                        ellipticalArcScanCommand.MaximumSegmentationError,
                        scanninghsapes,
                        skyWritingEnabled,
                        laserVariables);
                }
                else
                {
                    ExplodeAndAddIxtadorShape(vectorImage, ixtadorEllipticalArc, 0.01f, scanninghsapes, skyWritingEnabled, laserVariables);
                }
            }
        }

        /// <summary>
        /// Marks a full circle from angle 0 through 2π, falling back to a tolerance of 0.01 when
        /// the command's is zero or negative.
        /// </summary>
        private static void AddPrecisionCircleScanCommand(BinaryVectorImage vectorImage, PrecisionCircleScanCommand precisionCircleScanCommand)
        {
            if (precisionCircleScanCommand.MaximumSegmentationError > 0)
            {
                vectorImage.MarkArc(
                    precisionCircleScanCommand.CenterPoint.X,
                    precisionCircleScanCommand.CenterPoint.Y,
                    precisionCircleScanCommand.CenterPoint.Z,
                    precisionCircleScanCommand.Radius,
                    0,
                    (float)(2 * Math.PI),
                    precisionCircleScanCommand.MaximumSegmentationError);
            }
            else
            {
                vectorImage.MarkArc(precisionCircleScanCommand.CenterPoint.X,
                                precisionCircleScanCommand.CenterPoint.Y,
                                precisionCircleScanCommand.CenterPoint.Z,
                                precisionCircleScanCommand.Radius,
                                0,
                                (float)(2 * Math.PI),
                                0.01f);
            }
        }

        /// <summary>
        /// Explodes the shape with the minimumSegmentSize field as tolerance and emits each
        /// polyline edge as its own jump to the first vertex and mark to the second, so consecutive
        /// edges repeat a jump to the point just marked. Closed polylines add the edge from the
        /// last vertex back to the first. Only polyline results are emitted; dots and other result
        /// types are passed over.
        /// </summary>
        private void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape)
        {
            var flags = ExplodeOption.DotsAndPolylines;
            var result = ShapeExploder.ExplodeShapes(shape, flags, true, minimumSegmentSize);
            var resultShapes = result.ResultShapes;

            foreach (var resultShape in resultShapes)
            {
                if (resultShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var ixtadorPolyline = resultShape as IxtadorPolyline;

                    for (var j = 0; j < ixtadorPolyline.Vertices.Count - 1; j++)
                    {
                        var v0 = ixtadorPolyline.Vertices[j];
                        var v1 = ixtadorPolyline.Vertices[j + 1];

                        vectorImage.JumpAbs(v0.X, v0.Y, v0.Z);
                        vectorImage.MarkAbs(v1.X, v1.Y, v1.Z);
                    }
                    if (ixtadorPolyline.Closed)
                    {
                        var v0 = ixtadorPolyline.Vertices[ixtadorPolyline.Vertices.Count - 1];
                        var v1 = ixtadorPolyline.Vertices[0];

                        vectorImage.JumpAbs(v0.X, v0.Y, v0.Z);
                        vectorImage.MarkAbs(v1.X, v1.Y, v1.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Same explosion with an explicit tolerance, but each polyline is handed whole, with its
        /// closed flag, to AddPolylineScanCommand together with the skywriting flag and laser
        /// variables; other result types are passed over.
        /// </summary>
        private void ExplodeAndAddIxtadorShape(BinaryVectorImage vectorImage, IxtadorShape shape, float maximumSegmentationError, ScanCommandSet scanningShapes,
            bool skyWritingEnabled, IEnumerable<LaserVariable> laserVariables)
        {
            var flags = ExplodeOption.DotsAndPolylines;
            var result = ShapeExploder.ExplodeShapes(shape, flags, true, maximumSegmentationError);
            var resultShapes = result.ResultShapes;

            foreach (var resultShape in resultShapes)
            {
                if (resultShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    var ixtadorPolyline = resultShape as IxtadorPolyline;
                    var scanCommandPoints = new List<Point3D>();

                    foreach (var vertex in ixtadorPolyline.Vertices)
                    {
                        var p = new Point3D(vertex.X, vertex.Y, vertex.Z);
                        scanCommandPoints.Add(p);
                    }

                    AddPolylineScanCommand(scanCommandPoints, ixtadorPolyline.Closed, vectorImage, scanningShapes, skyWritingEnabled, laserVariables);
                }
            }
        }

        /// <summary>
        /// Wraps text in a Lua long-bracket string, whose content Lua takes literally without
        /// escape processing. Starting at level one, [=[ and ]=], the level grows until neither the
        /// opening nor the closing bracket of that level occurs in the text. For the text a]=]b
        /// level one clashes, so the result is [==[a]=]b]==].
        /// </summary>
        private static string GenerateLuaDelimitString(string text)
        {
            var start = "[=[";
            var end = "]=]";
            var numberOfEqualChars = 1;

            while (text.Contains(start) || text.Contains(end))
            {
                numberOfEqualChars++;
                start = "[" + new string('=', numberOfEqualChars) + "[";
                end = "]" + new string('=', numberOfEqualChars) + "]";
            }

            return "[" + new string('=', numberOfEqualChars) + "[" + text + "]" + new string('=', numberOfEqualChars) + "]";
        }

        /// <summary>
        /// Walks every command of every set of every image in order and appends Lua setup for each
        /// dynamic shape type; any other command type adds nothing to the script.
        /// </summary>
        private void InitializeDynamicShapes(IList<ScanningImage> scanningImages, StringBuilder scriptBuilder)
        {
            for (int i = 0; i < scanningImages.Count; i++)
            {
                foreach (var scanCommandSet in scanningImages[i].ScanCommandSets)
                {
                    foreach (var scanCommand in scanCommandSet.ScanCommands)
                    {
                        switch (scanCommand.ScanCommandType)
                        {
                            case ScanCommandType.DynamicText:
                                InitializeDynamicText(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.DynamicArcText:
                                InitializeDynamicArcText(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.DataMatrix:
                                InitializeDynamicDatamatrixBarcode(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.LinearBarcode:
                                InitializeDynamicLinearBarcode(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.QRCode:
                                InitializeDynamicQrCode(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.MicroQRCode:
                                InitializeDynamicMicroQrCode(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.Pdf417:
                                InitializePdf417(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.MacroPdf417:
                                InitializeMacroPdf(scanCommand, scriptBuilder);
                                break;

                            case ScanCommandType.DynamicRasterImage:
                                InitializeDynamicRasterImage(scanCommand, scriptBuilder);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Emits Lua that creates a macro PDF417 barcode object under the command's variable name
        /// and sets its fields, once per name: dynamicShapes records the name at the end, so a
        /// later command with the same name writes nothing. Numbers are formatted with the
        /// invariant culture, so decimals use a point as Lua expects.
        /// </summary>
        private void InitializeMacroPdf(ScanCommand scanCommand, StringBuilder scriptBuilder)
        {
            var scanningMacroPdf417BarcodeShape = scanCommand as MacroPdf417BarcodeScanCommand;
            var variableName = scanningMacroPdf417BarcodeShape.VariableName;

            if (!dynamicShapes.ContainsKey(variableName))
            {
                // Blank line separating this block from earlier script.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "\n"));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0} = barcodes.macropdf417()\n", variableName));

                // Without a serial number variable the literal text is written as a long-bracket
                // string; with one, text starts as an empty Lua string.
                if (string.IsNullOrEmpty(scanningMacroPdf417BarcodeShape.SerialNumberVariableName))
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.text = {1}\n", variableName,
                        GenerateLuaDelimitString(scanningMacroPdf417BarcodeShape.Text)));
                }
                else
                {
                    scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.text = ''\n", variableName));
                }

                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.height = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Height));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.width = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Width));
                AppendBarcodeHatchPattern(scanningMacroPdf417BarcodeShape.HatchPattern, variableName, scriptBuilder);
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.invert = {1}\n", variableName, ToString(scanningMacroPdf417BarcodeShape.InvertImage)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.quietzone = {1}\n", variableName, ToString(scanningMacroPdf417BarcodeShape.QuietZone)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.x = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Location.X));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.y = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Location.Y));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.elevation = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Location.Z));
                // The angle is converted from radians to degrees, so π/2 is written as 90.
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.angle = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.Angle * 180 / (float)Math.PI));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.errorcorrectionlevel = {1}\n", variableName,
                    ScriptFieldAttribute.GetName(scanningMacroPdf417BarcodeShape.ErrorCorrectionLevel)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.compactionmode = {1}\n", variableName,
                    ScriptFieldAttribute.GetName(scanningMacroPdf417BarcodeShape.CompactionMode)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.autoexpand = {1}\n", variableName, ToString(scanningMacroPdf417BarcodeShape.AutoExpand)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.markingorder = {1}\n", variableName, GetMarkingOrder(scanningMacroPdf417BarcodeShape.MarkingOrder)));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.printratio = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.PrintRatio));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.numberofrows = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.NumberOfRows));
                scriptBuilder.Append(string.Format(CultureInfo.InvariantCulture, "{0}.numberofcolumns = {1}\n", variableName,
                    scanningMacroPdf417BarcodeShape.NumberOfColumns));
                // The scan direction depends on the hatch pattern as well as both direction
                // settings.
                AppendBarcodeScanDirection(scanningMacroPdf417BarcodeShape.HatchPattern, scanningMacroPdf417BarcodeShape.HatchingDirection, scanningMacroPdf417BarcodeShape.HatchLineDirection, variableName, scriptBuilder);

                // Registers the name so later commands using it are skipped; the stored value is
                // an empty string.
                dynamicShapes.Add(variableName, "");
            }
        }

        #endregion Private Methods
    }
}
