using System.Windows;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for DirectionalOptimizeWindow.xaml
    /// </summary>
    public partial class DirectionalOptimizeWindow : Window
    {
        /// <summary>
        /// The view model is passed in by the caller, so the window holds no state of its own.
        /// </summary>
        internal DirectionalOptimizeWindow(DirectionalOptimizeVM directionalOptimizeVM)
        {
            InitializeComponent();

            DataContext = directionalOptimizeVM;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the action optimises only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
