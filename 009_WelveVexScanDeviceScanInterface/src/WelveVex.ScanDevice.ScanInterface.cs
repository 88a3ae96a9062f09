/*
 * Defines data types for a scan device interface: a list of correction coefficients read from and
 * written to XML "An" elements, event arguments for an interlock notification, and LaserVariable,
 * a set of laser marking settings. LaserVariable can be filled from LaserParameters, rescaled in
 * place when its distance, angle or time unit is changed, and written to or read from a binary
 * stream. The binary writer always emits the full field set, while the reader takes a version
 * number to decide which later fields are present, so the field order in Serialize and Deserialize
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface
{
	#region CorrectionTableCoefficients

	/// <summary>
	/// Class handles a complete array of CorrectionTableCoefficient classes.
	/// </summary>
	public class CorrectionTableCoefficients
	{
		/// <summary>
		/// List of coefficients
		/// </summary>
		private List<Double> coefficientList = new List<Double>();

		/// <summary>
		/// Default constructor
		/// </summary>
		public CorrectionTableCoefficients()
		{
		}

		/// <summary>
		/// Constructor that initializes the class using an xmldocument
		/// </summary>
		/// <param name="xmlCode">xml document with the coefficient data</param>
		public CorrectionTableCoefficients(string xmlCode)
		{
			// The XmlDocument only supplies an element factory; the element built from it is never
			// attached to the document and acts purely as a container for parsing the fragment.
			XmlDocument xmlDoc = new XmlDocument();

			XmlElement coefficient = xmlDoc.CreateElement("Coefficient");
			// Assigning InnerXml parses the text as the element's children, so the fragment may
			// hold several sibling "An" elements; text that is not well-formed throws XmlException
			// and aborts construction.
			coefficient.InnerXml = xmlCode;
			coefficientList = new List<Double>();
			if (coefficient.Name == "Coefficient")
			{
				// Only direct children are visited, in document order; any child not named "An",
				// such as whitespace, comments or other elements, is skipped, and nested "An"
				// elements are not searched.
				foreach (XmlNode sType in coefficient)
				{
					if (sType.Name == "An")
					{
						coefficientList.Add(XmlConvert.ToDouble(sType.InnerText));
					}
				}
			}
		}

		/// <summary>
		/// Serializes the class into an xml file.
		/// </summary>
		/// <param name="xmlDoc">Xml document</param>
		/// <param name="coefficient">Xml element.</param>
		public void Serialize(XmlDocument xmlDoc, XmlElement coefficient)
		{
			// Appends one "An" element per stored value, in list order, to the element the caller
			// passes in; creating that element and attaching it to the document is the caller's
			// job, and an empty list leaves it unchanged.
			foreach (Double item in coefficientList)
			{
				XmlElement sType = xmlDoc.CreateElement("An");
				// Invariant culture keeps '.' as the decimal separator, so 0.25 is written as
				// "0.25" on every machine, which is the form the XML constructor reads back.
				XmlText typeText = xmlDoc.CreateTextNode(item.ToString(CultureInfo.InvariantCulture));
				sType.AppendChild(typeText);
				coefficient.AppendChild(sType);
			}
		}
	}

	#endregion

	#region InterlockEventArgs

	/// <summary>
	/// Defines the arguments for an OnInterlock event.
	/// </summary>
	public class InterlockEventArgs : EventArgs
	{
		/// <summary>
		/// Set only through the constructor and exposed through getters alone, so handlers receive
		/// read-only values stored exactly as passed.
		/// </summary>
		private string deviceUniqueName;
		private string message;
		private string interlockName;

		public string DeviceUniqueName { get { return deviceUniqueName; } }
		public string InterlockName { get { return interlockName; } }
		public string Message { get { return message; } }

		public InterlockEventArgs(string deviceUniqueName, string interlockName, string message)
		{
			this.deviceUniqueName = deviceUniqueName;
			this.interlockName = interlockName;
			this.message = message;
		}

	}
	#endregion

	#region LaserVariable

	/// <summary>
	/// Mutable holder for one set of laser marking settings; its numeric values are meant to be
	/// read in the units named by its DistanceUnit, AngleUnit and TimeUnit properties.
	/// </summary>
	public class LaserVariable
    {
        public string Name { get; set; }
        public int RepeatCount { get; set; }
        public float ModulationFrequency { get; set; }
        public float ChannelTwoDutyCycle { get; set; }
        public float ChannelOneDutyCycle { get; set; }
        public float WobbleOverlapPercentage { get; set; }
        public float WobbleThickness { get; set; }
        public float MarkingPowerPercentage { get; set; }
        public float JumpSpeed { get; set; }
        public float MarkingSpeed { get; set; }
        public int JumpDelay { get; set; }
        public int LaserOnDelay { get; set; }
        public int LaserOffDelay { get; set; }
        public int MarkDelay { get; set; }
        public int PolyDelay { get; set; }
        public float PipelineDelay { get; set; }
        public int PulseWaveform { get; set; }
        public VelocityCompensationMode VelocityCompensationMode { get; set; }
        public float VelocityCompensationLimit { get; set; }
        public float VelocityCompensationAggressiveness { get; set; }
        public float MaxRadialError { get; set; }
        public float BreakAngle { get; set; }
        /// <summary>
        /// The unit properties have private setters: they change only through the constructors,
        /// Deserialize, or the Set...Unit methods, which rescale the values first.
        /// </summary>
        public DistanceUnit DistanceUnit { get; private set; }
        public AngleUnit AngleUnit { get; private set; }
        public TimeUnit TimeUnit { get; private set; }
        /// <summary>
        /// Stays null unless copied from LaserParameters or read by Deserialize; Serialize writes
        /// -1 for the null case.
        /// </summary>
        public WobblePattern WobblePattern { get; private set; }

        /// <summary>
        /// Gets the factor by converting the value 1 from the current unit to the target; for
        /// millimetres to inches it is about 0.03937, so a MarkingSpeed of 254 becomes about 10.
        /// </summary>
        private static void ConvertToUnits(LaserVariable laserVariable, DistanceUnit destinationUnit)
        {
            float scaleFactor = ConvertToUnits(laserVariable.DistanceUnit, destinationUnit, 1);
            ConvertDistanceUnits(laserVariable, scaleFactor);
        }

        private static void ConvertToUnits(LaserVariable laserVariable, AngleUnit angleUnit)
        {
            float scaleFactor = ConvertToUnits(laserVariable.AngleUnit, angleUnit, 1);
            ConvertAngleUnits(laserVariable, scaleFactor);
        }

        private static void ConvertToUnits(LaserVariable laserVariable, TimeUnit timeUnit)
        {
            float scaleFactor = ConvertToUnits(laserVariable.TimeUnit, timeUnit, 1);
            ConvertTimeUnits(laserVariable, scaleFactor);
        }

        /// <summary>
        /// Only these four fields are treated as distances; percentages, frequency, duty cycles and
        /// the delays are left alone.
        /// </summary>
        private static void ConvertDistanceUnits(LaserVariable laserVariable, float scaleFactor)
        {
            laserVariable.JumpSpeed *= scaleFactor;
            laserVariable.MarkingSpeed *= scaleFactor;
            laserVariable.WobbleThickness *= scaleFactor;
            laserVariable.MaxRadialError *= scaleFactor;
        }

        private static void ConvertAngleUnits(LaserVariable laserVariable, float scaleFactor)
        {
            laserVariable.BreakAngle *= scaleFactor;
        }

        private static void ConvertTimeUnits(LaserVariable laserVariable, float scaleFactor)
        {
            // The int delays are truncated toward zero after scaling, so a 250 microsecond
            // JumpDelay converted to seconds gives 0.00025, stored as 0, and converting back
            // yields 0 rather than 250.
            laserVariable.JumpDelay = (int)(laserVariable.JumpDelay * scaleFactor);
            laserVariable.LaserOnDelay = (int)(laserVariable.LaserOnDelay * scaleFactor);
            laserVariable.LaserOffDelay = (int)(laserVariable.LaserOffDelay * scaleFactor);
            laserVariable.MarkDelay = (int)(laserVariable.MarkDelay * scaleFactor);
            laserVariable.PolyDelay = (int)(laserVariable.PolyDelay * scaleFactor);
            // PipelineDelay is a float and keeps its fractional part.
            laserVariable.PipelineDelay = laserVariable.PipelineDelay * scaleFactor;
        }

        /// <summary>
        /// Only the millimetre and inch pair is handled; equal units, or any other pair of
        /// differing values, leave the factor at 1 and return the input unchanged.
        /// </summary>
        private static float ConvertToUnits(DistanceUnit sourceUnit, DistanceUnit destinationUnit, float valueToConvert)
        {
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == DistanceUnit.Inches && sourceUnit == DistanceUnit.Millimeters)
                {
                    scaleFactor = 0.03937008F; //  1/25.4
                }
                else if (destinationUnit == DistanceUnit.Millimeters && sourceUnit == DistanceUnit.Inches)
                {
                    scaleFactor = 25.4F;
                }
            }

            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// Same scheme as the distance overload: degrees and radians convert both ways, and every
        /// other combination returns the value unscaled.
        /// </summary>
        private static float ConvertToUnits(AngleUnit sourceUnit, AngleUnit destinationUnit, float valueToConvert)
        {
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == AngleUnit.Radians && sourceUnit == AngleUnit.Degrees)
                {
                    scaleFactor = 0.017453292F; //  PI/180
                }
                else if (destinationUnit == AngleUnit.Degrees && sourceUnit == AngleUnit.Radians)
                {
                    scaleFactor = 57.29578F; //  180/PI
                }
            }

            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// The two factors are inverses, but 0.000001F is not exact in binary floating point, so a
        /// seconds round trip can differ in the last bits.
        /// </summary>
        private static float ConvertToUnits(TimeUnit sourceUnit, TimeUnit destinationUnit, float valueToConvert)
        {
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == TimeUnit.Microseconds && sourceUnit == TimeUnit.Seconds)
                {
                    scaleFactor = 1000000;
                }
                else if (destinationUnit == TimeUnit.Seconds && sourceUnit == TimeUnit.Microseconds)
                {
                    scaleFactor = 0.000001F;
                }
            }

            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// Besides these explicit defaults, numeric settings start at zero, Name is null and
        /// WobblePattern is null.
        /// </summary>
        public LaserVariable()
        {
            VelocityCompensationMode = VelocityCompensationMode.Disabled;
            VelocityCompensationLimit = 50;
            VelocityCompensationAggressiveness = 3000;

            DistanceUnit = DistanceUnit.Millimeters;
            AngleUnit = AngleUnit.Radians;
            TimeUnit = TimeUnit.Microseconds;
        }

        /// <summary>
        /// Runs the default constructor first, then overwrites every setting, so all defaults are
        /// replaced by the parameters' values.
        /// </summary>
        public LaserVariable(LaserParameters laserParameters) : this()
        {
            Name = laserParameters.Name;
            RepeatCount = laserParameters.RepeatCount;
            ModulationFrequency = laserParameters.ModulationFrequency;
            ChannelTwoDutyCycle = laserParameters.ChannelTwoDutyCycle;
            ChannelOneDutyCycle = laserParameters.ChannelOneDutyCycle;
            WobbleOverlapPercentage = laserParameters.WobbleOverlapPercentage;
            WobbleThickness = laserParameters.WobbleThickness;
            MarkingPowerPercentage = laserParameters.MarkingPowerPercentage;
            JumpSpeed = laserParameters.JumpSpeed;
            MarkingSpeed = laserParameters.MarkingSpeed;
            JumpDelay = laserParameters.JumpDelay;
            LaserOnDelay = laserParameters.LaserOnDelay;
            LaserOffDelay = laserParameters.LaserOffDelay;
            MarkDelay = laserParameters.MarkDelay;
            PolyDelay = laserParameters.PolyDelay;
            PipelineDelay = laserParameters.PipelineDelay;
            PulseWaveform = laserParameters.PulseWaveform;
            VelocityCompensationMode = laserParameters.VelocityCompensationMode;
            VelocityCompensationLimit = laserParameters.VelocityCompensationLimit;
            VelocityCompensationAggressiveness = laserParameters.VelocityCompensationAggressiveness;
            MaxRadialError = laserParameters.MaxRadialError;
            BreakAngle = laserParameters.BreakAngle;

            // Units are copied as they stand without conversion, so the values above keep the
            // meaning they had in the parameters.
            DistanceUnit = laserParameters.DistanceUnit;
            AngleUnit = laserParameters.AngleUnit;
            TimeUnit = laserParameters.TimeUnit;
            WobblePattern = laserParameters.WobblePattern;
        }

        public void SetDistanceUnit(DistanceUnit distanceUnit)
        {
            // Conversion must run before the unit is stored, because it reads the current unit to
            // find the factor; reversing the order would always yield a factor of 1.
            ConvertToUnits(this, distanceUnit);
            DistanceUnit = distanceUnit;
        }

        public void SetAngleUnit(AngleUnit angleUnit)
        {
            ConvertToUnits(this, angleUnit);
            AngleUnit = angleUnit;
        }

        public void SetTimeUnit(TimeUnit timeUnit)
        {
            ConvertToUnits(this, timeUnit);
            TimeUnit = timeUnit;
        }

        /// <summary>
        /// Writes a fixed binary layout whose order Deserialize mirrors; PipelineDelay is always
        /// written as a float, which the reader expects only for version 40 and later.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(MarkingPowerPercentage);
            writer.Write(MarkingSpeed);
            writer.Write(JumpSpeed);
            writer.Write(JumpDelay);
            writer.Write(LaserOnDelay);
            writer.Write(LaserOffDelay);
            writer.Write(MarkDelay);
            writer.Write(PolyDelay);
            writer.Write(PipelineDelay);
            writer.Write(WobbleOverlapPercentage);
            writer.Write(WobbleThickness);
            writer.Write(ModulationFrequency);
            writer.Write(ChannelOneDutyCycle);
            writer.Write(ChannelTwoDutyCycle);
            writer.Write(PulseWaveform);
            writer.Write(RepeatCount);

            // Encoding.Unicode is UTF-16 little endian, and the prefix counts bytes, not
            // characters: "Ab" is written as length 4 then four bytes, and a null Name as length
            // 0.
            byte[] nameBytes = Encoding.Unicode.GetBytes(Name ?? string.Empty);
            writer.Write(nameBytes.Length);
            writer.Write(nameBytes);

            writer.Write((int)VelocityCompensationMode);
            writer.Write(VelocityCompensationLimit);
            writer.Write(VelocityCompensationAggressiveness);

            writer.Write(MaxRadialError);
            writer.Write(BreakAngle);

            writer.Write((int)DistanceUnit);
            writer.Write((int)AngleUnit);
            writer.Write((int)TimeUnit);

            // Casting to object forces a plain reference test, so any == operator defined for the
            // pattern type is not used here.
            if ((object)WobblePattern != null)
            {
                // Deserialize expects another int after this type value before the pattern data,
                // which this method does not write itself, so it has to come from the pattern's
                // own Serialize.
                writer.Write((int)WobblePattern.WobblePatternType);
                WobblePattern.Serialize(writer);
            }
            else
            {
                // -1 marks the absence of a pattern; Deserialize recognises it and reads nothing
                // further.
                writer.Write(-1);
            }
        }

        /// <summary>
        /// Reads the layout that Serialize writes; fields added in later versions are read only
        /// when version reaches their threshold, otherwise they keep whatever value the object
        /// already holds.
        /// </summary>
        public void Deserialize(BinaryReader reader, float version)
        {
            MarkingPowerPercentage = reader.ReadSingle();
            MarkingSpeed = reader.ReadSingle();
            JumpSpeed = reader.ReadSingle();
            JumpDelay = reader.ReadInt32();
            LaserOnDelay = reader.ReadInt32();
            LaserOffDelay = reader.ReadInt32();
            MarkDelay = reader.ReadInt32();
            PolyDelay = reader.ReadInt32();

            // Versions below 40 stored PipelineDelay as a 4-byte int; reading it as a float there
            // would misread its bits.
            if (version < 40)
            {
                PipelineDelay = reader.ReadInt32();
            }
            // 4.0 changes the type to float instead of int
            else
            {
                PipelineDelay = reader.ReadSingle();
            }

            WobbleOverlapPercentage = reader.ReadSingle();
            WobbleThickness = reader.ReadSingle();
            ModulationFrequency = reader.ReadSingle();
            ChannelOneDutyCycle = reader.ReadSingle();
            ChannelTwoDutyCycle = reader.ReadSingle();
            PulseWaveform = reader.ReadInt32();
            RepeatCount = reader.ReadInt32();

            // A zero length gives an empty name rather than null; otherwise exactly that many
            // bytes are requested, and ReadBytes returns fewer only when the stream ends first.
            int nameBytesLength = reader.ReadInt32();
            if (nameBytesLength == 0)
            {
                Name = string.Empty;
            }
            else
            {
                byte[] nameBytes = reader.ReadBytes(nameBytesLength);
                Name = Encoding.Unicode.GetString(nameBytes);
            }

            // Thresholds are float comparisons, so 20.02F and later include the velocity
            // compensation fields.
            if (version >= 20.02F)
            {
                VelocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
                VelocityCompensationLimit = reader.ReadSingle();
                VelocityCompensationAggressiveness = reader.ReadSingle();
            }

            if (version >= 20.04F)
            {
                MaxRadialError = reader.ReadSingle();
                BreakAngle = reader.ReadSingle();
            }

            if (version >= 30)
            {
                DistanceUnit = (DistanceUnit)reader.ReadInt32();
                AngleUnit = (AngleUnit)reader.ReadInt32();
                TimeUnit = (TimeUnit)reader.ReadInt32();
            }

            // Unit fields arrive from version 30, the wobble pattern from 40.03; a stored -1
            // leaves WobblePattern as it was.
            if (version >= 40.03f)
            {
                int patternTypeInt = reader.ReadInt32();

                if (patternTypeInt != -1)
                {
                    WobblePatternType wobblePatternType = (WobblePatternType)patternTypeInt;

                    switch (wobblePatternType)
                    {
                        case WobblePatternType.Circular:
                            // The extra int chooses among three circular implementations, 0, 1 and
                            // 2; any other value builds no pattern and reads no more data.
                            int circularClassNumber = reader.ReadInt32();

                            if (circularClassNumber == 0)
                            {
                                // Each pattern is built with placeholder zero arguments and then
                                // filled by its own Deserialize from the stream.
                                WobblePattern = new ConstantFluenceCircularWobblePattern(0, 0);
                                WobblePattern.Deserialize(reader, version);
                            }
                            else if (circularClassNumber == 1)
                            {
                                WobblePattern = new ConstantOverlapCircularWobblePattern(0, 0);
                                WobblePattern.Deserialize(reader, version);
                            }
                            else if (circularClassNumber == 2)
                            {
                                WobblePattern = new ConstantPeriodCircularWobblePattern(0, 0);
                                WobblePattern.Deserialize(reader, version);
                            }

                            break;
                        case WobblePatternType.Lissajous:
                            // This int is read and discarded so the pattern data that follows
                            // starts at the right position.
                            reader.ReadInt32(); // word aligning value

                            WobblePattern = new LissajousWobblePattern(0, 0, 0, 0, 0); 
                            WobblePattern.Deserialize(reader, version);

                            break;
                        case WobblePatternType.Custom:
                            reader.ReadInt32(); // word aligning value

                            // Two 1024-element zero arrays satisfy the constructor before
                            // Deserialize replaces the contents from the stream.
                            float[] zeroArray = new float[1024];
                            float[] baseArray = new float[1024];

                            WobblePattern = new CustomWobblePattern(zeroArray, baseArray, 0, 0);
                            WobblePattern.Deserialize(reader, version);

                            break;
                        // An unrecognised pattern type reads nothing further and leaves
                        // WobblePattern as it was.
                        default:
                            break;
                    }
                }
            }
        }
    }

    #endregion
}
