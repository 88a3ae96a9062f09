using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;

namespace ScanMaster.Data
{
    /// <summary>
    /// Hatch profile contains primary hatch parameter information set by customer. 
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class HatchProfile
    {

        #region Serialized Properties

        /// <summary>
        /// Get file format version
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }

        /// <summary>
        /// Disclosed type of file
        /// </summary>
        [JsonProperty(PropertyName = "content_type")]
        private string contentType { get { return currentContentType; } set { isContentSet = true; currentContentType = value; } }

        /// <summary>
        /// Hatch profile name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string ProfileName { get { return profileName; } set { profileName = value; } }

        /// <summary>
        /// Color of profile
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        private int[] ColorRGB
        {
            get
            {
                // Only R, G and B are written, so alpha is never saved. Pure red becomes [255, 0,
                // 0].
                return new int[] { color.R, color.G, color.B };
            }
            set
            {
                int[] rgbArr = value;
                // Arrays with fewer than three entries are ignored, so the colour keeps its
                // current value (Black from the constructor). Any alpha in the JSON is dropped,
                // because FromArgb with three values gives an opaque colour.
                if (rgbArr.Length > 2)
                {
                    color = System.Drawing.Color.FromArgb(rgbArr[0], rgbArr[1], rgbArr[2]);
                }
            }
        }

        /// <summary>
        /// Get Hatch profile associated color
        /// </summary>
        public System.Drawing.Color Color { get => color; set => color = value; }

