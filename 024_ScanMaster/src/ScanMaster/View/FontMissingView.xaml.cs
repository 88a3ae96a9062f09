using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for FontMissingView.xaml
    /// </summary>
    public partial class FontMissingView : Window
    {
        public FontMissingView()
        {
            // Loads the notice layout; call before showing this window.
            this.InitializeComponent();
        }

        /// <summary>
        /// OK closes the window as confirmed; the project's missing fonts are replaced only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
