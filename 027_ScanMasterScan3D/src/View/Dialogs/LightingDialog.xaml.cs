using System.Windows;

namespace ScanMaster.Scan3D.View.Dialogs
{
    /// <summary>
    /// The lighting dialog of a 3D model: its lights, the default light, and lights added or
    /// deleted (its data context is a LightingDialogVM).
    /// </summary>
    public sealed partial class LightingDialog : Window
    {
        public LightingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the caller keeps the lights only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
