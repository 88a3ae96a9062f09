/*
 * Code-behind for the move-to-location window; it only loads the XAML layout and sets no data
 * context.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Interaction logic for MoveToLocationWindow.xaml
    /// </summary>

    public partial class MoveToLocationWindow : Window
    {
        public MoveToLocationWindow()
        {
            InitializeComponent();
        }
    }
}
