/*
 * Holds the jump-and-fire settings for pixel modulation: settling time, laser-on time, pulse
 * period and the power port. Every setter marks the shared IsDirty flag in the base class. The
 * type tag "jump_and_fire" comes from ModulationType through the base class's JSON type property.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Implements the jump and fire pixel modulation
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class JumpAndFirePixelModulation : PixelModulationBase
    {
        private float laserOnTime;
        private float pulsePeriod;
        private PowerPort port;
        private float settlingTime;

        /// <summary>
        /// The base class maps this value to the JSON "type" tag "jump_and_fire".
        /// </summary>
        [SmapiCppIgnored]
        public override PixelModulation ModulationType => PixelModulation.JumpAndFire;

        /// <summary>
        /// Gets/sets the settling time
        /// </summary>
        [JsonProperty(PropertyName = "settling_time")]
        [SmapiCppIncluded]
        public float SettlingTime
        {
            get { return this.settlingTime; }
            // Each setter raises IsDirty even when the value is unchanged.
            set
            {
                this.settlingTime = value;
                base.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets/sets the laser on time
        /// </summary>
        [JsonProperty(PropertyName = "laser_on_time")]
        [SmapiCppIncluded]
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
        /// Gets/sets the pulse period
        /// </summary>
        [JsonProperty(PropertyName = "pulse_period")]
        [SmapiCppIncluded]
        public float PulsePeriod
        {
            get { return this.pulsePeriod; }
            set
            {
                this.pulsePeriod = value;
                base.IsDirty = true;
            }
        }

        
        /// <summary>
        /// Gets/sets the jump and fire port
        /// </summary>
        [JsonProperty(PropertyName = "port")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [SmapiCppIncluded]
        public PowerPort Port
        {
            get { return this.port; }
            set
            {
                this.port = value;
                base.IsDirty = true;
            }
        }

        /// <summary>
        /// Copies the given modulation into this instance
        /// </summary>
        [SmapiCppIgnored]
        public override void Copy(PixelModulationBase source)
        {
            // The cast throws InvalidCastException if the source is another modulation type.
            // Assignment goes through the setters, so the target ends up dirty.
            JumpAndFirePixelModulation jumpAndFireSource = (JumpAndFirePixelModulation)source;
            this.SettlingTime = jumpAndFireSource.SettlingTime;
            this.LaserOnTime = jumpAndFireSource.LaserOnTime;
            this.Port = jumpAndFireSource.Port;
            this.PulsePeriod = jumpAndFireSource.PulsePeriod;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public JumpAndFirePixelModulation()
        {
            // Defaults are written to the fields directly, bypassing the setters, so a new
            // instance starts with IsDirty false; Port keeps its enum default.
            this.laserOnTime = 100.0f;
            this.pulsePeriod = 100.0f;
            this.settlingTime = 50.0f;
        }
    }
}
