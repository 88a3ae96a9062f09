using System;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// Which job layout a version takes: the raster image lays its marker and pixel map out one
    /// way from 4.2.54 on and another way before.
    /// </summary>
    internal static class VersionProvider
    {
        private static readonly Version version4_2_54 = new Version(4, 2, 54);

        public static bool IsSupportVersion4_2_54(Version version)
        {
            return version >= version4_2_54;
        }
    }
}
