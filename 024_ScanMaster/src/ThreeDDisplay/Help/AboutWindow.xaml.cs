/*
 * Code-behind for a WPF user control; the constructor loads its XAML-defined content.
 */
namespace ThreeDDisplay.Help
{
	internal partial class AboutWindow : System.Windows.Controls.UserControl
    {
		public AboutWindow()
		{
			InitializeComponent();
		}
	}
}
