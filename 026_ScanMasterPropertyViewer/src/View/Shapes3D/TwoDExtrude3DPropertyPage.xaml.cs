/*
 * Code-behind of a WPF user control; its constructor loads the XAML layout.
 */
namespace ScanMaster.PropertyViewer.View.Shapes3D {
    using System.Windows.Controls;

    public partial class TwoDExtrude3DPropertyPage : UserControl {

        public TwoDExtrude3DPropertyPage() {
            InitializeComponent();
        }
    }
}
