using System;
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for PostOptionsWindow.xaml
    /// </summary>
    internal class PostOptionsWindow : Window, System.Windows.Markup.IComponentConnector
    {
        bool _contentLoaded;
        public PostOptionsWindow(PostOptionsVM viewModelHeaderInst)
        {
            this.InitializeComponent();
            this.DataContext = viewModelHeaderInst;
        }


        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/CadForms/PostOptionsWindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// System.Windows.Markup.IComponentConnector.Connect
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        /// <summary>
        /// FindName
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        internal System.Delegate FindName(System.Type sender, string e)
        {
            return System.Delegate.CreateDelegate(sender, this, e);
        }
    }
}
