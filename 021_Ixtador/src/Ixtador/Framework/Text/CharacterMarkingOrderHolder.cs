namespace Ixtador.Framework.Text
{
    /// <summary>
    /// A run of text with the marking order of its characters.
    /// </summary>
    public class CharacterMarkingOrderHolder
    {
        private string textContent;
        private MarkingOrder markingOrderType;

        public CharacterMarkingOrderHolder(string textContent, MarkingOrder markingOrderType)
        {
            this.textContent = textContent;
            this.markingOrderType = markingOrderType;
        }

        public string TextContent
        {
            get { return textContent; }
        }

        public MarkingOrder MarkingOrderType
        {
            get { return markingOrderType; }
        }
    }
}
