using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// The 2D project type's preference page.
    /// </summary>
    public partial class TwoDProjectTypePreferenceView : UserControl
    {
        public TwoDProjectTypePreferenceView()
        {
            InitializeComponent();
        }
    }
}
