/*
 * Turns a scan command set into calls on an RFJ output object, and adds corner rounding, lead-in
 * and lead-out moves around paths when rounding is requested. InterpretCommands walks the commands
 * in order and sends each kind to an ECRound overload or straight to an output call. With rounding
 * on, GetNextPolylineVertices first merges consecutive connected lines and polylines into one
 * vertex list. The vertex-list ECRound emits a lead-in, passes interior corners through
 * PerformRound and leaves a pending lead-out in the shared lastSkyJumpState field, which the next
 * connected path turns into a corner or which is emitted first; spirals compute their own lead
 * moves from a sampled spiral.
 */
using System;
using System.Collections.Generic;
using Renbetix.Session.Entity;
using Renbetix.Session;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using WelveVex.ScanDevice.Base;

namespace IxtadorTranslated.Implementation
{
    partial class EC1000BuildStyleInterpreter
    {
#region helper functions

        /// <summary>
        /// Emits a rounded path through vertexPoints and needs at least two vertices; with fewer,
        /// nothing is emitted and any pending lastSkyJumpState stays in place. The first segment
        /// sets the lead-in direction and the last segment sets the lead-out. The lead-out is
        /// stored in lastSkyJumpState instead of being emitted, so a following connected path can
        /// absorb it as a corner. With closed true, the corner at the last vertex back to vertex 0
        /// is also rounded, and the final segment runs from the last vertex to vertex 0.
        /// </summary>
        private void ECRound(IList<Point3D> vertexPoints, bool closed, RFJ format, ScanCommandSet commandSet, IEnumerable<LaserVariable> baseLaserVariables)
        {
            if (vertexPoints.Count > 1)
            {
                // The first segment, from pointA to pointB, is used both for the join test and for
                // the lead-in direction.
                Point3D pointA = vertexPoints[0];
                Point3D pointB = vertexPoints[1];

                float startX = pointA.X;
                float startY = pointA.Y;
                float startZ = pointA.Z;
                float endX = pointB.X;
                float endY = pointB.Y;
                float endZ = pointB.Z;
                float dX = endX - startX;
                float dY = endY - startY;
                float dZ = endZ - startZ;
                // These six values are filled through the ref arguments of ECGetRoundVariables
                // from the command set and the base laser variables.
                float DistanceOfWobbleWave = 0;
                float RoundSpeed = 0;
                int WobbleFrequency = 0;
                int WobbleTop = 0;
                int WobbleShape = 0;
                float DistWobbleWave = 0;
                ECGetRoundVariables(commandSet, baseLaserVariables, ref RoundSpeed, ref DistanceOfWobbleWave, ref WobbleFrequency, ref WobbleShape, ref WobbleTop, ref DistWobbleWave);

                // SamePt records whether this path continues the previous one, in which case no
                // lead-in is emitted.
                bool SamePt = false; 
                float fDist = 0;
                float f1 = 0;

                // A pending lead-out from the previous path is resolved before any point of this
                // path is emitted.
                if (lastSkyJumpState != null)
                {
                    int size = lastSkyJumpState.A.Count;
                    Point3D secPt = lastSkyJumpState.A[size - 1];
                    // Squared XY distance between the previous path's last vertex and this path's
                    // first vertex; Z is ignored, and the threshold is so small that only
                    // coincident points pass.
                    float dist = (secPt.X - pointA.X) * (secPt.X - pointA.X) + (secPt.Y - pointA.Y) * (secPt.Y - pointA.Y);
                    // A join also needs the same round speed as the previous path; otherwise the
                    // two are handled as separate paths with their own lead moves.
                    if( dist < 1.4e-43f && RoundSpeed == lastSkyJumpState.D)
                    { 
                        SamePt = true;
                        // Joined paths: the meeting point becomes an ordinary corner formed by the
                        // previous path's second-last vertex, the shared point and this path's
                        // second vertex. The state built at the end of this method holds a list of
                        // at least two vertices, so A[size - 2] exists.
                        PerformRound(lastSkyJumpState.A[size - 2], pointA, pointB, format, RoundSpeed, DistanceOfWobbleWave, WobbleFrequency, WobbleShape, DistWobbleWave);
                    }
                    else
                    {
                        // Not joined: the pending lead-out sequence is emitted first. The same
                        // five calls appear in InterpretCommands when a non-path command follows a
                        // path.
                        format.D(lastSkyJumpState.D);
                        format.E(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY, lastSkyJumpState.LeadOutZ);
                        format.B(lastSkyJumpState.cza);
                        format.D(lastSkyJumpState.E);
                        format.A(lastSkyJumpState.czb);
                    }
                    // The state is cleared in both branches, so each stored lead-out is either
                    // emitted or absorbed once.
                    lastSkyJumpState = null;
                }
                f1 = 0;
                if (!SamePt) 
                { 
                    // The lead-in length Tt is RoundSpeed × WobbleShape / 1,000,000, and the start
                    // is pushed back that far against the first segment's direction. Example:
                    // RoundSpeed 1000 and WobbleShape 100 give Tt 0.1; a first segment
                    // (0,0)→(10,0) gives fDist 10, f1 0.01 and a lead-in point (−0.1, 0).
                    float Tt = (float)RoundSpeed * WobbleShape / 1000000.0f;
                    fDist = (float)Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
                    f1 = Tt / fDist;
                    float StartX = startX - f1 * dX;
                    float StartY = startY - f1 * dY;
                    float StartZ = startZ - f1 * dZ;
                    // Output order around the lead-in point is A(0), D(DistanceOfWobbleWave), the
                    // point, then B(0) and D(RoundSpeed) before the real start point.
                    format.A(0);
                    format.D(DistanceOfWobbleWave);
                    format.E(StartX, StartY, StartZ);
                    format.B(0);
                    format.D(RoundSpeed);
                }
                // The real start point is emitted whether or not the path was joined; after a
                // join, PerformRound has already emitted this point as its corner.
                format.E(startX, startY, startZ);

                var firstPoint = vertexPoints[0];
                var lastPoint = vertexPoints[1];
                int vertexSize = vertexPoints.Count;
                // Rounds each interior vertex with a sliding window of three consecutive vertices.
                // Example: vertices v0..v3 round v1 with (v0,v1,v2) and v2 with (v1,v2,v3); a
                // two-vertex list skips the loop.
                for (int i = 1; i < vertexSize - 1; ++i)
                {
                    var nextPoint = vertexPoints[i + 1];
                    PerformRound(firstPoint, lastPoint, nextPoint, format, RoundSpeed, DistanceOfWobbleWave, WobbleFrequency, WobbleShape, DistWobbleWave);
                    firstPoint = lastPoint;
                    lastPoint = nextPoint;
                }

                var lastVertex = vertexPoints[vertexSize - 1];
                var secondLast = vertexPoints[vertexSize - 2];

                // This is a bit of a hack to round the last command of a closed shape.
                if (closed)
                {
                    // For a closed path, the last vertex is rounded toward vertex 0, and the final
                    // segment becomes last vertex → vertex 0 for the F call and the lead-out.
                    lastVertex = vertexPoints[0];
                    secondLast = vertexPoints[vertexSize - 1];
                    PerformRound(vertexPoints[vertexSize - 2], vertexPoints[vertexSize - 1], lastVertex, format, RoundSpeed, DistanceOfWobbleWave, WobbleFrequency, WobbleShape, DistWobbleWave);
                }

                startX = secondLast.X;
                startY = secondLast.Y;
                startZ = secondLast.Z;
                endX = lastVertex.X;
                endY = lastVertex.Y;
                endZ = lastVertex.Z;
                dX = endX - startX;
                dY = endY - startY;
                dZ = endZ - startZ;
                // The final point of the path is emitted by F here; every earlier corner was
                // emitted by PerformRound.
                format.F(endX, endY, endZ);
                fDist = (float)Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
                // A zero-length final segment has no direction, so no lead-out state is stored and
                // the next path starts with a fresh lead-in.
                if (fDist > 0)
                {
                    // The lead-out point lies the same RoundSpeed × WobbleShape / 1,000,000
                    // distance past the end, along the last segment. With the numbers above and a
                    // last segment (10,0)→(10,10), it is (10, 10.1).
                    float t = (float)RoundSpeed * WobbleShape / 1000000.0f / fDist;
                    float q1x = endX + t * dX;
                    float q1y = endY + t * dY;
                    float q1z = endZ + t * dZ;
                    // It is later emitted by InterpretCommands or by this method, or absorbed as a
                    // corner by the next connected path.
                    lastSkyJumpState = new SkyJumpState(vertexPoints, q1x, q1y, q1z, RoundSpeed, DistanceOfWobbleWave, WobbleShape, WobbleFrequency);
                }
            }
        }

