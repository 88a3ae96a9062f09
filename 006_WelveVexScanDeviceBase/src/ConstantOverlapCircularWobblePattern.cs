/*
 * Describes a constant-overlap circular wobble by a thickness, an overlap percentage and a
 * distance unit, and round-trips them through JSON and a versioned binary layout. The constructor
 * fixes the Type tag, the subtype and a millimetre unit. Clone and Copy reuse or overwrite those
 * values. Serialize and Deserialize must agree on field order, since Deserialize reads what
 * Serialize writes after its leading subtype integer.
 */
using System;
using System.IO;

using Ixtador.Framework;

using Newtonsoft.Json;
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Class representing the ConstantOverlapCircularWobblePattern 
    /// </summary>
	 [Serializable]
	 public class ConstantOverlapCircularWobblePattern : CircularWobblePattern
    {
        /// <summary>
        /// Overlap of amount of overlap for cross points in Circular Wobble Patterns
        /// </summary>
        [JsonProperty(PropertyName = "overlap_percentage")]
        public float OverlapPercentage { get; set; }


        /// <summary>
        /// Name of the  used Distance Unit. Used during Serialization and Deserialize methods
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        public string DistanceUnitName
        {
            // Returns the enum name, which the setter below also matches.
            get
            {
                return distanceUnit.ToString();
            }
            set
            {

                // A null, empty or unrecognised name leaves the current unit unchanged, so the
                // object keeps whatever unit it already had.
                if (!string.IsNullOrEmpty(value))
                {
                    // Both the plural form and the singular enum name match, so the getter's own
                    // output, such as "Millimeter", reads back to the same unit.
                    if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase) || value.Equals("Millimeter", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Millimeter;
                    }
                    else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase) || value.Equals("Inch", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Inch;
                    }
                    else if (value.Equals("Centimeters", StringComparison.InvariantCultureIgnoreCase) || value.Equals("Centimeter", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Centimeter;
                    }
                }

            }
        }
        ///<summary>
        ///Class Constructor  
		/// <param name="thickness"> Thickness of a constant overlap CircularWobblePattern</param>
        /// <param name="overlapPercentage"> OverlapPercentage of the constant overlap circual wobble pattern</param>
        ///</summary>
        public ConstantOverlapCircularWobblePattern(float thickness, float overlapPercentage)
        {
            Thickness = thickness;
            OverlapPercentage = overlapPercentage;
            this.Type = "constantoverlap";
            CircularWobbleSubType = CircularWobbleSubType.ConstantOverlap;
            this.distanceUnit = UnitType.Millimeter;
        }

        /// <summary>
        /// Going through the constructor gives the clone the constant-overlap Type and subtype
        /// rather than copies of this instance's values.
        /// </summary>
        public override object Clone()
        {
            // The clone keeps the source unit.
            ConstantOverlapCircularWobblePattern clone = new ConstantOverlapCircularWobblePattern(Thickness, OverlapPercentage);
            clone.distanceUnit = distanceUnit;
            return clone;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the source is another circular subtype; only
        /// thickness and overlap are taken from it.
        /// </summary>
        public void Copy(CircularWobblePattern sourceCircularWobble)
        {
            Thickness = ((ConstantOverlapCircularWobblePattern)(sourceCircularWobble)).Thickness;
            OverlapPercentage = ((ConstantOverlapCircularWobblePattern)(sourceCircularWobble)).OverlapPercentage;
        }

        /// <summary>
        /// Writes the subtype as an int, then the version, thickness, overlap percentage and the
        /// unit name string; thickness 0.5 in inches ends with 0.5, the overlap, then "Inch".
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            CircularWobbleSubType temppatternType = CircularWobbleSubType;
            writer.Write((int)temppatternType);
            writer.Write(CurrentVersion);
            writer.Write(Thickness);
            writer.Write(OverlapPercentage);
            writer.Write(DistanceUnitName);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            //Get non File version data
            if (deserializeVersion == 40.01f || deserializeVersion == 40.02f || deserializeVersion == 40.03f)
            {
                // Streams tagged 40.01, 40.02 or 40.03 have no version of their own and begin with
                // the thickness. Only 40.02 adds a unit name, so for the other two the unit keeps
                // its prior value.
                Thickness = reader.ReadSingle();
                OverlapPercentage = reader.ReadSingle();
                if (deserializeVersion == 40.02f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
            else
            {
                // Other streams begin with their own version. The unit string follows the two
                // floats only when that version is 40.04 or higher.
                float fileVersion = reader.ReadSingle();
                Thickness = reader.ReadSingle();
                OverlapPercentage = reader.ReadSingle();
                if (fileVersion >= 40.04f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
        }
    }
}
