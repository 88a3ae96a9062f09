using System.Windows;

namespace ScriptEditor.View
{
    /// <summary>
    /// The go-to-line dialog: its line number box, error text and OK button bind to a
    /// GotoLineHandlerVM; OK moves the caret through the view model's GotoLine command.
    /// </summary>
    public partial class GotoLineDialogView : Window
    {
        public GotoLineDialogView()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
