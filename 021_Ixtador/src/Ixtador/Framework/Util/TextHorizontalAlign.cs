namespace Ixtador.Framework.Util
{
    public enum TextHorizontalAlign
    {
        /// <summary>
        /// Left is the default alignment, since it is the first value.
        /// </summary>
        Left,
        Center,
        Right
    }
}
