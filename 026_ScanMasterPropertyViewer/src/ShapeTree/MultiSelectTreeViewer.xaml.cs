/*
 * Code-behind for a WPF user control whose content is defined entirely in its paired XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.ShapeTree
{
    /// <summary>
    /// Interaction logic for MultiSelectTreeViewer.xaml
    /// </summary>
    public partial class MultiSelectTreeViewer : UserControl
    {
        public MultiSelectTreeViewer()
        {
            // Loads the XAML-defined content; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
