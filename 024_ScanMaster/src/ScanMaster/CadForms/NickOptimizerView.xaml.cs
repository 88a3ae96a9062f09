/*
 * Code-behind for the nick optimizer window: it loads the XAML layout and, through the second
 * constructor, binds the window to the given view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for NickOptimizerView.xaml
    /// </summary>
    public partial class NickOptimizerView : Window
    {
        public NickOptimizerView()
        {
            InitializeComponent();
        }

        public NickOptimizerView(NickOptimizerVM optimizerVM)
        {
            InitializeComponent();
            this.DataContext = optimizerVM;
        }
    }
}
