namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// Element names of the file conversion configuration file.
    /// </summary>
    internal static class XMLConstants
    {
        /// <summary>
        /// The first child of an Options element, naming what the options are for ("Fonts").
        /// </summary>
        internal const string XML_ALIAS = "Alias";
    }
}
