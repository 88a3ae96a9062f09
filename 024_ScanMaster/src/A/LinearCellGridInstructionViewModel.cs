/*
 * View model for a linear cell tiling grid that keeps a two-entry direction list and a selected
 * scan direction in step with the grid's CellScanInfo, in both directions. Setting ScanDirection
 * pushes the choice to the grid: ApplyScanDirection hands UpdateCellScanInfo to the owning panel's
 * ChangeScanOrder and then raises change notifications. ME and RefreshFromGrid go the other way,
 * reading the grid's starting cell back into the selection through UpdateScanDirectionFromGrid.
 * The panel's TilingAutomationObject is shared state that is read again on every call. Every
 * member except the constructor passes failures, with its arguments, to QPK and rethrows.
 */
namespace A
{
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data.Automation.Tiling;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    internal class LinearCellGridInstructionViewModel : DKK
    {
        /// <summary>
        /// Owning panel. Every grid read and write goes through its
        /// TilingAutomationObject.TilingGrid and is never cached, so each call sees whatever grid
        /// is current at that moment.
        /// </summary>
        private PartSizeTilingPanelVM window;
        /// <summary>
        /// Selected entry of Directions. In UpdateCellScanInfo, 0 picks one starting cell and any
        /// other value picks the other.
        /// </summary>
        private int scanDirection;
        private IList<string> directions;

        public LinearCellGridInstructionViewModel(PartSizeTilingPanelVM window) : base(window)
        {
            this.window = window;
            this.Directions = new List<string>();
            // Precondition: the grid must be a LinearCellTilingGrid. If it is not, the as-cast
            // yields null and reading IsHorizontal throws.
            LinearCellTilingGrid tilingGrid = window.TilingAutomationObject.TilingGrid as LinearCellTilingGrid;
            // Orientation is read only here, so the two labels are not rebuilt if the grid's
            // orientation changes later.
            if (tilingGrid.IsHorizontal)
            {
                this.Directions.Add(QOK.A(243506));
                this.Directions.Add(QOK.A(243533));
            }
            else
            {
                this.Directions.Add(QOK.A(243560));
                this.Directions.Add(QOK.A(243587));
            }
            // Assigned to the field, not the property, so that construction does not run
            // ApplyScanDirection or write to the grid.
            this.scanDirection = ROK.A(137886);
        }

        /// <summary>
        /// Directions of account for a linear cell.
        /// </summary>
        public IList<string> Directions
        {
            get
            {
                try
                {
                    return this.directions;
                }
                catch (Exception exception)
                {
                    object[] objArray1 = new object[] { this };
                    QPK.A(exception, objArray1);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.directions = value;
                }
                catch (Exception exception)
                {
                    object[] objArray1 = new object[] { this, value };
                    QPK.D(exception, objArray1);
                    throw;
                }
            }
        }

        public int ScanDirection
        {
            get
            {
                try
                {
                    return this.scanDirection;
                }
                catch (Exception exception)
                {
                    object[] objArray1 = new object[] { this };
                    QPK.A(exception, objArray1);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The field must be set before ApplyScanDirection runs, because
                    // UpdateCellScanInfo reads ScanDirection to pick the starting cell.
                    this.scanDirection = value;
                    this.ApplyScanDirection();
                }
                catch (Exception exception)
                {
                    object[] objArray1 = new object[] { this, value };
                    QPK.D(exception, objArray1);
                    throw;
                }
            }
        }

        public CellArrangeMode CellMode
        {
            get
            {
                try
                {
                    // CellMode has no backing field and reads straight through to the grid, which
                    // is why ApplyScanDirection re-announces it after the scan order changes.
                    return this.window.TilingAutomationObject.TilingGrid.CellGridInfo.CellArrangeMode;
                }
                catch (Exception exception)
                {
                    object[] objArray1 = new object[] { this };
                    QPK.A(exception, objArray1);
                    throw;
                }
            }
        }

        private void ApplyScanDirection()
        {
            try
            {
                // UpdateCellScanInfo is not called directly here; it is passed to the panel as a
                // callback.
                this.window.ChangeScanOrder(new Action(this.UpdateCellScanInfo));
                base.RaisePropertyChanged(() => this.ScanDirection);
                base.RaisePropertyChanged(() => this.CellMode);
                // Runs after both notifications have been raised, so the selection is already
                // announced when the panel is told that the scan order changed.
                this.window.OnScanOrderChanged();
            }
            catch (Exception exception)
            {
                object[] objArray1 = new object[] { this };
                QPK.A(exception, objArray1);
                throw;
            }
        }

        private void UpdateScanDirectionFromGrid()
        {
            // Declared outside the try block so that the catch can report the starting cell that
            // was read.
            StartingCell position = new StartingCell();
            try
            {
                LinearCellTilingGrid tilingGrid = this.window.TilingAutomationObject.TilingGrid as LinearCellTilingGrid;
                position = tilingGrid.CellScanInfo.StartingCell;
                // This is the inverse of UpdateCellScanInfo. For each orientation, two specific
                // starting cells map to one selection and every other starting cell maps to the
                // other.
                if (!tilingGrid.IsHorizontal)
                {
                    this.scanDirection = (((int)position == ROK.A(137834)) || ((int)position == ROK.A(137838))) ? ROK.A(137846) : ROK.A(137842);
                }
                else
                {
                    this.scanDirection = ((position == 0) || ((int)position == ROK.A(137822))) ? ROK.A(137830) : ROK.A(137826);
                }
                // Only the field is written, not the property, so reading the grid back does not
                // push the value to the grid again through ApplyScanDirection.
                base.RaisePropertyChanged(() => this.ScanDirection);
            }
            catch (Exception exception)
            {
                object[] objArray1 = new object[] { this, position };
                QPK.D(exception, objArray1);
                throw;
            }
        }

        public override void ME()
        {
            try
            {
                base.ME();
                // Runs after base.ME so that the selection is re-read from the grid state as the
                // base call leaves it.
                this.UpdateScanDirectionFromGrid();
                base.RaisePropertyChanged(() => this.Directions);
                base.RaisePropertyChanged(() => this.ScanDirection);
            }
            catch (Exception exception)
            {
                object[] objArray1 = new object[] { this };
                QPK.A(exception, objArray1);
                throw;
            }
        }

        public override void RefreshFromGrid()
        {
            try
            {
                base.RefreshFromGrid();
                // Same sequence as ME: the base refresh runs first, then the selection is re-read
                // from the grid.
                this.UpdateScanDirectionFromGrid();
                base.RaisePropertyChanged(() => this.Directions);
                base.RaisePropertyChanged(() => this.ScanDirection);
            }
            catch (Exception exception)
            {
                object[] objArray1 = new object[] { this };
                QPK.A(exception, objArray1);
                throw;
            }
        }

        private void UpdateCellScanInfo()
        {
            StartingCell startingCell = new StartingCell();
            CellScanDirection direction = new CellScanDirection();
            try
            {
                LinearCellTilingGrid tilingGrid = this.window.TilingAutomationObject.TilingGrid as LinearCellTilingGrid;
                // These defaults are always replaced by one of the two branches below. They only
                // matter if the grid lookup throws first, in which case they are what the catch
                // reports.
                startingCell = (StartingCell) ROK.A(137850);
                direction = (CellScanDirection) ROK.A(137854);
                if (tilingGrid.IsHorizontal)
                {
                    direction = (CellScanDirection) ROK.A(137858);
                    // The scan direction depends only on orientation, while the starting cell
                    // depends on whether ScanDirection is 0.
                    startingCell = (this.ScanDirection == 0) ? ((StartingCell) ROK.A(137866)) : ((StartingCell) ROK.A(137862));
                }
                else
                {
                    direction = (CellScanDirection) ROK.A(137870);
                    startingCell = (this.ScanDirection == 0) ? ((StartingCell) ROK.A(137878)) : ((StartingCell) ROK.A(137874));
                }
                tilingGrid.CellScanInfo.StartingCell = startingCell;
                tilingGrid.CellScanInfo.CellScanDirection = direction;
                // The chosen direction is stored on the grid's CellScanInfo and then passed to
                // RectangularCellTilingGridHelper.UpdateScanningOrder, which runs after all three fields are set.
                tilingGrid.CellScanInfo.IsCustomized = ROK.A(137882) != 0;
                RectangularCellTilingGridHelper.UpdateScanningOrder(tilingGrid);
            }
            catch (Exception exception)
            {
                object[] objArray1 = new object[] { this, startingCell, direction };
                QPK.B(exception, objArray1);
                throw;
            }
        }
    }
}
