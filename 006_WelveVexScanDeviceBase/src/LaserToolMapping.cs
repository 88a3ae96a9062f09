using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelveVex.ScanDevice.Base
{
    #region LaserToolMapping Object Version 1.1
    /// <summary>
    /// Class for LaserToolMapping deserialize and serialize
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LaserToolMapping
    {
        private const float VersionOnePointZero = 1.0f;
        private const float VersionOnePointOne = 1.1f;

        /// <summary>
        /// Property member for version, "Access.MyApplication.LaserToolmapping" returns 1.1
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        [SmapiCppIncluded]
        public float Version { get; set; }

        /// <summary>
        /// Property member to store the Filename, "Access.MyApplication.LaserToolmapping" returns filename "MyMapFileName.json" 
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        [SmapiCppIncluded]
        public string MappingFileName { get; set; }

        /// <summary>
        /// Property member for RecipeMapMode, default setting is GROUP, possiable options are GROUP or FLAG
        /// </summary>
        [JsonProperty(PropertyName = "recipe_map_mode")]
        [JsonConverter(typeof(StringEnumConverter))]
        [SmapiCppIncluded]
        public LaserToolMapMode RecipeMapMode { get; set; }  // Can be set to GROUP or FLAG.

        /// <summary>
        /// Property member to store LaserRecipeName along with LaserTool position to drill Off position 
        /// </summary>	
        [JsonProperty(PropertyName = "recipe_map_details")]
        public Dictionary<string, LaserToolMapDetails> MappingData { get; set; }

        // RecipeMap data value, this data is from a Laser Application Matrix Report column.  This data is used for the GROUP and FLAG mode drilling

        [JsonProperty(PropertyName = "map_details")]
        private Dictionary<string, string> LaserRecipeData
        {
            // Write-only and private, so "map_details" is read from JSON but never written out.
            set
            {
                if (value != null)
                {
                    // Adds into MappingData, so MappingData must exist before this runs; a key
                    // already present throws ArgumentException.
                    foreach (var RecipeData in value)
                    {
                        // Check for empty fields,  not empty, create new LaserToolMapDetails object to store data
                        if (!string.IsNullOrEmpty(RecipeData.Key) && !string.IsNullOrEmpty(RecipeData.Value))
                        {
                            MappingData.Add(RecipeData.Key, new LaserToolMapDetails(RecipeData.Value, string.Empty));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Default Constructor for LaserToolMapping
        /// </summary>
        public LaserToolMapping()
        {
            // MappingData must be created before LaserRecipeData is assigned, because that setter
            // adds to it.
            MappingData = new Dictionary<string, LaserToolMapDetails>();
            LaserRecipeData = new Dictionary<string, string>();
            // New objects default to version 1.1; VersionOnePointZero is declared but never used
            // here.
            Version = VersionOnePointOne;
        }

        /// <param name="path">Filepath</param>
        [SmapiCppIncluded]
        public static LaserToolMapping CreateLaserToolMapping(string path)
        {
            LaserToolMapping laserToolMap;
            try
            {
                string validateError = string.Empty;

                // Step 1: Read data from file.
                laserToolMap = JsonFileSupporter.GetLaserToolMappingFromFile(path, out validateError);
                return laserToolMap;
            }
            catch (JsonSerializationException)
            {
                // Each catch rethrows unchanged, so all exceptions reach the caller with their
                // stack intact.
                throw;
            }
            catch (System.IO.FileNotFoundException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <param name="jsonString">JsonString</param>
        /// 
        [SmapiCppIncluded]
        public static LaserToolMapping CreateLaserToolMappingFromJsonString(string jsonString)
        {
            LaserToolMapping laserToolMap;
            try
            {
                string validateError = string.Empty;

                // Step 1: Read data from the JSON text.
                laserToolMap = JsonFileSupporter.GetLaserToolMappingFromJsonText(jsonString, out validateError);
                return laserToolMap;
            }
            catch (JsonSerializationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
    #endregion
}
