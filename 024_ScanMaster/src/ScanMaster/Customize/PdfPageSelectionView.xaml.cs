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
    }
}
