namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// How a text's font size is given; the text manipulator scales the character height held in
    /// viewport units along with the text.
    /// </summary>
    public enum FontSizeType
    {
        CharacterHeightInViewport
    }
}
