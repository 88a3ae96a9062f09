using System;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Laser
{
    /// <summary>
    /// Interaction logic for PulseWaveformMappingEditorView.xaml
    /// </summary>
    public partial class PulseWaveformMappingEditorView : Window, System.Windows.Markup.IComponentConnector
    {
        public PulseWaveformMappingEditorView(PulseWaveformMappingEditorVM mappingEditorVM)
        {
            this.InitializeComponent();            
            this.DataContext = mappingEditorVM;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the laser's settings take the edited map only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
