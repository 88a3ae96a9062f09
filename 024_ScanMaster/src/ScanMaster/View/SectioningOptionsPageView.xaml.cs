using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// The view of the engraving wizard's sectioning page, A.SectioningOptionsPageVM.
    /// </summary>
    internal partial class SectioningOptionsPageView : UserControl
    {
        public SectioningOptionsPageView()
        {
            this.InitializeComponent();
        }
    }
}
