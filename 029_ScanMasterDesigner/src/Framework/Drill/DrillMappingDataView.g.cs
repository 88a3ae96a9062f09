#pragma warning disable 1591

namespace ScanMasterDesigner.Framework.Drill {
    
    
    /// <summary>
    /// DrillMappingDataView
    /// </summary>
    public partial class DrillMappingDataView : System.Windows.Controls.UserControl {
        
        public DrillMappingDataView() {
            InitializeComponent();
        }
    }
}

#pragma warning restore 1591
