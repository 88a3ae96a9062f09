/*
 * Serializes a scan command set into a byte array. The output starts with a plain prefix holding a
 * magic number, the format version and a random 32-bit mask. After that come a length-prefixed
 * header, the laser settings and one or more records per drawable command, and finally each whole
 * 32-bit word from the header-size field onward is XORed with the mask. Serialize fills the fields
 * that the private writers share: the BinaryWriter, the unit scale, the default segmentation
 * tolerance and the header position. The private writers therefore run only inside a Serialize
 * call, in its fixed order. Lines, dots, polylines and circular arcs become native records, while
 * Bezier paths, spirals, hatches and non-circular arcs are exploded into simpler framework shapes
 * first. With skywriting on, lines, polylines and circular arcs get extra jump records around each
 * mark.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Svi
{
    /// <summary>
    /// Holds per-call state in fields, so two Serialize calls running at the same time on one
    /// instance would overwrite each other's writer, scale and mask.
    /// </summary>
    internal class SviWriter : IDisposable
    {
        #region Constants 

        private const int Version1000 = 1000;
        private const int Version1001 = 1001;
        private const int Version1002 = 1002;

        /// <summary>
        /// Written first and left unmasked, because the XOR pass starts only after the magic
        /// number, the version and the mask.
        /// </summary>
        private const uint MagicNo = 0xFFEFA41A;

        #endregion

        #region Results

        /// <summary>
        /// The version Serialize writes right after the magic number.
        /// </summary>
        public static int LatestVersion => Version1002;

        #endregion

        #region Fields
        /// <summary>
        /// Random non-negative value from Random.Next, written in plain form after the version so
        /// that a reader can undo the XOR over the rest of the buffer.
        /// </summary>
        int xorMask;
        /// <summary>
        /// Multiplier applied to every coordinate, speed and length written; angles, delays,
        /// percentages and frequency are written unscaled.
        /// </summary>
        float scale;
        BinaryWriter writer;
        /// <summary>
        /// Starts empty and is not changed by the code here, so WriteHeader writes it as a single
        /// zero length word.
        /// </summary>
        string fileDescription = string.Empty;
        /// <summary>
        /// Default explode tolerance used when a command's MaximumSegmentationError is not above
        /// zero: 0.01, or 0.01 / 25.4 (about 0.000394) for inches.
        /// </summary>
        float minimumSegmentSize;
        /// <summary>
        /// Stream offset of the header-size placeholder; WriteHeader back-fills the value there,
        /// and Serialize starts the XOR pass at that same offset.
        /// </summary>
        long headerSizePlaceholderPosition;
        /// <summary>
        /// Set by Dispose(bool) so that the writer is closed at most once through Dispose.
        /// </summary>
        private bool isDisposed;
        #endregion

        #region Ctor

        public SviWriter()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the whole image in memory. The order is magic, version, mask, header, license
        /// keys, laser properties, commands and a trailing 1, after which the XOR pass runs and the
        /// masked buffer is returned.
        /// </summary>
        public unsafe byte[] Serialize(ScanCommandSet scanCommandSet, DistanceUnit distanceUnitType, IEnumerable<int> requiredLicenseKeys, bool simulatedSkyWritingEnabled)
        {
            MemoryStream memoryStream = new MemoryStream();
            writer = new BinaryWriter(memoryStream, Encoding.Unicode);
            // Reset on every call so that an inch conversion from an earlier call does not
            // compound.
            minimumSegmentSize = 0.01f;

            if (distanceUnitType == DistanceUnit.Inches)
            {
                minimumSegmentSize = minimumSegmentSize / 25.4f;
            }

            scale = GetScaleFactor(distanceUnitType);

            // A new mask is drawn on each call, so two serializations of the same input differ
            // byte for byte.
            xorMask = new Random().Next();

            writer.Write(MagicNo);

            writer.Write(LatestVersion);

            writer.Write(xorMask);

            // WriteHeader must run right after the mask, because it records the current position
            // as the start of the masked region.
            WriteHeader();

            WriteScanningImage(scanCommandSet, requiredLicenseKeys, simulatedSkyWritingEnabled);

            writer.Write(1); //Write one to flush

            // Closing the writer also closes the MemoryStream, but ToArray still returns the
            // written bytes of a closed MemoryStream.
            writer.Close();

            byte[] buffer = memoryStream.ToArray();

            // Pins the array so that its bytes can be read and written in place as 32-bit
            // integers.
            fixed (byte* ptr = buffer)
            {
                var ptrInt = (int*)ptr;

                // Converts the byte offset to an int index; with the 12-byte prefix this starts at
                // index 3, so the magic number, version and mask stay readable. Length / 4
                // truncates, so any trailing 1 to 3 bytes would be left unmasked.
                for (var i = (int)headerSizePlaceholderPosition / 4; i < buffer.Length / 4; i++)
                {
                    var current = ptrInt + i;

                    *current = *current ^ xorMask;
                }
            }

            memoryStream.Close();

            return buffer;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// License keys come first, then the laser settings, then the geometry, so the properties
        /// are in the stream before any mark record.
        /// </summary>
        private void WriteScanningImage(ScanCommandSet scanCommandSet, IEnumerable<int> requiredLicenseKeys, bool simulatedSkyWritingEnabled)
        {
            WriteRequiredLicenseKeys(requiredLicenseKeys);

            WriteScanCommandSetLaserProperties(scanCommandSet);

            // The same set and flag are passed for both pairs of parameters, so laser settings and
            // skywriting choices all come from this one set.
            WriteScanCommandSet(scanCommandSet, simulatedSkyWritingEnabled, scanCommandSet, simulatedSkyWritingEnabled);
        }

        /// <summary>
        /// Each key is written as a pair: the extended flag followed by the key. An empty sequence
        /// writes nothing.
        /// </summary>
        private void WriteRequiredLicenseKeys(IEnumerable<int> requiredLicenseKeys)
        {
            foreach (var licenseKey in requiredLicenseKeys)
            {
                writer.Write(53260); //Extended flag
                writer.Write(licenseKey);
            }
        }

        /// <summary>
        /// Writes either every laser property inline or a single record naming a variable that
        /// holds them, depending on whether VariableName is set.
        /// </summary>
        private void WriteScanCommandSetLaserProperties(ScanCommandSet scanCommandSet)
        {
            if (string.IsNullOrEmpty(scanCommandSet.VariableName))
            {
                // Each property is a pair of an int code followed by its value, except velocity
                // compensation, which writes three values after its code.
                SetJumpDelay(scanCommandSet.JumpDelay);

                SetMarkDelay(scanCommandSet.MarkDelay);

                writer.Write(2053); //PolyDelay
                writer.Write(scanCommandSet.PolyDelay);

                writer.Write(2056); //LaserOnDelay
                writer.Write(scanCommandSet.LaserOnDelay);

                writer.Write(2055); //LaserOffDelay
                writer.Write(scanCommandSet.LaserOffDelay);

                writer.Write(2054); //PipelineDelay
                writer.Write(scanCommandSet.PipelineDelay);

                writer.Write(2058); // ChannelOneDutyCycle
                writer.Write(scanCommandSet.ChannelOneDutyCycle);

                writer.Write(2064); // ChannelTwoDutyCycle
                writer.Write(scanCommandSet.ChannelTwoDutyCycle);

                writer.Write(2057);
                writer.Write(scanCommandSet.ModulationFrequency);

                writer.Write(2060);
                writer.Write(scanCommandSet.MarkingPowerPercentage);

                writer.Write(2062);
                // Lengths and speeds pass through scale; duty cycles, frequency, power and overlap
                // percentages do not.
                writer.Write(scanCommandSet.WobbleThickness * scale);

                writer.Write(2063);
                writer.Write(scanCommandSet.WobbleOverlapPercentage);

                writer.Write(2049);
                writer.Write(scanCommandSet.MarkingSpeed * scale);

                writer.Write(2050); //JumpSpeed
                writer.Write(scanCommandSet.JumpSpeed * scale);

                // velocity comp. properties.
                writer.Write(2066);
                writer.Write((int)scanCommandSet.VelocityCompensationMode);
                writer.Write(scanCommandSet.VelocityCompensationLimit);
                writer.Write(scanCommandSet.VelocityCompensationAggressiveness);

                // radial error
                writer.Write(2067);
                writer.Write(scanCommandSet.MaxRadialError * scale);

                // break angle
                writer.Write(2068);
                writer.Write(scanCommandSet.BreakAngle);
            }
            else
            {
                //write scan command set property command.
                writer.Write(2065);
                // The name is written as UTF-8 bytes, unlike the header strings, which use UTF-16.
                var utf8Encoding = new UTF8Encoding();
                var bytes = utf8Encoding.GetBytes(scanCommandSet.VariableName);

                // Always adds 1 to 4 zero bytes: a 3-byte name gets 1 pad byte (4 total), while a
                // 4-byte name gets 4 pad bytes (8 total), so at least one zero byte always follows
                // the text.
                var paddingBytes = 4 - bytes.Length % 4;
                var castBytes = new byte[bytes.Length + paddingBytes];

                bytes.CopyTo(castBytes, 0);

                for (var i = bytes.Length; i < bytes.Length + paddingBytes; i++)
                {
                    castBytes[i] = 0;
                }

                // The length prefix is the padded byte count, not the count of name bytes.
                writer.Write(castBytes.Length);
                writer.Write(castBytes);
            }
        }

        /// <summary>
        /// The delay value is written unscaled.
        /// </summary>
        private void SetJumpDelay(int jumpDelay)
        {
            writer.Write(2051);
            writer.Write(jumpDelay);
        }

        /// <summary>
        /// Speeds are scaled like lengths, so a speed of 25.4 becomes 1.0 when writing in inches.
        /// </summary>
        private void SetJumpSpeed(float jumpSpeed)
        {
            writer.Write(2050);
            writer.Write(jumpSpeed * scale);
        }

        private void SetMarkDelay(int markDelay)
        {
            writer.Write(2052);
            writer.Write(markDelay);
        }

        /// <summary>
        /// Absolute jump record; all three coordinates are multiplied by scale.
        /// </summary>
        private void JumpAbs(float xCoord, float yCoord, float zCoord)
        {
            writer.Write(7171);
            writer.Write(xCoord * scale);
            writer.Write(yCoord * scale);
            writer.Write(zCoord * scale);
        }

        /// <summary>
        /// Skywriting adds a run-up before the line and a run-out after it, each t = MarkingSpeed *
        /// MarkDelay / 1,000,000 long and taken along the line's own direction. For example, speed
        /// 1000 and delay 100 give t = 0.1. With start (0,0,0) and end (10,0,0), d = 10 and rat =
        /// 0.01, so the scanner jumps to (-0.1,0,0), jumps to the start at marking speed, marks the
        /// line and then jumps to (10.1,0,0).
        /// </summary>
        private void AddLineWithSkyJump(Point3D startPoint, Point3D endPoint, ScanCommandSet scanningShapes, bool skyWritingEnabled)
        {
            //Checking if skywriting is enabled or not
            if (skyWritingEnabled)
            {
                var startX = startPoint.X;
                var startY = startPoint.Y;
                var startZ = startPoint.Z;
                var endX = endPoint.X;
                var endY = endPoint.Y;
                var endZ = endPoint.Z;

                var deltaX = endX - startX;
                var deltaY = endY - startY;
                var deltaZ = endZ - startZ;

                // Skywriting is implemented by moving the mark location some distance down the vector, based
                // on mark speed and mark delay.
                var t = (float)scanningShapes.MarkingSpeed * scanningShapes.MarkDelay / 1000000.0f;

                //Calculate the new jump location
                var d = (float)Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
                var rat = t / d;
                var jumpLocationX = startX - (rat * deltaX);
                var jumpLocationY = startY - (rat * deltaY);
                var jumpLocationZ = startZ - (rat * deltaZ);

                // Move to new jump location, laser off.
                SetMarkDelay(0);
                JumpAbs(jumpLocationX, jumpLocationY, jumpLocationZ);

                // Move to mark location, laser still off.
                SetJumpDelay(0);
                SetJumpSpeed(scanningShapes.MarkingSpeed);
                JumpAbs(startX, startY, startZ);

                // The mark record is written between the run-up and the run-out, so the scanner is
                // already at marking speed when it reaches the start point.
                WriteLineScanCommand(startPoint, endPoint);

                //Calculate the new jump location for skywriting
                var newJumpLocationX = endX + rat * deltaX;
                var newJumpLocationY = endY + rat * deltaY;
                var newJumpLocationZ = endZ + rat * deltaZ;

                // Move to jump position, laser still on.
                JumpAbs(newJumpLocationX, newJumpLocationY, newJumpLocationZ);

                // Reset the jump speed and jump delays
                SetJumpSpeed(scanningShapes.JumpSpeed);
                SetJumpDelay(scanningShapes.JumpDelay);
                SetMarkDelay(scanningShapes.MarkDelay);
            }
            else
            {
                WriteLineScanCommand(startPoint, endPoint);
            }
        }

        /// <summary>
        /// Without skywriting, each pair of neighbouring vertices becomes one line record, plus a
        /// record from the last vertex back to the first when the polyline is closed. Zero or one
        /// vertex gives no records for an open polyline.
        /// </summary>
        private void AddPolylineScanCommand(IList<Point3D> vertices, bool closed, ScanCommandSet scanningShapes, bool skyWritingEnabled)
        {
            if (skyWritingEnabled)
            {
                AddPolylineWithSkyJump(vertices, closed, scanningShapes);
            }
            else
            {
                for (var i = 0; i < vertices.Count - 1; i++)
                {
                    var startPoint = vertices[i];
                    var endPoint = vertices[i + 1];

                    WriteLineScanCommand(startPoint, endPoint);
                }

                if (closed)
                {
                    var startPoint = vertices[vertices.Count - 1];
                    var endPoint = vertices[0];

                    WriteLineScanCommand(startPoint, endPoint);
                }
            }
        }

        /// <summary>
        /// Writes nothing for fewer than two vertices. Otherwise it runs up before vertex 0, lets
        /// AddPolylineVertexWithSkyJump write the segments ending at each inner vertex, writes the
        /// final segment itself and runs out past its end. With 4 open vertices, the loop writes
        /// segments 0-1 and 1-2 and the tail writes 2-3. With 4 closed vertices, the loop writes
        /// 0-1 and 1-2, the closed branch writes 2-3 with a corner at vertex 3, and the tail writes
        /// 3-0.
        /// </summary>
        private void AddPolylineWithSkyJump(IList<Point3D> vertices, bool closed, ScanCommandSet scanningShapes)
        {
            if (vertices.Count > 1)
            {
                var firstPoint = vertices[0];
                var nextPoint = vertices[1];

                var deltaX = (nextPoint.X - firstPoint.X);
                var deltaY = (nextPoint.Y - firstPoint.Y);
                var deltaZ = (nextPoint.Z - firstPoint.Z);

                // Same run distance as for single lines: marking speed times mark delay, divided
                // by 1,000,000.
                var skyWriteDistance = (float)scanningShapes.MarkingSpeed * scanningShapes.MarkDelay / 1000000.0f;

                var distance = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

                var ratio = skyWriteDistance / distance;
                var skyWriteLocationX = firstPoint.X - (ratio * deltaX);
                var skyWriteLocationY = firstPoint.Y - (ratio * deltaY);
                var skyWriteLocationZ = firstPoint.Z - (ratio * deltaZ);

                // Mark delay stays 0 for the whole polyline, including the corner jumps, and is
                // restored only at the end.
                SetMarkDelay(0);
                SetJumpSpeed(scanningShapes.JumpSpeed);
                JumpAbs(skyWriteLocationX, skyWriteLocationY, skyWriteLocationZ);

                SetJumpDelay(0);
                SetJumpSpeed(scanningShapes.MarkingSpeed);
                JumpAbs(firstPoint.X, firstPoint.Y, firstPoint.Z);

                // startPoint and thirdPoint slide along the vertices, so on each loop pass they
                // are the segment that ends at the corner being handled.
                var startPoint = vertices[0];
                var thirdPoint = vertices[1];

                var vertexCount = vertices.Count;

                // Handles only inner vertices 1 to Count-2, since the end vertices have no
                // neighbour on one side within an open path.
                for (var i = 1; i < vertexCount - 1; i++)
                {
                    nextPoint = vertices[i + 1];

                    AddPolylineVertexWithSkyJump(startPoint, thirdPoint, nextPoint, scanningShapes);

                    startPoint = thirdPoint;
                    thirdPoint = nextPoint;
                }

                // For an open polyline the last segment is vertex Count-2 to vertex Count-1.
                var lastPoint = vertices[vertexCount - 1];
                var preLastPoint = vertices[vertexCount - 2];

                // For a closed polyline the corner at the last vertex is handled here, which also
                // writes segment Count-2 to Count-1, and the closing segment from the last vertex
                // back to vertex 0 becomes the final segment.
                if (closed)
                {
                    lastPoint = vertices[0];
                    preLastPoint = vertices[vertexCount - 1];

                    AddPolylineVertexWithSkyJump(vertices[vertexCount - 2], vertices[vertexCount - 1], lastPoint, scanningShapes);
                }

                // The run-out direction is taken from the final segment, whichever branch chose
                // it.
                firstPoint = preLastPoint;
                nextPoint = lastPoint;

                deltaX = (nextPoint.X - firstPoint.X);
                deltaY = (nextPoint.Y - firstPoint.Y);
                deltaZ = (nextPoint.Z - firstPoint.Z);

                skyWriteDistance = (float)scanningShapes.MarkingSpeed * scanningShapes.MarkDelay / 1000000.0f;

                distance = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

                ratio = skyWriteDistance / distance;
                var newJumpLocationX = nextPoint.X + ratio * deltaX;
                var newJumpLocationY = nextPoint.Y + ratio * deltaY;
                var newJumpLocationZ = nextPoint.Z + ratio * deltaZ;

                WriteLineScanCommand(preLastPoint, lastPoint);

                // Jump speed is still marking speed here, so the run-out leaves the final segment
                // at the same speed; jump delay and speed are restored only afterwards.
                SetJumpSpeed(scanningShapes.MarkingSpeed);

                JumpAbs(newJumpLocationX, newJumpLocationY, newJumpLocationZ);

                SetJumpDelay(scanningShapes.JumpDelay);

                SetJumpSpeed(scanningShapes.JumpSpeed);
                SetMarkDelay(scanningShapes.MarkDelay);
            }
        }

        /// <summary>
        /// Uses only X and Y, and returns the negated z-component of the 2D cross product of the
        /// segments p1→p2 and p2→p3. For p1 (0,0), p2 (1,0), p3 (1,1), the result is -1.
        /// </summary>
        float CrossProduct(Point3D p1, Point3D p2, Point3D p3)
        {
            var vectorXAX = p2.X - p1.X;
            var vectorXAY = p2.Y - p1.Y;
            var vectorXBX = p3.X - p2.X;
            var vectorXBY = p3.Y - p2.Y;

            return (-vectorXAX * vectorXBY + vectorXBX * vectorXAY);
        }

        /// <summary>
        /// X/Y dot product of the same two segment vectors; for the example above, (1,0)·(0,1)
        /// gives 0.
        /// </summary>
        float DotProduct(Point3D p1, Point3D p2, Point3D p3)
        {
            var vectorXAX = p2.X - p1.X;
            var vectorXAY = p2.Y - p1.Y;
            var vectorXBX = p3.X - p2.X;
            var vectorXBY = p3.Y - p2.Y;

            return (vectorXAX * vectorXBX + vectorXAY * vectorXBY);
        }

        /// <summary>
        /// Writes the segment previousPoint→point, then decides whether the turn at point is sharp
        /// enough to need a break with its own run-out and run-up.
        /// </summary>
        private void AddPolylineVertexWithSkyJump(Point3D previousPoint, Point3D point, Point3D nextPoint, ScanCommandSet scanningShapes)
        {
            var pointX = previousPoint.X;
            var pointY = previousPoint.Y;
            var pointZ = previousPoint.Z;
            var markPointX = point.X;
            var markPointY = point.Y;
            var markPointZ = point.Z;
            var nextPointX = nextPoint.X;
            var nextPointY = nextPoint.Y;
            var nextPointZ = nextPoint.Z;

            var deltaX = (markPointX - pointX);
            var deltaY = (markPointY - pointY);
            var deltaZ = (markPointZ - pointZ);

            var deltaXNext = (nextPointX - markPointX);
            var deltaYNext = (nextPointY - markPointY);
            var deltaZNext = (nextPointZ - markPointZ);

            WriteLineScanCommand(previousPoint, point);

            var cross = CrossProduct(previousPoint, point, nextPoint);

            var dot = DotProduct(previousPoint, point, nextPoint);

            // Atan2 of cross and dot gives the turn between the incoming and outgoing directions
            // in radians: 0 for a straight continuation, π/2 for a right angle (the example above
            // gives -π/2 before the sign flip) and π for a reversal.
            var angle = (float)Math.Atan2(cross, dot);

            // Changing the angle to always be positive
            if (angle < 0)
            {
                angle = angle * -1.0f;
            }

            // The same run distance as the polyline start and end, so every break overshoots and
            // runs up by the same length.
            var skyWriteDistance = (float)scanningShapes.MarkingSpeed * scanningShapes.MarkDelay / 1000000.0f;

            var breakAngle = scanningShapes.BreakAngle;

            // BreakAngle is compared directly with the radian result, so a turn at or below it
            // keeps the segments chained with no extra jumps.
            if (angle > breakAngle)
            {
                var distance = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

                var ratio = skyWriteDistance / distance;

                // Overshoot point: the corner pushed forward along the incoming direction by the
                // run distance.
                var skyWriteMarkPointX = markPointX + (ratio * deltaX);
                var skyWriteMarkPointY = markPointY + (ratio * deltaY);
                var skyWriteMarkPointZ = markPointZ + (ratio * deltaZ);

                distance = (float)Math.Sqrt(deltaXNext * deltaXNext + deltaYNext * deltaYNext + deltaZNext * deltaZNext);

                ratio = skyWriteDistance / distance;
                // Run-up point: the corner pulled back along the outgoing direction, so the next
                // segment starts at full speed.
                var skyWriteLocationX = markPointX - (ratio * deltaXNext);
                var skyWriteLocationY = markPointY - (ratio * deltaYNext);
                var skyWriteLocationZ = markPointZ - (ratio * deltaZNext);

                // The overshoot is a jump at marking speed, continuing the motion of the segment
                // just written.
                SetJumpSpeed(scanningShapes.MarkingSpeed);
                JumpAbs(skyWriteMarkPointX, skyWriteMarkPointY, skyWriteMarkPointZ);

                // The move from the overshoot to the run-up uses the set's normal jump delay and
                // speed.
                SetJumpDelay(scanningShapes.JumpDelay);
                SetJumpSpeed(scanningShapes.JumpSpeed);
                JumpAbs(skyWriteLocationX, skyWriteLocationY, skyWriteLocationZ);

                // Zero jump delay and marking speed for the last short jump, so the scanner
                // arrives at the corner already moving at marking speed.
                SetJumpDelay(0);

                SetJumpSpeed(scanningShapes.MarkingSpeed);
                JumpAbs(markPointX, markPointY, markPointZ);
            }
        }

        /// <summary>
        /// Dispatches each command by its type tag. The tag must match the object's class, since a
        /// failed as-cast leaves null and the next member access throws. RasterImage and any type
        /// not listed write nothing.
        /// </summary>
        private void WriteScanCommandSet(ScanCommandSet scanCommandSet, bool simulatedSkyWritingEnabled, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            foreach (var scanCommand in scanCommandSet.ScanCommands)
            {
                switch (scanCommand.ScanCommandType)
                {
                    case ScanCommandType.Degree3Bezier:
                        WriteDegree3BezierScanCommand(scanCommand as Degree3BezierPathScanCommand, scanningShapes, enableSkyWriting);
                        break;

                    case ScanCommandType.Dot:
                        WriteDotScanCommand(scanCommand as DotScanCommand);
                        break;

                    case ScanCommandType.EllipticalArc:
                        WriteEllipticalArcScanCommand(scanCommand as EllipticalArcScanCommand, scanCommandSet, simulatedSkyWritingEnabled);
                        break;

                    case ScanCommandType.Line:
                        var lineScanCommand = scanCommand as LineScanCommand;
                        AddLineWithSkyJump(lineScanCommand.StartPoint, lineScanCommand.Endpoint, scanCommandSet, simulatedSkyWritingEnabled);
                        break;

                    case ScanCommandType.Polyline:
                        var polylineScanCommand = scanCommand as PolylineScanCommand;
                        AddPolylineScanCommand(polylineScanCommand.Vertices, polylineScanCommand.Closed, scanCommandSet, enableSkyWriting);
                        break;

                    case ScanCommandType.Spiral:
                        WriteSpiralScanCommand(scanCommand as SpiralScanCommand, scanningShapes, enableSkyWriting);
                        break;

                    case ScanCommandType.Hatch:
                        WriteHatchScanCommand(scanCommand as HatchShapeScanCommand, scanningShapes, enableSkyWriting);
                        break;

                    case ScanCommandType.RasterImage:
                        break;
                }
            }
        }

        /// <summary>
        /// Spirals have no native record and are always exploded into simpler shapes.
        /// </summary>
        private void WriteSpiralScanCommand(SpiralScanCommand spiralScanCommand, ScanCommandSet scanninghsapes, bool skyWritingEnabled)
        {
            ExplodeAndWriteScanCommand(spiralScanCommand, scanninghsapes, skyWritingEnabled);
        }

        /// <summary>
        /// Hatches are always exploded, which turns the pattern inside the boundary shapes into
        /// writable pieces.
        /// </summary>
        private void WriteHatchScanCommand(HatchShapeScanCommand hatchScanCommand, ScanCommandSet scanninghsapes, bool skyWritingEnabled)
        {
            ExplodeAndWriteScanCommand(hatchScanCommand, scanninghsapes, skyWritingEnabled);
        }

        /// <summary>
        /// Writes a byte-length prefix, the UTF-16 bytes and a two-byte zero terminator, then pads
        /// with zeros to the next 4-byte boundary of the stream. For "AB": 4 length bytes, 4 text
        /// bytes, 2 terminator bytes and 2 pad bytes. A null or empty string writes only the zero
        /// length.
        /// </summary>
        private void WriteString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                writer.Write(0);
            }
            else
            {
                var unicode = Encoding.Unicode.GetBytes(str);

                writer.Write(unicode.Length);
                writer.Write(unicode);

                writer.Write((byte)0);
                writer.Write((byte)0);
            }

            // The padding is based on the absolute stream position, so it keeps every later int
            // and float 4-byte aligned as the XOR pass needs.
            while (writer.BaseStream.Position % 4 != 0)
            {
                writer.Write((byte)0);
            }
        }

        /// <summary>
        /// Layout: a 4-byte size placeholder, 8 bytes of DateTime.Now ticks, two padded strings and
        /// 8 zero bytes, after which the size is back-filled. The size excludes its own 4 bytes:
        /// with the placeholder at 12, the ticks at 16–24, the application name ending at E and the
        /// empty description adding 4 more, the header ends at E + 12 and the size written is E -
        /// 4.
        /// </summary>
        private void WriteHeader()
        {
            if (writer == null)
            {
                return;
            }

            // Saved before writing, so that both the size fix-up and the XOR pass can use this
            // offset.
            headerSizePlaceholderPosition = writer.BaseStream.Position;

            writer.Write(0);
            writer.Write(DateTime.Now.Ticks);

            WriteString(ApplicationInformation.ApplicationName);
            WriteString(fileDescription);

            for (var i = 0; i < 8; i++)
            {
                writer.Write((byte)0);
            }

            if (writer != null)
            {
                //set value of header size bytes
                var endHeaderPosition = writer.BaseStream.Position;

                // Subtracting 4 leaves the size field itself out of the count.
                var size = endHeaderPosition - headerSizePlaceholderPosition - 4;

                writer.Seek((int)headerSizePlaceholderPosition, SeekOrigin.Begin);

                writer.Write((int)size);

                // Returns to the end so that the license keys and commands follow the header
                // instead of overwriting it.
                writer.Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Dot record: scaled position followed by the duration in microseconds, which is not
        /// scaled.
        /// </summary>
        private void WriteDotScanCommand(DotScanCommand dotScanCommand)
        {
            writer.Write(4097);
            writer.Write(dotScanCommand.X * scale);
            writer.Write(dotScanCommand.Y * scale);
            writer.Write(dotScanCommand.Z * scale);
            writer.Write(dotScanCommand.DotDurationMicroseconds);
        }

        /// <summary>
        /// Circular arc with run-up and run-out along the tangent. Both use half the radius as
        /// their length rather than a speed-based distance. For centre (0,0), radius 2, start angle
        /// 0 and sweep π/2: the start is (2,0) and the distance 1, so the run-up is at (2,-1). The
        /// end is (0,2), so the run-out is at (-1,2), both lying on the counter-clockwise travel
        /// line. Angles are in radians, since they go straight into Math.Cos and Math.Sin.
        /// </summary>
        private void AddCircularArcWithSkywriting(EllipticalArcScanCommand ellipticalArcScanCommand,
            ScanCommandSet scanninghsapes)
        {
            var startAngle = ellipticalArcScanCommand.StartAngle;
            var endAngle = startAngle + ellipticalArcScanCommand.SweepAngle;

            var majorAxisLength = ellipticalArcScanCommand.MajorAxisLength;

            var startPointX = (majorAxisLength * (float)Math.Cos(startAngle)) + ellipticalArcScanCommand.CenterPoint.X;
            var startPointY = (majorAxisLength * (float)Math.Sin(startAngle)) + ellipticalArcScanCommand.CenterPoint.Y;
            var startPointZ = ellipticalArcScanCommand.CenterPoint.Z;

            var skyWriteDistance = majorAxisLength / 2f;

            // For a negative SweepAngle the sign flip swaps the run-up and run-out sides to follow
            // the reversed travel direction.
            if (ellipticalArcScanCommand.SweepAngle < 0)
            {
                skyWriteDistance *= -1;
            }

            // (sin, -cos) points opposite the counter-clockwise tangent (-sin, cos), so a positive
            // distance places this point behind the start.
            var skyWritePositionX = startPointX + (skyWriteDistance * (float)Math.Sin(startAngle));
            var skyWritePositionY = startPointY - (skyWriteDistance * (float)Math.Cos(startAngle));

            SetMarkDelay(0);
            JumpAbs(skyWritePositionX, skyWritePositionY, startPointZ);

            SetJumpDelay(0);
            SetJumpSpeed(scanninghsapes.MarkingSpeed);
            JumpAbs(startPointX, startPointY, startPointZ);

            // The arc itself is written as one native record between the two jumps, so the mark
            // starts at marking speed.
            AddCircularArc(ellipticalArcScanCommand);

            var endPointX = (majorAxisLength * (float)Math.Cos(endAngle)) + ellipticalArcScanCommand.CenterPoint.X;
            var endPointY = (majorAxisLength * (float)Math.Sin(endAngle)) + ellipticalArcScanCommand.CenterPoint.Y;

            // (-sin, cos) is the counter-clockwise tangent at the end angle, so the run-out
            // continues past the end in the direction of travel.
            var skyWriteLocationX = endPointX - (skyWriteDistance * (float)Math.Sin(endAngle));
            var skyWriteLocationY = endPointY + (skyWriteDistance * (float)Math.Cos(endAngle));

            JumpAbs(skyWriteLocationX, skyWriteLocationY, startPointZ);

            SetJumpDelay(scanninghsapes.JumpDelay);
            SetJumpSpeed(scanninghsapes.JumpSpeed);
            SetMarkDelay(scanninghsapes.MarkDelay);
        }

        /// <summary>
        /// Native arc record: the centre and radius are scaled, while the start and sweep angles
        /// are written as they are. MajorAxisLength serves as the radius, so this only suits arcs
        /// whose minor/major ratio is 1.
        /// </summary>
        private void AddCircularArc(EllipticalArcScanCommand ellipticalArcScanCommand)
        {
            //Write out the circular artc
            writer.Write(7170);

            writer.Write(ellipticalArcScanCommand.CenterPoint.X * scale);
            writer.Write(ellipticalArcScanCommand.CenterPoint.Y * scale);
            writer.Write(ellipticalArcScanCommand.CenterPoint.Z * scale);

            writer.Write(ellipticalArcScanCommand.MajorAxisLength * scale);

            writer.Write(ellipticalArcScanCommand.StartAngle);
            writer.Write(ellipticalArcScanCommand.SweepAngle);
        }

        /// <summary>
        /// Arcs with a major length of zero or less produce no output. Only a ratio exactly equal
        /// to 1.0f gets the native arc record; any other ratio, however close, is exploded into
        /// simpler shapes.
        /// </summary>
        private void WriteEllipticalArcScanCommand(EllipticalArcScanCommand ellipticalArcScanCommand, ScanCommandSet scanninghsapes, bool skyWritingEnabled)
        {
            if (ellipticalArcScanCommand.MajorAxisLength > 0)
            {
                if (ellipticalArcScanCommand.RatioMinorMajor == 1.0f)
                {
                    if (skyWritingEnabled)
                    {
                        AddCircularArcWithSkywriting(ellipticalArcScanCommand, scanninghsapes);
                    }
                    else
                    {
                        AddCircularArc(ellipticalArcScanCommand);
                    }
                }
                else
                {
                    ExplodeAndWriteScanCommand(ellipticalArcScanCommand, scanninghsapes, skyWritingEnabled);
                }
            }
        }

        /// <summary>
        /// Bezier paths are always exploded; there is no native curve record.
        /// </summary>
        private void WriteDegree3BezierScanCommand(Degree3BezierPathScanCommand degree3BezierPathScanCommand, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            ExplodeAndWriteScanCommand(degree3BezierPathScanCommand, scanningShapes, enableSkyWriting);
        }

        private void WriteLineScanCommand(LineScanCommand line)
        {
            WriteLineScanCommand(line.StartPoint, line.Endpoint);
        }

        /// <summary>
        /// Line record: scaled start point followed by scaled end point, six floats after the code.
        /// </summary>
        private void WriteLineScanCommand(Point3D startPoint, Point3D endPoint)
        {
            writer.Write(7169);
            writer.Write(startPoint.X * scale);
            writer.Write(startPoint.Y * scale);
            writer.Write(startPoint.Z * scale);
            writer.Write(endPoint.X * scale);
            writer.Write(endPoint.Y * scale);
            writer.Write(endPoint.Z * scale);
        }

        /// <summary>
        /// Fewer than two vertices writes nothing; exactly two becomes a plain line record; more
        /// becomes one polyline record holding the count, a closed flag of 1 or 0, and the scaled
        /// vertices.
        /// </summary>
        private void WritePolylineScanCommand(PolylineScanCommand polyline)
        {
            if (polyline.Vertices.Count < 2)
            {
                return;
            }

            if (polyline.Vertices.Count == 2)
            {
                writer.Write(7169);
                writer.Write(polyline.Vertices[0].X * scale);
                writer.Write(polyline.Vertices[0].Y * scale);
                writer.Write(polyline.Vertices[0].Z * scale);
                writer.Write(polyline.Vertices[1].X * scale);
                writer.Write(polyline.Vertices[1].Y * scale);
                writer.Write(polyline.Vertices[1].Z * scale);
            }
            else
            {
                writer.Write(65281);
                writer.Write(polyline.Vertices.Count);
                writer.Write(polyline.Closed ? 1 : 0);

                for (var i = 0; i < polyline.Vertices.Count; i++)
                {
                    writer.Write(polyline.Vertices[i].X * scale);
                    writer.Write(polyline.Vertices[i].Y * scale);
                    writer.Write(polyline.Vertices[i].Z * scale);
                }
            }
        }

        /// <summary>
        /// Copies a command's geometry into a new framework shape of the matching kind and explodes
        /// it. The tolerance is the command's MaximumSegmentationError when above zero; otherwise
        /// it is the minimumSegmentSize field, which is positive in both units. Commands of any
        /// other type write nothing.
        /// </summary>
        private void ExplodeAndWriteScanCommand(ScanCommand scanCommand, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            switch (scanCommand.ScanCommandType)
            {
                case ScanCommandType.EllipticalArc:
                    var ellipticalArc = ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) as IxtadorEllipticalArc;
                    var ellipticalArcScanCommandValues = scanCommand as EllipticalArcScanCommand;

                    ellipticalArc.AxisAngle = ellipticalArcScanCommandValues.AxisAngle;
                    ellipticalArc.CenterPoint.Copy(ellipticalArcScanCommandValues.CenterPoint.X, ellipticalArcScanCommandValues.CenterPoint.Y, ellipticalArcScanCommandValues.CenterPoint.Z);
                    ellipticalArc.MajorLength = ellipticalArcScanCommandValues.MajorAxisLength;
                    ellipticalArc.RatioMinorMajor = ellipticalArcScanCommandValues.RatioMinorMajor;
                    ellipticalArc.StartAngle = ellipticalArcScanCommandValues.StartAngle;
                    ellipticalArc.SweepAngle = ellipticalArcScanCommandValues.SweepAngle;

                    if (ellipticalArcScanCommandValues.MaximumSegmentationError > 0)
                    {
                        ExplodeAndWriteIxtadorShape(ellipticalArc, ellipticalArcScanCommandValues.MaximumSegmentationError, scanningShapes, enableSkyWriting);
                    }
                    else
                    {
                        ExplodeAndWriteIxtadorShape(ellipticalArc, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    }
                    break;

                case ScanCommandType.Degree3Bezier:

                    var bezierPath = ShapeFactory.CreateShape(IxtadorShapeType.BezierPath) as IxtadorBezierPath;

                    var degreeBezier = scanCommand as Degree3BezierPathScanCommand;

                    // Control points are copied in order, so the path keeps the command's point
                    // sequence.
                    foreach (var controlPoint in degreeBezier.ControlPoints)
                    {
                        bezierPath.ControlPoints.Add(new IxtadorPoint(controlPoint.X, controlPoint.Y, controlPoint.Z));
                    }

                    if (degreeBezier.MaximumSegmentationError > 0)
                    {
                        ExplodeAndWriteIxtadorShape(bezierPath, degreeBezier.MaximumSegmentationError, scanningShapes, enableSkyWriting);
                    }
                    else
                    {
                        ExplodeAndWriteIxtadorShape(bezierPath, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    }

                    break;

                case ScanCommandType.Spiral:
                    var spiral = ShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral;
                    var spiralScanCommand = scanCommand as SpiralScanCommand;

                    spiral.Angle = spiralScanCommand.Angle;
                    spiral.CenterPoint = new IxtadorPoint(spiralScanCommand.CenterPoint.X, spiralScanCommand.CenterPoint.Y, spiralScanCommand.CenterPoint.Z);
                    spiral.Clockwise = spiralScanCommand.Clockwise;
                    spiral.InnerRadius = spiralScanCommand.InnerRadius;
                    spiral.InnerRotations = spiralScanCommand.InnerRotations;
                    spiral.OuterRadius = spiralScanCommand.OuterRadius;
                    spiral.OuterRotations = spiralScanCommand.OuterRotations;
                    spiral.Outwards = spiralScanCommand.Outwards;
                    spiral.Pitch = spiralScanCommand.Pitch;
                    spiral.ReturnToStart = spiralScanCommand.ReturnToStart;

                    if (spiralScanCommand.MaximumSegmentationError > 0)
                    {
                        ExplodeAndWriteIxtadorShape(spiral, spiralScanCommand.MaximumSegmentationError, scanningShapes, enableSkyWriting);
                    }
                    else
                    {
                        ExplodeAndWriteIxtadorShape(spiral, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    }
                    break;

                case ScanCommandType.Hatch:
                    var hatch = ShapeFactory.CreateShape(IxtadorShapeType.Hatch) as IxtadorHatch;
                    var hatchScanCommand = scanCommand as HatchShapeScanCommand;

                    // Each pattern is converted to the framework type before the whole list is
                    // added to the hatch.
                    var hatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
                    foreach (var hatchPattern in hatchScanCommand.HatchPatternList)
                    {
                        hatchPatternList.Add(hatchPattern.ToFrameworkHatchPattern());
                    }
                    hatch.AddHatchPatterns(hatchPatternList);

                    hatch.AddBoundaryShapes(hatchScanCommand.BoundaryShapeList);

                    if (hatchScanCommand.MaximumSegmentationError > 0)
                    {
                        ExplodeAndWriteIxtadorShape(hatch, hatchScanCommand.MaximumSegmentationError, scanningShapes, enableSkyWriting);
                    }
                    else
                    {
                        ExplodeAndWriteIxtadorShape(hatch, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    }
                    break;
            }
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so this tolerance is whatever the
        /// caller passed in, not necessarily the default.
        /// </summary>
        private void ExplodeAndWriteIxtadorShape(IxtadorShape shape, float minimumSegmentSize, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            // A tolerance of exactly 0 writes nothing. Exploded pieces go back through
            // WriteIxtadorShape, which may explode composite pieces again.
            if (minimumSegmentSize != 0)
            {
                var explodedShapes = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, minimumSegmentSize);

                foreach (var explodedShape in explodedShapes.ResultShapes)
                {
                    WriteIxtadorShape(explodedShape, minimumSegmentSize, scanningShapes, enableSkyWriting);
                }
            }
        }

        /// <summary>
        /// Pieces of a handled kind are written natively or through the skywriting helpers, and
        /// composite kinds are exploded again with the same tolerance. Shape types not listed in
        /// the switch are skipped.
        /// </summary>
        private void WriteIxtadorShape(IxtadorShape shape, float minimumSegmentSize, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    var line = shape as IxtadorLine;

                    var startPoint = new Point3D(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z);
                    var endPoint = new Point3D(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);

                    AddLineWithSkyJump(startPoint, endPoint, scanningShapes, enableSkyWriting);

                    break;

                case IxtadorShapeType.Polyline:
                    WritePolyline(shape as IxtadorPolyline, scanningShapes, enableSkyWriting);
                    break;

                case IxtadorShapeType.EllipticalArc:
                    WriteEllipticalArc(shape as IxtadorEllipticalArc, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    break;

                case IxtadorShapeType.Dot:
                    WriteDot(shape as IxtadorDot);
                    break;

                // These kinds have no direct record here, so they go back through the exploder
                // until only writable pieces remain.
                case IxtadorShapeType.PolyBezier3:
                case IxtadorShapeType.BezierPath:
                case IxtadorShapeType.Polydoun:
                case IxtadorShapeType.PathDoun:
                case IxtadorShapeType.Polytri:
                case IxtadorShapeType.Spiral:
                case IxtadorShapeType.SpiralContour:
                case IxtadorShapeType.Polygon:
                case IxtadorShapeType.Hatch:
                case IxtadorShapeType.Raster:
                case IxtadorShapeType.Rectangle:
                    ExplodeAndWriteIxtadorShape(shape, minimumSegmentSize, scanningShapes, enableSkyWriting);
                    break;
            }
        }

        /// <summary>
        /// Same record layout as WriteDotScanCommand, but the duration is read from the shape's
        /// extender property, which must hold an int.
        /// </summary>
        private void WriteDot(IxtadorDot dot)
        {
            writer.Write(4097);
            writer.Write(dot.X * scale);
            writer.Write(dot.Y * scale);
            writer.Write(dot.Z * scale);
            writer.Write(dot.Extender.GetProperty<int>("DotDuration"));
        }

        /// <summary>
        /// Mirrors WriteEllipticalArcScanCommand for framework arcs, but without skywriting on the
        /// native branch. The clone, not the incoming shape, is what gets exploded.
        /// </summary>
        private void WriteEllipticalArc(IxtadorEllipticalArc ellipticalArc, float minimumSegmentSize, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            var clonedEllipticalArc = (IxtadorEllipticalArc)ellipticalArc.Clone();

            if (ellipticalArc.MajorLength > 0)
            {
                if (ellipticalArc.RatioMinorMajor == 1.0f)
                {
                    writer.Write(7170);

                    writer.Write(ellipticalArc.CenterPoint.X * scale);
                    writer.Write(ellipticalArc.CenterPoint.Y * scale);
                    writer.Write(ellipticalArc.CenterPoint.Z * scale);

                    writer.Write(ellipticalArc.MajorLength * scale);

                    writer.Write(ellipticalArc.StartAngle);
                    writer.Write(ellipticalArc.SweepAngle);
                }
                else
                {
                    ExplodeAndWriteIxtadorShape(clonedEllipticalArc, minimumSegmentSize, scanningShapes, enableSkyWriting);
                }
            }
        }

        /// <summary>
        /// Same line record layout as WriteLineScanCommand, taken from a framework line.
        /// </summary>
        private void WriteLine(IxtadorLine line)
        {
            writer.Write(7169);
            writer.Write(line.StartPoint.X * scale);
            writer.Write(line.StartPoint.Y * scale);
            writer.Write(line.StartPoint.Z * scale);
            writer.Write(line.EndPoint.X * scale);
            writer.Write(line.EndPoint.Y * scale);
            writer.Write(line.EndPoint.Z * scale);
        }

        /// <summary>
        /// Copies the framework vertices into Point3D values so that the polyline goes through the
        /// same skywriting and segment logic as polyline commands.
        /// </summary>
        private void WritePolyline(IxtadorPolyline polyline, ScanCommandSet scanningShapes, bool enableSkyWriting)
        {
            var polylinePoints = new List<Point3D>();

            foreach (var vertex in polyline.Vertices)
            {
                var point = new Point3D(vertex.X, vertex.Y, vertex.Z);
                polylinePoints.Add(point);
            }

            AddPolylineScanCommand(polylinePoints, polyline.Closed, scanningShapes, enableSkyWriting);
        }

        /// <summary>
        /// Returns 1 for millimetres, or 1/25.4 (about 0.03937) for inches, so a length of 25.4 is
        /// written as 1.0.
        /// </summary>
        private static float GetScaleFactor(DistanceUnit unit)
        {
            var scale = 1.0f;
            if (unit == DistanceUnit.Inches)
            {
                scale = 1 / 25.4f;
            }

            return scale;
        }

        /// <summary>
        /// Suppressing finalization is safe here because the finalizer path only sets the flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The writer is closed only on an explicit Dispose; the finalizer path leaves managed
        /// objects alone and just marks the instance as disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
            isDisposed = true;
        }

        ~SviWriter()
        {
            Dispose(false);
        }

        #endregion
    }
}
