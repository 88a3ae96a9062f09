/*
 * A WPF window whose constructor only loads the layout declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// Interaction logic for CellWidthHeightEditDialog.xaml
    /// </summary>
    public partial class CellWidthHeightEditDialog : Window
    {
        public CellWidthHeightEditDialog()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
            
        }
    }
}
