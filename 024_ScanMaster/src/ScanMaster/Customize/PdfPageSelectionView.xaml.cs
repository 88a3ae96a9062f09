using System.Windows;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Interaction logic for PdfPageSelectionView.xaml
    /// </summary>
    public partial class PdfPageSelectionView : Window
    {
        #region Public Constructors

        /// <summary>
        /// Window layout, including the PageNumberTextBox integer field, is defined in
        /// PdfPageSelectionView.xaml.
        /// </summary>
        public PdfPageSelectionView()
        {
            // Must run first; named elements such as PageNumberTextBox are null until markup
            // loads.
            InitializeComponent();
        }

        #endregion Public Constructors

        /// <summary>
        /// OK takes the page typed in, when it lies within the document, and closes the window
        /// accepted.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            PdfPageSelectionViewModel viewModel = DataContext as PdfPageSelectionViewModel;
            int? page = PageNumberTextBox.Value;
            if (viewModel != null && page.HasValue && page.Value >= 1 && page.Value <= viewModel.TotalNumberOfPages)
            {
                viewModel.SelectedPageNumber = page.Value;
            }
            DialogResult = true;
        }
    }
}
