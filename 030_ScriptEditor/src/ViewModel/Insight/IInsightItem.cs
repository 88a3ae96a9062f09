namespace ScriptEditor.ViewModel.Insight
{
    /// <summary>
    /// Interface for insight item
    /// </summary>
    internal interface IInsightItem
    {
        /// <summary>
        /// Gets or sets the InsightItem Header.
        /// </summary>
        /// <value>The header.</value>
        object Header { get; set; }

        /// <summary>
        /// Gets or sets the InsightItem Content.
        /// </summary>
        /// <value>The content.</value>
        object Content { get; set; }
    }
}
