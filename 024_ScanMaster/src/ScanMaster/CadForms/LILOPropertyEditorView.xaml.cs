using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of LILOPropertyEditorVM (its XAML was not shipped: the plain form).
    /// </summary>
    public partial class LILOPropertyEditorView : Window
    {
        public LILOPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
