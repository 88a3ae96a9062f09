/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    public partial class WritePortPropertyPage : UserControl
	{
		public WritePortPropertyPage()
		{
			InitializeComponent();
		}
	}
}
