using System.Windows;

namespace ScanMaster.SerialNumber.View
{
    /// <summary>
    /// Interaction logic for SerialItemEditView.xaml
    /// </summary>
    public partial class SerialItemEditView
    {
        public SerialItemEditView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the variable editor takes the item only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult also closes the window. This works only when the window was
            // opened with ShowDialog; otherwise the assignment throws.
            this.DialogResult = true;
        }
    }
}
