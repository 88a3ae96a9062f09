namespace A
{
    using System.Windows.Controls;

    /// <summary>
    /// The DLL automation editor's view (its data context is DllAutomationEditorVM): the library's file, the
    /// members chosen from it and, in code view, the script it makes.
    /// </summary>
    internal partial class DllAutomationEditorView : UserControl
    {
        public DllAutomationEditorView()
        {
            InitializeComponent();
        }
    }
}
