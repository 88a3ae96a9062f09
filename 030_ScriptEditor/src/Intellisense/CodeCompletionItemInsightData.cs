namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Header and body text of one overload, as shown in a signature hint.
    /// </summary>
    internal class CodeCompletionItemInsightData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        #endregion Properties
    }
}
