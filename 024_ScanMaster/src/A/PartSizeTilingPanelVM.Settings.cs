using System.Collections;
using System.Collections.Generic;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework.Hardware;

namespace A
{
    /// <summary>
    /// The tiling panel's settings, read from and written to its tiling: the XY table and its
    /// offsets, the grid's lower left, overlap, interleave, part size, the functions called before
    /// and after the tiling and each cell, the recalculation of the cells, and the scan images the
    /// tiling takes. An edit of a tiling with a grid is an undo step of the panel's canvas.
    /// </summary>
    internal sealed partial class PartSizeTilingPanelVM : ImageTemplateColumnResource
    {
        private List<ImageTemplateColumnItem> scanImageItems = new List<ImageTemplateColumnItem>();

        private bool loadingScanImageItems;

        /// <summary>
        /// The project's XY tables, which the tiling can run on.
        /// </summary>
        public IEnumerable<HardwareProfileIdentity> XYTables
        {
            get
            {
                List<HardwareProfileIdentity> tables = new List<HardwareProfileIdentity>();
                foreach (HardwareProfileIdentity identity in ScanProjectServices.ScanProject.Hardware)
                {
                    if (identity.HardwareType == HardwareType.XYTable)
                    {
                        tables.Add(identity);
                    }
                }
                return tables;
            }
        }

