namespace Ixtador.Conversion.Files.Readers.GCode
{
    /// <summary>
    /// Active axis to be in used while the parsing is going on
    /// </summary>
    internal enum ActiveAxis
    {
        /// <summary>
        /// stand for x-axis
        /// </summary>
        ActiveAxisX,

        /// <summary>
        /// stand for y-axis
        /// </summary>
        ActiveAxisY,

        /// <summary>
        /// stand for z-axis
        /// </summary>
        ActiveAxisZ
    }
}
