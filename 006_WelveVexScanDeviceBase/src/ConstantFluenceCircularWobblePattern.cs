using System;
using System.IO;

using Ixtador.Framework;

using Newtonsoft.Json;
namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Class representing the ConstantFluenceCircularWobblepattern 
    /// </summary>
	 [Serializable]
	 public class ConstantFluenceCircularWobblePattern : CircularWobblePattern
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
            // Writes the enum name; the setter below accepts both the enum name and the plural name.
            get
            {
                return distanceUnit.ToString(); ;
            }
            set
            {

                // Unrecognised or empty names keep the unit the constructor set, millimetres.
                if (!string.IsNullOrEmpty(value))
                {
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
        ///<summary>
        ///Class Constructor  
		/// <param name="thickness"> Thickness of a Wobble Pattern/CircularWobblePattern</param>
        /// <param name="overlapPercentage"> OverlapPercentage of the circular circular/param>
        ///</summary>
        public ConstantFluenceCircularWobblePattern(float thickness, float overlapPercentage)
        {
            Thickness = thickness;
            OverlapPercentage = overlapPercentage;
            this.Type = "constantfluence";
            CircularWobbleSubType = CircularWobbleSubType.ConstantFluence;
            this.WobblePatternType = WobblePatternType.Circular;
            // New instances always start in millimetres, whatever thickness value is passed in.
            distanceUnit = UnitType.Millimeter;
        }

        public override object Clone()
        {
            // The distance unit is carried over, as in the other subtypes' clones.
            return new ConstantFluenceCircularWobblePattern(Thickness, OverlapPercentage) { distanceUnit=this.distanceUnit };
        }

        public void Copy(CircularWobblePattern sourceCircularWobble)
        {
            // The cast throws InvalidCastException when the source is a different circular
            // subtype.
            Thickness = ((ConstantFluenceCircularWobblePattern)(sourceCircularWobble)).Thickness;
            OverlapPercentage = ((ConstantFluenceCircularWobblePattern)(sourceCircularWobble)).OverlapPercentage;
            this.distanceUnit = ((ConstantFluenceCircularWobblePattern)(sourceCircularWobble)).distanceUnit;
        }

        public override void Serialize(BinaryWriter writer)
        {
            CircularWobbleSubType temppatternType = CircularWobbleSubType;
            // The subtype integer is written first so a reader can choose the concrete class
            // before calling Deserialize, which does not read it back.
            writer.Write((int)temppatternType);
            // The write order must match the else branch of Deserialize: version, thickness,
            // overlap, unit name.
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
                Thickness = reader.ReadSingle();
                OverlapPercentage = reader.ReadSingle();
                if (deserializeVersion == 40.02f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
            else
            {
                // Later formats hold their own version, read before the data, that decides whether
                // the unit string follows.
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
