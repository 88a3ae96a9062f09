/*
 * Code-behind for the application folders preference page; its constructor only builds the layout
 * declared in the XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for ApplicationFoldersView.xaml
    /// </summary>
    public partial class ApplicationFoldersView : UserControl
    {
        public ApplicationFoldersView()
        {
            InitializeComponent();
        }
    }   
}
