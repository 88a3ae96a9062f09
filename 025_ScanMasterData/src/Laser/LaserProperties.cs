/*
 * Holds one set of laser marking parameters (power, speeds, delays, pulse settings, velocity
 * compensation and wobble) and moves it through three formats: JSON through Newtonsoft attributes,
 * a versioned binary stream, and XML. An instance can be linked to a LaserVariable. While linked,
 * most getters return the variable's values instead of the local fields, and the distance-type
 * values (jump speed, marking speed, wobble thickness, max radial error) are multiplied by the
 * service's distance scale factor. A binary load records only the variable's name and raises a
 * pending flag, so UpdateLaserVariableReference must be called with a service afterwards to
 * restore the link. Unlinking through RemoveLaserVariableReference pulls the variable's properties
 * in and rescales the distance values, so the effective settings are kept.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// Under MemberSerialization.OptIn, only members marked JsonProperty take part in JSON. The
    /// link, the service, the variable name and the pending flag are not among them. The getters
    /// supply the values that are written, so serializing a linked object and reading it back gives
    /// an unlinked object holding the values that were in effect when it was written.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    [Obfuscation(Feature = "renaming", ApplyToMembers = true)]
    public class LaserProperties : LaserPropertyBase, IPropertyType, IBinarySerializable, ICloneable
    {
        /// <summary>
        /// This number is what the PropertyType member near the end of the class reports for this
        /// property type.
        /// </summary>
        public const int LaserPropertiesPropertyType = 20011;
        /// <summary>
        /// The name can be set while laserVariable is still null. After a binary load the name is
        /// present, but the object stays unlinked until UpdateLaserVariableReference resolves it.
        /// </summary>
        public string VariableName => variableName;

        /// <summary>
        /// Deserialize compares these constants with the version float read at the start of a
        /// binary stream to decide which fields are present and how they are encoded.
        /// XmlDeserialize uses Version4000 only for the PipelineDelay encoding. LatestVersion is
        /// the value every writer emits.
        /// </summary>
        private const float Version1000 = 10.0f;
        private const float Version1001 = 10.01f;
        private const float Version1002 = 10.02f;
        private const float Version2000 = 20.00f;
        private const float Version2001 = 20.01f;
        private const float Version2002 = 20.02f;
        private const float Version2003 = 20.03f;
        private const float Version2500 = 25.00f;
        private const float Version4000 = 40.00f;
        private const float Version4001 = 40.01f; // huge revision with extra wobble types added with classes with private members
        private const float Version4002 = 40.02f;
        private const float Version4003 = 40.03f;
        private const float Version4004 = 40.04f;

        /// <summary>
        /// These local values are returned whenever laserVariable is null. The setters below always
        /// write them, even while linked.
        /// </summary>
        private float power;
        private float markingSpeed;
        private float jumpSpeed;
        private int jumpDelay;
        private int laserOnDelay;
        private int laserOffDelay;
        private int markDelay;
        private int polyDelay;
        private float pipelineDelay;
        private float wobbleOverlapPercentage;
        private float wobbleThickness;
        private float modulationFrequency;
        private float dutyCycleOne;
        private float dutyCycleTwo;
        private int pulseWaveform;
        private int repeatCount;
        /// <summary>
        /// This is the name of the linked variable, empty when unlinked. It is written into the
        /// binary stream so the link can be found again by name after loading.
        /// </summary>
        private string variableName;
        private float breakAngle;
        private float maxRadialError;
        private float velocityCompensationAggressiveness;
        private float velocityCompensationLimit;
        private VelocityCompensationMode velocityCompensationMode;
        /// <summary>
        /// This is the fallback for WobblePatternType when the linked variable has no wobble
        /// pattern. Deserialize assigns it directly from the stream.
        /// </summary>
        private WobblePatternType wobblePatternType;
        private bool enableWobble;
        /// <summary>
        /// When this is non-null, most property getters read through it instead of the local
        /// fields. SetLaserVariable assigns it, and RemoveLaserVariableReference clears it.
        /// </summary>
        private LaserVariable laserVariable;
        /// <summary>
        /// The service supplies the distance scale factor and the variable lookup by name. Without
        /// it, ScaleDistanceProperty returns values unchanged and GetLaserVariable returns null.
        /// </summary>
        [NonSerialized]
        private ILaserVariableService laserVariableService;
        /// <summary>
        /// The flag is raised when Deserialize reads a variable name but has no LaserVariable to
        /// attach yet. SetLaserVariable clears it, and UpdateLaserVariableReference acts only while
        /// it is set.
        /// </summary>
        [NonSerialized]
        private bool laserVariableReferenceNotUpdated;

        /// <summary>
        /// The constructor sets this to LatestVersion and JSON may overwrite it. The binary and XML
        /// writers emit LatestVersion directly rather than this property.
        /// </summary>
        [JsonProperty(PropertyName = "version")]
        internal float version { get; set; }

        /// <summary>
        /// Unlike the other overrides, this getter never consults laserVariable and always returns
        /// the local value. The public property has no JsonProperty, so JSON input reaches it only
        /// through the write-only member below.
        /// </summary>
        public override float WobbleOverlapPercentage
        {
            get
            {
                return wobbleOverlapPercentage;
            }
            set
            {
                wobbleOverlapPercentage = value;
            }
        }

        /// <summary>
        /// These write-only members let JSON input with these keys set the values through the
        /// public setters. Newtonsoft never writes a property that has no getter, so the keys are
        /// not emitted on output.
        /// </summary>
        [JsonProperty(PropertyName = "wobble_overlap_percentage")]
        private float wobble_overlap_percentage { set { WobbleOverlapPercentage = value; } }

        [JsonProperty(PropertyName = "wobble_thickness")]
        private float wobble_thickness { set { WobbleThickness = value; } }

        /// <summary>
        /// When linked, this returns the variable's thickness times the distance scale factor. For
        /// example, a variable thickness of 0.2 with a factor of 1000 reads as 200. When unlinked,
        /// it returns the local field unscaled.
        /// </summary>
        public override float WobbleThickness
        {
            get
            {
                if (laserVariable != null)
                {
                    return ScaleDistanceProperty(laserVariable.LaserProperties.WobbleThickness);
                }
                else
                {
                    return wobbleThickness;
                }
            }
            set
            {
                wobbleThickness = value;
            }
        }

        /// <summary>
        /// Serialize writes this first, XmlSerialize writes it as the Version attribute, and the
        /// constructor assigns it to version.
        /// </summary>
        public static float LatestVersion => Version4004;

        /// <summary>
        /// While linked, this returns the variable's power unscaled. The setter only changes the
        /// local field, so a value set while linked stays hidden until the link is removed. That
        /// value then applies unless RemoveLaserVariableReference's copy replaces it.
        /// </summary>
        [JsonProperty(PropertyName = "power")]
        public override float Power
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.Power;
                }
                else
                {
                    return power;
                }
            }
            set
            {
                power = value;
            }
        }

        /// <summary>
        /// Jump speed is a distance-based value, so a linked read is scaled. For example, a
        /// variable value of 800 with a factor of 0.5 reads as 400.
        /// </summary>
        [JsonProperty(PropertyName = "jump_speed")]
        public override float JumpSpeed
        {
            get
            {
                if (laserVariable != null)
                {
                    return ScaleDistanceProperty(laserVariable.LaserProperties.JumpSpeed);
                }
                else
                {
                    return jumpSpeed;
                }
            }
            set
            {
                jumpSpeed = value;
            }
        }

        /// <summary>
        /// Marking speed is scaled on a linked read in the same way as JumpSpeed.
        /// </summary>
        [JsonProperty(PropertyName = "marking_speed")]
        public override float MarkingSpeed
        {
            get
            {
                if (laserVariable != null)
                {
                    return ScaleDistanceProperty(laserVariable.LaserProperties.MarkingSpeed);
                }
                else
                {
                    return markingSpeed;
                }
            }
            set
            {
                markingSpeed = value;
            }
        }

        /// <summary>
        /// Jump delay, like the other delay and pulse values below, passes through from the linked
        /// variable without scaling.
        /// </summary>
        [JsonProperty(PropertyName = "jump_delay")]
        public override int JumpDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.JumpDelay;
                }
                else
                {
                    return jumpDelay;
                }
            }
            set
            {
                jumpDelay = value;
            }
        }

        [JsonProperty(PropertyName = "laser_on_delay")]
        public override int LaserOnDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.LaserOnDelay;
                }
                else
                {
                    return laserOnDelay;
                }
            }
            set
            {
                laserOnDelay = value;
            }
        }

        [JsonProperty(PropertyName = "laser_off_delay")]
        public override int LaserOffDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.LaserOffDelay;
                }
                else
                {
                    return laserOffDelay;
                }
            }
            set
            {
                laserOffDelay = value;
            }
        }

        [JsonProperty(PropertyName = "mark_delay")]
        public override int MarkDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.MarkDelay;
                }
                else
                {
                    return markDelay;
                }
            }
            set
            {
                markDelay = value;
            }
        }

        [JsonProperty(PropertyName = "poly_delay")]
        public override int PolyDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.PolyDelay;
                }
                else
                {
                    return polyDelay;
                }
            }
            set
            {
                polyDelay = value;
            }
        }

        /// <summary>
        /// The value is a float here, but binary and XML data older than Version4000 store it as an
        /// integer. Both readers handle that case.
        /// </summary>
        [JsonProperty(PropertyName = "pipeline_delay")]
        public override float PipelineDelay
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.PipelineDelay;
                }
                else
                {
                    return pipelineDelay;
                }
            }
            set
            {
                pipelineDelay = value;
            }
        }

        [JsonProperty(PropertyName = "modulation_frequency")]
        public override float ModulationFrequency
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.ModulationFrequency;
                }
                else
                {
                    return modulationFrequency;
                }
            }
            set
            {
                modulationFrequency = value;
            }
        }

        [JsonProperty(PropertyName = "duty_cycle_one")]
        public override float DutyCycleOne
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.DutyCycleOne;
                }
                else
                {
                    return dutyCycleOne;
                }
            }
            set
            {
                dutyCycleOne = value;
            }
        }

        [JsonProperty(PropertyName = "duty_cycle_two")]
        public override float DutyCycleTwo
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.DutyCycleTwo;
                }
                else
                {
                    return dutyCycleTwo;
                }
            }
            set
            {
                dutyCycleTwo = value;
            }
        }

        [JsonProperty(PropertyName = "repeat_count")]
        public override int RepeatCount
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.RepeatCount;
                }
                else
                {
                    return repeatCount;
                }
            }
            set
            {
                repeatCount = value;
            }
        }

        /// <summary>
        /// The value is an int here. Binary data at or below Version1000 stores it as a float,
        /// which Deserialize truncates.
        /// </summary>
        [JsonProperty(PropertyName = "pulse_waveform")]
        public override int PulseWaveform
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.PulseWaveform;
                }
                else
                {
                    return pulseWaveform;
                }
            }
            set
            {
                pulseWaveform = value;
            }
        }

        /// <summary>
        /// StringEnumConverter makes JSON carry the enum member's name. The binary format stores
        /// the integer value, and XML stores the name, which is parsed back with Enum.TryParse.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "velocity_compensation_mode")]
        public override VelocityCompensationMode VelocityCompensationMode
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.VelocityCompensationMode;
                }
                else
                {
                    return velocityCompensationMode;
                }
            }
            set
            {
                velocityCompensationMode = value;
            }
        }

        /// <summary>
        /// This property has no JsonProperty, so it is absent from JSON. When linked, the type is
        /// taken from the variable's WobblePattern object, and only if that pattern is non-null.
        /// Otherwise the local field is returned.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public override WobblePatternType WobblePatternType
        {
            get
            {
                if (laserVariable != null && laserVariable.LaserProperties.WobblePattern != null)
                {
                    return laserVariable.LaserProperties.WobblePattern.WobblePatternType;
                }
                else
                {
                    return wobblePatternType;
                }
            }
            set
            {
                wobblePatternType = value;
            }
        }

        [JsonProperty(PropertyName = "velocity_compensation_limit")]
        public override float VelocityCompensationLimit
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.VelocityCompensationLimit;
                }
                else
                {
                    return velocityCompensationLimit;
                }
            }
            set
            {
                velocityCompensationLimit = value;
            }
        }

        [JsonProperty(PropertyName = "velocity_compensation_aggressiveness")]
        public override float VelocityCompensationAggressiveness
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.VelocityCompensationAggressiveness;
                }
                else
                {
                    return velocityCompensationAggressiveness;
                }
            }
            set
            {
                velocityCompensationAggressiveness = value;
            }
        }

        /// <summary>
        /// Max radial error is distance-based, so a linked read is scaled like JumpSpeed.
        /// </summary>
        [JsonProperty(PropertyName = "max_radial_error")]
        public override float MaxRadialError
        {
            get
            {
                if (laserVariable != null)
                {
                    return ScaleDistanceProperty(laserVariable.LaserProperties.MaxRadialError);
                }
                else
                {
                    return maxRadialError;
                }
            }
            set
            {
                maxRadialError = value;
            }
        }

        [JsonProperty(PropertyName = "break_angle")]
        public override float BreakAngle
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.BreakAngle;
                }
                else
                {
                    return breakAngle;
                }
            }
            set
            {
                breakAngle = value;
            }
        }

        /// <summary>
        /// Unlike WobblePattern, this delegates whenever a variable is linked, even if the variable
        /// has no pattern.
        /// </summary>
        [JsonProperty(PropertyName = "enable_wobble")]
        public override bool EnableWobble
        {
            get
            {
                if (laserVariable != null)
                {
                    return laserVariable.LaserProperties.EnableWobble;
                }
                else
                {
                    return enableWobble;
                }
            }
            set
            {
                enableWobble = value;
            }
        }

        /// <summary>
        /// The recipe name never delegates to the linked variable. Its backing field starts as an
        /// empty string.
        /// </summary>
        [JsonProperty(PropertyName = "selected_wobble_recepie_name")]
        public override string SelectedWobbleRecipeName { get => selectedWobbleRecipeName; set => selectedWobbleRecipeName = value; }

        /// <summary>
        /// On JSON read, Newtonsoft passes the raw JSON value as an object whose ToString gives
        /// JSON text. The setter chooses the circular subclass by searching that text for a marker
        /// word, checking constantfluence first. Null input or text with no marker leaves
        /// WobblePattern unchanged. On write, the getter returns the pattern only when it is
        /// circular, so this key carries null for the other pattern types.
        /// </summary>
        [JsonProperty(PropertyName = "circular_wobble_pattern")]
        private object CircularWobblePatternObject
        {
            get
            {
                if (WobblePattern != null && WobblePattern.WobblePatternType == WobblePatternType.Circular)
                {
                    return (CircularWobblePattern)WobblePattern;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null && value.ToString().Contains("constantfluence"))
                {
                    WobblePattern = JsonConvert.DeserializeObject<ConstantFluenceCircularWobblePattern>(value.ToString());
                }
                else if (value != null && value.ToString().Contains("constantoverlap"))
                {
                    WobblePattern = JsonConvert.DeserializeObject<ConstantOverlapCircularWobblePattern>(value.ToString());
                }
                else if (value != null && value.ToString().Contains("constantperiod"))
                {
                    WobblePattern = JsonConvert.DeserializeObject<ConstantPeriodCircularWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// The Lissajous JSON slot follows the same scheme as the circular one, using the marker
        /// word lissajous.
        /// </summary>
        [JsonProperty(PropertyName = "lissajous_wobble_pattern")]
        private object LissajousWobblePatternObject
        {
            get
            {
                if (WobblePattern != null && WobblePattern.WobblePatternType == WobblePatternType.Lissajous)
                {
                    return (LissajousWobblePattern)WobblePattern;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null && value.ToString().Contains("lissajous"))
                {
                    WobblePattern = JsonConvert.DeserializeObject<LissajousWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// The getter prefers the linked variable's pattern when one exists and otherwise falls
        /// back to the base. The setter always stores into the base, so a pattern assigned while
        /// linked is hidden until the link is removed or the variable's pattern is null.
        /// </summary>
        public override WobblePattern WobblePattern
        {
            get
            {
                if (laserVariable != null && laserVariable.LaserProperties.WobblePattern != null)
                {
                    return laserVariable.LaserProperties.WobblePattern;
                }
                else
                {
                    return base.WobblePattern;
                }
            }
            set
            {
                base.WobblePattern = value;
            }
        }

        /// <summary>
        /// The custom pattern's JSON slot follows the same scheme, using the marker word
        /// customwobble. The getter reads WobblePattern, so a linked variable's custom pattern is
        /// what gets written.
        /// </summary>
        [JsonProperty(PropertyName = "custom_wobble_pattern")]
        private object WobbleTablePatternObject
        {
            get
            {
                if (WobblePattern != null && WobblePattern.WobblePatternType == WobblePatternType.Custom)
                {
                    return (CustomWobblePattern)WobblePattern;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null && value.ToString().Contains("customwobble"))
                {
                    WobblePattern = JsonConvert.DeserializeObject<CustomWobblePattern>(value.ToString());
                }
            }
        }

        /// <summary>
        /// Starting from an empty string keeps the name non-null for the binary writer unless a
        /// caller sets null.
        /// </summary>
        private string selectedWobbleRecipeName = string.Empty;

        /// <summary>
        /// Only version is set here. The numeric fields start at zero, the flags at false, and the
        /// link at null.
        /// </summary>
        public LaserProperties()
        {
            version = LatestVersion;
        }

        /// <summary>
        /// The service is stored before SetLaserVariable runs, so it is kept even when the variable
        /// is null or has an empty name. For a null variable, RemoveLaserVariableReference does
        /// nothing beyond clearing the name, because nothing is linked yet.
        /// </summary>
        public LaserProperties(LaserVariable variable, ILaserVariableService laserVariableService) : this()
        {
            this.laserVariableService = laserVariableService;
            SetLaserVariable(variable, laserVariableService);
        }

        /// <summary>
        /// After the base copy, the target ends up linked to the same LaserVariable instance and
        /// service as the source, so both objects read through one shared variable.
        /// </summary>
        public void Copy(LaserProperties source)
        {
            CopyBaseProperties(source);
            this.laserVariableService = source.laserVariableService;
            this.laserVariable = source.laserVariable;
            this.variableName = source.variableName;
            // The unresolved flag is copied only when variableName is not empty.
            if (source.laserVariableReferenceNotUpdated && !string.IsNullOrEmpty(variableName))
            {
                this.laserVariableReferenceNotUpdated = true;
            }
            this.SelectedWobbleRecipeName = source.SelectedWobbleRecipeName;
        }

        /// <summary>
        /// The clone starts from the parameterless constructor, so its version is LatestVersion
        /// whatever the source's version was.
        /// </summary>
        public LaserProperties Clone()
        {
            LaserProperties ret = new LaserProperties();
            ret.Copy(this);
            return ret;
        }

        /// <summary>
        /// The stream starts with LatestVersion, followed by every value in a fixed order that
        /// Deserialize reads back. Adding or reordering a write needs a matching version gate in
        /// Deserialize. The values come through the getters, so a linked object stores the
        /// variable's effective values, scaled where applicable. variableName is stored alongside
        /// them so the link can be restored.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(LatestVersion);
            writer.Write(Power);
            writer.Write(MarkingSpeed);
            writer.Write(JumpSpeed);
            writer.Write(JumpDelay);
            writer.Write(LaserOnDelay);
            writer.Write(LaserOffDelay);
            writer.Write(MarkDelay);
            writer.Write(PolyDelay);
            writer.Write(PipelineDelay);
            writer.Write(WobbleOverlapPercentage);
            writer.Write(WobbleThickness);
            writer.Write(ModulationFrequency);
            writer.Write(DutyCycleOne);
            writer.Write(DutyCycleTwo);
            writer.Write(PulseWaveform);
            writer.Write(RepeatCount);
            // The name uses SerializeHelper's byte form, which Deserialize reads with
            // DeserializeStringAsBytes. It is written unconditionally, including when empty.
            SerializeHelper.SerializeStringAsBytes(writer, variableName);
            writer.Write((int)VelocityCompensationMode);
            writer.Write(VelocityCompensationLimit);
            writer.Write(VelocityCompensationAggressiveness);
            writer.Write(MaxRadialError);
            writer.Write(BreakAngle);
            writer.Write(EnableWobble);
            // BinaryWriter.Write(string) writes a length-prefixed string that pairs with
            // ReadString in Deserialize. It throws on null, so the recipe name must be non-null
            // here.
            writer.Write(SelectedWobbleRecipeName);
            // The pattern type is written as an int, followed by the pattern's own data. -1 marks
            // the absence of a pattern, and Deserialize checks for that value before reading any
            // pattern data.
            if (WobblePattern != null)
            {
                writer.Write((int)WobblePattern.WobblePatternType);
                WobblePattern.Serialize(writer);
            }
            else //No wobble
            {
                writer.Write(-1);
            }
        }

        /// <summary>
        /// A single LaserProperties element is written, carrying a Version attribute and one child
        /// element per value. The values come from the getters. variableName is not written, so an
        /// XML load always produces an unlinked object.
        /// </summary>
        public void XmlSerialize(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("LaserProperties");
            {
                writer.WriteStartAttribute("Version");
                writer.WriteValue(LatestVersion);
                writer.WriteEndAttribute();

                writer.WriteStartElement("Power");
                {
                    writer.WriteValue(Power);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("MarkingSpeed");
                {
                    writer.WriteValue(MarkingSpeed);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("JumpSpeed");
                {
                    writer.WriteValue(JumpSpeed);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("JumpDelay");
                {
                    writer.WriteValue(JumpDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("LaserOnDelay");
                {
                    writer.WriteValue(LaserOnDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("LaserOffDelay");
                {
                    writer.WriteValue(LaserOffDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("MarkDelay");
                {
                    writer.WriteValue(MarkDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("PolyDelay");
                {
                    writer.WriteValue(PolyDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("PipelineDelay");
                {
                    writer.WriteValue(PipelineDelay);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("WobbleOverlapPercentage");
                {
                    writer.WriteValue(WobbleOverlapPercentage);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("WobbleThickness");
                {
                    writer.WriteValue(WobbleThickness);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("ModulationFrequency");
                {
                    writer.WriteValue(ModulationFrequency);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("DutyCycleOne");
                {
                    writer.WriteValue(DutyCycleOne);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("DutyCycleTwo");
                {
                    writer.WriteValue(DutyCycleTwo);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("PulseWaveform");
                {
                    writer.WriteValue(PulseWaveform);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("RepeatCount");
                {
                    writer.WriteValue(RepeatCount);
                }
                writer.WriteEndElement();

                // The mode is written as its enum name. XmlDeserialize parses it with
                // Enum.TryParse and leaves the current mode in place if the name is unknown.
                writer.WriteStartElement("VelocityCompensationMode");
                {
                    writer.WriteValue(VelocityCompensationMode.ToString());
                }
                writer.WriteEndElement();

                writer.WriteStartElement("VelocityCompensationLimit");
                {
                    writer.WriteValue(VelocityCompensationLimit);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("VelocityCompensationAggressiveness");
                {
                    writer.WriteValue(VelocityCompensationAggressiveness);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("MaxRadialError");
                {
                    writer.WriteValue(MaxRadialError);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("BreakAngle");
                {
                    writer.WriteValue(BreakAngle);
                }
                writer.WriteEndElement();

                // The wobble part is written by a separate public method, so it stays inside the
                // LaserProperties element after BreakAngle.
                XmlSerializeWobblePattern(writer);

            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// EnableWobble and the recipe name are written first, then at most one pattern element
        /// chosen by type. The element names, including their spelling, and the Type marker strings
        /// must match the case labels in XmlDeserialize exactly, or the pattern is skipped on load.
        /// A pattern type outside the three cases writes no pattern element.
        /// </summary>
        public void XmlSerializeWobblePattern(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("EnableWobble");
            {
                writer.WriteValue(EnableWobble);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedWobbleRecepieName");
            {
                writer.WriteValue(SelectedWobbleRecipeName);
            }
            writer.WriteEndElement();
            if (WobblePattern != null)
            {
                switch (WobblePattern.WobblePatternType)
                {
                    case WobblePatternType.Circular:
                        CircularWobblePattern circularWobblePattern = (CircularWobblePattern)WobblePattern;
                        writer.WriteStartElement("CircularWobblePatern");
                        // The numeric WobblePatternType is written, but the pattern loops in
                        // XmlDeserialize have no case for it and step over it.
                        writer.WriteStartElement("WobblePatternType");
                        {
                            writer.WriteValue((int)circularWobblePattern.WobblePatternType);
                        }
                        writer.WriteEndElement();
                        // The fluence and overlap subtypes write OverlapPercentage, while constant
                        // period writes Period instead. A subtype other than these three produces
                        // an element without a Type child, so XmlDeserialize leaves wobbleType
                        // empty and creates no pattern from it.
                        if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantFluence)
                        {
                            writer.WriteStartElement("Type");
                            {
                                writer.WriteValue("constantfluence");
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("CircularWobbleSubType");
                            {
                                writer.WriteValue((int)circularWobblePattern.CircularWobbleSubType);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("Thickness");
                            {
                                writer.WriteValue(circularWobblePattern.Thickness);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("OverlapPercentage");
                            {
                                writer.WriteValue(((ConstantFluenceCircularWobblePattern)circularWobblePattern).OverlapPercentage);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("DistanceUnitName");
                            {
                                writer.WriteValue(((ConstantFluenceCircularWobblePattern)circularWobblePattern).DistanceUnitName);
                            }
                            writer.WriteEndElement();
                        }
                        else if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantOverlap)
                        {
                            writer.WriteStartElement("Type");
                            {
                                writer.WriteValue("constantoverlap");
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("CircularWobbleSubType");
                            {
                                writer.WriteValue((int)circularWobblePattern.CircularWobbleSubType);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("Thickness");
                            {
                                writer.WriteValue(circularWobblePattern.Thickness);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("OverlapPercentage");
                            {
                                writer.WriteValue(((ConstantOverlapCircularWobblePattern)circularWobblePattern).OverlapPercentage);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("DistanceUnitName");
                            {
                                writer.WriteValue(((ConstantOverlapCircularWobblePattern)circularWobblePattern).DistanceUnitName);
                            }
                            writer.WriteEndElement();
                        }
                        else if (circularWobblePattern.CircularWobbleSubType == CircularWobbleSubType.ConstantPeriod)
                        {
                            writer.WriteStartElement("Type");
                            {
                                writer.WriteValue("constantperiod");
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("CircularWobbleSubType");
                            {
                                writer.WriteValue((int)circularWobblePattern.CircularWobbleSubType);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("Thickness");
                            {
                                writer.WriteValue(circularWobblePattern.Thickness);
                            }
                            writer.WriteEndElement();
                            // Period is written under its own element name, which
                            // XmlDeserialize reads back for constant-period patterns.
                            writer.WriteStartElement("Period");
                            {
                                writer.WriteValue(((ConstantPeriodCircularWobblePattern)circularWobblePattern).Period);
                            }
                            writer.WriteEndElement();
                            writer.WriteStartElement("DistanceUnitName");
                            {
                                writer.WriteValue(((ConstantPeriodCircularWobblePattern)circularWobblePattern).DistanceUnitName);
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        break;
                    case WobblePatternType.Lissajous:
                        // The Lissajous element carries both widths, both frequencies, the X phase
                        // and the unit name. No Y phase is written, and XmlDeserialize reads none.
                        LissajousWobblePattern lissajousWobblePattern = (LissajousWobblePattern)WobblePattern;
                        writer.WriteStartElement("LissajousWobblePatern");
                        writer.WriteStartElement("WobblePatternType");
                        {
                            writer.WriteValue((int)lissajousWobblePattern.WobblePatternType);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("Type");
                        {
                            writer.WriteValue("lissajous");
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("XWidth");
                        {
                            writer.WriteValue(lissajousWobblePattern.XWidth);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("YWidth");
                        {
                            writer.WriteValue(lissajousWobblePattern.YWidth);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("XFrequency");
                        {
                            writer.WriteValue(lissajousWobblePattern.XFrequency);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("YFrequency");
                        {
                            writer.WriteValue(lissajousWobblePattern.YFrequency);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("XPhase");
                        {
                            writer.WriteValue(lissajousWobblePattern.XPhase);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("DistanceUnitName");
                        {
                            writer.WriteValue(lissajousWobblePattern.DistanceUnitName);
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        break;

                    case WobblePatternType.Custom:
                        // The custom pattern's four arrays are written as comma-separated text.
                        CustomWobblePattern customWobblePattern = (CustomWobblePattern)WobblePattern;
                        writer.WriteStartElement("CustomWobblePattern");
                        writer.WriteStartElement("WobblePatternType");
                        {
                            writer.WriteValue((int)customWobblePattern.WobblePatternType);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("Type");
                        {
                            writer.WriteValue("customwobble");
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("XFrequency");
                        {
                            writer.WriteValue(customWobblePattern.XFrequency);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("YFrequency");
                        {
                            writer.WriteValue(customWobblePattern.YFrequency);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("XBuffer");
                        {
                            // The arrays are written as comma-joined text using the invariant
                            // culture. XmlDeserialize splits on commas and parses with the same
                            // culture.
                            var stringValues = string.Join(",", customWobblePattern.X.Select(v => v.ToString(CultureInfo.InvariantCulture)));
                            writer.WriteValue(stringValues);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("YBuffer");
                        {
                            var stringValues = string.Join(",", customWobblePattern.Y.Select(v => v.ToString(CultureInfo.InvariantCulture)));
                            writer.WriteValue(stringValues);
                        }
                        writer.WriteEndElement();
                        // The control point values are written in the same comma-joined invariant
                        // form as the buffers and are parsed back as doubles.
                        writer.WriteStartElement("CPointXVals");
                        {
                            var stringValues = string.Join(",", customWobblePattern.CPointXVals.Select(v => v.ToString(CultureInfo.InvariantCulture)));
                            writer.WriteValue(stringValues);
                        }
                        writer.WriteEndElement();
                        writer.WriteStartElement("CPointYVals");
                        {
                            var stringValues = string.Join(",", customWobblePattern.CPointYVals.Select(v => v.ToString(CultureInfo.InvariantCulture)));
                            writer.WriteValue(stringValues);
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        break;

                    // Any other pattern type writes nothing after the recipe name.
                    default:
                        break;
                }

            }
            else
            {
                //If wobble thickness is greater than 0, and we are using old wobble settings
                if (wobbleThickness > 0.0f)
                {
                    // A constant fluence wobble pattern is used exclusively in V25.00 of ScanMaster
                    writer.WriteStartElement("CircularWobblePatern");
                    // This branch runs when there is no pattern but the local thickness field is
                    // above zero. The test reads the local field, while the Thickness written
                    // comes from the getter, which is the scaled variable value when linked. The
                    // element has no DistanceUnitName, so on load the constant fluence pattern
                    // keeps its constructor's default unit.
                    writer.WriteStartElement("Type");
                    writer.WriteValue("constantfluence");
                    writer.WriteEndElement();
                    writer.WriteStartElement("Thickness");
                    writer.WriteValue(WobbleThickness);
                    writer.WriteEndElement();
                    writer.WriteStartElement("OverlapPercentage");
                    writer.WriteValue(WobbleOverlapPercentage);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// The layout is chosen by the version float stored at the start of the stream, not by the
        /// deserializeVersion argument. That stored version is also passed to each pattern's own
        /// Deserialize. Every value goes through the setters, so only local fields change, even if
        /// a link exists.
        /// </summary>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            float savedFileVersion = reader.ReadSingle();
            Power = reader.ReadSingle();
            MarkingSpeed = reader.ReadSingle();
            JumpSpeed = reader.ReadSingle();
            JumpDelay = reader.ReadInt32();
            LaserOnDelay = reader.ReadInt32();
            LaserOffDelay = reader.ReadInt32();
            MarkDelay = reader.ReadInt32();
            PolyDelay = reader.ReadInt32();
            // Streams older than Version4000 stored the pipeline delay as a 4-byte int. Newer ones
            // store a 4-byte float, so the reads stay the same width but decode differently.
            if (savedFileVersion < Version4000)
            {
                PipelineDelay = reader.ReadInt32();
            }
            else
            {
                PipelineDelay = reader.ReadSingle();
            }
            WobbleOverlapPercentage = reader.ReadSingle();
            WobbleThickness = reader.ReadSingle();
            ModulationFrequency = reader.ReadSingle();
            DutyCycleOne = reader.ReadSingle();
            DutyCycleTwo = reader.ReadSingle();
            if (savedFileVersion <= Version1000) //Pulse waveform was stored as a float in 1.0.0
            {
                PulseWaveform = (int)reader.ReadSingle();
            }
            else
            {
                PulseWaveform = reader.ReadInt32();
            }
            RepeatCount = reader.ReadInt32();

            // From Version1002 on, the variable name is present. The pending flag is raised even
            // when the name is empty. In that case UpdateLaserVariableReference gets null from
            // GetLaserVariable and simply unlinks.
            if (savedFileVersion >= Version1002)
            {
                variableName = SerializeHelper.DeserializeStringAsBytes(reader);
                laserVariableReferenceNotUpdated = true;
            }

            // Older streams lack these fields, so the values keep whatever the object already
            // held, which is zero on a freshly constructed instance.
            if (savedFileVersion >= Version2000)
            {
                VelocityCompensationMode = (VelocityCompensationMode)reader.ReadInt32();
                VelocityCompensationLimit = reader.ReadSingle();
                VelocityCompensationAggressiveness = reader.ReadSingle();
            }

            if (savedFileVersion >= Version2001)
            {
                MaxRadialError = reader.ReadSingle();
                BreakAngle = reader.ReadSingle();
            }

            //In V25.00 of ScanMaster the beam profile file format was changed to V3 and the DMRamp was moved to be
            // a part of BeamPath 
            if (savedFileVersion < Version2500)
            {
                // These are eleven 4-byte values that are read and discarded, 44 bytes in total.
                // They are two floats (from Version2003) or two ints (at Version2002), followed by
                // four ints and five floats. Streams below Version2002, or at Version2500 and
                // above, contain none of them.
                if (savedFileVersion >= Version2003)
                {
                    reader.ReadSingle();
                    reader.ReadSingle();
                }
                else if (savedFileVersion >= Version2002)
                {
                    reader.ReadInt32();
                    reader.ReadInt32();
                }
                if (savedFileVersion >= Version2002)
                {
                    reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadSingle();
                    reader.ReadSingle();
                    reader.ReadSingle();
                    reader.ReadSingle();
                    reader.ReadSingle();
                }
            }

            // From Version4001 on, the stream holds EnableWobble, the recipe name and a type int.
            // A type of -1 means no pattern and no further bytes.
            if (savedFileVersion >= Version4001)
            {
                EnableWobble = reader.ReadBoolean();
                SelectedWobbleRecipeName = reader.ReadString();
                int wobblePatternTypeValue = reader.ReadInt32();
                if (wobblePatternTypeValue != -1)
                {
                    // The local type field is set before the switch, so it records the stored type
                    // even when no pattern object is created below.
                    wobblePatternType = (WobblePatternType)wobblePatternTypeValue;
                    switch ((WobblePatternType)wobblePatternTypeValue)
                    {
                        case WobblePatternType.Circular:
                            // The circular subtype int is consumed here, before the pattern's own
                            // Deserialize runs. Subtypes 0, 1 and 2 select constant fluence,
                            // constant overlap and constant period. Any other value creates no
                            // pattern.
                            int circularWobblePatternSubType = reader.ReadInt32();
                            if (circularWobblePatternSubType == 0)
                            {
                                ConstantFluenceCircularWobblePattern constantFluenceCircularWobblePattern = new ConstantFluenceCircularWobblePattern(0.0f, 0.0f);
                                constantFluenceCircularWobblePattern.Deserialize(reader, savedFileVersion);
                                WobblePattern = constantFluenceCircularWobblePattern;
                            }
                            else if (circularWobblePatternSubType == 1)
                            {
                                ConstantOverlapCircularWobblePattern constantOverlapCircularWobblePattern = new ConstantOverlapCircularWobblePattern(0.0f, 0.0f);
                                constantOverlapCircularWobblePattern.Deserialize(reader, savedFileVersion);
                                WobblePattern = constantOverlapCircularWobblePattern;
                            }
                            else if (circularWobblePatternSubType == 2)
                            {
                                ConstantPeriodCircularWobblePattern constantPeriodCircularWobblePattern = new ConstantPeriodCircularWobblePattern(0.0f, 0.0f);
                                constantPeriodCircularWobblePattern.Deserialize(reader, savedFileVersion);
                                WobblePattern = constantPeriodCircularWobblePattern;
                            }
                            break;

                        case WobblePatternType.Lissajous:
                            // The pattern is built with zero arguments, and its own Deserialize
                            // then reads the stored values from the stream.
                            LissajousWobblePattern lissajousWobblePattern = new LissajousWobblePattern(0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
                            lissajousWobblePattern.Deserialize(reader, savedFileVersion);
                            WobblePattern = lissajousWobblePattern;
                            break;

                        case WobblePatternType.Custom:
                            // The custom pattern is constructed with 1024-element zero buffers and
                            // zero frequencies before its own Deserialize reads the rest of the
                            // stream.
                            float x = 0.0f;
                            float y = 0.0f;
                            float[] bufferX = new float[1024];
                            float[] bufferY = new float[1024];
                            CustomWobblePattern customWobblePattern = new CustomWobblePattern(bufferX, bufferY, x, y);
                            customWobblePattern.Deserialize(reader, savedFileVersion);
                            WobblePattern = customWobblePattern;
                            break;

                        // An unrecognised pattern type reads nothing further from the stream.
                        default:
                            break;
                    }
                }
            }
            else //Old wobble data
            {
                //If wobble thickness is greater than 0, and we are using old wobble settings
                if (wobbleThickness > 0.0f)
                {
                    //Convert
                    EnableWobble = true;
                    // This runs only for streams older than Version4001 whose local thickness is
                    // above zero. The two stored wobble values become a constant fluence circular
                    // pattern. For example, a thickness of 0.05 with an overlap of 50 gives a
                    // pattern built as (0.05, 50) with wobble enabled. A thickness of zero or
                    // below leaves EnableWobble and the pattern as they were.
                    wobblePatternType = WobblePatternType.Circular;
                    ConstantFluenceCircularWobblePattern circularWobblePattern = new ConstantFluenceCircularWobblePattern(wobbleThickness, wobbleOverlapPercentage);
                    WobblePattern = circularWobblePattern;
                }
            }
        }

        /// <summary>
        /// The reader skips forward to the first LaserProperties element, handles its children
        /// until the matching end tag, and then returns. If no such element exists, nothing
        /// changes. Each case consumes its element with a ReadElementContentAs call, and the
        /// default advances a single node, so unknown elements are passed over node by node. Values
        /// whose elements are absent keep their current values.
        /// </summary>
        public void XmlDeserialize(System.Xml.XmlReader reader)
        {
            // With the default of LatestVersion, PipelineDelay is read as a float unless a Version
            // element with a lower value appears before it.
            float deserializedVersion = LatestVersion;
            // The distance unit name is shared by the pattern cases and reset at the start of each
            // one, so one pattern's unit never carries over to another.
            string distanceUnitName = string.Empty;
            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "LaserProperties")
                {
                    while (!reader.EOF && !(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Name == "LaserProperties"))
                    {
                        // Non-element nodes such as text, whitespace and end tags map to the empty
                        // string and fall to the default case, which moves the reader forward.
                        switch (reader.NodeType == System.Xml.XmlNodeType.Element ? reader.Name : string.Empty)
                        {
                            case "Version":
                                deserializedVersion = reader.ReadElementContentAsFloat();
                                break;

                            case "Power":
                                Power = reader.ReadElementContentAsFloat();
                                break;

                            case "MarkingSpeed":
                                MarkingSpeed = reader.ReadElementContentAsFloat();
                                break;

                            case "JumpSpeed":
                                JumpSpeed = reader.ReadElementContentAsFloat();
                                break;

                            case "JumpDelay":
                                JumpDelay = reader.ReadElementContentAsInt();
                                break;

                            case "LaserOnDelay":
                                LaserOnDelay = reader.ReadElementContentAsInt();
                                break;

                            case "LaserOffDelay":
                                LaserOffDelay = reader.ReadElementContentAsInt();
                                break;

                            case "MarkDelay":
                                MarkDelay = reader.ReadElementContentAsInt();
                                break;

                            case "PolyDelay":
                                PolyDelay = reader.ReadElementContentAsInt();
                                break;

                            case "PipelineDelay":
                                // ReadElementContentAsInt rejects decimal text such as 2.5, so the
                                // integer read is used only for data older than Version4000.
                                if (deserializedVersion < Version4000)
                                {
                                    PipelineDelay = reader.ReadElementContentAsInt();
                                }
                                else
                                {
                                    PipelineDelay = reader.ReadElementContentAsFloat();
                                }
                                break;

                            case "WobbleOverlapPercentage":
                                WobbleOverlapPercentage = reader.ReadElementContentAsFloat();
                                break;

                            case "WobbleThickness":
                                WobbleThickness = reader.ReadElementContentAsFloat();
                                break;

                            case "ModulationFrequency":
                                ModulationFrequency = reader.ReadElementContentAsFloat();
                                break;

                            case "DutyCycleOne":
                                DutyCycleOne = reader.ReadElementContentAsFloat();
                                break;

                            case "DutyCycleTwo":
                                DutyCycleTwo = reader.ReadElementContentAsFloat();
                                break;

                            case "PulseWaveform":
                                PulseWaveform = reader.ReadElementContentAsInt();
                                break;
                            case "RepeatCount":
                                RepeatCount = reader.ReadElementContentAsInt();
                                break;

                            case "VelocityCompensationMode":
                                // Enum.TryParse also accepts numeric text. A name it cannot match
                                // leaves the mode unchanged instead of throwing.
                                if (Enum.TryParse(reader.ReadElementContentAsString(), out VelocityCompensationMode velocityCompensationMode))
                                {
                                    VelocityCompensationMode = velocityCompensationMode;
                                }
                                break;

                            case "VelocityCompensationLimit":
                                VelocityCompensationLimit = reader.ReadElementContentAsFloat();
                                break;

                            case "VelocityCompensationAggressiveness":
                                VelocityCompensationAggressiveness = reader.ReadElementContentAsFloat();
                                break;

                            case "MaxRadialError":
                                MaxRadialError = reader.ReadElementContentAsFloat();
                                break;

                            case "BreakAngle":
                                BreakAngle = reader.ReadElementContentAsFloat();
                                break;

                            case "EnableWobble":
                                EnableWobble = reader.ReadElementContentAsBoolean();
                                break;

                            case "SelectedWobbleRecepieName":
                                var tmpWobbleName = reader.ReadElementContentAsString();
                                // Surrounding whitespace from the XML text is trimmed, so padded
                                // content still yields the bare recipe name.
                                tmpWobbleName = tmpWobbleName != null ? tmpWobbleName.Trim() : tmpWobbleName;
                                SelectedWobbleRecipeName = tmpWobbleName;
                                break;

                            // Constant fluence and constant overlap are built from thickness and
                            // overlap, and constant period from thickness and period. A Type value
                            // matching none of the three leaves WobblePattern unchanged. The
                            // fallback element written for older settings has only Type, Thickness
                            // and OverlapPercentage, so it becomes a constant fluence pattern with
                            // the default unit.
                            case "CircularWobblePatern":
                                {
                                    string wobbleType = string.Empty;
                                    float thickness = 0.0f;
                                    float overlapPercentage = 0.0f;
                                    float period = 0.0f;
                                    distanceUnitName = string.Empty;
                                    // This inner loop reads until the end of the pattern element,
                                    // so elements that come after the pattern are left for the
                                    // outer switch.
                                    while (!reader.EOF && !(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Name == "CircularWobblePatern"))
                                    {
                                        switch (reader.NodeType == System.Xml.XmlNodeType.Element ? reader.Name : string.Empty)
                                        {
                                            case "Type":
                                                wobbleType = reader.ReadElementContentAsString();
                                                break;

                                            case "Thickness":
                                                thickness = reader.ReadElementContentAsFloat();
                                                break;

                                            case "OverlapPercentage":
                                                overlapPercentage = reader.ReadElementContentAsFloat();
                                                break;

                                            case "DistanceUnitName":
                                                distanceUnitName = reader.ReadElementContentAsString();
                                                break;

                                            case "Period":
                                                period = reader.ReadElementContentAsFloat();
                                                break;

                                            default:
                                                reader.Read();
                                                break;
                                        }
                                    }

                                    // The unit name is applied only when the element was present
                                    // and non-empty. Otherwise the constructor's default unit
                                    // stays.
                                    if (wobbleType == "constantfluence")
                                    {
                                        WobblePattern = new ConstantFluenceCircularWobblePattern(thickness, overlapPercentage);
                                        if (distanceUnitName != string.Empty)
                                        {
                                            ((ConstantFluenceCircularWobblePattern)WobblePattern).DistanceUnitName = distanceUnitName;
                                        }
                                    }
                                    else if (wobbleType == "constantoverlap")
                                    {
                                        WobblePattern = new ConstantOverlapCircularWobblePattern(thickness, overlapPercentage);
                                        if (distanceUnitName != string.Empty)
                                        {
                                            ((ConstantOverlapCircularWobblePattern)WobblePattern).DistanceUnitName = distanceUnitName;
                                        }
                                    }
                                    else if (wobbleType == "constantperiod")
                                    {
                                        // The period is passed to the constant-period
                                        // constructor as its second argument.
                                        WobblePattern = new ConstantPeriodCircularWobblePattern(thickness, period);
                                        if (distanceUnitName != string.Empty)
                                        {
                                            ((ConstantPeriodCircularWobblePattern)WobblePattern).DistanceUnitName = distanceUnitName;
                                        }
                                    }
                                }
                                break;

                            // Any Lissajous child missing from the XML is passed to the
                            // constructor as zero.
                            case "LissajousWobblePatern":
                                {
                                    float xWidth = 0.0f;
                                    float yWidth = 0.0f;
                                    float xFreq = 0.0f;
                                    float yFreq = 0.0f;
                                    float xPhase = 0.0f;
                                    distanceUnitName = string.Empty;
                                    while (!reader.EOF && !(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Name == "LissajousWobblePatern"))
                                    {
                                        switch (reader.NodeType == System.Xml.XmlNodeType.Element ? reader.Name : string.Empty)
                                        {
                                            case "XWidth":
                                                xWidth = reader.ReadElementContentAsFloat();
                                                break;

                                            case "YWidth":
                                                yWidth = reader.ReadElementContentAsFloat();
                                                break;

                                            case "XFrequency":
                                                xFreq = reader.ReadElementContentAsFloat();
                                                break;

                                            case "YFrequency":
                                                yFreq = reader.ReadElementContentAsFloat();
                                                break;
                                            case "XPhase":
                                                xPhase = reader.ReadElementContentAsFloat();
                                                break;
                                            case "DistanceUnitName":
                                                distanceUnitName = reader.ReadElementContentAsString();
                                                break;

                                            default:
                                                reader.Read();
                                                break;
                                        }
                                    }

                                    WobblePattern = new LissajousWobblePattern(xWidth, yWidth, xFreq, yFreq, xPhase);
                                    if (distanceUnitName != string.Empty)
                                    {
                                        ((LissajousWobblePattern)WobblePattern).DistanceUnitName = distanceUnitName;
                                    }
                                }
                                break;

                            // If elements are absent, the defaults are 1024-element zero buffers,
                            // zero frequencies and two-element zero control point arrays.
                            case "CustomWobblePattern":
                                {
                                    float xFreq = 0.0f;
                                    float yFreq = 0.0f;
                                    float[] xBuffer = new float[1024];
                                    float[] yBuffer = new float[1024];
                                    double[] cPointXVals = new double[2];
                                    double[] cPointYVals = new double[2];
                                    while (!reader.EOF && !(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Name == "CustomWobblePattern"))
                                    {
                                        switch (reader.NodeType == System.Xml.XmlNodeType.Element ? reader.Name : string.Empty)
                                        {
                                            case "XFrequency":
                                                xFreq = reader.ReadElementContentAsFloat();
                                                break;

                                            case "YFrequency":
                                                yFreq = reader.ReadElementContentAsFloat();
                                                break;

                                            case "XBuffer":
                                                // Convert.ToSingle uses the invariant culture. An
                                                // empty element would throw a FormatException.
                                                xBuffer = reader.ReadElementContentAsString().Split(',').Select(r => Convert.ToSingle(r, CultureInfo.InvariantCulture)).ToArray();
                                                break;

                                            case "YBuffer":
                                                yBuffer = reader.ReadElementContentAsString().Split(',').Select(r => Convert.ToSingle(r, CultureInfo.InvariantCulture)).ToArray();
                                                break;

                                            case "CPointXVals":
                                                // The control point arrays are parsed the same way
                                                // as the buffers, but as doubles.
                                                cPointXVals = reader.ReadElementContentAsString().Split(',').Select(r => Convert.ToDouble(r, CultureInfo.InvariantCulture)).ToArray();
                                                break;

                                            case "CPointYVals":
                                                cPointYVals = reader.ReadElementContentAsString().Split(',').Select(r => Convert.ToDouble(r, CultureInfo.InvariantCulture)).ToArray();
                                                break;

                                            default:
                                                reader.Read();
                                                break;
                                        }
                                    }

                                    // The buffers keep whatever length the text gave them. For
                                    // example, "0.5,1,-2" yields three elements rather than 1024.
                                    WobblePattern = new CustomWobblePattern(xBuffer, yBuffer, xFreq, yFreq);
                                    // These are added after initialization since backward compatibility is broken otherwise
                                    CustomWobblePattern customWobblePattern = (CustomWobblePattern)WobblePattern;
                                    customWobblePattern.CPointXVals = cPointXVals;
                                    customWobblePattern.CPointYVals = cPointYVals;
                                }
                                break;

                            // Elements outside the known set, including the numeric
                            // WobblePatternType child, are skipped one node at a time.
                            default:
                                reader.Read();
                                break;
                        }
                    }
                    // Only the first LaserProperties element is read. The method returns as soon
                    // as its end tag is reached.
                    return;
                }
            }
        }

        /// <summary>
        /// The pending flag is cleared first, so a later UpdateLaserVariableReference will not try
        /// again. A variable whose properties carry a name becomes the link. A variable without a
        /// name clears the link. A null variable unlinks and keeps the values, as described in
        /// RemoveLaserVariableReference. variable.LaserProperties is dereferenced, so it must be
        /// non-null whenever variable is.
        /// </summary>
        public void SetLaserVariable(LaserVariable variable, ILaserVariableService laserVariableService)
        {
            this.laserVariableReferenceNotUpdated = false;
            if (variable != null)
            {
                if (!string.IsNullOrEmpty(variable.LaserProperties.VariableName))
                {
                    this.laserVariableService = laserVariableService;
                    this.laserVariable = variable;
                    this.variableName = laserVariable.LaserProperties.VariableName;
                }
                else
                {
                    // Unlike the null path, this drops the link without copying or rescaling, so
                    // the local fields keep whatever they held before. The service is not stored
                    // in this case either.
                    this.laserVariable = null;
                    this.variableName = string.Empty;
                }
            }
            else if (variable == null)
            {
                // A null variable goes through the full unlink, which copies the variable's
                // properties in before detaching.
                RemoveLaserVariableReference();
            }
        }

        /// <summary>
        /// If linked, the variable's properties are passed to CopyBaseProperties, and the link is
        /// then cleared so the getters return local fields. If not linked, only the name is
        /// cleared.
        /// </summary>
        public void RemoveLaserVariableReference()
        {
            if (laserVariable != null)
            {
                this.CopyBaseProperties(laserVariable.LaserProperties);
                //Remove Scaling
                this.laserVariable = null;
                // laserVariable is already null here, so each getter returns the local field, and
                // the distance values are multiplied by the scale factor exactly once. For
                // example, a local jump speed of 400 with a factor of 0.5 becomes 200. Without a
                // service, the values stay as they are.
                this.JumpSpeed = ScaleDistanceProperty(this.JumpSpeed);
                this.MarkingSpeed = ScaleDistanceProperty(this.MarkingSpeed);
                this.WobbleThickness = ScaleDistanceProperty(this.WobbleThickness);
                this.MaxRadialError = ScaleDistanceProperty(this.MaxRadialError);
            }
            this.variableName = string.Empty;
        }

        /// <summary>
        /// The service is always stored, even when no link is pending. The flag is cleared before
        /// the lookup, so resolution is attempted only once per load. A failed lookup returns null
        /// and unlinks the object, which also clears the name.
        /// </summary>
        public void UpdateLaserVariableReference(ILaserVariableService laserVariableService)
        {
            this.laserVariableService = laserVariableService;
            if (laserVariableReferenceNotUpdated)
            {
                this.laserVariableReferenceNotUpdated = false;
                LaserVariable variable = GetLaserVariable(variableName, laserVariableService);
                SetLaserVariable(variable, laserVariableService);
            }
        }

        /// <summary>
        /// The service's scale factor is fetched on every call. Without a service, the value is
        /// returned unchanged. For example, 250 with a factor of 0.5 gives 125.
        /// </summary>
        private float ScaleDistanceProperty(float value)
        {
            float returnValue = value;
            if (laserVariableService != null)
            {
                returnValue = returnValue * laserVariableService.GetDistanceScaleFactor();
            }
            return returnValue;
        }


        /// <summary>
        /// Returns null when the name is empty or no service is given. Otherwise it returns
        /// whatever the LaserVariables indexer yields for that name.
        /// </summary>
        private static LaserVariable GetLaserVariable(string varaibleName, ILaserVariableService laserVariableService)
        {
            LaserVariable retVal = null;

            if (!string.IsNullOrEmpty(varaibleName) && laserVariableService != null)
            {
                retVal = laserVariableService.LaserVariables[varaibleName];
            }

            return retVal;
        }

        /// <summary>
        /// Implements IPropertyType with the constant declared at the top of the class.
        /// </summary>
        public int PropertyType => LaserPropertiesPropertyType;

        /// <summary>
        /// This name matches the root element that XmlSerialize writes and XmlDeserialize searches
        /// for.
        /// </summary>
        public static readonly string LaserPropertiesPropertyName = "LaserProperties";

        #region ICloneable Members

        /// <summary>
        /// The explicit interface member forwards to the typed Clone, so both paths produce the
        /// same copy, with a shared link and a version of LatestVersion.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion // ICloneable Members
    }
}
