using System.Windows;

namespace A
{
	internal partial class BELTARA : Window
	{
		public BELTARA()
		{
			this.InitializeComponent();
		}

		public BELTARA(BarcodeDialogVM A)
		{
			this.InitializeComponent();
			// Bindings in the window's XAML resolve against this object; null leaves them
			// unresolved.
			this.DataContext = A;
		}

		private void OnAccept(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
