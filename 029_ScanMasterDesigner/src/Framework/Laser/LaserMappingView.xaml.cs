/*
 * Code-behind for a WPF user control whose constructor does nothing but load the layout declared
 * in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework;
using Ixtador.Forms;
using WelveVex.ScanDevice;
using ScanMaster.Data;
using DevComponents.DotNetBar;

namespace ScanMasterDesigner.Framework.Laser
{
    /// <summary>
    /// Interaction logic for LaserMappingView.xaml
    /// </summary>
    public partial class LaserMappingView : UserControl
    {
        public LaserMappingView()
        {
            // InitializeComponent builds the elements declared in XAML, so named child elements
            // stay null until this call has run.
            this.InitializeComponent();            
        }
    }
}
