/*
 * Code-behind for a WPF user control; constructing it loads the layout defined in its XAML.
 */
namespace ScanMasterDesigner.Framework.Scanning
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OutputWindowFindTextControl.xaml
    /// </summary>
    public partial class OutputWindowFindTextControl : UserControl
    {
        public OutputWindowFindTextControl()
        {
            // Builds the element tree from the XAML; without this call the control would render
            // empty.
            this.InitializeComponent();
        }
    }
}
