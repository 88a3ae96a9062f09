/*
 * Base for pixel modulations: lead-in, lead-out and a dirty flag that every setter raises. JSON is
 * opt-in, with the "type" tag, lead_in and lead_out written in that order, and derived classes
 * append their own properties. Derived types supply ModulationType, and Copy transfers the shared
 * lead values through the setters.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Base (abstract) class for pixel modulation
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public abstract class PixelModulationBase
    {
        private float leadIn;
        private float leadOut;

        /// <summary>
        /// Gets the type of this modulation
        /// </summary>
        public abstract PixelModulation ModulationType { get; }
        /// <summary>
        /// Private and read-only, so Json.NET writes it but has nothing to assign when reading it
        /// back.
        /// </summary>
        [JsonProperty(PropertyName = "type", Order = 1)]
        [System.Reflection.Obfuscation(Exclude = true)]
        private string PixelModulationType
        {
            get
            {
                string type = string.Empty;
                // A modulation value outside these four cases yields an empty tag.
                switch (this.ModulationType)
                {
                    case PixelModulation.JumpAndFire:
                        type = "jump_and_fire";
                        break;
                    case PixelModulation.Power:
                        type = "power";
                        break;
                    case PixelModulation.LaserOnTime:
                        type = "laser_on_time";
                        break;
                    case PixelModulation.PulseWidth:
                        type = "pulse_width";
                        break;
                }
                return type;
            }
        }


        /// <summary>
        /// Gets/sets the pixel modulation lead in
        /// </summary>
        [JsonProperty(PropertyName = "lead_in", Order = 2)]
        public float LeadIn
        {
            get { return this.leadIn; }
            set
            {
                this.leadIn = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets/sets the pixel modulation lead out
        /// </summary>
        [JsonProperty(PropertyName = "lead_out", Order = 3)]
        public float LeadOut
        {
            get { return this.leadOut; }
            set
            {
                this.leadOut = value;
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Only derived classes can set it; the setters here only ever set it to true.
        /// </summary>
        public bool IsDirty { get; protected set; }

        /// <summary>
        /// Class constructor
        /// </summary>
        public PixelModulationBase()
        {
        }

        /// <summary>
        /// Copies the given modulation into this instance
        /// </summary>
        public virtual void Copy(PixelModulationBase source)
        {
            // Using the setters marks this instance dirty after a copy.
            this.LeadIn = source.LeadIn;
            this.LeadOut = source.LeadOut;
        }
    }
}
