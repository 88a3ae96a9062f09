using System;
using System.Globalization;

namespace A
{
    /// <summary>
    /// The calls ClassInstancer makes to build its errors.
    /// </summary>
    internal static class ELH
    {
        internal static Exception A(string paramName, string message)
        {
            return new ArgumentNullException(paramName, message);
        }
    }

    internal static class FLH
    {
        /// <summary>
        /// The framework's own text for a missing argument.
        /// </summary>
        internal static string A()
        {
            return new ArgumentNullException().Message;
        }
    }

    internal static class IWG
    {
        internal static string A(IFormatProvider provider, string format, object arg0, object arg1, object arg2)
        {
            return string.Format(provider, format, arg0, arg1, arg2);
        }
    }

    internal static class OZG
    {
        internal static IFormatProvider A()
        {
            return CultureInfo.CurrentCulture;
        }
    }

    internal static class KLH
    {
        /// <summary>
        /// The message naming the property, the access kind and the target.
        /// </summary>
        internal static string A()
        {
            return "Property '{0}' for {1} was not found on {2}.";
        }
    }

    internal static class ODG
    {
        internal static Type A(object target)
        {
            return target.GetType();
        }
    }

    internal static class JLH
    {
        internal static Exception A(string message)
        {
            return new MissingMemberException(message);
        }
    }
}
