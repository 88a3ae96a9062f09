using System;
using System.IO;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// This contains vector parameters
    /// </summary>
    internal class BinaryVectorImage : IDisposable
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id => id;

        /// <summary>
        /// The id
        /// </summary>
        private int id;

        /// <summary>
        /// The binary writer
        /// </summary>
        private BinaryWriter binaryWriter;

        /// <summary>
        /// The stream
        /// </summary>
        private MemoryStream stream;

        #region Vector

        /// <summary>
        /// Sets the pipeline delay.
        /// </summary>
        /// <param name="pipelineDelay">The pipeline delay.</param>
        public void SetPipelineDelay(float pipelineDelay)
        {
            // Each command is a 32-bit opcode followed by its operands. BinaryWriter writes them
            // little-endian. The delay is truncated toward zero, so 2.9 is sent as 2.
            binaryWriter.Write(0x1120); // Set length delays command
            binaryWriter.Write((int)pipelineDelay);
        }

        /// <summary>
        /// Sets the mark delay.
        /// </summary>
        /// <param name="markDelay">The mark delay.</param>
        public void SetMarkDelay(int markDelay)
        {
            // The cast keeps the opcode a 4-byte int, matching the other commands.
            binaryWriter.Write(0xD002); // Set Mark Delay command
            binaryWriter.Write(markDelay);
        }

        /// <summary>
        /// Sets the jump delay.
        /// </summary>
        /// <param name="jumpDelay">The jump delay.</param>
        public void SetJumpDelay(int jumpDelay)
        {
            binaryWriter.Write(0xD001); // Set Jump Delay command
            binaryWriter.Write(jumpDelay);
        }

        /// <summary>
        /// Sets the laser on delay.
        /// </summary>
        /// <param name="laserOnDelay">The laser on delay.</param>
        public void SetLaserOnDelay(int laserOnDelay)
        {
            binaryWriter.Write(0x2104); // Set Laser On Delay command
            binaryWriter.Write(laserOnDelay);
        }

        /// <summary>
        /// Sets the laser off delay.
        /// </summary>
        /// <param name="laserOffDelay">The laser off delay.</param>
        public void SetLaserOffDelay(int laserOffDelay)
        {
            binaryWriter.Write(0x1103); // Set Laser Off Delay command
            binaryWriter.Write(laserOffDelay);
        }

        /// <summary>
        /// Sets the marking speed.
        /// </summary>
        /// <param name="markingSpeed">The marking speed.</param>
        public void SetMarkingSpeed(float markingSpeed)
        {
            // The marking speed is preceded by a zero 32-bit word. The speed itself is sent as a
            // 4-byte float.
            binaryWriter.Write(0x4100); // Set Mark Speed command
            binaryWriter.Write((uint)0);
            binaryWriter.Write(markingSpeed);
        }

        /// <summary>
        /// Power: Sets the power (for backward compatiblity, maps to Marking Power Percentage)
        /// </summary>
        /// <param name="power">The power.</param>
        public void SetPower(float power)
        {
            // Power is clamped to 0..100 percent and scaled to 0..255. For example, 50 gives
            // 127.5, which Math.Round (to even) makes 128. 150 is clamped to 100 and gives 255,
            // and -5 gives 0.
            binaryWriter.Write(0x1102); // Set Power command
            binaryWriter.Write((int)Math.Round(Math.Max(Math.Min(power, 100d), 0d) * 255 / 100));
        }

        /// <summary>
        /// Sets the poly delay.
        /// </summary>
        /// <param name="polyDelay">The poly delay.</param>
        public void SetPolyDelay(int polyDelay)
        {
            binaryWriter.Write(0xD003); // Set Poly Delay command
            binaryWriter.Write(polyDelay);
        }

        /// <summary>
        /// Sets the jump speed.
        /// </summary>
        /// <param name="jumpSpeed">The jump speed.</param>
        public void SetJumpSpeed(float jumpSpeed)
        {
            // The layout matches SetMarkingSpeed: a zero word, then the speed as a float.
            binaryWriter.Write(0x4101); // Set Jump Speed command
            binaryWriter.Write((uint)0);
            binaryWriter.Write(jumpSpeed);
        }


        /// <summary>
        /// Sets the laser pulse.
        /// </summary>
        /// <param name="laserNumber">The laser number.</param>
        /// <param name="modulationFrequency">The modulation frequency.</param>
        /// <param name="dutyCycle">The duty cycle.</param>
        public void SetLaserPulse(int laserNumber, float modulationFrequency, float dutyCycle)
        {
            // The laser number is an int, and frequency and duty cycle are sent as raw floats.
            binaryWriter.Write(0x9116); // Set Laser Pulse command
            binaryWriter.Write(laserNumber);
            binaryWriter.Write(modulationFrequency);
            binaryWriter.Write(dutyCycle);
        }

        /// <summary>
        /// Sets the variable poly delay enabled.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void SetVariablePolyDelayEnabled(bool enabled)
        {
            binaryWriter.Write(0xD004); // Set Variable PolyDelay command
            // Booleans go on the wire as 32-bit 0 or 1, never as a 1-byte bool.
            int iEnable = enabled ? 1 : 0; // have to convert bool to integer 0==false, 1==true
            binaryWriter.Write(iEnable);
        }

        /// <summary>
        /// Jumps the abs.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public void JumpAbs(float x, float y, float z)
        {
            binaryWriter.Write(0xB000); // JumpAbs command
            binaryWriter.Write(x);
            binaryWriter.Write(y);
            binaryWriter.Write(z);
        }

        /// <summary>
        /// Sets the pulse waveform.
        /// </summary>
        /// <param name="pulseWaveform">The pulse waveform.</param>
        public void SetPulseWaveform(int pulseWaveform)
        {
            // This uses the same opcode as SetWriteDigitalIO, with port fixed at 102.
            binaryWriter.Write(0x400C); // Write Port Bits command
            binaryWriter.Write(102); // The port to write bits to (0=Axis0, etc.)
            binaryWriter.Write(pulseWaveform); // Bits to write to selected port number
        }

        /// <summary>
        /// Marks the abs.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public void MarkAbs(float x, float y, float z)
        {
            binaryWriter.Write(0xB003); // MarkAbs command
            binaryWriter.Write(x);
            binaryWriter.Write(y);
            binaryWriter.Write(z);
        }

        /// <summary>
        /// Sets the laser delay.
        /// </summary>
        /// <param name="time">The time.</param>
        public void SetLaserDelay(int time)
        {
            binaryWriter.Write(0xD014); // Set Laser Delay command
            binaryWriter.Write(time);
        }

        /// <summary>
        /// set io delay (wait for IO port)
        /// </summary>
        /// <param name="port"></param>
        /// <param name="triggerPolarity"></param>
        /// <param name="waitTime"></param>
        /// <param name="debounceTime"></param>
        public void SetIODelay(WaitForIOPort port, WaitForIOTriggerPolarity triggerPolarity, float waitTime, float debounceTime)
        {
            binaryWriter.Write(0xD015); // Set IO Delay (wait for IO trigger)
            // Port and polarity are written as two 16-bit values, so together they still fill one
            // 4-byte word. Both times are truncated to whole ints.
            binaryWriter.Write((ushort)port);
            binaryWriter.Write((ushort)triggerPolarity);
            binaryWriter.Write((int)waitTime);
            binaryWriter.Write((int)debounceTime);
        }

        /// <summary>
        /// Sets the digital io port.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <param name="portValue">The port value.</param>
        public void SetWriteDigitalIO(int portNumber, int portValue)
        {
            binaryWriter.Write(0x400C); // Write Port
            binaryWriter.Write(portNumber);
            binaryWriter.Write(portValue);
        }

        /// <summary>
        /// Sets the analog output port (opcode WriteAnalog of the job's opcodes).
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <param name="portValue">The port value.</param>
        public void SetWriteAnalogOut(int portNumber, int portValue)
        {
            binaryWriter.Write(0x400D); // Write Analog Port
            binaryWriter.Write(portNumber);
            binaryWriter.Write(portValue);
        }

        /// <summary>
        /// Sets the wobble.
        /// </summary>
        /// <param name="wobbleThickness">The wobble thickness.</param>
        /// <param name="wobbleOverlapPercentage">The wobble overlap percentage.</param>
        public void SetWobble(float wobbleThickness, float wobbleOverlapPercentage)
        {
            binaryWriter.Write(0x1105); // Set Wobble
            binaryWriter.Write(wobbleThickness);
            binaryWriter.Write(wobbleOverlapPercentage);
        }

        /// <summary>
        /// Enables the wobble.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableWobble(bool enable)
        {
            binaryWriter.Write(0x1106); // Enable Wobble
            // The enable flag is sent as a 32-bit 0 or 1.
            binaryWriter.Write(enable ? 1 : 0);
        }

        /// <summary>
        /// Sets the velocity compensation.
        /// </summary>
        /// <param name="velocityCompensationMode">The velocity compensation mode.</param>
        /// <param name="limit">The limit.</param>
        /// <param name="aggressiveness">The aggressiveness.</param>
        internal void SetVelocityCompensation(VelocityCompensationMode velocityCompensationMode, float limit, float aggressiveness)
        {
            binaryWriter.Write(0xD00D); // Set velocity compensation
            binaryWriter.Write((int)velocityCompensationMode);
            binaryWriter.Write(limit);
            binaryWriter.Write(aggressiveness);
        }

        /// <summary>
        /// Sets the maximum radial error.
        /// </summary>
        /// <param name="maxRadialError">The maximum radial error.</param>
        public void SetMaxRadialError(float maxRadialError)
        {
            binaryWriter.Write(0xD011); // Set Max Radial Error
            binaryWriter.Write(maxRadialError);
        }

        /// <summary>
        /// Sets the break angle.
        /// </summary>
        /// <param name="breakAngle">The break angle.</param>
        public void SetBreakAngle(float breakAngle)
        {
            binaryWriter.Write(0xD012); // Set Break Angle
            binaryWriter.Write(breakAngle);
        }

        /// <summary>
        /// Lasers the on.
        /// </summary>
        /// <param name="durationOfStay">The duration of stay.</param>
        public void LaserOn(int durationOfStay)
        {
            binaryWriter.Write(0x3001); // Laser On command
            binaryWriter.Write(durationOfStay);
        }

        /// <summary>
        /// Sets the laser property variable.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        public void SetLaserPropertyVariable(string variableName)
        {
            binaryWriter.Write(0xD007); // Set Laser Property Variable command

            // The bytes are taken as UTF-8, so a non-ASCII character counts as more than one byte
            // in the length.
            byte[] encodedBytes = new UTF8Encoding().GetBytes(variableName); //variableName has special character ($) that needs to be encoded as UTF8

            // string cannot end up on a undivisible 4 byte boundary since it can crash the FPGA while reading the binary.
            // Let's calculate how many traling bytes to add to make it 32 bit divisible exactly
            int count = 4 - encodedBytes.Length % 4;

            // now add the trailing bytes to the source array now.
            byte[] data = new byte[encodedBytes.Length + count];
            // The padding is always 1 to 4 bytes. A 5-byte name gets 3 zeros (8 total), and a
            // 4-byte name gets 4 zeros (8 total), so the data always ends in at least one zero
            // byte. An empty name becomes four zero bytes.
            encodedBytes.CopyTo(data, 0);
            for (int i = encodedBytes.Length; i < encodedBytes.Length + count; i++)
            {
                data[i] = 0;
            }

            // write length of string followed by string to binary buffer.
            binaryWriter.Write(data.Length);
            // The length prefix counts the padded bytes, not the original string length.
            binaryWriter.Write(data);
        }

        /// <summary>
        /// Adds the required license key.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        public void AddRequiredLicenseKey(int licenseKey)
        {
            binaryWriter.Write(0xD00C);
            binaryWriter.Write(licenseKey);
        }

        #endregion //Vector

        #region BinaryVectorImage

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryVectorImage"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public BinaryVectorImage(int id)
        {
            this.id = id;
            this.stream = new MemoryStream();
            // Every command is appended to this in-memory stream until Serialize copies it out.
            this.binaryWriter = new BinaryWriter(this.stream, Encoding.ASCII);
        }

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="version">The version.</param>
        public void Serialize(BinaryWriter writer, Version version)
        {
            // ToArray copies everything written so far, whatever the stream position. Serialize
            // must run before Dispose, which closes and nulls the stream.
            byte[] array = stream.ToArray();
            writer.Write(array, 0, array.Length);
        }

        #endregion

        /// <summary>
        /// Marks the arc.
        /// </summary>
        /// <param name="centerX">The center x.</param>
        /// <param name="centerY">The center y.</param>
        /// <param name="centerZ">The center z.</param>
        /// <param name="radius">The radius.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        /// <param name="maxSegmentationError">The maximum segmentation error.</param>
        internal void MarkArc(float centerX, float centerY, float centerZ, float radius, float startAngle, 
            float sweepAngle, float maxSegmentationError)
        {
            // The operand order is centre x, y, z, radius, start angle, sweep, then error. It must
            // match the reader's order exactly.
            binaryWriter.Write(0xD00E); // Mark arc
            binaryWriter.Write(centerX);
            binaryWriter.Write(centerY);
            binaryWriter.Write(centerZ);
            binaryWriter.Write(radius);
            binaryWriter.Write(startAngle);
            binaryWriter.Write(sweepAngle);
            binaryWriter.Write(maxSegmentationError);
        }

        /// <summary>
        /// Marks the spiral.
        /// </summary>
        /// <param name="centerX">The center x.</param>
        /// <param name="centerY">The center y.</param>
        /// <param name="centerZ">The center z.</param>
        /// <param name="clockwise">The clockwise.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="innerRadius">The inner radius.</param>
        /// <param name="innerRotations">The inner rotations.</param>
        /// <param name="outerRadius">The outer radius.</param>
        /// <param name="outerRotations">The outer rotations.</param>
        /// <param name="outwards">The outwards.</param>
        /// <param name="pitch">The pitch.</param>
        /// <param name="returnToStart">The return to start.</param>
        /// <param name="maxSegmentationError">The maximum segmentation error.</param>
        internal void MarkSpiral(
            float centerX,
            float centerY,
            float centerZ,
            bool clockwise,
            float angle,
            float innerRadius,
            float innerRotations,
            float outerRadius,
            float outerRotations,
            bool outwards,
            float pitch,
            bool returnToStart,
            float maxSegmentationError)
        {
            binaryWriter.Write(0xD00F); // Mark spiral
            binaryWriter.Write(centerX);
            binaryWriter.Write(centerY);
            binaryWriter.Write(centerZ);
            // The three flags in this command are each 32-bit 0 or 1, written between the float
            // fields.
            binaryWriter.Write(clockwise ? 1 : 0);
            binaryWriter.Write(angle);
            binaryWriter.Write(innerRadius);
            binaryWriter.Write(innerRotations);
            binaryWriter.Write(outerRadius);
            binaryWriter.Write(outerRotations);
            binaryWriter.Write(outwards ? 1 : 0);
            binaryWriter.Write(pitch);
            binaryWriter.Write(returnToStart ? 1 : 0);
            binaryWriter.Write(maxSegmentationError);
        }

        /// <summary>
        /// Marks the drill shape.
        /// </summary>
        /// <param name="drillShapeScanCommand">The drill shape scan command.</param>
        internal void MarkDrillShape(DrillShapeScanCommand drillShapeScanCommand)
        {
            // Set command to 0xD010
            binaryWriter.Write(0xD010); // Mark drill shape
            // The layout is execution mode, pattern count, each pattern, point count, then each
            // point as X, Y, Z, Radius.
            binaryWriter.Write(((int)drillShapeScanCommand.PatternExecutionMode));

            //Serialize the drill patterns

            binaryWriter.Write(drillShapeScanCommand.Patterns.Count);
            for (int i = 0; i < drillShapeScanCommand.Patterns.Count; i++)
            {
                DrillPattern drillPattern = drillShapeScanCommand.Patterns[i];
                // The type tag comes before each pattern body and decides which fields follow.
                binaryWriter.Write((int)drillPattern.PatternType);

                switch (drillPattern.PatternType)
                {
                    case DrillPatternType.PointAndShoot:
                        {
                            // The "as" cast yields null if the tag and the object's class
                            // disagree, and the next access would then throw.
                            PointAndShootDrillShapePattern pointAndShootDrillPattern = drillPattern as PointAndShootDrillShapePattern;

                            binaryWriter.Write(pointAndShootDrillPattern.LaserOnTime);

                            //Serialize ControlledDrillPattern

                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.BreakAngle);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.ChannelOneDutyCycle);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.JumpDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.JumpSpeed);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.LaserOffDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.LaserOnDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.MarkDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.MarkingPowerPercentage);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.MarkingSpeed);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.MaxRadialError);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.ModulationFrequency);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.PipelineDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.PolyDelay);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.PulseWaveform);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.RepeatCount);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.VelocityCompensationLimit);
                            binaryWriter.Write((int)pointAndShootDrillPattern.LaserParameters.VelocityCompensationMode);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.WobbleOverlapPercentage);
                            binaryWriter.Write(pointAndShootDrillPattern.LaserParameters.WobbleThickness);
                        }
                        break;

                    case DrillPatternType.CircleShape:
                        {
                            CircleDrillShapePattern circleDrillPattern = drillPattern as CircleDrillShapePattern;

                            binaryWriter.Write(circleDrillPattern.MinRadius);
                            binaryWriter.Write(circleDrillPattern.DeltaRadius);
                            binaryWriter.Write(circleDrillPattern.UsePointRadiusAsMaxRadius ? 1 : 0);
                            binaryWriter.Write(circleDrillPattern.MaxRadius);
                            binaryWriter.Write(circleDrillPattern.RevsPerCircle);
                            binaryWriter.Write(circleDrillPattern.IsClockwise ? 1 : 0);
                            binaryWriter.Write(circleDrillPattern.IsConcentricCirclesEnabled ? 1 : 0);

                            //Serialize ControlledDrillPattern

                            binaryWriter.Write(circleDrillPattern.LaserParameters.BreakAngle);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.ChannelOneDutyCycle);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.JumpDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.JumpSpeed);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.LaserOffDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.LaserOnDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.MarkDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.MarkingPowerPercentage);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.MarkingSpeed);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.MaxRadialError);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.ModulationFrequency);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.PipelineDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.PolyDelay);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.PulseWaveform);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.RepeatCount);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.VelocityCompensationLimit);
                            binaryWriter.Write((int)circleDrillPattern.LaserParameters.VelocityCompensationMode);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.WobbleOverlapPercentage);
                            binaryWriter.Write(circleDrillPattern.LaserParameters.WobbleThickness);
                        }
                        break;

                    case DrillPatternType.SpiralShape:
                        {
                            SpiralDrillShapePattern spiralDrillPattern = drillPattern as SpiralDrillShapePattern;

                            binaryWriter.Write(spiralDrillPattern.Clockwise ? 1 : 0);
                            binaryWriter.Write(spiralDrillPattern.Angle);
                            binaryWriter.Write(spiralDrillPattern.InnerRadius);
                            binaryWriter.Write(spiralDrillPattern.InnerRotations);
                            binaryWriter.Write(spiralDrillPattern.OuterRadius);
                            binaryWriter.Write(spiralDrillPattern.OuterRotations);
                            binaryWriter.Write(spiralDrillPattern.Outwards ? 1 : 0);
                            binaryWriter.Write(spiralDrillPattern.Pitch);
                            binaryWriter.Write(spiralDrillPattern.ReturnToStart ? 1 : 0);

                            //Serialize ControlledDrillPattern

                            binaryWriter.Write(spiralDrillPattern.LaserParameters.BreakAngle);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.ChannelOneDutyCycle);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.JumpDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.JumpSpeed);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.LaserOffDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.LaserOnDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.MarkDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.MarkingPowerPercentage);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.MarkingSpeed);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.MaxRadialError);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.ModulationFrequency);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.PipelineDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.PolyDelay);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.PulseWaveform);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.RepeatCount);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.VelocityCompensationLimit);
                            binaryWriter.Write((int)spiralDrillPattern.LaserParameters.VelocityCompensationMode);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.WobbleOverlapPercentage);
                            binaryWriter.Write(spiralDrillPattern.LaserParameters.WobbleThickness);
                        }
                        break;

                    case DrillPatternType.JumpAndDrill:
                        {
                            JumpAndDrillShapePattern jumpAndDrillPattern = drillPattern as JumpAndDrillShapePattern;

                            binaryWriter.Write(jumpAndDrillPattern.LaserModulationDelay);
                            binaryWriter.Write(jumpAndDrillPattern.LaserPulseSkew);
                            binaryWriter.Write(jumpAndDrillPattern.LaserOffLag);
                            binaryWriter.Write(jumpAndDrillPattern.PulseWidth1);
                            binaryWriter.Write(jumpAndDrillPattern.PulseWidth2);
                            binaryWriter.Write(jumpAndDrillPattern.UsePulseBurstMode ? 1 : 0);

                            // A null pulse list is sent as a count of zero, so the reader always
                            // finds a count.
                            if (jumpAndDrillPattern.DrillPulseList != null)
                            {
                                binaryWriter.Write(jumpAndDrillPattern.DrillPulseList.Count);

                                foreach (DrillPulse pulse in jumpAndDrillPattern.DrillPulseList)
                                {
                                    binaryWriter.Write(pulse.PulseOnTime);
                                    binaryWriter.Write(pulse.PulseOffTime);
                                    binaryWriter.Write(pulse.PulseIterations);
                                }
                            }
                            else
                            {
                                binaryWriter.Write(0);
                            }
                        }
                        break;
                }
            }

            // Serialize the drill points

            int drillPointCount = drillShapeScanCommand.DrillPoints.Count;
            binaryWriter.Write(drillPointCount);

            for (int i = 0; i < drillPointCount; i++)
            {
                DrillPoint drillPoint = drillShapeScanCommand.DrillPoints[i];
                binaryWriter.Write(drillPoint.X);
                binaryWriter.Write(drillPoint.Y);
                binaryWriter.Write(drillPoint.Z);
                binaryWriter.Write(drillPoint.Radius);
            }
        }

        /// <summary>
        /// Marks the precision circle.
        /// </summary>
        /// <param name="centerX">The center x.</param>
        /// <param name="centerY">The center y.</param>
        /// <param name="centerZ">The center z.</param>
        /// <param name="radius">The radius.</param>
        internal void MarkPrecisionCircle(float centerX, float centerY, float centerZ, float radius)
        {
            binaryWriter.Write(0xD013); // Mark precision circle
            binaryWriter.Write(centerX);
            binaryWriter.Write(centerY);
            binaryWriter.Write(centerZ);
            binaryWriter.Write(radius);
        }

        /// <summary>
        /// Adds the hatch command.
        /// </summary>
        /// <param name="hatchScanCommand">The hatch scan command.</param>
        internal void AddHatchCommand(HatchShapeScanCommand hatchScanCommand)
        {
            binaryWriter.Write(0xD016); // Add hatch command
            // The hatch command writes its own body directly after the opcode.
            hatchScanCommand.Serialize(binaryWriter);
        }

        /// <summary>
        /// After Dispose, any further write or Serialize call hits a null writer or stream.
        /// </summary>
        public void Dispose()
        {
            if (binaryWriter != null)
            {
                binaryWriter.Close();
                binaryWriter = null;
            }
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
