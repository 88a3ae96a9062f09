namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The unit of an offset written in a configuration: as the controller reads offsets (001's
    /// UserConfigReader), a value with a decimal point is in millimetres, one without is in bits.
    /// </summary>
    internal static class OffsetUnitTypeParser
    {
        internal static bool IsMillimeters(string value)
        {
            return value.IndexOf('.') >= 0;
        }

        /// <summary>
        /// The invariant text of an offset, given a decimal point when it is in millimetres.
        /// </summary>
        internal static string AppendUnit(string value, OffsetUnitType unitType)
        {
            return unitType == OffsetUnitType.Millimeters && !IsMillimeters(value) ? value + ".0" : value;
        }
    }
}
