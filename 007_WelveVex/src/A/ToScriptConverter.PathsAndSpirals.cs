/*
 * Turns a command set's scan commands into a sequence of calls on a TDJ program, adding run-in,
 * run-out and corner points computed from motion parameters. AddShapesToVectorImage walks the
 * commands in order and dispatches each type; with joinSegments set, runs of touching line and
 * polyline commands are gathered by CollectConsecutiveLines and emitted as one path, and spirals
 * get straight or circular lead-ins and lead-outs around the spiral call. Paths share state
 * through the currentEntry field: a path leaves its run-out pending there, the next path may join
 * onto it, and any other command type first flushes it with a fixed five-call sequence.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace A
{
	internal partial class ToScriptConverter
	{
		/// <summary>
		/// Marks one path through points, adding a run-in before the first point and corner
		/// handling at every interior vertex. The run-out is not emitted here: it is parked in currentEntry
		/// so that a following path starting at this end can join on. With fewer than two points
		/// nothing is emitted, and any pending currentEntry is left untouched.
		/// </summary>
		private void AddPolylineWithSkyJump(IList<Point3D> points, bool closed, TDJ program, ScanCommandSet commandSet, IEnumerable<LaserVariable> laserVariables)
		{
			if (points.Count <= 1)
			{
				return;
			}
			Point3D first = points[0];
			Point3D second = points[1];
			float startX = first.X;
			float startY = first.Y;
			float startZ = first.Z;
			float endX = second.X;
			float endY = second.Y;
			float endZ = second.Z;
			float deltaX = endX - startX;
			float deltaY = endY - startY;
			float deltaZ = endZ - startZ;
			float jumpSpeed = 0f;
			float markSpeed = 0f;
			int delay = 0;
			int rampTime = 0;
			int extra = 0;
			float angleLimit = 0f;
			// GetMotionParameters fills the six locals through ref before any output, since both
			// the join test and the run-in length depend on markSpeed.
			ToScriptConverter.GetMotionParameters(commandSet, laserVariables, ref markSpeed, ref jumpSpeed, ref delay, ref rampTime, ref extra, ref angleLimit);
			bool joined = false;
			if (currentEntry != null)
			{
				int pendingCount = currentEntry.A.Count;
				Point3D pendingEnd = currentEntry.A[pendingCount - 1];
				// Joins only when the pending path's last point lies on this path's first point in
				// XY (squared distance under a tiny threshold, Z ignored) and markSpeed equals
				// currentEntry.D; the first point is then handled as a corner between the pending
				// path's last segment and this path's first segment, so no run-in is added.
				if ((pendingEnd.X - first.X) * (pendingEnd.X - first.X) + (pendingEnd.Y - first.Y) * (pendingEnd.Y - first.Y) < 1.4E-43f && markSpeed == currentEntry.D)
				{
					joined = true;
					AddPolylineVertexWithSkyJump(currentEntry.A[pendingCount - 2], first, second, program, markSpeed, jumpSpeed, delay, rampTime, angleLimit);
				}
				else
				{
					// Otherwise the pending entry is flushed with the same five calls
					// AddShapesToVectorImage uses, before this path's own run-in.
					program.D(currentEntry.D);
					program.E(currentEntry.cyv, currentEntry.B, currentEntry.C);
					program.B(currentEntry.cyw);
					program.D(currentEntry.E);
					program.A(currentEntry.cyx);
				}
				// Cleared in both branches, so a pending entry is consumed exactly once.
				currentEntry = null;
			}
			float length = 0f;
			float ratio = 0f;
			if (!joined)
			{
				// The run-in distance is markSpeed × rampTime / 1,000,000, laid back from the
				// first point along the first segment; e.g. markSpeed 1000 and rampTime 200 give
				// 0.2, and with a first segment of length 2 the ratio is 0.1, so the run-in point
				// is start − 0.1 × delta.
				float runIn = (float)markSpeed * (float)rampTime / 1000000f;
				length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
				ratio = runIn / length;
				float runInX = startX - ratio * deltaX;
				float runInY = startY - ratio * deltaY;
				float runInZ = startZ - ratio * deltaZ;
				program.A(0);
				program.D(jumpSpeed);
				program.E(runInX, runInY, runInZ);
				program.B(0);
				program.D(markSpeed);
			}
			// The first point is passed to E whether or not a join happened.
			program.E(startX, startY, startZ);
			Point3D previous = points[0];
			Point3D current = points[1];
			int count = points.Count;
			// Each interior vertex gets corner handling with its two neighbours; with exactly two
			// points the loop does nothing.
			for (int i = 1; i < count - 1; i++)
			{
				Point3D next = points[i + 1];
				AddPolylineVertexWithSkyJump(previous, current, next, program, markSpeed, jumpSpeed, delay, rampTime, angleLimit);
				previous = current;
				current = next;
			}
			Point3D last = points[count - 1];
			Point3D beforeLast = points[count - 2];
			// For a closed path the last vertex is treated as a corner towards points[0] and the
			// final segment becomes last vertex to points[0], so the run-out extends past
			// points[0]; the corner at points[0] itself gets no handling here.
			if (closed)
			{
				last = points[0];
				beforeLast = points[count - 1];
				AddPolylineVertexWithSkyJump(points[count - 2], points[count - 1], last, program, markSpeed, jumpSpeed, delay, rampTime, angleLimit);
			}
			startX = beforeLast.X;
			startY = beforeLast.Y;
			startZ = beforeLast.Z;
			endX = last.X;
			endY = last.Y;
			endZ = last.Z;
			deltaX = endX - startX;
			deltaY = endY - startY;
			deltaZ = endZ - startZ;
			// Same distance as the run-in, but placed beyond the end point along the final
			// segment's direction.
			float runOut = (float)markSpeed * (float)rampTime / 1000000f;
			length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
			ratio = runOut / length;
			float runOutX = endX + ratio * deltaX;
			float runOutY = endY + ratio * deltaY;
			float runOutZ = endZ + ratio * deltaZ;
			program.F(endX, endY, endZ);
			// The run-out coordinates and motion values are stored rather than emitted, so the
			// next path either joins onto them or flushes them.
			currentEntry = new HEJ(points, runOutX, runOutY, runOutZ, markSpeed, jumpSpeed, rampTime, delay);
		}

		/// <summary>
		/// Returns the negated Z component of the 2D cross product of the incoming (first to
		/// second) and outgoing (second to third) segments; Z coordinates are ignored. For in (1,
		/// 0) and out (0, 1) it returns −1. Only its magnitude matters to the caller because the
		/// Atan2 result is made absolute.
		/// </summary>
		private static float CrossProduct(Point3D first, Point3D second, Point3D third)
		{
			float dx1 = second.X - first.X;
			float dy1 = second.Y - first.Y;
			float dx2 = third.X - second.X;
			float dy2 = third.Y - second.Y;
			return (0f - dx1) * dy2 + dx2 * dy1;
		}

		/// <summary>
		/// Dot product of the incoming and outgoing XY segment vectors; positive for a turn under
		/// 90 degrees, negative for a sharper one.
		/// </summary>
		private static float DotProduct(Point3D first, Point3D second, Point3D third)
		{
			float dx1 = second.X - first.X;
			float dy1 = second.Y - first.Y;
			float dx2 = third.X - second.X;
			float dy2 = third.Y - second.Y;
			return dx1 * dx2 + dy1 * dy2;
		}

		/// <summary>
		/// Calls F with the corner, then compares the absolute turn angle between incoming and
		/// outgoing segments (0 for straight on, π for a full reversal) with angleLimit; only
		/// sharper turns get the extra sequence of overshooting past the corner, returning to a
		/// point before it on the outgoing segment, and passing the corner to E again.
		/// </summary>
		private void AddPolylineVertexWithSkyJump(Point3D previous, Point3D corner, Point3D next, TDJ program, float markSpeed, float jumpSpeed, int delay, int rampTime, float angleLimit)
		{
			float previousX = previous.X;
			float previousY = previous.Y;
			float previousZ = previous.Z;
			float cornerX = corner.X;
			float cornerY = corner.Y;
			float cornerZ = corner.Z;
			float nextX = next.X;
			float nextY = next.Y;
			float nextZ = next.Z;
			float inX = cornerX - previousX;
			float inY = cornerY - previousY;
			float inZ = cornerZ - previousZ;
			float outX = nextX - cornerX;
			float outY = nextY - cornerY;
			float outZ = nextZ - cornerZ;
			program.F(cornerX, cornerY, cornerZ);
			float cross = CrossProduct(previous, corner, next);
			float dot = DotProduct(previous, corner, next);
			// Atan2 of cross and dot gives the signed turn in radians; e.g. a right-angle turn
			// gives ±π/2, which becomes π/2 once the sign is dropped.
			float turnAngle = (float)Math.Atan2(cross, dot);
			if (turnAngle < 0f)
			{
				turnAngle *= -1f;
			}
			float runUp = (float)markSpeed * (float)rampTime / 1000000f;
			if (turnAngle > angleLimit)
			{
				float length = (float)Math.Sqrt(inX * inX + inY * inY + inZ * inZ);
				float ratio = runUp / length;
				// The overshoot point lies runUp beyond the corner along the incoming direction
				// and the approach point runUp before it along the outgoing direction, so each
				// offset is scaled by its own segment's length.
				float overshootX = cornerX + ratio * inX;
				float overshootY = cornerY + ratio * inY;
				float overshootZ = cornerZ + ratio * inZ;
				length = (float)Math.Sqrt(outX * outX + outY * outY + outZ * outZ);
				ratio = runUp / length;
				float approachX = cornerX - ratio * outX;
				float approachY = cornerY - ratio * outY;
				float approachZ = cornerZ - ratio * outZ;
				// B and D receive delay and jumpSpeed between the overshoot and approach points,
				// then 0 and markSpeed before the corner, so the last D call again carries
				// markSpeed.
				program.E(overshootX, overshootY, overshootZ);
				program.B(delay);
				program.D(jumpSpeed);
				program.E(approachX, approachY, approachZ);
				program.B(0);
				program.D(markSpeed);
				program.E(cornerX, cornerY, cornerZ);
			}
		}

		/// <summary>
		/// Appends the points of a chain of line and polyline commands, each starting within 0.001
		/// of where the previous one ended, and returns how many commands were consumed; that is at
		/// least 1 when startIndex holds a line or polyline, because the first command always
		/// matches its own start.
		/// </summary>
		private int CollectConsecutiveLines(IList<ScanCommand> commands, int startIndex, IList<Point3D> points)
		{
			int chainLength = 0;
			ScanCommand scanCommand = commands[startIndex];
			Point3D point3D = null;
			switch (scanCommand.ScanCommandType)
			{
			// A line chain seeds points with its start point; a polyline chain does not, because
			// the loop appends all of the polyline's vertices including the first.
			case ScanCommandType.LineScan:
				point3D = ((LineScanCommand)scanCommand).StartPoint;
				points.Add(point3D);
				break;
			case ScanCommandType.PolylineScan:
				point3D = ((PolylineScanCommand)scanCommand).Vertices[0];
				break;
			}
			for (int i = startIndex; i < commands.Count; i++)
			{
				ScanCommand scanCommand2 = commands[i];
				switch (scanCommand2.ScanCommandType)
				{
				case ScanCommandType.LineScan:
				{
					LineScanCommand lineScanCommand = scanCommand2 as LineScanCommand;
					if (point3D.DistanceTo(lineScanCommand.StartPoint) < 0.001f)
					{
						points.Add(lineScanCommand.Endpoint);
						chainLength++;
						point3D = lineScanCommand.Endpoint;
						break;
					}
					// Setting i past the end stops the for loop; break alone only leaves the
					// switch.
					i = commands.Count + 1;
					break;
				}
				case ScanCommandType.PolylineScan:
				{
					PolylineScanCommand polylineScanCommand = scanCommand2 as PolylineScanCommand;
					if (point3D.DistanceTo(polylineScanCommand.Vertices[0]) < 0.001f)
					{
						// Every vertex of a matching polyline is appended, so its first vertex
						// repeats the previous endpoint within the 0.001 tolerance.
						for (int j = 0; j < polylineScanCommand.Vertices.Count; j++)
						{
							points.Add(polylineScanCommand.Vertices[j]);
						}
						// A closed polyline appends its first vertex again and the chain continues
						// from there.
						if (polylineScanCommand.Closed)
						{
							points.Add(polylineScanCommand.Vertices[0]);
							point3D = polylineScanCommand.Vertices[0];
						}
						else
						{
							point3D = polylineScanCommand.Vertices[polylineScanCommand.Vertices.Count - 1];
						}
						chainLength++;
						break;
					}
					i = commands.Count + 1;
					break;
				}
				default:
					i = commands.Count + 1;
					break;
				}
			}
			return chainLength;
		}

		/// <summary>
		/// With joinSegments, line and polyline chains are collected and i is set to the chain's
		/// last command, so the loop increment lands on the first unconsumed one; e.g. at i = 4
		/// with a chain of 3, i becomes 6 and the next iteration handles 7.
		/// </summary>
		private void AddShapesToVectorImage(ScanCommandSet commandSet, TDJ program, bool joinSegments, IEnumerable<LaserVariable> laserVariables, bool restoreState)
		{
			IList<ScanCommand> scanCommands = commandSet.ScanCommands;
			int chainLength = 0;
			List<Point3D> list = null;
			for (int i = 0; i < scanCommands.Count; i++)
			{
				ScanCommand scanCommand = scanCommands[i];
				// Line and polyline commands keep the pending entry because they may join onto it;
				// any other command first flushes it with these five calls and clears it.
				if (currentEntry != null && scanCommand.ScanCommandType != ScanCommandType.LineScan && scanCommand.ScanCommandType != ScanCommandType.PolylineScan)
				{
					program.D(currentEntry.D);
					program.E(currentEntry.cyv, currentEntry.B, currentEntry.C);
					program.B(currentEntry.cyw);
					program.D(currentEntry.E);
					program.A(currentEntry.cyx);
					currentEntry = null;
				}
				switch (scanCommand.ScanCommandType)
				{
				case ScanCommandType.LineScan:
					if (joinSegments)
					{
						list = new List<Point3D>();
						chainLength = CollectConsecutiveLines(scanCommands, i, list);
						int lastIndex = i + chainLength - 1;
						// A single line goes to AddLine; two or more joined commands go to
						// AddPolyline as one open path.
						if (chainLength > 1)
						{
							AddPolyline(list, false, program, commandSet, joinSegments, laserVariables);
						}
						else
						{
							LineScanCommand lineScanCommand = scanCommand as LineScanCommand;
							AddLine(lineScanCommand.StartPoint, lineScanCommand.Endpoint, program, commandSet, joinSegments, laserVariables);
						}
						i = lastIndex;
					}
					else
					{
						LineScanCommand lineScanCommand = scanCommand as LineScanCommand;
						AddLine(lineScanCommand.StartPoint, lineScanCommand.Endpoint, program, commandSet, joinSegments, laserVariables);
					}
					break;
				case ScanCommandType.PolylineScan:
					if (joinSegments)
					{
						list = new List<Point3D>();
						chainLength = CollectConsecutiveLines(scanCommands, i, list);
						int lastIndex = i + chainLength - 1;
						// A chain that starts with a polyline goes through AddPolylineWithSkyJump
						// and so can join onto currentEntry.
						AddPolylineWithSkyJump(list, false, program, commandSet, laserVariables);
						i = lastIndex;
					}
					else
					{
						PolylineScanCommand polylineScanCommand = scanCommand as PolylineScanCommand;
						AddPolyline(polylineScanCommand.Vertices, polylineScanCommand.Closed, program, commandSet, joinSegments, laserVariables);
					}
					break;
				case ScanCommandType.DotScan:
				{
					DotScanCommand dotScanCommand = scanCommand as DotScanCommand;
					program.E(dotScanCommand.X, dotScanCommand.Y, dotScanCommand.Z);
					program.I(dotScanCommand.DotDurationMicroseconds);
					break;
				}
				case ScanCommandType.DelayScan:
				{
					DelayScanCommand delayScanCommand = scanCommand as DelayScanCommand;
					program.H(delayScanCommand.SleepTime);
					break;
				}
				case ScanCommandType.WaitForIO:
				{
					WaitForIOScanCommand waitForIOScanCommand = scanCommand as WaitForIOScanCommand;
					program.A(waitForIOScanCommand.Port, waitForIOScanCommand.TriggerPolarity, waitForIOScanCommand.WaitTime, waitForIOScanCommand.DebounceTime);
					break;
				}
				case ScanCommandType.WritePort:
				{
					WritePortScanCommand writePortScanCommand = scanCommand as WritePortScanCommand;
					// Ports below 103 use A with port and value, all others B.
					if (writePortScanCommand.Port < 103)
					{
						program.A(writePortScanCommand.Port, writePortScanCommand.Value);
					}
					else
					{
						program.B(writePortScanCommand.Port, writePortScanCommand.Value);
					}
					break;
				}
				case ScanCommandType.Degree3BezierPath:
				{
					Degree3BezierPathScanCommand bezierCommand = scanCommand as Degree3BezierPathScanCommand;
					A(program, bezierCommand, commandSet, joinSegments, laserVariables);
					break;
				}
				case ScanCommandType.EllipticalArc:
				{
					EllipticalArcScanCommand arcCommand = scanCommand as EllipticalArcScanCommand;
					A(program, arcCommand, commandSet, joinSegments, laserVariables);
					break;
				}
				case ScanCommandType.PrecisionCircle:
				{
					PrecisionCircleScanCommand circleCommand = scanCommand as PrecisionCircleScanCommand;
					A(program, circleCommand);
					break;
				}
				case ScanCommandType.SpiralScan:
				{
					SpiralScanCommand spiralCommand = scanCommand as SpiralScanCommand;
					AddSpiralScanCommand(program, spiralCommand, joinSegments, commandSet, laserVariables);
					break;
				}
				case ScanCommandType.DrillShapeScan:
				{
					DrillShapeScanCommand drillCommand = scanCommand as DrillShapeScanCommand;
					AddDrillShapeScanCommand(program, drillCommand);
					break;
				}
				case ScanCommandType.HatchShapeScan:
				{
					HatchShapeScanCommand hatchCommand = scanCommand as HatchShapeScanCommand;
					A(program, hatchCommand);
					break;
				}
				case ScanCommandType.DashLineScan:
				{
					DashLineScanCommand dashCommand = scanCommand as DashLineScanCommand;
					ScanCommand nextCommand = null;
					// The following command is passed along, or null when this is the last
					// command.
					if (i < scanCommands.Count - 1)
					{
						nextCommand = scanCommands[i + 1];
					}
					AddDashLineScanCommand(program, dashCommand, nextCommand, commandSet, laserVariables, joinSegments);
					break;
				}
				}
			}
			// Reset original settings
			if (restoreState && currentEntry != null)
			{
				// Only D and E are called here and currentEntry stays set, unlike the five-call
				// flush inside the loop.
				program.D(currentEntry.D);
				program.E(currentEntry.cyv, currentEntry.B, currentEntry.C);
			}
		}

		/// <summary>
		/// Frequency is markSpeed divided by the dash-plus-space period and the ratio is dash /
		/// period; e.g. markSpeed 500, dash 0.3, space 0.2 give 1000 and 0.6, sent to F as 1.0 and
		/// 60. After the line, F gets back the frequency and duty cycle read from
		/// GetModulationParameters.
		/// </summary>
		private void AddDashLineScanCommand(TDJ program, DashLineScanCommand dashLine, ScanCommand nextCommand, ScanCommandSet commandSet, IEnumerable<LaserVariable> laserVariables, bool joinSegments)
		{
			float markSpeed = 0f;
			float dutyCycle = 0f;
			float otherSetting = 0f;
			float frequency = 0f;
			ToScriptConverter.GetModulationParameters(commandSet, laserVariables, ref frequency, ref dutyCycle, ref otherSetting, ref markSpeed);
			float dashFrequency = (float)markSpeed / (dashLine.DashLength + dashLine.SpaceLength);
			float dashRatio = dashLine.DashLength / (dashLine.DashLength + dashLine.SpaceLength);
			program.F(1, dashFrequency / 1000f, dashRatio * 100f);
			AddLine(dashLine.StartPoint, dashLine.Endpoint, program, commandSet, joinSegments, laserVariables);
			program.F(1, frequency, dutyCycle);
		}

		private static void AddDrillShapeScanCommand(TDJ program, DrillShapeScanCommand drill)
		{
			program.A(drill);
		}

		/// <summary>
		/// Passes every spiral parameter to C in one call; the joined overload wraps this same call
		/// with lead-in and lead-out points.
		/// </summary>
		private static void AddSpiralScanCommand(TDJ program, SpiralScanCommand spiral)
		{
			program.C(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, spiral.Clockwise, spiral.Angle, spiral.InnerRadius, spiral.InnerRotations, spiral.OuterRadius, spiral.OuterRotations, spiral.Outwards, spiral.Pitch, spiral.ReturnToStart, spiral.MaximumSegmentationError);
		}

		/// <summary>
		/// Perpendicular distance from (pointX, pointY) to the line through (lineX, lineY) at the
		/// given angle, as the absolute dot product of the offset with the unit normal (−sin, cos);
		/// e.g. angle 0 through the origin and point (3, 4) give 4.
		/// </summary>
		private static float DistanceToProjection(float lineX, float lineY, float angle, float pointX, float pointY)
		{
			double sin = Math.Sin(angle);
			double cos = Math.Cos(angle);
			return (float)Math.Abs((0f - pointX) * sin + pointY * cos + lineX * sin - lineY * cos);
		}

		/// <summary>
		/// Without joinSegments the spiral is emitted directly. Otherwise it is sampled as a curve
		/// of radius pitch × turn at angle 2π × turn, producing turn values from innerTurns to
		/// outerTurns; the two end samples, or a circle at the inner or outer radius when rotations
		/// are set there, give the direction for a lead-in before the spiral call and a lead-out
		/// after it.
		/// </summary>
		private static void AddSpiralScanCommand(TDJ program, SpiralScanCommand spiral, bool joinSegments, ScanCommandSet commandSet, IEnumerable<LaserVariable> laserVariables)
		{
			if (!joinSegments)
			{
				AddSpiralScanCommand(program, spiral);
				return;
			}
			float jumpSpeed = 0f;
			float markSpeed = 0f;
			int delay = 0;
			int rampTime = 0;
			int extra = 0;
			float angleLimit = 0f;
			ToScriptConverter.GetMotionParameters(commandSet, laserVariables, ref markSpeed, ref jumpSpeed, ref delay, ref rampTime, ref extra, ref angleLimit);
			float centerX = spiral.CenterPoint.X;
			float centerY = spiral.CenterPoint.Y;
			float pitch = spiral.Pitch;
			float outerRadius = spiral.OuterRadius;
			float innerRadius = spiral.InnerRadius;
			float runUp = markSpeed * (float)rampTime / 1000000f;
			float maxTolerance = 0.02f;
			bool outwards = spiral.Outwards;
			bool clockwise = spiral.Clockwise;
			float angle = spiral.Angle;
			// For an inward spiral the clockwise flag is inverted before direction is derived;
			// direction then multiplies every sampled Y.
			if (!outwards)
			{
				clockwise = !clockwise;
			}
			float innerTurns = innerRadius / pitch;
			float outerTurns = outerRadius / pitch;
			float direction = (clockwise ? (-1) : 1);
			float startX = outerRadius * (float)Math.Cos(angle);
			// Because outerTurns is outerRadius / pitch, the Atan2 arguments reduce to direction ×
			// sin(angle) and cos(angle), so phase is direction × angle wrapped into (−π, π]; e.g.
			// angle 0.5 with clockwise gives −0.5.
			float phase = (float)Math.Atan2(direction * outerRadius * (float)Math.Sin(angle) / pitch / outerTurns, startX / pitch / outerTurns);
			// Subtracting 2π × innerTurns (outwards) or 2π × outerTurns (inwards) makes 2π × turn
			// + phase equal that wrapped angle at the end where the spiral starts.
			phase = ((!outwards) ? ((float)((double)phase - 6.2831853071795862 * (double)outerTurns)) : ((float)((double)phase - 6.2831853071795862 * (double)innerTurns)));
			// Pitch / 4 capped at 0.02; e.g. pitch 0.1 gives 0.025, capped to 0.02.
			float tolerance = pitch / 4f;
			if (tolerance > maxTolerance)
			{
				tolerance = maxTolerance;
			}
			float inversePitch = 1f / pitch;
			float step = 0.228f * (float)Math.Pow(tolerance * inversePitch, 0.38800001144409180);
			// Since tolerance is at most pitch / 4, this is at most 0.125 for positive pitch and
			// is always raised to 1, so the searched branch covers turns below 1 and the
			// closed-form branch the rest.
			float coarseLimit = tolerance / 2f * inversePitch;
			if (coarseLimit < 1f)
			{
				coarseLimit = 1f;
			}
			float lowerTolerance = tolerance / 4f;
			float turn = innerTurns;
			List<float> turns = new List<float>();
			while (true)
			{
				turns.Add(turn);
				// Exact equality works because turn is clamped to outerTurns below, making the
				// last sample exactly outerTurns.
				if (turn == outerTurns)
				{
					break;
				}
				// Near the centre the step is searched: the point at 75% of the step is measured
				// against the chord to the candidate, shrinking the step by 1/1.2 while the error
				// exceeds tolerance and growing it by 1.3 while it is at most tolerance / 4. The
				// step carries over between samples and the advance is capped at 0.1 turn.
				if (turn < coarseLimit)
				{
					float nextTurn = turn;
					double error = -1000000.0;
					float baseX = (float)((double)(pitch * turn) * Math.Cos(6.2831853071795862 * (double)turn));
					float baseY = (float)((double)(pitch * turn) * Math.Sin(6.2831853071795862 * (double)turn));
					while (true)
					{
						nextTurn = turn + step;
						float midTurn = turn + 0.75f * (nextTurn - turn);
						float nextRadius = pitch * nextTurn;
						float nextAngle = (float)(6.2831853071795862 * (double)nextTurn);
						float nextX = (float)((double)nextRadius * Math.Cos(nextAngle));
						float nextY = (float)((double)nextRadius * Math.Sin(nextAngle));
						float midAngle = (float)(6.2831853071795862 * (double)midTurn);
						float midRadius = pitch * midTurn;
						float midX = (float)((double)(pitch * midTurn) * Math.Cos(midAngle));
						float midY = (float)((double)midRadius * Math.Sin(midAngle));
						// Math.Atan of the chord slope drops the chord's orientation, which leaves
						// the distance unchanged because only the line matters and the result is
						// absolute.
						error = DistanceToProjection(baseX, baseY, (float)Math.Atan((float)((double)(nextY - baseY) / (double)(nextX - baseX))), midX, midY);
						if (error > (double)tolerance)
						{
							step *= 0.8333333f;
							continue;
						}
						if (error <= (double)lowerTolerance)
						{
							step *= 1.3f;
							continue;
						}
						break;
					}
					turn = ((!((double)(nextTurn - turn) > 0.1)) ? nextTurn : (turn + 0.1f));
				}
				else
				{
					// The advance is the fraction of a turn whose chord on a circle of radius r =
					// pitch × turn has sagitta equal to tolerance: acos(1 − tolerance / r) / π.
					// E.g. pitch 0.1, tolerance 0.02, turn 2 give r 0.2 and acos(0.9) ≈ 0.451, so
					// about 0.144 turn.
					turn = Math.Abs((float)(Math.Acos(1f - tolerance * inversePitch / turn) / 3.1415926535897931)) + turn;
				}
				if (turn > outerTurns)
				{
					turn = outerTurns;
				}
			}
			// An outward spiral starts at the inner end, an inward one at the outer end. Without
			// rotations at that end the chord between the two end samples is extended backwards by
			// runUp; with rotations, a tangent lead-in to a circle of that radius is used.
			if (outwards)
			{
				if (spiral.InnerRotations == 0f)
				{
					float fromTurn = turns[0];
					float toTurn = turns[1];
					// Each sample maps to centre + pitch × turn × (cos(2π × turn + phase),
					// direction × sin(2π × turn + phase)).
					float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
					float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
					float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
					float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
					AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, true);
				}
				else
				{
					float rotation = (float)(6.2831853071795862 * (double)spiral.InnerRotations * (double)direction);
					float startAngle = (float)(6.2831853071795862 * (double)innerTurns + (double)phase) * direction - rotation;
					AddLeadInForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, startAngle, innerRadius, rotation, runUp, program, markSpeed);
				}
			}
			else if (spiral.OuterRotations == 0f)
			{
				// The chord runs from the outermost sample inwards, the inward spiral's direction
				// of travel.
				float fromTurn = turns[turns.Count - 1];
				float toTurn = turns[turns.Count - 2];
				float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
				float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
				float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
				float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
				AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, true);
			}
			else
			{
				float startAngle = (float)((double)spiral.Angle + 6.2831853071795862 * (double)spiral.OuterRotations);
				float rotation = (float)(0.0 - 6.2831853071795862 * (double)direction * (double)spiral.OuterRotations);
				AddLeadInForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, startAngle, outerRadius, rotation, runUp, program, markSpeed);
			}
			AddSpiralScanCommand(program, spiral);
			// Without ReturnToStart the spiral ends at its far end (outer for outwards, inner for
			// inwards); with it, the lead-out is built at the starting end instead. Chords are
			// extended past their end sample by runUp.
			if (!spiral.ReturnToStart)
			{
				if (outwards)
				{
					if (spiral.OuterRotations == 0f)
					{
						float fromTurn = turns[turns.Count - 2];
						float toTurn = turns[turns.Count - 1];
						float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
						float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
						float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
						float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
						AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, false);
					}
					else
					{
						float rotation = (float)(6.2831853071795862 * (double)spiral.OuterRotations * (double)direction);
						float endAngle = (float)(6.2831853071795862 * (double)outerTurns + (double)phase);
						endAngle *= direction;
						AddLeadOutForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, endAngle + rotation, outerRadius, rotation, runUp, program, jumpSpeed, delay, rampTime);
					}
				}
				else if (spiral.InnerRotations == 0f)
				{
					float fromTurn = turns[1];
					float toTurn = turns[0];
					float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
					float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
					float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
					float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
					AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, false);
				}
				else
				{
					float endAngle = (float)(6.2831853071795862 * (double)innerTurns + (double)phase) * direction;
					float rotation = (float)(6.2831853071795862 * (double)spiral.InnerRotations);
					// Negated when direction is 1, so the sign comes from direction alone.
					if (direction > 0f)
					{
						rotation *= -1f;
					}
					AddLeadOutForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, endAngle + rotation, innerRadius, rotation, runUp, program, jumpSpeed, delay, rampTime);
				}
			}
			else if (outwards)
			{
				if (spiral.InnerRotations == 0f)
				{
					float fromTurn = turns[1];
					float toTurn = turns[0];
					float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
					float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
					float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
					float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
					AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, false);
				}
				else
				{
					float rotation = 0f - (float)(6.2831853071795862 * (double)spiral.InnerRotations * (double)direction);
					float endAngle = (float)(6.2831853071795862 * (double)innerTurns + (double)phase);
					endAngle *= direction;
					AddLeadOutForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, endAngle + rotation, innerRadius, rotation, runUp, program, jumpSpeed, delay, rampTime);
				}
			}
			else if (spiral.OuterRotations == 0f)
			{
				float fromTurn = turns[turns.Count - 2];
				float toTurn = turns[turns.Count - 1];
				float fromX = pitch * fromTurn * (float)Math.Cos(6.2831853071795862 * (double)fromTurn + (double)phase) + centerX;
				float fromY = direction * pitch * fromTurn * (float)Math.Sin(6.2831853071795862 * (double)fromTurn + (double)phase) + centerY;
				float toX = pitch * toTurn * (float)Math.Cos(6.2831853071795862 * (double)toTurn + (double)phase) + centerX;
				float toY = direction * pitch * toTurn * (float)Math.Sin(6.2831853071795862 * (double)toTurn + (double)phase) + centerY;
				AddSkyWritingSegment(fromX, fromY, toX, toY, spiral.CenterPoint.Z, runUp, program, false);
			}
			else
			{
				float outerAngle = (float)(6.2831853071795862 * (double)outerTurns + (double)phase) * direction;
				float rotation = (float)(6.2831853071795862 * (double)direction * (double)spiral.OuterRotations);
				// The two sign flips cancel, leaving rotation equal to 2π × direction ×
				// OuterRotations.
				rotation *= -1f;
				float endAngle = outerAngle;
				rotation = (0f - rotation);
				AddLeadOutForCircularArc(spiral.CenterPoint.X, spiral.CenterPoint.Y, spiral.CenterPoint.Z, endAngle + rotation, outerRadius, rotation, runUp, program, jumpSpeed, delay, rampTime);
			}
		}

		/// <summary>
		/// Computes one point runUp past a chord: before from, against the chord direction, when
		/// atStart, otherwise after to, along it; only E is called. E.g. from (0, 0) to (0.1, 0)
		/// with runUp 0.2 gives ratio 2 and (−0.2, 0) or (0.3, 0).
		/// </summary>
		private static void AddSkyWritingSegment(float fromX, float fromY, float toX, float toY, float z, float runUp, TDJ program, bool atStart)
		{
			float deltaX = toX - fromX;
			float deltaY = toY - fromY;
			float targetX = 0f;
			float targetY = 0f;
			float length = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			float ratio = runUp / length;
			if (atStart)
			{
				targetX = fromX - ratio * deltaX;
				targetY = fromY - ratio * deltaY;
			}
			else
			{
				targetX = toX + ratio * deltaX;
				targetY = toY + ratio * deltaY;
			}
			program.E(targetX, targetY, z);
		}

		/// <summary>
		/// The lead point sits runUp along the tangent, behind the arc point for increasing angle,
		/// and the point itself follows after A(0), B(0) and markSpeed. A rotation below −1 flips
		/// runUp, moving the lead point to the other side.
		/// </summary>
		private static void AddLeadInForCircularArc(float centerX, float centerY, float z, float angle, float radius, float rotation, float runUp, TDJ program, float markSpeed)
		{
			float pointX = radius * (float)Math.Cos(angle) + centerX;
			float pointY = radius * (float)Math.Sin(angle) + centerY;
			float pointZ = z;
			if (rotation < -1f)
			{
				runUp *= -1f;
			}
			float leadX = pointX + runUp * (float)Math.Sin(angle);
			float leadY = pointY - runUp * (float)Math.Cos(angle);
			program.E(leadX, leadY, pointZ);
			program.A(0);
			program.B(0);
			program.D(markSpeed);
			program.E(pointX, pointY, pointZ);
		}

		/// <summary>
		/// The lead point sits runUp ahead along the tangent for increasing angle, flipped when
		/// rotation is below −1, and is followed by delay, jumpSpeed and rampTime calls; the arc
		/// point itself is not passed to E.
		/// </summary>
		private static void AddLeadOutForCircularArc(float centerX, float centerY, float z, float angle, float radius, float rotation, float runUp, TDJ program, float jumpSpeed, int delay, int rampTime)
		{
			if (rotation < -1f)
			{
				runUp *= -1f;
			}
			float pointX = radius * (float)Math.Cos(angle) + centerX;
			float pointY = radius * (float)Math.Sin(angle) + centerY;
			float leadX = pointX - runUp * (float)Math.Sin(angle);
			float leadY = pointY + runUp * (float)Math.Cos(angle);
			program.E(leadX, leadY, z);
			program.B(delay);
			program.D(jumpSpeed);
			program.A(rampTime);
		}
	}
}
