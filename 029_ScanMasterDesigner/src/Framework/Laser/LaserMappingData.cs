/*
 * Holds laser recipe mapping settings that Newtonsoft.Json reads and writes, limited to properties
 * marked with JsonProperty. A new instance starts with empty collections and the newer version
 * value. A "map_details" object in incoming JSON is folded into MappingData. It has no getter, so
 * it is read but not written back.
 */
#region Using Directives

using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#endregion

namespace ScanMasterDesigner.Framework.Laser {
    [JsonObject(MemberSerialization.OptIn)]
    public class LaserMappingData {
        private const float VERSION_PRE_1 = 1.0f;
        private const float VERSION_1 = 1.1f;

        public LaserMappingData() {
            MappingData = new Dictionary<string, LaserToolMapDetails>();
            MapDetails = new Dictionary<string, string>();

            // JSON without a "version" field keeps this value after deserialization.
            Version = VERSION_1;
        }

        #region JSON Properties

        [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string MappingFileName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "recipe_map_mode")]
        public LaserRecipeMapMode RecipeMapMode { get; set; }

        [JsonProperty(PropertyName = "recipe_map_details")]
        public Dictionary<string, LaserToolMapDetails> MappingData { get; set; }

        [JsonProperty(PropertyName = "map_details")]
        private Dictionary<string, string> MapDetails {
            set {
                if (value == null) {
                    return;
                }

                foreach (var entry in value) {
                    // Entries whose key or value is null or empty are skipped.
                    if (string.IsNullOrEmpty(entry.Key) || string.IsNullOrEmpty(entry.Value)) {
                        continue;
                    }

                    // Dictionary.Add throws if the key already exists in MappingData.
                    MappingData.Add(entry.Key, new LaserToolMapDetails(entry.Value, string.Empty));
                }
            }
        }
        #endregion
    }
}
