using System.Windows;

namespace ScanMasterDesigner.Forms.ProjectTypePreference
{
    /// <summary>
    /// The preference dialog: the tree of pages by category and the selected page. OK commits
    /// every page and closes once the commit is accepted.
    /// </summary>
    public partial class ApplicationPreferenceSettingsWindow : Window
    {
        private readonly ApplicationPreferenceSettings preferences;

        internal ApplicationPreferenceSettingsWindow(ApplicationPreferenceSettings preferences)
        {
            this.preferences = preferences;
            DataContext = preferences;
            InitializeComponent();
            preferences.UpdateSelectedApplicationPreferenceControlItem();
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            preferences.UpdateSelectedApplicationPreferenceControlItem();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            preferences.CommitChangesCommand.Execute(null);
            if (preferences.ChangesAccepted)
            {
                DialogResult = true;
            }
        }
    }
}
