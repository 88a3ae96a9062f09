/*
 * Modal dialog for editing external tools. The constructor receives the view model and makes it
 * the DataContext. The OK handler runs the view model's SaveCommand, then sets DialogResult to
 * true, which closes a window shown with ShowDialog. It does this only when CommitDone reports
 * that the save went through.
 */
using System.Windows;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using Microsoft.Win32;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    public partial class ExternalToolWindow : Window
    {
        public ExternalToolWindow(ExternalToolWindowVM externalToolWindowVM)
        {
            this.InitializeComponent();
            this.DataContext = externalToolWindowVM;
        }

        /// <summary>
        /// Saves the tools and closes once every tool is valid.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            // The cast expects DataContext to still be the view model assigned in the constructor.
            var externalToolWindowVM = (ExternalToolWindowVM)this.DataContext;
            externalToolWindowVM.SaveCommand.Execute(null);
            // When CommitDone is false nothing is set, so the dialog stays open and the entries
            // can be corrected.
            if (externalToolWindowVM.CommitDone)
            {
                this.DialogResult = true;
            }
        }
    }
}
