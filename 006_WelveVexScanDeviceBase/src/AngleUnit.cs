// File: %PM_ProjectRoot%/NT/ScanningFrameworkEnums/AngleUnit.cs
// Revision %SYNERGY_MARKER_ARG_FILE_VERSION%

namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the angle units available in the screen.
    /// </summary>
    [ComVisible(true)]
    public enum AngleUnit
    {
        /// <summary>
        /// Angles are in radians.
        /// </summary>
        [SmapiCppIncluded]
        Radians,

        /// <summary>
        /// Angles are in degrees.
        /// </summary>
        [SmapiCppIncluded]
        Degrees
    }
}
