/*
 * WPF window that optionally takes a ValueInputVM as its data context.
 */
using System.Windows;

namespace A
{
	internal partial class ValueInputWindow : Window
	{
		public ValueInputWindow()
		{
			InitializeComponent();
		}

		public ValueInputWindow(ValueInputVM viewModel)
		{
			InitializeComponent();
			// Set after InitializeComponent, once the window's content is loaded.
			base.DataContext = viewModel;
		}
	}
}
