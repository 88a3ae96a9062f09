namespace ScanMaster.Scan3D.View.Engraving
{
    /// <summary>
    /// The engraving section laser properties tool window's view (A.EngravingSectionLaserPropertiesVM
    /// names it as its data template).
    /// </summary>
    internal partial class EngravingSectionLaserPropertiesView : System.Windows.Controls.UserControl
    {
        public EngravingSectionLaserPropertiesView()
        {
            InitializeComponent();
        }
    }
}
