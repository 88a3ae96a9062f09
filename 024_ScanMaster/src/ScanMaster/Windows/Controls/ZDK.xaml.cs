using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.Windows.Controls
{
	/// <summary>
	/// Interaction logic for ZDK.xaml
	/// </summary>
	internal partial class ZDK : UserControl
	{
		/// <summary>
		/// Holds no logic; only loads the layout from ZDK.xaml.
		/// </summary>
		public ZDK()
		{
			// Builds the markup-declared elements; must run before any named element is used.
			InitializeComponent();
		}
	}
}