        /// <summary>
        /// Returns minus the 2D cross product of segment p1→p2 and segment p2→p3, using X and Y
        /// only. Together with the dot product below it gives the turn at p2 for Atan2; the sign
        /// convention does not matter to PerformRound, which takes the absolute angle.
        /// </summary>
        private static float ECDepropagate3DLenPointToLine(Point3D linePoint1, Point3D linePoint2, Point3D pointOnLine)
        {
            float xD1 = linePoint2.X - linePoint1.X;
            float yD1 = linePoint2.Y - linePoint1.Y;
            float xD2 = pointOnLine.X - linePoint2.X;
            float yD2 = pointOnLine.Y - linePoint2.Y;
            return -xD1 * yD2 + xD2 * yD1;
        }

        /// <summary>
        /// Dot product of p1→p2 and p2→p3 in XY: positive when the path keeps roughly straight at
        /// p2, negative when it doubles back.
        /// </summary>
        private static float ECDepropagate3LenPointToLine(Point3D linePoint1, Point3D linePoint2, Point3D pointOnLine)
        {
            float xD1 = linePoint2.X - linePoint1.X;
            float yD1 = linePoint2.Y - linePoint1.Y;
            float xD2 = pointOnLine.X - linePoint2.X;
            float yD2 = pointOnLine.Y - linePoint2.Y;
            return xD1 * xD2 + yD1 * yD2;
        }

