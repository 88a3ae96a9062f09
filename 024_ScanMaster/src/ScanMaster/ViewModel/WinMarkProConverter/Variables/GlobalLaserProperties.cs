/*
 * Collects converted shapes into layers and maps named property/value text pairs onto pen settings
 * and array commands. The layer list and the current layer index are static, so every instance
 * shares them, and each constructor call replaces the list with one fresh LayerLaserProperties and
 * recomputes the index. AddIShape then appends shapes to whichever layer that index selects.
 * SaveProperties is called once per pair and keeps one piece of state between calls, the wobble
 * flag, which decides how a later thickness value is treated.
 */
using A;
using ScanMaster.Internal;

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    public class GlobalLaserProperties
    {
        private const string OffVectorVelocityKey = "OffVectorVelocity";
        private const string PowerKey = "Power";
        private const string VelocityKey = "Velocity";
        private const string PwmFrequencyKey = "PWM Frequency";
        private const string LoopScaleFactorKey = "LoopScaleFactor";
        private const string PlineStartDelayKey = "PlineStartDelay";
        private const string PlineEndDelayKey = "PlineEndDelay";
        private const string IntersegDelayKey = "IntersegDelay";
        private const string OffVectorDelayKey = "OffVectorDelay";
        private const string MarkPassesKey = "MarkPasses";
        private const string WobbleOnKey = "WobbleOn";
        private const string WobbleThicknessKey = "WobbleThickness";
        private const string ObjectLeftPosKey = "ObjectLeftPos";
        private const string ObjectRightPosKey = "ObjectRightPos";
        private const string ObjectTopPosKey = "ObjectTopPos";
        private const string ObjectBottomPosKey = "ObjectBottomPos";
        private const string ObjectNameKey = "ObjectName";
        private const string IntersegBreakAngleKey = "IntersegBreakAngle";

        /// <summary>
        /// Static, so all instances share it; constructing any GlobalLaserProperties replaces it
        /// rather than appending to it.
        /// </summary>
        private static System.Collections.Generic.List<LayerLaserProperties> layers;
        /// <summary>
        /// This initial value only matters until the first constructor runs, which overwrites it.
        /// </summary>
        private static int currentLayerIndex = EncryptedNumbers.GetInt(37959);

        /// <summary>
        /// Set only by the single-shape AddIShape.
        /// </summary>
        private IShape lastShape;
        /// <summary>
        /// Written by the wobble-on key in SaveProperties and read by the thickness key, so it
        /// carries state from one call to the next.
        /// </summary>
        private bool isWobbleOn;

        public GlobalLaserProperties()
        {
            // The index is reset and then offset in two steps. By the time AddIShape runs it must
            // be a valid index into layers, which holds one element after this constructor, or
            // AddIShape throws ArgumentOutOfRangeException.
            currentLayerIndex = EncryptedNumbers.GetInt(37951);
            layers = new System.Collections.Generic.List<LayerLaserProperties>();
            layers.Add(new LayerLaserProperties());
            this.Version = EncryptedStrings.Get(184201);
            this.Name = EncryptedStrings.Get(184208);
            this.Unit = EncryptedStrings.Get(184225);
            currentLayerIndex += EncryptedNumbers.GetInt(37955);
        }

        public string Version { get; set; }

        public string Name { get; set; }

        public string Unit { get; set; }

        public System.Collections.Generic.List<LayerLaserProperties> Layers
        {
            // Returns the live shared list, so callers that add or remove layers change what
            // currentLayerIndex points into.
            get { return layers; }
        }

        public void AddIShape(IShape iShape)
        {
            this.lastShape = iShape;
            layers[currentLayerIndex].AddIShape(iShape);
        }

        /// <summary>
        /// Appends each shape in order to the current layer; unlike the single-shape overload, it
        /// leaves lastShape unchanged.
        /// </summary>
        public void AddIShape(System.Collections.Generic.IEnumerable<IShape> iShapes)
        {
            foreach (IShape shape in iShapes)
            {
                layers[currentLayerIndex].AddIShape(shape);
            }
        }

        /// <summary>
        /// Matches the property name against known keys and writes the parsed value either to the
        /// pen settings or to the array command; unknown names are ignored. Parsing throws on
        /// malformed text, and decimal values are read with the invariant culture.
        /// </summary>
        public void SaveProperties(string strProp, string strValue, ICommand iCommand, LaserProperties laserProp)
        {
            // Branches are tested in order and the first match wins; parsed values are assigned
            // directly, with no range checks.
            if (strProp == EncryptedStrings.Get(177678))
            {
                laserProp.Power_Percentage = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177689))
            {
                laserProp.Marking_Speed = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177706))
            {
                laserProp.Modulation_Frequency = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177733))
            {
                laserProp.Laser_On_Delay = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177764))
            {
                laserProp.Mark_Delay = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177791))
            {
                laserProp.Poly_Delay = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177818))
            {
                laserProp.Jump_Delay = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177919))
            {
                laserProp.Repeat_Count = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177967))
            {
                // Converts with ToInt16 and then ToBoolean: "0" gives false, and any other integer
                // such as "1" or "-1" gives true; text that is not an integer throws.
                this.isWobbleOn = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
            }
            else if (strProp == EncryptedStrings.Get(177984))
            {
                // Depends on an earlier wobble-on call. If that flag is false, or the thickness
                // key arrives first, the text is never parsed and a stored default is written
                // instead.
                laserProp.Wobble.Thickness = this.isWobbleOn ? float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture) : EncryptedNumbers.GetFloat(37931);
            }
            else if (strProp == EncryptedStrings.Get(177884))
            {
                laserProp.Jump_Speed = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(177847))
            {
                // The parsed value is multiplied by one stored double and divided by another in
                // double precision, then narrowed back to float.
                laserProp.Break_Angle = (float)(float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture) * EncryptedNumbers.GetDouble(37935) / EncryptedNumbers.GetDouble(37943));
            }
            else if (strProp == EncryptedStrings.Get(180557))
            {
                // int.Parse without a culture argument uses the current culture, unlike the float
                // branches, which use the invariant culture.
                iCommand.ArrayRows = int.Parse(strValue);
            }
            else if (strProp == EncryptedStrings.Get(180576))
            {
                iCommand.ArrayColumns = int.Parse(strValue);
            }
            else if (strProp == EncryptedStrings.Get(180601))
            {
                iCommand.ColumnSpacing = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(180628))
            {
                iCommand.RowSpacing = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (strProp == EncryptedStrings.Get(180649))
            {
                // Any nonzero integer, for example "2", sets the flag; "0" clears it.
                iCommand.MarkArray = System.Convert.ToBoolean(int.Parse(strValue));
            }
            else if (strProp == EncryptedStrings.Get(180668))
            {
                iCommand.ShowArray = System.Convert.ToBoolean(int.Parse(strValue));
            }
            else if (strProp == EncryptedStrings.Get(180687))
            {
                iCommand.ArrayAngle = float.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
