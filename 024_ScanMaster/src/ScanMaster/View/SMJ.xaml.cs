/*
 * Internal user control whose constructor loads its XAML markup and adds no further behavior or
 * state.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for ScanMeasurementDocument.xaml
    /// </summary>
    internal partial class ScanMeasurementDocument : UserControl
    {
        public ScanMeasurementDocument()
        {
            this.InitializeComponent();
        }
    }
}
