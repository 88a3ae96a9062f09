namespace ScanMaster.View
{
    /// <summary>
    /// The output tool window's view (its XAML was not shipped).
    /// </summary>
    internal partial class ScriptErrorsToolView : System.Windows.Controls.UserControl
    {
        public ScriptErrorsToolView()
        {
            InitializeComponent();
        }
    }
}
