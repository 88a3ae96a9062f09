using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Implements the laser on time pixel modulation
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LaserOnTimePixelModulation : PixelModulationBase
    {
        private float laserOnTime;
        private float settlingTime;

        /// <summary>
        /// Unlike the other modulation types, this override has no Smapi attribute.
        /// </summary>
        public override PixelModulation ModulationType => PixelModulation.LaserOnTime;

        /// <summary>
        /// Gets/sets the laser on time
        /// </summary>
        [JsonProperty(PropertyName = "laser_on_time")]
        public float LaserOnTime
        {
            get { return this.laserOnTime; }
            set
            {
                this.laserOnTime = value;
                base.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets/sets the settling time
        /// </summary>
        [JsonProperty(PropertyName = "settling_time")]
        public float SettlingTime
        {
            get { return this.settlingTime; }
            set
            {
                this.settlingTime = value;
                base.IsDirty = true;
            }
        }

        #region Generic Member Functions

        /// <summary>
        /// Copies the given modulation into this instance
        /// </summary>
        public override void Copy(PixelModulationBase source)
        {
            // The cast throws for other modulation types; the base lead-in and lead-out are not
            // copied.
            LaserOnTimePixelModulation laserOnTimeSource = (LaserOnTimePixelModulation)source;
            this.LaserOnTime = laserOnTimeSource.LaserOnTime;
            this.SettlingTime = laserOnTimeSource.SettlingTime;
        }

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        public LaserOnTimePixelModulation()
        {
            // Defaults go to the fields directly, so construction leaves IsDirty false.
            this.laserOnTime = 100.0f;
            this.settlingTime = 50.0f;
        }
    }
}
