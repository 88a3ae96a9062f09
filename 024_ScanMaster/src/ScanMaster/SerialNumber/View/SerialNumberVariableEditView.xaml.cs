using System.Windows;

namespace ScanMaster.SerialNumber.View
{
    /// <summary>
    /// Interaction logic for SerialNumberVariableEditView.xaml
    /// </summary>
    public partial class SerialNumberVariableEditView
    {
        public SerialNumberVariableEditView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the variable is added or changed only on a true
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
