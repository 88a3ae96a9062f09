/*
 * Loads a user control's layout from its XAML; the code-behind adds nothing else.
 */
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer
{
    public partial class LaserPropertyPage : UserControl
    {
        public LaserPropertyPage()
        {
            InitializeComponent();
        }
    }
}
