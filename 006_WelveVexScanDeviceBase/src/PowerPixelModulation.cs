using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Implements power pixel modulation
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class PowerPixelModulation : PixelModulationBase
    {
        private PowerPort port;

        [SmapiCppIgnored]
        public override PixelModulation ModulationType => PixelModulation.Power;
        
        /// <summary>
        /// Gets/sets the port to use for power modulation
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
                // Assigning the port always sets the dirty flag.
                base.IsDirty = true;
            }
        }

        /// <summary>
        /// Copies the given modulation into this instance
        /// </summary>
        [SmapiCppIgnored]
        public override void Copy(PixelModulationBase source)
        {
            // The cast throws for other modulation types; lead-in and lead-out are not copied
            // because the base Copy is not called.
            PowerPixelModulation powerModSource = (PowerPixelModulation)source;
            this.Port = powerModSource.Port;
        }
    }
}
