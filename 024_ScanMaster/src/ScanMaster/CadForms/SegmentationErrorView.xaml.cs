using System.Windows;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for SegmentationErrorView.xaml
    /// </summary>
    public partial class SegmentationErrorView : Window
    {
        /// <summary>
        /// The XAML markup defines this constructor's layout; it only loads that markup.
        /// </summary>
        public SegmentationErrorView()
        {
            // This call creates ErrorTextBox from the XAML, so access it only afterwards.
            InitializeComponent();
        }
    }

}
