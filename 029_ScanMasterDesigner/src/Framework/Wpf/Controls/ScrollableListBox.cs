/*
 * A ListBox that, on each selection change, scrolls one of the newly selected items into view
 * before the base class raises SelectionChanged.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class ScrollableListBox : ListBox
	{
		public ScrollableListBox()
		{
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			int count = 0;
			try
			{
				if (e != null && e.AddedItems != null)
				{
					count = e.AddedItems.Count;
					// The item index is the added count minus a constant. A null event or null
					// AddedItems skips the scroll but still reaches the base call.
					if (count > A.IDL.A(19436))
					{
						this.ScrollIntoView(e.AddedItems[count - A.IDL.A(19440)]);
					}
				}
				base.OnSelectionChanged(e);
			}
			catch (Exception exception)
			{
				A.HEL.B(exception, this, e, count);
				throw;
			}
		}
	}
}
