using System.Windows;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.Drill;

namespace ScanMaster.PropertyViewer.View.Drill
{
    public partial class PassRecipeSaveView : Window
    {
        public PassRecipeSaveView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs first so the XAML elements exist before the view model is
        /// bound; passing null leaves the bindings without a source.
        /// </summary>
        public PassRecipeSaveView(PassRecipeSaveVM passRecipeSaveVM)
        {
            InitializeComponent();
            DataContext = passRecipeSaveVM;
        }

        /// <summary>
        /// OK closes the dialog with a true result, so the passes are saved into the chosen recipe.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