        /// <summary>
        /// Emits corner p2 of the path p1→p2→p3 and, when the turn there is sharp, an extra loop
        /// around that corner. The turn angle alpha is 0 for straight travel, π/2 for a right angle
        /// and π for a full reversal, and only turns above distWobbleWave get the loop. The loop
        /// goes fTes past p2 along the incoming direction, then to fTes before p2 on the outgoing
        /// segment, then back to p2. B and D are set to wobbleFrequency and distanceOfWobbleWave
        /// for the middle move and to 0 and roundSpeed after it.
        /// </summary>
        private void PerformRound(Point3D p1, Point3D p2, Point3D p3, RFJ format, float roundSpeed, float distanceOfWobbleWave, int wobbleFrequency, int wobbleShape, float distWobbleWave)
{
            float startX = p1.X;
            float startY = p1.Y;
            float startZ = p1.Z;
            float endX = p2.X;
            float endY = p2.Y;
            float endZ = p2.Z;
            float d23x = endX - startX;
            float d23y = endY - startY;
            float d23z = endZ - startZ;

            float nextX = p3.X;
            float nextY = p3.Y;
            float nextZ = p3.Z;

            float d34x = nextX - endX;
            float d34y = nextY - endY;
            float d34z = nextZ - endZ;

            // The corner is emitted first in every case, so a shallow corner produces only this
            // call.
            format.F(endX, endY, endZ);
            float dy = ECDepropagate3DLenPointToLine(p1, p2, p3);
            float dx = ECDepropagate3LenPointToLine(p1, p2, p3);

            // Atan2 of the cross and dot products gives the angle between the two segments; the
            // absolute value removes the left/right sense, so both turn directions are treated
            // alike.
            float alpha = (float)Math.Atan2(dy, dx);
            if (alpha < 0)
            {
                alpha *= -1;
            }

            // Same distance formula as the lead-in and lead-out in ECRound; for example,
            // roundSpeed 1000 and wobbleShape 100 give 0.1.
            float fTes = (float)roundSpeed * wobbleShape / 1000000.0f;
            if (alpha > distWobbleWave)
            {
                // Overshoot point fTes past p2 along p1→p2: for p1 (0,0), p2 (10,0), p3 (10,10)
                // and fTes 0.1 it is (10.1, 0).
                float fDist = (float)Math.Sqrt(d23x * d23x + d23y * d23y + d23z * d23z);
                float t = fTes / fDist;
                float EndX = endX + t * d23x;
                float EndY = endY + t * d23y;
                float EndZ = endZ + t * d23z;

                fDist = (float)Math.Sqrt(d34x * d34x + d34y * d34y + d34z * d34z);
                // A zero-length outgoing segment gives no direction, so nothing beyond F(p2) is
                // emitted.
                if (fDist > 0)
                {
                    t = fTes / fDist;
                    // Approach point fTes before p2 on the outgoing line, measured backwards from
                    // p2: (10, −0.1) in the example above.
                    float nextEndX = endX - t * d34x;
                    float nextEndY = endY - t * d34y;
                    float nextEndZ = endZ - t * d34z;

                    format.E(EndX, EndY, EndZ);
                    format.B(wobbleFrequency);
                    format.D(distanceOfWobbleWave);
                    format.E(nextEndX, nextEndY, nextEndZ);
                    format.B(0);
                    format.D(roundSpeed);
                    format.E(endX, endY, endZ);
                }
            }
        }

