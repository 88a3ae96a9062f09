namespace Ixtador.Conversion.Files.Readers.GCode
{
    /// <summary>
    ///  Arc direction of the g command
    /// </summary>
    internal enum ArcDirection
    {
        /// <summary>
        /// Clockwise
        /// </summary>
        Clockwise,

        /// <summary>
        /// counter clockwise
        /// </summary>
        CounterClockwise,

        /// <summary>
        /// arc is a circle
        /// </summary>
        Circle,

        /// <summary>
        /// g command is not arc and arc direction could not be resolved
        /// </summary>
        Error
    }
}
