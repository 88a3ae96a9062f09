/*
 * Builds a window whose content comes entirely from its XAML markup.
 */
using System.Windows;

namespace ScanMaster.PropertyViewer.View.Hatch
{
    public partial class HatchProfileListEditorView : Window
    {
        public HatchProfileListEditorView()
        {
            InitializeComponent();
        }
    }
}
