using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of LILOPropertyEditorVM.
    /// </summary>
    public partial class LILOPropertyEditorView : Window
    {
        public LILOPropertyEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the editor takes the values only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
