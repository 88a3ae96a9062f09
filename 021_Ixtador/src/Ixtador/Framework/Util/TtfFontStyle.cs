namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Used in TtfFontWithStyle to identify font's style.
    /// </summary>
    public enum TtfFontStyle
    {
        /// <summary>
        /// BoldItalic is its own value, not Bold combined with Italic, since this is not a flags
        /// enum.
        /// </summary>
        Regular,
        Bold,
        Italic,
        BoldItalic
    }
}
