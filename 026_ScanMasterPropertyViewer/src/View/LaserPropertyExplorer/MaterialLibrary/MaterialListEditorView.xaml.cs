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
    }
}
