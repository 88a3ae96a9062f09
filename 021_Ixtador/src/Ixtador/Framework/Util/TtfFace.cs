namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Font faces of the font engine.
    /// </summary>
    public static class TtfFace
    {
        /// <summary>
        /// The face a new text takes: the designer's own fallback face (MissingFontEntry).
        /// </summary>
        public const string DEFAULT_FONT_NAME = "Arial";
    }
}
