using ScanMasterDesigner.Framework.Laser;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Laser
{
    /// <summary>
    /// LaserMappingDataView.xaml の相互作用ロジック
    /// </summary>
    public partial class LaserMappingDataView : UserControl
    {
        /// <summary>
        /// Shows one mapping file's rows; the laser recipe mapping editor places it for the file
        /// selected there.
        /// </summary>
        public LaserMappingDataView()
        {
            // Loads the XAML markup; it must run before any XAML-defined members are used.
            this.InitializeComponent();
        }
    }
}
