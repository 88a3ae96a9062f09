/*
 * Holds a table-driven wobble made of two 1024-sample float tables for X and Y, their frequencies,
 * optional control-point arrays and the distance unit inherited from WobblePattern. The X and Y
 * setters enforce the 1024 length, and the constructors, Clone, Copy and Deserialize all assign
 * the tables through those setters. Serialize and Deserialize share one binary layout that begins
 * with the version float, while the JSON attributes define the recipe-file form that WobbleUtil
 * reads and writes. ConvertToUnits rescales every control point and table value in place and then
 * updates the unit, whereas SetDistanceUnits only relabels the unit.
 */
using System;
using System.IO;
using Ixtador.Framework;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines a custom wobble pattern.
    /// </summary>
    [Serializable]
    public class CustomWobblePattern : WobblePattern
    {
        [JsonProperty("x_frequency")]
		public virtual float XFrequency { get; set; } = 1.0f;

		[JsonProperty("y_frequency")]
		public virtual float YFrequency { get; set; } = 1.0f;

        /// <summary>
        /// Backing stores for the tables. Once the X and Y setters have accepted an array, each one
        /// holds exactly 1024 entries.
        /// </summary>
        private float[] _x;
        private float[] _y;
        /// <summary>
        /// Control point arrays stay null until they are assigned, and Serialize and ConvertToUnits
        /// handle null as having no control points.
        /// </summary>
        private double[] cpointXVals;
        private double[] cpointYVals;

        /// <summary>
        /// Allocates zero-filled 1024-entry tables so that X and Y are never null. Type is not set
        /// here, unlike in the public constructor.
        /// </summary>
        protected CustomWobblePattern()
        {
            X = new float[1024];
            Y = new float[1024];
            WobblePatternType = WobblePatternType.Custom;
            this.distanceUnit = UnitType.Millimeter;
        }

        public CustomWobblePattern(float[] x, float[] y, float xFrequency, float yFrequency)
        {
            // The caller's arrays are stored by reference, so a later ConvertToUnits scales the
            // caller's arrays as well.
            X = x;
            Y = y;
            XFrequency = xFrequency;
            YFrequency = yFrequency;
            WobblePatternType = WobblePatternType.Custom;
			// WobbleUtil selects this class when the recipe JSON text contains this string.
			Type = "customwobble";
			this.distanceUnit = UnitType.Millimeter;
		}

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The constructor briefly takes this instance's arrays. The assignments to X and Y
            // below replace them with copies, so the clone shares no arrays with the source.
            CustomWobblePattern wobble = new CustomWobblePattern(this.X, this.Y, this.XFrequency, this.YFrequency);
            if (this.CPointXVals != null)
            {
                wobble.CPointXVals = (double[])this.CPointXVals.Clone();
            }

            if (this.CPointYVals != null)
            {
                wobble.CPointYVals = (double[])this.CPointYVals.Clone();
            }

            wobble.EnableControlPoints = this.EnableControlPoints;

            wobble.X = (float[])this.X.Clone();
            wobble.Y = (float[])this.Y.Clone();
            wobble.distanceUnit = this.distanceUnit;
            return wobble;
        }

        /// <summary>
        /// Copies the source wobble current values to this one.
        /// </summary>
        /// <param name="sourceWobble"></param>
        public void Copy(CustomWobblePattern sourceWobble)
        {
            this.XFrequency = sourceWobble.XFrequency;
            this.YFrequency = sourceWobble.YFrequency;
            this.distanceUnit = sourceWobble.distanceUnit;

            if (sourceWobble.CPointXVals != null)
            {
                // The Y control point array is sized from the X count. When the source has no
                // control points, this instance keeps its own.
                int cPointCount = sourceWobble.CPointXVals.Length;
                this.CPointXVals = new double[cPointCount];
                this.CPointYVals = new double[cPointCount];
                for (int i = 0; i < cPointCount; ++i)
                {
                    this.CPointXVals[i] = sourceWobble.CPointXVals[i];
                    this.CPointYVals[i] = sourceWobble.CPointYVals[i];
                }
            }

            if (sourceWobble.X != null)
            {
                int count = sourceWobble.X.Length;
                // Copying element by element leaves this instance with fresh arrays rather than
                // references into the source.
                this.X = new float[count];
                this.Y = new float[count];
                for (int i = 0; i < count; ++i)
                {
                    this.X[i] = sourceWobble.X[i];
                    this.Y[i] = sourceWobble.Y[i];
                }
            }
        }

        /// <summary>
        /// Gets or sets the X wobble table.
        /// </summary>
        [JsonProperty("x")]
        public virtual float[] X
        {
            get
            {
                return _x;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Every path that sets a table comes through here, so a deserialized count other
                // than 1024 ends in this ArgumentException.
                if (value.Length != 1024)
                {
                    throw new ArgumentException("Length is not valid. Expected length is 1024.", "value");
                }

                _x = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y wobble table.
        /// </summary>
        [JsonProperty("y")]
        public virtual float[] Y
        {
            get
            {
                return _y;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (value.Length != 1024)
                {
                    throw new ArgumentException("Length is not valid. Expected length is 1024.", "value");
                }

                _y = value;
            }
        }

        /// <summary>
        /// Gets or sets list of X values for control control points.
        /// </summary>
        [JsonProperty("cpoint_x_vals")]
        public virtual double[] CPointXVals
        {
            get
            {
                return this.cpointXVals;
            }

            set
            {
                this.cpointXVals = value;
            }
        }

        /// <summary>
        /// Gets or sets list of Y values for control control points.
        /// </summary>
        [JsonProperty("cpoint_y_vals")]
        public virtual double[] CPointYVals
        {
            get
            {
                return this.cpointYVals;
            }

            set
            {
                this.cpointYVals = value;
            }
        }

        [JsonProperty("type")]
		public string Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating we need interpolate curve at control points.
        /// </summary>
        [JsonProperty("enable_control_points")]
		public bool EnableControlPoints { get; set; }

        [JsonProperty("distance_unit_name")]
        public string DistanceUnitName
        {
            get
            {
                // Returns the enum name, for example "Millimeter", which the setter accepts along
                // with the plural form.
                return distanceUnit.ToString();
            }
            set
            {
                // A null, empty or unrecognized name leaves the current unit unchanged. Matching
                // ignores case, so "INCHES" selects Inch.
                if (string.IsNullOrEmpty(value) == false)
                {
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

        /// <summary>
        /// Serializes the state of this object using the provided BinaryWriter.
        /// </summary>
        /// <param name="writer"></param>
        public override void Serialize(BinaryWriter writer)
        {
            // Missing control points are written as a count of zero; when present, both control
            // point arrays must be of equal length.
            writer.Write(CurrentVersion);

            // Layout after the version: two single-precision frequencies, a control point count
            // followed by X,Y double pairs, a sample count followed by X,Y float pairs, and then
            // the unit name. With 5 control points, 1024 samples and "Millimeter", that comes to
            // 16 + 80 + 4 + 8192 + 11 = 8303 bytes.
            writer.Write(XFrequency);
            writer.Write(YFrequency);

            int cPointCount = CPointXVals != null ? CPointXVals.Length : 0;
            writer.Write(cPointCount);
            for (int i = 0; i < cPointCount; ++i)
            {
                writer.Write(CPointXVals[i]);
                writer.Write(CPointYVals[i]);
            }

            // Y is indexed by X's length, which holds because both setters require 1024 entries.
            writer.Write(X.Length);
            for (int i = 0; i < X.Length; ++i)
            {
                writer.Write(X[i]);
                writer.Write(Y[i]);
            }

            writer.Write(DistanceUnitName);
        }

        /// <summary>
        /// Deserializes from the binary reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="deserializeVersion"></param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // These three versions are passed in by the caller, and their data carries no leading
            // version float. Any other value means the stream begins with the version that
            // Serialize wrote.
            if (deserializeVersion == 40.01f || deserializeVersion == 40.02f || deserializeVersion == 40.03f)
            {
                XFrequency = reader.ReadSingle();
                YFrequency = reader.ReadSingle();

                int cPointCount = reader.ReadInt32();
                CPointXVals = new double[cPointCount];
                CPointYVals = new double[cPointCount];
                for (int i = 0; i < cPointCount; ++i)
                {
                    CPointXVals[i] = reader.ReadDouble();
                    CPointYVals[i] = reader.ReadDouble();
                }

                int count = reader.ReadInt32();
                X = new float[count];
                Y = new float[count];
                for (int i = 0; i < count; ++i)
                {
                    X[i] = reader.ReadSingle();
                    Y[i] = reader.ReadSingle();
                }

                // Among the three caller-supplied versions, only data tagged 40.02 includes a unit
                // name, so the others keep the current unit.
                if (deserializeVersion == 40.02f)
                {
                    DistanceUnitName = reader.ReadString();
                }
            }
            else
            {
                // This embedded version decides whether a unit name follows. Serialize writes
                // CurrentVersion here, so its own output always reaches the ReadString below.
                float version = reader.ReadSingle();
                XFrequency = reader.ReadSingle();
                YFrequency = reader.ReadSingle();

                int cPointCount = reader.ReadInt32();
                CPointXVals = new double[cPointCount];
                CPointYVals = new double[cPointCount];
                for (int i = 0; i < cPointCount; ++i)
                {
                    CPointXVals[i] = reader.ReadDouble();
                    CPointYVals[i] = reader.ReadDouble();
                }

                int count = reader.ReadInt32();
                X = new float[count];
                Y = new float[count];
                for (int i = 0; i < count; ++i)
                {
                    X[i] = reader.ReadSingle();
                    Y[i] = reader.ReadSingle();
                }
                
                // An older embedded version ends without a unit string, and the unit set before
                // the call is kept.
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
            // When the units already match, nothing changes. This makes repeated calls with the
            // same target harmless.
            if (this.distanceUnit != targetUnitType)
            {
                // Each supported pair of units gets its own scale factor.
                float conversionFactor = 1.0f;
                // Example: a control point at 0.5 inch that is converted to Millimeter becomes 0.5
                // × 25.4 = 12.7, and the unit becomes Millimeter.
                if ((targetUnitType == UnitType.Millimeter) && (distanceUnit == UnitType.Inch))
                {
                    conversionFactor = 25.4f;
                }
                else if ((targetUnitType == UnitType.Inch) && (distanceUnit == UnitType.Millimeter))
                {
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

                // Control points are scaled only when both arrays exist. The Y array is indexed
                // with the X count.
                if (this.CPointXVals != null && this.CPointYVals != null)
                {
                    int cPointCount = this.CPointXVals.Length;
                    for (int i=0; i<cPointCount; ++i)
                    {
                        this.CPointXVals[i] *= conversionFactor;
                        this.CPointYVals[i] *= conversionFactor;
                    }
                }

                if (this.X != null) 
                {
                    int count = this.X.Length;
                    for (int i = 0; i < count; ++i)
                    {
                        this.X[i] *= conversionFactor;
                        this.Y[i] *= conversionFactor;
                    }
                }

                // The unit is updated last, after scaling, so the next call measures its factor
                // from the new unit.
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
            // Only the label changes and no values are scaled. For example, table values of 2.0
            // read as millimeters become 2.0 inches after SetDistanceUnits(UnitType.Inch), while
            // ConvertToUnits would have turned them into about 0.0787.
            this.distanceUnit = disUnit;
        }
    }
}
