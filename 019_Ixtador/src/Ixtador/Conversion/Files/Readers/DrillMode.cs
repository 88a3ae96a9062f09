namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// mode of the drill machine
    /// </summary>
    internal enum DrillMode
    {
        /// <summary>
        /// drilling mode
        /// </summary>
        Drilling,

        /// <summary>
        /// routing mode
        /// </summary>
        Routing
    }
}
