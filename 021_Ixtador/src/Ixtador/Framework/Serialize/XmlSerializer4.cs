/*
 * Reflection helpers choose which public read-write properties of a type take part in XML
 * serialization, match XML names back to properties, and convert basic values to and from strings.
 * Lookups keyed by Type are cached in three Hashtables, each filled by a check outside a lock
 * followed by a recheck inside it. DefaultSerializer.Serialize writes an optional comment and a
 * root element declaring the xsi prefix. It then splits the type's properties: basic ones become
 * key/value elements through TrySerializeBasic, and the rest go to SerializeProperties. S creates
 * its ResourceManager on first access and keeps a settable culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Serialize
{
    internal static partial class Serializer
    {
        /// <summary>
        /// Maps a Type to the property query built by GetSerializableProperties(Type). The stored
        /// value is the deferred LINQ query itself, so GetProperties runs again each time the
        /// cached sequence is enumerated.
        /// </summary>
        private static Hashtable _SerializableProperties = new Hashtable();

        /// <summary>
        /// Two-level cache: Type to a Hashtable that maps a serialization name to the PropertyInfo
        /// found by FindSerializableShortName. A null result is stored as well, so a name that
        /// matched nothing is not searched again.
        /// </summary>
        private static Hashtable _SerializableShortNames = new Hashtable();

        /// <summary>
        /// Same two-level layout as the short-name cache, filled by FindSerializableName.
        /// </summary>
        private static Hashtable _SerializableNames = new Hashtable();

        /// <summary>
        /// Only attributes declared directly on the property count (inherit is false); returns null
        /// when there is none.
        /// </summary>
        private static TAtt GetAttribute<TAtt>(PropertyInfo pi) where TAtt : System.Attribute
        {
            var atts = pi.GetCustomAttributes(typeof(TAtt), false);
            return atts.FirstOrDefault() as TAtt;
        }

        internal static string GetRoot(Type type)
        {
            // When an XmlRoot attribute sets an ElementName, it is used as given. The type
            // name is the fallback when the attribute or its ElementName is absent.
            var rootAtt = type.GetCustomAttributes(typeof(XmlRootAttribute), false).FirstOrDefault() as XmlRootAttribute;
            // Example: a class Settings marked [XmlRoot(ElementName = "Config")] gives "Config",
            // and an unmarked Settings gives "Settings".
            if (rootAtt == null || string.IsNullOrEmpty(rootAtt.ElementName))
            {
                return type.Name;
            }
            else
            {
                return rootAtt.ElementName;
            }
        }

        /// <summary>
        /// Serialize writes a non-empty result as an XML comment just before the root element; the
        /// empty string means no comment.
        /// </summary>
        internal static string GetClassHint(Type type)
        {
            var hintAtt = type.GetCustomAttributes(typeof(XmlCommentAttribute), false).FirstOrDefault() as XmlCommentAttribute;
            if (hintAtt != null)
            {
                return hintAtt.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps each primitive type to a lowercase name; any other type, including enums and
        /// DateTime, falls through to Type.Name, so typeof(Int32) gives "int32" and
        /// typeof(DateTime) gives "DateTime".
        /// </summary>
        private static string GetTypeName(Type type)
        {
            if (type == typeof(string))
            {
                return "string";
            }
            if (type == typeof(Int64))
            {
                return "int64";
            }
            if (type == typeof(UInt64))
            {
                return "uint64";
            }

            if (type == typeof(Int32))
            {
                return "int32";
            }
            if (type == typeof(UInt32))
            {
                return "uint32";
            }

            if (type == typeof(Int16))
            {
                return "int16";
            }
            if (type == typeof(UInt16))
            {
                return "uint16";
            }

            if (type == typeof(char))
            {
                return "char";
            }

            if (type == typeof(sbyte))
            {
                return "sbyte";
            }
            if (type == typeof(byte))
            {
                return "byte";
            }

            if (type == typeof(float))
            {
                return "float";
            }
            if (type == typeof(double))
            {
                return "double";
            }

            if (type == typeof(bool))
            {
                return "bool";
            }

            if (type == typeof(decimal))
            {
                return "decimal";
            }

            return type.Name;
        }

        /// <summary>
        /// Writes the property's hint as a comment when there is one, then a single element whose
        /// tag comes from GetSerializableShortName(info) and whose text is name.
        /// </summary>
        internal static void GetSerializableItemName(XmlWriter writer, PropertyInfo info, string name)
        {

            var hint = GetItemHint(info);
            if (!string.IsNullOrEmpty(hint))
            {
                writer.WriteComment(hint);
            }

            var itemName = GetSerializableShortName(info);
            SerializeKeyValuePair(writer, itemName, name);
        }

        /// <summary>
        /// WriteString escapes markup characters, so a value "a&lt;b" is written as
        /// &lt;key&gt;a&amp;lt;b&lt;/key&gt;.
        /// </summary>
        internal static void SerializeKeyValuePair(XmlWriter writer, string key, string value)
        {
            writer.WriteStartElement(key);
            writer.WriteString(value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only a constructed or open Collection&lt;T&gt;, ObservableCollection&lt;T&gt; or
        /// List&lt;T&gt; counts. List&lt;string&gt; gives true; IList&lt;string&gt;, string[] and a
        /// class deriving from List&lt;int&gt; give false, because an interface, an array or a
        /// derived class does not have one of these generic definitions.
        /// </summary>
        private static bool IsCollectionType(Type type)
        {
            Type genericCollectionType = typeof(Collection<>);
            Type genericObservableCollectionType = typeof(ObservableCollection<>);
            Type genericListType = typeof(List<>);

            if (!type.IsInterface)
            {
                if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() != genericCollectionType
                        && type.GetGenericTypeDefinition() != genericObservableCollectionType)
                    {
                        return type.GetGenericTypeDefinition() == genericListType;
                    }

                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Not cached, and evaluated lazily, so callback runs for each property each time the
        /// result is enumerated. Collection-typed properties are dropped here;
        /// FindSerializableElement is what finds them.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetSerializableProperties(Type type, PropertySerializationCallback callback)
        {
            var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanWrite)
                .Where(x => x.CanRead)
                .Where(x => callback(x))
                .Where(x => !IsCollectionType(x.PropertyType) && x.CanRead);
            return result;
        }

        internal static IEnumerable<PropertyInfo> GetSerializableProperties(Type type)
        {
            // The check outside the lock skips locking on a hit; the recheck inside keeps the
            // first stored query when two threads miss at once.
            if (!_SerializableProperties.ContainsKey(type))
            {
                var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => x.CanWrite)
                    .Where(x => x.CanRead)
                    .Where(x => !IsCollectionType(x.PropertyType) && x.CanRead);
                lock (_SerializableProperties)
                {
                    if (!_SerializableProperties.ContainsKey(type))
                    {
                        _SerializableProperties[type] = result;
                    }
                }
            }
            return _SerializableProperties[type] as IEnumerable<PropertyInfo>;
        }

        /// <summary>
        /// True when the property declares at least one attribute of type T directly. The name
        /// lookups use it to skip properties marked with XmlElement or XmlAttribute.
        /// </summary>
        internal static bool HasItemName<T>(PropertyInfo pi)
        {
            return pi.GetCustomAttributes(typeof(T), false).Any();
        }

        /// <summary>
        /// value must be a boxed instance of exactly type: an unboxing cast to another type throws
        /// InvalidCastException, and a null value throws for value types. Numbers are formatted
        /// with the current culture. The method returns false only when no branch matches, and str
        /// is then empty.
        /// </summary>
        internal static bool TrySerializeBasic(Type type, object value, out string str)
        {

            str = string.Empty;
            if(type == typeof(string))
            {
                // A null string gives a null str while the method still returns true.
                str = value as string;
            }
            else if (type == typeof(Int64))
            {
                str = ((Int64)value).ToString();
            }
            else if (type == typeof(UInt64))
            {
                str = ((UInt64)value).ToString();
            }

            else if (type == typeof(Int32))
            {
                str = ((Int32)value).ToString();
            }
            else if (type == typeof(UInt32))
            {
                str = ((UInt32)value).ToString();
            }

            else if (type == typeof(Int16))
            {
                str = ((Int16)value).ToString();
            }
            else if (type == typeof(UInt16))
            {
                str = ((UInt16)value).ToString();
            }

            else if (type == typeof(char))
            {
                // A char is written as its numeric code, so 'A' becomes "65"; TryDeserializeBasic
                // reads it back with Int32.Parse.
                str = ((Int32)((char)value)).ToString();
            }

            else if (type == typeof(sbyte))
            {
                str = ((sbyte)value).ToString();
            }
            else if (type == typeof(byte))
            {
                str = ((byte)value).ToString();
            }

            else if (type == typeof(float))
            {
                str = ((float)value).ToString();
            }
            else if (type == typeof(double))
            {
                str = ((double)value).ToString();
            }

            else if (type == typeof(bool))
            {
                str = ((bool)value).ToString();
            }

            else if (type.IsEnum)
            {
                // A combined flags value such as Read | Write prints as "Read, Write" and is
                // stored as "Read|Write".
                var serializedValue = value.ToString().Replace(", ", "|");

                // The parsed result is discarded; the call checks that the text parses back into
                // the enum, and any exception from Enum.Parse leaves this method.
                DeserializeEnum(serializedValue, type);

                str = serializedValue;
            }

            else if (type == typeof(decimal))
            {
                str = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString();
            }

            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parse calls use the current culture and throw FormatException on bad text or
        /// OverflowException on out-of-range text, such as "300" for byte. The method returns false
        /// when no branch matches, or when type is string and str is null.
        /// </summary>
        internal static bool TryDeserializeBasic(Type type, string str, out object value)
        {

            value = null;
            if (type == typeof(string))
            {
                value = str;
            }
            else if (type == typeof(Int64))
            {
                value = Int64.Parse(str);
            }
            else if (type == typeof(UInt64))
            {
                value = UInt64.Parse(str);
            }

            else if (type == typeof(Int32))
            {
                value = Int32.Parse(str);
            }
            else if (type == typeof(UInt32))
            {
                value = UInt32.Parse(str);
            }

            else if (type == typeof(Int16))
            {
                value = Int16.Parse(str);
            }
            else if (type == typeof(UInt16))
            {
                value = UInt16.Parse(str);
            }

            else if (type == typeof(char))
            {
                var cvalue = Int32.Parse(str);
                value = (char)cvalue;
            }

            else if (type == typeof(sbyte))
            {
                value = sbyte.Parse(str);
            }
            else if (type == typeof(byte))
            {
                value = byte.Parse(str);
            }

            else if (type == typeof(float))
            {
                value = float.Parse(str);
            }
            else if (type == typeof(double))
            {
                value = double.Parse(str);
            }

            else if (type == typeof(bool))
            {
                value = bool.Parse(str);
            }

            else if (type.IsEnum)
            {
                // "Read|Write" is turned back into the Read | Write flags value by
                // DeserializeEnum.
                value = DeserializeEnum(str, type);
            }
            else if (type == typeof(decimal))
            {
                value = decimal.Parse(str);
            }

            // A boxed result from a matched value-type branch is never null, so each matched
            // branch except string returns true.
            if (value != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor for reference types
        /// and throws MissingMethodException without one; value types need none.
        /// </summary>
        internal static object NewInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Matches name against both the short name and the element name of each read-write
        /// property that has neither XmlElement nor XmlAttribute. The first match in GetProperties
        /// order wins, and the result, even null, is cached per type and name.
        /// </summary>
        internal static PropertyInfo FindSerializableShortName(Type type, string serializationName)
        {
            Hashtable _CacheHash;
            if (!_SerializableShortNames.ContainsKey(type))
            {
                lock (_SerializableShortNames)
                {
                    if (!_SerializableShortNames.ContainsKey(type))
                    {
                        _SerializableShortNames[type] = new Hashtable();
                    }
                }
            }
            _CacheHash = (Hashtable)_SerializableShortNames[type];

            // Only the first lookup of a given name reflects over the type; later calls return the
            // stored result.
            if (!_CacheHash.ContainsKey(serializationName))
            {
                var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => x.CanWrite)
                    .Where(x => x.CanRead)
                    .Where(x => !HasItemName<XmlElementAttribute>(x))
                    .Where(x => !HasItemName<XmlAttributeAttribute>(x))
                    .FirstOrDefault(x => GetSerializableShortName(x) == serializationName || GetSerializableElementName(x) == serializationName);

                lock (_CacheHash)
                {
                    if (!_CacheHash.ContainsKey(serializationName))
                    {
                        _CacheHash[serializationName] = result;
                    }
                }
            }
            return (PropertyInfo)_CacheHash[serializationName];
        }

        /// <summary>
        /// Works like FindSerializableShortName but compares only GetSerializableName, using its
        /// own cache.
        /// </summary>
        internal static PropertyInfo FindSerializableName(Type type, string serializationName)
        {

            Hashtable _CacheHash;
            if (!_SerializableNames.ContainsKey(type))
            {
                lock (_SerializableShortNames)
                {
                    if (!_SerializableNames.ContainsKey(type))
                    {
                        _SerializableNames[type] = new Hashtable();
                    }
                }
            }
            _CacheHash = (Hashtable)_SerializableNames[type];
            if (!_CacheHash.ContainsKey(serializationName))
            {
                var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => x.CanWrite)
                    .Where(x => x.CanRead)
                    .Where(x => !HasItemName<XmlElementAttribute>(x))
                    .Where(x => !HasItemName<XmlAttributeAttribute>(x))
                    .FirstOrDefault(x => GetSerializableName(x) == serializationName);

                lock (_CacheHash)
                {
                    if (!_CacheHash.ContainsKey(serializationName))
                    {
                        _CacheHash[serializationName] = result;
                    }
                }
            }
            return (PropertyInfo)_CacheHash[serializationName];
        }

        /// <summary>
        /// Not cached; only collection-typed properties, as decided by IsCollectionType, are
        /// compared by element name, and null means none matched.
        /// </summary>
        internal static PropertyInfo FindSerializableElement(Type type, string elementName)
        {
            var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanWrite)
                .Where(x => x.CanRead)
                .Where(x => IsCollectionType(x.PropertyType))
                .FirstOrDefault(x => GetSerializableElementName(x) == elementName);
            return result;
        }

        private static object DeserializeEnum(string str, Type enumType)
        {
            // Turns the stored "Read|Write" form back into "Read, Write", which Enum.Parse reads
            // as combined flags. Parsing is case-sensitive, accepts numeric text, and throws
            // ArgumentException on an unknown name.
            str = str.Replace("|", ", ");

            try
            {
                return Enum.Parse(enumType, str);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Looks only at the first generic argument of the property type.
        /// List&lt;List&lt;int&gt;&gt; gives true, List&lt;string&gt; gives false because string is
        /// excluded, and a non-generic type such as int gives false.
        /// </summary>
        internal static bool IsNestedEnumerable(PropertyInfo pi)
        {
            var argumentType = pi.PropertyType.GetGenericArguments().FirstOrDefault();
            if (argumentType != null)
            {
                if (argumentType.GetInterfaces().Any(x => x == typeof(IEnumerable)))
                {
                    if (argumentType != typeof(string))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal static void WriteValue(XmlWriter writer, string value)
        {
            writer.WriteString(value);
        }

        /// <summary>
        /// Returns the first public writable instance property for which IsXmlTextAttribute is
        /// true, or null.
        /// </summary>
        internal static PropertyInfo FindXmlTextProperty(Type type)
        {
            var result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanWrite && IsXmlTextAttribute(x)).FirstOrDefault();
            return result;
        }
    }
}

namespace Ixtador.Framework.Serialize
{
    internal partial class DefaultSerializer
    {
        /// <summary>
        /// Set once in the constructor; its attributes choose the root name and comment, and its
        /// properties are read from source. PropertyInfo.GetValue throws TargetException when
        /// source is not of this type.
        /// </summary>
        private Type _Type;
        public DefaultSerializer(Type type)
        {
            this._Type = type;
        }

        public void Serialize(XmlWriter writer, object source, PropertySerializationCallback callback)
        {
            var itemName = Serializer.GetClassHint(_Type);
            if (!string.IsNullOrEmpty(itemName))
            {
                writer.WriteComment(itemName);
            }
            var rootName = Serializer.GetRoot(_Type);
            writer.WriteStartElement(rootName);
            // The prefix xmlns with local name xsi declares the xsi namespace prefix on the root
            // element.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");

            Serialize(_Type, writer, source, callback);
            writer.WriteEndElement();
        }

        private void Serialize(Type type, XmlWriter writer, object source, PropertySerializationCallback callback)
        {
            IEnumerable<PropertyInfo> properties = null;
            // Without a callback the cached property list is used; with one, the uncached filtered
            // list is used.
            if (callback != null)
            {
                properties = Serializer.GetSerializableProperties(type, callback);
            }
            else
            {

                properties = Serializer.GetSerializableProperties(type);
            }


            // Splits the properties into those written directly as basic values and
            // attributedProperties, which SerializeProperties writes afterwards, so basic elements
            // always come first.
            var sourceProperties = Serializer.GetRoutedPropertiesForSerialization(properties, out List<PropertyInfo> attributedProperties);

            WriteProperties(sourceProperties, writer, source);


            SerializeProperties(attributedProperties, writer, source, callback);

        }

        /// <summary>
        /// Reads each property by reflection and converts it with TrySerializeBasic into an element
        /// named by GetSerializableName. The first property that is not a basic type stops the loop
        /// with a SystemException, and elements already written stay in the writer.
        /// </summary>
        private static void WriteProperties(IEnumerable<PropertyInfo> sourceProperties, XmlWriter writer, object source)
        {
            foreach (var item in sourceProperties)
            {
                var val = item.GetValue(source, null);
                var hasToString = Serializer.TrySerializeBasic(item.PropertyType, val, out string str);
                if (hasToString == true)
                {
                    IxtadorSerializable._SerializeKeyValuePair(writer, Serializer.GetSerializableName(item), str);
                }
                else
                {
                    // The message names the property and says its type must be a basic type or use
                    // a custom serialization method.
                    var message = string.Format(CultureInfo.CurrentCulture, "属性 '{0}' 不能被序列化，属性类型必须是基础类型或者使用自定义序列化方法！", item.Name);
                    throw new SystemException(message);
                }
            }
        }
    }
}

namespace Ixtador.Framework.Serialize
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class S
    {
        /// <summary>
        /// Created on first use by the ResourceManager getter and kept for all later calls.
        /// </summary>
        private static System.Resources.ResourceManager _resourceMan;

        /// <summary>
        /// Stays null until the Culture setter assigns it.
        /// </summary>
        private static System.Globalization.CultureInfo _resourceCulture;

        internal S()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(_resourceMan, null))
                {
                    // Resources are found by the base name "Ixtador.Framework.Serialize.S" in the
                    // assembly that contains S.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixtador.Framework.Serialize.S", typeof(S).Module.Assembly);

                    _resourceMan = temp;
                }
                return _resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }

            set
            {
                _resourceCulture = value;
            }
        }
    }
}
