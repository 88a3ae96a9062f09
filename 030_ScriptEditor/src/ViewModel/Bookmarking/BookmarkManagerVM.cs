using System.Collections.ObjectModel;

using ScanMasterDesigner.Framework.Wpf;


namespace ScriptEditor.ViewModel.Bookmarking
{
    /// <summary>
    /// Represents the Bookmark manager class view model.
    /// </summary>
    public class BookmarkManagerVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Gets or sets the bookmark list.
        /// </summary>
        /// <value>The bookmark list.</value>
        public ObservableCollection<Bookmark> BookmarkList
        {
            // Backed by the view model's property store, so change notification comes from
            // SetToStore rather than a field.
            get { return GetFromStore(() => BookmarkList); }
            private set { SetToStore(() => BookmarkList, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkManagerVM"/> class.
        /// </summary>
        public BookmarkManagerVM()
        {
            // The list is created once here and the setter is private, so bindings hold the same
            // collection for the life of the view model.
            BookmarkList = new ObservableCollection<Bookmark>();
        }
    }
}
