using System.ComponentModel;
using System.Windows;
using A;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class RenameDialogView : Window
    {
        /// <summary>
        /// Loads the rename dialog layout; the caller supplies the DataContext.
        /// </summary>
        public RenameDialogView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            INotifyPropertyChanged viewModel = e.NewValue as INotifyPropertyChanged;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        /// <summary>
        /// The dialog closes with a true result once the name is taken; a refused name keeps it open.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CommitDone" && ((RenameItemViewModel)sender).CommitDone)
            {
                DialogResult = true;
            }
        }
    }
}
