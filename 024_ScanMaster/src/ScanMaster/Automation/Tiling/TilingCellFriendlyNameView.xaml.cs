/*
 * WPF code-behind for a user control; its constructor builds the XAML-defined content and adds no
 * behavior of its own.
 */
using ScanMaster.Automation.Tiling;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

#nullable enable

namespace ScanMaster.Automation.Tiling
{
	/// <summary>
	/// Interaction logic for TilingCellFriendlyNameView.xaml
	/// </summary>
	public partial class TilingCellFriendlyNameView : UserControl
	{
		public TilingCellFriendlyNameView()
            {
                // Loads the markup; named elements stay null until this runs.
                InitializeComponent();
            }

	}
}
