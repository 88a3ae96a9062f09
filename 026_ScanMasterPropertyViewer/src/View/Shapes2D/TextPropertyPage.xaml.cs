/*
 * Sealed WPF user control code-behind; the constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public sealed partial class TextPropertyPage : UserControl
	{
		public TextPropertyPage()
		{
			InitializeComponent();
		}
	}
}
