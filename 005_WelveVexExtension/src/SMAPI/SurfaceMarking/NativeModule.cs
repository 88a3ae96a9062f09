using System;
using System.Runtime.InteropServices;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// The native half of the edge profile extractor: the entry points its callers use, in the
    /// native module (NativeModule.dll). Each gives the profile as rows of (x, z) values, which the
    /// module allocates and frees.
    /// </summary>
    internal static class NativeModule
    {
        private const string DllName = "NativeModule.dll";

        [DllImport(DllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExtractRevolveProfilePoints")]
        private static extern int ExtractRevolveProfilePoints(string path, float smoothness, out IntPtr points);

        [DllImport(DllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExtractRevolveProfilePointsWithHeight")]
        private static extern int ExtractRevolveProfilePoints(string path, float height, float smoothness, out IntPtr points);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeProfilePoints")]
        private static extern void FreeProfilePoints(IntPtr points);

        internal static double[,] ExtractRevolveProfilePoints(string path, float smoothness)
        {
            IntPtr points;
            int count = ExtractRevolveProfilePoints(path, smoothness, out points);
            return ToRows(points, count);
        }

        internal static double[,] ExtractRevolveProfilePoints(string path, float height, float smoothness)
        {
            IntPtr points;
            int count = ExtractRevolveProfilePoints(path, height, smoothness, out points);
            return ToRows(points, count);
        }

        private static double[,] ToRows(IntPtr points, int count)
        {
            double[] values = new double[count * 2];
            try
            {
                Marshal.Copy(points, values, 0, values.Length);
            }
            finally
            {
                FreeProfilePoints(points);
            }
            double[,] rows = new double[count, 2];
            Buffer.BlockCopy(values, 0, rows, 0, values.Length * sizeof(double));
            return rows;
        }
    }
}
