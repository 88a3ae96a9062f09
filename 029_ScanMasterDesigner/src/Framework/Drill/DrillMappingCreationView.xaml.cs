using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Drill
{
    /// <summary>
    /// Interaction logic for DrillMappingCreationView.xaml
    /// </summary>
    public partial class DrillMappingCreationView : Window
    {
        /// <summary>
        /// The view model becomes the DataContext after InitializeComponent, so the XAML bindings
        /// resolve against it.
        /// </summary>
        public DrillMappingCreationView(DrillMappingCreationVM drillMappingCreationVM)
        {
            this.InitializeComponent();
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
