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
    }
}
