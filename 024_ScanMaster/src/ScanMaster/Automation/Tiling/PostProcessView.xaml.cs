/*
 * WPF user control code-behind that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// Interaction logic for PostProcessView.xaml
    /// </summary>
    public partial class PostProcessView : UserControl
    {
        public PostProcessView()
        {
            // Without this call, the markup's elements and bindings are never created.
            this.InitializeComponent();
        }
    }
}
