using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;

namespace ScriptEditor.ViewModel.Bookmarking
{
    /// <summary>
    /// The editor's left margin: shows the image of each bookmark of the editor's
    /// ScriptEditorControlVM beside its line, and follows the bookmark list as it changes.
    /// </summary>
    public class BookmarkMargin : AbstractMargin
    {
        private ObservableCollection<Bookmark> bookmarks;

        public BookmarkMargin()
        {
            this.ClipToBounds = true;
            this.DataContextChanged += (sender, e) =>
            {
                if (this.bookmarks != null)
                {
                    this.bookmarks.CollectionChanged -= this.Bookmarks_CollectionChanged;
                }

                this.bookmarks = (e.NewValue as ScriptEditorControlVM)?.BookmarkManagerVM?.BookmarkList;
                if (this.bookmarks != null)
                {
                    this.bookmarks.CollectionChanged += this.Bookmarks_CollectionChanged;
                }

                this.InvalidateVisual();
            };
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(18, 0);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(SystemColors.ControlBrush, null, new Rect(this.RenderSize));
            if (this.bookmarks == null || this.TextView == null)
            {
                return;
            }

            double size = System.Math.Min(16, this.TextView.DefaultLineHeight);
            foreach (Bookmark bookmark in this.bookmarks)
            {
                ImageSource image = ScriptEditorHelper.GetBookmarkImage(bookmark);
                if (image != null)
                {
                    double top = this.TextView.GetVisualTopByDocumentLine(bookmark.LineNumber) - this.TextView.VerticalOffset;
                    drawingContext.DrawImage(image, new Rect(1, top + (this.TextView.DefaultLineHeight - size) / 2, size, size));
                }
            }
        }

        private void Bookmarks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
    }
}
