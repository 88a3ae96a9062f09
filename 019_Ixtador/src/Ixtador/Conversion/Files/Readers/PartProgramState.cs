namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// reading state of the part program
    /// </summary>
    internal enum PartProgramState
    {
        /// <summary>
        /// header is being read
        /// </summary>
        HeaderReadingState,

        /// <summary>
        /// body is being read
        /// </summary>
        BodyReadingState
    }
}
