using System;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Laser
{
    /// <summary>
    /// Interaction logic for PulseWaveformMappingEditorView.xaml
    /// </summary>
    public class PulseWaveformMappingEditorView : Window, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        public PulseWaveformMappingEditorView(PulseWaveformMappingEditorVM mappingEditorVM)
        {
            this.InitializeComponent();            
            this.DataContext = mappingEditorVM;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("Laser/PulseWaveformMappingEditorView.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }
    }
}
