namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// coordinate mode of the drill file
    /// </summary>
    internal enum CoordinateMode
    {
        /// <summary>
        /// absolute coordinates
        /// </summary>
        Absolute,

        /// <summary>
        /// incremental coordinates
        /// </summary>
        Incremental
    }
}
