/*
 * Holds a set of drill points and the drill patterns applied to them, and converts both to and
 * from a binary stream. The stream holds the execution mode, then a counted list of points (X, Y,
 * Z and radius), then a counted list of patterns. Each pattern starts with its type code, which
 * decides the fields that follow. Three pattern kinds store laser parameters through a shared
 * serialization helper, and the reader checks the stream version before reading pulse burst data.
 * Deserialize replaces both lists; the parameterless constructor leaves them null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class DrillShapeScanCommand : ScanCommand
    {
        /// <summary>
        /// The point list keeps the caller's reference, so later changes to it show up in this
        /// command. The patterns are copied into a new list. PatternExecutionMode keeps its default
        /// value.
        /// </summary>
        public DrillShapeScanCommand(IList<DrillPoint> drillPoints, IEnumerable<DrillPattern> patterns)
        {
            this.drillPoints = drillPoints;
            this.patterns = new List<DrillPattern>(patterns);
        }

        /// <summary>
        /// DrillPoints and Patterns return null until Deserialize runs on a command built this way.
        /// </summary>
        public DrillShapeScanCommand()
        {
        }

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public IList<DrillPoint> DrillPoints
        {
            get { return drillPoints; }
        }

        public DrillPatternExecuteMode PatternExecutionMode
        {
            get { return patternExecutionMode; }
            set { patternExecutionMode = value; }
        }

        public IList<DrillPattern> Patterns
        {
            get { return patterns; }
        }

        public override ScanCommandType ScanCommandType
        {
            get { return ScanCommandType.DrillShape; }
        }

        /// <summary>
        /// Reads in the same order Serialize writes. Both lists are created anew, so any earlier
        /// content is dropped. Each pattern's type code picks a branch. A code with no branch adds
        /// no pattern and reads no further bytes for it.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            patternExecutionMode = (DrillPatternExecuteMode)reader.ReadInt32();     
            int pointCount = reader.ReadInt32();
            drillPoints = new List<DrillPoint>();
            for (int i = 0; i < pointCount; i++)
            {
                DrillPoint drillPoint = new DrillPoint();
                drillPoint.X = reader.ReadSingle();
                drillPoint.Y = reader.ReadSingle();
                drillPoint.Z = reader.ReadSingle();
                drillPoint.Radius = reader.ReadSingle();
                drillPoints.Add(drillPoint);
            }
            int count = reader.ReadInt32();
            patterns = new List<DrillPattern>();
            for (int i = 0; i < count; i++)
            {
                DrillPatternType patternType = (DrillPatternType)reader.ReadInt32();
                switch (patternType)
                {
                    // Both type codes share one layout and build a JumpAndDrillShapePattern.
                    case DrillPatternType.JumpAndFire:
                    case DrillPatternType.JumpAndDrill:
                        JumpAndDrillShapePattern pattern = new JumpAndDrillShapePattern();
                        pattern.LaserModulationDelay = reader.ReadSingle();
                        pattern.LaserPulseSkew = reader.ReadSingle();
                        pattern.LaserOffLag = reader.ReadSingle();
                        pattern.PulseWidth1 = reader.ReadSingle();
                        pattern.PulseWidth2 = reader.ReadSingle();
                        // Streams older than 25.05 have no burst fields, so the pattern keeps its
                        // default burst settings. Each burst entry holds the on time and off time
                        // as singles, then an Int32 iteration count.
                        if (version >= 25.05f)
                        {
                            pattern.UsePulseBurstMode = reader.ReadBoolean();
                            int burstCount = reader.ReadInt32();
                            for (int j = 0; j < burstCount; ++j)
                            {
                                var drillPulse = new DrillPulse();
                                drillPulse.PulseOnTime = reader.ReadSingle();
                                drillPulse.PulseOffTime = reader.ReadSingle();
                                drillPulse.PulseIterations = reader.ReadInt32();
                                pattern.DrillPulseList.Add(drillPulse);
                            }
                        }
                        patterns.Add(pattern);
                        break;
                    case DrillPatternType.PointAndShoot:
                        PointAndShootDrillShapePattern pointAndShootDrillShapePattern = new PointAndShootDrillShapePattern();
                        pointAndShootDrillShapePattern.LaserOnTime = reader.ReadSingle();
                        pointAndShootDrillShapePattern.LaserParameters = new LaserParameters();
                        // Laser parameters follow LaserOnTime. The stream version is passed to the
                        // helper, which reads the parameters in its own layout.
                        pointAndShootDrillShapePattern.LaserParameters = CommnadSerializationHelper.DeserializeLaserParameters(reader, version);
                        // Burst data exists only from version 40.01. As in the JumpAndDrill layout,
                        // the count is always present, because the writer emits 0 when burst mode
                        // is off.
                        if (version >= 40.01f)
                        {
                            pointAndShootDrillShapePattern.UsePulseBurstMode = reader.ReadBoolean();
                            int burstCount = reader.ReadInt32();
                            for (int j = 0; j < burstCount; ++j)
                            {
                                var drillPulse = new DrillPulse();
                                drillPulse.PulseOnTime = reader.ReadSingle();
                                drillPulse.PulseOffTime = reader.ReadSingle();
                                drillPulse.PulseIterations = reader.ReadInt32();
                                pointAndShootDrillShapePattern.AddDrillPulse(drillPulse);
                            }
                        }

                        patterns.Add(pointAndShootDrillShapePattern);
                        break;
                    // This pattern stores its switches as four-byte Int32 flags. Only the value 1
                    // reads as true; any other value reads as false.
                    case DrillPatternType.CircleShape:
                        CircleDrillShapePattern circlePattern = new CircleDrillShapePattern();
                        circlePattern.MinRadius = reader.ReadSingle();
                        circlePattern.DeltaRadius = reader.ReadSingle();
                        int flag = reader.ReadInt32();
                        if (flag == 1)
                        {
                            circlePattern.UsePointRadiusAsMaxRadius = true;
                        }
                        else
                        {
                            circlePattern.UsePointRadiusAsMaxRadius = false;
                        }
                        // MaxRadius is stored even when UsePointRadiusAsMaxRadius is set.
                        circlePattern.MaxRadius = reader.ReadSingle();
                        circlePattern.RevsPerCircle = reader.ReadSingle();
                        flag = reader.ReadInt32();
                        if (flag == 1)
                        {
                            circlePattern.IsClockwise = true;
                        }
                        else
                        {
                            circlePattern.IsClockwise = false;
                        }
                        flag = reader.ReadInt32();
                        if (flag == 1)
                        {
                            circlePattern.IsConcentricCirclesEnabled = true;
                        }
                        else
                        {
                            circlePattern.IsConcentricCirclesEnabled = false;
                        }
                        circlePattern.LaserParameters = new LaserParameters();
                        circlePattern.LaserParameters = CommnadSerializationHelper.DeserializeLaserParameters(reader, version);
                        patterns.Add(circlePattern);
                        break;
                    // Unlike the circle pattern, the spiral stores its three switches as one-byte
                    // booleans.
                    case DrillPatternType.SpiralShape:
                        SpiralDrillShapePattern spiralDrillShapePattern = new SpiralDrillShapePattern();
                        spiralDrillShapePattern.Pitch = reader.ReadSingle();
                        spiralDrillShapePattern.InnerRadius = reader.ReadSingle();
                        spiralDrillShapePattern.OuterRadius = reader.ReadSingle();
                        spiralDrillShapePattern.InnerRotations = reader.ReadSingle();
                        spiralDrillShapePattern.OuterRotations = reader.ReadSingle();
                        spiralDrillShapePattern.Clockwise = reader.ReadBoolean();
                        spiralDrillShapePattern.Outwards = reader.ReadBoolean();
                        spiralDrillShapePattern.ReturnToStart = reader.ReadBoolean();
                        spiralDrillShapePattern.Angle = reader.ReadSingle();
                        spiralDrillShapePattern.LaserParameters = new LaserParameters();
                        spiralDrillShapePattern.LaserParameters = CommnadSerializationHelper.DeserializeLaserParameters(reader, version);
                        patterns.Add(spiralDrillShapePattern);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the newest layout and takes no version argument. Both lists must be non-null, so
        /// a command made with the parameterless constructor needs Deserialize first. Each
        /// pattern's PatternType both starts its record and picks the fields written after it. A
        /// pattern whose type has no case here contributes only its type code.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write((int)PatternExecutionMode);
            writer.Write(drillPoints.Count);
            foreach (DrillPoint drillPoint in drillPoints)
            {
                writer.Write(drillPoint.X);
                writer.Write(drillPoint.Y);
                writer.Write(drillPoint.Z);
                writer.Write(drillPoint.Radius);
            }
            writer.Write(patterns.Count);
            foreach (DrillPattern pattern in patterns)
            {
                // The as casts below depend on PatternType matching the object's class. This code
                // is also what Deserialize uses to choose the class to build.
                writer.Write((int)pattern.PatternType);
                switch (pattern.PatternType)
                {
                    case DrillPatternType.JumpAndDrill:
                        JumpAndDrillShapePattern flexDrillPattern = pattern as JumpAndDrillShapePattern;
                        writer.Write(flexDrillPattern.LaserModulationDelay);
                        writer.Write(flexDrillPattern.LaserPulseSkew);
                        writer.Write(flexDrillPattern.LaserOffLag);
                        writer.Write(flexDrillPattern.PulseWidth1);
                        writer.Write(flexDrillPattern.PulseWidth2);
                        // The flag is always written. The count is the list size only when burst
                        // mode is on and a list exists; otherwise it is 0, and a reader at 25.05
                        // or later gets an empty burst list. For example, two pulses with burst
                        // mode on are written as true, then 2, then 2 × 12 bytes.
                        writer.Write(flexDrillPattern.UsePulseBurstMode);
                        if (flexDrillPattern.UsePulseBurstMode && flexDrillPattern.DrillPulseList != null)
                        {
                            writer.Write(flexDrillPattern.DrillPulseList.Count);
                            foreach (var drillPulse in flexDrillPattern.DrillPulseList)
                            {
                                writer.Write(drillPulse.PulseOnTime);
                                writer.Write(drillPulse.PulseOffTime);
                                writer.Write(drillPulse.PulseIterations);
                            }
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        break;
                    case DrillPatternType.PointAndShoot:
                        PointAndShootDrillShapePattern pointAndShootDrillShapePattern = pattern as PointAndShootDrillShapePattern;
                        writer.Write(pointAndShootDrillShapePattern.LaserOnTime);
                        CommnadSerializationHelper.SerializeLaserParameters(pointAndShootDrillShapePattern.LaserParameters, writer);
                        // Same flag and count rule as JumpAndDrill. Readers use these bytes only
                        // at version 40.01 or later.
                        writer.Write(pointAndShootDrillShapePattern.UsePulseBurstMode);
                        if (pointAndShootDrillShapePattern.UsePulseBurstMode && pointAndShootDrillShapePattern.DrillPulseList != null)
                        {
                            writer.Write(pointAndShootDrillShapePattern.DrillPulseList.Count);
                            foreach (var drillPulse in pointAndShootDrillShapePattern.DrillPulseList)
                            {
                                writer.Write(drillPulse.PulseOnTime);
                                writer.Write(drillPulse.PulseOffTime);
                                writer.Write(drillPulse.PulseIterations);
                            }
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        break;
                    case DrillPatternType.CircleShape:
                        CircleDrillShapePattern circlePattern = pattern as CircleDrillShapePattern;
                        writer.Write(circlePattern.MinRadius);
                        writer.Write(circlePattern.DeltaRadius);
                        // Booleans are written as Int32 values 1 or 0 to match the four-byte flags
                        // that Deserialize reads.
                        if (circlePattern.UsePointRadiusAsMaxRadius == true)
                        {
                            writer.Write(1);
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        writer.Write(circlePattern.MaxRadius);
                        writer.Write(circlePattern.RevsPerCircle);
                        if (circlePattern.IsClockwise == true)
                        {
                            writer.Write(1);
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        if (circlePattern.IsConcentricCirclesEnabled == true)
                        {
                            writer.Write(1);
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        CommnadSerializationHelper.SerializeLaserParameters(circlePattern.LaserParameters, writer);
                        break;
                    case DrillPatternType.SpiralShape:
                        SpiralDrillShapePattern spiralDrillShapePattern = pattern as SpiralDrillShapePattern;
                        writer.Write(spiralDrillShapePattern.Pitch);
                        writer.Write(spiralDrillShapePattern.InnerRadius);
                        writer.Write(spiralDrillShapePattern.OuterRadius);
                        writer.Write(spiralDrillShapePattern.InnerRotations);
                        writer.Write(spiralDrillShapePattern.OuterRotations);
                        writer.Write(spiralDrillShapePattern.Clockwise);
                        writer.Write(spiralDrillShapePattern.Outwards);
                        writer.Write(spiralDrillShapePattern.ReturnToStart);
                        writer.Write(spiralDrillShapePattern.Angle);
                        CommnadSerializationHelper.SerializeLaserParameters(spiralDrillShapePattern.LaserParameters, writer);
                        break;
                }
            }
        }

        /// <summary>
        /// Holds whatever IList the caller passed in; Deserialize replaces it with a new List.
        /// </summary>
        private IList<DrillPoint> drillPoints;
        private DrillPatternExecuteMode patternExecutionMode;
        private IList<DrillPattern> patterns;
    }
}
