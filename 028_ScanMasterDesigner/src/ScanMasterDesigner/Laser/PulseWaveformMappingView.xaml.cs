using System.Windows.Controls;

namespace ScanMasterDesigner.Laser
{
    /// <summary>
    /// Interaction logic for PulseWaveformMappingView.xaml
    /// </summary>
    public partial class PulseWaveformMappingView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Shows PulseWaveformMappingEditorVM (its DataTemplateView) in the mapping editor window.
        /// </summary>
        public PulseWaveformMappingView()
        {
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
