/*
 * Reads and writes properties of an object by name through reflection, whatever their visibility.
 * An instance wraps one non-null target, while the static overloads take the target on each call.
 * Every path looks the property up with FindProperty and, when it is missing, throws
 * ArgumentException naming the property, the get or set operation and the target's full type name.
 * Otherwise it calls the PropertyInfo getter or setter.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace A;

internal class PropertyAccessor
{
    private object target;

    public PropertyAccessor(object target)
    {
        ThrowIfNull(target);
        this.target = target;
    }

    private static void ThrowIfNull(object target)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }
    }

    /// <summary>
    /// The instance overloads always use PropertyLookupFlags.Instance and never search base types.
    /// </summary>
    public object GetValue(string propertyName)
    {
        return PropertyAccessor.GetValue(PropertyLookupFlags.Instance, target, propertyName);
    }

    public static object GetValue(object target, string propertyName)
    {
        return GetValue(PropertyLookupFlags.Instance, target, propertyName);
    }

    public static object GetValue(PropertyLookupFlags access, object target, string propertyName)
    {
        return GetValue(access, target, propertyName, false);
    }

    public static object GetValue(PropertyLookupFlags access, object target, string propertyName, bool searchBaseTypes)
    {
        ThrowIfNull(target);
        PropertyInfo propertyInfo = FindProperty(access, target.GetType(), propertyName, searchBaseTypes);
        ThrowIfNotFound(target, propertyInfo, propertyName, PropertyOperation.GetProperty);
        // Passing a null index list means only non-indexed properties can be read.
        return propertyInfo.GetValue(target, null);
    }

    private static PropertyInfo FindProperty(PropertyLookupFlags access, Type type, string propertyName, bool searchBaseTypes)
    {
        // Public and NonPublic are always added, so PropertyLookupFlags only decides the remaining
        // binding flags, such as Instance, through a direct cast to BindingFlags.
        PropertyInfo propertyInfo = type.GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Public | (BindingFlags)access);
        // GetProperty on a derived type does not return private properties declared on a base
        // class. With searchBaseTypes set, the lookup therefore climbs one BaseType at a time and
        // stops at object, returning null there if nothing matched.
        if (searchBaseTypes && propertyInfo == null)
        {
            if (type != typeof(object))
            {
                return FindProperty(access, type.BaseType, propertyName, searchBaseTypes);
            }
        }
        return propertyInfo;
    }

    private static void ThrowIfNotFound(object target, object property, string propertyName, PropertyOperation operation)
    {
        if (property == null)
        {
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property {0} with flags {1} not found in {2}", propertyName, operation.ToString(), target.GetType().FullName));
        }
    }

    public void SetValue(string propertyName, object value)
    {
        PropertyAccessor.SetValue(PropertyLookupFlags.Instance, target, propertyName, value);
    }

    public static void SetValue(PropertyLookupFlags access, object target, string propertyName, object value)
    {
        SetValue(access, target, propertyName, value, false);
    }

    public static void SetValue(PropertyLookupFlags access, object target, string propertyName, object value, bool searchBaseTypes)
    {
        ThrowIfNull(target);
        PropertyInfo propertyInfo = FindProperty(access, target.GetType(), propertyName, searchBaseTypes);
        ThrowIfNotFound(target, propertyInfo, propertyName, PropertyOperation.SetProperty);
        propertyInfo.SetValue(target, value, null);
    }
}
