using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class MaterialLibrarySaveView : Window
    {
        /// <summary>
        /// Loads the save window layout; no view model is attached by this constructor.
        /// </summary>
        public MaterialLibrarySaveView()
        {
            InitializeComponent();
        }
    }
}
