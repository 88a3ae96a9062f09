namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// zero format of the coordinates in the drill file
    /// </summary>
    internal enum ZeroFormatMode
    {
        /// <summary>
        /// leading zeros
        /// </summary>
        LeadingZero,

        /// <summary>
        /// trailing zeros
        /// </summary>
        TrailingZero
    }
}
