namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Determines if the numeric value should be interpreted as a factor or an exact distance between
    /// lines of text
    /// </summary>
    public enum TextLineSpaceStyle
    {
        /// <summary>
        /// Factor multiplies the normal line spacing, while Exactly treats the value as a fixed
        /// distance.
        /// </summary>
        Factor,
        Exactly,
        AbsoluteToBaseline,
        HalfSpace
    }
}
