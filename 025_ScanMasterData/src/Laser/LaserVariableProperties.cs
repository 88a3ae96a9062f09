/*
 * Holds a named set of laser parameters and reads and writes them as a versioned binary record.
 * Serialize stamps LatestVersion first and then writes every field in one fixed order, ending with
 * an optional wobble pattern. Deserialize reads that stamp and uses it to decide which fields
 * exist, how wide they were and which obsolete bytes to skip, so both methods must change
 * together. Clone and the ICloneable member both go through Copy, which copies the base properties
 * and then the variable name.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using System;
using System.IO;

namespace ScanMaster.Data.Laser
{
	[Serializable]
	public class LaserVariableProperties : LaserPropertyBase, ICloneable
	{
		#region Public Properties...

		// If you add an entry here, bump the version!
		public static float LatestVersion { get { return Version4001; } }
		public string VariableName
		{
			get { return variableName; }
			set { variableName = value; }
		}
		#endregion

		#region Public Methods
		// This is used for clipboard operations!
		public LaserVariableProperties Clone()
		{
			// Cloning builds a fresh instance and fills it through Copy, so any field added to
			// Copy is cloned too.
			LaserVariableProperties newLaserProperties = new LaserVariableProperties();

			// Cloning is deep.
			newLaserProperties.Copy(this);

			return newLaserProperties;
		}

		public void Copy(LaserVariableProperties source)
		{
			// Base properties are copied first, then the one field this class adds.
			CopyBaseProperties(source);
			VariableName = source.VariableName;
		}

		public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
		{
			// Write out the current version to the stream.
			writer.Write(LatestVersion);

			writer.Write(Power);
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
			writer.Write(DutyCycleOne);
			writer.Write(DutyCycleTwo);

			writer.Write(PulseWaveform);

			writer.Write(RepeatCount);

			// Added VariableName in version 1.2 without versioning control...
			// To save resources, just check for empty string.
			SerializeHelper.SerializeStringAsBytes(writer, variableName);

			// Added Velocity Compensation properties, version 2.0.
			writer.Write((int)VelocityCompensationMode);
			writer.Write(VelocityCompensationLimit);
			writer.Write(VelocityCompensationAggressiveness);

			// Added in Version 2.01
			writer.Write(MaxRadialError);
			writer.Write(BreakAngle);

			// Version 4.0.1 adds enable wobble bool.
			writer.Write(EnableWobble);
			// Save the wobble pattern.
			if ((object)WobblePattern != null)
			{
				// The type code comes before the pattern's own data so Deserialize can choose
				// which class to build; a circular pattern's own Serialize must begin with its
				// subtype int, which Deserialize reads before handing over.
				writer.Write((int)WobblePattern.WobblePatternType);
				WobblePattern.Serialize(writer);
			}
			else
			{
				// A -1 type code marks a missing pattern, and Deserialize reads nothing further
				// for it.
				writer.Write(-1);
			}
		}

		public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			// Every following read depends on this stamp, e.g. a record stamped 20.01 reads
			// through BreakAngle and then takes the old-file wobble branch.
			float formatVersion = reader.ReadSingle();

			Power = reader.ReadSingle();
			MarkingSpeed = reader.ReadSingle();
			JumpSpeed = reader.ReadSingle();
			JumpDelay = reader.ReadInt32();
			LaserOnDelay = reader.ReadInt32();
			LaserOffDelay = reader.ReadInt32();
			MarkDelay = reader.ReadInt32();
			PolyDelay = reader.ReadInt32();
			// Before 40.00 this value was stored as an int; both forms take four bytes, but they
			// must be read as the type that was written.
			if (formatVersion < Version4000)
			{
				PipelineDelay = reader.ReadInt32();
			}
			else
			{
				PipelineDelay = reader.ReadSingle();
			}
			WobbleOverlapPercentage = reader.ReadSingle();
			WobbleThickness = reader.ReadSingle();

			ModulationFrequency = reader.ReadSingle();
			DutyCycleOne = reader.ReadSingle();
			DutyCycleTwo = reader.ReadSingle();
			if (formatVersion <= Version1000)
			{
				// Records at 10.00 or older stored the waveform as a float; the cast truncates it,
				// e.g. 2.0 becomes 2.
				PulseWaveform = (int)reader.ReadSingle();
			}
			else
			{
				PulseWaveform = reader.ReadInt32();
			}
			RepeatCount = reader.ReadInt32();

			if (formatVersion >= Version1002)
			{
				// Older records leave the variable name unchanged.
				variableName = SerializeHelper.DeserializeStringAsBytes(reader);
			}

			if (formatVersion >= Version2000)
			{
				VelocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
				VelocityCompensationLimit = reader.ReadSingle();
				VelocityCompensationAggressiveness = reader.ReadSingle();
			}

			if (formatVersion >= Version2001)
			{
				MaxRadialError = reader.ReadSingle();
				BreakAngle = reader.ReadSingle();
			}

			// The serial versions after 25 no longer support wobble.
			if (formatVersion < Version2500)
			{
				// Only read empty space anymore
				// Keep file compatibility
				if (formatVersion >= Version2003)
				{
					// Records from 20.02 up to but not including 25.00 carry retired wobble data
					// that is read and discarded to reach later fields: two floats (20.03 and up)
					// or two ints (20.02), then four ints and five floats.
					reader.ReadSingle();
					reader.ReadSingle();
				}
				else if (formatVersion >= Version2002)
				{
					reader.ReadInt32();
					reader.ReadInt32();
				}

				// Differences in reading version 25,
				if (formatVersion >= Version2002)
				{
					// Wobble paramters added in serial version 20.02.
					reader.ReadInt32();
					reader.ReadInt32();
					reader.ReadInt32();
					reader.ReadInt32();
					reader.ReadSingle();
					reader.ReadSingle();
					reader.ReadSingle();
					reader.ReadSingle();
					reader.ReadSingle();
				}
			}

			if (formatVersion >= Version4001)
			{
				EnableWobble = reader.ReadBoolean();
				// Only records stamped 40.01 or later carry the enable flag and a pattern type
				// code.
				int wobblePatternTypeInt = reader.ReadInt32();
				if (wobblePatternTypeInt != -1)
				{
					WobblePatternType type = (WobblePatternType)wobblePatternTypeInt;
					switch (type)
					{
						case WobblePatternType.Circular:
							// An unrecognised subtype or pattern type leaves WobblePattern as it
							// was.
							int subTypeCircular = reader.ReadInt32();
							if (subTypeCircular == (int)CircularWobbleSubType.ConstantFluence)
							{
								// Each pattern is built with zero arguments and then filled by its
								// own Deserialize, which is passed the caller's version rather
								// than the record stamp.
								ConstantFluenceCircularWobblePattern pattern = new ConstantFluenceCircularWobblePattern(0, 0);
								pattern.Deserialize(reader, deserializeVersion);
								WobblePattern = pattern;
							}
							else if (subTypeCircular == (int)CircularWobbleSubType.ConstantOverlap)
							{
								ConstantOverlapCircularWobblePattern pattern = new ConstantOverlapCircularWobblePattern(0, 0);
								pattern.Deserialize(reader, deserializeVersion);
								WobblePattern = pattern;
							}
							else if (subTypeCircular == (int)CircularWobbleSubType.ConstantPeriod)
							{
								ConstantPeriodCircularWobblePattern pattern = new ConstantPeriodCircularWobblePattern(0, 0);
								pattern.Deserialize(reader, deserializeVersion);
								WobblePattern = pattern;
							}
							break;
						case WobblePatternType.Lissajous:
							LissajousWobblePattern lissajousPattern = new LissajousWobblePattern(0, 0, 0, 0, 0);
							lissajousPattern.Deserialize(reader, deserializeVersion);
							WobblePattern = lissajousPattern;
							break;
						case WobblePatternType.Custom:
							// The custom pattern is built with two 1024-element arrays before its
							// Deserialize reads the stored points.
							float[] xPoints = new float[1024];
							float[] yPoints = new float[1024];
							CustomWobblePattern customWobble = new CustomWobblePattern(xPoints, yPoints, 0, 0);
							customWobble.Deserialize(reader, deserializeVersion);
							WobblePattern = customWobble;
							break;
						default:
							break;
					}
				}
			}
			else
			{
				// Older records had no pattern field; a positive thickness becomes an enabled
				// constant-fluence circular pattern built from the thickness and overlap, while a
				// zero thickness leaves the wobble settings unchanged.
				if (WobbleThickness > 0)
				{
					EnableWobble = true;
					WobblePatternType = WobblePatternType.Circular;
					ConstantFluenceCircularWobblePattern circularWobble = new ConstantFluenceCircularWobblePattern(WobbleThickness, WobbleOverlapPercentage);
					WobblePattern = circularWobble;
				}
			}
		}
		#endregion

		#region ICloneable implementation
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		#region Private, readonly types
		/// <summary>
		/// Versions are floats compared by ordering, e.g. 20.03 is at least 20.02 but below 25.00.
		/// </summary>
		private const float Version1000 = 10.00f;
		private const float Version1001 = 10.01f;
		private const float Version1002 = 10.02f;
		private const float Version2000 = 20.00f;
		private const float Version2001 = 20.01f;
		private const float Version2002 = 20.02f;
		private const float Version2003 = 20.03f;
		private const float Version2500 = 25.00f;
		private const float Version4000 = 40.00f;
		private const float Version4001 = 40.01f;
		#endregion

		#region Private fields
		/// <summary>
		/// Backing field for VariableName, written as bytes by SerializeHelper.
		/// </summary>
		private string variableName;
		#endregion
	}
}
