/*
 * Builds a binary command stream in memory. Each Add method appends one record: a 32-bit command
 * code followed by that command's operands, which BinaryWriter writes little-endian, with floats
 * as 4-byte singles and bools turned into 4-byte 1 or 0 words. Records land in the buffer in
 * exactly the order the Add calls are made, with no header or separator between them. WriteTo
 * copies everything added so far into another writer. Dispose closes the writer and stream that
 * the constructor created, after which Add and WriteTo fail.
 */
using System;
using System.IO;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace Lorderia.Hardware.ScanDevice.Ethernet
{
    internal class WriteOutCalculatedDataClass : IDisposable
    {
        private int _version;
        private BinaryWriter _binWriter;
        private MemoryStream _memStream;

        /// <summary>
        /// Each instance gets its own empty buffer. The ASCII encoding affects only strings and
        /// chars written through the writer, and AddText sidesteps it by encoding UTF-8 bytes
        /// itself.
        /// </summary>
        public WriteOutCalculatedDataClass(int version)
        {
            _version = version;
            _memStream = new MemoryStream();
            _binWriter = new BinaryWriter(_memStream, Encoding.ASCII);
        }

        public int Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Overload resolution picks the code: Add(5) writes 0xD002 then an int, while Add(5f)
        /// writes 0x1120 then a float. Both records are 8 bytes, so passing the wrong numeric type
        /// silently changes the command.
        /// </summary>
        public void Add(float value)
        {
            _binWriter.Write(0x1120);
            _binWriter.Write(value);
        }

        public void Add(int value)
        {
            _binWriter.Write(0xD002);
            _binWriter.Write(value);
        }

        public void AddDelayBlankOn(int value)
        {
            // Like the other single-value adders, this record is 8 bytes: the code word, then the
            // int.
            _binWriter.Write(0xD001);
            _binWriter.Write(value);
        }

        public void AddBeamDiameter(int value)
        {
            _binWriter.Write(0x2104);
            _binWriter.Write(value);
        }

        public void AddBlankingDelay(int value)
        {
            _binWriter.Write(0x1103);
            _binWriter.Write(value);
        }

        public void AddModulationDutyCycle(float modDuty)
        {
            // The record is 12 bytes: the code, a literal 0 word, then the duty cycle as a float.
            // AddPipelineDelay uses the same three-word shape with its own code.
            _binWriter.Write(0x4100);
            _binWriter.Write(0);
            _binWriter.Write(modDuty);
        }

        public void AddModulationPulseAmplitudeChannel0(float amplitude)
        {
            _binWriter.Write(0x1102);
            // Clamps the percentage to 0..100, scales it to 0..255, and rounds with Math.Round's
            // default round-half-to-even. For example, 50 gives 127.5, which rounds to 128; 100
            // gives 255; 150 clamps to 255; and -5 clamps to 0. The result is still written as a
            // 4-byte int, not as a single byte.
            byte percent = (byte)Math.Round((Math.Max(Math.Min(amplitude, 100d), 0) * 255) / 100d);
            _binWriter.Write((int)percent);
        }

        public void AddModulatedDwell(int value)
        {
            _binWriter.Write(0xD003);
            _binWriter.Write(value);
        }

        public void AddPipelineDelay(float pipelinedelay)
        {
            _binWriter.Write(0x4101);
            _binWriter.Write(0);
            _binWriter.Write(pipelinedelay);
        }

        public void AddBeamDiverAmplitude(int p, float q, float r)
        {
            // This is a 16-byte record: the code, the int, then the two floats in argument order.
            _binWriter.Write(0x9116);
            _binWriter.Write(p);
            _binWriter.Write(q);
            _binWriter.Write(r);
        }

        public void AddSaveLasingData(bool value)
        {
            _binWriter.Write(0xD004);
            // The flag is sent as a full 4-byte 1 or 0 rather than the one-byte form BinaryWriter
            // uses for bool, and the other bool operands in this class are converted the same way.
            int val = value ? 1 : 0;
            _binWriter.Write(val);
        }

        public void AddBeamDiverFilter(float fl, float lr, float df)
        {
            _binWriter.Write(0xB000);
            _binWriter.Write(fl);
            _binWriter.Write(lr);
            _binWriter.Write(df);
        }

        public void AddMarkSpeed(int markSpeed)
        {
            _binWriter.Write(0x400C);
            // Shares code 0x400C with AddIO, with the parameter fixed at 0x66, so AddMarkSpeed(s)
            // produces the same bytes as AddIO(0x66, s).
            _binWriter.Write(0x66);
            _binWriter.Write(markSpeed);
        }

        public void AddBeamDiverDelay(float a, float b, float c)
        {
            _binWriter.Write(0xB003);
            _binWriter.Write(a);
            _binWriter.Write(b);
            _binWriter.Write(c);
        }
        
        public void AddPolySmoothLimitAngle(int angle)
        {
            _binWriter.Write(0xD014);
            _binWriter.Write(angle);
        }

        public void AddWaitForExternalIOTrigger(WaitForIOPort port, WaitForIOTriggerPolarity polarity, float delay, float parameterValue)
        {
            _binWriter.Write(0xD015);
            // Port and polarity are narrowed to 2 bytes each, while delay and parameter are cast
            // to int, dropping the fraction toward zero (2.9 becomes 2). The whole record is 16
            // bytes.
            _binWriter.Write((UInt16)port);
            _binWriter.Write((UInt16)polarity);
            _binWriter.Write((Int32)delay);
            _binWriter.Write((Int32)parameterValue);
        }

        public void AddIO(int param, int val)
        {
            _binWriter.Write(0x400C);
            _binWriter.Write(param);
            _binWriter.Write(val);
        }

        public void AddLightEngineParam(int param, int val)
        {
            // After subtracting 0x67, only the inputs 0x67 and 0x68 (now 0 and 1) produce a
            // record. Any other value returns without writing anything, so the call leaves the
            // stream unchanged; for example, 0x68 writes 0x400D, 1, val.
            param = param - 0x67; // reset from ST base value to start from 0
            if (param == 0 || param == 1) // sorry hardcoded here for light engine number (xy scanner is 1)
            {
                _binWriter.Write(0x400D);
                _binWriter.Write(param);
                _binWriter.Write(val);
            }
        }

        public void AddWaitForIO(float lostTime, float resumeTime)
        {
            _binWriter.Write(0x1105);
            // The literal 0xFFFFFFFF is a uint and fills the second word with all ones. The
            // circular wobble record uses the same 0x1105 code but puts a type number in that
            // word.
            _binWriter.Write(0xFFFFFFFF);
            _binWriter.Write(lostTime);
            _binWriter.Write(resumeTime);
        }

        public void AddWobble(CircularWobblePattern wobble)
        {   
            int type = Int32.MinValue;
            float param = float.MinValue;

            // The first matching type test decides the record. Constant fluence gives type 0 and
            // constant overlap gives type 1, both sending OverlapPercentage, while constant period
            // gives type 2 and sends Period.
            if (wobble is ConstantFluenceCircularWobblePattern)
            {
                type = 0;
                param = ((ConstantFluenceCircularWobblePattern)wobble).OverlapPercentage;
            }
            else if (wobble is ConstantOverlapCircularWobblePattern)
            {
                type = 1;
                param = ((ConstantOverlapCircularWobblePattern)wobble).OverlapPercentage;
            }
            else if (wobble is ConstantPeriodCircularWobblePattern)
            {
                type = 2;
                param = ((ConstantPeriodCircularWobblePattern)wobble).Period;
            }

            if (type > float.MinValue)
            {
                // Field order is the code, the type, the pattern thickness, then the parameter
                // chosen above.
                _binWriter.Write(0x1105);
                _binWriter.Write(type);
                _binWriter.Write(wobble.Thickness);
                _binWriter.Write(param);
            }
        }

        public void AddWobble(WobblePattern wobble)
        {
            // A null pattern writes nothing. Otherwise WobblePatternType picks the overload and
            // the object is cast to match, so an object whose class disagrees with its type value
            // throws InvalidCastException. A type value outside the three cases writes nothing.
            if (wobble == null)
            {
                return;
            }
            else
            {
                switch (wobble.WobblePatternType)
                {
                    case WobblePatternType.Circular:
                        AddWobble((CircularWobblePattern)wobble);
                        break;
                    case WobblePatternType.Lissajous:
                        AddWobble((LissajousWobblePattern)wobble);
                        break;
                    case WobblePatternType.Custom:
                        AddWobble((CustomWobblePattern)wobble);
                        break;
                }
            }
        }

        public void AddWobble(CustomWobblePattern wobble)
        {
            _binWriter.Write(0x1107);
            _binWriter.Write(wobble.XFrequency);
            _binWriter.Write(wobble.YFrequency);
            // Writes the two frequencies, then exactly 1024 X values followed by 1024 Y values.
            // Entries past 1024 are left out, and a shorter X or Y makes the indexer throw after
            // part of the record is already in the stream.
            for (int i = 0; i < 1024; i++)
            {
                _binWriter.Write(wobble.X[i]);
            }
            for (int i = 0; i < 1024; i++)
            {
                _binWriter.Write(wobble.Y[i]);
            }

        }

        public void AddWobble(LissajousWobblePattern wobble)
        {
            _binWriter.Write(0x1108);
            _binWriter.Write(wobble.XFrequency);
            _binWriter.Write(wobble.YFrequency);
            _binWriter.Write(wobble.XWidth);
            _binWriter.Write(wobble.YWidth);
            _binWriter.Write(wobble.XPhase);
        }

        public void AddDisableWobble(bool value)
        {
            _binWriter.Write(0x1106);
            _binWriter.Write((value ? 1 : 0));
        }

        internal void AddVelocityCompensation(VelocityCompensationMode velocityCompensationMode, float velocityCompensationAggressiveness, float velocityCompensationLimit)
        {
            _binWriter.Write(0xD00D);
            // The mode enum is sent as its int value, so renumbering the enum changes the bytes
            // the device receives.
            _binWriter.Write((int)velocityCompensationMode);
            _binWriter.Write(velocityCompensationAggressiveness);
            _binWriter.Write(velocityCompensationLimit);
        }

        public void AddLaserDutyCh1(float channel)
        {
            _binWriter.Write(0xD011);
            _binWriter.Write(channel);
        }

        public void AddLaserDutyCh2(float channel)
        {
            _binWriter.Write(0xD012);
            _binWriter.Write(channel);
        }

        public void AddVersionNumber(int number)
        {
            // Writes the number passed in, not the value given to the constructor and returned by
            // Version.
            _binWriter.Write(0x3001);
            _binWriter.Write(number);
        }


        public void AddText(string text)
        {
            _binWriter.Write(0xD007);
            UTF8Encoding utf8 = new UTF8Encoding();
            Byte[] buf = utf8.GetBytes(text);
            // extra is 1 to 4, never 0, so a length already divisible by 4 still gains four zero
            // bytes and the text always ends in at least one zero. For example, "abc" (3 bytes)
            // pads to 4, "abcd" pads to 8, and an empty string becomes four zeros. A null string
            // throws in GetBytes.
            int extra = 4 - (buf.Length % 4);
            Byte[] padded = new Byte[buf.Length + extra];
            buf.CopyTo(padded, 0);
            for (int i = buf.Length; i < buf.Length + extra; i++) padded[i] = 0;
            // The length word counts the padded bytes, not the UTF-8 text, so a reader skips
            // exactly this many bytes to reach the next record.
            _binWriter.Write(padded.Length);
            _binWriter.Write(padded);
        }

        public void AddMaximumJumpSpeed(int jumpSpeed)
        {
            _binWriter.Write(0xD00C);
            _binWriter.Write(jumpSpeed);
        }


        public void WriteTo(BinaryWriter outWriter, Version version)
        {
            // ToArray copies the whole buffer regardless of the stream position and leaves it
            // intact. WriteTo can therefore be repeated, and later Add calls append after what was
            // already copied.
            byte[] binData = _memStream.ToArray();
            outWriter.Write(binData);
        }

        public void Dispose()
        {
            // Nulling each field makes a second Dispose find nothing to close. Closing the
            // BinaryWriter also closes the stream beneath it.
            if (_binWriter != null)
            {
                _binWriter.Close();
                _binWriter = null;
            }

            if (_memStream != null)
            {
                _memStream.Close();
                _memStream = null;
            }

            GC.SuppressFinalize(this);
        }
 
        internal void AddDynamicFocusData(float zscale, float zoffset, float zmin, float zmax, float rangescale, float voltScale, float voltOffset)
        {
            // Seven floats follow the code, making a 32-byte record whose field order must match
            // the reader.
            _binWriter.Write(0xD00E);
            _binWriter.Write(zscale);
            _binWriter.Write(zoffset);
            _binWriter.Write(zmin);
            _binWriter.Write(zmax);
            _binWriter.Write(rangescale);
            _binWriter.Write(voltScale);
            _binWriter.Write(voltOffset);

        }

        internal void AddTransformationMatrix(float xMul, float yMul, float xTrans, bool swap, float zMul, float xVertMul, float xHorMul, float yHorMul, float yVertMul, bool invertX, float imgOffsetX, bool invertY, float imgOffsetY)
        {
            // Thirteen operands follow the code, with the three bools as 1 or 0 words, for a
            // 56-byte record. Swap sits between the X translation and the Z multiplier, and each
            // invert flag comes just before its image offset.
            _binWriter.Write(0xD00F);
            _binWriter.Write(xMul);
            _binWriter.Write(yMul);
            _binWriter.Write(xTrans);
            _binWriter.Write(swap ? 1 : 0);
            _binWriter.Write(zMul);
            _binWriter.Write(xVertMul);
            _binWriter.Write(xHorMul);
            _binWriter.Write(yHorMul);
            _binWriter.Write(yVertMul);
            _binWriter.Write(invertX ? 1 : 0);
            _binWriter.Write(imgOffsetX);
            _binWriter.Write(invertY ? 1 : 0);
            _binWriter.Write(imgOffsetY);

        }

        internal void AddDrillShapeCommand(DrillShapeScanCommand drillShape) 
        {
            // The layout is the code, the execution mode as an int, the pattern count, then each
            // pattern as its type tag plus type-specific fields, and finally the drill point count
            // and the points. A pattern whose type matches none of the four branches contributes
            // only its tag.
            _binWriter.Write(0xD010);
            _binWriter.Write((int)drillShape.PatternExecutionMode);
            _binWriter.Write(drillShape.Patterns.Count);
            for(int j = 0; j < drillShape.Patterns.Count; j++)
            {
                DrillPattern drlPat = drillShape.Patterns[j];
                _binWriter.Write((int)drlPat.PatternType);

                //serialize JumpAndDrillShapePattern
                if (drlPat.PatternType == DrillPatternType.JumpAndDrill)
                {
                    // The as cast returns null when the object is not this class, and the next
                    // line then throws NullReferenceException. PatternType must therefore agree
                    // with the object's class; the same holds in every branch below.
                    JumpAndDrillShapePattern jadDrillPattern = drlPat as JumpAndDrillShapePattern;
                    _binWriter.Write(jadDrillPattern.LaserModulationDelay);
                    _binWriter.Write(jadDrillPattern.LaserPulseSkew);
                    _binWriter.Write(jadDrillPattern.LaserOffLag);
                    _binWriter.Write(jadDrillPattern.PulseWidth1);
                    _binWriter.Write(jadDrillPattern.PulseWidth2);
                    if (jadDrillPattern.UsePulseBurstMode) _binWriter.Write(1);
                    else _binWriter.Write(0);
                    // A null pulse list is written as a count of 0, so the reader finds a count
                    // word either way.
                    if (jadDrillPattern.DrillPulseList != null)
                    {
                        _binWriter.Write(jadDrillPattern.DrillPulseList.Count);
                        foreach (DrillPulse pp in jadDrillPattern.DrillPulseList)
                        {
                            _binWriter.Write(pp.PulseOnTime);
                            _binWriter.Write(pp.PulseOffTime);
                            _binWriter.Write(pp.PulseIterations);
                        }
                    }
                    else
                    {
                        _binWriter.Write(0);
                    }
                }
                //serialize PointAndShootShapePattern
                else if (drlPat.PatternType == DrillPatternType.PointAndShoot)
                {
                    PointAndShootDrillShapePattern pasDrillPattern = drlPat as PointAndShootDrillShapePattern;
                    // Point-and-shoot has three layouts. Burst mode with pulses writes 1, the
                    // count, and each pulse's on time, off time and iterations. Burst mode with a
                    // null or empty list writes 1 and a 0 count, then the laser-on time and the
                    // laser parameter block. Without burst mode it writes 0, then goes straight to
                    // the laser-on time and the parameter block, with no count word.
                    if (pasDrillPattern.UsePulseBurstMode) 
                    { 
                        _binWriter.Write(1);
                        if (pasDrillPattern.DrillPulseList != null)
                        {
                            if (pasDrillPattern.DrillPulseList.Count > 0) 
                            { 
                                _binWriter.Write(pasDrillPattern.DrillPulseList.Count);
                                foreach (DrillPulse pp in pasDrillPattern.DrillPulseList)
                                {
                                    _binWriter.Write(pp.PulseOnTime);
                                    _binWriter.Write(pp.PulseOffTime);
                                    _binWriter.Write(pp.PulseIterations);
                                }
                                // Moves to the next pattern and skips the fallback below, so a
                                // pulse list replaces the laser parameter block rather than coming
                                // before it. Drill points are still written after the loop.
                                continue;
                            }
                        }
                        // This 0 sits in the count position and tells the reader that no pulses
                        // come before the laser-on time.
                        _binWriter.Write(0);
                        _binWriter.Write(pasDrillPattern.LaserOnTime);
                        _binWriter.Write(pasDrillPattern.LaserParameters.BreakAngle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ChannelOneDutyCycle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.JumpDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.JumpSpeed);
                        _binWriter.Write(pasDrillPattern.LaserParameters.LaserOffDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.LaserOnDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkingPowerPercentage);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkingSpeed);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MaxRadialError);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ModulationFrequency);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PipelineDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PolyDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PulseWaveform);
                        _binWriter.Write(pasDrillPattern.LaserParameters.RepeatCount);
                        _binWriter.Write(pasDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                        _binWriter.Write(pasDrillPattern.LaserParameters.VelocityCompensationLimit);
                        _binWriter.Write((int)pasDrillPattern.LaserParameters.VelocityCompensationMode);
                        _binWriter.Write(pasDrillPattern.LaserParameters.WobbleOverlapPercentage);
                        _binWriter.Write(pasDrillPattern.LaserParameters.WobbleThickness);
                    }
                    else
                    {
                        _binWriter.Write(0);
                        _binWriter.Write(pasDrillPattern.LaserOnTime);
                        _binWriter.Write(pasDrillPattern.LaserParameters.BreakAngle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ChannelOneDutyCycle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                        _binWriter.Write(pasDrillPattern.LaserParameters.JumpDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.JumpSpeed);
                        _binWriter.Write(pasDrillPattern.LaserParameters.LaserOffDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.LaserOnDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkingPowerPercentage);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MarkingSpeed);
                        _binWriter.Write(pasDrillPattern.LaserParameters.MaxRadialError);
                        _binWriter.Write(pasDrillPattern.LaserParameters.ModulationFrequency);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PipelineDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PolyDelay);
                        _binWriter.Write(pasDrillPattern.LaserParameters.PulseWaveform);
                        _binWriter.Write(pasDrillPattern.LaserParameters.RepeatCount);
                        _binWriter.Write(pasDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                        _binWriter.Write(pasDrillPattern.LaserParameters.VelocityCompensationLimit);
                        _binWriter.Write((int)pasDrillPattern.LaserParameters.VelocityCompensationMode);
                        _binWriter.Write(pasDrillPattern.LaserParameters.WobbleOverlapPercentage);
                        _binWriter.Write(pasDrillPattern.LaserParameters.WobbleThickness);
                    }
                }
                //serialize CircleShapePattern
                else if (drlPat.PatternType == DrillPatternType.CircleShape)
                {
                    // The circle fields come first, with the three flags as 1 or 0 words. They are
                    // followed by the laser parameter block in the same order as the other
                    // branches.
                    CircleDrillShapePattern circleDrillPattern = drlPat as CircleDrillShapePattern;
                    _binWriter.Write(circleDrillPattern.MinRadius);
                    _binWriter.Write(circleDrillPattern.DeltaRadius);
                    if (circleDrillPattern.UsePointRadiusAsMaxRadius) _binWriter.Write(1);
                    else _binWriter.Write(0);
                    _binWriter.Write(circleDrillPattern.MaxRadius);
                    _binWriter.Write(circleDrillPattern.RevsPerCircle);
                    if (circleDrillPattern.IsClockwise) _binWriter.Write(1);
                    else _binWriter.Write(0);
                    if (circleDrillPattern.IsConcentricCirclesEnabled) _binWriter.Write(1);
                    else _binWriter.Write(0);
                    _binWriter.Write(circleDrillPattern.LaserParameters.BreakAngle);
                    _binWriter.Write(circleDrillPattern.LaserParameters.ChannelOneDutyCycle);
                    _binWriter.Write(circleDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                    _binWriter.Write(circleDrillPattern.LaserParameters.JumpDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.JumpSpeed);
                    _binWriter.Write(circleDrillPattern.LaserParameters.LaserOffDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.LaserOnDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.MarkDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.MarkingPowerPercentage);
                    _binWriter.Write(circleDrillPattern.LaserParameters.MarkingSpeed);
                    _binWriter.Write(circleDrillPattern.LaserParameters.MaxRadialError);
                    _binWriter.Write(circleDrillPattern.LaserParameters.ModulationFrequency);
                    _binWriter.Write(circleDrillPattern.LaserParameters.PipelineDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.PolyDelay);
                    _binWriter.Write(circleDrillPattern.LaserParameters.PulseWaveform);
                    _binWriter.Write(circleDrillPattern.LaserParameters.RepeatCount);
                    _binWriter.Write(circleDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                    _binWriter.Write(circleDrillPattern.LaserParameters.VelocityCompensationLimit);
                    _binWriter.Write((int)circleDrillPattern.LaserParameters.VelocityCompensationMode);
                    _binWriter.Write(circleDrillPattern.LaserParameters.WobbleOverlapPercentage);
                    _binWriter.Write(circleDrillPattern.LaserParameters.WobbleThickness);
                }
                //serialize SpiralShapePattern
                else if (drlPat.PatternType == DrillPatternType.SpiralShape)
                {
                    SpiralDrillShapePattern spiralDrillPattern = drlPat as SpiralDrillShapePattern;
                    // The spiral geometry is written with its three flags as 1 or 0, then the
                    // shared laser parameter block, whose VelocityCompensationMode is cast to int
                    // as in AddVelocityCompensation.
                    _binWriter.Write(spiralDrillPattern.Clockwise ? 1 : 0);
                    _binWriter.Write(spiralDrillPattern.Angle);
                    _binWriter.Write(spiralDrillPattern.InnerRadius);
                    _binWriter.Write(spiralDrillPattern.InnerRotations);
                    _binWriter.Write(spiralDrillPattern.OuterRadius);
                    _binWriter.Write(spiralDrillPattern.OuterRotations);
                    _binWriter.Write(spiralDrillPattern.Outwards ? 1 :0);
                    _binWriter.Write(spiralDrillPattern.Pitch);
                    _binWriter.Write(spiralDrillPattern.ReturnToStart? 1 : 0);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.BreakAngle);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.ChannelOneDutyCycle);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.ChannelTwoDutyCycle);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.JumpDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.JumpSpeed);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.LaserOffDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.LaserOnDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.MarkDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.MarkingPowerPercentage);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.MarkingSpeed);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.MaxRadialError);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.ModulationFrequency);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.PipelineDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.PolyDelay);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.PulseWaveform);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.RepeatCount);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.VelocityCompensationAggressiveness);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.VelocityCompensationLimit);
                    _binWriter.Write((int)spiralDrillPattern.LaserParameters.VelocityCompensationMode);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.WobbleOverlapPercentage);
                    _binWriter.Write(spiralDrillPattern.LaserParameters.WobbleThickness);
                }

            }

            // Drill points follow all the patterns, each contributing X, Y, Z and Radius in that
            // order. A zero count still writes the count word.
            int count = drillShape.DrillPoints.Count;
            _binWriter.Write(count);
            for(var i = 0; i < count; i++) 
            {
                DrillPoint dp = drillShape.DrillPoints[i];
                _binWriter.Write(dp.X);
                _binWriter.Write(dp.Y);
                _binWriter.Write(dp.Z);
                _binWriter.Write(dp.Radius);
            }
        }

        internal void AddGalvoLimitCommand(float limitgalvoA, float limitgalvoB, float maxgalvoA, float maxgalvoB)
        {
            // Four floats follow the code, the limits before the maxima, making a 20-byte record.
            _binWriter.Write(0xD013);
            _binWriter.Write(limitgalvoA);
            _binWriter.Write(limitgalvoB);
            _binWriter.Write(maxgalvoA);
            _binWriter.Write(maxgalvoB);
        }

        internal void AddHatchShapeCommand(HatchShapeScanCommand cmd)
        {
            _binWriter.Write(0xD016);
            // Only the code is written here. The command then writes its own fields into the same
            // writer, so this record's layout is set by HatchShapeScanCommand.Serialize.
            cmd.Serialize(_binWriter);
        }
    }
}
