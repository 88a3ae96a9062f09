/*
 * WPF window whose constructors both load its markup; the second also sets the given view model as
 * the binding source for that markup.
 */
namespace ScanMaster.Automation.Tiling {
    
    
    /// <summary>
    /// TilingJoinToleranceView
    /// </summary>
    public partial class TilingJoinToleranceView : global::System.Windows.Window {
        
        public TilingJoinToleranceView() {
            InitializeComponent();
        }
        
        public TilingJoinToleranceView(TilingJoinToleranceVM joinVM) {
            InitializeComponent();
            this.DataContext = joinVM;
        }
    }
}
