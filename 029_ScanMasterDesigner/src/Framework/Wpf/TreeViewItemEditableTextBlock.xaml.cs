/*
 * In-place editor for a tree item's caption: a Label shows Text, and a TextBox replaces it while
 * IsInEditMode is true. Entering edit mode is posted to the dispatcher and focuses the box later
 * still. Leaving copies the box's text back into Text and refocuses the label. Edit mode starts
 * with Enter on the label, or with a click on a label whose TreeViewItem already has keyboard
 * focus. It ends with Enter in the box, the box losing focus, or focus leaving the parent
 * TreeViewItem.
 */
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf
{
	/// <summary>
	/// Interaction logic for TreeViewItemEditableTextBlock.xaml
	/// </summary>
	public partial class TreeViewItemEditableTextBlock : UserControl
	{
		/// <summary>
		/// Found and subscribed only on the first entry into edit mode, so the focus-within handler
		/// is attached once per control.
		/// </summary>
		TreeViewItem _cachedParentTreeViewItem;
		public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(TreeViewItemEditableTextBlock), new UIPropertyMetadata(default(bool), IsInEditModePropertyChanged));
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TreeViewItemEditableTextBlock), new UIPropertyMetadata(string.Empty, TextPropertyChanged));

		public TreeViewItemEditableTextBlock() {
			this.InitializeComponent();
			//This event is routed up, so can be handled by the parent TreeView.
			this.textbox.LostFocus += new RoutedEventHandler(this.textbox_LostFocus);
		}

		public bool IsInEditMode {
			get {
				return (bool)GetValue(IsInEditModeProperty);
			}
			set {
				SetValue(IsInEditModeProperty, value);
			}
		}
		public string Text {
			get {
				return (string)GetValue(TextProperty);
			}
			set {
				SetValue(TextProperty, value);
			}
		}
		private static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var curTreeViewItemEditableTextBlock = d as TreeViewItemEditableTextBlock;

			// Keeps both displays in step with Text, including when OnExitEditMode writes the
			// edited text back.
			curTreeViewItemEditableTextBlock.label.Content = e.NewValue;
			curTreeViewItemEditableTextBlock.textbox.Text = e.NewValue as string;
		}
		private static void IsInEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var curTreeViewItemEditableTextBlock = d as TreeViewItemEditableTextBlock;

			if ((bool)e.NewValue == true) {
				// Entering is deferred to the main dispatcher while leaving runs at once, so the
				// edited text is saved in the same call that clears the flag.
				DispatcherHelper.BeginInvokeOnMain(new Action(() => curTreeViewItemEditableTextBlock.OnEnterEditMode()));
			} else {
				curTreeViewItemEditableTextBlock.OnExitEditMode();
			}
		}

		private void OnEnterEditMode() {
			this.label.Visibility = Visibility.Collapsed;
			this.textbox.Visibility = Visibility.Visible;
			this.textbox.SelectAll(); //Needed to position the cursor at the end of the string

			if (this._cachedParentTreeViewItem == null) {
				// Requires the control to sit inside a TreeViewItem by the time edit mode starts.
				this._cachedParentTreeViewItem = this.FindVisualParent<TreeViewItem>();
				this._cachedParentTreeViewItem.IsKeyboardFocusWithinChanged += this.tvi_IsKeyboardFocusWithinChanged;
			}


			// Don't execute immediately, else the UI will glitch
			Dispatcher.BeginInvoke(new Action(() => this.FocusTextBox()));
		}
		void textbox_LostFocus(object sender, RoutedEventArgs e) {
			this.IsInEditMode = false;
		}
		private void OnExitEditMode() {

			// This assignment raises TextPropertyChanged, which refreshes the label with the
			// edited value.
			this.Text = this.textbox.Text;
			this.textbox.Visibility = Visibility.Collapsed;
			this.label.Visibility = Visibility.Visible;

			this.label.Focus();
		}



		private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			var parentTreeViewItem = this.FindVisualParent<TreeViewItem>();
			if (parentTreeViewItem != null && parentTreeViewItem.IsKeyboardFocusWithin) {
				// When the user single left clicks an already focused
				// text block, enter edit mode
				this.IsInEditMode = true;
			}
			else {
				// When the user single left clicks an unfocused
				// text block, focus the TreeViewItem
				bool result = (sender as Label).Focus();
			}
		}
		private void label_KeyDown(object sender, KeyEventArgs e) {
			switch (e.Key) {
				case Key.Enter:
					this.IsInEditMode = true;
					break;
			}
		}
		//User hit Enter when editing
		private void textbox_KeyDown(object sender, KeyEventArgs e) {
			switch (e.Key) {
				case Key.Enter:
					this.IsInEditMode = false;
					break;
			}
		}
		/// <summary>
		/// Moving focus to another tree item ends editing and so commits the text.
		/// </summary>
		private void tvi_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if ((sender as TreeViewItem).IsKeyboardFocusWithin == false) {
				this.IsInEditMode = false;
			}
		}
		private void FocusTextBox() {
			this.textbox.Focus();
		}
	}
}
