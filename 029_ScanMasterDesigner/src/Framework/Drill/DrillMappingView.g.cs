#pragma warning disable 1591

namespace ScanMasterDesigner.Framework.Drill {
    
    
    /// <summary>
    /// DrillMappingView
    /// </summary>
    public partial class DrillMappingView : System.Windows.Controls.UserControl {
        
        public DrillMappingView() {
            InitializeComponent();
        }
    }
}

#pragma warning restore 1591
