namespace A
{
    /// <summary>
    /// The laser properties tool window's view (LaserPropertiesToolWindowVM names it as its data template).
    /// </summary>
    internal partial class ToolPathLaserPropertiesView : System.Windows.Controls.UserControl
    {
        public ToolPathLaserPropertiesView()
        {
            InitializeComponent();
        }
    }
}
