/*
 * Code-behind for the script editor preference page; it only loads its XAML layout through
 * InitializeComponent and keeps no state.
 */
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for ScriptEditorPreferenceView.xaml
    /// </summary>
    public partial class ScriptEditorPreferenceView : UserControl
    {
        public ScriptEditorPreferenceView()
        {
            InitializeComponent();
        }
    }
}
