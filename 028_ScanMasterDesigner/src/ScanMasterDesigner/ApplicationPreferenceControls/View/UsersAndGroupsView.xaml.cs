/*
 * Code-behind for the users and groups preference page; the constructor only calls
 * InitializeComponent, so the class adds no logic beyond its XAML layout.
 */
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for UsersAndGroupsView.xaml
    /// </summary>
    public partial class UsersAndGroupsView : UserControl
    {
        public UsersAndGroupsView()
        {
            InitializeComponent();
        }
    }
}
