/*
 * Code-behind for the shortcut commands editor; the constructor only calls InitializeComponent and
 * the class adds no logic of its own.
 */
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for ShortcutCommandsEditorView.xaml
    /// </summary>
    public partial class ShortcutCommandsEditorView : UserControl
    {
        public ShortcutCommandsEditorView()
        {
            InitializeComponent();
        }
    }
}
