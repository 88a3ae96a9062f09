using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines a set of scan commands with attributes that are common across all the commands in the set.
    /// </summary>
    public class ScanCommandSet
    {
        #region Member variables

        /// <summary>
        /// The list of commands for the command set.
        /// </summary>
        private IList<ScanCommand> scanCommands;

        /// <summary>
        /// A percentage of the total power that should be applied to the beam when scanning a nested pattern.
        /// </summary>
        private float markingPowerPercentage;

        /// <summary>
        /// The speed at which the laser head should traverse the scan path.
        /// </summary>
        private float markingSpeed;

        /// <summary>
        /// The speed at which the laser head should move between scans.
        /// </summary>
        private float jumpSpeed;

        /// <summary>
        /// The time the laser head should dwell after moving between scans but before the laser is turned on.
        /// </summary>
        private int jumpDelay;

        /// <summary>
        /// The delay between when the laser on signal is sent and the laser actually is enabled.
        /// </summary>
        private int laserOnDelay;

        /// <summary>
        /// The delay between when the laser off signal is sent and the laser actually is turned off.
        /// </summary>
        private int laserOffDelay;

        /// <summary>
        /// The delay the laser head should remain at the scan point before moving to its next location between scan points.
        /// </summary>
        private int markDelay;

        /// <summary>
        /// The delay that should occur between segments for each scan, but not between jumps between scan patterns.
        /// </summary>
        private int polyDelay;

        /// <summary>
        /// Defines the delay between when the command is issued until the command begins execution. This delay occurs at any time the beam is turned back on after having been turned off.
        /// </summary>
        private float pipelineDelay;

        /// <summary>
        /// Defines the number of times the entire pattern should be repeated.
        /// </summary>
        private int repeatCount;

        /// <summary>
        /// Defines the thickness for objects that produce wobbled scan patterns.
        /// </summary>
        private float wobbleThickness;

        /// <summary>
        /// Defines the percentage of pattern overlap for wobbled objects.
        /// </summary>
        private float wobbleOverlapPercentage;

        /// <summary>
        /// A value that determines the percentage of laser on (mark) time for a pulsed laser.
        /// </summary>
        private float modulationFrequency;

        /// <summary>
        /// The duty cycle percentage of channel two for apparatus's with dual channel control.
        /// </summary>
        private float channelTwoDutyCycle;

        /// <summary>
        /// The duty cycle percentage of channel one for apparatus's with pulsed lasers.
        /// </summary>
        private float channelOneDutyCycle;

        /// <summary>
        /// The value that specifies the shape of the laser pulse for apparatus's with pulsed lasers.
        /// </summary>
        private int pulseWaveform;

        /// <summary>
        /// Defines an optional name given to this scan command set. May be written for debugging purposes.
        /// </summary>
        private string variableName;

        /// <summary>
        /// Defines the wobble pattern to create thick and overlapping paths.
        /// </summary>
        private WobblePattern wobblePattern;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of commands for the command set.
        /// </summary>
        public IList<ScanCommand> ScanCommands
        {
            get { return scanCommands; }
        }

        /// <summary>
        /// Gets or sets the wobble pattern for thick lines and overlap.
        /// </summary>
        public WobblePattern WobblePattern
        {
            get { return wobblePattern; }
            set { wobblePattern = value; }
        }

        /// <summary>
        /// Gets or sets the thickness for objects that produce wobbled scan patterns.
        /// </summary>
        public float WobbleThickness
        {
            get { return wobbleThickness; }
            set { wobbleThickness = value; }
        }

        /// <summary>
        /// Gets or sets the percentage of pattern overlap for wobbled objects.
        /// </summary>
        public float WobbleOverlapPercentage
        {
            get { return wobbleOverlapPercentage; }
            set { wobbleOverlapPercentage = value; }
        }

        /// <summary>
        /// Gets or sets the percentage of total power that should be applied to the beam when scanning a nested pattern.
        /// </summary>
        public float MarkingPowerPercentage
        {
            get { return markingPowerPercentage; }
            set { markingPowerPercentage = value; }
        }

        /// <summary>
        /// Gets or sets the speed at which the laser head should traverse the scan path.
        /// </summary>
        public float MarkingSpeed
        {
            get { return markingSpeed; }
            set { markingSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the speed at which the laser head should move between scans.
        /// </summary>
        public float JumpSpeed
        {
            get { return jumpSpeed; }
            set { jumpSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the time the laser head should dwell after moving between scans but before the laser is turned on.
        /// </summary>
        public int JumpDelay
        {
            get { return jumpDelay; }
            set { jumpDelay = value; }
        }

        /// <summary>
        /// Gets or sets the delay between when the laser on signal is sent and the laser actually is enabled.
        /// </summary>
        public int LaserOnDelay
        {
            get { return laserOnDelay; }
            set { laserOnDelay = value; }
        }

        /// <summary>
        /// Gets or sets the delay between when the laser off signal is sent and the laser actually is turned off.
        /// </summary>
        public int LaserOffDelay
        {
            get { return laserOffDelay; }
            set { laserOffDelay = value; }
        }

        /// <summary>
        /// Gets or sets the delay the laser head should remain at the scan point before moving to its next location between scan points.
        /// </summary>
        public int MarkDelay
        {
            get { return markDelay; }
            set { markDelay = value; }
        }

        /// <summary>
        /// Gets or sets the delay that should occur between segments for each scan, but not between jumps between scan patterns.
        /// </summary>
        public int PolyDelay
        {
            get { return polyDelay; }
            set { polyDelay = value; }
        }

        /// <summary>
        /// Gets or sets the delay between when the command is issued until the command begins execution. This delay occurs at any time the beam is turned back on after having been turned off.
        /// </summary>
        public float PipelineDelay
        {
            get { return pipelineDelay; }
            set { pipelineDelay = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines the percentage of laser on (mark) time for a pulsed laser.
        /// </summary>
        public float ModulationFrequency
        {
            get { return modulationFrequency; }
            set { modulationFrequency = value; }
        }

        /// <summary>
        /// Gets or sets the duty cycle percentage of channel two for apparatus's with dual channel control.
        /// </summary>
        public float ChannelTwoDutyCycle
        {
            get { return channelTwoDutyCycle; }
            set { channelTwoDutyCycle = value; }
        }

        /// <summary>
        /// Gets or sets the duty cycle percentage of channel one for apparatus's with pulsed lasers.
        /// </summary>
        public float ChannelOneDutyCycle
        {
            get { return channelOneDutyCycle; }
            set { channelOneDutyCycle = value; }
        }

        /// <summary>
        /// Gets or sets the number of times the entire pattern should be repeated.
        /// </summary>
        public int RepeatCount
        {
            get { return repeatCount; }
            set { repeatCount = value; }
        }

        /// <summary>
        /// Gets or sets the value that specifies the shape of the laser pulse for apparatus's with pulsed lasers.
        /// </summary>
        public int PulseWaveform
        {
            get { return pulseWaveform; }
            set { pulseWaveform = value; }
        }

        /// <summary>
        /// Gets or sets an optional name given to this scan command set. May be written for debugging purposes.
        /// </summary>
        public string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        /// <summary>
        /// Gets or sets the mode to employ for velocity compensation.
        /// </summary>
        public VelocityCompensationMode VelocityCompensationMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the limit/maximum percentage at which motion speeds may be reduced for positional accuracy.
        /// </summary>
        public float VelocityCompensationLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the aggressiveness setting of the velocity compensation algorithm.
        /// </summary>
        public float VelocityCompensationAggressiveness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the constant to adjust aggressiveness for radial errors such as corners or circular features.
        /// </summary>
        public float MaxRadialError
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the angle at which the beam should be turned off while drawing a corner or very sharp curve.
        /// </summary>
        public float BreakAngle
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Add a list of scanning commands to the scan command set.
        /// </summary>
        /// <param name="scanCommandList"> The list of scanning command to add.</param>
        public void AddScanningCommands(IList<ScanCommand> scanCommandList)
        {
            // Commands are appended in the order of the source list; a null list throws before
            // anything is added.
            foreach (ScanCommand scanCommand in scanCommandList)
            {
                scanCommands.Add(scanCommand);
            }
        }

        /// <summary>
        /// Add a scanning command to the scan command set.
        /// </summary>
        /// <param name="scanCommand">The scanning command to add.</param>
        public void AddScanningCommands(ScanCommand scanCommand)
        {
            scanCommands.Add(scanCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanCommandSet"/> class.
        /// </summary>
        public ScanCommandSet()
        {
            // The list starts empty, so AddScanningCommands and Serialize work before anything is
            // loaded, and a set with no commands serializes a count of zero.
            scanCommands = new List<ScanCommand>();
        }

        #region Function

        /// <summary>
        /// Creates a new scan command from the specified command type.
        /// </summary>
        /// <param name="scanCommandType">The type of scan command to create.</param>
        /// <returns>A scan command of the specified type.</returns>
        private static ScanCommand CreateScanCommand(ScanCommandType scanCommandType)
        {
            // Only the types listed here can be read back from a file; a new command type must be
            // added here or Deserialize will skip it.
            switch (scanCommandType)
            {
                case ScanCommandType.DataMatrix:
                    return new DataMatrixBarcodeScanCommand();
                case ScanCommandType.Degree3Bezier:
                    return new Degree3BezierPathScanCommand();
                case ScanCommandType.Dot:
                    return new DotScanCommand();
                case ScanCommandType.LaserDelay:
                    return new DelayScanCommand();
                case ScanCommandType.WaitForIO:
                    return new WaitForIOScanCommand();
                case ScanCommandType.WritePort:
                    return new WritePortScanCommand();
                case ScanCommandType.DynamicArcText:
                    return new DynamicArcTextScanCommand();
                case ScanCommandType.DynamicText:
                    return new DynamicTextScanCommand();
                case ScanCommandType.EllipticalArc:
                    return new EllipticalArcScanCommand();
                case ScanCommandType.Line:
                    return new LineScanCommand();
                case ScanCommandType.LinearBarcode:
                    return new LinearBarcodeScanCommand();
                case ScanCommandType.Polyline:
                    return new PolylineScanCommand();
                case ScanCommandType.RasterImage:
                    return new RasterScanCommand();
                case ScanCommandType.QRCode:
                    return new QRCodeBarcodeScanCommand();
                case ScanCommandType.Spiral:
                    return new SpiralScanCommand();
                case ScanCommandType.DrillShape:
                    return new DrillShapeScanCommand();
                case ScanCommandType.DynamicRasterImage:
                    return new DynamicRasterImageScanCommand();
                case ScanCommandType.Hatch:
                    return new HatchShapeScanCommand();
                case ScanCommandType.MicroQRCode:
                    return new MicroQRCodeBarcodeScanCommand();
                case ScanCommandType.Pdf417:
                    return new Pdf417BarcodeScanCommand();
                case ScanCommandType.MacroPdf417:
                    return new MacroPdf417BarcodeScanCommand();
                case ScanCommandType.DashLine:
                    return new DashLineScanCommand();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Deserialize the scan command set from the file.
        /// </summary>
        /// <param name="reader">A binary reader to use for deserializing the file.</param>
        /// <param name="version">The version of the file being serialized.</param>
        public void Deserialize(BinaryReader reader, float version)
        {
            // Deserialize and assign general parameters for a scanCommand set.
            this.markingPowerPercentage = reader.ReadSingle();
            // Every field up to the command count is read in exactly the order Serialize writes
            // it, so adding, removing or reordering a field here must be mirrored there or every
            // later value is misread.
            this.markingSpeed = reader.ReadSingle();
            this.jumpSpeed = reader.ReadSingle();
            this.jumpDelay = reader.ReadInt32();
            this.laserOnDelay = reader.ReadInt32();
            this.laserOffDelay = reader.ReadInt32();
            this.markDelay = reader.ReadInt32();
            this.polyDelay = reader.ReadInt32();
            if (version < 40)
            {
                // Files older than version 40 stored the pipeline delay as a 32-bit integer;
                // reading it as a single would take the same four bytes as a float bit pattern and
                // yield a wrong value.
                this.pipelineDelay = reader.ReadInt32();
            }
            else
            {
                // From version 40 onward the pipeline delay is a single, matching the float field
                // that Serialize writes.
                this.pipelineDelay = reader.ReadSingle();
            }
            this.repeatCount = reader.ReadInt32();
            this.wobbleThickness = reader.ReadSingle();
            this.wobbleOverlapPercentage = reader.ReadSingle();
            this.modulationFrequency = reader.ReadSingle();
            this.channelOneDutyCycle = reader.ReadSingle();
            this.channelTwoDutyCycle = reader.ReadSingle();
            this.pulseWaveform = reader.ReadInt32();

            // Deserialize the number of scanCommands.
            Int32 numScanCommands = reader.ReadInt32();

            // The list is replaced rather than cleared, so any commands added before Deserialize
            // are dropped and callers holding the old ScanCommands list keep a stale reference.
            this.scanCommands = new List<ScanCommand>();

            // Deserialize the scan commands.
            for (Int32 i = 0; i < numScanCommands; ++i)
            {
                // Deserialize the scan command type.
                Int32 scanCommandType = reader.ReadInt32();

                // Create the appropriate scan command object based on the type.
                ScanCommand scanCommand = CreateScanCommand((ScanCommandType)scanCommandType);

                // Deserialize the scan command object.
                if (scanCommand != null)
                {
                    // The same file version is passed down so each command can apply its own
                    // version-dependent layout.
                    scanCommand.Deserialize(reader, version);
                    this.scanCommands.Add(scanCommand);
                }
            }

            // The name block exists only from version 20; for older files variableName keeps
            // whatever value it already had.
            if (version >= 20f)
            {
                int len = reader.ReadInt32();
                // A zero or negative length means no name was stored and yields an empty string,
                // never null, so a set saved with a null name reads back as empty.
                if (len > 0)
                {
                    // The length counts bytes, not characters: UTF-16 uses two bytes per
                    // character, so "Ab" is stored as length 4.
                    byte[] strData = reader.ReadBytes(len);
                    variableName = Encoding.Unicode.GetString(strData);
                }
                else
                {
                    variableName = string.Empty;
                }
            }

            // Velocity compensation settings were added at version 20.02 and maximum radial error
            // and break angle at 20.04; for older files these properties keep their current
            // values.
            if (version >= 20.02f)
            {
                // The integer is cast without a range check, so a value outside the enum is kept
                // as an undefined VelocityCompensationMode.
                VelocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
                VelocityCompensationLimit = reader.ReadSingle();
                VelocityCompensationAggressiveness = reader.ReadSingle();
            }

            if (version >= 20.04f)
            {
                MaxRadialError = reader.ReadSingle();
                BreakAngle = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Serialize the scan command set to a binary writer.
        /// </summary>
        /// <param name="writer">A binary writer to use for serializing the scan command set.</param>
        public void Serialize(BinaryWriter writer)
        {
            // Write out the general parameters for the scan command set.
            writer.Write(this.markingPowerPercentage);
            // Serialize always writes the newest layout: the pipeline delay as a single, followed
            // by the name, velocity compensation, radial error and break angle. Its output is
            // therefore meant to be read with a version of at least 40 and 20.04.
            writer.Write(this.markingSpeed);
            writer.Write(this.jumpSpeed);
            writer.Write(this.jumpDelay);
            writer.Write(this.laserOnDelay);
            writer.Write(this.laserOffDelay);
            writer.Write(this.markDelay);
            writer.Write(this.polyDelay);
            // pipelineDelay is a float, so this writes four bytes in single format and not an
            // Int32.
            writer.Write(this.pipelineDelay);
            writer.Write(this.repeatCount);
            writer.Write(this.wobbleThickness);
            writer.Write(this.wobbleOverlapPercentage);
            writer.Write(this.modulationFrequency);
            writer.Write(this.channelOneDutyCycle);
            writer.Write(this.channelTwoDutyCycle);
            writer.Write(this.pulseWaveform);

            // Write out the number of scan command objects in the file.
            writer.Write(this.scanCommands.Count);

            // Write out the scan command objects.
            foreach (ScanCommand scanCommand in this.scanCommands)
            {
                // The type code comes before each command body because Deserialize needs it to
                // choose which class to construct.
                writer.Write((Int32)scanCommand.ScanCommandType);
                scanCommand.Serialize(writer);
            }

            // Store the variable name of the scan command set.
            if (!string.IsNullOrEmpty(variableName))
            {
                // Encoding.Unicode writes UTF-16 little-endian without a byte-order mark, which
                // matches the decoding done in Deserialize.
                byte[] data = Encoding.Unicode.GetBytes(variableName);

                // The byte count, not the character count, is written so that Deserialize can read
                // the string with a single ReadBytes call.
                writer.Write(data.Length);
                writer.Write(data);
            }
            else
            {
                // Null and empty names are both written as length zero, so after a round trip they
                // are indistinguishable.
                writer.Write(0);
            }

            // The mode is stored as its underlying integer, so renumbering the enum members
            // changes how existing files are read.
            writer.Write((int)this.VelocityCompensationMode);
            writer.Write(this.VelocityCompensationLimit);
            writer.Write(this.VelocityCompensationAggressiveness);
            writer.Write(this.MaxRadialError);
            writer.Write(this.BreakAngle);
        }

        #endregion
    }
}
