/*
 * Code-behind for a WPF user control whose content is defined in its XAML.
 */
using System.Windows.Controls;

namespace ThreeDDisplay.Help
{
	internal partial class HotKeysHelpWindow : System.Windows.Controls.UserControl
    {
		public HotKeysHelpWindow()
		{
			InitializeComponent();
		}
	}
}
