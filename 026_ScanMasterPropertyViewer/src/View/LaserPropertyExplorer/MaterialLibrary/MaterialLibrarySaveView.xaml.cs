/*
 * Closes the window with a true result when its view model reports a change named CommitDone, so
 * the view model, not a button handler, decides when the window ends. Each new data context that
 * supports change notification gets subscribed.
 */
using System.ComponentModel;
using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary
{
    public partial class MaterialLibrarySaveView : Window
    {
        public MaterialLibrarySaveView()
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
        /// The window closes with a true result once the view model has saved the profile.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the property name is checked, so any CommitDone notification closes the window,
            // whatever the property's value.
            if (e.PropertyName == "CommitDone")
            {
                DialogResult = true;
            }
        }
    }
}
