using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using A;
using Encryption = global::A.QOK;
namespace ScanMaster.CadForms
{
    /// <summary>
    /// Display and edit skip markings view.
    /// </summary>
    public class SkipMarkingView : Window, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        /// <summary>
        /// Instantiates an instance of the <see cref="SkipMarkingView"/> class.
        /// </summary>
        /// <param name="skipMarkingVM">The view model supporting this view.</param>
        public SkipMarkingView(SkipMarkingVM skipMarkingVM)
        {
            InitializeComponent();
            DataContext = skipMarkingVM;
        }

        /// <summary>
        /// Prepares this object for use
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            Uri uri = default(Uri);

            try
            {
                if (_contentLoaded)
                {
                    return;
                }
                _contentLoaded = ROK.A(102495) != 0;
                uri = new Uri(Encryption.A(218051), (UriKind)ROK.A(102499));
                System.Windows.Application.LoadComponent(this, uri);
            }
            catch (Exception e)
            {
                QPK.D(e, this, uri);
                throw;
            }
        }

        /// <summary>
        /// Attaches names and events of the loaded content.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            try
            {
                _contentLoaded = ROK.A(102503) != 0;
            }
            catch (Exception e)
            {
                QPK.B(e, this, connectionId, target);
                throw;
            }
        }
    }
}