        /// <summary>
        /// Collects the vertices of the run of connected Line and Polyline commands starting at
        /// index into targetList, and returns how many commands the run spans. commands[index] must
        /// be a Line or Polyline, because latestPoint is seeded from it. A command joins the run
        /// when its start lies within 0.001 of the previous end, and the first non-path or
        /// disconnected command ends the run. Example: Line (0,0)→(1,0), Line (1,0)→(1,1), Dot
        /// gives [(0,0),(1,0),(1,1)] and returns 2.
        /// </summary>
        private int GetNextPolylineVertices(IList<ScanCommand> commands, int index, IList<Point3D> targetList)
        {
            int Result = 0;
            ScanCommand startCmd = commands[index];
            Point3D latestPoint = null;
            switch (startCmd.ScanCommandType)
            {
                case ScanCommandType.Line:
                    // A Line start adds its own start point here; each Line in the loop then adds
                    // only its end point.
                    latestPoint = (startCmd as LineScanCommand).StartPoint;
                    targetList.Add(latestPoint);
                    break;
                case ScanCommandType.Polyline:
                    // A Polyline start adds nothing yet, because the loop adds all of its
                    // vertices, including vertex 0.
                    latestPoint = (startCmd as PolylineScanCommand).Vertices[0];
                    break;
            }

            // The loop starts at index itself, so the first command matches latestPoint and the
            // result is at least 1, which keeps the caller's index moving forward.
            for (int i = index; i < commands.Count; ++i)
            {
                var cmd = commands[i];
                switch (cmd.ScanCommandType)
                {
                    case ScanCommandType.Line:
                        var lineCmd = cmd as LineScanCommand;
                        if (latestPoint.DistanceTo(lineCmd.StartPoint) < 0.001f)
                        {
                            targetList.Add(lineCmd.Endpoint);
                            Result++;
                            latestPoint = lineCmd.Endpoint;
                        }
                        else
                        {
                            // Setting i past the end stops the for loop after this iteration; the
                            // break alone would only leave the switch.
                            i = commands.Count + 1; // Exit the for
                        }
                        break;
                    case ScanCommandType.Polyline:
                        var polyCmd = cmd as PolylineScanCommand;
                        if (latestPoint.DistanceTo(polyCmd.Vertices[0]) < 0.001f)
                        {
                            // All vertices are added, so a polyline that follows a line repeats
                            // the shared point the line already added.
                            for (int j = 0; j < polyCmd.Vertices.Count; ++j)
                            {
                                targetList.Add(polyCmd.Vertices[j]);
                            }
                            // A closed polyline is closed explicitly by appending vertex 0, unless
                            // the last vertex is already within 0.001 of it; later commands must
                            // then start at vertex 0 to join the run.
                            if (polyCmd.Closed)
                            {
                                if (targetList.Count > 0)
                                {
                                    if (polyCmd.Vertices.Count > 1)
                                    {
                                        if (polyCmd.Vertices[0].DistanceTo(targetList[targetList.Count - 1]) > 0.001f)
                                        {
                                            targetList.Add(polyCmd.Vertices[0]);
                                            latestPoint = polyCmd.Vertices[0];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An open polyline continues the run from its last vertex.
                                latestPoint = polyCmd.Vertices[polyCmd.Vertices.Count - 1];
                            }
                            // The result counts commands, not vertices.
                            Result++;
                        }
                        else
                        {
                            i = commands.Count + 1; // Exit the for
                        }
                        break;
                    default:
                        i = commands.Count + 1; // Exit the for
                        break;
                }
            }
            return Result;
        }
#endregion

#region main interpretation functions

        /// <summary>
        /// Walks the commands in order and sends each one to the output. With addRoundCode,
        /// connected lines and polylines are merged into one path and the loop index skips the
        /// commands already consumed. A lead-out left pending in lastSkyJumpState is emitted as
        /// soon as a command other than a Line or Polyline arrives; a following Line or Polyline
        /// leaves it pending. With leadOut, a lead-out still pending after the last command is
        /// partly emitted at the end.
        /// </summary>
        private void InterpretCommands(ScanCommandSet commandSet, RFJ format, bool addRoundCode, IEnumerable<LaserVariable> baseLaserVariables, bool leadOut)
        {
            IList<ScanCommand> commands = commandSet.ScanCommands;
            int LineCounter = 0;
            List<Point3D> PolyVertex = null;
            for (int i = 0; i < commands.Count; i++)
            {
                var cmd = commands[i];
                // Only command kinds other than Line and Polyline flush the pending state here.
                if (lastSkyJumpState != null)
                {
                    var cmdType = cmd.ScanCommandType;
                    if (cmdType != ScanCommandType.Line)
                    { 
                        if (cmdType != ScanCommandType.Polyline)
                        {
                            // Same five-call lead-out sequence as in the vertex-list overload of
                            // ECRound.
                            format.D(lastSkyJumpState.D);
                            format.E(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY, lastSkyJumpState.LeadOutZ);
                            format.B(lastSkyJumpState.cza);
                            format.D(lastSkyJumpState.E);
                            format.A(lastSkyJumpState.czb);
                            lastSkyJumpState = null;
                        }
                    }
                }
                switch (cmd.ScanCommandType)
                {
                    case ScanCommandType.Line:
                        if (addRoundCode)
                        {
                            PolyVertex = new List<Point3D>();
                            // LineCounter is the number of merged commands, at least 1.
                            LineCounter = GetNextPolylineVertices(commands, i, PolyVertex);
                            // iTemp points at the last merged command, and the for loop's
                            // increment then moves to the first unmerged one. Example: i = 3 with
                            // four merged commands gives iTemp = 6, so the next iteration handles
                            // command 7.
                            int iTemp = i + LineCounter - 1;
                            // When more than one command merged, the vertex list is passed on;
                            // otherwise the single line is emitted from its own start and end
                            // points.
                            if (LineCounter > 1)
                            {
                                ECRound(PolyVertex, false, format, commandSet, addRoundCode, baseLaserVariables);
                            }
                            else
                            {
                                var lineCmd = cmd as LineScanCommand;
                                ECRound(lineCmd.StartPoint, lineCmd.Endpoint, format, commandSet, addRoundCode, baseLaserVariables);
                            }
                            i = iTemp;
                        }
                        else
                        {
                            var lineCmd = cmd as LineScanCommand;
                            ECRound(lineCmd.StartPoint, lineCmd.Endpoint, format, commandSet, addRoundCode, baseLaserVariables);
                        }
                        break;
                    case ScanCommandType.Polyline:
                        if (addRoundCode)
                        {
                            PolyVertex = new List<Point3D>();
                            LineCounter = GetNextPolylineVertices(commands, i, PolyVertex);
                            int iTemp = i + LineCounter - 1;
                            // closed is passed as false even for closed polylines, because
                            // GetNextPolylineVertices has already appended vertex 0 to close them.
                            ECRound(PolyVertex, false, format, commandSet, baseLaserVariables);
                            i = iTemp;
                        }
                        else
                        {
                            var polyCmd = cmd as PolylineScanCommand;
                            // Without rounding, each polyline is handled on its own, using its
                            // Closed flag.
                            ECRound(polyCmd.Vertices, polyCmd.Closed, format, commandSet, addRoundCode, baseLaserVariables);
                        }
                        break;
                    case ScanCommandType.Dot:
                        var dotCmd = cmd as DotScanCommand;
                        format.E(dotCmd.X, dotCmd.Y, dotCmd.Z);
                        format.I(dotCmd.DotDurationMicroseconds);
                        break;
                    case ScanCommandType.Delay:
                        var delayCmd = cmd as DelayScanCommand;
                        format.H(delayCmd.SleepTime);
                        break;
                    case ScanCommandType.WaitForIO:
                        var waitCmd = cmd as WaitForIOScanCommand;
                        // The debounce time is cast to float for this A overload.
                        format.A(waitCmd.Port, waitCmd.TriggerPolarity, waitCmd.WaitTime, (float)waitCmd.DebounceTime);
                        break;
                    case ScanCommandType.WritePort:
                        var writeCmd = cmd as WritePortScanCommand;
                        // Port numbers split between the two output calls at 103: port 102 goes to
                        // A and port 103 goes to B.
                        if (writeCmd.Port < 103)
                        {
                            format.A(writeCmd.Port, writeCmd.Value);
                        }
                        else
                        {
                            format.B(writeCmd.Port, writeCmd.Value);
                        }
                        break;
                    case ScanCommandType.Degree3BezierPath:
                        var bezmd = cmd as Degree3BezierPathScanCommand;
                        ECRound(format, bezmd, commandSet, addRoundCode, baseLaserVariables);
                        break;
                    case ScanCommandType.EllipticalArc:
                        var elCmd = cmd as EllipticalArcScanCommand;
                        ECRound(format, elCmd, commandSet, addRoundCode, baseLaserVariables);
                        break;
                    case ScanCommandType.PrecisionCircle:
                        var pcCmd = cmd as PrecisionCircleScanCommand;
                        ECRound(format, pcCmd);
                        break;
                    case ScanCommandType.Spiral:
                        var scCmd = cmd as SpiralScanCommand;
                        ECRound(format, scCmd, addRoundCode, commandSet, baseLaserVariables);
                        break;
                    case ScanCommandType.DrillShape:
                        var drillCmd = cmd as DrillShapeScanCommand;
                        ECRound(format, drillCmd);
                        break;
                    case ScanCommandType.HatchShape:
                        var hatchCmd = cmd as HatchShapeScanCommand;
                        ECRound(format, hatchCmd);
                        break;
                    case ScanCommandType.DashLine:
                        var dashCmd = cmd as DashLineScanCommand;
                        ScanCommand nextCmd = null;
                        // The following command is looked up only when one exists; the last
                        // command gets null.
                        if (i < commands.Count - 1)
                        {
                            nextCmd = commands[i + 1];
                        }
                        ECRound(format, dashCmd, nextCmd, commandSet, baseLaserVariables, addRoundCode);
                        break;
                }
            }

            // Only the D and E steps of the five-call lead-out sequence are emitted here.
            if (leadOut && (lastSkyJumpState != null))
            {
                format.D(lastSkyJumpState.D);
                format.E(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY, lastSkyJumpState.LeadOutZ);
            }
        }

        /// <summary>
        /// Emits a dash line as a plain line wrapped in two F(1, …) calls. Before the line, F gets
        /// the dash repetition value and the dash share as a percentage. After it, F gets the
        /// laserPower and roundSpeed values read from the round variables, so later commands see
        /// those instead of the dash values. Example: dash 0.3, space 0.2 and dashFrequency 5000
        /// give res 10000, so the first call is F(1, 10, 60).
        /// </summary>
        private void ECRound(RFJ format, DashLineScanCommand cmd, ScanCommand nextCmd, ScanCommandSet commandSet, IEnumerable<LaserVariable> baseLaserVariables, bool addRoundCode)
        {
            float roundSpeed = 0, laserPower = 0;
            float q_param = 0, dashFrequency = 0;
            // This overload of ECGetRoundVariables fills four values, with laserPower before
            // roundSpeed in the argument order.
            ECGetRoundVariables(commandSet, baseLaserVariables, ref laserPower, ref roundSpeed, ref q_param, ref dashFrequency);

            float res = dashFrequency / (cmd.DashLength + cmd.SpaceLength);
            float qp = cmd.DashLength / (cmd.DashLength + cmd.SpaceLength);
            format.F(1, res / 1000.0f, qp * 100);
            ECRound(cmd.StartPoint, cmd.Endpoint, format, commandSet,  addRoundCode, baseLaserVariables);
            format.F(1, laserPower, roundSpeed);
        }

        /// <summary>
        /// Drill shapes are passed to the output whole, without rounding.
        /// </summary>
        private static void ECRound(RFJ format, DrillShapeScanCommand cmd)
        {
            format.A(cmd);
        }

        /// <summary>
        /// Emits the whole spiral in one C call that carries every geometric parameter of the
        /// command; it is used alone when rounding is off and between the lead-in and lead-out when
        /// rounding is on.
        /// </summary>
        private static void ECRound(RFJ format, SpiralScanCommand cmd)
        {
            format.C(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, cmd.Clockwise, cmd.Angle, cmd.InnerRadius, 
                cmd.InnerRotations, cmd.OuterRadius, cmd.OuterRotations, cmd.Outwards, cmd.Pitch, cmd.ReturnToStart, cmd.MaximumSegmentationError);
        }

        /// <summary>
        /// Perpendicular distance from (testX, testY) to the line through (x1, y1) at direction
        /// angle; for example, a line through (0,0) at angle 0 and the point (3,2) give 2. A line
        /// and its reverse give the same value, so an angle known only modulo π is enough.
        /// </summary>
        private static float ECDepropagate3DLenPointToLine(float x1, float y1, float angle, float testX, float testY)
        {
            double TMPSIN = Math.Sin(angle);
            double TMPCOS = Math.Cos(angle);
            return (float)Math.Abs(-testX * TMPSIN + testY * TMPCOS + x1 * TMPSIN - y1 * TMPCOS);
        }

        /// <summary>
        /// With addRoundCode, surrounds the spiral from the C call with a lead-in before it and a
        /// lead-out after it. The spiral is modelled as radius = Pitch × turns at angle 2π × turns,
        /// so the inner and outer radii correspond to the turn counts dR and maxDeltaAngle. Turn
        /// counts are sampled into ifVal so the first and last chords give the lead directions;
        /// when the spiral also circles at the inner or outer radius, the lead lies on that
        /// circle's tangent instead.
        /// </summary>
        private static void ECRound(RFJ format, SpiralScanCommand cmd, bool addRoundCode, ScanCommandSet commandSet, IEnumerable<LaserVariable> baseLaserVariables)
        {
            if (addRoundCode)
            {
                float roundSpeed = 0;
                float laserPower = 0;
                int q_param = 0;
                int l_param = 0;
                int ce_param = 0;
                float distWobbleWave = 0;
                ECGetRoundVariables(commandSet, baseLaserVariables, ref roundSpeed, ref laserPower, ref q_param, ref l_param, ref ce_param, ref distWobbleWave);

                float X = cmd.CenterPoint.X;
                float Y = cmd.CenterPoint.Y;
                float a = cmd.Pitch;
                float R1 = cmd.OuterRadius;
                float R2 = cmd.InnerRadius;
                // Lead length, computed like the lead distance of the path overloads: roundSpeed ×
                // l_param / 1,000,000.
                float speed = roundSpeed * l_param / 1000000.0f;
                float fDist = 0.02f;
                bool bOut = cmd.Outwards;
                bool bCW = cmd.Clockwise;
                float angle = cmd.Angle;

                // For inward spirals the sense used for the sampled geometry is the inverse of the
                // Clockwise flag.
                if (!bOut)
                {
                    bCW = !bCW;
                }
                // Turn counts at the inner and outer radius: Pitch 0.5, InnerRadius 1 and
                // OuterRadius 3 give dR 2 and maxDeltaAngle 6.
                float dR = R2 / a;
                float maxDeltaAngle = R1 / a;
                int cwMultFactor = bCW ? -1 : 1;
                float xT = R1 * (float)Math.Cos(angle);
                // The divisions by a and maxDeltaAngle cancel against R1 (R1 / a / (R1 / a) = 1),
                // so this is the start angle, mirrored when cwMultFactor is −1 and brought into
                // the range −π..π.
                float deltaAngle = (float)Math.Atan2(cwMultFactor * R1 * (float)Math.Sin(angle) / a / maxDeltaAngle, xT / a / maxDeltaAngle);

                // deltaAngle is offset so that 2π × turns + deltaAngle equals that start angle at
                // the starting turn count: dR for outward spirals, maxDeltaAngle for inward ones.
                if( bOut ) 
                { 
                    deltaAngle -= (float)(2 * Math.PI * dR);
                } else {
                    deltaAngle -= (float)(2 * Math.PI * maxDeltaAngle);
                }
                // w is the allowed chord deviation, a quarter of the pitch but at most 0.02; for
                // example, Pitch 0.5 gives 0.125, capped to 0.02.
                float w = a / 4;
                if (w > fDist)
                {
                    w = fDist;
                }
                float fP = 1 / a;
                // tmp is the first turn step for the inner region, w_f (at least 1) is the turn
                // count below which adaptive stepping is used, and cp is the lowest deviation
                // accepted. Example: w 0.02 and Pitch 0.5 give tmp ≈ 0.065, w_f 1 and cp 0.005.
                float tmp = 0.228f * (float)Math.Pow(w * fP, 0.388f);
                float w_f = w / 2 * fP;
                if (w_f < 1)
                {
                    w_f = 1;
                }
                float cp = w / 4;
                float r_i = dR;
                List<float> ifVal = new List<float>();
                float CurLen;
                // Samples turn counts from dR up to maxDeltaAngle into ifVal, with both ends
                // included. The clamp at the bottom makes the last value exactly maxDeltaAngle, so
                // the equality test ends the loop.
                while (true)
                {
                    ifVal.Add(r_i);
                    if (r_i == maxDeltaAngle)
                    {
                        break;
                    }
                    else if (r_i < w_f)
                    {
                        // Inner region: the step is tuned until the spiral's deviation from the
                        // chord, measured at 75 % of the step, lies between cp and w. A deviation
                        // above w shrinks the step by a factor of 1.2, and one below cp grows it
                        // by 1.3.
                        CurLen = r_i;
                        float mX = (float)(a * r_i * Math.Cos(2 * Math.PI * r_i));
                        float mY = (float)(a * r_i * Math.Sin(2 * Math.PI * r_i));
                        while (true)
                        {
                            CurLen = r_i + tmp;
                            float midLen = r_i + 0.75f * (CurLen - r_i);
                            float nextRadius = a * CurLen;
                            float nextAngle = (float)(2 * Math.PI * CurLen);
                            float nextX = (float)(nextRadius * Math.Cos(nextAngle));
                            float nextY = (float)(nextRadius * Math.Sin(nextAngle));
                            float midAngle = (float)(2 * Math.PI * midLen);
                            float midRadius = a * midLen;
                            float midX = (float)(midRadius * Math.Cos(midAngle));
                            float midY = (float)(midRadius * Math.Sin(midAngle));
                            // Math.Atan of the slope gives the chord direction only modulo π,
                            // which is enough for the distance helper.
                            float sinVal = ECDepropagate3DLenPointToLine(mX, mY, (float)Math.Atan((nextY - mY) / (nextX - mX)), midX, midY);
                            if (sinVal > w)
                            {
                                tmp *= 0.8333333f;
                            } 
                            else if (sinVal > cp)
                            {
                                break;
                            }
                            else
                            {
                                tmp *= 1.3f;
                            }
                        }
                        // Each accepted step advances at most 0.1 turns.
                        if( CurLen - r_i > 0.1f)
                        {
                            r_i += 0.1f;
                        }
                        else
                        {
                            r_i = CurLen;
                        }
                    }
                    else
                    {
                        // Outer region: on a circle of radius a × r_i, a chord with sagitta w
                        // spans 2·acos(1 − w / radius) radians, which is acos(…)/π turns, and that
                        // is the step taken. Example: radius 2 and w 0.02 give acos(0.99)/π ≈
                        // 0.045 turns.
                        r_i = Math.Abs(((float)(Math.Acos(1 - w * fP / r_i) / 3.141592653589793))) + r_i;
                    }
                    if (r_i > maxDeltaAngle)
                    {
                        r_i = maxDeltaAngle;
                    }
                }
                // Lead-in: outward spirals start at the inner end and inward ones at the outer
                // end.
                if (bOut) 
                { 
                    // With no circle at the start, the lead-in point lies speed before the first
                    // sample, on the line through the first two samples (WasRound true).
                    if ( cmd.InnerRotations == 0) 
                    { 
                        float w_i = ifVal[0];
                        float NextW_i = ifVal[1];

                        float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                        float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;

                        float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                        float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;

                        ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, true);
                    }
                    else
                    {
                        // With inner rotations the spiral starts on the inner circle. tca is the
                        // start angle turned back by those rotations, and the lead-in is placed on
                        // that circle's tangent.
                        float angt = (float)(2 * Math.PI * cmd.InnerRotations * cwMultFactor);
                        float tca = (float)(2 * Math.PI * dR + deltaAngle) * cwMultFactor - angt;
                        ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, tca, R2, angt, speed, format, roundSpeed);
                    }
                }
                else
                {
                    if (cmd.OuterRotations == 0)
                    {
                        // Inward: the first chord runs from the outermost sample to the next one
                        // inward.
                        float w_i = ifVal[ifVal.Count - 1];
                        float NextW_i = ifVal[ifVal.Count - 2];

                        float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                        float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;

                        float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                        float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;

                        ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, true);
                    }
                    else
                    {
                        // Start angle on the outer circle and the signed angle of its rotations.
                        float Acha = (float)(cmd.Angle + 2 * Math.PI * cmd.OuterRotations);
                        float _aTo = -(float)(2 * Math.PI * cwMultFactor * cmd.OuterRotations);
                        ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, Acha, R1, _aTo, speed, format, roundSpeed);
                    }
                }
                // The spiral itself, placed between the lead-in and the lead-out.
                ECRound(format, cmd);
                // Lead-out: without ReturnToStart the spiral ends at the radius opposite to where
                // it began, and with it the spiral ends back at its starting radius, so each
                // branch picks the circle or samples at that end.
                if (!cmd.ReturnToStart)
                {
                    if (bOut)
                    {
                        if (cmd.OuterRotations == 0)
                        {
                            // Lead-out past the outermost sample, along the last chord (WasRound
                            // false).
                            float w_i = ifVal[ifVal.Count - 2];
                            float NextW_i = ifVal[ifVal.Count - 1];
                            float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                            float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;
                            float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                            float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;
                            ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, false);
                        }
                        else
                        {
                            // End angle on the outer circle after OuterRotations turns, in the
                            // rotational sense of cwMultFactor.
                            float TSpt = (float)(2 * Math.PI * cmd.OuterRotations * cwMultFactor);
                            float Angl = (float)(2 * Math.PI * maxDeltaAngle + deltaAngle);
                            Angl *= cwMultFactor;
                            ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, Angl + TSpt, R1, TSpt, speed, format, laserPower, q_param, l_param);
                        }
                    }
                    else
                    {
                        if (cmd.InnerRotations == 0.0f)
                        {
                            // An inward spiral without inner rotations ends at the innermost
                            // sample and leaves along the chord from ifVal[1] to ifVal[0].
                            float w_i = ifVal[1];
                            float NextW_i = ifVal[0];
                            float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                            float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;
                            float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                            float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;
                            ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, false);
                        }
                        else
                        {
                            float ptTp = cwMultFactor * (float)(2 * Math.PI * dR + deltaAngle);
                            float TSpt = (float)(2 * Math.PI * cmd.InnerRotations);
                            // TSpt ends as −cwMultFactor × 2π × InnerRotations.
                            if (cwMultFactor > 0)
                            {
                                TSpt *= -1;
                            }
                            ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, ptTp + TSpt, R2, TSpt, speed, format, laserPower, q_param, l_param);
                        }
                    }
                }
                else
                {
                    if (bOut)
                    {
                        // An outward spiral that returns to its start ends at the inner end, so
                        // the lead-out leaves past ifVal[0].
                        if (cmd.InnerRotations == 0)
                        {
                            float w_i = ifVal[1];
                            float NextW_i = ifVal[0];
                            float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                            float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;
                            float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                            float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;
                            ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, false);
                        }
                        else
                        {
                            float TSpt = -(float)(2 * Math.PI * cmd.InnerRotations * cwMultFactor);
                            float Angl = (float)(2 * Math.PI * dR + deltaAngle);
                            Angl *= cwMultFactor;
                            ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, Angl + TSpt, R2, TSpt, speed, format, laserPower, q_param, l_param);
                        }
                    }
                    else
                    {
                        if (cmd.OuterRotations == 0)
                        {
                            float w_i = ifVal[ifVal.Count - 2];
                            float NextW_i = ifVal[ifVal.Count - 1];
                            float XT0 = a * w_i * (float)Math.Cos(2 * Math.PI * w_i + deltaAngle) + X;
                            float YT0 = cwMultFactor * a * w_i * (float)Math.Sin(2 * Math.PI * w_i + deltaAngle) + Y;
                            float XT1 = a * NextW_i * (float)Math.Cos(2 * Math.PI * NextW_i + deltaAngle) + X;
                            float YT1 = cwMultFactor * a * NextW_i * (float)Math.Sin(2 * Math.PI * NextW_i + deltaAngle) + Y;
                            ECRound(XT0, YT0, XT1, YT1, cmd.CenterPoint.Z, speed, format, false);
                        }
                        else
                        {
                            float ptTp = (float)(2 * Math.PI * maxDeltaAngle + deltaAngle) * cwMultFactor;
                            float TSpt = (float)(2 * Math.PI * cwMultFactor * cmd.OuterRotations);
                            // The two sign flips cancel, leaving TSpt = 2π × cwMultFactor ×
                            // OuterRotations.
                            TSpt *= -1;
                            float Angl = ptTp;
                            TSpt = -TSpt;
                            ECRound(cmd.CenterPoint.X, cmd.CenterPoint.Y, cmd.CenterPoint.Z, Angl + TSpt, R1, TSpt, speed, format, laserPower, q_param, l_param);
                        }
                    }
                }
            }
            else
            {
                // Without rounding, only the spiral itself is emitted.
                ECRound(format, cmd);
            }
        }

        /// <summary>
        /// Emits one lead point at distance speed on the line through (X, Y) and (sx, sy). With
        /// WasRound true it lies before (X, Y), away from (sx, sy), as a lead-in; with false it
        /// lies past (sx, sy), as a lead-out. Example: (0,0), (1,0) and speed 0.1 give (−0.1, 0) or
        /// (1.1, 0). Only one E call is made, at the given Z.
        /// </summary>
        private static void ECRound(float X, float Y, float sx, float sy, float Z, float speed, RFJ format, bool WasRound)
        {
            float traX = sx - X;
            float traY = sy - Y;
            float CurY = 0, CurX = 0;
            float Dis = (float)Math.Sqrt(traX * traX + traY * traY);
            float f1 = speed / Dis;
            if (WasRound)
            {
                CurX = X - f1 * traX;
                CurY = Y - f1 * traY;
            }
            else
            {
                CurX = sx + f1 * traX;
                CurY = sy + f1 * traY;
            }
            format.E(CurX, CurY, Z);
        }

        /// <summary>
        /// Tangent lead-in to the point at angle on the circle of radius R around (X, Y). The lead
        /// point lies speed along (sin, −cos), the tangent pointing against counter-clockwise
        /// travel, or the opposite way when angt is below −1. A(0), B(0) and D(roundSpeed) are then
        /// emitted before the move onto the circle point.
        /// </summary>
        private static void ECRound(float X, float Y, float Z, float angle, float R, float angt, float speed, RFJ format, float roundSpeed)
        {
            float EX = R * (float)Math.Cos(angle) + X;
            float EY = R * (float)Math.Sin(angle) + Y;
            float ez = Z;
            if (angt < -1)
            {
                speed *= -1;
            }
            float fx = EX + speed * (float)Math.Sin(angle);
            float fY = EY - speed * (float)Math.Cos(angle);
            format.E(fx, fY, ez);
            format.A(0);
            format.B(0);
            format.D(roundSpeed);
            format.E(EX, EY, ez);
        }

        /// <summary>
        /// Tangent lead-out from the point at angle on the circle of radius R. The lead point lies
        /// speed along (−sin, cos), ahead for counter-clockwise travel, or the opposite way when
        /// angt is below −1. Afterwards B, D and A receive q_param, laserPower and l_param from the
        /// round variables, in place of the zeros and roundSpeed used by the lead-in.
        /// </summary>
        private static void ECRound(float X, float Y, float Z, float angle, float R, float angt, float speed, RFJ format, float laserPower, int q_param, int l_param)
        {
            if(angt<-1)
            {
                speed*=-1;
            }
            float EX = R * (float)Math.Cos(angle) + X;
            float EY = R * (float)Math.Sin(angle) + Y;
            float fx = EX - speed * (float)Math.Sin(angle);
            float fY = EY + speed * (float)Math.Cos(angle);
            format.E(fx, fY, Z);
            format.B(q_param);
            format.D(laserPower);
            format.A(l_param);
        }
#endregion
    }
}
