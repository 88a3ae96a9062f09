using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The window of CutterCompensationVM.
    /// </summary>
    public partial class CutterCompensationWindow : Window
    {
        public CutterCompensationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model becomes the data context, so the XAML bindings resolve against it.
        /// </summary>
        public CutterCompensationWindow(CutterCompensationVM viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
