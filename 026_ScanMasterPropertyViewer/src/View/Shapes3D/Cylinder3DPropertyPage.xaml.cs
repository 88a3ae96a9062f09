/*
 * Code-behind of a WPF user control; its constructor only loads the XAML layout.
 */
namespace ScanMaster.PropertyViewer.View.Shapes3D {
    using System.Windows.Controls;

    public sealed partial class Cylinder3DPropertyPage : UserControl {

        public Cylinder3DPropertyPage() {
            InitializeComponent();
        }
    }
}
