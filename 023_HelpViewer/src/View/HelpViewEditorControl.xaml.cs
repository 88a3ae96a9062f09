using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace HelpViewer.View
{
    /// <summary>
    /// Interaction logic for HelpViewEditorControl.xaml
    /// </summary>
    partial class HelpViewEditorControl : UserControl
    {
        /// <summary>
        /// Hooking DataContextChanged here means the view model gets the browser whenever a view
        /// model is assigned, including one replaced later.
        /// </summary>
        public HelpViewEditorControl()
        {
            InitializeComponent();

            this.DataContextChanged += HelpViewEditorControl_DataContextChanged;
        }

        private void HelpViewEditorControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (this.DataContext as ViewModel.HelpViewEditorControlVM).WebBrowser = webBrowser;
        }

        /// <summary>
        /// Runs after each page load, so the project name always follows the title of the page
        /// shown last.
        /// </summary>
        private void WebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The browser document is a COM object, so dynamic is used to read its title.
            dynamic doc = webBrowser.Document;

            (this.DataContext as ViewModel.HelpViewEditorControlVM).ProjectName = doc.title;

            // This is necessary to refresh the "Copy" Button on Ribbon tab.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }
}
