using System;
using System.Reflection;

namespace WelveVex.Extension
{
  /// <summary>
  /// Class contains extensions to use basic reflection features.
  /// </summary>
  internal class ReflectionExtensions
  {
    /// <summary>
    /// The constructor's validation guarantees this is never null.
    /// </summary>
    private readonly object _object;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReflectionExtensions" /> class for a new object.
    /// </summary>
    /// <param name="obj">The obj.</param>
    public ReflectionExtensions(object obj)
    {
      // Validation runs before assignment, so no instance is ever built around null.
      Validate(obj);
      _object = obj;
    }

    private static void Validate(object obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
    }

    /// <summary>
    /// Gets the specific property of this object.
    /// </summary>
    /// <param name="propertyname">Name of the property.</param>
    /// <returns>the property value.</returns>
    public object Get(string propertyname) => Get(BindingFlags.Instance, _object, propertyname);

    /// <summary>
    /// Gets the specific property of the instance.
    /// </summary>
    /// <param name="instance">The instance that holds the property.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>
    /// the property value.
    /// </returns>
    public static object Get(object instance, string propertyName) => Get(BindingFlags.Instance, instance, propertyName, true);

    /// <summary>
    /// Gets the property from the specific instance using the specified binding flags.
    /// </summary>
    /// <param name="bindingFlags">The binding flags.</param>
    /// <param name="instance">The instance.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>the property value.</returns>
    public static object Get(
      BindingFlags bindingFlags,
      object instance,
      string propertyName)
    {
      // Without tryParent, private properties declared on base classes cannot be found.
      // Type.GetProperty returns only those inherited members that are visible to the derived
      // type.
      return Get(bindingFlags, instance, propertyName, false);
    }

    /// <summary>
    /// Gets the property from the specific instance using the specified binding flags.
    /// </summary>
    /// <param name="bindingFlags">The binding flags.</param>
    /// <param name="instance">The instance.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="tryParent">if set to <c>true</c> then try parents reflection info.</param>
    /// <returns>
    /// the property value.
    /// </returns>
    public static object Get(
      BindingFlags bindingFlags,
      object instance,
      string propertyName,
      bool tryParent)
    {
      // A null instance throws ArgumentNullException before any lookup.
      Validate(instance);
      PropertyInfo propertyInfo = GetPropertyInfo(bindingFlags, instance.GetType(), propertyName, tryParent);
      ThrowNullPropertyException(instance, propertyInfo, propertyName, BindingFlags.Instance);
      // A property with no getter, or an indexer, throws here. Exceptions thrown inside the getter
      // arrive wrapped in TargetInvocationException.
      return propertyInfo.GetValue(instance, (object[]) null);
    }

    private static PropertyInfo GetPropertyInfo(
      BindingFlags bindingFlags,
      Type type,
      string propertyName,
      bool withBaseType)
    {
      // Public and NonPublic are always added, so callers only choose Instance or Static. Two
      // matching properties with the same name, such as one hidden with new, throw
      // AmbiguousMatchException.
      PropertyInfo property = type.GetProperty(propertyName, bindingFlags | BindingFlags.Public | BindingFlags.NonPublic);
      // The walk stops at object. Object declares no properties, and its BaseType is null, so
      // recursing past it would fail.
      if (withBaseType && property == null && type != typeof (object))
        return GetPropertyInfo(bindingFlags, type.BaseType, propertyName, withBaseType);
      return property;
    }

    private static void ThrowNullPropertyException(
      object instance,
      object property,
      string propertyName,
      BindingFlags bindingFlags)
    {
      if (property == null)
      {
        // A missing property is reported as ArgumentNullException. Callers that handle a missing
        // property must catch that type.
        throw new ArgumentNullException(string.Concat("Couldn't found the property ", propertyName, " in object ", bindingFlags.ToString(), " of type ", instance.GetType().Name));
      }
    }

    /// <summary>
    /// Sets the specific property value.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    public void Set(string propertyName, object value) => Set(BindingFlags.Instance, _object, propertyName, value);

    /// <summary>
    /// Sets the specific property of a specific instance with the inputted value using
    /// the input binding flags.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <param name="instance">The instance.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    public static void Set(
      BindingFlags flags,
      object instance,
      string propertyName,
      object value)
    {
      Set(flags, instance, propertyName, value, false);
    }

    /// <summary>
    /// Sets the specific property of a specific instance with the inputted value using
    /// the input binding flags.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <param name="instance">The instance.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    /// <param name="tryParent">if set to <c>true</c> then try parents of this class to get a match.</param>
    public static void Set(
      BindingFlags flags,
      object instance,
      string propertyName,
      object value,
      bool tryParent)
    {
      Validate(instance);
      PropertyInfo propertyInfo = GetPropertyInfo(flags, instance.GetType(), propertyName, tryParent);
      ThrowNullPropertyException(instance, propertyInfo, propertyName, BindingFlags.Instance);
      // The value must be assignable to the property type because no conversion is done. A
      // property with no setter throws ArgumentException.
      propertyInfo.SetValue(instance, value, (object[]) null);
    }
  }
}
