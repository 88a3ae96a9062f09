namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the distance unit.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DistanceUnit
    {
        /// <summary>
        /// This member specifies the imperial unit.
        /// </summary>
        [SmapiCppIncluded]
        Inches = 1,
        /// <summary>
        /// This member specifies the metrical unit.
        /// </summary>
        [SmapiCppIncluded]
        Millimeters = 2,
        /// <summary>
        /// Centimetres (read by SMAPI's MathUtil unit conversion).
        /// </summary>
        Centimeter,
        /// <summary>
        /// No unit chosen yet.
        /// </summary>
        Unknown,
    }
}
