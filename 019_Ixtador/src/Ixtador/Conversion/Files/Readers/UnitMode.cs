namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// unit mode of the drill file
    /// </summary>
    internal enum UnitMode
    {
        /// <summary>
        /// inch units
        /// </summary>
        Inch,

        /// <summary>
        /// metric units
        /// </summary>
        Metric
    }
}
