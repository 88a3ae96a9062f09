namespace ScanMaster.View
{
    /// <summary>
    /// The database connectivity editor's view: the object's connection, and the button that opens
    /// the connection dialog.
    /// </summary>
    public partial class DatabaseConnectivityEditorView : System.Windows.Controls.UserControl
    {
        public DatabaseConnectivityEditorView()
        {
            InitializeComponent();
        }
    }
}
