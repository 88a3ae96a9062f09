namespace ScanMaster.View
{
    /// <summary>
    /// The tray marking editor's view: the tray's layout values, its cells, the content of the
    /// cells edited (the cell editor) and the tray cell editor's canvas.
    /// </summary>
    public partial class TrayMarkingEditorView : System.Windows.Controls.UserControl
    {
        public TrayMarkingEditorView()
        {
            InitializeComponent();
        }
    }
}
