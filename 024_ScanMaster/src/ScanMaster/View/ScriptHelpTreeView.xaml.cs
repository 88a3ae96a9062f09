namespace ScanMaster.View
{
    /// <summary>
    /// The script help tool window's view: the help tree the window loads.
    /// </summary>
    internal partial class ScriptHelpTreeView : System.Windows.Controls.UserControl
    {
        public ScriptHelpTreeView()
        {
            InitializeComponent();
        }
    }
}
