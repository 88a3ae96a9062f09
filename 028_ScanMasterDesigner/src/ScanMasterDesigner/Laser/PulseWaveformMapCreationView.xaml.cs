namespace ScanMasterDesigner.Laser
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Markup;
    using Ixtador.Forms.Wpf.Controls;

    
    public class PulseWaveformMapCreationView : Window, IComponentConnector
    {
        internal FloatTextBox txt_HorizontalAxisSpanMaximum;

        private bool contentLoaded;

        public PulseWaveformMapCreationView(PulseWaveformMappingCreationVM mappingCreationVM)
        {
            this.InitializeComponent();
            this.DataContext = mappingCreationVM;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            var uri = default(Uri);

            try
            {

                if (contentLoaded)
                {
                    return;
                }

                this.contentLoaded = true;

                uri = new Uri("/{SSForGRLibrary};component/pulsewaveformmapcreationview.xaml", UriKind.Relative);

                System.Windows.Application.LoadComponent(this, uri);
            }
            catch(Exception exception)
            {
                global::A.CBL.A(exception, this, uri);
                throw;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            try
            {
                if (connectionId == 1) 
                {
                    this.txt_HorizontalAxisSpanMaximum = (FloatTextBox)target;
                    return;
                }

                this.contentLoaded = true;
            }
            catch(Exception exception)
            {
                global::A.CBL.A(exception, this, connectionId, target);
                throw;
            }
        }
    }
}
