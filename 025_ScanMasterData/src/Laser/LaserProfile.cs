/*
 * Holds one laser profile's settings (units, descriptive strings, an image string, a color and a
 * nested LaserProperties) and moves them to and from disk as indented JSON or as a positional XML
 * layout. LoadLaserProfile looks at the file's first non-empty characters to choose a reader. The
 * JSON reader fills a separate instance and copies it into this one only after a content-type
 * check, while the XML reader writes into this instance field by field. Both readers then resolve
 * wobble settings, which may read a recipe file and show a message box, and take the profile name
 * from the file name. LaserProfileLibrary keeps material and process name lists in an XML file and
 * rewrites it as an empty library when it cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScanMaster.Data.Shapes;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Util;
using Newtonsoft.Json.Serialization;

namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// Laser profile serialization policy 
    /// </summary>
    public enum ProfileSaveOption
    {
        /// <summary>
        /// Json format
        /// </summary>
        Json,

        /// <summary>
        /// Xml format
        /// </summary>
        Xml
    };

    /// <summary>
    /// Class definition for storing information about laser profile.
    /// </summary>
    [Serializable]
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class LaserProfile
    {
        /// <summary>
        /// Unit fields go to JSON and XML as enum names through the private *UnitName properties.
        /// The constructor defaults are Millimeter, Microseconds and Radians, and they stay in
        /// place when a loaded name is empty or unrecognised.
        /// </summary>
        private UnitType distanceUnit;
        private TimeUnitType timeUnit;
        private AngleUnitType angleUnit;
        private string profileName;
        /// <summary>
        /// Stored, copied and compared only as an opaque string; nothing in this class decodes it.
        /// </summary>
        private string imageByteString;
        private string laserProcess;
        private string laser;
        private string material;
        private string description;
        private LaserProperties laserproperties;
        /// <summary>
        /// JSON holds only R, G and B, so alpha is dropped and reading builds an opaque color. XML
        /// holds the full signed ARGB integer.
        /// </summary>
        private Color color;

        /// <summary>
        /// Thresholds for the XML reader: files below 1.1 have no Color element, and files below
        /// 1.2 have no time or angle unit elements. The float comparisons hold because "1.200", as
        /// the XML writer formats LatestVersion, parses to the same float as 1.2f.
        /// </summary>
        private const float VersionOnePointOne = 1.1f;
        private const float VersionOnePointTwo = 1.2f;

        /// <summary>
        /// Becomes true only when a deserializer assigns contentType. The constructor leaves it
        /// false, so a JSON document with no "content_type" key fails IsValidContentSet even though
        /// currentContentType already holds the default.
        /// </summary>
        private bool isContentSet = false;
        /// <summary>
        /// Expected content_type value, compared ignoring case. It is also the default that the
        /// contentType getter serializes, so JSON saved from a constructed profile carries the
        /// matching tag.
        /// </summary>
        private string laserContentType = "laser_profile";
        private string currentContentType;

        /// <summary>
        /// Version
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "version")]
        public float Version { get; set; }

        /// <summary>
        /// private property, used to identify laser profile format
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "content_type")]
        private string contentType
        {
            // Json.NET calls this setter for the private "content_type" member, because opt-in
            // serialization includes private members marked JsonProperty. Recording the assignment
            // lets IsValidContentSet tell a tagged file from an untagged one.
            set
            {
                isContentSet = true;
                currentContentType = value;
            }
            get
            {
                return currentContentType;
            }
        }

        /// <summary>
        /// ProfileName
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "name")]
        public string ProfileName
        {
            get { return profileName; }
            set { profileName = value; }
        }

        /// <summary>
        /// Color in RGB array or JSON
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "color")]
        private int[] ColorRGB
        {
            // Arrays shorter than three elements are ignored and the current color stays (Black
            // after construction); elements past the third are ignored. Color.FromArgb throws
            // ArgumentException for a component outside 0–255, and the JSON loader's general catch
            // turns that into its generic error. Example: [255, 128, 0] gives alpha 255, R 255, G
            // 128, B 0.
            set
            {
                int[] colorset = value;
                if (colorset.Length > 2)
                {
                    color = Color.FromArgb(colorset[0], colorset[1], colorset[2]);
                }
            }
            // A new array is built on each read, so editing the returned array does not change the
            // profile.
            get
            {
                return new int[] { color.R, color.G, color.B };
            }
        }

        /// <summary>
        /// Color of profile
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// DistanceUnitName
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "distance_unit_name")]
        private string DistanceUnitName
        {
            get
            {
                return distanceUnit.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Matching ignores case; the unit's own name, which the getter writes, is read
                    // too. An empty or unrecognised name keeps the constructor default, Millimeters.
                    if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase)) { distanceUnit = UnitType.Millimeter; }
                    else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase)) { distanceUnit = UnitType.Inch; }
                    else if (value.Equals("Centimeters", StringComparison.InvariantCultureIgnoreCase)) { distanceUnit = UnitType.Centimeter; }
                    else if (Enum.TryParse(value, true, out UnitType unitType)) { distanceUnit = unitType; }
                }
            }
        }

        /// <summary>
        /// DistanceUnit
        /// </summary>
        public UnitType DistanceUnit
        {
            get { return distanceUnit; }
            set
            {
                distanceUnit = value;
            }
        }

        /// <summary>
        /// TimeUnitName
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "time_unit_name")]
        private string TimeUnitName
        {
            get
            {
                return timeUnit.ToString();

            }
            // Only "Microseconds" and "Seconds" are recognised, ignoring case. Any other non-empty
            // name leaves timeUnit unchanged instead of failing the load.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals("Microseconds", StringComparison.InvariantCultureIgnoreCase)) { timeUnit = TimeUnitType.Microseconds; }
                    else if (value.Equals("Seconds", StringComparison.InvariantCultureIgnoreCase)) { timeUnit = TimeUnitType.Seconds; }
                }
            }
        }

        /// <summary>
        /// TimeUnit
        /// </summary>
        public TimeUnitType TimeUnit
        {
            get { return timeUnit; }
            set { timeUnit = value; }
        }

        /// <summary>
        /// AngleUnitName
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "angle_unit_name")]
        private string AngleUnitName
        {
            get
            {
                return angleUnit.ToString();

            }
            // Only "Radians" and "Degrees" are recognised. Other names keep the current angle
            // unit, which is Radians after construction.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals("Radians", StringComparison.InvariantCultureIgnoreCase)) { angleUnit = AngleUnitType.Radians; }
                    else if (value.Equals("Degrees", StringComparison.InvariantCultureIgnoreCase)) { angleUnit = AngleUnitType.Degrees; }
                }
            }
        }

        /// <summary>
        /// AngleUnit
        /// </summary>
        public AngleUnitType AngleUnit
        {
            get
            {
                return angleUnit;
            }
            set
            {
                angleUnit = value;
            }
        }

        /// <summary>
        /// LaserProcess
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "process")]
        public string LaserProcess
        {
            get { return laserProcess; }
            set { laserProcess = value; }
        }

        /// <summary>
        /// Laser
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "laser")]
        public string Laser
        {
            get { return laser; }
            set { laser = value; }
        }

        /// <summary>
        /// Material
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "material")]
        public string Material
        {
            get { return material; }
            set { material = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        /// <summary>
        /// ImageByteString
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "image_byte_string")]
        public string ImageByteString
        {
            get { return imageByteString; }
            set { imageByteString = value; }
        }

        /// <summary>
        /// LaserProperties
        /// </summary>
        [JsonPropertyAttribute(PropertyName = "laser_properties")]
        public LaserProperties LaserProperties
        {
            get { return laserproperties; }
            set { laserproperties = value; }
        }

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public LaserProfile()
        {
            // Json.NET uses this constructor before it applies file values, so these are the
            // values that any key absent from a JSON file keeps. The LaserProperties instance
            // created here is the object that Copy and the XML reader fill.
            laserproperties = new LaserProperties();
            color = Color.Black;
            currentContentType = laserContentType;
            isContentSet = false;
            // A new profile claims the latest version. The XML reader overwrites it with the
            // file's version, and the XML writer ignores it and writes LatestVersion.
            Version = LatestVersion;
            distanceUnit = UnitType.Millimeter;
            timeUnit = TimeUnitType.Microseconds;
            angleUnit = AngleUnitType.Radians;
        }
        #endregion

        /// <summary>
        /// Latest profile version
        /// </summary>
        public static float LatestVersion
        {
            get { return VersionOnePointTwo; }
        }

        /// <summary>
        /// Compares two profiles
        /// </summary>
        /// <param name="profileA"></param>
        /// <param name="profileB"></param>
        public static bool IsEqual(LaserProfile profileA, LaserProfile profileB)
        {
            // ProfileName and Version are not compared, so profiles loaded from differently named
            // files or different formats can be equal. Colors are compared through ToArgb, so a
            // named color and an unnamed one with the same channels match, which Color equality
            // alone would not. Strings use ordinal ==, so null and empty differ. A null argument
            // throws NullReferenceException.
            if (profileA.DistanceUnit != profileB.DistanceUnit ||
                profileA.TimeUnit != profileB.TimeUnit ||
                profileA.AngleUnit != profileB.AngleUnit ||
                profileA.Description != profileB.Description ||
                profileA.ImageByteString != profileB.ImageByteString ||
                profileA.LaserProcess != profileB.LaserProcess ||
                profileA.Material != profileB.Material ||
                profileA.Color.ToArgb() != profileB.Color.ToArgb() ||
                profileA.Laser != profileB.Laser)
            {
                return false;
            }

            // Reached only when every top-level field matches; the nested laser properties decide
            // the result.
            return profileA.LaserProperties.AreEqualLaserProperties(profileB.LaserProperties);
        }
        #region Public Function

        /// <summary>
        /// To save profile
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="profileSaveMode"></param>
        public void SaveLaserProfile(string fileName, ProfileSaveOption profileSaveMode)
        {
            // A ProfileSaveOption other than Json or Xml writes nothing. I/O and serialization
            // exceptions are not caught here and reach the caller.
            if (profileSaveMode == ProfileSaveOption.Json)
            {
                SaveLaserProfileUsingJsonFormat(fileName, this);
            }
            else if (profileSaveMode == ProfileSaveOption.Xml)
            {
                SaveLaserProfileUsingXmlFormat(fileName);
            }
        }

        private System.Drawing.Color ConvertToColor(string byteStream)
        {
            // Parses the signed decimal ARGB integer that the XML writer stores, e.g. "-16777216"
            // (0xFF000000) becomes opaque black.
            return System.Drawing.Color.FromArgb(Int32.Parse(byteStream, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// To load profile
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="errorMessage"></param>
        public bool LoadLaserProfile(string fileName, out string errorMessage)
        {
            bool isValidLaserProfile = false;
            // If the file starts with neither '<' nor '{', the method returns false with an empty
            // errorMessage. The two format probes open the file outside any try block, so a
            // missing or unreadable file throws from here instead of setting errorMessage.
            errorMessage = String.Empty;

            //as newly developed laser profile is in JSON format
            //and old laser profiles are in XML format
            // check for first string in file, try loading old format if it seems to be in XML
            // else try in JSON format           
            if (IsValidFileType(fileName, "<"))
            {
                isValidLaserProfile = LoadLaserProfileFromXmlFile(fileName, out errorMessage);
            }
            else if (IsValidJsonFileType(fileName, "{"))
            {
                isValidLaserProfile = LoadLaserProfileFromJSONFile(fileName, out errorMessage);
            }

            return isValidLaserProfile;
        }

        /// <summary>
        /// Copy laser profile information.
        /// </summary>
        /// <param name="sourceProfile">Laser processing property setting source</param>
        internal void Copy(LaserProfile sourceProfile)
        {
            // Version and the content-type state are not copied, so the target keeps its own. The
            // profile name is copied, but both loaders overwrite it afterwards. LaserProperties is
            // copied into the target's existing instance; its reference is not replaced.
            DistanceUnit = sourceProfile.DistanceUnit;
            TimeUnit = sourceProfile.TimeUnit;
            AngleUnit = sourceProfile.AngleUnit;
            Description = sourceProfile.Description;
            ImageByteString = sourceProfile.ImageByteString;
            LaserProcess = sourceProfile.LaserProcess;
            Material = sourceProfile.Material;
            Color = sourceProfile.Color;
            Laser = sourceProfile.Laser;
            ProfileName = sourceProfile.ProfileName;
            LaserProperties.Copy(sourceProfile.LaserProperties);
        }
        #endregion

        #region Private Function
        private bool LoadLaserProfileFromXmlFile(string fileName, out string errorMessage)
        {
            // Fields go into this instance as they are read, so an exception part way through
            // leaves the earlier fields already changed. The reader is closed in finally on every
            // path.
            XmlReader xmlReader = null;
            bool isValidLaserProfile = false;
            errorMessage = String.Empty;
            try
            {
                // DTD processing is ignored and no resolver is set, so neither a DTD nor external
                // references in the file are fetched.
                xmlReader = new XmlTextReader(fileName) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                // The first Read positions the reader on the file's first node. Its "Version"
                // attribute must exist: a missing one reaches float.Parse as null and throws
                // ArgumentNullException, which is caught below.
                xmlReader.Read();

                // Get the attribute. Note: Attribute is read before going on to 
                // the next subnode.
                Version = float.Parse(xmlReader.GetAttribute("Version"), CultureInfo.InvariantCulture);
                xmlReader.Read();

                // Read the elements.
                DistanceUnitName = xmlReader.ReadElementString();
                // Elements are read by position, not by name, so their order must match
                // SaveLaserProfileUsingXmlFormat exactly. A 1.1 file goes straight to Laser here
                // because it has no time or angle elements; a file stamped "1.200" reads both.
                if (Version >= VersionOnePointTwo)
                {
                    TimeUnitName = xmlReader.ReadElementString();
                    AngleUnitName = xmlReader.ReadElementString();
                }
                Laser = xmlReader.ReadElementString();
                Material = xmlReader.ReadElementString();
                LaserProcess = xmlReader.ReadElementString();

                // The stored name is read only to move past it; it is replaced by the file name
                // below.
                ProfileName = xmlReader.ReadElementString();
                ImageByteString = xmlReader.ReadElementString();
                Description = xmlReader.ReadElementString();
                // Files below version 1.1 have no color element, so the color is reset to black
                // instead of keeping the current one.
                color = Color.Black;

                if (Version >= VersionOnePointOne)
                {
                    color = ConvertToColor(xmlReader.ReadElementString());
                }

                // LaserProperties reads on from the current reader position, so it must come after
                // every profile element.
                LaserProperties.XmlDeserialize(xmlReader);

                //Overwrite any stored ProfileName with the file name.
                //This allows bitwise comparisons between JSON and XML stored files. 
                ProfileName = Path.GetFileNameWithoutExtension(fileName);
                // Runs after LaserProperties is read because it uses the wobble recipe name and
                // the legacy wobble values stored there.
                CheckNSetupWobbleParameters(this);
                isValidLaserProfile = true;
            }
            catch (XmlException)
            {
                // Malformed XML, a missing Version attribute and invalid reader operations share
                // one message. IOException gets a separate one. Other exceptions, such as a
                // FormatException from a non-numeric version or color, are not caught and leave
                // the method.
                errorMessage = LocalizingResources.LaserProfile_CouldNotLoadProfile;
            }
            catch (ArgumentNullException)
            {
                errorMessage = LocalizingResources.LaserProfile_CouldNotLoadProfile;
            }
            catch (InvalidOperationException)
            {
                errorMessage = LocalizingResources.LaserProfile_CouldNotLoadProfile;
            }
            catch (IOException)
            {
                errorMessage = LocalizingResources.LaserProfile_CouldNotFindTarget;
            }
            finally
            {
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }

            return isValidLaserProfile;
        }

        private bool LoadLaserProfileFromJSONFile(string fileName, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Delegates to the overload with this instance as the target; the empty errorMessage
            // set above is replaced by the overload's out value.
            return LoadLaserProfileFromJSONFile(fileName, this, out errorMessage);
        }

        /// <summary>
        /// Only the first line counts, so a file whose first line is blank is not treated as XML
        /// even if later lines are. TrimStart with an empty array removes leading white space, e.g.
        /// "  &lt;LaserProfile" passes for "&lt;". FirstOrDefault stops ReadLines after one line
        /// and closes the file.
        /// </summary>
        private bool IsValidFileType(string fileName, string fileStartText)
        {
            bool isValidFileType = false;

            //read first line and check if it fits xml format
            var xmlFirstLine = File.ReadLines(fileName).FirstOrDefault();
            if (!string.IsNullOrEmpty(xmlFirstLine))
            {
                //trim out empty characters from start of line
                string stringToCheck = xmlFirstLine.TrimStart(new char[0]);
                if (stringToCheck.StartsWith(fileStartText))
                {
                    isValidFileType = true;
                }
            }
            return isValidFileType;
        }

        /// <summary>
        /// Empty lines are skipped, then the first non-empty line alone decides the result and the
        /// loop stops. A line holding only spaces counts as non-empty and, trimmed to nothing,
        /// fails the check.
        /// </summary>
        private bool IsValidJsonFileType(string fileName, string fileStartText)
        {
            bool isValidFileType = false;
            using (StreamReader file = new StreamReader(fileName))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        if (line.TrimStart(new char[0]).StartsWith(fileStartText))//first character should be {
                        {
                            isValidFileType = true;
                        }
                        break;
                    }
                }
            }
            return isValidFileType;
        }

        /// <summary>
        /// Copies into profile only when deserialization produced an instance, profile is not null
        /// and the content tag matches. If any of these is missing, the method returns false with
        /// an empty errorMessage.
        /// </summary>
        private bool LoadLaserProfileFromJSONFile(string fileName, LaserProfile profile, out string errorMessage)
        {
            bool isValidLaserProfile = false;
            errorMessage = String.Empty;

            try
            {
                string jsonText = File.ReadAllText(fileName);

                //Deserialize into a new instance, and then only copy the values if it is successful.  Prevents the object 
                //in memory from being corrupted if deserialization suddenly fails.
                LaserProfile instanceProfile = JsonConvert.DeserializeObject<LaserProfile>(jsonText);

                if (instanceProfile != null && profile != null && instanceProfile.IsValidContentSet())
                {
                    // Runs on the temporary instance before Copy, so if a recipe fails, its
                    // message box appears while profile still holds its earlier values.
                    CheckNSetupWobbleParameters(instanceProfile);
                    profile.Copy(instanceProfile);
                    // Sets the field directly. The name read from the JSON is replaced by the file
                    // name without extension, e.g. "Cut.json" gives "Cut".
                    profile.profileName = Path.GetFileNameWithoutExtension(fileName);
                    isValidLaserProfile = true;
                }
            }
            catch (JsonSerializationException jse)
            {
                // Malformed JSON raises JsonReaderException. That is not a
                // JsonSerializationException, so it reaches the general catch below and gets the
                // generic message.
                errorMessage = "Json Serialization Exception occured. \n" + jse.Message;
            }
            catch (FileNotFoundException fnfe)
            {
                // Only FileNotFoundException is singled out; other I/O failures, such as
                // DirectoryNotFoundException, fall to the general catch.
                errorMessage = fnfe.Message;
            }
            catch (Exception)
            {
                errorMessage = "Error occured in Serialization of Laser Profile.";
            }

            return isValidLaserProfile;
        }

        private void CheckNSetupWobbleParameters(LaserProfile loadedLaserProfile)
        {
            // A recipe name that is null or only white space skips file loading entirely.
            // Otherwise the name maps to Laser\Wobble\<name>.wpf under
            // ApplicationFolders.ProfileFolder, e.g. "Spiral" reads Laser\Wobble\Spiral.wpf there.
            if (loadedLaserProfile.LaserProperties.SelectedWobbleRecipeName != null &&
                loadedLaserProfile.LaserProperties.SelectedWobbleRecipeName.Trim().Length > 0)
            {
                var currentFileName = @"Laser\Wobble\" + loadedLaserProfile.LaserProperties.SelectedWobbleRecipeName + ".wpf";
                var loadedWobbleRecipe = WobbleUtil.LoadWobbleFromFile(Path.Combine(ApplicationFolders.ProfileFolder, currentFileName));

                //check here for success
                bool success = false;
                if (loadedWobbleRecipe != null)
                {
                    // Types are matched exactly through GetType, so a subclass of one of these
                    // patterns counts as a failure.
                    if (loadedWobbleRecipe.GetType() == typeof(LissajousWobblePattern))
                    {
                        loadedLaserProfile.LaserProperties.WobblePattern = (LissajousWobblePattern)loadedWobbleRecipe;
                        success = true;
                    }
                    else if (loadedWobbleRecipe.GetType() == typeof(CustomWobblePattern))
                    {
                        loadedLaserProfile.LaserProperties.WobblePattern = (CustomWobblePattern)loadedWobbleRecipe;
                        success = true;
                    }
                    else if (loadedWobbleRecipe.GetType() == typeof(ConstantFluenceCircularWobblePattern)
                        || loadedWobbleRecipe.GetType() == typeof(ConstantOverlapCircularWobblePattern) ||
                        loadedWobbleRecipe.GetType() == typeof(ConstantPeriodCircularWobblePattern))
                    {
                        loadedLaserProfile.LaserProperties.WobblePattern = (CircularWobblePattern)loadedWobbleRecipe;
                        success = true;
                    }
                }

                // On failure a modal message box blocks until it is dismissed, even while loading,
                // and the recipe name is cleared. The pattern already in LaserProperties is kept.
                if (!success)
                {
                    string resultsString = "Error in loading wobble recipe file " + loadedLaserProfile.LaserProperties.SelectedWobbleRecipeName + ". Proceeding with existing parameters.";
                    string resultsCaption = "Wobbld Recipe File Error";

                    MessageBox.Show(resultsString, resultsCaption);
                    loadedLaserProfile.LaserProperties.SelectedWobbleRecipeName = string.Empty;
                }
            }

            // Reached whether or not a recipe loaded: when no pattern is set, one is built from
            // the legacy thickness and overlap values. Example: thickness 0.5 with overlap 30
            // enables wobble and builds a constant-fluence circular pattern from (0.5, 30).
            // Thickness 0 leaves EnableWobble as it was but still sets a pattern.
            if (loadedLaserProfile.LaserProperties.WobblePattern == null)
            {
                //transitional code to make loading of old profiles work with new methods.
                var overlapPercentage = loadedLaserProfile.LaserProperties.WobbleOverlapPercentage;
                var thickness = loadedLaserProfile.LaserProperties.WobbleThickness;
                if (thickness > 0)
                {
                    loadedLaserProfile.LaserProperties.EnableWobble = true;
                }
                loadedLaserProfile.LaserProperties.WobblePattern = new ConstantFluenceCircularWobblePattern(thickness, overlapPercentage);
            }
        }

        private void SaveLaserProfileUsingJsonFormat(string fileName, LaserProfile profile)
        {

            // File.WriteAllText creates or overwrites the target. The indented text passes through
            // JToken.Parse and ToString, which emits it indented again.
            var jsonSerializationSettings = new JsonSerializerSettings
            {
                ContractResolver = BaseFirstContractResolver.Instance
            };

            //Copy the object first, so we don't corrupt the in-memory model
            LaserProfile profileCopy = new LaserProfile();
            profileCopy.Copy(profile);

            //ignore any name on disk and set to the file name.
            //This allows bitwise comparison between JSON and XML stored profiles. 
            profileCopy.ProfileName = Path.GetFileNameWithoutExtension(fileName);

            //Convert original object to JSON
            string jsonText = JsonConvert.SerializeObject(profile, Newtonsoft.Json.Formatting.Indented, jsonSerializationSettings);

            //Write the JSON out to a file
            File.WriteAllText(fileName, JToken.Parse(jsonText).ToString());
        }

        /// <summary>
        /// True only when a content_type was read and equals "laser_profile" ignoring case. A JSON
        /// null for content_type sets the flag but leaves a null string; Equals then throws
        /// NullReferenceException, which the JSON loader turns into its generic error.
        /// </summary>
        private bool IsValidContentSet()
        {
            if (isContentSet && contentType.Equals(laserContentType, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private void SaveLaserProfileUsingXmlFormat(string fileName)
        {
            XmlDocument profileDocument = new XmlDocument();
            // The writer appends into an in-memory XmlDocument. It is disposed at the end of this
            // using block, before Save, so that everything written has reached the document.
            using (XmlWriter profileWriter = profileDocument.CreateNavigator().AppendChild())
            {
                //Writing In XML Format
                profileWriter.WriteStartDocument();
                profileWriter.WriteStartElement("LaserProfile");

                // Write the attribute.
                profileWriter.WriteStartAttribute("Version");
                // Always stamps LatestVersion with three decimals ("1.200"), whatever this
                // instance's Version holds, since the elements below are always the full latest
                // set.
                profileWriter.WriteValue(LatestVersion.ToString("f3", CultureInfo.InvariantCulture));
                profileWriter.WriteEndAttribute();

                // The element names are only informative: the reader reads by position, so the
                // order here, not the names, must match LoadLaserProfileFromXmlFile.
                profileWriter.WriteElementString(nameof(DistanceUnitName), DistanceUnitName);
                profileWriter.WriteElementString(nameof(TimeUnitName), TimeUnitName);
                profileWriter.WriteElementString(nameof(AngleUnitName), AngleUnitName);
                profileWriter.WriteElementString(nameof(Laser), Laser);
                profileWriter.WriteElementString(nameof(Material), Material);
                profileWriter.WriteElementString("Process", LaserProcess);

                // The stored name is the target file name without extension, not ProfileName.
                profileWriter.WriteElementString(nameof(ProfileName), Path.GetFileNameWithoutExtension(fileName));
                profileWriter.WriteElementString(nameof(ImageByteString), ImageByteString);
                profileWriter.WriteElementString(nameof(Description), Description);
                // Stored as one signed ARGB integer in invariant culture, which ConvertToColor
                // parses back.
                profileWriter.WriteElementString(nameof(Color), Color.ToArgb().ToString(CultureInfo.InvariantCulture));
                LaserProperties.XmlSerialize(profileWriter);

                profileWriter.WriteEndElement();
                profileWriter.WriteEndDocument();
            }
            //Save Xml File
            profileDocument.Save(fileName);
        }
        #endregion
    }
    #region LaserProfileLibrary
    /// <summary>
    /// Data structure to store profile name in Library.
    /// </summary>
    [XmlRoot("LaserProfileManager")]
    public class LaserProfileLibrary
    {
        #region Constuctor
        /// <summary>
        /// Constructor
        /// </summary>
        public LaserProfileLibrary()
        {
            // Default version carried by a newly constructed library, including the empty one
            // written when a library file cannot be read.
            Version = 10029;
            MaterialList = new System.Collections.ObjectModel.ObservableCollection<string>();
            ProcessList = new System.Collections.ObjectModel.ObservableCollection<string>();
        }
        #endregion

        /// <summary>
        /// Version
        /// </summary>
        [XmlAttribute]
        public int Version { set; get; }

        /// <summary>
        /// The List of registered material names in the Laser Profile List.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> MaterialList { set; get; }

        /// <summary>
        /// The list of registered process in the Laser Profile List.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ProcessList { set; get; }

        /// <summary>
        /// Serialize To XML
        /// </summary>
        /// <param name="filePath"></param>
        public void XmlSerialize(string filePath)
        {
            // StreamWriter creates the file or overwrites an existing one at filePath.
            StreamWriter streamWriter = new StreamWriter(filePath);
            FastXmlSerializer.Serialize(streamWriter, this);
            streamWriter.Close();
        }

        /// <summary>
        /// Deserialize From XML
        /// </summary>
        /// <param name="xmlPath"></param>
        public static LaserProfileLibrary XmlDeserialize(string xmlPath)
        {
            // Returns the stored library when it can be read. On an IOException (which includes a
            // missing file) or an InvalidOperationException, the file is replaced by a new empty
            // library and that library is returned. A stream that deserializes to something other
            // than a LaserProfileLibrary yields null without a rewrite.
            bool importErrorFile = false;
            LaserProfileLibrary profileLibrary = null;
            StreamReader streamReader = null;

            try
            {
                streamReader = new StreamReader(xmlPath);
                FastXmlSerializer xmlSerializer = new FastXmlSerializer(typeof(LaserProfileLibrary));

                // Deserialization.
                profileLibrary = (xmlSerializer.Deserialize(streamReader) as LaserProfileLibrary);
            }
            catch (IOException)
            {
                importErrorFile = true;
            }
            catch (InvalidOperationException)
            {
                importErrorFile = true;
            }
            finally
            {
                // Closing in finally, before the rewrite below, releases the file so the same path
                // can be opened for writing.
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            // An exception while writing the default library is not caught and reaches the caller.
            if (importErrorFile)
            {
                profileLibrary = new LaserProfileLibrary();
                profileLibrary.XmlSerialize(xmlPath);
            }

            return profileLibrary;
        }
    }
    #endregion LaserProfileLibrary
}
