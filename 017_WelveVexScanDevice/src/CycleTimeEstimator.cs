/*
 * Estimates how long a laser scan job takes, in seconds, by summing mark, jump and delay times
 * over every command of every scan command set. CalculateCycleTime resolves the laser parameters
 * for each set, from a named variable or from the set itself, and hands each command to a
 * dispatcher that picks a timing routine by command type. Dots, lines and polylines are timed
 * directly from their geometry. Arcs, Bezier paths, arc text, hatches, spirals and precision
 * circles are first rebuilt as framework shapes, exploded into dots and polylines, and timed piece
 * by piece. One previous end point is passed by reference through every call in order, so each
 * jump is measured from where the last shape ended, and the static RasterShapeFound flag records
 * whether a raster command went untimed.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Text;

using IxtadorFactory = Ixtador.Framework.Factory;
using IxtadorAlgorithms = Ixtador.Framework.Algorithms;
using IxtadorShapes = Ixtador.Framework.Shapes;
using IxtadorShapeManipulator = Ixtador.Framework.Shapes.Manipulator;
using IxtadorUtil = Ixtador.Framework.Util;
using IxtadorText = Ixtador.Framework.Text;
using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;
using HatchCornerStyle = Ixtador.Framework.Hatch.HatchCornerStyle;
using HatchLineBorderGapDirection = Ixtador.Framework.Hatch.HatchLineBorderGapDirection;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// All members are static and the only stored state is RasterShapeFound; the running end point
    /// lives in the caller's local variable and is threaded through every routine as a ref
    /// argument.
    /// </summary>
    internal static class CycleTimeEstimator
    {
        /// <summary>
        /// Set to false at the start of CalculateCycleTime and to true when a RasterImage command
        /// is met. After a call, true means the returned total leaves out at least one raster
        /// image, since raster commands add no time.
        /// </summary>
        public static bool RasterShapeFound = false;
        private static LaserParameters GetLaserParametersFromScanCommandSet(ScanCommandSet scanComandSet, IEnumerable<LaserParameters> laserVariables, DistanceUnit distanceUnit)
        {
            // Parameters come from a named variable only when the set names one, a variable list
            // is given and an entry with that Name exists. The match is copied into this fresh
            // object and the unit conversions are applied to it. Otherwise the fifteen fields
            // below are copied from the set as they stand, with no unit conversion, and any field
            // not listed keeps the default of a new LaserParameters.
            LaserParameters laserProperties = new LaserParameters();
            bool fromVariable = false;
            if (!string.IsNullOrEmpty(scanComandSet.VariableName) && laserVariables != null)
            {
                // String == is an exact, case-sensitive comparison; with duplicate names the first
                // in enumeration order wins.
                LaserParameters laserParametersFromVar = laserVariables.FirstOrDefault(e => e.Name == scanComandSet.VariableName);
                if (laserParametersFromVar != null)
                {
                    fromVariable = true;
                    laserProperties.Copy(laserParametersFromVar);
                    // Parameters from a variable are converted to the working distance unit,
                    // radians and microseconds, so the formulas below can use them directly.
                    laserProperties.SetDistanceUnit(distanceUnit);
                    laserProperties.SetAngleUnit(AngleUnit.Radians);
                    laserProperties.SetTimeUnit(TimeUnit.Microseconds);
                }
            }
            // A set whose variable name is given but not found in the list also falls through to
            // here and uses its own values.
            if (!fromVariable)
            {
                laserProperties.MarkingPowerPercentage   = scanComandSet.MarkingPowerPercentage;
                laserProperties.MarkingSpeed             = scanComandSet.MarkingSpeed;
                laserProperties.JumpSpeed                = scanComandSet.JumpSpeed;
                laserProperties.JumpDelay                = scanComandSet.JumpDelay;
                laserProperties.LaserOnDelay             = scanComandSet.LaserOnDelay;
                laserProperties.LaserOffDelay            = scanComandSet.LaserOffDelay;
                laserProperties.MarkDelay                = scanComandSet.MarkDelay;
                laserProperties.PolyDelay                = scanComandSet.PolyDelay;
                laserProperties.PipelineDelay            = scanComandSet.PipelineDelay;
                laserProperties.WobbleOverlapPercentage  = scanComandSet.WobbleOverlapPercentage;
                laserProperties.WobbleThickness          = scanComandSet.WobbleThickness;
                laserProperties.ModulationFrequency      = scanComandSet.ModulationFrequency;
                laserProperties.ChannelOneDutyCycle      = scanComandSet.ChannelOneDutyCycle;
                laserProperties.ChannelTwoDutyCycle      = scanComandSet.ChannelTwoDutyCycle;
                laserProperties.RepeatCount              = scanComandSet.RepeatCount;
            }
            return laserProperties;
        }

        // Time unit is second
        private static float CalculateMarkTime(Point3D startPoint, Point3D endPoint, LaserParameters laserProperties)
        {
            // Mark time is segment length over effective speed. WobbleThickness only switches the
            // formula and its size does not enter it. With wobble on, the speed is scaled by the
            // remaining overlap fraction and divided by pi: speed 1000 at 50 percent overlap gives
            // 0.5 × 1000 / 3.14159 ≈ 159.2, so a 10-unit segment takes about 0.0628 s instead of
            // 0.01 s. A zero effective speed, including 100 percent overlap, gives a float
            // infinity rather than an exception.
            float distance = startPoint.DistanceTo(endPoint);
            float speed = laserProperties.MarkingSpeed;
            if (laserProperties.WobbleThickness > 0f)
            {
                speed = (1 - (laserProperties.WobbleOverlapPercentage / 100f)) * laserProperties.MarkingSpeed / (float)Math.PI;
            }
            return distance / speed;
        }
        
        // Time unit is second
        private static float CalculateJumpTime(Point3D startPoint, Point3D endPoint, LaserParameters laserProperties)
        {
            // Returns 0 when there is no previous point, or when EqualXY reports the target at the
            // same place, so a shape that starts where the last one ended adds no jump. Otherwise
            // the time is straight distance over JumpSpeed: 50 units at a jump speed of 2500 gives
            // 0.02 s.
            if ((null != startPoint) && (!startPoint.EqualXY(endPoint)))
            {
                float distance = startPoint.DistanceTo(endPoint);
                float speed = laserProperties.JumpSpeed;
                return distance / speed;
            }
            return 0f;
        }

        // Time unit is second
        private static float CalculatePolyDelayTime(Point3D previousPoint, Point3D currentPoint, Point3D nextPoint,
                                                          LaserParameters laserProperties, bool variablePolydelayEnable)
        {
            // In variable mode the delay depends on the turn between the incoming segment
            // previous→current and the outgoing segment current→next.
            if (variablePolydelayEnable)
            {
                // The product of the two segment lengths is the denominator that turns the dot
                // product below into a cosine. It is zero when either segment has no length.
                float distanceXY = previousPoint.DistanceTo(currentPoint) * currentPoint.DistanceTo(nextPoint);
                if (distanceXY > 0)
                {
                    // This is the cosine of the turn, taken from the X and Y components only. It
                    // is 1 for straight ahead, 0 for a right angle and −1 for a full reversal.
                    float cosTheta = ((currentPoint.X - previousPoint.X) * (nextPoint.X - currentPoint.X) +
                                      (currentPoint.Y - previousPoint.Y) * (nextPoint.Y - currentPoint.Y))
                                     / distanceXY;

                    // The microsecond PolyDelay is scaled by |1 − cos| and converted to seconds.
                    // With PolyDelay 100, straight ahead costs 0, a 90° corner costs 100 µs
                    // (0.0001 s) and a reversal costs 200 µs.
                    return laserProperties.PolyDelay * Math.Abs(1 - cosTheta) * 1e-6f;
                }
                else
                {
                    // A zero-length neighbouring segment gives no direction, so the full delay is
                    // charged.
                    return laserProperties.PolyDelay * 1e-6f;
                }
            }
            else
            {
                // With variable mode off, every corner costs the full PolyDelay whatever its
                // angle.
                return laserProperties.PolyDelay * 1e-6f;
            }
        }

        // Time unit is second
        private static float CalculateMarkTimeForPolyline(PolylineScanCommand polyline, LaserParameters laserProperties)
        {
            // Sums the mark time of each consecutive vertex pair, then of the closing edge when
            // the polyline is closed. n vertices give n−1 edges, or n when closed. A closed
            // polyline needs at least one vertex, because the closing edge indexes Count−1.
            float totalMarkTime = 0f;
            for (int i = 0; i < polyline.Vertices.Count - 1; ++i)
            {
                totalMarkTime += CalculateMarkTime(polyline.Vertices[i], polyline.Vertices[i + 1], laserProperties);
            }
            if (polyline.Closed)
            {
                totalMarkTime += CalculateMarkTime(polyline.Vertices[polyline.Vertices.Count - 1], polyline.Vertices[0], laserProperties);
            }
            return totalMarkTime;
        }

        // Time unit is second
        private static float CalculatePolyDelayTimeForPolyline(PolylineScanCommand polyline, LaserParameters laserProperties, bool variablePolyDelayEnable)
        {
            // Charges a corner delay at each interior vertex. The loop runs i up to Count−2, but
            // the inner test admits only i up to Count−3. An open polyline with n vertices
            // therefore gets n−2 corners, at vertices 1 to n−2; 4 vertices give 2 corners.
            float totalPolyDelayTime = 0f;
            for (int i = 0; i < polyline.Vertices.Count - 1; ++i)
            {
                if (i < polyline.Vertices.Count - 2)
                {
                    totalPolyDelayTime += CalculatePolyDelayTime(polyline.Vertices[i], polyline.Vertices[i + 1],
                                                                 polyline.Vertices[i + 2], laserProperties, variablePolyDelayEnable);
                }
            }
            // A closed polyline adds one corner at the last vertex, turning from the last edge
            // into the closing edge back to vertex 0. This indexes Count−2, so at least two
            // vertices are needed. A closed 4-vertex square gets 3 corner delays in total.
            if (polyline.Closed)
            {
                totalPolyDelayTime += CalculatePolyDelayTime(polyline.Vertices[polyline.Vertices.Count - 2], polyline.Vertices[polyline.Vertices.Count - 1],
                                                             polyline.Vertices[0], laserProperties, variablePolyDelayEnable);
            }
            return totalPolyDelayTime;
        }

        // Time unit is second
        private static CycleTimeInfo CalculateCycleTimeByExploding(ref Point3D previousEndPoint,
                                                                   IxtadorShape shape, LaserParameters laserProperties,
                                                                   bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // Breaks the shape into dots and polylines, passing minimumSegmentSize to the
            // exploder.
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndPolylines, true, minimumSegmentSize);
            CycleTimeInfoCollectorInternal cycleTimeInfoCollector = new CycleTimeInfoCollectorInternal();
            // The pieces are timed for one pass, as the caller scales the sums by RepeatCount.
            LaserParameters onePassProperties = laserProperties.Clone();
            onePassProperties.RepeatCount = 1;
            // A null explode result leaves the collector empty. The method then returns zero times
            // and leaves previousEndPoint unchanged.
            if (result != null)
            {
                // Pieces are timed in the order the exploder returns them, all through the same
                // ref end point. Jumps from the prior shape to the first piece and between pieces
                // are counted, and on return previousEndPoint is where the last piece ended.
                // Pieces of any other type are skipped.
                foreach (IxtadorShape resultShape in result.ResultShapes)
                {
                    if (resultShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline ixtadorPoly = resultShape as IxtadorPolyline;
                        PolylineScanCommand polyCommand = new PolylineScanCommand();
                        foreach (IxtadorPoint ixtadorPoint in ixtadorPoly.Vertices)
                        {
                            // Z is set to 0 for every vertex.
                            polyCommand.Vertices.Add(new Point3D(ixtadorPoint.X, ixtadorPoint.Y, 0f));
                        }
                        polyCommand.Closed = ixtadorPoly.Closed;                    
                        CycleTimeInfo polyTime = CalculateTimeForPolyline(ref previousEndPoint, polyCommand, onePassProperties, variablePolyDelayEnable);
                        cycleTimeInfoCollector.AddCycleTimeInfo(polyTime);
                    }
                    else if (resultShape.ShapeType == IxtadorShapeType.Dot)
                    {
                        IxtadorDot ixtadorDot = resultShape as IxtadorDot;
                        DotScanCommand dotCommand = new DotScanCommand();
                        dotCommand.X = ixtadorDot.X;
                        dotCommand.Y = ixtadorDot.Y;
                        // Exploded dots carry no duration of their own, so each is timed at a
                        // fixed 1000 µs, i.e. 1 ms of mark time.
                        dotCommand.DotDurationMicroseconds = 1000;
                        CycleTimeInfo dotTime = CalculateTimeForDot(ref previousEndPoint, dotCommand, onePassProperties);
                        cycleTimeInfoCollector.AddCycleTimeInfo(dotTime);
                    }                
                }
            }

            // Only the three summed times are set on the new result.
            return new CycleTimeInfo()
            {
                MarkTime = cycleTimeInfoCollector.SummedMarkTime,
                JumpTime = cycleTimeInfoCollector.SummedJumpTime,
                DelayTime = cycleTimeInfoCollector.SummedDelayTime
            };
        }

        // Time unit is second
        public static float CalculateCycleTime(DistanceUnit distanceUnit, IList<ScanCommandSet> scanComandSetList, IEnumerable<LaserParameters> laserVariables, bool variablePolyDelayEnable)
        {
            // Accumulates every shape's result; the SummedTotalTime of its collector is the value
            // returned.
            CycleTimeStatistics cycleTimeStatistics = new CycleTimeStatistics();
            // Reset on every call, so after return the flag describes only this job.
            RasterShapeFound = false;

            // This is the smallest segment passed to the exploder. It is 0.001, or 0.0254 when the
            // unit is inches.
            float minimumSegmentSize = 0.001f;
            if(distanceUnit == DistanceUnit.Inches)
                minimumSegmentSize *= 25.4f;

            // One end point is shared by all sets and commands in list order, so a set's first
            // command jumps from where the previous set ended. It starts as the point built by the
            // Point3D default constructor, not null, so the first shape is charged a jump from it
            // unless EqualXY finds them equal.
            Point3D previousEndPoint = new Point3D();
            foreach (ScanCommandSet scanCommandSet in scanComandSetList)
            {
                // Parameters are resolved once per set and reused for every command in it.
                LaserParameters laserProperties = GetLaserParametersFromScanCommandSet(scanCommandSet, laserVariables, distanceUnit);
                foreach (ScanCommand scanComand in scanCommandSet.ScanCommands)
                {
                    CycleTimeInfo shapeInfo = CalculateCycleTimeForTheSelectedShape(ref previousEndPoint, scanComand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
                    // Raster images and command types with no timing routine yield null and add
                    // nothing to the total.
                    if (shapeInfo != null)
                    {
                        cycleTimeStatistics.AddCycleTimeInfo(shapeInfo);
                    }
                }
            }

            return cycleTimeStatistics.AllShapeStatistics.SummedTotalTime;
        }

        private static CycleTimeInfo CalculateCycleTimeForTheSelectedShape(ref Point3D previousEndPoint, ScanCommand scanComand, LaserParameters laserProperties, bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // Each branch forwards the same ref end point, so the chosen routine moves it to where
            // its own shape ends.
            CycleTimeInfo cycleTimeInfo = null;
            if (scanComand.ScanCommandType == ScanCommandType.Dot)
            {
                DotScanCommand dot = scanComand as DotScanCommand;
                cycleTimeInfo = CalculateTimeForDot(ref previousEndPoint, dot, laserProperties);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.Line)
            {
                LineScanCommand line = scanComand as LineScanCommand;
                cycleTimeInfo = CalculateTimeForLine(ref previousEndPoint, line, laserProperties);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.Polyline)
            {
                PolylineScanCommand polyline = scanComand as PolylineScanCommand;
                cycleTimeInfo = CalculateTimeForPolyline(ref previousEndPoint, polyline, laserProperties, variablePolyDelayEnable);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.EllipticalArc)
            {
                EllipticalArcScanCommand ellipticalArcCommand = scanComand as EllipticalArcScanCommand;
                cycleTimeInfo = CalculateTimeForEllipticalArc(ref previousEndPoint, ellipticalArcCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.Degree3Bezier)
            {
                Degree3BezierPathScanCommand degree3BezierPathScanCommand = scanComand as Degree3BezierPathScanCommand;
                cycleTimeInfo = CalculateTimeForBezierPath(ref previousEndPoint, degree3BezierPathScanCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.DynamicArcText)
            {
                DynamicArcTextScanCommand dynamicArcCommand = scanComand as DynamicArcTextScanCommand;
                cycleTimeInfo = CalculateTimeForDynamicArcText(ref previousEndPoint, dynamicArcCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.Hatch)
            {
                HatchShapeScanCommand hatchScanCommand = scanComand as HatchShapeScanCommand;
                cycleTimeInfo = CalculateTimeForHatch(ref previousEndPoint, hatchScanCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.Spiral)
            {
                SpiralScanCommand spiralScanCommand = scanComand as SpiralScanCommand;
                cycleTimeInfo = CalculateTimeForSpiral(ref previousEndPoint, spiralScanCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.PrecisionCircle)
            {
                PrecisionCircleScanCommand circleScanCommand = scanComand as PrecisionCircleScanCommand;
                cycleTimeInfo = CalculateTimeForPrecisionCircle(ref previousEndPoint, circleScanCommand, laserProperties, variablePolyDelayEnable, minimumSegmentSize);
            }
            else if (scanComand.ScanCommandType == ScanCommandType.RasterImage)
            {
                // Raster images are not timed. The flag is set and null is returned, so their time
                // is absent from the total.
                RasterShapeFound = true;
            }

            return cycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForDot(ref Point3D previousEndPoint, DotScanCommand dot, LaserParameters laserProperties)
        {
            CycleTimeInfo retCycleTimeInfo = new CycleTimeInfo();
            // The jump from the previous end point to the dot follows the null and same-place
            // rules of CalculateJumpTime.
            float jumpTime = CalculateJumpTime(previousEndPoint, new Point3D(dot.X, dot.Y, 0), laserProperties);
            // DotDurationMicroseconds is converted to seconds, so 1000 gives 0.001 s.
            float markTime = dot.DotDurationMicroseconds * 1e-6f;
            // Every dot is charged both JumpDelay and MarkDelay, converted from microseconds,
            // whether or not a jump took place.
            float delayTime = (laserProperties.JumpDelay + laserProperties.MarkDelay) * 1e-6f;

            // The dot's position becomes the next start point, with Z set to 0.
            previousEndPoint = new Point3D(dot.X, dot.Y, 0);
            // All three times are multiplied by RepeatCount, the jump included. With RepeatCount
            // 3, a 1000 µs dot gives 0.003 s of mark time; a RepeatCount of 0 zeroes the dot
            // entirely.
            retCycleTimeInfo.JumpTime = jumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = markTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = delayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForLine(ref Point3D previousEndPoint, LineScanCommand line, LaserParameters laserProperties)
        {
            CycleTimeInfo retCycleTimeInfo = new CycleTimeInfo();
            float jumpTime = 0f;
            float markTime = 0f;
            float delayTime = 0f;
            // With no previous point, neither the jump nor JumpDelay is charged. Otherwise
            // JumpDelay is added even when the jump length is zero.
            if (previousEndPoint != null)
            {
                jumpTime = CalculateJumpTime(previousEndPoint, line.StartPoint, laserProperties);
                delayTime += laserProperties.JumpDelay * 1e-6f;
            }
            // The line is marked from StartPoint to Endpoint, and one MarkDelay is charged for it.
            markTime = CalculateMarkTime(line.StartPoint, line.Endpoint, laserProperties);
            delayTime += laserProperties.MarkDelay * 1e-6f;

            // The next shape jumps from this line's Endpoint.
            previousEndPoint = line.Endpoint;
            // Multiplying by RepeatCount charges the jump and both delays once per pass, as well
            // as the mark.
            retCycleTimeInfo.JumpTime = jumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = markTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = delayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForPolyline(ref Point3D previousEndPoint,
                                                    PolylineScanCommand polyline,
                                                    LaserParameters laserProperties,
                                                    bool variablePolyDelayEnable)
        {
            CycleTimeInfo retCycleTimeInfo = new CycleTimeInfo();
            float jumpTime = 0f;
            float delayTime = 0f;
            // The jump targets vertex 0, so the polyline needs at least one vertex. The null rule
            // for JumpDelay matches the line case.
            if (previousEndPoint != null)
            {
                jumpTime = CalculateJumpTime(previousEndPoint, polyline.Vertices[0], laserProperties);
                delayTime += laserProperties.JumpDelay * 1e-6f;
            }
            float markTime = CalculateMarkTimeForPolyline(polyline, laserProperties);
            // Each polyline gets one MarkDelay, plus the corner delays computed next.
            delayTime += laserProperties.MarkDelay * 1e-6f;
            float polyDelayTime = CalculatePolyDelayTimeForPolyline(polyline, laserProperties, variablePolyDelayEnable);
            
            // A closed polyline ends back at vertex 0, so the next jump starts there. An open
            // polyline ends at its last vertex.
            if (!polyline.Closed)
            {
                previousEndPoint = polyline.Vertices[polyline.Vertices.Count - 1];
            }
            else
            {
                previousEndPoint = polyline.Vertices[0];
            }
            
            retCycleTimeInfo.JumpTime = jumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = markTime * laserProperties.RepeatCount;
            // Corner delays are added to the jump and mark delays before the RepeatCount scaling.
            retCycleTimeInfo.DelayTime = (delayTime + polyDelayTime) * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForEllipticalArc(ref Point3D previousEndPoint, 
                                                                   EllipticalArcScanCommand ellipticalArcCommand, 
                                                                   LaserParameters laserProperties, 
                                                                   bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // Rebuilds the command as a framework arc from its center X and Y, major axis length,
            // axis angle, minor-to-major ratio, and start and sweep angles. The center Z is left
            // as constructed.
            IxtadorEllipticalArc ixtadorEllipticalArc = new IxtadorEllipticalArc();
            ixtadorEllipticalArc.CenterPoint.X = ellipticalArcCommand.CenterPoint.X;
            ixtadorEllipticalArc.CenterPoint.Y = ellipticalArcCommand.CenterPoint.Y;
            ixtadorEllipticalArc.MajorLength = ellipticalArcCommand.MajorAxisLength;
            ixtadorEllipticalArc.AxisAngle = ellipticalArcCommand.AxisAngle;
            ixtadorEllipticalArc.RatioMinorMajor = ellipticalArcCommand.RatioMinorMajor;
            ixtadorEllipticalArc.StartAngle = ellipticalArcCommand.StartAngle;
            ixtadorEllipticalArc.SweepAngle = ellipticalArcCommand.SweepAngle;

            // The exploded pieces are timed for one pass, and their sums are multiplied by
            // RepeatCount once here. With RepeatCount 2, a one-pass total of 0.05 s becomes 0.1 s.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint,
                                                                           ixtadorEllipticalArc, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForBezierPath(ref Point3D previousEndPoint, 
                                                                Degree3BezierPathScanCommand degree3BezierPathScanCommand, 
                                                                LaserParameters laserProperties, 
                                                                bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // The path is made by the factory, and every control point is copied in the command's
            // order, Z included.
            IxtadorBezierPath ixtadorBezierPath = (ShapeFactory.CreateShape(IxtadorShapeType.BezierPath) as IxtadorBezierPath);
            foreach (Point3D point2d in degree3BezierPathScanCommand.ControlPoints)
            {
                ixtadorBezierPath.ControlPoints.Add(new IxtadorPoint(point2d.X, point2d.Y, point2d.Z));
            }

            // Same one-pass timing and single RepeatCount scaling as the other exploded shapes.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint,
                                                                           ixtadorBezierPath, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForDynamicArcText(ref Point3D previousEndPoint, DynamicArcTextScanCommand dynamicArcCommand, LaserParameters laserProperties, bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // Arc text is rebuilt as framework path text laid along a circle, so the exploder can
            // break it into dots and polylines.
            IxtadorPathText ixtadorPathText = (ShapeFactory.CreateShape(IxtadorShapeType.PathText) as IxtadorPathText);
            ixtadorPathText.Associativity = false;

            // The path is a circle: MajorLength takes the radius and the minor-to-major ratio is
            // 1.
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ixtadorEllipticalArc.CenterPoint.Copy(dynamicArcCommand.Center.X, dynamicArcCommand.Center.Y, dynamicArcCommand.Center.Z);
            ixtadorEllipticalArc.MajorLength = dynamicArcCommand.Radius;
            ixtadorEllipticalArc.RatioMinorMajor = 1.0f;
            ixtadorPathText.Path = ixtadorEllipticalArc;
            // TextAlign is cast straight across to the framework enum, so both enums must keep the
            // same numeric values.
            ixtadorPathText.TextAlign = (IxtadorUtil.PathTextAlign)dynamicArcCommand.TextAlign;
            // Clockwise maps to direction value 1 and counterclockwise to 0.
            ixtadorPathText.TextDirection = (IxtadorUtil.PathTextDirection)(dynamicArcCommand.Clockwise ? 1 : 0);
            ixtadorEllipticalArc.StartAngle = dynamicArcCommand.StartAngle;

            ixtadorPathText.StartOffset = 0;

            // The sweep sign follows the direction: clockwise text runs over −2π and
            // counterclockwise over +2π, both starting at StartAngle.
            if (dynamicArcCommand.Clockwise)
            {
                ixtadorEllipticalArc.SweepAngle = (float)(-2 * Math.PI);
            }
            else
            {
                ixtadorEllipticalArc.SweepAngle = (float)(2 * Math.PI);
            }

            CharacterSetting charSetting = new CharacterSetting();
            charSetting.HorizontalCharGap = dynamicArcCommand.InterCharacterGap;
            charSetting.FontFaceName = dynamicArcCommand.FontName;
            charSetting.TextHeight = dynamicArcCommand.TextHeight;
            // MarkingOrder is also cast by numeric value between the two enums.
            charSetting.MarkingOrder = (Ixtador.Framework.MarkingOrder)dynamicArcCommand.MarkingOrder;
            // Raster marking order gets no hatch pattern; every other order gets exactly one line
            // pattern.
            if (dynamicArcCommand.MarkingOrder != MarkingOrder.Raster)
            {
                LineHatchPattern hatchPatternObj = dynamicArcCommand.HatchPattern;
                HatchPatternLine patternLine = new HatchPatternLine();
                // Defaults must be applied first. They also set Spacing, Angle, LineStyle and the
                // repeat count, which the next lines overwrite from the command's pattern.
                UpdateDefaultLineHatchPatternProperties(patternLine);
                patternLine.Spacing = hatchPatternObj.LineSpace;
                patternLine.Angle = hatchPatternObj.Angle;
                patternLine.LineStyle = (HatchLineStyle)hatchPatternObj.Style;
                patternLine.IndividualHatchLineRepeatCount = hatchPatternObj.RepeatCount;
                
                charSetting.HatchPatternList.Add(patternLine);
            }

            // Every character of DefaultText gets its own clone of the shared setting, so changing
            // one leaves the others alone. An empty text yields an empty list.
            char[] textContent = dynamicArcCommand.DefaultText.ToCharArray();
            List<CharacterSetting> characterSettingList = new List<CharacterSetting>();
            for (int k = 0; k < textContent.Length; k++)
            {
                CharacterSetting currentCharSetting = charSetting.Clone();
                currentCharSetting.Character = textContent[k];
                characterSettingList.Add(currentCharSetting);
            }

            // The per-character settings are turned into RTF, which becomes the text content of
            // the path text.
            RtfGenerator rtfGenerator = new RtfGenerator();
            ixtadorPathText.Text = rtfGenerator.GenerateRtf(characterSettingList);

            // The exploded text is timed for one pass, then scaled by RepeatCount.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint,
                                                                           ixtadorPathText, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForHatch(ref Point3D previousEndPoint, 
                                                           HatchShapeScanCommand hatchScanCommand, 
                                                           LaserParameters laserProperties, 
                                                           bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // Each command pattern is converted to the framework form in list order and added. The
            // boundary shapes are then attached as given.
            IxtadorHatch ixtadorHatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
            List<Ixtador.Framework.Hatch.HatchPattern> patternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (var currentHatchPattern in hatchScanCommand.HatchPatternList)
            {
                patternList.Add(currentHatchPattern.ToFrameworkHatchPattern());
            }
            ixtadorHatch.AddHatchPatterns(patternList);
            ixtadorHatch.AddBoundaryShapes(hatchScanCommand.BoundaryShapeList);

            // The exploded hatch is timed for one pass, then scaled by RepeatCount.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint, ixtadorHatch, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForSpiral(ref Point3D previousEndPoint,
                                                            SpiralScanCommand spiralScanCommand,
                                                            LaserParameters laserProperties,
                                                            bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // The spiral's geometry is copied onto a factory-made framework spiral. The center is
            // copied with its Z.
            IxtadorSpiral ixtadorSpiral = ShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral;
            ixtadorSpiral.Angle = spiralScanCommand.Angle;
            ixtadorSpiral.Angle = spiralScanCommand.Angle;
            ixtadorSpiral.CenterPoint = new IxtadorPoint(spiralScanCommand.CenterPoint.X, spiralScanCommand.CenterPoint.Y, spiralScanCommand.CenterPoint.Z);
            ixtadorSpiral.Clockwise = spiralScanCommand.Clockwise;
            ixtadorSpiral.InnerRadius = spiralScanCommand.InnerRadius;
            ixtadorSpiral.InnerRotations = spiralScanCommand.InnerRotations;
            ixtadorSpiral.OuterRadius = spiralScanCommand.OuterRadius;
            ixtadorSpiral.OuterRotations = spiralScanCommand.OuterRotations;
            ixtadorSpiral.Outwards = spiralScanCommand.Outwards;
            ixtadorSpiral.Pitch = spiralScanCommand.Pitch;
            ixtadorSpiral.ReturnToStart = spiralScanCommand.ReturnToStart;

            // The exploded spiral is timed for one pass, then scaled by RepeatCount.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint,
                                                                           ixtadorSpiral, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // Time unit is seconds
        private static CycleTimeInfo CalculateTimeForPrecisionCircle(ref Point3D previousEndPoint,
                                                                     PrecisionCircleScanCommand circleScanCommand,
                                                                     LaserParameters laserProperties,
                                                                     bool variablePolyDelayEnable, float minimumSegmentSize)
        {
            // A precision circle becomes a full elliptical arc with the Ellipse manipulator
            // attached. It has ratio 1, axis angle 0, start 0 and sweep 2π, and is centered in X,
            // Y and Z at the command's center.
            IxtadorEllipticalArc ixtadorEllipticalArc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
            ixtadorEllipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            ixtadorEllipticalArc.CenterPoint.X = circleScanCommand.CenterPoint.X;
            ixtadorEllipticalArc.CenterPoint.Y = circleScanCommand.CenterPoint.Y;
            ixtadorEllipticalArc.CenterPoint.Z = circleScanCommand.CenterPoint.Z;
            ixtadorEllipticalArc.MajorLength = circleScanCommand.Radius;
            ixtadorEllipticalArc.RatioMinorMajor = 1;
            ixtadorEllipticalArc.AxisAngle = 0;
            ixtadorEllipticalArc.StartAngle = 0;
            ixtadorEllipticalArc.SweepAngle = (float)(2 * Math.PI);

            // The exploded circle is timed for one pass, then scaled by RepeatCount.
            CycleTimeInfo retCycleTimeInfo = CalculateCycleTimeByExploding(ref previousEndPoint,
                                                                           ixtadorEllipticalArc, laserProperties,
                                                                           variablePolyDelayEnable, minimumSegmentSize);
            retCycleTimeInfo.JumpTime = retCycleTimeInfo.JumpTime * laserProperties.RepeatCount;
            retCycleTimeInfo.MarkTime = retCycleTimeInfo.MarkTime * laserProperties.RepeatCount;
            retCycleTimeInfo.DelayTime = retCycleTimeInfo.DelayTime * laserProperties.RepeatCount;

            return retCycleTimeInfo;
        }

        // There are properties which is not included in the LaserProperty page. Since the hatch history is not kept for estimation, so just init the member value to default.
        private static void UpdateDefaultLineHatchPatternProperties(HatchPatternLine patternLine)
        {
            // In the arc-text caller, only BaseX, BaseY, BorderGap, CornerStyle and
            // BorderGapDirection keep these values, because the rest are overwritten right after.
            patternLine.BaseX = 0.0f;
            patternLine.BaseY = 0.0f;
            patternLine.Angle = 0.0f;
            patternLine.Spacing = 0.01f;
            patternLine.BorderGap = 0.0f;
            patternLine.LineStyle = HatchLineStyle.Unidirectional;
            patternLine.CornerStyle = HatchCornerStyle.Sharp;
            patternLine.BorderGapDirection = HatchLineBorderGapDirection.Vertical;
            patternLine.IndividualHatchLineRepeatCount = 1;
        }
    }

    //Calculate the statistics for source file
    internal class CycleTimeStatistics
    {
        //Statistics for each shape
        private CycleTimeInfoCollectorInternal allShapeStatistics;

        /// <summary>
        /// Exposes the internal collector typed as CycleTimeInfoCollector. It is the same instance
        /// that AddCycleTimeInfo feeds, so its sums include every info added so far.
        /// </summary>
        public CycleTimeInfoCollector AllShapeStatistics
        {
            get
            {
                return allShapeStatistics;
            }
        }

        //Constructor
        public CycleTimeStatistics()
        {
            // Created once here, so AllShapeStatistics is never null.
            allShapeStatistics = new CycleTimeInfoCollectorInternal();
        }

        //Method to add the statistics for each shape
        public void AddCycleTimeInfo(CycleTimeInfo cycleTimeInfo)
        {
            // Forwards to the single collector; CalculateCycleTime passes only non-null results.
            allShapeStatistics.AddCycleTimeInfo(cycleTimeInfo);
        }
    }   
}
