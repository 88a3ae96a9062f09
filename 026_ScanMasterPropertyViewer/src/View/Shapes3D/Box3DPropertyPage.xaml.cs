/*
 * Code-behind of a WPF user control; its constructor loads the XAML layout.
 */
namespace ScanMaster.PropertyViewer.View.Shapes3D {
    using System.Windows.Controls;

    public sealed partial class Box3DPropertyPage : UserControl {

        public Box3DPropertyPage() {
            InitializeComponent();
        }
    }
}
