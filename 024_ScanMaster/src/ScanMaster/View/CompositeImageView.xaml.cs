/*
 * WPF user control that only loads its XAML-defined layout; any behavior lives in the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for CompositeImageView.xaml
    /// </summary>
    public partial class CompositeImageView : UserControl
    {
        public CompositeImageView()
        {
            this.InitializeComponent();

        }
    }
}
