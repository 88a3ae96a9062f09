using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Shows a LogOnControlVM, set as its DataContext by the main window while the user is logged
    /// off. The password box hands what is typed to the view model, and is emptied when the view
    /// model clears the password after a log-on attempt.
    /// </summary>
    public partial class LogOnControlView : UserControl
    {
        public LogOnControlView()
        {
            InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is LogOnControlVM oldViewModel)
            {
                oldViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
            }

            if (e.NewValue is LogOnControlVM newViewModel)
            {
                newViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
            }
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is LogOnControlVM viewModel)
            {
                viewModel.SelectedPassword = this.passwordBox.Password;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LogOnControlVM.SelectedPassword) && string.IsNullOrEmpty(((LogOnControlVM)sender).SelectedPassword))
            {
                this.passwordBox.Clear();
            }
        }
    }
}
