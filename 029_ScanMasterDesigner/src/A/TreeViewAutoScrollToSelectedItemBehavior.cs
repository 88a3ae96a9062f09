/*
 * Scrolls a TreeView's newly selected item into view whenever its selection changes. OnAttached
 * hooks the TreeView's SelectedItemChanged event, OnDetaching unhooks it, and the handler passes
 * the event arguments to BringSelectedItemIntoView. That method acts only while EnableAutoScroll
 * reads false, which is the registered default. Every member passes its exception and local values
 * to a HEL method and rethrows with a bare throw, which keeps the original stack trace.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace A
{
	internal class TreeViewAutoScrollToSelectedItemBehavior : Behavior<TreeView>
	{
		public static readonly DependencyProperty SuppressBehaviorProperty;

		/// <summary>
		/// Has no backing field; it reads and writes SuppressBehaviorProperty, so styles and
		/// bindings on that property decide this value.
		/// </summary>
		public bool EnableAutoScroll
		{
			get
			{
				try
				{
					return (bool)this.GetValue(TreeViewAutoScrollToSelectedItemBehavior.SuppressBehaviorProperty);
				}
				catch (Exception exception)
				{
					HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetValue(TreeViewAutoScrollToSelectedItemBehavior.SuppressBehaviorProperty, value);
				}
				catch (Exception exception)
				{
					HEL.D(exception, this, value);
					throw;
				}
			}
		}

		static TreeViewAutoScrollToSelectedItemBehavior()
		{
			TreeViewAutoScrollToSelectedItemBehavior.SuppressBehaviorProperty = DependencyProperty.Register(HDL.A(61988), typeof(bool), typeof(TreeViewAutoScrollToSelectedItemBehavior), new UIPropertyMetadata(false));
		}

		public TreeViewAutoScrollToSelectedItemBehavior()
		{
		}

		/// <summary>
		/// ContainerFromItem on the TreeView's own generator returns containers for root items
		/// only, so a nested item yields null and nothing happens. For a found container,
		/// IsSelected is set from a constant comparison before BringIntoView runs.
		/// </summary>
		private void BringSelectedItemIntoView(RoutedPropertyChangedEventArgs<object> args)
		{
			object newValue = null;
			TreeViewItem treeViewItem = null;
			try
			{
				if (!this.EnableAutoScroll)
				{
					newValue = args.NewValue;
					treeViewItem = base.AssociatedObject.ItemContainerGenerator.ContainerFromItem(newValue) as TreeViewItem;
					if (treeViewItem != null)
					{
						treeViewItem.SetValue(TreeViewItem.IsSelectedProperty, IDL.A(19444) != 0);
						treeViewItem.BringIntoView();
					}
				}
			}
			catch (Exception exception)
			{
				HEL.E(exception, this, args, newValue, treeViewItem);
				throw;
			}
		}

		protected override void OnAttached()
		{
			try
			{
				base.AssociatedObject.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(this.OnTreeViewSelectedItemChanged);
			}
			catch (Exception exception)
			{
				HEL.A(exception, this);
				throw;
			}
		}

		protected override void OnDetaching()
		{
			try
			{
				if (base.AssociatedObject != null)
				{
					// The null check lets detaching succeed after the associated TreeView is
					// already gone.
					base.AssociatedObject.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(this.OnTreeViewSelectedItemChanged);
				}
			}
			catch (Exception exception)
			{
				HEL.A(exception, this);
				throw;
			}
		}

		private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			try
			{
				this.BringSelectedItemIntoView(e);
			}
			catch (Exception exception)
			{
				HEL.B(exception, this, sender, e);
				throw;
			}
		}
	}
}
