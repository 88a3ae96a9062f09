using System.Windows;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Shows a ViewEditPermissionVM, set as its DataContext by the user and role editor.
    /// </summary>
    public partial class ViewEditPermissionView : Window
    {
        public ViewEditPermissionView(string title)
        {
            InitializeComponent();
            this.Title = title;
        }

        /// <summary>
        /// OK closes the window as confirmed; the editor then reads the edited permissions.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
