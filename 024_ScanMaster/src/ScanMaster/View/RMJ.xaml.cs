/*
 * Internal user control that only loads its layout from XAML and is visible inside this assembly
 * alone.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for RealMeasurementDocument.xaml
    /// </summary>
    internal partial class RealMeasurementDocument : UserControl
    {
        public RealMeasurementDocument()
        {
            this.InitializeComponent();
        }
    }
}
