using System;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden constants by byte offset from the part's own constant resource,
    /// unpacked by POK as QOK's strings are; the resource is not shipped, so every read throws.
    /// </summary>
    internal static class ConstantTable
    {
        internal static readonly byte[] data = POK.A(0, Assembly.GetExecutingAssembly().GetManifestResourceStream("ScanMaster%"));

        internal static int Get(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static int A(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static int Int32(int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static float Single(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static float esw(int offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static double esx(int offset)
        {
            return BitConverter.ToDouble(data, offset);
        }
    }
}
