/*
 * Describes a constant-period circular wobble by a thickness, a period and a distance unit, with
 * JSON names and a versioned binary layout. The constructor sets the Type tag, the subtype, the
 * circular pattern type and millimetres. Serialize writes the subtype integer first; Deserialize
 * starts after it, reading the version, the two floats and, for newer streams, the unit name.
 */
using System;
using System.IO;

using Ixtador.Framework;

using Newtonsoft.Json;
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Class representing the ConstantPeriodCircularWobblepattern 
    /// </summary>
    [Serializable]
    public class ConstantPeriodCircularWobblePattern : CircularWobblePattern
    {
        /// <summary>
		/// Period of a Circular Wobble Pattern
		/// </summary>
		[JsonProperty(PropertyName = "period")]
        public float Period { get; set; }


        /// <summary>
        /// Name of the  used Distance Unit. Used during Serialization and Deserialize methods
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        public string DistanceUnitName
        {
            get
            {
                // Returns the enum name; the setter below accepts it when read back.
                return distanceUnit.ToString(); ;
            }
            set
            {

                // A null, empty or unknown name keeps the current unit, so a bad stored value is
                // ignored rather than rejected.
                if (!string.IsNullOrEmpty(value))
                {
                    // Matches the plural name or the enum's own name, so "Inches" and "Inch" both
                    // select inches.
                    if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase) || value.Equals(UnitType.Millimeter.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Millimeter;
                    }
                    else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase) || value.Equals(UnitType.Inch.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Inch;
                    }
                    else if (value.Equals("Centimeters", StringComparison.InvariantCultureIgnoreCase) || value.Equals(UnitType.Centimeter.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Centimeter;
                    }
                }

            }
        }
        /// <summary>
        ///  Class Constructor  
        ///<param name="thickness"> Thickness of a Wobble Pattern</param>
        /// <param name="period"> Period of a Circular Wobble Pattern</param>
        /// </summary>
        public ConstantPeriodCircularWobblePattern(float thickness, float period)
        {
            Thickness = thickness;
            Period = period;
            this.Type = "constantperiod";
            CircularWobbleSubType = CircularWobbleSubType.ConstantPeriod;
            this.WobblePatternType = WobblePatternType.Circular;
            distanceUnit = UnitType.Millimeter;
        }

        /// <summary>
        /// The constructor resets Type and the subtype to the constant-period values before the
        /// unit is copied across.
        /// </summary>
        public override object Clone()
        {
            // The clone keeps the source unit.
            ConstantPeriodCircularWobblePattern clone = new ConstantPeriodCircularWobblePattern(Thickness, Period);
            clone.distanceUnit = distanceUnit;
            return clone;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a source of another subtype; only thickness and
        /// period are copied.
        /// </summary>
        public void Copy(CircularWobblePattern sourceCircularWobble)
        {
            Thickness = ((ConstantPeriodCircularWobblePattern)(sourceCircularWobble)).Thickness;
            Period = ((ConstantPeriodCircularWobblePattern)(sourceCircularWobble)).Period;
        }

        /// <summary>
        /// Field order here is the order Deserialize reads after the subtype int: version,
        /// thickness, period, unit name.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            CircularWobbleSubType temppatternType = CircularWobbleSubType;
            writer.Write((int)temppatternType);
            writer.Write(CurrentVersion);
            writer.Write(Thickness);
            writer.Write(Period);
            writer.Write(DistanceUnitName);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            //Get non File version data
            if (deserializeVersion == 40.01f || deserializeVersion == 40.02f || deserializeVersion == 40.03f)
            {
                // Legacy tags 40.01 to 40.03 carry no embedded version, so thickness comes first;
                // only 40.02 stores the unit string.
                Thickness = reader.ReadSingle();
                Period = reader.ReadSingle();
                if (deserializeVersion == 40.02f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
            else
            {
                // A stream with version 40.04 or later has the unit string after the period; an
                // older stream ends at the period and leaves the unit as it was.
                float fileVersion = reader.ReadSingle();
                Thickness = reader.ReadSingle();
                Period = reader.ReadSingle();
                if ( fileVersion >= 40.04f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
        }
    }
}
