/*
 * WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// Interaction logic for LinearGridView.xaml
    /// </summary>
    public partial class LinearGridView : UserControl
    {
        public LinearGridView()
        {
            // Builds the markup's elements; named parts stay null until this call runs.
            InitializeComponent();
        }
    }
}