        /// <summary>
        /// Get the Distance unit NAme as string.
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        private string DistanceUnitName
        {
            get
            {
                // Writes the enum member name, which the setter reads back, as it reads
                // "Millimeters" and "Inches".
                return distanceUnit.ToString();
            }
            set
            {
                // A null, empty or unrecognised unit name leaves the current unit unchanged, so a
                // file without this key loads as millimetres.
                if (!string.IsNullOrEmpty(value))
                {
                    UnitType unit;
                    if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Millimeter;
                    }
                    else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Inch;
                    }
                    else if (Enum.TryParse(value, true, out unit))
                    {
                        distanceUnit = unit;
                    }
                }
            }
        }

        /// <summary>
        /// Get Hatch profile associated distance unit
        /// </summary>
        public UnitType DistanceUnit { get => distanceUnit; set => distanceUnit = value; }


        /// <summary>
        /// Get the Angle unit NAme as string.
        /// </summary>
        [JsonProperty(PropertyName = "angle_unit_name")]
        private string AngleUnitName
        {
            get
            {
                return angleUnit.ToString();
            }
            set
            {
                // Unknown or missing names keep the current angle unit, which defaults to radians.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals("Radians", StringComparison.InvariantCultureIgnoreCase))
                    {
                        angleUnit = AngleUnitType.Radians;
                    }
                    else if (value.Equals("Degrees", StringComparison.InvariantCultureIgnoreCase))
                    {
                        angleUnit = AngleUnitType.Degrees;
                    }
                }
            }
        }

        /// <summary>
        /// Get Hatch profile associated angle unit
        /// </summary>
        public AngleUnitType AngleUnit { get => angleUnit; set => angleUnit = value; }

        /// <summary>
        /// Get Hatch laser process used.
        /// </summary>
        [JsonProperty(PropertyName = "process")]
        public string LaserProcess { get => laserProcess; set => laserProcess = value; }

        /// <summary>
        /// Get Hatch profile associated laser 
        /// </summary>
        [JsonProperty(PropertyName = "laser")]
        public string Laser { get => laser; set => laser = value; }

        /// <summary>
        /// Get Hatch profile associated material
        /// </summary>
        [JsonProperty(PropertyName = "material")]
        public string Material { get => material; set => material = value; }

        /// <summary>
        /// Get description associated with Hatch profile.
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get => description; set => description = value; }

        /// <summary>
        /// Get hatch image byte string associated with Hatch profile.
        /// </summary>
        [JsonProperty(PropertyName = "image_byte_string")]
        public string ImageByteString { get => imageByteString; set => imageByteString = value; }


        /// <summary>
        /// Get Hatch pattern associated with Hatch profile.
        /// </summary>
        [JsonProperty(PropertyName = "hatch_pattern")]
        public IList<HatchPattern> HatchPatternList { get => hatchPattrenList; set => hatchPattrenList = value; }
        #endregion

        #region Properties
        /// <summary>
        /// get latest version of Hatch profile file.
        /// </summary>
        public static float LatestVersion { get { return VersionOnePointZero; } }
        #endregion

        #region members
        private UnitType distanceUnit;
        private AngleUnitType angleUnit;
        private string profileName;
        private string imageByteString;
        private string laserProcess;
        private string laser;
        private string material;
        private string description;
        private System.Drawing.Color color;
        private IList<HatchPattern> hatchPattrenList;
        #endregion

        #region private methods
        /// <summary>
        /// Versions
        /// </summary>
        private const float VersionOnePointZero = 1.0f;

        /// <summary>
        /// Hatch Json file content type
        /// </summary>
        private string hatchContentType = "hatch_patterns";


        /// <summary>
        /// Set to true only by the content_type setter. This separates a file that has the key from
        /// one that relies on the constructor's default content type.
        /// </summary>
        private bool isContentSet = false;

        /// <summary>
        /// Stores the cuurrent content type
        /// </summary>
        private string currentContentType;

        private bool LoadHatchProfileFromJSONFile(string fileName, out string errorMessage)
        {
            errorMessage = string.Empty;
            return LoadHatchProfileFromFile(fileName, this, out errorMessage);
        }

        /// <summary>
        /// Reads only up to the first non-empty line. It returns true only if that line, after
        /// leading whitespace is trimmed, starts with fileStartText. An empty file returns false.
        /// </summary>
        private bool IsValidJsonFileType(string fileName, string fileStartText)
        {
            bool returnVal = false;
            using (StreamReader sReader = new StreamReader(fileName))
            {
                string fileContent;
                while ((fileContent = sReader.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(fileContent))
                    {
                        // The first non-empty line decides the result either way, so the loop
                        // never looks past it.
                        if (false == fileContent.TrimStart().StartsWith(fileStartText))
                        {
                            break;
                        }
                        returnVal = true;
                        break;
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Common method to load hatch profiles.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="hatchProfile"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool LoadHatchProfileFromFile(string fileName, HatchProfile hatchProfile, out string errorMessage)
        {
            bool returnval = false;
            errorMessage = string.Empty;

            // Failures are reported through errorMessage instead of being thrown. Serialization
            // errors and missing files keep their own text, and everything else gets a generic
            // message.
            try
            {
                //Convert JSON to HatchProfile object.
                HatchProfile loadedProfile = JsonConvert.DeserializeObject<HatchProfile>(File.ReadAllText(fileName), new HatchPatternConverter());
                if (null != loadedProfile && null != hatchProfile)
                {
                    // A JSON file is accepted only if it contains a content_type equal to
                    // "hatch_patterns", ignoring case. Otherwise the target profile is left
                    // untouched and false is returned with no error message.
                    if (loadedProfile.IsValidContentSet())
                    {
                        // Values are copied into the existing instance, so callers keep their
                        // reference and see the loaded data.
                        hatchProfile.Copy(loadedProfile);
                        returnval = true;
                    }
                }
            }
            catch (JsonSerializationException serializeEx)
            {
                errorMessage = "Json Serialization Exception occured. \n" + serializeEx.Message;
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                errorMessage = fileNotFoundEx.Message;
            }
            catch (Exception)
            {
                errorMessage = "Error occured in Serialization of Hatch Profile.";
            }

            return returnval;
        }

        private void SaveToJsonFile(string fileName, HatchProfile hatchProfile)
        {
            // BaseFirstContractResolver controls the order of the properties in the output.
            var settings = new JsonSerializerSettings
            {
                ContractResolver = BaseFirstContractResolver.Instance
            };
            string profileJson = JsonConvert.SerializeObject(hatchProfile, Formatting.Indented, settings);
            // The JSON is re-parsed and rewritten through JToken before it is saved. An existing
            // file is overwritten.
            File.WriteAllText(fileName, JToken.Parse(profileJson).ToString());
        }

        private bool IsValidContentSet()
        {
            bool isValid = false;
            // The isContentSet check comes first. The constructor already fills in the default
            // content type, so without the flag a file with no content_type would pass.
            if (isContentSet && contentType.Equals(hatchContentType, StringComparison.InvariantCultureIgnoreCase))
            {
                isValid = true;
            }

            return isValid;
        }
        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public HatchProfile()
        {
            // The list starts empty rather than null, so Copy can Clear and Add without a null
            // check.
            hatchPattrenList = new List<HatchPattern>();

            color = System.Drawing.Color.Black;

            // The default content type lets a new profile serialize with content_type
            // "hatch_patterns", which keeps saved files loadable. The flag stays false until
            // deserialization sets the key.
            currentContentType = hatchContentType;
            isContentSet = false;

            // New profiles are stamped with the current format version, 1.0.
            Version = LatestVersion;
            this.distanceUnit = UnitType.Millimeter;
            this.angleUnit = AngleUnitType.Radians;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Checks if both the profile is equal or not.
        /// </summary>
        /// <param name="profileA"></param>
        /// <param name="profileB"></param>
        /// <returns></returns>
        public static bool IsEqual(HatchProfile profileA, HatchProfile profileB)
        {            
            if(profileA.DistanceUnit == profileB.DistanceUnit &&
                profileA.AngleUnit == profileB.AngleUnit && 
                profileA.Description == profileB.Description &&
                profileA.ImageByteString == profileB.ImageByteString &&
                profileA.LaserProcess == profileB.LaserProcess &&
                profileA.Material == profileB.Material &&
                profileA.Laser == profileB.Laser &&
                profileA.Color == profileB.Color)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Save Hatch profile
        /// </summary>
        /// <param name="fileName">Name of the file with .hatch extension</param>
        public void SaveHatchProfile(string fileName)
        {
            SaveToJsonFile(fileName, this);
        }

        /// <summary>
        /// Loads Hatch profile
        /// </summary>
        /// <param name="fileName"> Name of the file with .hatch extension</param>
        /// <param name="errorMessage">Error if any while loading the file</param>
        /// <returns>bool if hatch profile load successfully</returns>
        public bool LoadHatchProfile(string fileName, out string errorMessage)
        {
            // Returns false when the first non-empty line does not start with "{". In that case
            // errorMessage stays empty, and the only message given is for a missing file.
            bool loadHatchProfileRet = false;
            errorMessage = string.Empty;

            // File.Exists is checked first so that a missing file gets its own message before any
            // reader is opened.
            if (File.Exists(fileName))
            {
                if (IsValidJsonFileType(fileName, "{"))
                {
                    loadHatchProfileRet = LoadHatchProfileFromJSONFile(fileName, out errorMessage);

                }
            }
            else
            {
                errorMessage = "File could not found.";
            }

            return loadHatchProfileRet;
        }

        #endregion
        #region internal methods

        /// <summary>
        /// Copy all the values from one profile to another profile
        /// </summary>
        /// <param name="sourceProfile">Profile to be copied from</param>
        internal void Copy(HatchProfile sourceProfile)
        {
            // Version and content type are not copied, so the target keeps its own values.
            DistanceUnit = sourceProfile.DistanceUnit;
            AngleUnit = sourceProfile.AngleUnit;
            Description = sourceProfile.Description;
            ImageByteString = sourceProfile.ImageByteString;
            LaserProcess = sourceProfile.LaserProcess;
            Material = sourceProfile.Material;
            Color = sourceProfile.Color;
            Laser = sourceProfile.Laser;
            ProfileName = sourceProfile.ProfileName;
            // The target list is cleared before any patterns are added, so entries from earlier
            // loads do not build up.
            hatchPattrenList.Clear();

            // Null entries in the source are skipped. Each pattern is cloned, so the two profiles
            // never share HatchPattern instances.
            foreach (var hatchPattern in sourceProfile.hatchPattrenList)
            {
                if (null != hatchPattern)
                {
                    hatchPattrenList.Add(hatchPattern.Clone());
                }
            }
        }
        #endregion

    }
}
