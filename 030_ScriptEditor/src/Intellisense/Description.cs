using System;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the description of an entity of Intellisense Data block.
    /// </summary>
    public class Description
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        [XmlAttribute]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        [XmlAttribute]
        public string Text { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Description"/> class.
        /// </summary>
        public Description()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Description"/> class.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="text">The text.</param>
        public Description(string language, string text)
        {
            Language = language;
            Text = text;
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns>The deep copy.</returns>
        public Description DeepCopy()
        {
            // String.Copy throws on null, so a missing Language or Text
            // attribute is copied as null.
            return new Description(this.Language == null ? null : String.Copy(this.Language),
                this.Text == null ? null : String.Copy(this.Text));
        }
    }
}
