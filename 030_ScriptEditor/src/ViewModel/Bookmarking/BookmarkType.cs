#region Using Directives


#endregion

namespace ScriptEditor.ViewModel.Bookmarking
{
    /// <summary>
    /// This enum is used to indicate the type of bookmark.
    /// </summary>
    public enum BookmarkType
    {
        /// <summary>
        /// An error indicator bookmark is displayed.
        /// </summary>
        ErrorIndicator,       
    }
}