        /// <summary>
        /// The tiling's XY table among the project's (none when the project no longer has it).
        /// </summary>
        public HardwareProfileIdentity XYTable
        {
            get
            {
                foreach (HardwareProfileIdentity table in XYTables)
                {
                    if (table.IsEqual(TilingAutomationObject.XYTableIdentity))
                    {
                        return table;
                    }
                }
                return null;
            }
            set
            {
                if (value == null ? TilingAutomationObject.XYTableIdentity != null : !value.IsEqual(TilingAutomationObject.XYTableIdentity))
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.XYTableIdentity = value == null ? null : value.Clone());
                }
            }
        }

        /// <summary>
        /// Where the XY table stands at the grid's origin (none without a grid).
        /// </summary>
        public float XYTableOffsetX
        {
            get { return TilingAutomationObject.TilingGrid == null ? 0f : TilingAutomationObject.TilingGrid.XYTableXOffset; }
            set
            {
                TilingGridBase grid = TilingAutomationObject.TilingGrid;
                if (grid != null && grid.XYTableXOffset != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => grid.XYTableXOffset = value);
                }
            }
        }

        public float XYTableOffsetY
        {
            get { return TilingAutomationObject.TilingGrid == null ? 0f : TilingAutomationObject.TilingGrid.XYTableYOffset; }
            set
            {
                TilingGridBase grid = TilingAutomationObject.TilingGrid;
                if (grid != null && grid.XYTableYOffset != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => grid.XYTableYOffset = value);
                }
            }
        }

        /// <summary>
        /// The grid's lower left corner (none without a grid); set, the grid moves there.
        /// </summary>
        public float? LowerLeftX
        {
            get
            {
                if (TilingAutomationObject.TilingGrid == null)
                {
                    return null;
                }
                return GetGridLowerLeftPoint().X;
            }
            set
            {
                if (TilingAutomationObject.TilingGrid != null && value.HasValue)
                {
                    MoveGrid(value.Value - GetGridLowerLeftPoint().X, 0f);
                }
            }
        }

        public float? LowerLeftY
        {
            get
            {
                if (TilingAutomationObject.TilingGrid == null)
                {
                    return null;
                }
                return GetGridLowerLeftPoint().Y;
            }
            set
            {
                if (TilingAutomationObject.TilingGrid != null && value.HasValue)
                {
                    MoveGrid(0f, value.Value - GetGridLowerLeftPoint().Y);
                }
            }
        }

        /// <summary>
        /// How far the cells reach over their neighbours.
        /// </summary>
        public float OverlappingLength
        {
            get { return TilingAutomationObject.OverlappingLength; }
            set
            {
                if (TilingAutomationObject.OverlappingLength != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.OverlappingLength = value);
                }
            }
        }

        public float InterleaveDistance
        {
            get { return TilingAutomationObject.InterleaveDistance; }
            set
            {
                if (TilingAutomationObject.InterleaveDistance != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.InterleaveDistance = value);
                }
            }
        }

        /// <summary>
        /// The part's size, handed to the functions called before and after the tiling.
        /// </summary>
        public float TotalPartSize
        {
            get { return TilingAutomationObject.TotalPartSize; }
            set
            {
                if (TilingAutomationObject.TotalPartSize != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.TotalPartSize = value);
                }
            }
        }

        /// <summary>
        /// The limits of the panel's lengths and positions: the project's canvas, either way.
        /// </summary>
        public float MinimumValue
        {
            get { return -ScanProjectServices.CanvasMaximumValue; }
        }

        public float MaximumValue
        {
            get { return ScanProjectServices.CanvasMaximumValue; }
        }

        public string BeforeCellFunctionName
        {
            get { return TilingAutomationObject.BeforeCellFunctionName; }
            set
            {
                if (TilingAutomationObject.BeforeCellFunctionName != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.BeforeCellFunctionName = value);
                }
            }
        }

        public string AfterCellFunctionName
        {
            get { return TilingAutomationObject.AfterCellFunctionName; }
            set
            {
                if (TilingAutomationObject.AfterCellFunctionName != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.AfterCellFunctionName = value);
                }
            }
        }

        public string BeforeTilingFunctionName
        {
            get { return TilingAutomationObject.BeforeTilingFunctionName; }
            set
            {
                if (TilingAutomationObject.BeforeTilingFunctionName != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.BeforeTilingFunctionName = value);
                }
            }
        }

        public string AfterTilingFunctionName
        {
            get { return TilingAutomationObject.AfterTilingFunctionName; }
            set
            {
                if (TilingAutomationObject.AfterTilingFunctionName != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.AfterTilingFunctionName = value);
                }
            }
        }

        /// <summary>
        /// Whether the grid's cells are made again from the scan images when the tiling is
        /// recalculated.
        /// </summary>
        public bool IsRecalculateTilingEnabled
        {
            get { return TilingAutomationObject.RecalculateTilingGridNeed; }
            set
            {
                if (TilingAutomationObject.RecalculateTilingGridNeed != value)
                {
                    RecordChange(EMJ.UndoRedoToken_TillingGridChange, () => TilingAutomationObject.RecalculateTilingGridNeed = value);
                }
            }
        }

        /// <summary>
        /// The project's scan images, each ticked when the tiling takes it; a tick changed is the
        /// tiling's images changed (HandleSelectedChanged).
        /// </summary>
        public IEnumerable ScanImageItems
        {
            get
            {
                List<ImageTemplateColumnItem> items = new List<ImageTemplateColumnItem>();
                loadingScanImageItems = true;
                try
                {
                    foreach (ScanImage scanImage in ScanProjectServices.ScanProject.ScanImageList)
                    {
                        ImageTemplateColumnItem item = new ImageTemplateColumnItem(this)
                        {
                            Name = scanImage.DocumentName,
                            ScanImageId = scanImage.Id
                        };
                        item.IsSelected = TilingAutomationObject.ScanImageIds.Contains(scanImage.Id);
                        items.Add(item);
                    }
                }
                finally
                {
                    loadingScanImageItems = false;
                }
                scanImageItems = items;
                return items;
            }
        }

        /// <summary>
        /// An image was ticked or unticked: the tiling takes the ticked images.
        /// </summary>
        public void HandleSelectedChanged()
        {
            if (!loadingScanImageItems)
            {
                RecordChange(EMJ.UndoRedoToken_TillingImagesChange, () =>
                {
                    TilingAutomationObject.ScanImageIds.Clear();
                    foreach (ImageTemplateColumnItem item in scanImageItems)
                    {
                        if (item.IsSelected == true)
                        {
                            TilingAutomationObject.ScanImageIds.Add(item.ScanImageId);
                        }
                    }
                });
            }
        }

        private void MoveGrid(float dx, float dy)
        {
            if (dx != 0f || dy != 0f)
            {
                RecordChange(EMJ.UndoRedoToken_TillingGridMove, () => TilingAutomationObject.TilingGrid.Move(dx, dy));
            }
        }

        /// <summary>
        /// Makes a change of the tiling: with a grid, as an undo step of the panel's canvas that
        /// restores the tiling as it stood (whose token makes a recalculation due); then the
        /// project is marked changed and the panel shows the values.
        /// </summary>
        private void RecordChange(string description, System.Action change)
        {
            if (TilingAutomationObject.TilingGrid == null)
            {
                change();
            }
            else
            {
                int targetId = CanvasUndoRedoStack.RegisterTarget(this);
                ActionToken token = CanvasUndoRedoStack.IssueNewToken(targetId, description);
                TilingAutomationObject previous = (TilingAutomationObject)TilingAutomationObject.Clone();
                change();
                token.AddCommand(new TilingObjectPropertyChangedCommand(targetId, TilingAutomationObject, previous));
                CanvasUndoRedoStack.ReturnToken(token);
            }
            MarkProjectChanged(true);
        }
    }
}
