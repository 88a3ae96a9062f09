/*
 * Turns a command set's lines, polylines and other scan commands into jump, mark and setting calls
 * on a BinaryVectorImage, with optional simulated skywriting. With skywriting on, each line or
 * chain gets a short lead-in jump before its start and a lead-out point past its end, so the
 * mirrors are already moving at mark speed while the laser marks. The lead-out is not emitted at
 * once: it is kept in the lastSkyJumpState field until the next command either continues from the
 * same point at the same mark speed or forces the jump to the lead-out point. Sharp corners inside
 * a chain get their own lead-out and lead-in. The pending lead-out can carry across calls to
 * AddShapesToVectorImage and is only jumped to at the end when the set is marked as the last one.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Job.SMC;

/// <summary>
///   Creates vector image data from a list of shapes and a LMC image.
/// </summary>
internal partial class JobDataCreator
{
    /// <summary>
    ///   Adds a line to the specified image with the correct start point depending if skywriting is enabled.
    /// </summary>
    /// <param name="startPoint">The start point of the line</param>
    /// <param name="endPoint">The end point of the line</param>
    /// <param name="vectorImage">The vectoriamge</param>
    /// <param name="scanningShapes">The scanning shapes</param>
    /// <param name="skyWritingEnabled">True if skywriting is enabled</param>
    /// <param name="laserVariables">The list of laser variables</param>
    private void AddLineWithSkyJump(Point3D startPoint, Point3D endPoint, BinaryVectorImage vectorImage, ScanCommandSet scanningShapes, bool skyWritingEnabled, IEnumerable<LaserVariable> laserVariables)
    {
        // With skywriting off, the line is a plain jump to the start and a mark to the end; every
        // lead-in and lead-out step below depends on lastSkyJumpState left by earlier calls.
        if (skyWritingEnabled)
        {
            //Calculate the sky jump lead in/out
            float startPointX = startPoint.X;
            float startPointY = startPoint.Y;
            float startPointZ = startPoint.Z;

            float endPointX = endPoint.X;
            float endPointY = endPoint.Y;
            float endPointZ = endPoint.Z;

            float deltaX = endPointX - startPointX;
            float deltaY = endPointY - startPointY;
            float deltaZ = endPointZ - startPointZ;

            float jumpSpeed = 0;
            float markSpeed = 0;

            int jumpDelay = 0;
            int markDelay = 0;

            int laserMarkDelay = 0;
            float laserLeadInDelta = 0;
            // Fills the speeds, delays and laserLeadInDelta for this shape set; laserMarkDelay is
            // filled but not read in this method.
            GetShapeLaserProperties(scanningShapes, laserVariables, ref markSpeed, ref jumpSpeed, ref jumpDelay, ref markDelay, ref laserMarkDelay, ref laserLeadInDelta);

            // Lead-in distance is markSpeed times markDelay divided by 1,000,000, so a markSpeed
            // of 1000 with a markDelay of 200 gives 0.2.
            float leadIn = markSpeed * markDelay / 1000000;
            float length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
            // div is a fraction of the segment's vector, so start minus div times delta lies
            // leadIn units before the start along the line direction. With a length of 10 and a
            // leadIn of 0.2, div is 0.02. A zero-length segment (a dot) gives a div of 0.
            float div = length > 0 ? leadIn / length : 0;
            // Set when the new line continues the pending chain; the lead-in jumps below are then
            // skipped because the mirrors are already moving.
            bool lineAddedToLastJump = false;

            //Add finish to the last jump
            if (lastSkyJumpState != null)
            {
                // The pending state's last vertex is where the previous mark ended and the one
                // before it gives the incoming direction for the corner check. The match tests X
                // and Y only against a tiny threshold and also needs an equal mark speed.
                int snum = lastSkyJumpState.Vertices.Count;
                Point3D lastJumpPoint = lastSkyJumpState.Vertices[snum - 1];
                //Check if the start point is the same as the laste point of the last jump
                if ((lastJumpPoint.X - startPoint.X) * (lastJumpPoint.X - startPoint.X) +
                    (lastJumpPoint.Y - startPoint.Y) * (lastJumpPoint.Y - startPoint.Y) < 1.4E-43f &&
                     markSpeed == lastSkyJumpState.MarkSpeed)
                {
                    // Treats the join as a corner of one path: the previous end is marked again
                    // and, if the turn is sharper than laserLeadInDelta, a lead-out and a lead-in
                    // are inserted at the corner.
                    lineAddedToLastJump = true;
                    // adds vertices to the last jump
                    AddPolylineVertexWithSkyJump(lastSkyJumpState.Vertices[snum - 2], startPoint, endPoint,
                                                 vectorImage, markSpeed, jumpSpeed, jumpDelay, markDelay, laserLeadInDelta);
                }
                else
                {
                    // This finishes the pending lead-out. The jump to the lead-out point runs at
                    // the previous line's own mark speed so the mirrors keep a constant velocity
                    // past its end. After that, the stored jump delay, jump speed and mark delay
                    // are restored for the jumps that follow.
                    vectorImage.SetJumpSpeed(lastSkyJumpState.MarkSpeed);
                    vectorImage.JumpAbs(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY,
                                        lastSkyJumpState.LeadOutZ);
                    vectorImage.SetJumpDelay(lastSkyJumpState.JumpDelay);
                    vectorImage.SetJumpSpeed(lastSkyJumpState.JumpSpeed);
                    vectorImage.SetMarkDelay(lastSkyJumpState.MarkDelay);
                }
                // Cleared in both branches so a lead-out is never emitted twice; a new pending
                // state is set after this line is marked.
                lastSkyJumpState = null;
            }
            if (!lineAddedToLastJump)
            {
                // Lead-in start point lies leadIn units before the start, against the line
                // direction.
                float sx = startPointX - div * deltaX;
                float sy = startPointY - div * deltaY;
                float sz = startPointZ - div * deltaZ;

                // Mark delay is zeroed and, after the first jump, jump delay is zeroed and jump
                // speed set to the mark speed, so the second jump onto the start runs at marking
                // velocity without pauses; the stored values are restored when the lead-out is
                // finished.
                vectorImage.SetMarkDelay(0);
                vectorImage.JumpAbs(sx, sy, sz);
                vectorImage.SetJumpDelay(0);
                vectorImage.SetJumpSpeed(markSpeed);
                vectorImage.JumpAbs(startPointX, startPointY, startPointZ);
            }
            // The end is marked in both the joined and the lead-in case.
            vectorImage.MarkAbs(endPoint.X, endPoint.Y, endPoint.Z);

            //Calculate the new lead out
            float leadOutX = endPointX + div * deltaX;
            // Lead-out mirrors the lead-in past the end: with end (10,0), a delta of (10,0) and a
            // div of 0.02, it lies at (10.2,0).
            float leadOutY = endPointY + div * deltaY;
            float leadOutZ = endPointZ + div * deltaZ;
            // Saves the two points, the lead-out and the speeds and delays so the next command can
            // join this line or finish its lead-out with the right settings.
            lastSkyJumpState = new LastSkyJumpState(startPoint, endPoint, leadOutX, leadOutY, leadOutZ, markSpeed, jumpSpeed, markDelay, jumpDelay);
        }
        else
        {
            // No pending lead-out is touched here, so any lastSkyJumpState is left as it is.
            vectorImage.JumpAbs(startPoint.X, startPoint.Y, startPoint.Z);
            vectorImage.MarkAbs(endPoint.X, endPoint.Y, endPoint.Z);
        }
    }

    /// <summary>
    ///   Adds a polyline to the specified image with the correct start point depending if skywriting is enabled.
    /// </summary>
    /// <param name="vertices">The vertices of the polyline</param>
    /// <param name="closed">True if the polyline is closed</param>
    /// <param name="vectorImage">The vectoriamge</param>
    /// <param name="scanningShapes">The scanning shapes</param>
    /// <param name="skyWritingEnabled">True if skywriting is enabled</param>
    /// <param name="laserVariables">The list of laser variables</param>
    private void AddPolylineScanCommand(IList<Point3D> vertices, bool closed, BinaryVectorImage vectorImage, ScanCommandSet scanningShapes, bool skyWritingEnabled, IEnumerable<LaserVariable> laserVariables)
    {
        // With skywriting the whole vertex list is handled as one chain with corner checks;
        // otherwise each segment is a separate jump and mark.
        if (skyWritingEnabled)
        {
            AddPolylineWithSkyJump(vertices, closed, vectorImage, scanningShapes, laserVariables);
        }
        else
        {
            // A list of n vertices gives n - 1 segments, each jumped to and marked separately;
            // fewer than two vertices gives none.
            for (int i = 0; i < vertices.Count - 1; i++)
            {
                Point3D start = vertices[i];
                Point3D end = vertices[i + 1];
                vectorImage.JumpAbs(start.X, start.Y, start.Z);
                vectorImage.MarkAbs(end.X, end.Y, end.Z);
            }
            // Closing adds the segment from the last vertex back to the first.
            if (closed)
            {
                Point3D start = vertices[vertices.Count - 1];
                Point3D end = vertices[0];
                vectorImage.JumpAbs(start.X, start.Y, start.Z);
                vectorImage.MarkAbs(end.X, end.Y, end.Z);
            }
        }
    }

    /// <summary>
    ///   Adds a polyline with skywriting enabled to the vectorimage
    /// </summary>
    /// <param name="vertices">The vertices of the polyline</param>
    /// <param name="closed">True if the polyline is closed</param>
    /// <param name="vectorImage">The vectorimage</param>
    /// <param name="scanningShapes">The shapes scanning</param>
    /// <param name="laserVariables">The list of laser variables</param>
    private void AddPolylineWithSkyJump(IList<Point3D> vertices, bool closed, BinaryVectorImage vectorImage, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables)
    {
        // Lists with fewer than two vertices emit nothing and leave lastSkyJumpState unchanged.
        if (vertices.Count > 1)
        {
            Point3D startPoint = vertices[0];
            Point3D endPoint = vertices[1];
            float startPointX = startPoint.X;
            float startPointY = startPoint.Y;
            float startPointZ = startPoint.Z;
            float endPointX = endPoint.X;
            float endPointY = endPoint.Y;
            float endPointZ = endPoint.Z;
            float deltaX = endPointX - startPointX;
            float deltaY = endPointY - startPointY;
            float deltaZ = endPointZ - startPointZ;
            float jumpSpeed = 0;
            float markSpeed = 0;
            int jumpDelay = 0;
            int markDelay = 0;
            int laserMarkDelay = 0;
            float laserLeadInDelta = 0;
            // One set of speeds and delays is read for the whole chain and used for every corner
            // and the final lead-out.
            GetShapeLaserProperties(scanningShapes, laserVariables, ref markSpeed, ref jumpSpeed, ref jumpDelay, ref markDelay, ref laserMarkDelay, ref laserLeadInDelta);

            //Add finish to the last jump
            bool lineAddedToLastJump = false;
            if (lastSkyJumpState != null)
            {
                // Same join test as for single lines: the chain may continue the pending path if
                // its first vertex matches in X and Y and the mark speed is equal.
                int snum = lastSkyJumpState.Vertices.Count;
                Point3D lastJumpPoint = lastSkyJumpState.Vertices[snum - 1];
                //Check if the start point is the same as the laste point of the last jump
                if ((lastJumpPoint.X - startPoint.X) * (lastJumpPoint.X - startPoint.X) +
                    (lastJumpPoint.Y - startPoint.Y) * (lastJumpPoint.Y - startPoint.Y) < 1.4E-43f &&
                     markSpeed == lastSkyJumpState.MarkSpeed)
                {
                    lineAddedToLastJump = true;
                    AddPolylineVertexWithSkyJump(lastSkyJumpState.Vertices[snum - 2], startPoint, endPoint,
                                                 vectorImage, markSpeed, jumpSpeed, jumpDelay, markDelay, laserLeadInDelta);
                }
                else
                {
                    // Finishes the previous lead-out at the old mark speed, then restores its jump
                    // delay, jump speed and mark delay.
                    vectorImage.SetJumpSpeed(lastSkyJumpState.MarkSpeed);
                    vectorImage.JumpAbs(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY,
                                        lastSkyJumpState.LeadOutZ);
                    vectorImage.SetJumpDelay(lastSkyJumpState.JumpDelay);
                    vectorImage.SetJumpSpeed(lastSkyJumpState.JumpSpeed);
                    vectorImage.SetMarkDelay(lastSkyJumpState.MarkDelay);
                }
                lastSkyJumpState = null;
            }

            //Calc the lead Out
            float length = 0;
            float leadIn = 0;
            if (!lineAddedToLastJump)
            {
                // Here leadOut holds the distance and leadIn the fraction of the first segment, so
                // a distance of 0.2 on a segment of length 10 gives 0.02.
                float leadOut = (float)markSpeed * markDelay / 1000000;
                length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
                leadIn = leadOut / length;

                float leadInStartPointX = startPointX - leadIn * deltaX;
                float leadInStartPointY = startPointY - leadIn * deltaY;
                float leadInStartPointZ = startPointZ - leadIn * deltaZ;

                // Jumps to the lead-in point at the normal jump speed, then zeroes the jump delay
                // and switches to mark speed for the run onto the first vertex.
                vectorImage.SetMarkDelay(0);
                vectorImage.SetJumpSpeed(jumpSpeed);
                vectorImage.JumpAbs(leadInStartPointX, leadInStartPointY, leadInStartPointZ);
                vectorImage.SetJumpDelay(0);
                vectorImage.SetJumpSpeed(markSpeed);
            }
            //Nessciaty to move. Otherwise, after stopping the job half a pixel line is marked on the ground.
            vectorImage.JumpAbs(startPointX, startPointY, startPointZ);

            // Each loop step marks up to an interior vertex and handles the corner there; with
            // vertices v0..v3 it marks v1 (corner v0,v1,v2) and v2 (corner v1,v2,v3).
            Point3D previousPoint = vertices[0];
            Point3D currentPoint = vertices[1];
            int vertexCount = vertices.Count;
            for (int i = 1; i < vertexCount - 1; i++)
            {
                endPoint = vertices[i + 1];
                AddPolylineVertexWithSkyJump(previousPoint, currentPoint, endPoint, vectorImage, markSpeed, jumpSpeed,
                                             jumpDelay, markDelay, laserLeadInDelta);
                previousPoint = currentPoint;
                currentPoint = endPoint;
            }

            //Last jump
            Point3D point = vertices[vertices.Count - 1];
            // For an open chain the last segment runs from the second-to-last to the last vertex.
            Point3D prevPoint = vertices[vertices.Count - 2];
            // For a closed chain the last vertex is marked with a corner check towards v0, and the
            // final segment becomes last vertex to v0.
            if (closed)
            {
                point = vertices[0];
                prevPoint = vertices[vertices.Count - 1];
                AddPolylineVertexWithSkyJump(vertices[vertices.Count - 2], vertices[vertices.Count - 1], point,
                                             vectorImage, markSpeed, jumpSpeed, jumpDelay, markDelay, laserLeadInDelta);
            }

            // The final segment's direction decides where the lead-out lies.
            startPointX = prevPoint.X;
            startPointY = prevPoint.Y;
            startPointZ = prevPoint.Z;

            endPointX = point.X;
            endPointY = point.Y;
            endPointZ = point.Z;

            deltaX = endPointX - startPointX;
            deltaY = endPointY - startPointY;
            deltaZ = endPointZ - startPointZ;

            // Same distance formula as the lead-in, turned into a fraction of the final segment's
            // length.
            float lo = (float)markSpeed * markDelay / 1000000;
            length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
            leadIn = lo / length;
            float leadOutX = endPointX + leadIn * deltaX;
            float leadOutY = endPointY + leadIn * deltaY;
            float leadOutZ = endPointZ + leadIn * deltaZ;
            // Marks the final segment; its lead-out is not jumped to here but kept pending.
            vectorImage.MarkAbs(endPointX, endPointY, endPointZ);
            // Stores the vertex list so a following command can use its last two entries for the
            // corner check when it joins.
            lastSkyJumpState = new LastSkyJumpState(vertices, leadOutX, leadOutY, leadOutZ, markSpeed,
                                                    jumpSpeed, markDelay, jumpDelay);
        }
    }

    /// <summary>
    ///   Returns the crossproduct of 3 points
    /// </summary>
    /// <param name="p1">The first point</param>
    /// <param name="p2">The second point</param>
    /// <param name="p3">The third point</param>
    private static float CrossProduct(Point3D p1, Point3D p2, Point3D p3)
    {
        // u is the incoming segment p1 to p2 and v the outgoing segment p2 to p3, in X and Y only.
        float ux = p2.X - p1.X;
        float uy = p2.Y - p1.Y;
        float vx = p3.X - p2.X;
        float vy = p3.Y - p2.Y;
        // Negated 2D cross product of u and v; for (0,0),(1,0),(1,1) it gives -1.
        return -ux * vy + vx * uy;
    }

    /// <summary>
    ///   Returns the dotproduct of 3 points
    /// </summary>
    /// <param name="p1">The first point</param>
    /// <param name="p2">The second point</param>
    /// <param name="p3">The third point</param>
    private static float DotProduct(Point3D p1, Point3D p2, Point3D p3)
    {
        // Same segment vectors as CrossProduct, so the two results together give the turning angle
        // via Atan2.
        float ux = p2.X - p1.X;
        float uy = p2.Y - p1.Y;
        float vx = p3.X - p2.X;
        float vy = p3.Y - p2.Y;
        // For (0,0),(1,0),(1,1) this gives 0, and with the cross product -1 Atan2 gives -π/2,
        // whose magnitude is the 90 degree turn.
        return ux * vx + uy * vy;
    }

    /// <summary>
    /// Marks from the current position to point, then checks the turn at point towards nextPoint in
    /// X and Y. If its magnitude in radians exceeds threasholdBreakAngle, it jumps past the corner
    /// along the incoming direction, moves at jump speed to a point before the corner along the
    /// outgoing direction, and returns to the corner at mark speed with zero jump delay. It does
    /// not mark towards nextPoint; the caller does that. The midPoint names hold nextPoint's
    /// coordinates.
    /// </summary>
    private void AddPolylineVertexWithSkyJump(Point3D previousPoint, Point3D point, Point3D nextPoint,
                                              BinaryVectorImage vectorImage, float markingSpeed, float jumpSpeed,
                                              int jumpDelay, int markDelay, float threasholdBreakAngle)
    {
        float startPointX = previousPoint.X;
        float startPointY = previousPoint.Y;
        float startPointZ = previousPoint.Z;
        float endPointX = point.X;
        float endPointY = point.Y;
        float endPointZ = point.Z;
        float midPointX = nextPoint.X;
        float midPointY = nextPoint.Y;
        float midPointZ = nextPoint.Z;
        float deltaX = endPointX - startPointX;
        float deltaY = endPointY - startPointY;
        float deltaZ = endPointZ - startPointZ;

        //The deltas between the endpoint and the next point
        float midDeltaX = midPointX - endPointX;
        float midDeltaY = midPointY - endPointY;
        float midDeltaZ = midPointZ - endPointZ;

        // The segment into the corner is always marked, whether or not the corner needs a
        // lead-out.
        vectorImage.MarkAbs(endPointX, endPointY, endPointZ);

        float crossProduct = CrossProduct(previousPoint, point, nextPoint);
        float dotProduct = DotProduct(previousPoint, point, nextPoint);
        // Atan2 gives -π to π; taking the magnitude makes left and right turns compare alike, from
        // 0 for straight on to π for a full reversal.
        float angle = (float)Math.Atan2(crossProduct, dotProduct);
        if (angle < 0)
        {
            angle *= -1;
        }
        float length;
        float div;

        // Lead-out distance at the corner, from markingSpeed and markDelay as in the line methods.
        float leadOut = markingSpeed * markDelay / 1000000;
        if (angle > threasholdBreakAngle)
        {
            length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
            div = leadOut / length;
            // Corner lead-out continues the incoming segment; for (0,0) to (10,0) with a distance
            // of 0.2, div is 0.02 and the point is (10.2,0).
            float leadOutX = endPointX + div * deltaX;
            float leadOutY = endPointY + div * deltaY;
            float leadOutZ = endPointZ + div * deltaZ;

            length = (float)Math.Sqrt(midDeltaX * midDeltaX + midDeltaY * midDeltaY + midDeltaZ * midDeltaZ);
            div = leadOut / length;
            // Lead-in start lies before the corner against the outgoing direction; for an outgoing
            // segment (10,0) to (10,10), it is (10,-0.2).
            float sx = endPointX - div * midDeltaX;
            float sy = endPointY - div * midDeltaY;
            float sz = endPointZ - div * midDeltaZ;

            // This jump still runs at the current speed, which is markingSpeed, so the mirrors
            // slow down past the corner before the jump delay and jump speed are set.
            vectorImage.JumpAbs(leadOutX, leadOutY, leadOutZ);
            vectorImage.SetJumpDelay(jumpDelay);
            vectorImage.SetJumpSpeed(jumpSpeed);

            // After the fast jump to the lead-in point, jump delay is zeroed and speed set to
            // markingSpeed so the return to the corner runs at marking velocity.
            vectorImage.JumpAbs(sx, sy, sz);
            vectorImage.SetJumpDelay(0);
            vectorImage.SetJumpSpeed(markingSpeed);
            vectorImage.JumpAbs(endPointX, endPointY, endPointZ);
        }
    }

    /// <summary>
    ///   Collect consecutive lines at index. Returns how much lines found.
    /// </summary>
    /// <param name="scanCommands">The scan commands</param>
    /// <param name="currentIndex">The current index</param>
    /// <param name="lineList">The list of lines to add</param>
    private int ColletConsecutiveLines(IList<ScanCommand> scanCommands, int currentIndex, IList<Point3D> lineList)
    {
        // First line
        int counter = 0;
        // Only Line and Polyline commands seed lastPoint; a line also adds its start point, while
        // a polyline's first vertex is added by the loop.
        ScanCommand scanCommand = scanCommands[currentIndex];
        Point3D lastPoint = null;
        switch (scanCommand.ScanCommandType)
        {
            case ScanCommandType.Line:
                LineScanCommand lineScanCommand = scanCommand as LineScanCommand;
                lastPoint = lineScanCommand.StartPoint;
                lineList.Add(lastPoint);
                break;
            case ScanCommandType.Polyline:
                PolylineScanCommand polylineScanCommand = scanCommand as PolylineScanCommand;
                lastPoint = polylineScanCommand.Vertices[0];
                break;
        }

        // Still more commands?
        for (int i = currentIndex; i < scanCommands.Count; i++)
        {
            // The loop starts at currentIndex, so the first command matches itself and is added
            // and counted too.
            ScanCommand command = scanCommands[i];
            switch (command.ScanCommandType)
            {
                case ScanCommandType.Line:
                    LineScanCommand lineCommand = command as LineScanCommand;
                    // Commands join only when their start lies within 0.001 of the point where the
                    // chain ended.
                    if (lastPoint.DistanceTo(lineCommand.StartPoint) < 0.001f)
                    {
                        // Lines A (0,0)-(1,0), B (1,0)-(1,1) and C (5,5)-(6,6) give the list
                        // (0,0),(1,0),(1,1) and a count of 2; C stops the scan.
                        lineList.Add(lineCommand.Endpoint);
                        counter++;
                        lastPoint = lineCommand.Endpoint;
                    }
                    else
                    {
                        // No chain-linking
                        i = scanCommands.Count + 1;
                    }
                    break;
                case ScanCommandType.Polyline:
                    PolylineScanCommand polyCommand = command as PolylineScanCommand;
                    if (lastPoint.DistanceTo(polyCommand.Vertices[0]) < 0.001f)
                    {
                        // Every vertex is appended, including the first, which lies at the joint.
                        for (int j = 0; j < polyCommand.Vertices.Count; j++)
                        {
                            lineList.Add(polyCommand.Vertices[j]);
                        }
                        // A closed polyline is turned into an open path by repeating its first
                        // vertex, and the chain then continues from there.
                        if (polyCommand.Closed)
                        {
                            lineList.Add(polyCommand.Vertices[0]);
                            lastPoint = polyCommand.Vertices[0];
                        }
                        else
                        {
                            lastPoint = polyCommand.Vertices[polyCommand.Vertices.Count - 1];
                        }
                        // Counts commands consumed, not points, so a single polyline gives 1.
                        counter++;
                    }
                    else
                    {
                        // No chain-linking
                        i = scanCommands.Count + 1;
                    }
                    break;
                default:
                    // No chain-linking
                    i = scanCommands.Count + 1;
                    break;
            }
        }
        // The caller uses the count to skip the commands already added to lineList.
        return counter;
    }

    /// <summary>
    ///   Adds the scan commands of the shape set to the vector image
    /// </summary>
    /// <param name="scanningShapes">The scanning shapes</param>
    /// <param name="vectorImage">The binary vector image</param>
    /// <param name="simulatedSkyWritingEnabled">True if simulated skywriting is enabled</param>
    /// <param name="laserVariables">The list of laser variable</param>
    /// <param name="isLastCommandSet">True if this is the last command set</param>
    private void AddShapesToVectorImage(ScanCommandSet scanningShapes, BinaryVectorImage vectorImage, bool simulatedSkyWritingEnabled, IEnumerable<LaserVariable> laserVariables, bool isLastCommandSet)
    {
        // Walks the commands in order; line and polyline cases may consume several entries by
        // moving sci forward.
        IList<ScanCommand> scanCommands = scanningShapes.ScanCommands;
        int amountOfLines = 0;
        List<Point3D> lastPoints = null;
        for (int sci = 0; sci < scanCommands.Count; sci++)
        {
            ScanCommand scanCommand = scanCommands[sci];

            //Close last jump if there is one
            if (lastSkyJumpState != null && scanCommand.ScanCommandType != ScanCommandType.Line && scanCommand.ScanCommandType != ScanCommandType.Polyline)
            {
                // Any other command type first finishes a pending lead-out with the stored
                // settings, so the chain never continues across it.
                vectorImage.SetJumpSpeed(lastSkyJumpState.MarkSpeed);
                vectorImage.JumpAbs(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY, lastSkyJumpState.LeadOutZ);
                vectorImage.SetJumpDelay(lastSkyJumpState.JumpDelay);
                vectorImage.SetJumpSpeed(lastSkyJumpState.JumpSpeed);
                vectorImage.SetMarkDelay(lastSkyJumpState.MarkDelay);
                lastSkyJumpState = null;
            }

            switch (scanCommand.ScanCommandType)
            {
                case ScanCommandType.Line:  // Line
                    // With simulated skywriting, joined lines and polylines are merged into one
                    // chain so corners between them get corner handling instead of separate
                    // lead-ins.
                    if (simulatedSkyWritingEnabled)
                    {
                        // Try to get chain of consecutive lines
                        lastPoints = new List<Point3D>();
                        amountOfLines = ColletConsecutiveLines(scanCommands, sci, lastPoints);
                        // sci becomes the index of the last consumed command and the loop's sci++
                        // moves past it; at sci 3 with 3 chained commands, tempSci is 5 and the
                        // next command read is 6.
                        int tempSci = sci + amountOfLines - 1;
                        if (amountOfLines > 1)
                        {
                            // More than one command is chained, so the collected points go through
                            // the polyline path, which with skywriting on is the chain handling.
                            AddPolylineScanCommand(lastPoints, false, vectorImage, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                        }
                        else
                        {
                            LineScanCommand lineScanCommand = scanCommand as LineScanCommand;
                            AddLineWithSkyJump(lineScanCommand.StartPoint, lineScanCommand.Endpoint, vectorImage, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                        }
                        sci = tempSci;
                    }
                    else
                    {
                        LineScanCommand lineScanCommand = scanCommand as LineScanCommand;
                        AddLineWithSkyJump(lineScanCommand.StartPoint, lineScanCommand.Endpoint, vectorImage, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                    }
                    break;
                case ScanCommandType.Polyline:  // Line Strip
                    {
                        if (simulatedSkyWritingEnabled)
                        {
                            // Closed is passed as false because ColletConsecutiveLines already
                            // appends the first vertex again for closed polylines.
                            lastPoints = new List<Point3D>();
                            amountOfLines = ColletConsecutiveLines(scanCommands, sci, lastPoints);
                            int tempSci = sci + amountOfLines - 1;
                            AddPolylineWithSkyJump(lastPoints, false, vectorImage, scanningShapes, laserVariables);
                            sci = tempSci;
                        }
                        else
                        {
                            // Without skywriting a polyline keeps its own Closed flag and is drawn
                            // segment by segment.
                            PolylineScanCommand polylineScanCommand = scanCommand as PolylineScanCommand;
                            AddPolylineScanCommand(polylineScanCommand.Vertices, polylineScanCommand.Closed, vectorImage, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                        }
                    }
                    break;
                case ScanCommandType.Dot:  // Dot
                    DotScanCommand dotScanCommand = scanCommand as DotScanCommand;
                    // A dot is a jump to the point followed by firing the laser for the given
                    // number of microseconds.
                    vectorImage.JumpAbs(dotScanCommand.X, dotScanCommand.Y, dotScanCommand.Z);
                    vectorImage.LaserOn(dotScanCommand.DotDurationMicroseconds);
                    break;
                case ScanCommandType.LaserDelay:  //  DelayedCommand
                    DelayScanCommand delayScanCommand = scanCommand as DelayScanCommand;
                    vectorImage.SetLaserDelay(delayScanCommand.SleepTime);
                    break;
                case ScanCommandType.WaitForIO:  // WaitForIO
                    WaitForIOScanCommand waitForInputOutputScanCommand = scanCommand as WaitForIOScanCommand;

                    vectorImage.SetIODelay(waitForInputOutputScanCommand.Port, waitForInputOutputScanCommand.TriggerPolarity,
                                                waitForInputOutputScanCommand.WaitTime, waitForInputOutputScanCommand.DebounceTime);
                    break;
                case ScanCommandType.WritePort:  // Ausgabe Command
                    WritePortScanCommand writePortScanCommand = scanCommand as WritePortScanCommand;
                    //Konstant!
                    if (writePortScanCommand.Port < 103)
                    {
                        // Port numbers below 103 are written as digital outputs and higher ones as
                        // analog outputs.
                        vectorImage.SetWriteDigitalIO(writePortScanCommand.Port, writePortScanCommand.Value);
                    }
                    else
                    {
                        vectorImage.SetWriteAnalogOut(writePortScanCommand.Port, writePortScanCommand.Value);
                    }
                    break;
                case ScanCommandType.Degree3Bezier:
                    Degree3BezierPathScanCommand deg3BezierScanCommand = scanCommand as Degree3BezierPathScanCommand;
                    AddDegree3BezierScanCommand(vectorImage, deg3BezierScanCommand, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                    break;
                case ScanCommandType.EllipticalArc:
                    EllipticalArcScanCommand ellipticalArcScanCommand = scanCommand as EllipticalArcScanCommand;
                    AddEllipticalArcScanCommand(vectorImage, ellipticalArcScanCommand, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
                    break;
                case ScanCommandType.PrecisionCircle:
                    PrecisionCircleScanCommand precisionCircleScanCommand = scanCommand as PrecisionCircleScanCommand;
                    AddPrecisionCircleScanCommand(vectorImage, precisionCircleScanCommand);
                    break;
                case ScanCommandType.Spiral:
                    SpiralScanCommand spiralScanCommand = scanCommand as SpiralScanCommand;
                    AddSpiralScanCommand(vectorImage, spiralScanCommand, simulatedSkyWritingEnabled, scanningShapes, laserVariables);
                    break;
                case ScanCommandType.DrillShape:
                    DrillShapeScanCommand drillShapeScanCommand = scanCommand as DrillShapeScanCommand;
                    AddDrillShapeScanCommand(vectorImage, drillShapeScanCommand);
                    break;
                case ScanCommandType.Hatch:
                    HatchShapeScanCommand hatchShapeScanCommand = scanCommand as HatchShapeScanCommand;
                    AddHatchScanCommand(vectorImage, hatchShapeScanCommand);
                    break;
                case ScanCommandType.DashLine:
                    DashLineScanCommand dashLineScanCommand = scanCommand as DashLineScanCommand;
                    ScanCommand nextScanCommand = null;
                    // The last command in the set gets a null next command.
                    if (sci < scanCommands.Count - 1)
                    {
                        nextScanCommand = scanCommands[sci + 1];
                    }
                    AddDashLineScanCommand(vectorImage, dashLineScanCommand, nextScanCommand, scanningShapes, laserVariables, simulatedSkyWritingEnabled);
                    break;
                default:
                    break;
            }
        }
        // Emit final jump if there is one
        if (isLastCommandSet && lastSkyJumpState != null)
        {
            // Only the last command set jumps to the pending lead-out here; for earlier sets the
            // state stays pending so the next set can join or finish it.
            vectorImage.SetJumpSpeed(lastSkyJumpState.MarkSpeed);
            vectorImage.JumpAbs(lastSkyJumpState.LeadOutX, lastSkyJumpState.LeadOutY, lastSkyJumpState.LeadOutZ);
        }
    }

    /// <summary>
    /// Sets a pulsed laser so one period spans one dash plus one space at mark speed, draws the
    /// line through the normal line method, then resets the pulse from the shape's properties.
    /// </summary>
    private void AddDashLineScanCommand(BinaryVectorImage vectorImage, DashLineScanCommand dashLineScanCommand, ScanCommand nextScanCommand, ScanCommandSet scanningShapes, IEnumerable<LaserVariable> laserVariables, bool simulatedSkyWritingEnabled)
    {
        float markSpeed = 0;
        float pulseDutyCycle = 0;
        float jumpSpeed = 0;
        float laserPower = 0;
        // This overload fills laser power, pulse duty cycle, jump speed and mark speed.
        GetShapeLaserProperties(scanningShapes, laserVariables, ref laserPower, ref pulseDutyCycle, ref jumpSpeed, ref markSpeed);

        // Periods per unit of time at mark speed: markSpeed 1000 with dash 0.3 and space 0.2 gives
        // 2000.
        float frequency = markSpeed / (dashLineScanCommand.DashLength + dashLineScanCommand.SpaceLength);
        // Share of each period spent as dash; with dash 0.3 and space 0.2 this is 0.6.
        float dutyCycle = dashLineScanCommand.DashLength / (dashLineScanCommand.DashLength + dashLineScanCommand.SpaceLength);
        // The frequency is divided by 1000 and the duty cycle scaled to percent, so the example
        // passes 2 and 60.
        vectorImage.SetLaserPulse(1, frequency / 1000, dutyCycle * 100);
        AddLineWithSkyJump(dashLineScanCommand.StartPoint, dashLineScanCommand.Endpoint, vectorImage, scanningShapes, simulatedSkyWritingEnabled, laserVariables);
        // Resets the pulse with the shape's laserPower and pulseDutyCycle values after the dashed
        // line.
        vectorImage.SetLaserPulse(1, laserPower, pulseDutyCycle);
    }

    /// <summary>
    /// The whole drill shape command is handed to the vector image in one call.
    /// </summary>
    private static void AddDrillShapeScanCommand(BinaryVectorImage vectorImage, DrillShapeScanCommand drillShapeScanCommand)
    {
        vectorImage.MarkDrillShape(drillShapeScanCommand);
    }

    /// <summary>
    /// Passes the spiral's center, direction, radii, rotations, pitch and segmentation error to
    /// MarkSpiral in one call, with no lead-in or lead-out handling here.
    /// </summary>
    private static void AddSpiralScanCommand(BinaryVectorImage vectorImage, SpiralScanCommand spiralScanCommand)
    {
        vectorImage.MarkSpiral(spiralScanCommand.CenterPoint.X, spiralScanCommand.CenterPoint.Y,
                               spiralScanCommand.CenterPoint.Z, spiralScanCommand.Clockwise,
                               spiralScanCommand.Angle, spiralScanCommand.InnerRadius,
                               spiralScanCommand.InnerRotations, spiralScanCommand.OuterRadius,
                               spiralScanCommand.OuterRotations, spiralScanCommand.Outwards, spiralScanCommand.Pitch,
                               spiralScanCommand.ReturnToStart, spiralScanCommand.MaximumSegmentationError);
    }

    /// <summary>
    /// lineDirection is an angle in radians, used through sine and cosine, of a line through
    /// (lineStartX, lineStartY).
    /// </summary>
    private static float DistanceToProjection(float lineStartX, float lineStartY, float lineDirection, float pointXToProject, float pointYToProject)
    {
        double sinus = Math.Sin(lineDirection);
        double cosine = Math.Cos(lineDirection);
        // Absolute perpendicular distance of the point from that line; for a start of (0,0), a
        // direction of 0 and the point (3,4) it gives 4.
        return (float)Math.Abs(-pointXToProject * sinus + pointYToProject * cosine + lineStartX * sinus - lineStartY * cosine);
    }
}
