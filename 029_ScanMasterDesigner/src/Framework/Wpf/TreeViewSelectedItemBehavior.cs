using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

// http://stackoverflow.com/questions/1000662/is-there-any-way-to-bind-the-selecteditem-of-a-wpf-treeview

namespace ScanMasterDesigner.Framework.Wpf
{
	/// <summary>
	/// Gives two-way binding of a TreeView's selection, since TreeView.SelectedItem is read-only.
	/// </summary>
	public class TreeViewSelectedItemBehavior : BehaviorBase<TreeView>
	{
		#region SelectedItem

		public object SelectedItem {
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior),
				new UIPropertyMetadata(null, OnSelectedItemChanged));

		/// <summary>
		/// Is called, when the SelectedItem property was changed from inside or outside.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The bound value may be a container or a data item, and a data item has to be mapped
			// to its container first.
			TreeViewItem treeViewItem = e.NewValue as TreeViewItem;

			if (treeViewItem == null)
			{
				var behavior = sender as TreeViewSelectedItemBehavior;
				treeViewItem = FindTviFromObjectRecursive(e.NewValue, behavior.AssociatedObject);
			}

			// Selecting the container raises SelectedItemChanged, which writes the same value
			// back; the loop stops because the value is unchanged.
			if (treeViewItem != null)
				treeViewItem.SetValue(TreeViewItem.IsSelectedProperty, true);
		}

		#endregion


		// Called, when the TreeView.SelectedItem property was changed.
		protected override void Initialize()
		{
			this.AssociatedObject.SelectedItemChanged += this.OnTreeViewSelectedItemChanged;
		}

		protected override void Uninitialize()
		{
			if (this.AssociatedObject != null)
			{
				this.AssociatedObject.SelectedItemChanged -= this.OnTreeViewSelectedItemChanged;
			}
		}

		/// <summary>
		/// Is called when the SelectedItem of the TreeView was changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			this.SelectedItem = e.NewValue;
		}

		/// <summary>
		/// recursively search for tvi
		/// </summary>
		/// <param name="o"></param>
		/// <param name="itemsControl"></param>
		/// <returns>the TVI or NULL</returns>
		private static TreeViewItem FindTviFromObjectRecursive(object o, ItemsControl itemsControl)
		{
			//Search for the object model in first level children (recursively)
			if (itemsControl == null)
				return null;
			if (itemsControl.ItemContainerGenerator == null)
				return null;
			if (o == null)
				return null;
			var itemContainerGenerator = (IItemContainerGenerator)itemsControl.ItemContainerGenerator;

			var children = itemContainerGenerator.StartAt(itemContainerGenerator.GeneratorPositionFromIndex(0), GeneratorDirection.Forward);
			using (children)
			{
				foreach (object curChildItem in itemsControl.Items)
				{
					bool newlyRealized;
					var curChildGenerator = itemContainerGenerator.GenerateNext(out newlyRealized);
					// A fresh container has to be prepared before its own items and generator can
					// be used in the nested search.
					if (newlyRealized)
						itemContainerGenerator.PrepareItemContainer(curChildGenerator);
					// Compares by reference, so an equal but distinct object is not found.
					if (curChildItem == o)
						return curChildGenerator as TreeViewItem;
					var tvi = FindTviFromObjectRecursive(o, curChildGenerator as ItemsControl);
					if (tvi != null)
						return tvi;
				}
			}

			return null;
		}
	}
}
