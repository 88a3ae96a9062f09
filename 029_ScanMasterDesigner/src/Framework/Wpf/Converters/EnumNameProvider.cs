/*
 * Supplies an enum's values paired with display texts: each call to GetEnumerator builds a new
 * Dictionary keyed by the enum type, mapping every value not excluded to a string read from a
 * public static property of ResourceType. The properties only store settings, so changes and
 * resource values take effect on the next enumeration. Reflection creates and fills the dictionary
 * because the enum type is known only at run time.
 */
using System;
using System.Collections;
using System.Reflection;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class EnumNameProvider : IEnumerable
    {
        /// <summary>
        /// Searched for public static properties holding the display texts; needed once any value
        /// is included.
        /// </summary>
        private Type _ResourceType;
        /// <summary>
        /// Must be an enum; it is the dictionary's key type and supplies the values and the name
        /// part of each key.
        /// </summary>
        private Type _EnumType;
        /// <summary>
        /// Prepended to each resource key; null formats as an empty string.
        /// </summary>
        private string _KeyPrefix;
        /// <summary>
        /// Optional; null means nothing is excluded.
        /// </summary>
        private ObjectCollection _ExcludedItems;

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        /// <value>The type of the resource.</value>
        public Type ResourceType
        {
            get
            {
                try
                {
                    return _ResourceType;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ResourceType = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the enum.
        /// </summary>
        /// <value>The type of the enum.</value>
        public Type EnumType
        {
            get
            {
                try
                {
                    return _EnumType;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _EnumType = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the key prefix.
        /// </summary>
        /// <value>The key prefix.</value>
        public string KeyPrefix
        {
            get
            {
                try
                {
                    return _KeyPrefix;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _KeyPrefix = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the excluded items.
        /// </summary>
        /// <value>The excluded items.</value>
        public ObjectCollection ExcludedItems
        {
            get
            {
                try
                {
                    return _ExcludedItems;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ExcludedItems = value;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Retrieve an enumerator
        /// </summary>
        /// <returns>Returns an <see cref="IDictionaryEnumerator"/> to iterate through the items.</returns>
        public IEnumerator GetEnumerator()
        {
            object dict = null;
            MethodInfo addMethod = default(MethodInfo), getEnumeratorMethod = default(MethodInfo);
            IEnumerator enumerator = null;
            object enumObject = null;
            IDisposable disposable = null;
            string stringValue = null, resourceKey = null;
            PropertyInfo resourcePropertyInfo = null;

            try
            {
                // A null EnumType throws here, and a non-enum type throws in Enum.GetValues below.
                Type dictType = typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(EnumType, typeof(string));
                dict = Activator.CreateInstance(dictType);
                addMethod = dictType.GetMethod("Add");
                getEnumeratorMethod = dictType.GetMethod("GetEnumerator");

                // Values come in ascending unsigned order; members sharing a value appear twice,
                // and the second Add then throws, surfacing as a TargetInvocationException.
                enumerator = Enum.GetValues(EnumType).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        enumObject = enumerator.Current;
                        if (ExcludedItems == null || !ExcludedItems.Items.Contains(enumObject))
                        {
                            // Reset for each value so a missing resource gives an empty name
                            // instead of the previous value's text.
                            stringValue = string.Empty;
                            // Example: KeyPrefix "Enum_", an enum type named Shape and the value
                            // Circle give the key "Enum_Shape_Circle"; the value formats as its
                            // member name.
                            resourceKey = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}{1}_{2}", this.KeyPrefix, this.EnumType.Name, enumObject);


                            // Only a public static property with exactly this name is found; a
                            // null ResourceType throws NullReferenceException here.
                            resourcePropertyInfo = ResourceType.GetProperty(resourceKey, BindingFlags.Static | BindingFlags.Public);
                            if (resourcePropertyInfo != null)
                            {
                                // The property's value is cast to string, so a property of another
                                // type throws InvalidCastException.
                                stringValue = (string)resourcePropertyInfo.GetValue(null, null);
                            }

                            addMethod.Invoke(dict, new object[] { enumObject, stringValue });
                        }
                    }
                }
                finally
                {
                    // The array enumerator is disposed only if it implements IDisposable, and in
                    // the finally so this happens even when building the dictionary fails.
                    disposable = enumerator as IDisposable;
                    if (disposable != null) disposable.Dispose();
                }

                // The returned enumerator walks KeyValuePair entries of the new dictionary, so
                // consumers see each enum value together with its display text.
                return (IEnumerator)getEnumeratorMethod.Invoke(dict, new object[] { });

            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, dict, addMethod, getEnumeratorMethod, enumerator, enumObject, stringValue, resourceKey, resourcePropertyInfo, disposable);
                throw;
            }
        }
    }
}
