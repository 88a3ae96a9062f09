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
        /// Shown for PulseWaveformMappingEditorVM through that class's DataTemplateView attribute.
        /// </summary>
        public PulseWaveformMappingView()
        {
            this.InitializeComponent();
        }

        #endregion // Constructor
    }
}
