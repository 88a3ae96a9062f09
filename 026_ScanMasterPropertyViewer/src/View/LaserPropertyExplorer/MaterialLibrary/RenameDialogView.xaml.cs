using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class RenameDialogView : Window
    {
        /// <summary>
        /// Loads the rename dialog layout; the caller supplies the DataContext.
        /// </summary>
        public RenameDialogView()
        {
            InitializeComponent();
        }
    }
}
