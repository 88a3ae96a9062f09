using System;
using System.IO;
using Ixtador.Framework;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Provides a lissajous wobble pattern.
    /// </summary>
    [Serializable]
    public class LissajousWobblePattern : WobblePattern
    {
		[JsonProperty("x_width")]
		public float XWidth { get; set; }

		[JsonProperty("y_width")]
		public float YWidth { get; set; }

		[JsonProperty("x_frequency")]
		public float XFrequency { get; set; } = 1.0f;

		[JsonProperty("y_frequency")]
		public float YFrequency { get; set; } = 1.0f;

		[JsonProperty("x_phase")]
		public float XPhase { get; set; }

        [JsonProperty("type")]
		public string Type { get; set; }

        [JsonProperty("distance_unit_name")]
        public string DistanceUnitName
        {
            get
            {
                // Returns the enum name, such as "Millimeter", which the setter accepts as well as
                // the plural forms.
                return distanceUnit.ToString();
            }
            set
            {
                // Null, empty or unrecognised names leave the current unit unchanged; matching
                // ignores case.
                if (string.IsNullOrEmpty(value) == false)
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

        /// <summary>
        /// Constructor initializes values to defaults.
        /// </summary>
        public LissajousWobblePattern()
        {
            // This constructor leaves Type null, so a pattern built this way and saved to JSON
            // carries no "lissajous" marker for the file loader to match.
            WobblePatternType = WobblePatternType.Lissajous;
            this.distanceUnit = UnitType.Millimeter;
        }

        public LissajousWobblePattern(float xWidth, float yWidth, float xFrequency, float yFrequency, float xPhase)
        {
            XWidth = xWidth;
            YWidth = yWidth;
            XFrequency = xFrequency;
            YFrequency = yFrequency;
            XPhase = xPhase;
            WobblePatternType = WobblePatternType.Lissajous;
			Type = "lissajous";
			this.distanceUnit = UnitType.Millimeter;
		}

        /// <summary>
        /// Copies the source wobble current values to this one.
        /// </summary>
        /// <param name="sourceWobble"></param>
        public void Copy(LissajousWobblePattern sourceWobble)
        {
            this.XWidth = sourceWobble.XWidth;
            this.YWidth = sourceWobble.YWidth;
            this.XFrequency = sourceWobble.XFrequency;
            this.YFrequency = sourceWobble.YFrequency;
            this.XPhase = sourceWobble.XPhase;
            this.WobblePatternType = sourceWobble.WobblePatternType;
            this.Type = sourceWobble.Type;
            this.distanceUnit = sourceWobble.distanceUnit;
        }

        ///<inheritdoc/>
        public override object Clone()
        {
            // The constructor resets the unit to millimeters, so the source unit is copied
            // afterwards.
            LissajousWobblePattern wobble = new LissajousWobblePattern(XWidth, YWidth, XFrequency, YFrequency, XPhase);
			wobble.distanceUnit = this.distanceUnit;

            return wobble;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // The version float is written first so Deserialize can decide whether the unit name
            // follows; field order below must match the read order exactly.
            writer.Write(CurrentVersion);

            writer.Write(XWidth);
            writer.Write(YWidth);
            writer.Write(XFrequency);
            writer.Write(YFrequency);
            writer.Write(XPhase);
            // Written as the enum name (for example "Millimeter"), which the DistanceUnitName
            // setter also matches when reading it back.
            writer.Write(DistanceUnitName);
        }

        /// <summary>
        /// Deserializes from the binary reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="deserializeVersion"></param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // For these older stream versions the caller already consumed the version, so no
            // version float is read here; only 40.02 carries a unit name.
            if (deserializeVersion == 40.01f || deserializeVersion == 40.02f || deserializeVersion == 40.03f)
            {
                XWidth = reader.ReadSingle();
                YWidth = reader.ReadSingle();
                XFrequency = reader.ReadSingle();
                YFrequency = reader.ReadSingle();
                XPhase = reader.ReadSingle();

                if (deserializeVersion == 40.02f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
            else
            {
                // Newer streams carry their own version ahead of the fields, as written by
                // Serialize.
                float version = reader.ReadSingle();
                XWidth = reader.ReadSingle();
                YWidth = reader.ReadSingle();
                XFrequency = reader.ReadSingle();
                YFrequency = reader.ReadSingle();
                XPhase = reader.ReadSingle();

                // A unit name follows only from 40.04 onward; older streams keep the unit set by
                // the constructor.
                if (version >= this.CurrentVersion)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
        }

        /// <summary>
        /// This is used to convert values in the wobble pattern to the targetUnitType.  
        /// </summary>
        /// <param name="targetUnitType"></param>
        public void ConvertToUnits(UnitType targetUnitType)
        {
            // Converts widths between millimeters, centimeters and inches.
            if (this.distanceUnit != targetUnitType)
            {
                float conversionFactor = 1.0f;
                if ((targetUnitType == UnitType.Millimeter) && (distanceUnit == UnitType.Inch))
                {
                    // Example: 0.5 inch width becomes 0.5 × 25.4 = 12.7 mm.
                    conversionFactor = 25.4f;
                }
                else if ((targetUnitType == UnitType.Inch) && (distanceUnit == UnitType.Millimeter))
                {
                    // 1 / 25.4, so 12.7 mm becomes about 0.5 inch.
                    conversionFactor = 0.03937008f;
                }
                else if ((targetUnitType == UnitType.Millimeter) && (distanceUnit == UnitType.Centimeter))
                {
                    conversionFactor = 10.0f;
                }
                else if ((targetUnitType == UnitType.Centimeter) && (distanceUnit == UnitType.Millimeter))
                {
                    conversionFactor = 0.1f;
                }
                else if ((targetUnitType == UnitType.Centimeter) && (distanceUnit == UnitType.Inch))
                {
                    conversionFactor = 2.54f;
                }
                else if ((targetUnitType == UnitType.Inch) && (distanceUnit == UnitType.Centimeter))
                {
                    conversionFactor = 0.3937008f;
                }

                // Frequencies and phase have no length unit and are left as they are.
                this.XWidth *= conversionFactor;
                this.YWidth *= conversionFactor;

                this.distanceUnit = targetUnitType;
            }
        }

        /// <summary>
        /// This is used to when loading form recpie file to set the distance unit in this wobble pattern.  
        /// Normaly values are loaded as millimeters  we need to load it with unit type set in the recipe.
        /// </summary>
        /// <param name="disUnit"></param>
        public void SetDistanceUnits(UnitType disUnit)
        {
            // Relabels the unit without scaling any value; use ConvertToUnits to rescale.
            this.distanceUnit = disUnit;
        }
    }
}
