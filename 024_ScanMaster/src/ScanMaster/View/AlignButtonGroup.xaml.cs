/*
 * WPF user control with no code logic; its content and behavior come from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for AlignButtonGroup.xaml
    /// </summary>
    public partial class AlignButtonGroup : UserControl
    {
        public AlignButtonGroup()
        {
            // Builds the element tree declared in XAML.
            this.InitializeComponent();
        }
    }
}
