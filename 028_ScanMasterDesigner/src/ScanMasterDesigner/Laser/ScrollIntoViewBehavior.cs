/*
 * A ListBox behavior that scrolls the newly selected item into view on every selection change.
 * This keeps a selection set from code visible.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ScanMasterDesigner.Laser
{
	public sealed class ScrollIntoViewBehavior : Behavior<ListBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.SelectionChanged += ScrollIntoView;
		}
		protected override void OnDetaching()
		{
			AssociatedObject.SelectionChanged -= ScrollIntoView;
			base.OnDetaching();
		}
		private void ScrollIntoView(object sender, SelectionChangedEventArgs e)
		{
			var listBox = (ListBox)sender;

			if (listBox == null)
			{
				return;
			}
			if (listBox.SelectedItem == null)
			{
				return;
			}
			// The container is null when the item has no generated container, for example under
			// virtualization; nothing is scrolled then.
			var listBoxItem = (ListBoxItem)listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem);

			if (listBoxItem != null)
			{
				listBoxItem.BringIntoView();
			}
		}
	}
}
