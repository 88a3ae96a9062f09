using System;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset from the part's own constant resource;
    /// without the resource, data stays null and every read throws.
    /// </summary>
    internal static class YME
    {
        internal static readonly byte[] data;

        static YME()
        {
            data = WME.A((sbyte)0, Assembly.GetExecutingAssembly().GetManifestResourceStream("WelveVex.Extension.SMAPI%"));
        }

        internal static int A(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static float drl(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double drm(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }
    }

    /// <summary>
    /// Other names by which this part reads its hidden constants and strings; each reads the same
    /// tables as YME and WME.
    /// </summary>
    internal static class JNE
    {
        internal static int A(int offset)
        {
            return YME.A(offset);
        }

        internal static float dtf(int offset)
        {
            return YME.drl(offset);
        }

        internal static float dtg(int offset)
        {
            return YME.drl(offset);
        }

        internal static System.Resources.ResourceManager A(string baseName, Assembly assembly)
        {
            return new System.Resources.ResourceManager(baseName, assembly);
        }
    }

    internal static class XME
    {
        internal static string A(int offset)
        {
            return WME.A(offset);
        }

        internal static float doy(int offset)
        {
            return YME.drl(offset);
        }
    }

    internal static class INE
    {
        internal static string A(int offset)
        {
            return WME.A(offset);
        }
    }
}
