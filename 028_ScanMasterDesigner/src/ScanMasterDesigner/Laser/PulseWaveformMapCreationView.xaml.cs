namespace ScanMasterDesigner.Laser
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Markup;
    using Ixtador.Forms.Wpf.Controls;

    
    public partial class PulseWaveformMapCreationView : Window, IComponentConnector
    {
        public PulseWaveformMapCreationView(PulseWaveformMappingCreationVM mappingCreationVM)
        {
            this.InitializeComponent();
            this.DataContext = mappingCreationVM;
        }

        /// <summary>
        /// OK (enabled while the waveforms and frequency are valid) closes the dialog as
        /// confirmed; the mapping editor takes the entry only then.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
