/*
 * Loads a window's layout from its XAML and adds no event handling of its own.
 */
using System.Windows;

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer
{
    public partial class LaserVariableEditorWindow : Window
    {
        public LaserVariableEditorWindow()
        {
            InitializeComponent();
        }
    }
}
