/*
 * Extends ribbon button data with an IsChecked flag kept in the inherited property store.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Windows;
    using System.Windows.Controls;
    using DevComponents.DotNetBar;
    using System.Windows.Threading;
    using System.ComponentModel.DataAnnotations;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMaster.Data;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using Ixtador.Framework;

    public class RibbonToggleButtonData : RibbonButtonData
    {
        public RibbonToggleButtonData()
        {

        }

        public bool IsChecked
        {
            // Unlike RibbonCheckBoxData, assigning IsChecked here runs no command.
            get { return GetFromStore(() => this.IsChecked); }
            set { SetToStore(() => this.IsChecked, value); }
        }
    }
}
