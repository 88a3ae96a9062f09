/*
 * Code-behind of a WPF user control; its constructor loads the XAML layout.
 */
namespace ScanMaster.PropertyViewer.View.Shapes2D {
    using System.Windows.Controls;

    public partial class ReferencePositionPage : UserControl {

        public ReferencePositionPage() {
            InitializeComponent();
        }
    }
}
