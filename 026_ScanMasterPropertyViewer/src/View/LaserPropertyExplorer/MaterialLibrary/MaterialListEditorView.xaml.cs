using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class MaterialListEditorView : Window
    {
        /// <summary>
        /// Loads the list editor layout; the DataContext must be set before bindings show data.
        /// </summary>
        public MaterialListEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the editor with a true result, so the selected entry is taken.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
