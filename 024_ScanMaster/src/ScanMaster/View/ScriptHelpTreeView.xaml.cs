namespace ScanMaster.View
{
    /// <summary>
    /// The script help tool window's view (its XAML was not shipped): the help tree the window loads.
    /// </summary>
    internal partial class ScriptHelpTreeView : System.Windows.Controls.UserControl
    {
        public ScriptHelpTreeView()
        {
            InitializeComponent();
        }
    }
}
