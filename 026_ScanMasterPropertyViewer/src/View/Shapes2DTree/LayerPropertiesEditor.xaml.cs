/*
 * Code-behind of a WPF window; its constructor loads the XAML layout.
 */
namespace ScanMaster.PropertyViewer.View.Shapes2DTree {
    using System.Windows;

    public partial class LayerPropertiesEditor : Window {

        public LayerPropertiesEditor() {
            InitializeComponent();
        }
    }
}
