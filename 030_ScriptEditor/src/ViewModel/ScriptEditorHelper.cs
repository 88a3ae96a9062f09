using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ScriptEditor.ViewModel.Bookmarking;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ScriptEditor.ViewModel
{
    /// <summary>
    /// A utility class that can be attached to the ScriptEditor Control to provide additional functionalities on it.
    /// </summary>
    internal static class ScriptEditorHelper
    {
        /// <summary>
        /// Left margin attached property used in XAML
        /// </summary>
        public static readonly DependencyProperty LeftMarginProperty = DependencyProperty.RegisterAttached(
            "LeftMargin",
            typeof(AbstractMargin),
            typeof(ScriptEditorHelper),
            new UIPropertyMetadata(null, OnLeftMarginChanged));

        /// <summary>
        /// IsFocused Property handler
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
            "IsFocused",
            typeof(bool),
            typeof(ScriptEditorHelper),
            new UIPropertyMetadata(false, OnIsFocusedChanged));

        /// <summary>
        /// Sets the left margin attached property value
        /// </summary>
        /// <param name="obj">The Source DependencyObject</param>
        /// <param name="value">Value of left margin</param>
        public static void SetLeftMargin(DependencyObject obj, AbstractMargin value)
        {
            obj.SetValue(LeftMarginProperty, value);
        }

        /// <summary>
        /// Gets the left margin attached property value.
        /// </summary>
        /// <param name="obj">The Source DependencyObject</param>
        /// <returns>Returns the left margin value for Text Area</returns>
        public static bool GetLeftMargin(DependencyObject obj)
        {
            return (bool)obj.GetValue(LeftMarginProperty);
        }

        /// <summary>
        /// Called when [left margin changed].
        /// </summary>
        /// <param name="sender">Event invoker</param>
        /// <param name="e">Margin change event args</param>
        private static void OnLeftMarginChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as TextEditor).TextArea.LeftMargins.Insert(0, (AbstractMargin)e.NewValue);
        }

        /// <summary>
        /// Gets the bookmark image
        /// </summary>
        /// <param name="bookmark">The bookmark to get the image from</param>
        /// <returns>The image of the bookmark</returns>
        public static ImageSource GetBookmarkImage(Bookmark bookmark)
        {
            // Only error indicators have an image; other bookmark types return null.
            if (bookmark.BookmarkType == BookmarkType.ErrorIndicator)
            {
                // A new frame is created on each call from the pack resource in the ScriptEditor
                // assembly.
                return BitmapFrame.Create(new Uri("pack://application:,,,/ScriptEditor;component/Images/DeleteItem.png"));
            }

            return null;
        }

        /// <summary>
        /// Returns the focus status of the UI element
        /// </summary>
        /// <param name="obj">UI element that has the property</param>
        /// <returns>Returns whether the headed UI element is focused or not</returns>
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        /// <summary>
        /// Sets the focus status of the UI element
        /// </summary>
        /// <param name="obj">UI element that has the property</param>
        /// <param name="value">True for focusing on the headed UI element; false for removing focus</param>
        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Called when isFocused is changed
        /// </summary>
        /// <param name="sender">Event invoker</param>
        /// <param name="e">Focus change event args</param>
        private static void OnIsFocusedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true has an effect; setting false leaves focus where it is.
            if ((bool)e.NewValue)
            {
                // The attached element must be a TextBox; it gets focus and all its text is
                // selected.
                var element = sender as TextBox;
                element.Focus();
                element.SelectAll();
            }
        }
    }
}
