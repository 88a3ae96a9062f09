/*
 * Code-behind for the about window; it only loads the XAML-defined content.
 */
namespace ScanMasterDesigner.View {
    using System.Windows;

    public partial class AboutScreenView : Window {
        public AboutScreenView() {
            this.InitializeComponent();
        }
    }
}
