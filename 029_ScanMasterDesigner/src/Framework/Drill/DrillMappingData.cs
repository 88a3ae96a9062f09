using Newtonsoft.Json;
using System.Collections.Generic;

namespace ScanMasterDesigner.Framework.Drill
{    
    /// <summary>
    /// With OptIn, only members marked JsonProperty are serialized, under the lowercase names
    /// given.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DrillMappingData
    {
        // CONSTANT
        private const float DRILL_FILE_VERSION = 1.0f;

        /// <summary>
        /// A new instance is stamped with the current format version and an empty map, so
        /// MappingData is never null unless it is set later. During deserialization, a version or
        /// map missing from the JSON keeps these values.
        /// </summary>
        public DrillMappingData()
        {
            this.MappingData = new Dictionary<string, string>();
            this.Version = DRILL_FILE_VERSION;
        }

        /// <summary>
        /// 
        /// This property highlights the version of Drill mapping file,
        /// which will be useful when we decide to make certain changes to
        /// drill mapping along with its backward compatibility
        /// For Version 1, one drill mapping file has one set of drill data
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }

        /// <summary>
        /// This property holds the file name of the mapping file in the system
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string MappingFileName { get; set; }

        /// <summary>
        /// Dictionary which stores the256 drill IDs and its corresponding angle with respect to 0 degree
        /// </summary>
        [JsonProperty(PropertyName = "map_details")]
        public Dictionary<string, string> MappingData { get; set; }
    }
}
