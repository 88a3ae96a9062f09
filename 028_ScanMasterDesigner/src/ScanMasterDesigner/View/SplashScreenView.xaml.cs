/*
 * Code-behind for the splash screen window; it only loads its XAML-defined content.
 */
namespace ScanMasterDesigner.View {
    using ScanMaster.Data;
    using System.Windows;
    using System.Windows.Interop;

    public partial class SplashScreenView : Window {
        public SplashScreenView() {
            this.InitializeComponent();
        }
    }
}
