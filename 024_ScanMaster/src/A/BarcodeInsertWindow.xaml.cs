/*
 * Dialog window that can bind a BarcodeDialogVM as its data context and reports acceptance as
 * true.
 */
using System.Windows;

namespace A
{
	internal partial class BarcodeInsertWindow : Window
	{
		public BarcodeInsertWindow()
		{
			this.InitializeComponent();
		}

		public BarcodeInsertWindow(BarcodeDialogVM A)
		{
			this.InitializeComponent();
			this.DataContext = A;
		}

		private void OnAccept(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes a window opened with ShowDialog, which then returns
			// true.
			this.DialogResult = true;
		}
	}
}
