/*
 * Converts a LaserParameters object to and from a flat binary stream. The serializer writes each
 * setting in a fixed order. The deserializer reads that same order into locals, then builds a new
 * object and copies the values in. The stream carries no field tags or lengths, so both methods
 * must change together. The read side takes a version number and, below 25.02, expects the stream
 * to end before the three unit values.
 */
using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
   /// <summary>
   /// The command serialization helper.
   /// </summary>
   public static class CommnadSerializationHelper
   {
      #region Public Static Functions
      /// <summary>
      /// Serialize the laser parameters.
      /// </summary>
      /// <param name="laserParameters"> The laser parameters. </param>
      /// <param name="writer"> The writer. </param>
      public static void SerializeLaserParameters(LaserParameters laserParameters, BinaryWriter writer)
      {
         // The write order here is the stream layout. Each value goes through the
         // BinaryWriter.Write overload for its property type, so changing a property's type or
         // position shifts every later field for the reader.
         writer.Write(laserParameters.MarkingPowerPercentage);
         writer.Write(laserParameters.MarkingSpeed);
         writer.Write(laserParameters.JumpSpeed);
         writer.Write(laserParameters.JumpDelay);
         writer.Write(laserParameters.LaserOnDelay);
         writer.Write(laserParameters.LaserOffDelay);
         writer.Write(laserParameters.MarkDelay);
         writer.Write(laserParameters.PolyDelay);
         writer.Write(laserParameters.PipelineDelay);
         writer.Write(laserParameters.WobbleOverlapPercentage);
         writer.Write(laserParameters.WobbleThickness);
         writer.Write(laserParameters.ModulationFrequency);
         writer.Write(laserParameters.ChannelOneDutyCycle);
         writer.Write(laserParameters.ChannelTwoDutyCycle);
         writer.Write(laserParameters.PulseWaveform);
         writer.Write(laserParameters.RepeatCount);
         // Enums are cast to int so each takes four bytes and matches a ReadInt32 on the read
         // side.
         writer.Write((int)laserParameters.VelocityCompensationMode);
         writer.Write(laserParameters.VelocityCompensationLimit);
         writer.Write(laserParameters.VelocityCompensationAggressiveness);
         writer.Write(laserParameters.MaxRadialError);
         writer.Write(laserParameters.BreakAngle);
         // The unit values are written on every call, so output always has the 25.02-and-later
         // layout. Reading it with a lower version leaves these twelve bytes unconsumed.
         writer.Write((int)laserParameters.DistanceUnit);
         writer.Write((int)laserParameters.AngleUnit);
         writer.Write((int)laserParameters.TimeUnit);
      }

      /// <summary>
      /// Deserialize the laser parameters.
      /// </summary>
      /// <param name="reader"> The reader. </param>
      /// <param name="version"> The version. </param>
      /// <returns> The laser parameters. </returns>
      public static LaserParameters DeserializeLaserParameters(BinaryReader reader, float version)
      {
         // laser parameters
         float markPower = reader.ReadSingle();
         float markingSpeed = reader.ReadSingle();
         float jumpSpeed = reader.ReadSingle();
         // Delays are read as 32-bit integers, like the waveform and repeat count below, while the
         // other numeric settings are read as 32-bit floats.
         int jumpDelay = reader.ReadInt32();
         int laserOnDelay = reader.ReadInt32();
         int laserOffDelay = reader.ReadInt32();
         int markDelay = reader.ReadInt32();
         int polyDelay = reader.ReadInt32();
         int pipelineDelay = reader.ReadInt32();
         float wobbleOverlapPercentage = reader.ReadSingle();
         float wobbleThickness = reader.ReadSingle();
         float modulationFrequency = reader.ReadSingle();
         float channelOneDutyCycle = reader.ReadSingle();
         float channelTwoDutyCycle = reader.ReadSingle();
         int pulseWaveform = reader.ReadInt32();
         int repeatCount = reader.ReadInt32();
         // The cast does not check the value, so an unknown number from the stream is kept as an
         // undefined enum value.
         VelocityCompensationMode velocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
         float velocityCompensationLimit = reader.ReadSingle();
         float velocityCompensationAggressiveness = reader.ReadSingle();
         float maxRadialError = reader.ReadSingle();
         // After this read the fixed part is complete: 21 four-byte values, 84 bytes in all, or 96
         // once the three unit integers follow.
         float breakAngle = reader.ReadSingle();

         // Units are saved for canopus start with version 25.02
         int distanceUnit = 0;
         // These zero defaults only keep the locals assigned. With a version below 25.02 the
         // default constructor is used and they are ignored.
         int angleUnit = 0;
         int timeUnit = 0;
         // For example, version 25.01 reads nothing more and yields default units, while 25.02
         // reads three more integers.
         if (version >= 25.02f)
         {
            // The stored distance, angle and time units are read here and applied to the returned
            // parameters below.
            distanceUnit = reader.ReadInt32();
            angleUnit = reader.ReadInt32();
            timeUnit = reader.ReadInt32();
         }

         // Units go to the constructor, so the object can only be created after every value has
         // been read from the stream.
         LaserParameters laserParameters = version >= 25.02f
            ? new LaserParameters((DistanceUnit)distanceUnit, (AngleUnit)angleUnit, (TimeUnit)timeUnit)
            : new LaserParameters();
         if (laserParameters != null)
         {
            // Settings other than units are applied through property setters after construction,
            // in the same order they were read.
            laserParameters.MarkingPowerPercentage = markPower;
            laserParameters.MarkingSpeed = markingSpeed;
            laserParameters.JumpSpeed = jumpSpeed;
            laserParameters.JumpDelay = jumpDelay;
            laserParameters.LaserOnDelay = laserOnDelay;
            laserParameters.LaserOffDelay = laserOffDelay;
            laserParameters.MarkDelay = markDelay;
            laserParameters.PolyDelay = polyDelay;
            laserParameters.PipelineDelay = pipelineDelay;
            laserParameters.WobbleOverlapPercentage = wobbleOverlapPercentage;
            laserParameters.WobbleThickness = wobbleThickness;
            laserParameters.ModulationFrequency = modulationFrequency;
            laserParameters.ChannelOneDutyCycle = channelOneDutyCycle;
            laserParameters.ChannelTwoDutyCycle = channelTwoDutyCycle;
            laserParameters.PulseWaveform = pulseWaveform;
            laserParameters.RepeatCount = repeatCount;
            laserParameters.VelocityCompensationMode = velocityCompensationMode;
            laserParameters.VelocityCompensationLimit = velocityCompensationLimit;
            laserParameters.VelocityCompensationAggressiveness = velocityCompensationAggressiveness;
            laserParameters.MaxRadialError = maxRadialError;
            laserParameters.BreakAngle = breakAngle;
         }

         // The units are assigned from the stream for version 25.02 and later, so a round trip
         // preserves DistanceUnit, AngleUnit and TimeUnit.
         return laserParameters;
      }
      #endregion
   }
}
