using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class MaterialLibraryDialogEditor : Window
    {
        /// <summary>
        /// Loads the editor layout; the caller is responsible for setting the DataContext.
        /// </summary>
        public MaterialLibraryDialogEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog with a true result.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
