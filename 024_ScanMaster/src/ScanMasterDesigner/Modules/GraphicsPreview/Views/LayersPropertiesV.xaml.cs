namespace ScanMasterDesigner.Modules.GraphicsPreview.Views
{
    /// <summary>
    /// The engraved layers tool window's view (LayersPropertiesVM names it as its data template).
    /// </summary>
    internal partial class LayersPropertiesV : System.Windows.Controls.UserControl
    {
        public LayersPropertiesV()
        {
            InitializeComponent();
        }
    }
}
