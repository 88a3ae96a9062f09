/*
 * Code-behind for the project scripts preference page; it only loads its XAML layout through
 * InitializeComponent and keeps no state.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for ProjectScriptsPreferenceView.xaml
    /// </summary>
    public partial class ProjectScriptsPreferenceView : UserControl
    {
        public ProjectScriptsPreferenceView()
        {
            InitializeComponent();
        }
    }
}
