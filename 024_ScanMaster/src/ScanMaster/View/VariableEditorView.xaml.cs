namespace ScanMaster.View
{
    /// <summary>
    /// The project's variable editor: the filters, the variables of the chosen kind (Insert adds a
    /// serial number variable, Delete removes the selected one, a double click edits it) and the
    /// selected variable's script.
    /// </summary>
    internal partial class VariableEditorView : System.Windows.Controls.UserControl
    {
        public VariableEditorView()
        {
            InitializeComponent();
        }
    }
}
