/*
 * Reads a polymorphic HatchPattern from JSON. The converter loads the whole object, looks for its
 * "type" property, and deserializes the same JSON again as the matching concrete subclass. Any
 * object without a recognised type value comes back as null. Writing is left to
 * CustomCreationConverter. Create is never used for reading, because ReadJson is overridden.
 */
using Ixtador.Framework.Hatch;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ScanMaster.Data.Util
{
    class HatchPatternConverter : CustomCreationConverter<HatchPattern>
    {
        /// <summary>
        /// Throws on every call. ReadJson chooses the concrete type itself and does not call this
        /// factory.
        /// </summary>
        public override HatchPattern Create(Type objectType)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            HatchPattern pattern = null;

            // Loading into a JObject buffers the object. That lets token.ToString() feed the whole
            // text back into a fresh deserialization of the chosen subtype.
            JObject token = JObject.Load(reader);

            foreach (var prop in token.Properties())
            {
                // The property name must be exactly "type" with this casing, while its value below
                // is compared without regard to case. For example, "Helix" and "HELIX" both select
                // HatchPatternHelix.
                if (prop.Name.Equals("type"))
                {
                    string type = (string)prop.Value;

                    if (type.Equals("line", StringComparison.OrdinalIgnoreCase))
                    {
                        // The nested call goes through JsonConvert with its default settings, not
                        // the serializer that was passed in.
                        pattern = JsonConvert.DeserializeObject<HatchPatternLine>(token.ToString());

                        break;
                    }
                    else if (type.Equals("offset", StringComparison.OrdinalIgnoreCase))
                    {
                        pattern = JsonConvert.DeserializeObject<HatchPatternOffset>(token.ToString());

                        break;
                    }
                    else if (type.Equals("offsetInOut", StringComparison.OrdinalIgnoreCase))
                    {
                        pattern = JsonConvert.DeserializeObject<HatchPatternOffsetInOut>(token.ToString());

                        break;
                    }
                    else if (type.Equals("helix", StringComparison.OrdinalIgnoreCase))
                    {
                        pattern = JsonConvert.DeserializeObject<HatchPatternHelix>(token.ToString());

                        break;
                    }
                    else if (type.Equals("line_for_rectangle", StringComparison.OrdinalIgnoreCase))
                    {
                        pattern = JsonConvert.DeserializeObject<HatchPatternRectLine>(token.ToString());

                        break;
                    }
                    else
                    {
                        // An unknown type value ends the search at once and leaves pattern null.
                        break;
                    }
                }
            }

            // Null when the object has no "type" property or its value is not one of the five
            // names above.
            return pattern;
        }
    }
}
