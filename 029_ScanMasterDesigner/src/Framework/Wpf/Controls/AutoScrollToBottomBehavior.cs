/*
 * Pages an ItemsControl down when items are added to its bound collection and the view is already
 * near the bottom. The subscription follows the control's lifetime. OnAttached hooks Loaded and
 * Unloaded. Loaded subscribes to CollectionChanged on the current ItemsSource if it implements
 * INotifyCollectionChanged. Unloaded unsubscribes from whatever ItemsSource is current at that
 * moment. Scrolling happens only for Add actions while EnableAutoScroll is true, and its
 * registered default is false, so it has to be turned on.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class AutoScrollToBottomBehavior : Behavior<ItemsControl>
	{
		public static readonly DependencyProperty SuppressBehaviorProperty;

		public bool EnableAutoScroll
		{
			get
			{
				try
				{
					return (bool)this.GetValue(AutoScrollToBottomBehavior.SuppressBehaviorProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetValue(AutoScrollToBottomBehavior.SuppressBehaviorProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		static AutoScrollToBottomBehavior()
		{
			AutoScrollToBottomBehavior.SuppressBehaviorProperty = DependencyProperty.Register(A.HDL.A(61988), typeof(bool), typeof(AutoScrollToBottomBehavior), new UIPropertyMetadata(false));
		}

		public AutoScrollToBottomBehavior()
		{
		}

		protected override void OnAttached()
		{
			try
			{
				base.AssociatedObject.Loaded += new RoutedEventHandler(this.OnLoaded);
				base.AssociatedObject.Unloaded += new RoutedEventHandler(this.OnUnLoaded);
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}

		protected override void OnDetaching()
		{
			try
			{
				base.AssociatedObject.Loaded -= new RoutedEventHandler(this.OnLoaded);
				base.AssociatedObject.Unloaded -= new RoutedEventHandler(this.OnUnLoaded);
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ScrollViewer scrollViewer = null;
			try
			{
				// Reset, Remove, Replace and Move actions are ignored, as are all adds while
				// EnableAutoScroll is false.
				if (e.Action == NotifyCollectionChangedAction.Add && this.EnableAutoScroll)
				{
					// The ScrollViewer is looked up in the visual tree on every Add rather than
					// cached.
					scrollViewer = ScanMasterDesigner.Framework.Extensions.DependencyObjectExtensions.FindVisualChild<ScrollViewer>(base.AssociatedObject);
					// The left side is the distance still hidden below the viewport. With
					// ExtentHeight 1000, VerticalOffset 700 and ViewportHeight 290 it is 10, and
					// PageDown runs only if that is under the threshold. A view that has been
					// scrolled well up therefore stays put.
					if (scrollViewer.ExtentHeight - scrollViewer.VerticalOffset - scrollViewer.ViewportHeight < (double)A.IDL.afy(19420))
					{
						scrollViewer.PageDown();
					}
				}
			}
			catch (Exception exception)
			{
				A.HEL.E(exception, this, sender, e, scrollViewer);
				throw;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			INotifyCollectionChanged itemsSource = null;
			try
			{
				// An ItemsSource that does not raise collection changes, such as a plain array,
				// leaves the behavior inactive.
				itemsSource = base.AssociatedObject.ItemsSource as INotifyCollectionChanged;
				if (itemsSource != null)
				{
					itemsSource.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
				}
			}
			catch (Exception exception)
			{
				A.HEL.E(exception, this, sender, e, itemsSource);
				throw;
			}
		}

		private void OnUnLoaded(object sender, RoutedEventArgs e)
		{
			INotifyCollectionChanged itemsSource = null;
			try
			{
				itemsSource = base.AssociatedObject.ItemsSource as INotifyCollectionChanged;
				if (itemsSource != null)
				{
					itemsSource.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
				}
			}
			catch (Exception exception)
			{
				A.HEL.E(exception, this, sender, e, itemsSource);
				throw;
			}
		}
	}
}
