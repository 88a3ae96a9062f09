using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System.Windows;
using System.Windows.Interop;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    /// <summary>
    /// Interaction logic for CircularArcPropertyPage.xaml
    /// </summary>
    partial class CircularArcPropertyPage
    {
    }
}
