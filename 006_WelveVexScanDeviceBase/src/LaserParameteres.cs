/*
 * Holds one laser marking recipe (power, speeds, delays, modulation, velocity compensation, units
 * and an optional wobble pattern) and moves it between file formats and in-memory copies.
 * CreateLaserParameters turns a recipe name into a path and checks the file's opening text to
 * decide between XML and JSON. It then parses the file, and when a wobble recipe name is set it
 * loads the matching .wpf file from a Wobble folder beside the recipe folder. XML is walked by
 * hand through XmlDeserialize, ReadLaserProperties and the two wobble-table readers. JSON text
 * goes to JsonFileSupporter, and the Json.NET attributes and write-only private properties here
 * define its key names, including three older wobble keys. Serialize and Deserialize form a
 * versioned binary pair whose field order must match exactly, and Copy and Clone build copies
 * whose profile settings and wobble pattern are rebuilt through their own Clone methods.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Ixtador.Framework.Serialize;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace WelveVex.ScanDevice.Base
{

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class LaserParameters : ICloneable
    {
        #region constructors

        /// <summary>
        /// Leaves every value at its initializer: distance in millimeters, time in microseconds,
        /// and the angle unit at the enum's default value.
        /// </summary>
        public LaserParameters()
        {
        }

        public LaserParameters(DistanceUnit distanceUnit, AngleUnit angleUnit, TimeUnit timeUnit)
        {
            // Only the unit labels are set here and the initializer values are not converted, so
            // MarkingSpeed stays 1000 whatever distance unit is passed; SetDistanceUnit,
            // SetAngleUnit and SetTimeUnit are the calls that convert values already held.
            DistanceUnit = distanceUnit;
            AngleUnit = angleUnit;
            TimeUnit = timeUnit;          
        }
        #endregion

        #region public methods

        /// <summary>
        /// Creates the laser parameters.
        /// </summary>
        /// <param name="fileName">The recipe name.</param>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.ArgumentNullException">fileName</exception>
        public static LaserParameters CreateLaserParameters(string fileName)
        {
            // Stays null when neither format check matches, so callers must handle a null result
            // even though a missing file or an empty name throws.
            LaserParameters laserParameters = null;
            // Null and empty names both reach the ArgumentNullException at the end; a name of only
            // spaces passes this check and goes on to path resolution.
            if (!String.IsNullOrEmpty(fileName))
            {
                // The name is resolved by JsonFileSupporter, which is given the .mpf extension and
                // the Laser\Recipe subfolder.
                string path = JsonFileSupporter.GetFilePath(fileName, ".mpf", "Laser\\Recipe");
                // A resolved path that does not exist throws FileNotFoundException with no message
                // instead of returning null.
                if (System.IO.File.Exists(path))
                {
                    // The format is chosen by sniffing. A first line starting with "<" (after
                    // leading whitespace) is read as XML. Otherwise the first non-empty line must
                    // start with "{" for JSON. A file matching neither, or an empty file, returns
                    // null without an exception.
                    if (LaserParameters.IsValidFileType(path, "<"))
                    {
                        // XML is tested first, so a file whose first line starts with "<" is never
                        // tried as JSON. The XML reader always leaves its error text empty; bad
                        // markup or numbers surface as XmlException or FormatException from inside
                        // it.
                        laserParameters = LaserParameters.CreateLaserParametersFromXmlFile(path, out string error);
                    }
                    else if (LaserParameters.IsValidJsonFileType(path, "{"))
                    {
                        // The error text JsonFileSupporter reports is not looked at here; whatever
                        // object it returns is used as is for the wobble step below.
                        laserParameters = LaserParameters.CreateLaserParametersFromJsonFile(path, out string error);                       
                    }

                    // Check and Setup Wobble Parameters of the same name
                    if(laserParameters != null && laserParameters.SelectedWobbleRecipeName != null && laserParameters.SelectedWobbleRecipeName.Trim() != string.Empty)
                    {
                        // Example: for a recipe at C:\Data\Laser\Recipe\cut.mpf with wobble name
                        // W1, GetDirectoryName gives C:\Data\Laser\Recipe, its parent is
                        // C:\Data\Laser, and the wobble path becomes C:\Data\Laser\Wobble\W1.wpf.
                        string wobbleFilePath =  System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(path))?.ToString() + "\\Wobble\\"
                            + laserParameters.SelectedWobbleRecipeName + ".wpf";
                        // Throws when the wobble file does not yield one of the known pattern
                        // types, so a recipe that names a wobble recipe cannot load without a
                        // usable wobble file.
                        CheckNSetupWobbleParameters(laserParameters, wobbleFilePath);
                    }                    
                }
                else
                {
                    throw new System.IO.FileNotFoundException();
                }
            }
            else
            {
                throw new System.ArgumentNullException();
            }
            return laserParameters;
        }

        /// <summary>
        /// Creates the laser parameters from json string.
        /// </summary>
        /// <param name="jsonString">The json string.</param>
        /// <returns></returns>
        public static LaserParameters CreateLaserParametersFromJsonString(string jsonString)
        {
            string errorMessage;
            // Skips the file lookup, the format check and the wobble-file loading that
            // CreateLaserParameters does; the parser's error message is discarded and only the
            // returned object reaches the caller.
            return JsonFileSupporter.GetLaserParametersFromJsonText(jsonString, out errorMessage);
        }

        /// <summary>
        /// Gets or sets the marking power percentage.
        /// </summary>
        /// <value>
        /// The marking power percentage.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "power")]
        public float MarkingPowerPercentage { get; set; } = 50.0f;

        /// <summary>
        /// Gets or sets the marking speed.
        /// </summary>
        /// <value>
        /// The marking speed.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "marking_speed")]
        public float MarkingSpeed { get; set; } = 1000.0f;
      
        /// <summary>
        /// Gets or sets the jump speed.
        /// </summary>
        /// <value>
        /// The jump speed.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "jump_speed")]
        public float JumpSpeed { get; set; }= 2000.0f;

        /// <summary>
        /// Gets or sets the jump delay.
        /// </summary>
        /// <value>
        /// The jump delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "jump_delay")]
        public int JumpDelay { get; set; }= 100;

        /// <summary>
        /// Gets or sets the on delay.
        /// </summary>
        /// <value>
        /// The laser on delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "laser_on_delay")]
        public int LaserOnDelay { get; set; }= 50;

        /// <summary>
        /// Gets or sets the laser off delay.
        /// </summary>
        /// <value>
        /// The laser off delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "laser_off_delay")]
        public int LaserOffDelay { get; set; }= 75;

        /// <summary>
        /// Gets or sets the mark delay.
        /// </summary>
        /// <value>
        /// The mark delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "mark_delay")]
        public int MarkDelay { get; set; }= 100;

        /// <summary>
        /// Gets or sets the poly delay.
        /// </summary>
        /// <value>
        /// The poly delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "poly_delay")]
        public int PolyDelay { get; set; }= 50;

        /// <summary>
        /// Gets or sets the pipeline delay.
        /// </summary>
        /// <value>
        /// The pipeline delay.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "pipeline_delay")]
        public float PipelineDelay { get; set; }

        /// <summary>
        /// Gets or sets the wobble overlap percentage.
        /// </summary>
        /// <value>
        /// The wobble overlap percentage.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "wobble_overlap_percentage")]
        public float WobbleOverlapPercentage { get; set; } = 80.0f;

        /// <summary>
        /// Gets or sets the wobble thickness.
        /// </summary>
        /// <value>
        /// The wobble thickness.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "wobble_thickness")]
        public float WobbleThickness { get; set; }

        /// <summary>
        /// Gets or sets the modulation frequency.
        /// </summary>
        /// <value>
        /// The modulation frequency.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "modulation_frequency")]
        public float ModulationFrequency { get; set; }= 80.0f;

        /// <summary>
        /// Gets or sets the duty cycle channel two.
        /// </summary>
        /// <value>
        /// The channel two duty cycle.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "duty_cycle_two")]
        public float ChannelTwoDutyCycle { get; set; } = 50.0f;

        /// <summary>
        /// Gets or sets the duty cycle channel one.
        /// </summary>
        /// <value>
        /// The channel one duty cycle.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "duty_cycle_one")]
        public float ChannelOneDutyCycle { get; set; }= 50.0f;

        /// <summary>
        /// Gets or sets the pulse waveform.
        /// </summary>
        /// <value>
        /// The pulse waveform.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "pulse_waveform")]
        public int PulseWaveform { get; set; }= -1;

        /// <summary>
        /// Gets or sets the repeat count.
        /// </summary>
        /// <value>
        /// The repeat count.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "repeat_count")]
        public int RepeatCount { get; set; }= 1;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [SmapiCppIncluded]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the velocity compensation mode.
        /// </summary>
        /// <value>
        /// The velocity compensation mode.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "velocity_compensation_mode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public VelocityCompensationMode VelocityCompensationMode { get; set; }

        /// <summary>
        /// Gets or sets the velocity compensation limit.
        /// </summary>
        /// <value>
        /// The velocity compensation limit.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "velocity_compensation_limit")]
        public float VelocityCompensationLimit { get; set; }= 50.0f;

        /// <summary>
        /// Gets or sets the velocity compensation aggressiveness.
        /// </summary>
        /// <value>
        /// The velocity compensation aggressiveness.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "velocity_compensation_aggressiveness")]
        public float VelocityCompensationAggressiveness { get; set; }= 1200.0f;

        /// <summary>
        /// Gets or sets the max radial error.
        /// </summary>
        /// <value>
        /// The max radial error.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "max_radial_error")]
        public float MaxRadialError { get; set; }= 0.1f;
       
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }
      
        /// <summary>
        /// Gets or sets the break angle.
        /// </summary>
        /// <value>
        /// The break angle.
        /// </value>
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "break_angle")]
        public float BreakAngle { get; set; }= 45.0f * (float)(Math.PI / 180.0f);

        /// <summary>
        /// Gets or sets the distance unit
        /// </summary>
        /// <value>
        /// The distance unit.
        /// </value>
        public DistanceUnit DistanceUnit { get; internal set; } = DistanceUnit.Millimeters;

        /// <summary>
        /// Gets the angle unit.
        /// </summary>
        /// <value>
        /// The angle unit.
        /// </value>
        public AngleUnit AngleUnit { get; internal set; }

        /// <summary>
        /// Gets the time unit.
        /// </summary>
        /// <value>
        /// The time unit.
        /// </value>
        public TimeUnit TimeUnit { get; internal set; } = TimeUnit.Microseconds;

        /// <summary>
        /// Gets or sets the profile settings.
        /// </summary>
        /// <value>
        /// The profile settings.
        /// </value>
        public LaserProfileSettings ProfileSettings { get; set; } = new LaserProfileSettings();

        /// <summary>
        /// Gets or sets the wobble pattern.
        /// </summary>
        /// <value>
        /// The wobble pattern.
        /// </value>
        public WobblePattern WobblePattern { get; set; }
         
        /// <summary>
        /// Copies the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        [SmapiCppIgnored]
        public void Copy(LaserParameters source)
        {
            // Each value is assigned by hand, so a property added to the class must also be added
            // here or Copy and Clone will keep the target's old value for it.
            MarkingPowerPercentage = source.MarkingPowerPercentage;
            MarkingSpeed = source.MarkingSpeed;
            JumpSpeed = source.JumpSpeed;
            JumpDelay = source.JumpDelay;
            LaserOnDelay = source.LaserOnDelay;
            LaserOffDelay = source.LaserOffDelay;
            MarkDelay = source.MarkDelay;
            PolyDelay = source.PolyDelay;
            PipelineDelay = source.PipelineDelay;
            WobbleOverlapPercentage = source.WobbleOverlapPercentage;
            WobbleThickness = source.WobbleThickness;
            ModulationFrequency = source.ModulationFrequency;
            ChannelOneDutyCycle = source.ChannelOneDutyCycle;
            ChannelTwoDutyCycle = source.ChannelTwoDutyCycle;
            PulseWaveform = source.PulseWaveform;
            RepeatCount = source.RepeatCount;
            VelocityCompensationMode = source.VelocityCompensationMode;
            VelocityCompensationLimit = source.VelocityCompensationLimit;
            VelocityCompensationAggressiveness = source.VelocityCompensationAggressiveness;
            MaxRadialError = source.MaxRadialError;
            BreakAngle = source.BreakAngle;
            // Unit labels are copied together with the values they describe, so the pair stays
            // consistent; no conversion takes place.
            DistanceUnit = source.DistanceUnit;
            AngleUnit = source.AngleUnit;
            TimeUnit = source.TimeUnit;
            Version = source.Version;
            Name = source.Name;
            // ProfileSettings gets a new object from its Clone, so later edits to the copy's
            // settings do not reach the source.
            ProfileSettings = source.ProfileSettings.Clone();
            // When the source has no pattern, the target keeps whatever pattern it already had;
            // for a fresh Clone that means null.
            if (source.WobblePattern != null)
            {
                WobblePattern = (WobblePattern)source.WobblePattern.Clone();
            }
            // Copy the wobble flag and wobble recipe name
            enableWobble = source.EnableWobble;
            selectedWobbleRecipeName = source.SelectedWobbleRecipeName;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        [SmapiCppIgnored]
        public LaserParameters Clone()
        {
            // A fresh instance is filled by Copy; the only value Copy can leave untouched is
            // WobblePattern, which stays null here when the source has none.
            LaserParameters clone = new LaserParameters();
            clone.Copy(this);
            return clone;
        }
       
        /// <summary>
        /// Sets the distance unit.
        /// </summary>
        /// <param name="distanceUnit">The distance unit.</param>
        public void SetDistanceUnit(DistanceUnit distanceUnit)
        {
            // ConvertToUnits is handed the object while it still carries the old distance unit,
            // and the label is changed only after it returns; swapping these two lines changes
            // what the conversion sees.
            UnitSupporter.ConvertToUnits(this, distanceUnit);
            DistanceUnit = distanceUnit;
        }

        /// <summary>
        /// Sets the angle unit.
        /// </summary>
        /// <param name="angleUnit">The angle unit.</param>
        public void SetAngleUnit(AngleUnit angleUnit)
        {
            // Same order as SetDistanceUnit: convert while the old angle label is still on the
            // object, then relabel.
            UnitSupporter.ConvertToUnits(this, angleUnit);
            AngleUnit = angleUnit;
        }

        /// <summary>
        /// Sets the time unit.
        /// </summary>
        /// <param name="timeUnit">The time unit.</param>
        public void SetTimeUnit(TimeUnit timeUnit)
        {
            // Same order again for time: values are converted first and the TimeUnit label is
            // updated last.
            UnitSupporter.ConvertToUnits(this, timeUnit);
            TimeUnit = timeUnit;
        }
        #endregion       

        #region Private_Method(s)

        /// <summary>
        /// Checks than setup wobble parameters.
        /// </summary>
        /// <param name="laserParameters">The laser parameters created from laser recipe (mpf) file.</param>
        /// <param name="path">The path.</param>
        private static void CheckNSetupWobbleParameters(LaserParameters laserParameters, string path) 
        {            
            // Repeats the caller's check, so a name that is null, empty or only spaces loads
            // nothing and throws nothing.
            if (laserParameters.SelectedWobbleRecipeName != null && laserParameters.SelectedWobbleRecipeName.Trim().Length > 0)
            {
                // The runtime type of the loaded object picks the pattern; a null result and any
                // type not listed below both end in the exception.
                object wobbleRecipe = WobbleUtil.LoadWobbleFromFile(path);
                bool _fileFormatIsValid = false;
                if (wobbleRecipe != null)
                {
                    // Exact type comparison rather than an is-check, so only these exact types are
                    // accepted and a derived type would fall through to the exception.
                    if (wobbleRecipe.GetType() == typeof(LissajousWobblePattern))
                    {
                        laserParameters.WobblePattern = (LissajousWobblePattern)wobbleRecipe;
                        _fileFormatIsValid = true;
                    }
                    else if (wobbleRecipe.GetType() == typeof(CustomWobblePattern))
                    {
                        laserParameters.WobblePattern = (CustomWobblePattern)wobbleRecipe;
                        _fileFormatIsValid = true;
                    }
                    else if (wobbleRecipe.GetType() == typeof(ConstantFluenceCircularWobblePattern) ||
                             wobbleRecipe.GetType() == typeof(ConstantOverlapCircularWobblePattern) ||
                             wobbleRecipe.GetType() == typeof(ConstantPeriodCircularWobblePattern))
                    {
                        // The three circular variants share one branch because each is assigned
                        // through the CircularWobblePattern base type.
                        laserParameters.WobblePattern = (CircularWobblePattern)wobbleRecipe;
                        _fileFormatIsValid = true;
                    }
                }

                if (!_fileFormatIsValid)
                {
                    // FileNotFoundException is thrown for every failure here, including a file
                    // that loaded but held an unsupported object type.
                    throw new System.IO.FileNotFoundException("Error in loading wobble recipe file " + laserParameters.SelectedWobbleRecipeName + ". ");
                }
            }
        }


        /// <summary>
        /// Creates the laser parameters from json file.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        private static LaserParameters CreateLaserParametersFromJsonFile(string path, out string errorMessage)
        {
            // Passes the path straight through; errorMessage is whatever JsonFileSupporter sets.
            return JsonFileSupporter.GetLaserParametersFromFile(path, out errorMessage);
        }

        /// <summary>
        /// Creates the laser parameters from the xml file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        private static LaserParameters CreateLaserParametersFromXmlFile(string fileName, out string errorMessage)
        {
            // Always empty; problems in the XML are thrown as exceptions rather than reported
            // through this string.
            errorMessage = string.Empty;
            // Starts from a default instance, so every element missing from the XML keeps its
            // initializer value.
            LaserParameters laserParameters = new LaserParameters();
            LaserParameters.XmlDeserialize(laserParameters, fileName);
            return laserParameters;
        }

        /// <summary>
        /// Xmls the deserialize.
        /// </summary>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <param name="filePath">The file path.</param>
        private static void XmlDeserialize(LaserParameters laserParameters, string filePath)
        {
            // Read the file as one string.
            XmlDocument doc = new XmlDocument();
            // A null resolver stops XmlDocument from fetching external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            // The whole file is read into memory as one string before parsing.
            string markParameters = System.IO.File.ReadAllText(filePath);
            // Load the XML
            doc.LoadXml(markParameters);

            // Only direct children of the root element are examined here; deeper nodes are handled
            // by ReadLaserProperties and the wobble readers.
            for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
            {
                XmlNode node = doc.DocumentElement.ChildNodes[i];
                // Comments, whitespace and other non-element nodes are skipped.
                if (node.NodeType == XmlNodeType.Element)
                {
                    // Element names match case-sensitively, and names not listed fall to default
                    // and are ignored.
                    switch (node.Name)
                    {
                        case "LaserProperties":
                            // Laser Parameter properties
                            ReadLaserProperties(laserParameters, node);
                            break;
                        case "ProfileName":
                            laserParameters.Name = node.InnerText;
                            break;
                        case "UnitName":
                        // Both element names set the distance unit; when both appear, the later
                        // one in document order wins.
                        case "DistanceUnitName":
                            string distanceUnitText = node.InnerText;
                            // Text matching neither enum name leaves Inches; matching ignores
                            // case, so "MILLIMETERS" selects Millimeters.
                            DistanceUnit unitName = DistanceUnit.Inches;
                            if (distanceUnitText.Equals(DistanceUnit.Millimeters.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                unitName = DistanceUnit.Millimeters;
                            }
                            else if (distanceUnitText.Equals(DistanceUnit.Inches.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                unitName = DistanceUnit.Inches;
                            }
                            // Assigned directly without conversion, so the numbers in the file are
                            // taken as already being in this unit.
                            laserParameters.DistanceUnit = unitName;
                            break;
                        case "TimeUnitName":
                            string timeUnitText = node.InnerText;
                            // Time text that matches neither enum name falls back to Microseconds.
                            TimeUnit timeUnitName = TimeUnit.Microseconds;
                            if (timeUnitText.Equals(TimeUnit.Microseconds.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                timeUnitName = TimeUnit.Microseconds;
                            }
                            else if (timeUnitText.Equals(TimeUnit.Seconds.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                timeUnitName = TimeUnit.Seconds;
                            }
                            laserParameters.TimeUnit = timeUnitName;
                            break;
                        case "AngleUnitName":
                            string angleUnitText = node.InnerText;
                            // Angle text that matches neither enum name falls back to Radians.
                            AngleUnit angleUnitName = AngleUnit.Radians;
                            if (angleUnitText.Equals(AngleUnit.Radians.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                angleUnitName = AngleUnit.Radians;
                            }
                            else if (angleUnitText.Equals(AngleUnit.Degrees.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                angleUnitName = AngleUnit.Degrees;
                            }
                            laserParameters.AngleUnit = angleUnitName;
                            break;
                        case "Laser":
                            // This and the following profile elements copy InnerText unchanged
                            // into ProfileSettings; an empty element gives an empty string, and
                            // absent ones keep null.
                            laserParameters.ProfileSettings.Laser = node.InnerText;
                            break;
                        case "Material":
                            laserParameters.ProfileSettings.Material = node.InnerText;
                            break;
                        case "Process":
                            laserParameters.ProfileSettings.LaserProcess = node.InnerText;                            
                            break;
                        case "ImageByteString":
                            // Stored as the element's raw text; nothing is decoded here.
                            laserParameters.ProfileSettings.ImageByteString = node.InnerText;
                            break;
                        case "Description":
                            laserParameters.ProfileSettings.Description = node.InnerText;
                            break;
                        case "Color":
                            // The text is one signed int packing alpha, red, green and blue; for
                            // example "-16777216" is 0xFF000000, opaque black. Parsing uses the
                            // current culture, and text that is not an integer throws
                            // FormatException.
                            laserParameters.ProfileSettings.Color = Color.FromArgb(int.Parse(node.InnerText, CultureInfo.CurrentCulture));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the laser properties.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void ReadLaserProperties(LaserParameters laserParameters, XmlNode node)
        {
            // Every child of LaserProperties is visited in document order, so a repeated element
            // overwrites the earlier value.
            foreach (XmlNode laserPropertyNode in node.ChildNodes)
            {
                switch (laserPropertyNode.Name)
                {
                    case "Power":
                        // XmlConvert uses the culture-independent XML number format, so "1.5"
                        // works on any machine while "1,5" throws FormatException, which escapes
                        // CreateLaserParameters.
                        laserParameters.MarkingPowerPercentage = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);
                        break;
                    case "MarkingSpeed":
                        laserParameters.MarkingSpeed = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);
                        break;
                    case "JumpSpeed":
                        laserParameters.JumpSpeed = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);
                        break;
                    case "JumpDelay":
                        // The delay elements are parsed as 32-bit integers; a fractional value
                        // such as "50.5" throws.
                        laserParameters.JumpDelay = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "LaserOnDelay":
                        laserParameters.LaserOnDelay = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "LaserOffDelay":
                        laserParameters.LaserOffDelay = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "MarkDelay":
                        laserParameters.MarkDelay = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "PolyDelay":
                        laserParameters.PolyDelay = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "PipelineDelay":
                        // PipelineDelay is the one delay parsed as a float, matching its property
                        // type.
                        laserParameters.PipelineDelay = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "WobbleOverlapPercentage":
                        laserParameters.WobbleOverlapPercentage = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "WobbleThickness":
                        laserParameters.WobbleThickness = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "ModulationFrequency":
                        laserParameters.ModulationFrequency = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "DutyCycleOne":
                        laserParameters.ChannelOneDutyCycle = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "DutyCycleTwo":
                        laserParameters.ChannelTwoDutyCycle = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "PulseWaveform":
                        laserParameters.PulseWaveform = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "RepeatCount":
                        laserParameters.RepeatCount = System.Xml.XmlConvert.ToInt32(laserPropertyNode.InnerText);                        
                        break;
                    case "VelocityCompensationMode":
                        VelocityCompensationMode mode;
                        // Unlike the numeric fields, unknown text keeps the current mode instead
                        // of throwing; TryParse matches names case-sensitively and also accepts
                        // numeric strings.
                        if (Enum.TryParse<VelocityCompensationMode>(laserPropertyNode.InnerText, out mode))
                        {
                            laserParameters.VelocityCompensationMode = mode;
                            
                        }
                        break;
                    case "VelocityCompensationLimit":
                        laserParameters.VelocityCompensationLimit = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "VelocityCompensationAggressiveness":
                        laserParameters.VelocityCompensationAggressiveness = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "MaxRadialError":
                        laserParameters.MaxRadialError = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "BreakAngle":
                        // Read as is with no unit conversion; the angle unit comes from a separate
                        // root element that can appear before or after LaserProperties.
                        laserParameters.BreakAngle = System.Xml.XmlConvert.ToSingle(laserPropertyNode.InnerText);                        
                        break;
                    case "CustomWobblePattern":
                        // Custom wobble data sits inside LaserProperties, not at the root.
                        LaserParameters.ReadWobbleTablePattern(laserParameters, laserPropertyNode);                        
                        break;
                    case "CircularWobblePatern":
                        // The element name is matched exactly as written here, so changing the
                        // string stops existing files from loading their circular pattern.
                        LaserParameters.ReadTraditionalWobbleTablePattern(laserParameters, laserPropertyNode);                        
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the traditional wobble table pattern.
        /// </summary>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <param name="node">The node.</param>
        private static void ReadTraditionalWobbleTablePattern(LaserParameters laserParameters, XmlNode node)
        {
            // All values start at zero, so a missing Thickness, OverlapPercentage or Period
            // element reaches the constructor as 0.
            float thickness = 0;
            float overlap = 0;
            float period = 0;
            string type = string.Empty;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Type":
                        type = childNode.InnerText;
                        break;

                    case "Thickness":
                        thickness = System.Xml.XmlConvert.ToSingle(childNode.InnerText);
                        break;

                    case "OverlapPercentage":
                        overlap = System.Xml.XmlConvert.ToSingle(childNode.InnerText);
                        break;

                    case "Period":
                        period = System.Xml.XmlConvert.ToSingle(childNode.InnerText);
                        break;

                    default:
                        break;
                }
            }
            // The type text is compared case-sensitively; any other value, or no Type element,
            // leaves WobblePattern as it was.
            if (type == "constantfluence")
            {
                laserParameters.WobblePattern = new ConstantFluenceCircularWobblePattern(thickness, overlap);
            }
            else if (type == "constantoverlap")
            {
                laserParameters.WobblePattern = new ConstantOverlapCircularWobblePattern(thickness, overlap);
            }
            else if (type == "constantperiod")
            {
                // The constant-period variant takes Period in place of OverlapPercentage, and the
                // other two variants ignore Period.
                laserParameters.WobblePattern = new ConstantPeriodCircularWobblePattern(thickness, period);
            }
        }

        /// <summary>
        /// Reads the wobble table pattern.
        /// </summary>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <param name="node">The node.</param>
        private static void ReadWobbleTablePattern(LaserParameters laserParameters, XmlNode node)
        {
            float xFrequntcy = 0;
            float yFrequency = 0;
            // Both tables have a fixed 1024 entries and stay all zero unless a list of the right
            // length fills them.
            float[] x = new float[1024];
            float[] y = new float[1024];
            string type = string.Empty;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Type":
                        type = childNode.InnerText;
                        break;
                    case "XFrequency":
                        xFrequntcy = System.Xml.XmlConvert.ToSingle(childNode.InnerText);
                        break;
                    case "YFrequency":
                        yFrequency = System.Xml.XmlConvert.ToSingle(childNode.InnerText);
                        break;
                    case "X":
                        string xValueString = childNode.InnerText;
                        if (xValueString != null)
                        {
                            // Example: "0.1,0.2,0.3" splits into 3 entries, fails the 1024 check
                            // and leaves x all zero; an empty element splits into one entry and is
                            // skipped the same way.
                            var xValueList = xValueString.Split(',').ToList();
                            // Requiring exactly 1024 entries also keeps index within the array
                            // bounds while filling.
                            if (xValueList.Count == 1024)
                            {
                                int index = 0;
                                foreach (var xValues in xValueList)
                                {
                                    // Convert.ToSingle parses with the invariant culture, matching
                                    // the XmlConvert calls elsewhere in this file.
                                    x[index++] = Convert.ToSingle(xValues, CultureInfo.InvariantCulture);
                                }
                            }
                        }
                        break;
                    case "Y":
                        string yValueString = childNode.InnerText;
                        if (yValueString != null)
                        {
                            var yValueList = yValueString.Split(',').ToList();
                            if (yValueList.Count == 1024)
                            {
                                int index = 0;
                                foreach (var yValues in yValueList)
                                {
                                    // Same rule as X; an entry that is not a number throws
                                    // FormatException.
                                    y[index++] = Convert.ToSingle(yValues, CultureInfo.InvariantCulture);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // Only the exact text "customwobble" builds the pattern, and frequencies whose
            // elements are missing reach it as 0.
            if (type == "customwobble")
            {
                laserParameters.WobblePattern = new CustomWobblePattern(x, y, xFrequntcy, yFrequency);
            }
        }

        /// <summary>
        /// Determines whether [is valid file type] [the specified file name].
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileStartText">The file start text.</param>
        /// <returns></returns>
        private static bool IsValidFileType(string fileName, string fileStartText)
        {
            bool isFileTypeMatch = false;
            // ReadLines reads lazily, so only the first line is taken from disk; an empty file
            // gives null and a false result.
            string text = System.IO.File.ReadLines(fileName).FirstOrDefault();
            if (!String.IsNullOrEmpty(text))
            {
                // Only the very first line counts, so an XML file that begins with a blank line
                // fails this test.
                if (text.TrimStart().StartsWith(fileStartText))
                {
                    isFileTypeMatch = true;
                }
            }
            return isFileTypeMatch;
        }

        /// <summary>
        /// Unlike IsValidFileType, skips empty lines and tests the first non-empty one; a line of
        /// only spaces is not empty, so it is the line tested and gives false.
        /// </summary>
        private static bool IsValidJsonFileType(string fileName, string fileStartText)
        {
            bool isFileTypeMatch = false;

            // The using block closes the file before the result is returned, including after the
            // break.
            using (StreamReader reader = new StreamReader(fileName))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        if (line.TrimStart().StartsWith(fileStartText))
                        {
                            isFileTypeMatch = true;
                        } 
                        // Stops at the first non-empty line whether or not it matched, so later
                        // lines are never read.
                        break; 
                    }
                }
            }
            return isFileTypeMatch;
        }
        #endregion

        #region File Serialization

        /// <summary>
        /// This Laser Parameter class keeps track of the version. We can use this opportunity to version the file so we don't run into compatibility issues with newer
        /// files. Equal versions are assumed to be compatible.
        /// </summary>
        /// <param name="writer">The writer.</param>
        [SmapiCppIgnored]
        public void Serialize(BinaryWriter writer)
        {
            // Initial file header for compatibility. We will switch on this version when reading in the file if it matches the current files format.
            writer.Write(LatestVersion);

            // From here on the write order is the binary layout; Deserialize reads the same
            // sequence, so inserting or reordering a write needs the matching change there and a
            // new version constant.
            writer.Write(MarkingPowerPercentage);
            writer.Write(MarkingSpeed);
            writer.Write(JumpSpeed);
            writer.Write(JumpDelay);
            writer.Write(LaserOnDelay);
            writer.Write(LaserOffDelay);
            writer.Write(MarkDelay);
            writer.Write(PolyDelay);
            // Written as a 4-byte float; files below Version4000 held an int in this slot, which
            // Deserialize still accepts.
            writer.Write(PipelineDelay);
            writer.Write(WobbleOverlapPercentage);
            writer.Write(WobbleThickness);
            writer.Write(ModulationFrequency);
            writer.Write(ChannelOneDutyCycle);
            writer.Write(ChannelTwoDutyCycle);
            writer.Write(PulseWaveform);
            writer.Write(RepeatCount);

            // Name goes through SerializeHelper's own encoding rather than BinaryWriter's string
            // format, and Deserialize reads it back with the matching helper.
            SerializeHelper.SerializeStringAsBytes(writer, Name);
            // Enums are stored as their int values, so renumbering any of these enums changes the
            // meaning of saved files.
            writer.Write((int)VelocityCompensationMode);
            writer.Write(VelocityCompensationLimit);
            writer.Write(VelocityCompensationAggressiveness);
            writer.Write(MaxRadialError);            
            writer.Write(BreakAngle);
            // The units are stored next to the values, so a reader gets the values back with the
            // units they were written in.
            writer.Write((int)DistanceUnit);
            writer.Write((int)AngleUnit);
            writer.Write((int)TimeUnit);

            // Enable Wobble Flag
            writer.Write(this.EnableWobble);
            // Serialize wobble recipe name
            writer.Write(this.SelectedWobbleRecipeName);

            // Serialize Wobble Pattern
            if (this.WobblePattern != null)
            {
                // The type code is written before the pattern's own fields so Deserialize knows
                // which concrete class to build.
                writer.Write((int)this.WobblePattern.WobblePatternType);
                // The pattern writes its own body; for circular patterns Deserialize expects an
                // int of 0, 1 or 2 right after the type code.
                this.WobblePattern.Serialize(writer);
            }
            else
            {
                // -1 marks that no pattern follows; Deserialize then keeps the instance's current
                // pattern.
                writer.Write(-1);
            }
        }

        public void Deserialize(BinaryReader reader)
        {
            // The header is kept only in a local; the Version property is neither written nor read
            // by this pair, and Serialize always writes LatestVersion here.
            float version = reader.ReadSingle();

            MarkingPowerPercentage = reader.ReadSingle();
            MarkingSpeed = reader.ReadSingle();
            JumpSpeed = reader.ReadSingle();
            JumpDelay = reader.ReadInt32();
            LaserOnDelay = reader.ReadInt32();
            LaserOffDelay = reader.ReadInt32();
            MarkDelay = reader.ReadInt32();
            PolyDelay = reader.ReadInt32();
            // Example: a header of 39.5 reads the four bytes as an int, so a stored 12 becomes
            // 12.0; a header of 40.00 or later reads them as a float.
            if (version < Version4000)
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
            ChannelOneDutyCycle = reader.ReadSingle();
            ChannelTwoDutyCycle = reader.ReadSingle();
            PulseWaveform = reader.ReadInt32();
            RepeatCount = reader.ReadInt32();

            Name = SerializeHelper.DeserializeStringAsBytes(reader);
            VelocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
            VelocityCompensationLimit = reader.ReadSingle();
            VelocityCompensationAggressiveness = reader.ReadSingle();
            MaxRadialError = reader.ReadSingle();
            BreakAngle = reader.ReadSingle();
            DistanceUnit = (DistanceUnit)reader.ReadInt32();
            AngleUnit = (AngleUnit)reader.ReadInt32();
            TimeUnit = (TimeUnit)reader.ReadInt32();

            // Files below 40.01 end after TimeUnit, so the wobble flag, recipe name and pattern
            // keep this instance's current values.
            if (version >= Version4001)
            {
                // Read wobble properties
                this.EnableWobble = reader.ReadBoolean();
                // ReadString reads the length-prefixed form that BinaryWriter.Write(string)
                // produced in Serialize.
                this.SelectedWobbleRecipeName = reader.ReadString();

                // Read wobble pattern 
                int wobblePatternTypeInt = reader.ReadInt32();
                // -1 is the no-pattern marker written by Serialize; the current WobblePattern is
                // then kept.
                if (wobblePatternTypeInt != -1)
                {
                    WobblePatternType wobblePatternType = (WobblePatternType)wobblePatternTypeInt;
                    switch (wobblePatternType)
                    {
                        case WobblePatternType.Lissajous:
                            // Built with placeholder zeros and then filled by its own Deserialize,
                            // which also gets the file version so it can follow older layouts.
                            LissajousWobblePattern lissajousWobblePattern = new LissajousWobblePattern(0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
                            lissajousWobblePattern.Deserialize(reader, version);
                            this.WobblePattern = lissajousWobblePattern;
                            break;
                        case WobblePatternType.Circular:
                            // Circular patterns carry a subtype int ahead of their fields: 0 for
                            // constant fluence, 1 for constant overlap, 2 for constant period; any
                            // other value consumes only this int and keeps the current pattern.
                            int conatantType = reader.ReadInt32();
                            if (conatantType == 0)
                            {
                                ConstantFluenceCircularWobblePattern constantFluenceCircularWobblePattern = new ConstantFluenceCircularWobblePattern(0f, 0f);
                                constantFluenceCircularWobblePattern.Deserialize(reader, version);
                                this.WobblePattern = constantFluenceCircularWobblePattern;
                            }
                            else if (conatantType == 1)
                            {
                                ConstantOverlapCircularWobblePattern constantOverlapCircularWobblePattern = new ConstantOverlapCircularWobblePattern(0f, 0f);
                                constantOverlapCircularWobblePattern.Deserialize(reader, version);
                                this.WobblePattern = constantOverlapCircularWobblePattern;
                            }
                            else if (conatantType == 2)
                            {
                                ConstantPeriodCircularWobblePattern constantPeriodCircularWobblePattern = new ConstantPeriodCircularWobblePattern(0f, 0f);
                                constantPeriodCircularWobblePattern.Deserialize(reader, version);
                                this.WobblePattern = constantPeriodCircularWobblePattern;
                            }
                            break;
                        case WobblePatternType.Custom:
                            // The placeholder tables have 1024 entries, the same size the XML
                            // reader uses for custom patterns.
                            float[] xVals = new float[1024];
                            float[] yVals = new float[1024];
                            CustomWobblePattern customWobblePattern = new CustomWobblePattern(xVals, yVals, 0.0f, 0.0f);
                            customWobblePattern.Deserialize(reader, version);
                            this.WobblePattern = customWobblePattern;
                            break;
                        // An unknown type code leaves the pattern unchanged; the pattern is the
                        // last field, so no later field is misread.
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        #region private_Members

        /// <summary>
        /// Sets the wobble table pattern object.
        /// Note - This is simply to read old mpf files
        /// </summary>
        /// <value>
        /// The wobble table pattern object.
        /// </value>
        [JsonProperty(PropertyName = "custom_wobble_pattern")]
        private object WobbleTablePatternObject
        {
            // Write-only, so Json.NET can set it from the custom_wobble_pattern key but has
            // nothing to read when writing; the key is read and never produced.
            set
            {
                // The value arrives as a parsed JSON token; its text is searched for the marker
                // and, when found, parsed again as the concrete type. The search covers the whole
                // text, so the marker inside any string value also matches.
                if (value != null && value.ToString().Contains("customwobble"))
                {
                    this.WobblePattern = JsonConvert.DeserializeObject<CustomWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// Sets the lissajous wobble pattern object.
        /// Note - This is simply to read old mpf files
        /// </summary>
        /// <value>
        /// The lissajous wobble pattern object.
        /// </value>
        [JsonProperty(PropertyName = "lissajous_wobble_pattern")]
        private object LissajousWobblePatternObject
        {
            set
            {
                // Same approach as the custom key: a text search for "lissajous", then a second
                // parse as LissajousWobblePattern.
                if (value != null && value.ToString().Contains("lissajous"))
                {
                    this.WobblePattern = JsonConvert.DeserializeObject<LissajousWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// Sets the circular wobble pattern object.
        /// Note - This is simply to read old mpf files
        /// </summary>
        /// <value>
        /// The circular wobble pattern object.
        /// </value>
        [JsonProperty(PropertyName = "circular_wobble_pattern")]
        private object CircularWobblePatternObject
        {
            set
            {
                // Markers are checked in the order fluence, overlap, period, so text containing
                // more than one takes the first. When several legacy wobble keys are present,
                // whichever setter Json.NET calls last decides WobblePattern.
                if (value != null && value.ToString().Contains("constantfluence"))
                {
                    this.WobblePattern = JsonConvert.DeserializeObject<ConstantFluenceCircularWobblePattern>(value.ToString());
                }
                else if (value != null && value.ToString().Contains("constantoverlap"))
                {
                    this.WobblePattern = JsonConvert.DeserializeObject<ConstantOverlapCircularWobblePattern>(value.ToString());
                }
                else if (value != null && value.ToString().Contains("constantperiod"))
                {
                    this.WobblePattern = JsonConvert.DeserializeObject<ConstantPeriodCircularWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// Backing field for EnableWobble; false by default, so recipes without the key leave
        /// wobble off.
        /// </summary>
        private bool enableWobble = false;

        /// <summary>
        /// Gets or sets flag to enable wobble
        /// </summary>
        /// <value>
        /// The wobble flag.
        /// </value>
        [JsonProperty(PropertyName = "enable_wobble")]
        public bool EnableWobble
        {
            get { return this.enableWobble; }
            set { this.enableWobble = value; }
        }

        /// <summary>
        /// Starts empty; CreateLaserParameters and CheckNSetupWobbleParameters treat an empty or
        /// space-only name as no wobble recipe.
        /// </summary>
        private string selectedWobbleRecipeName = string.Empty;

        /// <summary>
        /// Gets or sets the selected wobble recipe name
        /// </summary>
        /// <value>
        /// The selected wobble recipe value.
        /// </value>
        [JsonProperty(PropertyName = "selected_wobble_recepie_name")]
        public string SelectedWobbleRecipeName
        {
            get
            {
                return this.selectedWobbleRecipeName;
            }
            set
            {
                // Accepts null; both loaders test for null before trimming.
                this.selectedWobbleRecipeName = value;
            }
        }

        /// <summary>
        /// Serialize writes this value as the header; raising it means pointing it at a new
        /// constant and adding the matching version branch in Deserialize where the layout changes.
        /// </summary>
        public static float LatestVersion => LaserParameters.Version4004;
        /// <summary>
        /// Version4000 decides whether PipelineDelay is read as an int or a float.
        /// </summary>
        private static readonly float Version4000 = 40.00f;
        /// <summary>
        /// Version4001 is the first layout that carries the wobble flag, recipe name and pattern.
        /// </summary>
        private static readonly float Version4001 = 40.01f;
        private static readonly float Version4002 = 40.02f;
        private static readonly float Version4003 = 40.03f;
        private static readonly float Version4004 = 40.04f;
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Explicit ICloneable implementation, so the typed Clone stays the public one; both go
        /// through Copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
    }

    /// <summary>
    /// Descriptive profile data kept alongside the laser values; XmlDeserialize fills the text
    /// fields and Color from root elements, while ProfileVersion is not set there.
    /// </summary>
    public class LaserProfileSettings
    {
        [SmapiCppIncluded]
        public string LaserProcess { get; set; }
        [SmapiCppIncluded]
        public string Laser { get; set; }
        [SmapiCppIncluded]
        public string Material { get; set; }
        [SmapiCppIncluded]
        public Color Color { get; set; } = Color.Black;
        [SmapiCppIncluded]
        public string Description { get; set; }
        [SmapiCppIncluded]
        public string ImageByteString { get; set; }
        [SmapiCppIncluded]
        public float ProfileVersion { get; set; }

        /// <summary>
        /// Strings start null and Color starts black.
        /// </summary>
        public LaserProfileSettings()
        {

        }

        #region ICloneable Members

        [SmapiCppIgnored]
        public LaserProfileSettings Clone()
        {
            // Strings are immutable and Color is a struct, so copying all seven properties gives a
            // clone that later edits to the source cannot change.
            LaserProfileSettings clone = new LaserProfileSettings
            {
                Color = this.Color,
                Laser = this.Laser,
                LaserProcess = this.LaserProcess,
                Material = this.Material,
                Description = this.Description,
                ImageByteString = this.ImageByteString,
                ProfileVersion = this.ProfileVersion
            };
            return clone;
        }
        #endregion
    }
}
