/*
 * Code-behind for a WPF window whose constructor just loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for ScaleFactorView.xaml
    /// </summary>
    public partial class ScaleFactorView : Window
    {       
        
        public ScaleFactorView()
        {
            // Must run first, or named XAML elements stay null.
            InitializeComponent();
        }

    }
}
