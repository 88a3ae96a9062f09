/*
 * Exposes a mosaic cell grid's starting cell and cell scan direction for editing, reading them
 * through the panel's TilingAutomationObject on every access instead of caching them. The nullable
 * getters return null while the scan info is marked customized, and StartingCellNonCustomized
 * returns the stored cell in either state. Each setter runs inside ChangeScanOrder: it writes the
 * value, clears the customized flag and resets the tile scanning order. It then raises
 * notification for all three properties and calls OnScanOrderChanged. Editability follows the
 * current user's permission for the tiling modify rule.
 */
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace A
{
    partial class MosaicGridVM : TilingGridVM
    {
        /// <summary>
        /// Every getter reads through this panel's automation object, so the values follow
        /// whichever grid it currently holds.
        /// </summary>
        private PartSizeTilingPanelVM _viewModel;

        public MosaicGridVM(PartSizeTilingPanelVM viewModel)
        {
            _viewModel = viewModel;
        }

        public StartingCell? StartingCell
        {
            get
            {
                var grid = _viewModel.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
                // Example: customized scan info gives null, so an editor shows no selection;
                // otherwise the stored cell is wrapped into the nullable.
                return grid.CellScanInfo.IsCustomized ? null : (StartingCell?)grid.CellScanInfo.StartingCell;
            }
            set
            {
                _viewModel.ChangeScanOrder(() => 
                {
                    var grid = _viewModel.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
                    // The setter assumes a non-null value; a null from the editor would throw
                    // here. Setting the cell clears the customized flag, so the getter reports the
                    // chosen cell afterwards.
                    grid.CellScanInfo.StartingCell = value.Value;
                    grid.CellScanInfo.IsCustomized = false;

                    grid.ResetTileScanningOrder();
                });
                // All three are raised because clearing the customized flag changes what both
                // nullable getters return, not only the one that was set.
                base.RaisePropertyChanged(() => StartingCell);
                base.RaisePropertyChanged(() => CellScanDirection);

                base.RaisePropertyChanged(() => StartingCellNonCustomized);
                
                
                // The panel is told only after the grid has been reset and the notifications
                // raised.
                _viewModel.OnScanOrderChanged();
            }
        }

        public StartingCell StartingCellNonCustomized
        {
            get
            {
                return (_viewModel.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid).CellScanInfo.StartingCell;
            }
        }

        public CellScanDirection? CellScanDirection
        {
            get
            {
                var grid = _viewModel.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
                return grid.CellScanInfo.IsCustomized ? null : (CellScanDirection?)grid.CellScanInfo.CellScanDirection;
            }
            set
            {
                _viewModel.ChangeScanOrder(() =>
                {
                    var grid = _viewModel.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid;
                    // Assumes a non-null value and clears the customized flag, so both nullable
                    // getters report the stored values.
                    grid.CellScanInfo.CellScanDirection = value.Value;
                    grid.CellScanInfo.IsCustomized = false;

                    grid.ResetTileScanningOrder();
                });

                base.RaisePropertyChanged(() => CellScanDirection);
                base.RaisePropertyChanged(() => StartingCell);
                base.RaisePropertyChanged(() => StartingCellNonCustomized);
                _viewModel.OnScanOrderChanged();
            }
        }

        public bool IsPropertyEditable
        {
            get
            {
                // Evaluated on every read, and no change notification is raised for it here.
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Tiling.Modify);
            }
        }
    }
}
