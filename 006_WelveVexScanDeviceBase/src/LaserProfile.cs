/*
 * Maps a laser profile to and from JSON and turns a pixel-modulation JSON object into the concrete
 * class named by its "type" field. The profile's color and unit fields are private: private array
 * and string properties carry them in JSON and convert them, and public read-only properties hand
 * them to code. Constructor defaults remain when a JSON key is absent or holds an unrecognised
 * value.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace WelveVex.ScanDevice.Base
{
  /// <summary>
  /// With opt-in serialization only members marked JsonProperty are read or written, so the public
  /// unit and Color properties below stay out of the JSON and the private adapters stand in for
  /// them.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
    internal class LaserProfile
  {
       [JsonProperty(PropertyName = "version")]
        public float Version { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string ProfileName { get; set; }

        /// <summary>
        /// Written as a three-element array of red, green and blue. Alpha is not stored, and
        /// three-argument Color.FromArgb makes it 255 on read.
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        private int[] ColorRGB
        {
            get
            {               
                return new int[] { color.R, color.G, color.B };

            }
            set
            {
                int[] colorArray = value;
                // Fewer than three elements leave the color unchanged, and elements past the third
                // are ignored. For [255, 128, 0] the color becomes R 255, G 128, B 0, and a
                // component outside 0 to 255 makes FromArgb throw.
                if (colorArray.Length > 2)
                {
                    color = Color.FromArgb(colorArray[0], colorArray[1], colorArray[2]);
                }
            }
        }

        /// <summary>
        /// Writes the enum name and reads it back by comparing, ignoring case, with the names of
        /// Millimeters and Inches. "inches" sets Inches, while an empty string or any other name
        /// keeps the current unit.
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        private string DistanceUnitName
        {
            get
            {
                return this.distanceUnit.ToString();

            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals(DistanceUnit.Millimeters.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = DistanceUnit.Millimeters;
                    }
                    else if (value.Equals(DistanceUnit.Inches.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = DistanceUnit.Inches;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as the distance unit, accepting only Microseconds and Seconds; anything else
        /// keeps the current value.
        /// </summary>
        [JsonProperty(PropertyName = "time_unit_name")]
        private string TimeUnitName
        {
            get
            {
                return this.timeUnit.ToString();

            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals(TimeUnit.Microseconds.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        timeUnit = TimeUnit.Microseconds;
                    }
                    else if (value.Equals(TimeUnit.Seconds.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        timeUnit = TimeUnit.Seconds;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme for Radians and Degrees, leaving the unit unchanged when the name is not
        /// recognised.
        /// </summary>
        [JsonProperty(PropertyName = "angle_unit_name")]
        private string AngleUnitName
        {
            get
            {
                return this.angleUnit.ToString();

            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals(AngleUnit.Radians.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        angleUnit = AngleUnit.Radians;
                    }
                    else if (value.Equals(AngleUnit.Degrees.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        angleUnit = AngleUnit.Degrees;
                    }
                }
            }
        }

        [JsonProperty(PropertyName = "process")]
        public string LaserProcess { get; set; }

        [JsonProperty(PropertyName = "laser")]
        public string Laser { get; set; }

        [JsonProperty(PropertyName = "material")]
        public string Material { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "image_byte_string")]
        public string ImageByteString { get; set; }

         [JsonProperty(PropertyName = "laser_properties")]
        public LaserParameters LaserParameters { get; set; }

        private DistanceUnit distanceUnit;
        private AngleUnit angleUnit;
        private TimeUnit timeUnit;
        private Color color;



        /// <summary>
        /// Code can read the units loaded from JSON, but only the JSON name setters change them; of
        /// these four, only Color has a public setter.
        /// </summary>
        public DistanceUnit DistanceUnit { get { return distanceUnit; } }
        public AngleUnit AngleUnit { get { return angleUnit; } }
        public TimeUnit TimeUnit { get { return timeUnit; } }
        public Color Color { get { return color; } set { color = value; } }
        /// <summary>
        /// These are the values the JSON setters fall back to, since they overwrite a field only on
        /// a recognised value.
        /// </summary>
        public LaserProfile()
        {
            this.distanceUnit = DistanceUnit.Millimeters;
            this.angleUnit = AngleUnit.Radians;
            this.timeUnit = TimeUnit.Seconds;
            this.color = Color.Black;
        }

    }

    /// <summary>
    /// Same selection pattern as the energy-profile converter, mapping the "type" values
    /// jump_and_fire, power, laser_on_time and pulse_width to their classes.
    /// </summary>
    internal class RasterPixelModulationConverter : Newtonsoft.Json.Converters.CustomCreationConverter<PixelModulationBase>
    {
        public override PixelModulationBase Create(Type objectType)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            PixelModulationBase modulationBase = null;
            if (reader.TokenType != JsonToken.Null)
            {
                // Only a key named exactly "type" is checked, and its value is compared ignoring
                // case. "Power" picks PowerPixelModulation, while an unknown value, no "type" key
                // or a JSON null returns null.
                var item = Newtonsoft.Json.Linq.JObject.Load(reader);
                foreach (var child in item.Properties())
                {
                    if (child.Name.Equals("type"))
                    {
                        string type = (string)child.Value;
                        if (type.Equals("jump_and_fire", StringComparison.OrdinalIgnoreCase))
                        {
                            // The object is turned back into text and deserialized with default
                            // settings, not the serializer passed in.
                            modulationBase = JsonConvert.DeserializeObject<JumpAndFirePixelModulation>(item.ToString());
                            break;
                        }
                        else if (type.Equals("power", StringComparison.OrdinalIgnoreCase))
                        {
                            modulationBase = JsonConvert.DeserializeObject<PowerPixelModulation>(item.ToString());
                            break;
                        }
                        else if (type.Equals("laser_on_time", StringComparison.OrdinalIgnoreCase))
                        {
                            modulationBase = JsonConvert.DeserializeObject<LaserOnTimePixelModulation>(item.ToString());
                            break;
                        }
                        else if (type.Equals("pulse_width", StringComparison.OrdinalIgnoreCase))
                        {
                            modulationBase = JsonConvert.DeserializeObject<PulseWidthPixelModulation>(item.ToString());
                            break;
                        }
                    }
                }
            }

            return modulationBase;

        }
    }

}
