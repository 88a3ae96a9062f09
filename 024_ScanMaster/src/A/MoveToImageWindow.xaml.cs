namespace A
{
    using System.Windows;
    using ScanMaster.CadForms;

    /// <summary>
    /// The dialog of the move-to-image action (MoveToImageAction): the image and layer the
    /// selected shapes go to.
    /// </summary>
    internal partial class MoveToImageWindow : Window
    {
        public MoveToImageWindow(MoveToImageVM viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the action moves the shapes only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
