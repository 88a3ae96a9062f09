/*
 * Raises change notification for the three scan-order properties, so bound views re-read them from
 * the tiling grid. ME and RefreshFromGrid do the same work. Any exception is passed to QPK.A with
 * this view model and then rethrown.
 */
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Data.Automation;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Xceed.Wpf.AvalonDock;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace A
{
    partial class MosaicGridVM : TilingGridVM
	{
        public override void ME()
		{
            try
            {
                // StartingCell and CellScanDirection turn null while the scan info is customized,
                // so they are raised together with StartingCellNonCustomized, which holds the
                // stored cell in either state.
                RaisePropertyChanged(() => StartingCell);
                RaisePropertyChanged(() => CellScanDirection);
                RaisePropertyChanged(() => StartingCellNonCustomized);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }
        public override void RefreshFromGrid()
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
