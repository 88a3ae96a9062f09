namespace Ixtador.Framework.Logging
{
    using System;
    using Ixtador.Framework.Util;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.Reflection;
    using System.Xml;

    /// <summary>
    /// Logging configuration section.
    /// </summary>
    public class LoggingSection : ConfigurationSection
    {
        /// <summary>
        /// The listeners.
        /// </summary>
        private Collection<ILogListener> listeners = new Collection<ILogListener>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingSection"/> class.
        /// </summary>
        public LoggingSection()
        {
        }

        /// <summary>
        /// Gets the listeners.
        /// </summary>
        /// <value>The listeners.</value>
        public ICollection<ILogListener> Listeners
        {
            get
            {
                return this.listeners;
            }
        }

        /// <summary>
        /// Throws the error.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// Exception object.
        /// </returns>
        private static Exception Error(XmlReader reader, string format, params object[] parameters)
        {
            // This method throws rather than returning, so "throw Error(...)" at call sites never
            // evaluates its own throw; the return type only lets callers write it as a throw
            // statement.
            throw new ConfigurationErrorsException(StringUtil.Format(ClientCultureInfo.Culture, format, parameters), reader);
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// Created object.
        /// </returns>
        private static object CreateObject(Type type, XmlReader reader)
        {
            // Listener and filter types must have a public parameterless constructor, because
            // properties are set afterwards one at a time from the XML.
            ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
            if (constructor == null)
            {
                throw Error(reader, "There is no parameterless constructor for type '{0}'.", type.Name);
            }

            return constructor.Invoke(new object[0]);
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <param name="typeName">
        /// Name of the type.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// Created object.
        /// </returns>
        private static object CreateObject(string typeName, XmlReader reader)
        {
            return CreateObject(RuntimeUtil.GetNetType(typeName), reader);
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        private static void SetPropertyValue(object obj, string name, string value, XmlReader reader)
        {
            PropertyInfo property = obj.GetType().GetProperty(name);
            if (property == null)
            {
                throw Error(reader, "Type {0} does not have a '{1}' property.", obj.GetType().Name, name);
            }

            // A missing value attribute arrives as null, which gives null for reference types and
            // the default for value types, so zero for numbers and false for bools.
            object propertyValue = ReadValue(property.PropertyType, value, reader);
            property.SetValue(obj, propertyValue, null);
        }

        /// <summary>
        /// Enums to int.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// Enum converted into int.
        /// </returns>
        private static object EnumToInt(Type type, string value, XmlReader reader)
        {
          FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
      // Flag names are separated by single spaces; every token is read, so "ThreadName
      // StackTrace" combines both names.
      string[] values = value.Split(new[] { ' ' });
      for (int n = 0; n < values.Length; n++)
      {
        values[n] = values[n].Trim();
      }

      long result = 0;

      for (int n = 0; n < values.Length; n++)
      {
        bool found = false;
        for (int i = 0; i < fields.Length; i++)
        {
          // Matching is case-insensitive, and every field whose name matches is ORed into the
          // result.
          if (StringUtil.Compare(fields[i].Name, values[n], StringComparison.OrdinalIgnoreCase) == 0)
          {
            result |= ((IConvertible)fields[i].GetValue(null)).ToInt64(ClientCultureInfo.Culture);
            found = true;
          }
        }

        if (!found)
        {
          throw Error(reader, "Unknown enum value: {0} (about enum type: {1})", values[n], type.Name);
        }
      }

      // The combined bits are converted back to the enum type; an empty token list gives zero.
      return Enum.ToObject(type, result);
    }

        /// <summary>
        /// Converts.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// The read value.
        /// </returns>
        private static object ReadValue(Type type, string value, XmlReader reader)
        {
            // Strings and object-typed properties receive the raw text, even when it is empty or
            // null.
            if (type == typeof(string) || type == typeof(object))
            {
                return value;
            }

            if (string.IsNullOrEmpty(value))
            {
                if (!type.IsValueType)
                {
                    return null;
                }

                return Activator.CreateInstance(type);
            }

            if (type.IsEnum)
            {
                return EnumToInt(type, value, reader);
            }

            // look for static method: <CLASS>.Parse(string)
            MethodInfo method = type.GetMethod("Parse", new Type[] { typeof(string) });
            if (method != null)
            {
                return method.Invoke(null, BindingFlags.Public, null, new object[] { value }, ClientCultureInfo.Culture);
            }

            throw Error(reader, "Cannot convert '{0}' to type '{1}'", value, type.Name);
        }

        /// <summary>
        /// Deserializes the filter attributes.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        private static void DeserializeFilterAttributes(ILogFilter filter, XmlReader reader)
        {
            while (reader.MoveToNextAttribute())
            {
                if (reader.NodeType == XmlNodeType.Attribute && !reader.Name.Equals("type"))
                {
                      string value = reader.Value;
                      SetPropertyValue(filter, reader.Name, value, reader);
                }
                else if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("filter"))
                {
                    break;
                }
            }

            reader.MoveToElement();
        }

        /// <summary>
        /// Deserializes the listener filters.
        /// </summary>
        /// <param name="listener">
        /// The listener.
        /// </param>
        /// <param name="reader">
        /// The reader.
        /// </param>
        private static void DeserializeListenerFilters(ILogListener listener, XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("filter"))
                    {
                        // The "type" attribute is resolved through RuntimeUtil; a type that does
                        // not implement ILogFilter becomes null here.
                        ILogFilter filter = CreateObject(reader.GetAttribute("type"), reader) as ILogFilter;

                        DeserializeFilterAttributes(filter, reader);
                        listener.Filters.Add(filter);
                    }
                    else
                    {
                        throw Error(reader, "Expected <filter> element instead of <{0}>", reader.Name);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("filters"))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Deserializes the listener attributes.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        private void DeserializeListenerAttributes(XmlReader reader)
        {
            // Each listener child element names a property, and its "value" attribute provides the
            // text to convert; a <filters> child is instead read as a list of filters.
            var listener = CreateObject(reader.GetAttribute("type"), reader) as ILogListener;
            bool isEmptyElement = reader.IsEmptyElement;
            while (!isEmptyElement && reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("filters"))
                    {
                        DeserializeListenerFilters(listener, reader);
                    }
                    else
                    {
                        string value = reader.GetAttribute("value");
                        SetPropertyValue(listener, reader.Name, value, reader);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("listener"))
                {
                    break;
                }
            }

            // The listener is added once its end tag has been reached, so all properties are set
            // before it is registered.
            this.listeners.Add(listener);
        }

        /// <summary>
        /// Deserializes the listeners.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        private void DeserializeListeners(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("listener"))
                    {
                        DeserializeListenerAttributes(reader);
                    }
                    else
                    {
                        throw Error(reader, "Expected <listener> element instead of <{0}>", reader.Name);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("listeners"))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Deserializes the parameters.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        protected override void DeserializeSection(XmlReader reader)
        {
            this.DeserializeConfiguration(reader);
        }

        /// <summary>
        /// Deserializes the configuration.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void DeserializeConfiguration(XmlReader reader)
        {
          while (reader.Read())
          {
            if (reader.NodeType == XmlNodeType.Element)
            {
              // Reading skips ahead to the first LoggingSection element, and anything outside it
              // is ignored; with no such element no listeners are loaded.
              if (reader.Name.Equals("LoggingSection"))
              {
                this.DeserializeListeners(reader);
                break;
              }
            }
          }
        }
    }
}
