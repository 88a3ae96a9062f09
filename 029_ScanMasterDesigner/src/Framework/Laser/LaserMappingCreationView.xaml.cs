using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Laser
{
    /// <summary>
    /// Interaction logic for LaserMappingCreationView.xaml
    /// </summary>
    public partial class LaserMappingCreationView : Window
    {
        /// <summary>
        /// The view holds no logic of its own; every binding resolves against the passed view
        /// model, so it must be set before the window is shown.
        /// </summary>
        public LaserMappingCreationView(LaserMappingCreationVM drillMappingCreationVM)
        {
            InitializeComponent();
            this.DataContext = drillMappingCreationVM;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the caller reads the view model only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
