using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Utility;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.FileService;
using Ixtador.Framework.Properties.DataTypes;
using ScanMasterDesigner.Framework.MarkerDesigner;
using Ixtador.Utilities;
using ScanMaster.Data.Automation;
using Scan3D.Hardware;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Scan3D;
using Xceed.Wpf.AvalonDock;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking.ToolWindowHelpersAndUtilities;
using ScanMasterDesigner.Framework.UsersAndGroups.LdapAuthentication;
using Scan3D.Helpers;
using Scan3D.Controls;
using Ixtador.FileSystemService;
using ScanMasterDesigner.Framework.MarkerDesigner.DefaultProps;
using ScanMasterDesigner.Framework.MarkerDesigner.LaserBehaviorBuilder;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Wpf.Controls;
using Scan3D.Controls.Graphics;

namespace A
{
    partial class OJK : WJK
	{
        /// <summary>
        /// Re-raises the three scan properties so bindings re-read them from the grid; failures are
        /// reported and then rethrown.
        /// </summary>
        public override void ME()
		{
            try
            {
                RaisePropertyChanged(() => StartingCell);
                RaisePropertyChanged(() => CellScanDirection);
                RaisePropertyChanged(() => StartingCellNonCustomized);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Same refresh as ME, raising all three scan properties so the view picks up grid changes.
        /// </summary>
        public override void ZC()
		{
            try
            {
                RaisePropertyChanged(() => StartingCell);
                RaisePropertyChanged(() => CellScanDirection);
                RaisePropertyChanged(() => StartingCellNonCustomized);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
	}
}
