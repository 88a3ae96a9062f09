/*
 * Hosts a web browser that shows whatever link the bound help editor view model holds. When the
 * data context changes, the control gives the new view model its browser, moves its
 * property-change subscription from the old view model to the new one, and navigates. Later Link
 * changes navigate again, and each completed load copies the page title into the view model's
 * ProjectName.
 */
using System.ComponentModel;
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
        public HelpViewEditorControl()
        {
            InitializeComponent();

            this.DataContextChanged += HelpViewEditorControl_DataContextChanged;
        }

        private void HelpViewEditorControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the previous view model stops a replaced editor from steering
            // this browser.
            if (e.OldValue is ViewModel.HelpViewEditorControlVM previous)
            {
                previous.PropertyChanged -= HelpViewEditorControlVM_PropertyChanged;
            }

            var viewModel = this.DataContext as ViewModel.HelpViewEditorControlVM;
            viewModel.WebBrowser = webBrowser;
            viewModel.PropertyChanged += HelpViewEditorControlVM_PropertyChanged;
            NavigateToLink(viewModel);
        }

        /// <summary>
        /// A topic chosen in the contents tree sets the editor's link; the browser opens it.
        /// </summary>
        private void HelpViewEditorControlVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.HelpViewEditorControlVM.Link))
            {
                NavigateToLink((ViewModel.HelpViewEditorControlVM)sender);
            }
        }

        private void NavigateToLink(ViewModel.HelpViewEditorControlVM viewModel)
        {
            // A null or empty link leaves the browser on its current page.
            if (!string.IsNullOrEmpty(viewModel.Link))
            {
                webBrowser.Navigate(viewModel.Link);
            }
        }

        private void WebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The document is read dynamically, so title is resolved at run time from the loaded
            // page.
            dynamic doc = webBrowser.Document;

            (this.DataContext as ViewModel.HelpViewEditorControlVM).ProjectName = doc.title;

            // This is necessary to refresh the "Copy" Button on Ribbon tab.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }
}
