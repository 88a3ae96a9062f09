/*
 * Edits laser parameters in a modal WPF dialog bound to a supplied view model; OK runs the model's
 * commit command, then closes with a true result.
 */
using System.Windows;

namespace ScanMasterDesigner
{
    /// <summary>
    /// レーザパラメータ設定エディタ
    /// </summary>
    public partial class LaserSettingsEditorView : Window
    {
        private LaserSettingsViewModel _laserSettingsViewModel;

        public LaserSettingsEditorView(LaserSettingsViewModel laserSettingsViewModel)
        {
            this.InitializeComponent();

            this.LaserSettingsViewModel = laserSettingsViewModel;
            // The same instance backs both the bindings and OnOk, so edits commit from one object.
            this.DataContext = laserSettingsViewModel;
        }

        public LaserSettingsViewModel LaserSettingsViewModel
        { 
            get { return _laserSettingsViewModel; }
            set { _laserSettingsViewModel = value; }
        }

        /// <summary>
        /// OK writes the laser types to their files and closes the dialog.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.LaserSettingsViewModel.CommitChangesCommand.Execute(null);
            // Runs after the commit, so the caller of ShowDialog sees true only once changes are
            // committed.
            this.DialogResult = true;
        }
    }
}
