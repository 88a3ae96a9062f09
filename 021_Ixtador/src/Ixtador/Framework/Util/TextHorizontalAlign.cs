namespace Ixtador.Framework.Util
{
    public enum TextHorizontalAlign
    {
        /// <summary>
        /// Left is the default alignment, since it is the first value.
        /// </summary>
        Left,
        Center,
        Right,
        /// <summary>
        /// The simple text's alignment, passed to the font engine as it is.
        /// </summary>
        prime
    }
}
