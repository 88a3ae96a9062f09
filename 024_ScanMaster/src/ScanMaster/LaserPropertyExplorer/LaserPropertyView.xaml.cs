/*
 * Code-behind for a WPF user control that loads its XAML and adds the shared theme dictionary to
 * its resources.
 */
using System.Windows;
using System.Windows.Controls;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;

namespace ScanMaster.LaserPropertyExplorer
{
    /// <summary>
    /// Interaction logic for LaserPropertyView.xaml
    /// </summary>
    public partial class LaserPropertyView : UserControl
    {
        public LaserPropertyView()
        {
            this.InitializeComponent();

            // Merged after InitializeComponent, so the theme dictionary is added to the already
            // loaded control's resources.
            Resources.MergedDictionaries.Add(ThemeHelper.GenericDictionary);
        }
    }
}
