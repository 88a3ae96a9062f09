using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The image contrast dialog of the canvas's context menu. Its data context is the view model
    /// the canvas host gives it.
    /// </summary>
    internal partial class ImageContrastView : Window
    {
        public ImageContrastView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the caller reads the view model only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
