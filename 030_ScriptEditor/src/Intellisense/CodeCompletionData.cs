using ICSharpCode.AvalonEdit.CodeCompletion;

namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// One entry of the intellisense drop down list: the entity's name, its description and the
    /// image that marks its kind.
    /// </summary>
    public class CodeCompletionData : ICompletionData
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of CodeCompletionData class.
        /// </summary>
        /// <param name="text">name shown and inserted.</param>
        /// <param name="description">description shown beside the list.</param>
        /// <param name="imageKey">kind of the entity.</param>
        public CodeCompletionData(string text, string description, ImageType imageKey)
        {
            this.Text = text;
            this.Description = description;
            this.ImageKey = imageKey;
        }
        #endregion constructor

        #region public properties
        /// <summary>
        /// Gets the name shown and inserted.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the image key.
        /// </summary>
        public ImageType ImageKey { get; private set; }
        #endregion public properties
    }
}
