/*
 * WPF user control code-behind with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// Interaction logic for MosaicGridView.xaml
    /// </summary>
    public partial class MosaicGridView : UserControl
    {
        public MosaicGridView()
        {
            // Builds the element tree declared in the XAML markup.
            this.InitializeComponent();
        }
    }
}
