using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Options
{
    /// <summary>
    /// Interaction logic for OptionsWizardView.xaml
    /// </summary>
    internal partial class OptionsWizardView : Window
    {
        #region Field Region
        /// <summary>
        /// Set only by the constructor that takes a view model.
        /// </summary>
        private OptionsWizardViewModel vOptionsWizardVM;
        #endregion

        #region Constructor Region
        /// <summary>
        /// Default constructor for OptionsWizardView window.
        /// </summary>
        public OptionsWizardView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for OptionsWizardView window
        /// </summary>
        /// <param name="OptionsWizardVM">VM associated with options wizard view.</param>
        public OptionsWizardView(OptionsWizardViewModel OptionsWizardVM)
        {
            InitializeComponent();
            vOptionsWizardVM = OptionsWizardVM;
            //Update data context
            this.DataContext = OptionsWizardVM;
        }
        #endregion

        #region Event Handler Region

        /// <summary>
        /// Event Call back intimate the current viewed item changed in treeview.
        /// </summary>
        /// <param name="sender">Object raised the event.</param>
        /// <param name="e">Event arguments</param>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The view model chooses the page to show, so the event arguments are not passed on.
            vOptionsWizardVM.ShowView();
            this.Focus();
        }
        #endregion

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog then
            // returns false, so the changes are not accepted.
            DialogResult = false;
        }
    }
}
