using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class SaveProfileDialogView : Window
    {
        /// <summary>
        /// Loads the save profile layout; the caller supplies the DataContext.
        /// </summary>
        public SaveProfileDialogView()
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
