/*
 * Code-behind for a WPF options dialog whose DataContext is a TGK view model. Changing the tree
 * selection calls the view model's SE and returns focus to the window, and the cancel button
 * closes the dialog by setting DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace A
{
    /// <summary>
    /// Interaction logic for OptionsWizardWindow.xaml
    /// </summary>
    internal partial class OptionsWizardWindow : Window
    {
        private TGK viewModel;

        /// <summary>
        /// Leaves viewModel and DataContext unset; the selection handler relies on the TGK
        /// constructor having been used.
        /// </summary>
        public OptionsWizardWindow()
        {
            this.InitializeComponent();
        }

        public OptionsWizardWindow(TGK viewModel)
        {
            this.InitializeComponent();

            this.viewModel = viewModel;

            this.DataContext = viewModel;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.viewModel.SE();

                this.Focus();
            }
            catch (System.Exception exc)
            {
                OKK.B(exc, this, sender, e);

                throw;
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In WPF, assigning DialogResult on a window opened with ShowDialog closes the
                // window and makes ShowDialog return this value.
                this.DialogResult = PJK.A(9792) != 0;
            }
            catch (System.Exception exc)
            {
                OKK.B(exc, this, sender, e);

                throw;
            }
        }
    }
}
