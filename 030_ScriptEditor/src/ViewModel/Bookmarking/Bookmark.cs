namespace ScriptEditor.ViewModel.Bookmarking
{
    /// <summary>
    /// Represents a bookmark in the script.
    /// </summary>
    public class Bookmark
    {
        /// <summary>
        /// Gets or sets the bookmark type.
        /// </summary>
        /// <value>The bookmark type.</value>
        public BookmarkType BookmarkType { get; set; }

        /// <summary>
        /// Gets or sets the line number.
        /// </summary>
        /// <value>The line number.</value>
        public int LineNumber { get; set; }
    }
}
