using System;
using System.Runtime.Serialization;
using WelveVex.Extension.SMAPI.License;

namespace A
{
    /// <summary>
    /// Protection modes: the licence features that guard SMAPI's functions.
    /// </summary>
    internal enum YJE
    {
        SMAPI_IMPORT_N_DRAW,
        SMAPI_DESIGN,
        SMAPI_PATH_OPTIMISATION
    }

    /// <summary>
    /// Runs a function only when its protection mode is licensed; the runtime licence answers, and
    /// refuses (LicenseException) when there is no licence.
    /// </summary>
    internal static class XJE
    {
        internal static bool IsLicensedFeature(this YJE feature)
        {
            return (bool)CryptoLicense.Instance.ExecuteLicensedFunction("IsLicensedFeature", feature);
        }

        internal static object A(YJE feature, Delegate function, object[] arguments)
        {
            if (!feature.IsLicensedFeature())
            {
                throw new LicenseException();
            }
            return function == null ? null : function.DynamicInvoke(arguments);
        }
    }

    internal static class DXG
    {
        internal static LicenseMode A()
        {
            return LicenseManager.ActiveLicenseMode;
        }
    }

    /// <summary>
    /// Writes an exception's state as Exception.GetObjectData does; the exceptions that use it
    /// report their own (empty) stack trace.
    /// </summary>
    internal static class FXG
    {
        internal static void A(Exception exception, SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }
            info.AddValue("ClassName", exception.GetType().ToString(), typeof(string));
            info.AddValue("Message", exception.Message, typeof(string));
            info.AddValue("Data", exception.Data, typeof(System.Collections.IDictionary));
            info.AddValue("InnerException", exception.InnerException, typeof(Exception));
            info.AddValue("HelpURL", exception.HelpLink, typeof(string));
            info.AddValue("StackTraceString", exception.StackTrace, typeof(string));
            info.AddValue("RemoteStackTraceString", null, typeof(string));
            info.AddValue("RemoteStackIndex", 0, typeof(int));
            info.AddValue("ExceptionMethod", null, typeof(string));
            info.AddValue("HResult", exception.HResult);
            info.AddValue("Source", exception.Source, typeof(string));
        }
    }
}
