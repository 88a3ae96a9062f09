/*
 * Controls how Json.NET handles scan-device data. A contract resolver lists base-class properties
 * ahead of derived ones, and a converter picks the concrete energy-profile class from the "type"
 * field in the JSON object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;


namespace WelveVex.ScanDevice.Base
{
    internal class BaseFirstContractResolver : DefaultContractResolver
    {
        static BaseFirstContractResolver instance;
        /// <summary>
        /// Built once in the static constructor and shared through Instance, so every caller reuses
        /// one resolver and the contracts it caches.
        /// </summary>
        static BaseFirstContractResolver()
        {
            instance = new BaseFirstContractResolver();
        }

        public static BaseFirstContractResolver Instance { get { return instance; } }

        protected override IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            IList<Newtonsoft.Json.Serialization.JsonProperty> props = base.CreateProperties(type, memberSerialization);
            if (null != props)
            {
                // Sorts by the depth of each property's declaring type, counted with
                // BaseTypesAndSelf. A property on Base (derived from object) scores 2 and one on
                // Derived : Base scores 3, so Base's come first; OrderBy is stable, so properties
                // at equal depth keep Json.NET's order.
                return props.OrderBy(p => p.DeclaringType.BaseTypesAndSelf().Count()).ToList();
            }

            return props;
        }
    }

    internal static class TypeExtensions
    {
        /// <summary>
        /// Walks up through BaseType until null, yielding the type itself first and object last; a
        /// null type yields nothing.
        /// </summary>
        public static IEnumerable<Type> BaseTypesAndSelf(this Type type)
        {
            while (type != null)
            {
                yield return type;
                type = type.BaseType;
            }
        }
    }


    internal class RasterEnergyProfileConverter : Newtonsoft.Json.Converters.CustomCreationConverter<RasterParameterEnergyProfile>
    {
        public override RasterParameterEnergyProfile Create(Type objectType)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            RasterParameterEnergyProfile energyProfile = null;
            if (reader.TokenType != JsonToken.Null)
            {
                // Only a key named exactly "type" is checked, and its value matches "Bar" or
                // "Bezier" in any case. Any other value, a missing key or a JSON null returns
                // null. The chosen class is deserialized from the object's text with default
                // settings, not with the serializer passed in.
                var item = Newtonsoft.Json.Linq.JObject.Load(reader);
                foreach (var child in item.Properties())
                {
                    if (child.Name.Equals("type"))
                    {
                        string type = (string)child.Value;
                        if (type.Equals("Bar", StringComparison.OrdinalIgnoreCase))
                        {
                            energyProfile = JsonConvert.DeserializeObject<RasterParameterBarEnergyProfile>(item.ToString());
                            break;
                        }
                        else if (type.Equals("Bezier", StringComparison.OrdinalIgnoreCase))
                        {
                            energyProfile = JsonConvert.DeserializeObject<RasterParameterBezierEnergyProfile>(item.ToString());
                            break;
                        }

                    }
                }
            }
            return energyProfile;
        }
    }
}
