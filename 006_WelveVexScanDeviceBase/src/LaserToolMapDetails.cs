using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Laser and hatch recipe names mapped to a tool
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LaserToolMapDetails
    {
        /// <summary>
        /// Gets/sets the laser recipe name
        /// </summary>
        [JsonProperty(PropertyName = "laser_recipe")]
        public string LaserRecipeName { get; set; }

        /// <summary>
        /// Gets/sets the hatch recipe name
        /// </summary>
        [JsonProperty(PropertyName = "hatch_recipe")]
        public string HatchRecipeName { get; set; }

        /// <summary>
        /// The chained constructor already sets both names to empty, so the body repeats it. Being
        /// private, this constructor is only for use by the JSON deserializer.
        /// </summary>
        private LaserToolMapDetails() : this(string.Empty, string.Empty)
        {
            LaserRecipeName = string.Empty;
            HatchRecipeName = string.Empty;
        }

        /// <param name="laserRecipeName">Laser recipe name</param>
        /// <param name="hatchRecipeName">Hatch recipe name</param>
        public LaserToolMapDetails(string laserRecipeName, string hatchRecipeName)
        {
            LaserRecipeName = laserRecipeName;
            HatchRecipeName = hatchRecipeName;
        }
    }
}
