namespace ScanMaster.View
{
    /// <summary>
    /// The output tool window's view.
    /// </summary>
    internal partial class ScriptErrorsToolView : System.Windows.Controls.UserControl
    {
        public ScriptErrorsToolView()
        {
            InitializeComponent();
        }
    }
}
