/*
 * Turns mouse, keyboard and context-menu input on a canvas into edits of a tiling grid: moving row
 * and column lines or the whole grid, reordering the cell scan order, changing the cell selection,
 * and adding tile documents to the project. It also draws the grid overlay on every repaint.
 * MouseDown picks a drag mode from what lies under the pointer: a grid corner, a cell-number
 * hotspot, a row line or a column line. MouseMove then applies pointer deltas to the working grid
 * in that mode, and MouseUp or the two on-screen numeric boxes commit the change. Most edits clone
 * the automation object first and pass that snapshot to CreateUndoInformation, which pushes an
 * undo command and copies the working grid back into the automation object. Initialize must run
 * before any drawing or input handling, because it stores the canvas receiver and creates the
 * numeric boxes; Terminate removes and disposes those boxes again.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace ScanMaster.Automation.Tiling {
    /// <summary>
    /// The action for editing the tiling grid.
    /// </summary>
    internal partial class TilingGridAction : IAction, IDisposable {
        #region Fields
        /// <summary>
        /// Canvas receiver stored by Initialize. It supplies coordinate conversion, cursors,
        /// redraws and hosting of the numeric boxes, so every handler depends on Initialize having
        /// run first.
        /// </summary>
        private IActionReceiver environment;
        
        /// <summary>
        /// Working copy of the grid that all edits change. It starts as the automation object's own
        /// grid instance. After CreateUndoInformation replaces automation.TilingGrid with a clone
        /// of it, edits here reach the automation object only at the next commit. It is cast with
        /// as, and most methods dereference it without a check.
        /// </summary>
        private RectangularCellTilingGrid cellGrid;
        
        /// <summary>
        /// Automation object that owns the grid; it is cloned before an edit so the undo stack gets
        /// the old state.
        /// </summary>
        private TilingAutomationObject automation;
        
        private TwoDScanProjectVM twoDScanProjectVM;
        
        private ICanvas canvas;
        
        /// <summary>
        /// Identifies the tiling shape to the undo commands built in CreateUndoInformation.
        /// </summary>
        private int shapeId;
        
        /// <summary>
        /// Anchor for drag deltas in MouseMove. In the move modes it only advances when a step is
        /// accepted, so the motion of a rejected step carries over into the next accepted one.
        /// </summary>
        private IxtadorPoint lastMousePos;

        /// <summary>
        /// Drag state. MouseDown sets it; MouseUp, the numeric boxes and Terminate clear it.
        /// Drawing, box visibility, box contents and the MouseUp undo label all branch on it.
        /// </summary>
        private Canvas2DMouseMode mouseMode;
        
        /// <summary>
        /// Real-world point of the last right click, or null after a left click or a row or column
        /// menu command. The menu handlers read it without a check. While it is set, DrawAction
        /// highlights the row and column lines recorded at the last mouse down.
        /// </summary>
        private IxtadorPoint contextMenuPos;
        
        /// <summary>
        /// Index into XPositions of the column line being dragged, or -1 when MouseDown found none.
        /// The numeric boxes and the guide bracket read it as well.
        /// </summary>
        private int mouseOnColumnIndex;
        
        /// <summary>
        /// Index into YPositions of the row line being dragged, or -1 when MouseDown found none;
        /// used the same way as mouseOnColumnIndex.
        /// </summary>
        private int mouseOnRowIndex;

        /// <summary>
        /// Cell whose number circle was grabbed. GetTileHotspotAt writes it as a side effect and
        /// resets it to null on each call.
        /// </summary>
        private HotspotInfo mouseOnTileHotspot;

        /// <summary>
        /// Latest pointer position, updated on every move and mouse down. It feeds the numeric
        /// boxes, the guide bracket and the hit test for the number preview.
        /// </summary>
        private IxtadorPoint currentMousePos;

        /// <summary>
        /// Shows and accepts the absolute coordinate of the dragged line.
        /// </summary>
        private NumericTextBox positionBox;
        
        /// <summary>
        /// Shows and accepts the span between the dragged line and its reference boundary, as
        /// computed by GetScanAreaRowBoundary or GetScanAreaColumnBoundary.
        /// </summary>
        private NumericTextBox sizeBox;

        private TwoDScanVM twoDScanVM;
        
        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool disposed;
        #endregion

        #region Constructor and initializer
        /// <summary>
        /// Initializes a new instance of the <see cref="TilingGridAction"/> class.
        /// </summary>
        /// <param name="twoDScanVM">The 2D-Scan view model.</param>
        /// <param name="twoDScanProjectVM">Target 2D-Scan project view model.</param>
        /// <param name="canvas">The target canvas.</param>
        /// <param name="shapeId">The ID of the tiling shape.</param>
        public TilingGridAction(TwoDScanVM twoDScanVM, TwoDScanProjectVM twoDScanProjectVM, ICanvas canvas, int shapeId) {
            // The constructor only stores references; the canvas receiver and the numeric boxes
            // are set up later in Initialize.
            this.automation = twoDScanVM.TilingAutomationObject;
            this.twoDScanVM = twoDScanVM;
            this.twoDScanProjectVM = twoDScanProjectVM;
            // Until the first CreateUndoInformation call, cellGrid and automation.TilingGrid are
            // the same instance, so edits to cellGrid show up in the automation object at once.
            this.cellGrid = this.automation.TilingGrid as RectangularCellTilingGrid;
            this.canvas = canvas;
            this.shapeId = shapeId;
            this.mouseMode = Canvas2DMouseMode.None;
        }
        #endregion

        #region IAction
        /// <summary>
        /// Event raised when the associated ICanvas wishes to know 
        /// of its completion.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Appends the context menu commands for the current action.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus) {
            // Context menu item information
            ContextMenuItemInfo tilingAddCellsSelectedMenuItem =
                new ContextMenuItemInfo(Strings.TilingUnchanged,
                StringTable.Tilling_ContextMenuAddTile, AddTileMenuItem_Click);

            ContextMenuItemInfo tilingAddCellsAllMenuItem =
                new ContextMenuItemInfo(Strings.TilingUnchanged,
                StringTable.Tilling_ContextMenuAddAllTiles, AddAllTileMenuItem_Click);

            ContextMenuItemInfo tilingAddAllExcludeEmptyMenuItem =
                new ContextMenuItemInfo(Strings.TilingUnchanged,
                StringTable.Tilling_ContextMenuAddAllExcludeEmptyTiles, 
                AddAllExcludeEmptyTileMenuItem_Click);

            ContextMenuItemInfo tilingConvertToMosaicMenuItem =
                new ContextMenuItemInfo(Strings.TilingUnchanged,
                StringTable.Tilling_ContextMenuConvertToMosaicGrid, ConvertToMosaicMenuItem_Click);

            // Adding selected cells needs at least one selected cell, and converting to a mosaic
            // grid needs a grid synchronized with the scan images.
            tilingAddCellsSelectedMenuItem.Enabled = 
                this.cellGrid.MarkingHeadSelectedFaceNumberList.Count > 0;
            tilingConvertToMosaicMenuItem.Enabled = 
                this.automation.TilingGrid.IsSynchronizedWithScanImages;

            // Parent item with no click handler. Its submenu holds the selected-cells entry, a
            // separator (an item whose text is "-"), then the two add-all entries.
            ContextMenuItemInfo tilingAddCellsToProjectMenuItem = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_ContextMenuAddCellsToProject);
            tilingAddCellsToProjectMenuItem.SubMenuItems.Clear();
            tilingAddCellsToProjectMenuItem.SubMenuItems.Add(tilingAddCellsSelectedMenuItem);
            tilingAddCellsToProjectMenuItem.SubMenuItems.Add(
                new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
            tilingAddCellsToProjectMenuItem.SubMenuItems.Add(tilingAddCellsAllMenuItem);
            tilingAddCellsToProjectMenuItem.SubMenuItems.Add(tilingAddAllExcludeEmptyMenuItem);
            tilingAddCellsToProjectMenuItem.Image = global::ScanMaster.Properties.Resources.TilingAddCellstoProject;
            tilingAddCellsSelectedMenuItem.Image = global::ScanMaster.Properties.Resources.TilingAddCellsProject_Selected;
            tilingAddCellsAllMenuItem.Image = global::ScanMaster.Properties.Resources.TilingAddCellsProject_All;
            tilingAddAllExcludeEmptyMenuItem.Image = global::ScanMaster.Properties.Resources.TilingAddCellsProject_AllExcludeEmpty;
            tilingConvertToMosaicMenuItem.Image = global::ScanMaster.Properties.Resources.TilingConverttoMosaicGrid;

            var editItem = new ContextMenuItemInfo(
                Strings.TilingUnchanged, StringTable.Tilling_ContextMenuEditCell, EditMenuItem_Click);

            editItem.Enabled = IsCellUnderContextMenuSelected();

            editItem.Image = global::ScanMaster.Properties.Resources.TilingEditCells;

            var grid = this.automation.TilingGrid as RectangularCellTilingGrid;

            IxtadorRectangle area = new IxtadorRectangle();

            // The right-click point counts as on the grid when it lies inside the grid's bounding
            // box widened on every side by the selection distance, converted from pixels to real
            // units. Example: corners (0,0) and (100,50) with a radius of 2 give the box (-2,-2)
            // to (102,52).
            var radius = this.environment.DistanceToReal(this.environment.Environment.SelectionPixelDistance);
            var bottomLeftCorner = TilingGridHelper.GetBottomLeft(grid);
            var topRightCorner = TilingGridHelper.GetTopRight(grid);

            area.LowerLeftPoint.X = bottomLeftCorner.X - radius;
            area.LowerLeftPoint.Y = bottomLeftCorner.Y - radius;
            area.UpperRightPoint.X = topRightCorner.X + radius;
            area.UpperRightPoint.Y = topRightCorner.Y + radius;

            // Users without the tiling modify feature get no items from this method. With the
            // feature, a click on the grid gets the full menu and returns early; any other click
            // falls through to the short list at the end.
            if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                if (area.PointIsInside(this.contextMenuPos)) {
                    var cellAddRow = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuAddRow, AddRowMenuItem_Click);
                    var cellAddColumn = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuAddColumn, AddColumnMenuItem_Click);
                    var cellDeleteRow = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuDeleteRow, DeleteRowMenuItem_Click);
                    var cellDeleteColumn = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuDeleteColumn, DeleteColumnMenuItem_Click);

                    var scanningDir = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuCellScan);
                    var moveXYTable = new ContextMenuItemInfo(
                        Strings.TilingUnchanged, StringTable.Tilling_ContextMenuMoveXYTable, MoveXYTableMenuItem_Click);
                    
                    scanningDir.Image = global::ScanMaster.Properties.Resources.TilingCellScan;
                    moveXYTable.Image = global::ScanMaster.Properties.Resources.TilingMoveXYTable;
                    cellAddRow.Image = global::ScanMaster.Properties.Resources.TilingAddRow;
                    cellAddColumn.Image = global::ScanMaster.Properties.Resources.TilingAddColumn;
                    cellDeleteRow.Image = global::ScanMaster.Properties.Resources.TilingDeleteRow;
                    cellDeleteColumn.Image = global::ScanMaster.Properties.Resources.TilingDeleteColumn;

                    // A rectangular grid offers both row and column commands, plus the
                    // starting-corner and scan-direction submenus.
                    if (grid.TilingGridType == TilingGridType.RectangularCellTilingGrid) {
                        menus.Add(cellAddRow);
                        menus.Add(cellAddColumn);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(cellDeleteRow);
                        menus.Add(cellDeleteColumn);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(tilingAddCellsToProjectMenuItem);
                        menus.Add(editItem);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(scanningDir);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(moveXYTable);
                        menus.Add(tilingConvertToMosaicMenuItem);
                        if (area.PointIsInside(this.contextMenuPos)) {
                            GenerateScanningDirectionMenuItems(scanningDir);
                        }
                    }
                    else {
                        // Other grid types can change along one axis only: a horizontal linear
                        // grid gets the column commands, and every other case gets the row
                        // commands. The linear scanning submenu is built only when the grid really
                        // is a linear one.
                        var linearCellGrid = grid as LinearCellTilingGrid;
                        if (linearCellGrid == null || !linearCellGrid.IsHorizontal) {
                            menus.Add(cellAddRow);
                            menus.Add(cellDeleteRow);
                        }
                        else {
                            menus.Add(cellAddColumn);
                            menus.Add(cellDeleteColumn);
                        }
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(tilingAddCellsToProjectMenuItem);
                        menus.Add(editItem);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(scanningDir);
                        menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                        menus.Add(moveXYTable);
                        menus.Add(tilingConvertToMosaicMenuItem);
                        if (linearCellGrid != null && area.PointIsInside(this.contextMenuPos)) {
                            GenerateScanningDirectionMenuItems(linearCellGrid, scanningDir);
                        }
                    }

                    // Structural commands need a grid synchronized with the scan images; without
                    // that, all of them are disabled.
                    bool selectedPointIsInside = area.PointIsInside(this.contextMenuPos);
                    if (this.automation.TilingGrid.IsSynchronizedWithScanImages && selectedPointIsInside) {
                        cellDeleteRow.Enabled = true;
                        cellDeleteColumn.Enabled = true;

                        // Deleting a column is disabled when the click lies on an interior column
                        // line. A click on the first or last line, or on no line (index -1), keeps
                        // it enabled. Example: with four XPositions, line indices 1 and 2 disable
                        // it, while -1, 0 and 3 leave it on.
                        var columnIndex = FindColumnIndexOfColumn(this.contextMenuPos.X, this.contextMenuPos.Y);

                        if (columnIndex > 0) {
                            if (columnIndex < this.cellGrid.XPositions.Count - 1) {
                                cellDeleteColumn.Enabled = false;
                            }
                        }

                        // The same rule applies to rows, using YPositions.
                        var rowIndex = FindRowIndexOfRow(this.contextMenuPos.X, this.contextMenuPos.Y);

                        if (rowIndex > 0) {
                            if (rowIndex < this.cellGrid.YPositions.Count - 1) {
                                cellDeleteRow.Enabled = false;
                            }
                        }

                        // Moving the XY table needs a table identity assigned to the automation
                        // object.
                        moveXYTable.Enabled = this.automation.XYTableIdentity != null;
                    }
                    else {
                        cellAddRow.Enabled = false;
                        cellAddColumn.Enabled = false;
                        cellDeleteRow.Enabled = false;
                        cellDeleteColumn.Enabled = false;
                        moveXYTable.Enabled = false;
                    }

                    // Within this block the click is already known to be on the grid, so the
                    // scanning submenu is always enabled here, even when the structural commands
                    // are off.
                    scanningDir.Enabled = selectedPointIsInside;
                    return;
                }
            }
            
            // Short menu for a click off the grid: add, edit and convert only, with no row, column
            // or scanning commands.
            if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                menus.Add(tilingAddCellsToProjectMenuItem);
                menus.Add(editItem);
                menus.Add(new ContextMenuItemInfo(Strings.TilingUnchanged, "-"));
                menus.Add(tilingConvertToMosaicMenuItem);
            }
        }

        /// <summary>
        /// Draws any graphics that need to be displayed in addition to the
        /// standard graphics managed by the canvas.
        /// </summary>
        /// <param name="graphics">
        /// The IShapeDraw instance that wraps the graphics
        /// surface that is to be used for drawing.
        /// </param>
        /// <remarks>
        /// Do NOT draw permanent graphics using the IShapeDraw instance provided
        /// in this function, since its contents is subsequently discarded. Use
        /// IShapeRepository.GetDrawingKnobs, which is called after Draw, in order
        /// to to add graphics that will persist.
        /// </remarks>
        public void Draw(IShapeDraw graphics) {
            // The overlay is rebuilt on each repaint from the current grid and mouse state, so
            // edits only need to invalidate the view.
            DrawAction(graphics);
        }
        
        /// <summary>
        /// Performs the action initialization.
        /// </summary>
        /// <param name="actReceiver">
        /// The IActionReceiver that receives this action.
        /// </param>
        /// <remarks>
        /// Actions should not assume that they are the
        /// only action being executed by the ICanvas.
        /// Actions objects are constructed and initialized
        /// in a separate step.
        /// </remarks>
        public void Initialize(IActionReceiver actReceiver) {
            // Must be set before CreateDataEntryBoxes, which reads canvas settings and registers
            // the boxes as controllers.
            this.environment = actReceiver;

            this.lastMousePos = new IxtadorPoint();

            actReceiver.InvalidateView(InvalidateViewLevels.ActionGuides, false);

            this.currentMousePos = new IxtadorPoint();

            // Create position and size boxes.
            CreateDataEntryBoxes();
        }
        
        /// <summary>
        /// Handles a keyboard key down event.
        /// </summary>
        /// <param name="keyEventArgs">The canvas key event.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs) {
            // Ctrl+C applies box visibility for the current mode, which hides both boxes unless a
            // row or column move is active, and resets the status label.
            if (keyEventArgs.KeyCode == Keys.C) {
                if (keyEventArgs.Control) {
                    this.UpdateDataEntryBoxesVisibility();
                    
                    this.twoDScanVM.ReSetStatusLabel();

                    keyEventArgs.Handled = true;
                    return;
                }
            }

            // Escape drops the whole cell selection and marks the project dirty, switching to the
            // outline view.
            if (keyEventArgs.KeyCode == Keys.Escape) {
                this.RefreshCellSelection();
                
                this.SetProjectDirty(true);
                keyEventArgs.Handled = true;
            }
        }
        
        /// <summary>
        /// Handles a keyboard key up event.
        /// </summary>
        /// <param name="keyEventArgs">The canvas key event.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs) {
        }
        
        /// <summary>
        /// Handles a mouse down event.
        /// </summary>
        /// <param name="mouseEventArgs">The canvas mouse event.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs) {
            // The right-click point is kept for the context menu that follows. A left click
            // forgets it, so DrawAction stops highlighting lines.
            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right) {
                this.contextMenuPos = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
            }
            else if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left) {
                this.contextMenuPos = null;
            }

            // Editing needs the modify feature and a hit as defined by IsMouseHit; otherwise only
            // the right-click handling at the end applies.
            if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                if (this.IsMouseHit(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y))) {
                    this.currentMousePos.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                    
                    // A click while a row or column move is still active only ends that move and
                    // hides the numeric boxes.
                    if (this.mouseMode == Canvas2DMouseMode.MovingRow || this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                        mouseEventArgs.Handled = true;
                        this.mouseMode = Canvas2DMouseMode.None;
                        this.environment.CanvasCursor = 
                            CanvasCursors.GetCursor(CanvasCursorType.Default);
                        this.UpdateDataEntryBoxesVisibility();
                        
                        return;
                    }

                    if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left) {
                        this.contextMenuPos = null;
                        this.lastMousePos = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);

                        // Clicking inside a cell updates the selection before any drag mode is
                        // chosen, so a drag that starts in a cell also selects that cell.
                        if (this.GetTileAt(mouseEventArgs.X, mouseEventArgs.Y) != null) {
                            this.SelectCellAtMouse(mouseEventArgs);
                        }

                        // Drag modes are tried in priority order: a grid corner moves the whole
                        // grid (synchronized grids only), then a cell-number hotspot starts a
                        // reorder drag, then a row line, then a column line. A point on both a row
                        // and a column line picks the row.
                        if (this.cellGrid.IsSynchronizedWithScanImages && this.IsNearGridCorner(mouseEventArgs.X, mouseEventArgs.Y)) {
                            this.mouseMode = Canvas2DMouseMode.MovingWholeGrid;
                            this.environment.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.MoveTable);
                        }
                        else if (this.GetTileHotspotAt(mouseEventArgs.X, mouseEventArgs.Y) != null) {
                            // GetTileHotspotAt has just stored the grabbed cell in
                            // mouseOnTileHotspot, and MouseUp uses it as the source of the swap.
                            this.mouseMode = Canvas2DMouseMode.ModifyTileHotspotLine;
                            this.environment.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ChangeCell);
                            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                        }
                        else if (this.cellGrid.IsSynchronizedWithScanImages) {
                            // FindRowIndexOfRow returns -1 away from an editable row line, which
                            // falls through to the column test.
                            this.mouseOnRowIndex = this.FindRowIndexOfRow(mouseEventArgs.X, mouseEventArgs.Y);
                            var grid = this.automation.TilingGrid as RectangularCellTilingGrid;

                            // The boxes are shown and filled when the move starts, so a value can
                            // be typed in instead of dragging.
                            if (grid.IsRowSizeEditable && this.mouseOnRowIndex >= 0 && this.mouseMode == Canvas2DMouseMode.None) {
                                this.mouseMode = Canvas2DMouseMode.MovingRow;
                                this.UpdateDataEntryBoxesVisibility();
                                this.PositionDataEntryBoxes();
                                this.environment.CanvasCursor = 
                                    CanvasCursors.GetCursor(CanvasCursorType.VerticalArrow);
                                this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                            }
                            else {
                                this.mouseOnColumnIndex = this.FindColumnIndexOfColumn(mouseEventArgs.X, mouseEventArgs.Y);

                                if (grid.IsColumnSizeEditable && this.mouseOnColumnIndex >= 0 && this.mouseMode == Canvas2DMouseMode.None) {
                                    this.mouseMode = Canvas2DMouseMode.MovingColumn;
                                    this.UpdateDataEntryBoxesVisibility();
                                    this.PositionDataEntryBoxes();
                                    this.environment.CanvasCursor = 
                                        CanvasCursors.GetCursor(CanvasCursorType.HorizontalArrow);
                                    this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                                }
                            }
                        }

                        mouseEventArgs.Handled = true;
                    }
                }
            }

            // Right clicks are always marked handled, including when editing is not allowed.
            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right) {
                mouseEventArgs.Handled = true;
            }
        }
        
        /// <summary>
        /// Handles a mouse move event.
        /// </summary>
        /// <param name="mouseEventArgs">The canvas mouse event.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs) {
            // Recorded before the permission check, so the numeric boxes and the reorder preview
            // always see the newest position.
            this.currentMousePos.Copy(mouseEventArgs.X, mouseEventArgs.Y);

            if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                // Deltas are measured from lastMousePos, not from the previous event. Example:
                // with the anchor at y = 10, a rejected step at y = 12 followed by an accepted one
                // at y = 13 moves the row by 3.
                float dx = mouseEventArgs.X - this.lastMousePos.X;
                float dy = mouseEventArgs.Y - this.lastMousePos.Y;
                // Selection distance in real units, passed to the helper checks as their
                // tolerance.
                float epsilon = this.environment.DistanceToReal(this.environment.Environment.SelectionPixelDistance);

                if (this.mouseMode == Canvas2DMouseMode.MovingWholeGrid) {
                    // A whole-grid move is never rejected, so the anchor follows every event.
                    this.cellGrid.Move(dx, dy);
                    this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                    this.lastMousePos.X = mouseEventArgs.X;
                    this.lastMousePos.Y = mouseEventArgs.Y;
                }
                else if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                    // The row moves only if TilingGridHelper.CanMoveRow accepts the new y; the
                    // boxes are repositioned first.
                    if (TilingGridHelper.CanMoveRow(this.cellGrid, this.mouseOnRowIndex, mouseEventArgs.Y, epsilon)) {
                        this.PositionDataEntryBoxes();
                        TilingGridHelper.MoveRow(this.cellGrid, this.mouseOnRowIndex, dy);
                        this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                        this.lastMousePos.X = mouseEventArgs.X;
                        this.lastMousePos.Y = mouseEventArgs.Y;
                    }
                }
                else if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                    // Same pattern for a column line, using x and CanMoveColumn.
                    if (TilingGridHelper.CanMoveColumn(this.cellGrid, this.mouseOnColumnIndex, mouseEventArgs.X, epsilon)) {
                        this.PositionDataEntryBoxes();
                        TilingGridHelper.MoveColumn(this.cellGrid, this.mouseOnColumnIndex, dx);
                        this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                        this.lastMousePos.X = mouseEventArgs.X;
                        this.lastMousePos.Y = mouseEventArgs.Y;
                    }
                }
                else if (this.mouseMode == Canvas2DMouseMode.ResizingGrid) {
                    // ResizeByCorner reports whether it changed the grid, and the anchor advances
                    // only then.
                    if (TilingGridHelper.ResizeByCorner(this.cellGrid, mouseEventArgs.X, mouseEventArgs.Y, epsilon)) {
                        this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                        this.lastMousePos.X = mouseEventArgs.X;
                        this.lastMousePos.Y = mouseEventArgs.Y;
                    }
                }
                else if (this.mouseMode == Canvas2DMouseMode.ModifyTileHotspotLine) {
                    // During a reorder drag the grid itself is not changed. The anchor tracks the
                    // pointer so DrawCellNumbers can draw the dragged number under it.
                    this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                    this.lastMousePos.X = mouseEventArgs.X;
                    this.lastMousePos.Y = mouseEventArgs.Y;
                }
                else if (this.IsMouseHit(new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y))) {
                    if (this.cellGrid.IsSynchronizedWithScanImages) {
                        if (this.IsNearGridCorner(mouseEventArgs.X, mouseEventArgs.Y)) {
                            this.environment.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.MoveTable);
                        }
                        else if (this.FindRowIndexOfRow(mouseEventArgs.X, mouseEventArgs.Y) >= 0) {
                            this.environment.CanvasCursor = 
                                CanvasCursors.GetCursor(CanvasCursorType.VerticalArrow);
                        }
                        else if (this.FindColumnIndexOfColumn(mouseEventArgs.X, mouseEventArgs.Y) >= 0) {
                            this.environment.CanvasCursor = 
                                CanvasCursors.GetCursor(CanvasCursorType.HorizontalArrow);
                        }
                        else if (this.GetTileHotspotAt(mouseEventArgs.X, mouseEventArgs.Y) != null) {
                            this.environment.CanvasCursor = 
                                CanvasCursors.GetCursor(CanvasCursorType.ChangeCell);
                        }
                        else {
                            this.environment.CanvasCursor = 
                                CanvasCursors.GetCursor(CanvasCursorType.Default);
                        }
                    }
                    else {
                        // A grid that is not synchronized shows the move cursor anywhere inside
                        // the hit area.
                        this.environment.CanvasCursor = 
                            CanvasCursors.GetCursor(CanvasCursorType.MoveTable);
                    }

                    this.lastMousePos.X = mouseEventArgs.X;
                    this.lastMousePos.Y = mouseEventArgs.Y;
                }
                else {
                    this.environment.CanvasCursor = 
                        CanvasCursors.GetCursor(CanvasCursorType.Default);
                }
            }
            
            // Every move event is marked handled, including when editing is not allowed.
            mouseEventArgs.Handled = true;
        }
        
        /// <summary>
        /// Handles a mouse up event.
        /// </summary>
        /// <param name="mouseEventArgs">The canvas mouse event.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs) {
            mouseEventArgs.Handled = true;
            bool raiseActionCompletedEvent = true;

            if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                // Snapshot used as the undo "before" state. The drag's edits so far live in
                // cellGrid, which CreateUndoInformation then copies into the automation object.
                TilingAutomationObject before = (TilingAutomationObject) this.automation.Clone();

                // find out whether the mouse was over a cell
                HotspotInfo overTile = this.GetTileAt(mouseEventArgs.X, mouseEventArgs.Y);

                // tile order editing
                if (this.mouseMode == Canvas2DMouseMode.ModifyTileHotspotLine) {
                    // Dropping on a different cell swaps the two cells' scan numbers in the order
                    // matrix, marks the scan order as customized and records undo. Dropping on the
                    // same cell or outside the grid changes nothing. Example: dragging number 3 at
                    // [0][1] onto number 5 at [1][1] leaves 5 at [0][1] and 3 at [1][1].
                    if (overTile != null) {
                        if (overTile.Column != this.mouseOnTileHotspot.Column ||
                            overTile.Row != this.mouseOnTileHotspot.Row) {
                            // swap the grid numbers
                            int[][] scanningOrderAsMatrix = this.cellGrid.GetTileScanningOrder();
                            int a = scanningOrderAsMatrix[this.mouseOnTileHotspot.Row][this.mouseOnTileHotspot.Column];
                            int b = scanningOrderAsMatrix[overTile.Row][overTile.Column];
                            scanningOrderAsMatrix[this.mouseOnTileHotspot.Row][this.mouseOnTileHotspot.Column] = b;
                            scanningOrderAsMatrix[overTile.Row][overTile.Column] = a;

                            this.cellGrid.SetTileScanningOrder(scanningOrderAsMatrix);
                            this.cellGrid.CellScanInfo.SetCustomized();
                            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingCellOrderChange);
                        }
                    }
                    this.mouseMode = Canvas2DMouseMode.None;
                    this.environment.CanvasCursor = 
                        CanvasCursors.GetCursor(CanvasCursorType.Default);
                }
                else {
                    // Only a finished move of a column, a row or the whole grid produces an undo
                    // entry here; a plain click leaves the label empty.
                    string undoLabel = string.Empty;

                    if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                        undoLabel = UndoRedoStrings.UndoRedoToken_TillingGridColumnWidthChange;
                        // This flag is handed to GotoOutlineModeView at the end. Line and grid
                        // moves pass false; clicks and reorder drags pass true.
                        raiseActionCompletedEvent = false;
                    }
                    else if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                        undoLabel = UndoRedoStrings.UndoRedoToken_TillingGridRowHeightChange;
                        raiseActionCompletedEvent = false;
                    }
                    else if (this.mouseMode == Canvas2DMouseMode.MovingWholeGrid) {
                        undoLabel = UndoRedoStrings.UndoRedoToken_TillingGridMove;
                        this.mouseMode = Canvas2DMouseMode.None;
                        this.environment.CanvasCursor = 
                            CanvasCursors.GetCursor(CanvasCursorType.Default);
                        raiseActionCompletedEvent = false;
                    }

                    // The mode is reset for every branch, so the next press starts from None.
                    this.mouseMode = Canvas2DMouseMode.None;
                    if (!string.IsNullOrEmpty(undoLabel)) {
                        CreateUndoInformation(before, undoLabel);
                    }
                }

                // The mode is now None, so this hides the boxes. The project is marked dirty
                // without a view switch here, because the following GotoOutlineModeView call does
                // that with the chosen flag.
                this.UpdateDataEntryBoxesVisibility();
                this.SetProjectDirty(false);
                this.environment.InvalidateView(InvalidateViewLevels.Content, false);
                this.twoDScanVM.GotoOutlineModeView(raiseActionCompletedEvent);
            }
        }
        
        /// <summary>
        /// Handles a mouse wheel event.
        /// </summary>
        /// <param name="mouseEventArgs">The canvas mouse event.</param> 
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs) {
        }

        /// <summary>
        /// Terminate the action.
        /// </summary>
        /// <remarks>
        /// Any permanent changes should be applied during an Execute call,
        /// so that they can be undone. Terminate discards pending actions
        /// and performs temporary controller destruction.
        /// </remarks>
        public void Terminate() {
            // Resetting the mode first lets UpdateDataEntryBoxesVisibility hide both boxes before
            // they are removed from the canvas and disposed.
            this.mouseMode = Canvas2DMouseMode.None;
            this.UpdateDataEntryBoxesVisibility();
            this.environment.RemoveController(this.positionBox);
            this.positionBox.Dispose();

            this.environment.RemoveController(this.sizeBox);
            this.sizeBox.Dispose();

            // Completion is reported with both result flags false.
            if (this.ActionCompleted != null) {
                this.ActionCompleted(this, new ActionResultEventArgs(false, false));
            }
        }
        #endregion

        /// <summary>
        /// Builds two submenus under parent: a starting corner and a scan direction. Each item's
        /// Tag holds the StartingCell or CellScanDirection value that CornerMenu_Click or
        /// DirectionMenu_Click casts back, so the Tag types must match those casts.
        /// </summary>
        private void GenerateScanningDirectionMenuItems(ContextMenuItemInfo parent) {
            // Context menu item information
            var startingCornerMenu = 
                new ContextMenuItemInfo(Strings.TilingUnchanged, 
                StringTable.Tilling_MenuItemStartingFrom);
            startingCornerMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanStart;

            var scanningPatternMenu =
                new ContextMenuItemInfo(Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemCellScandirection);
            scanningPatternMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanDirection;

            var lowerLeftCornerMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemLowerLeftCell, CornerMenu_Click) { Tag = StartingCell.LowerLeftCorner };
            lowerLeftCornerMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanStart_LowerLeft;
            var upperLeftCornerMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemUpperLeftCell, CornerMenu_Click) { Tag = StartingCell.UpperLeftCorner };
            upperLeftCornerMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanStart_UpperLeft;
            var lowerRightCornerMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemLowerRightCell, CornerMenu_Click) { Tag = StartingCell.LowerRightCorner };
            lowerRightCornerMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanStart_LowerRight;
            var upperRightCornerMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemUpperRightCell, CornerMenu_Click) { Tag = StartingCell.UpperRightCorner };
            upperRightCornerMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanStart_UpperRight;

            var horizontalMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemHorizontal, DirectionMenu_Click) { Tag = CellScanDirection.Horizontal };
            horizontalMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanDirection_Horizontal;
            var serpentineMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemHorizontalSerpentine, DirectionMenu_Click) { Tag = CellScanDirection.HorizontalSerpentine };
            serpentineMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanDirection_HorizontalSerpentine;
            var verticalMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemVertical, DirectionMenu_Click) { Tag = CellScanDirection.Vertical };
            verticalMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanDirection_Vertical;
            var vertSerpentineMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemVerticalSerpentine, DirectionMenu_Click) { Tag = CellScanDirection.VerticalSerpentine };
            vertSerpentineMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanDirection_VerticalSerpentine;

            startingCornerMenu.SubMenuItems.Add(lowerLeftCornerMenu);
            startingCornerMenu.SubMenuItems.Add(upperLeftCornerMenu);
            startingCornerMenu.SubMenuItems.Add(lowerRightCornerMenu);
            startingCornerMenu.SubMenuItems.Add(upperRightCornerMenu);

            scanningPatternMenu.SubMenuItems.Add(horizontalMenu);
            scanningPatternMenu.SubMenuItems.Add(serpentineMenu);
            scanningPatternMenu.SubMenuItems.Add(verticalMenu);
            scanningPatternMenu.SubMenuItems.Add(vertSerpentineMenu);

            parent.SubMenuItems.Add(startingCornerMenu);
            parent.SubMenuItems.Add(scanningPatternMenu);
        }

        /// <summary>
        /// Linear grids get two choices whose Tag is 0 or 1. LinearMenu_Click turns that index into
        /// a starting corner and a direction, according to the grid's orientation. Only the
        /// horizontal pair carries images.
        /// </summary>
        private void GenerateScanningDirectionMenuItems(
            LinearCellTilingGrid grid, ContextMenuItemInfo parent) {
            if (grid.IsHorizontal) {
                var leftToRightMenu = new ContextMenuItemInfo(
                    Strings.TilingUnchanged, 
                    StringTable.Tilling_MenuItemLeftToRight, LinearMenu_Click);
                leftToRightMenu.Tag = 0;
                leftToRightMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanLefttoRight;

                var rightToLeftMenu = new ContextMenuItemInfo(
                    Strings.TilingUnchanged,
                    StringTable.Tilling_MenuItemRightToLeft, LinearMenu_Click);
                rightToLeftMenu.Tag = 1;
                rightToLeftMenu.Image = global::ScanMaster.Properties.Resources.TilingCellScanRighttoLeft;

                parent.SubMenuItems.Add(leftToRightMenu);
                parent.SubMenuItems.Add(rightToLeftMenu);
                return;
            }

            var topToDownMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemTopToBottom, LinearMenu_Click);
            topToDownMenu.Tag = 0;

            var downToTopMenu = new ContextMenuItemInfo(
                Strings.TilingUnchanged,
                StringTable.Tilling_MenuItemBottomToTop, LinearMenu_Click);
            downToTopMenu.Tag = 1;

            parent.SubMenuItems.Add(topToDownMenu);
            parent.SubMenuItems.Add(downToTopMenu);
        }

        /// <summary>
        /// Returns the column interval containing x, used as the target for the add and delete
        /// column commands. Points left of the first line fall back to 0, and points at or right of
        /// the last line map to the last column (Count - 2). Example: XPositions [0, 10, 20] give 1
        /// for x = 15, 1 for x = 25 and 0 for x = -5.
        /// </summary>
        private int FindColumnIndexOfHotspot(float xPosition) {
            int index = 0;
            
            Collection<float> columns = this.cellGrid.XPositions;
            for (int i = 0; i < columns.Count; i++) {
                // The last line has no right neighbour, so it is tested on its own; this test is
                // only reached when no interval matched first.
                if (i == (columns.Count - 1)) {
                    if (xPosition >= columns[columns.Count - 1]) {
                        index = (columns.Count - 2);
                    }
                }
                else {
                    if (xPosition >= columns[i]) {
                        if (xPosition < columns[i + 1]) {
                            index = i;
                            break;
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Same rule for rows over YPositions. Example: YPositions [0, 5, 12] give 0 for y = 3, 1
        /// for y = 12 and 0 for y = -1.
        /// </summary>
        private int FindRowIndexOfHotspot(float yPosition) {
            int index = 0;

            Collection<float> rows = this.cellGrid.YPositions;
            for (int i = 0; i < rows.Count; i++) {
                if (i == (rows.Count - 1)) {
                    // last
                    if (yPosition >= rows[rows.Count - 1]) {
                        index = (rows.Count - 2);
                    }
                }
                else if (yPosition >= rows[i] && yPosition < rows[i + 1]) {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Every row and column command runs in the same order. It snapshots the automation object,
        /// edits cellGrid and drops the cell selection, since GetCell numbers depend on the row
        /// count. It then records undo, redraws, forgets the right-click point and marks the
        /// project dirty with a switch to the outline view.
        /// </summary>
        private void AddColumnMenuItem_Click(object sender, EventArgs e) {
            TilingAutomationObject before = (TilingAutomationObject)this.automation.Clone();

            // The column interval under the right-click point tells the helper where to insert.
            int targetColumn = FindColumnIndexOfHotspot(this.contextMenuPos.X);
            TilingGridHelper.InsertColumn(this.cellGrid, targetColumn);

            this.ClearAllMarkingHeadData((RectangularCellTilingGrid)before.TilingGrid);
            this.RefreshCellSelection();

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridAddColumn);

            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
            this.contextMenuPos = null;

            this.SetProjectDirty(true);
        }
        
        private void DeleteColumnMenuItem_Click(object sender, EventArgs e) {
            TilingAutomationObject before = (TilingAutomationObject)this.automation.Clone();
            
            // The column interval under the right-click point selects the column that the helper
            // deletes.
            int targetColumn = FindColumnIndexOfHotspot(this.contextMenuPos.X);
            TilingGridHelper.DeleteColumn(this.cellGrid, targetColumn);

            this.ClearAllMarkingHeadData((RectangularCellTilingGrid)before.TilingGrid);
            this.RefreshCellSelection();

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridDeleteColumn);

            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
            this.contextMenuPos = null;

            this.SetProjectDirty(true);
        }

        private void AddRowMenuItem_Click(object sender, EventArgs e) {
            var before = (TilingAutomationObject) this.automation.Clone();

            // The row interval under the right-click point tells the helper where to insert.
            int targetRow = FindRowIndexOfHotspot(this.contextMenuPos.Y);
            TilingGridHelper.InsertRow(this.cellGrid, targetRow);

            this.ClearAllMarkingHeadData((RectangularCellTilingGrid)before.TilingGrid);
            this.RefreshCellSelection();

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridAddRow);

            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
            this.contextMenuPos = null;

            this.SetProjectDirty(true);
        }

        private void DeleteRowMenuItem_Click(object sender, EventArgs e) {
            var before = (TilingAutomationObject) this.automation.Clone();

            // The row interval under the right-click point selects the row that the helper
            // deletes.
            int targetRow = FindRowIndexOfHotspot(this.contextMenuPos.Y);
            TilingGridHelper.DeleteRow(this.cellGrid, targetRow);

            this.ClearAllMarkingHeadData((RectangularCellTilingGrid)before.TilingGrid);
            this.RefreshCellSelection();

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridDeleteRow);

            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
            this.contextMenuPos = null;

            this.SetProjectDirty(true);
        }

        /// <summary>
        /// Moves the xy table to the tiling grid using the move function of the
        /// XY table profile.
        /// </summary>
        /// <param name="sender">Event source object.</param>
        /// <param name="e">Event arguments.</param>
        private void MoveXYTableMenuItem_Click(object sender, EventArgs e) {
            // click occured inside the tiling grid? if not we can't do anything
            if (this.GetTileAt(this.contextMenuPos.X, this.contextMenuPos.Y) != null) {
                // Both local offsets are zero, so the command moves the table to exactly the
                // grid's stored XY table offsets.
                float xyTableXOffset = 0f;
                float yyTableYOffset = 0f;

                // The hardware profile for the assigned XY table supplies the move and initialize
                // function names used in the command text.
                XYTableProfile profile = this.twoDScanProjectVM.TwoDScanProjectService.ApplicationService.GetHardwareProfile(
                    this.automation.XYTableIdentity) as XYTableProfile;

                // The command text is formatted with the invariant culture, so the numbers in it
                // do not depend on the user's locale.
                string commandString = string.Format(
                    CultureInfo.InvariantCulture,
                    StringTable.AutomationEditor_MoveCommand,
                    profile.MoveFunction,
                    xyTableXOffset + this.automation.TilingGrid.XYTableXOffset,
                    yyTableYOffset + this.automation.TilingGrid.XYTableYOffset,
                    profile.InitializeFunction);

                // Find out names for variables.
                var randomVarName = new Random().Next(1, 1000);
                // Random.Next(1, 1000) yields 1 to 999; that number becomes the suffix of the
                // script chunk's variable name.
                string identifier = randomVarName.ToString(CultureInfo.InvariantCulture);

                ScanningScriptChunk chunk = new ScanningScriptChunk(
                    string.Format(CultureInfo.CurrentCulture, StringTable.AutomationVarName_Tilling,
                    this.automation.VariableName, identifier), commandString);
                TwoDScanApplicationService.MoveXYTable(this.twoDScanProjectVM.TwoDScanProjectService.ApplicationService.ScanningService, this.twoDScanVM.ScanProjectVM, profile, chunk);
            }
        }

        /// <summary>
        /// Adds the selected tiles to the project.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        private void AddTileMenuItem_Click(object sender, EventArgs e) {
            if (this.twoDScanVM.IsCellEditingActive()) {
                this.twoDScanVM.EndCellEditing();
            }

            // Any active cell edit has been ended first. The options dialog opens with
            // re-origination into galvo command space preselected, and nothing is added unless it
            // returns true.
            var optionsVM = new TileAddingOptionsVM { ReOriginIntoGalvoCommandSpace = true };
            bool? result = WindowHelper.ShowDialog(new TileAddingOptionsDialog {
                DataContext = optionsVM,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            });

            if (result.Value) {
                ShapeDocument document = null;
                var grid = this.twoDScanVM.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid;
                // The selected cell numbers are sorted. Each number n that is within range of the
                // scanning-order list then contributes scanningOrder[n]. A match is removed from
                // the remaining list, so a repeated number is picked only once, and numbers beyond
                // the list are dropped. Example: scanning order [2, 0, 1] with selection {0, 2}
                // gives cellList [1, 2] after sorting.
                IList<int> selectedCells = this.cellGrid.MarkingHeadSelectedFaceNumberList;

                List<int> remainingCells = new List<int>();
                remainingCells.AddRange(selectedCells);
                remainingCells.Sort();

                List<int> scanningOrder = new List<int>(CellScanInfo.GetScanningOrderAsList(
                    grid.GetTileScanningOrder(), grid.YPositions.Count - 1, grid.XPositions.Count - 1));
                List<int> cellList = new List<int>();

                for (int index = 0; index < scanningOrder.Count; index++) {
                    for (int selected = 0; selected < remainingCells.Count; selected++) {
                        if (index == remainingCells[selected]) {
                            cellList.Add(scanningOrder[index]);
                            remainingCells.RemoveAt(selected);
                            break;
                        }
                    }
                }

                cellList.Sort();

                // Two copies of the same name list. areaNames keeps the original order, while
                // areaList is rewritten so that the cell at scanning position k gets the k-th
                // name. Example: scanning order [2, 0, 1] and names [A, B, C] give areaList [B, C,
                // A].
                IList<string> areaList = TilingGridHelper.GetMarkingAreaNames(grid);
                IList<string> areaNames = TilingGridHelper.GetMarkingAreaNames(grid);

                int counter = 0;
                foreach (int cellNumber in scanningOrder) {
                    areaList[cellNumber] = areaNames[counter];
                    counter = counter + 1;
                }

                // With re-origination, the documents are generated around each column and row
                // center. In both branches the document list is indexed by cell number, and the
                // method returns after adding, so the second generator never runs.
                if (optionsVM.ReOriginIntoGalvoCommandSpace) {
                    List<float> xCenters = TilingGridHelper.GetColumnCenters(grid);
                    List<float> yCenters = TilingGridHelper.GetRowCenters(grid);
                    IList<ShapeDocument> documents = TilingUtil.CreateReOriginatedTileDocuments(
                        this.automation, this.twoDScanProjectVM, (ILaserVariableService)this.twoDScanVM, xCenters, yCenters, true);

                    for (int i = 0; i < cellList.Count; i++) {
                        int cell = cellList[i];
                        document = documents[cell];
                        // Selection flags are cleared before each document is handed to the
                        // project.
                        this.ClearShapeFlags(document);
                        this.AddTileDocument(document, areaList[cell]);
                    }
                    return;
                }

                IList<ShapeDocument> tileDocuments = TileDocumentGenerator.CreateTileDocuments(
                    this.automation, this.twoDScanProjectVM, (ILaserVariableService)this.twoDScanVM, true);

                for (int i = 0; i < cellList.Count; i++) {
                    int cell = cellList[i];
                    document = tileDocuments[cell];
                    this.ClearShapeFlags(document);
                    this.AddTileDocument(document, areaList[cell]);
                }
            }
        }

        /// <summary>
        /// Edit Menu Item click event.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        private void EditMenuItem_Click(object sender, EventArgs e) {
            this.EditCell();
        }

        /// <summary>
        /// Checks whether the cell under the context menu position is selected.
        /// </summary>
        /// <returns><c>true</c> if the cell is selected.</returns>
        private bool IsCellUnderContextMenuSelected() {
            // A right click outside every cell leaves the cell number at -1, so the result is
            // false.
            bool isSelected = false;
            int cellNumber = -1;
            HotspotInfo point = this.GetTileAt(this.contextMenuPos.X, this.contextMenuPos.Y);
            var grid = this.automation.TilingGrid as RectangularCellTilingGrid;

            if (point != null) {
                cellNumber = this.GetCell(point, grid);
            }

            if (cellNumber >= 0) {
                isSelected = grid.MarkingHeadSelectedFaceNumberList.IndexOf(cellNumber) >= 0;
            }

            return isSelected;
        }

        /// <summary>
        /// Adds the tile document to the project.
        /// </summary>
        /// <param name="document">The tile document.</param>
        /// <param name="areaName">The marking area name.</param>
        private void AddTileDocument(ShapeDocument document, string areaName) {
            // The project variable name combines the automation's variable name with the marking
            // area name, using the tiling name format.
            string variableName = StringTable.AutomationVarName_Tilling.FormatInvariant(this.automation.VariableName, areaName);

            this.twoDScanProjectVM.AddShapeDocument(document, variableName, new DeviceLicenseKey[] { DeviceLicenseKey.Tiling });
        }

        /// <summary>
        /// Selects the cell under the mouse.
        /// </summary>
        /// <param name="mouseEventArgs">The canvas mouse event.</param>
        private void SelectCellAtMouse(CanvasMouseEventArgs mouseEventArgs) {
            HotspotInfo point = this.GetTileAt(mouseEventArgs.X, mouseEventArgs.Y);

            if (point != null) {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.Tiling.Modify)) {
                    var grid = this.automation.TilingGrid as RectangularCellTilingGrid;
                    int cellNumber = this.GetCell(point, grid);
                    // Only the Control modifier on its own toggles the clicked cell in the
                    // selection. Any other combination, or no modifier, replaces the selection
                    // with that cell.
                    this.SelectCell(cellNumber, point, mouseEventArgs.KeyModifiers == Keys.Control);
                    this.twoDScanVM.RefreshSelectedCellDetails();
                }
            }
        }

        /// <summary>
        /// Gets the cell.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="grid">The grid.</param>
        /// <returns>Cell number</returns>
        private int GetCell(HotspotInfo point, RectangularCellTilingGrid grid) {
            // Cells are numbered column by column: number = rows × column + row, where rows =
            // YPositions.Count - 1. Example: four YPositions give three rows, so column 2, row 1
            // is cell 7. A null point gives -1.
            int cellNumber = -1;

            if (point != null) {
                int column = point.Column;
                int row = point.Row;
                cellNumber = ((grid.YPositions.Count - 1) * column) + row;
            }

            return cellNumber;
        }

        /// <summary>
        /// Selects the cell.
        /// </summary>
        /// <param name="cellNumber">The cell number.</param>
        /// <param name="point">The point.</param>
        /// <param name="isKeyModifierSet">if set to <c>true</c> [is key modifier set].</param>
        private void SelectCell(int cellNumber, HotspotInfo point, bool isKeyModifierSet) {
            // Works on a copy of the grid's selection list. That same list passes through the
            // view-model calls and is then published, so whatever those calls leave in it becomes
            // the published selection. A negative cell number just clears the selection.
            List<int> arr = new List<int>(this.cellGrid.MarkingHeadSelectedFaceNumberList);

            if (cellNumber > -1) {
                if (isKeyModifierSet) {
                    if (!arr.Contains(cellNumber)) {
                        this.twoDScanVM.AddCellToSelection(cellNumber, arr);
                    }
                    else {
                        this.twoDScanVM.RemoveCellFromSelection(cellNumber, arr);
                    }
                }
                else {
                    this.ClearCell(arr);
                    this.twoDScanVM.AddCellToSelection(cellNumber, arr);
                }
            }
            else {
                this.ClearCell(arr);
            }

            this.UpdateCellSelectionData((IList<int>)arr);
        }

        /// <summary>
        /// Publishes the selection data of the given cells.
        /// </summary>
        /// <param name="cells">The selected cells.</param>
        private void UpdateCellSelectionData(IList<int> cells) {
            // The mode is Multi for any non-empty list and None for an empty one. The row and
            // column start from the grid's marking-head indices. A single cell switches the mode
            // to Single and replaces them with that cell's own indices from
            // TilingUtil.FindRowColumnIndex.
            CellSelectionMode mode;
            if (cells.Count != 0) {
                mode = CellSelectionMode.Multi;
            }
            else {
                mode = CellSelectionMode.None;
            }

            CellSelctionData selectionData = new CellSelctionData(mode);
            selectionData.SelectionRowIndex = this.cellGrid.MarkingHeadSelectedRowIndex;
            selectionData.SelectionColumnIndex = this.cellGrid.MarkingHeadSelectedColumnIndex;

            for (int i = 0; i < cells.Count; i++) {
                selectionData.SelectedCellList.Add(cells[i]);
            }

            if (cells.Count == 1) {
                int rowIndex = 0;
                int columnIndex = 0;
                int cellNumber = cells[0];
                TilingUtil.FindRowColumnIndex(this.cellGrid, cellNumber, ref rowIndex, ref columnIndex);

                selectionData.SelectionMode = CellSelectionMode.Single;
                selectionData.SelectionRowIndex = rowIndex;
                selectionData.SelectionColumnIndex = columnIndex;
            }

            this.twoDScanVM.SetCellSelection(selectionData);
        }

        /// <summary>
        /// Clears the cell.
        /// </summary>
        /// <param name="arr">Array of cells to clear.</param>
        private void ClearCell(List<int> arr) {
            this.twoDScanVM.DeselectCells((IList<int>)arr);
        }

        /// <summary>
        /// Clears and republishes the current cell selection.
        /// </summary>
        private void RefreshCellSelection() {
            // The list is copied before ClearAllMarkingHeadData empties the grid's own list, so
            // the deselect and publish calls still receive the previous cells.
            List<int> cells = new List<int>(this.cellGrid.MarkingHeadSelectedFaceNumberList);
            this.twoDScanVM.DeselectCells((IList<int>)cells);
            this.ClearAllMarkingHeadData(this.cellGrid);
            this.UpdateCellSelectionData((IList<int>)cells);
        }

        /// <summary>
        /// Clears the marking head information.
        /// </summary>
        /// <param name="grid">The grid.</param>
        private void ClearAllMarkingHeadData(RectangularCellTilingGrid grid) {
            // Resets the list, indices and mode of the given grid; the row and column indices go
            // back to 0, not to -1.
            grid.MarkingHeadSelectedFaceNumberList.Clear();
            grid.MarkingHeadSelectedColumnIndex = 0;
            grid.MarkingHeadSelectedRowIndex = 0;
            grid.MarkingHeadSelectionMode = CellSelectionMode.None;
        }

        /// <summary>
        /// Adds all tiles.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        private void AddAllTileMenuItem_Click(object sender, EventArgs e) {
            if (this.twoDScanVM.IsCellEditingActive()) {
                this.twoDScanVM.EndCellEditing();
            }

            this.AddAllTiles(false);
        }

        /// <summary>
        /// Adds all tiles to the project.
        /// </summary>
        /// <param name="excludeEmptyTiles">if set to <c>true</c> empty tiles are skipped.</param>
        private void AddAllTiles(bool excludeEmptyTiles) {
            // Grids with more than 100 cells ask for confirmation first. Example: 11 columns by 10
            // rows is 110 cells and prompts; 10 by 10 is 100 and does not.
            bool proceed = true;

            if ((this.cellGrid.XPositions.Count - 1) * (this.cellGrid.YPositions.Count - 1) > 100) {
                proceed = TwoDScanApplicationService.ConfirmAddingManyTiles();
            }

            if (proceed) {
                var optionsVM = new TileAddingOptionsVM { ReOriginIntoGalvoCommandSpace = true };
                bool? result = WindowHelper.ShowDialog(new TileAddingOptionsDialog {
                    DataContext = optionsVM,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                });

                if (result.Value) {
                    IList<ShapeDocument> documents = null;
                    var grid = this.twoDScanVM.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid;

                    // Re-originated documents are centered on each column and row center;
                    // otherwise the plain generator is used. Both lists are indexed by cell
                    // number.
                    if (optionsVM.ReOriginIntoGalvoCommandSpace) {
                        List<float> xCenters = TilingGridHelper.GetColumnCenters(grid);
                        List<float> yCenters = TilingGridHelper.GetRowCenters(grid);
                        documents = TilingUtil.CreateReOriginatedTileDocuments(
                            this.automation, this.twoDScanProjectVM, (ILaserVariableService)this.twoDScanVM, xCenters, yCenters, true);
                    }
                    else {
                        documents = TileDocumentGenerator.CreateTileDocuments(
                            this.automation, this.twoDScanProjectVM, (ILaserVariableService)this.twoDScanVM, true);
                    }

                    // Area names are remapped exactly as in AddTileMenuItem_Click, so the cell at
                    // scanning position k gets the k-th name.
                    IList<string> areaList = TilingGridHelper.GetMarkingAreaNames(grid);
                    IList<string> areaNames = TilingGridHelper.GetMarkingAreaNames(grid);
                    List<int> scanningOrder = new List<int>(CellScanInfo.GetScanningOrderAsList(
                        grid.GetTileScanningOrder(), grid.YPositions.Count - 1, grid.XPositions.Count - 1));

                    int counter = 0;
                    foreach (int cellNumber in scanningOrder) {
                        areaList[cellNumber] = areaNames[counter];
                        counter = counter + 1;
                    }

                    // Excluding empty tiles keeps only documents whose enumerator yields at least
                    // one element. In both branches the document index i doubles as the cell
                    // number when the area name is looked up.
                    if (excludeEmptyTiles) {
                        for (int i = 0; i < documents.Count; i++) {
                            ShapeDocument document = documents[i];
                            if (document.GetEnumerator().MoveNext()) {
                                this.ClearShapeFlags(document);
                                this.AddTileDocument(document, areaList, i);
                            }
                        }
                        return;
                    }

                    for (int i = 0; i < documents.Count; i++) {
                        this.ClearShapeFlags(documents[i]);
                        this.AddTileDocument(documents[i], areaList, i);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flags of all shapes of the document.
        /// </summary>
        /// <param name="document">The tile document.</param>
        private void ClearShapeFlags(ShapeDocument document) {
            foreach (IxtadorLayer layer in document.LayerList) {
                foreach (IxtadorShape shape in layer.ShapeList) {
                    // Only the Selected bit is cleared; all other flag bits keep their values.
                    shape.ShapeFlag = shape.ShapeFlag & ~IxtadorShapeFlags.Selected;
                }
            }
        }

        /// <summary>
        /// Adds the tile document to the project.
        /// </summary>
        /// <param name="document">The tile document.</param>
        /// <param name="areaNames">The marking area names.</param>
        /// <param name="index">The index of the area name.</param>
        private void AddTileDocument(ShapeDocument document, IList<string> areaNames, int index) {
            // Same naming as the single-name overload, with the area name looked up by the
            // document's index.
            string variableName = StringTable.AutomationVarName_Tilling.FormatInvariant(this.automation.VariableName, areaNames[index]);

            this.twoDScanProjectVM.AddShapeDocument(document, variableName, new DeviceLicenseKey[] { DeviceLicenseKey.Tiling });
        }

        /// <summary>
        /// Adds all tiles except the empty ones.
        /// </summary>
        /// <param name="sender">source of event</param>
        /// <param name="e">event data</param>
        private void AddAllExcludeEmptyTileMenuItem_Click(object sender, EventArgs e) {
            if (this.twoDScanVM.IsCellEditingActive()) {
                this.twoDScanVM.EndCellEditing();
            }

            this.AddAllTiles(true);
        }

        private void ConvertToMosaicMenuItem_Click(object sender, EventArgs e) {
            // The grid is converted from the current rectangular grid, and the assignment runs
            // inside the view model's ApplyGridChange. The view model then refreshes the grid
            // display, the friendly-name data and the parameter listener.
            MosaicCellTilingGrid mosaicGrid = TilingGridHelper.ConvertToMosaic(this.automation.TilingGrid as RectangularCellTilingGrid);

            this.twoDScanVM.ApplyGridChange(() => this.automation.TilingGrid = mosaicGrid);
            this.twoDScanVM.RefreshTilingGrid();
            this.SetProjectDirty(true);
            this.twoDScanVM.TilingFrindlyNameData.Refresh();
            this.twoDScanVM.UpdateAutomationParameterListener();
        }

        private void CornerMenu_Click(object sender, EventArgs e) {
            // The clicked item's Tag, set in GenerateScanningDirectionMenuItems, becomes the
            // starting cell. The helper then recomputes the scan order matrix from the new setting
            // before undo is recorded.
            TilingAutomationObject before = (TilingAutomationObject)this.automation.Clone();
            this.cellGrid.CellScanInfo.StartingCell = (StartingCell)(sender as ContextMenuItemInfo).Tag;
            TilingGridHelper.UpdateScanningOrder(this.cellGrid);

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingMarkingDirectionChange);
            this.environment.InvalidateView(InvalidateViewLevels.Content, false);

            this.SetProjectDirty(true);
        }

        private void DirectionMenu_Click(object sender, EventArgs e) {
            TilingAutomationObject before = (TilingAutomationObject)this.automation.Clone();
            // The Tag holds a CellScanDirection, and the scan order matrix is recomputed from it
            // in the same way as for the starting corner.
            this.cellGrid.CellScanInfo.CellScanDirection = (CellScanDirection)(sender as ContextMenuItemInfo).Tag;
            TilingGridHelper.UpdateScanningOrder(this.cellGrid);

            this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingMarkingDirectionChange);
            this.environment.InvalidateView(InvalidateViewLevels.Content, false);

            this.SetProjectDirty(true);
        }
        
        private void LinearMenu_Click(object sender, EventArgs e) {
            // Acts only when the automation grid is linear. Tag 0 or 1 maps as follows. On a
            // horizontal grid the direction is Horizontal, with 0 giving lower left and 1 lower
            // right. On a vertical grid the direction is Vertical, with 0 giving upper left and 1
            // lower left.
            var linearGrid = this.automation.TilingGrid as LinearCellTilingGrid;
            if (linearGrid != null) {
                var before = (TilingAutomationObject)this.automation.Clone();
                var startCell = StartingCell.LowerLeftCorner;
                var dir = CellScanDirection.Horizontal;
                var index = (int)(sender as ContextMenuItemInfo).Tag;

                if (linearGrid.IsHorizontal) {
                    dir = CellScanDirection.Horizontal;
                    startCell = index == 0 ? StartingCell.LowerLeftCorner : StartingCell.LowerRightCorner;
                }
                else {
                    dir = CellScanDirection.Vertical;
                    startCell = index == 0 ? StartingCell.UpperLeftCorner : StartingCell.LowerLeftCorner;
                }

                this.cellGrid.CellScanInfo.StartingCell = startCell;
                this.cellGrid.CellScanInfo.CellScanDirection = dir;
                TilingGridHelper.UpdateScanningOrder(this.cellGrid);

                this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingMarkingDirectionChange);
                this.environment.InvalidateView(InvalidateViewLevels.Content, false);

                this.SetProjectDirty(true);
            }
        }

        /// <summary>
        /// The parameter automation is the old state and shadows the field, which holds the new
        /// state. The token is issued first. The editable flags are then copied from the automation
        /// object's current grid onto cellGrid, and only after that is cellGrid cloned into the
        /// automation object, so the stored new state carries those flags.
        /// </summary>
        private void CreateUndoInformation(
            TilingAutomationObject automation, string label) {
            var actToken = this.canvas.UndoRedoStack.IssueNewToken(
                this.canvas.CanvasId, label);

            // If this is a mosaic tiling grid, we need to set some property
            // flags.
            RectangularCellTilingGrid rectGrid =
                this.automation.TilingGrid as RectangularCellTilingGrid;
            if (rectGrid != null) {
                this.cellGrid.IsColumnSizeEditable =
                    rectGrid.IsColumnSizeEditable;
                this.cellGrid.IsRowSizeEditable = rectGrid.IsRowSizeEditable;
            }

            // From here on, automation.TilingGrid is a separate clone; later edits to cellGrid do
            // not reach it until the next call.
            this.automation.TilingGrid = (TilingGridBase)this.cellGrid.Clone();
            
            // The command receives the shape ID, the live automation object as the new state and
            // the snapshot as the old state. Returning the token to the stack completes the entry.
            ICommand command =
                new ScanMaster.UndoRedo.TilingObjectPropertyChangedCommand(
                this.shapeId, this.automation, automation);
            actToken.AddCommand(command);
            this.canvas.UndoRedoStack.ReturnToken(actToken);
        }
        
        /// <summary>
        /// Draws, in order, the row lines, the column lines, the cell numbers, the dashed input
        /// guide and the selection fill, so the fill lies over everything else. All sizes are the
        /// canvas's pixel settings converted to real units, so they stay the same on screen at any
        /// zoom.
        /// </summary>
        private void DrawAction(IShapeDraw graphics) {
            int nonEditableColor = this.environment.Environment.NonEditableHotspotColor;
            float hotspotSize = this.environment.DistanceToReal(
                this.environment.Environment.HotspotPixelSize);

            graphics.SetDrawingColor(this.environment.Environment.EditingShapeColor);

            IxtadorPoint leftBottomMax = TilingGridHelper.GetBottomLeft(this.cellGrid);
            IxtadorPoint rightTopMax = TilingGridHelper.GetTopRight(this.cellGrid);

            bool rowLineDrawingFlag = false;

            // draw rows
            for (int rowCount = 0; rowCount < this.cellGrid.YPositions.Count; rowCount++) {
                float yCoord = this.cellGrid.YPositions[rowCount];

                // The dragged row line is drawn green at a quarter of the hotspot size in
                // thickness. So is, while a right-click point is set, the row line found at the
                // last mouse down. Thickness is then set to a tenth for the lines that follow.
                if (this.mouseMode == Canvas2DMouseMode.MovingRow && this.mouseOnRowIndex == rowCount) {
                    // moving this line; Therefore, we'll draw a selected line
                    graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Green));
                    graphics.SetLineThickness(hotspotSize / 4);
                    graphics.DrawLine(leftBottomMax.X, yCoord, rightTopMax.X, yCoord);
                    graphics.SetLineThickness(hotspotSize / 10);
                    rowLineDrawingFlag = true;
                }
                else if (this.contextMenuPos != null && this.mouseOnRowIndex == rowCount) {
                    graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Green));
                    graphics.SetLineThickness(hotspotSize / 4);
                    graphics.DrawLine(leftBottomMax.X, yCoord, rightTopMax.X, yCoord);
                    graphics.SetLineThickness(hotspotSize / 10);
                    rowLineDrawingFlag = true;
                }
                else {
                    graphics.SetDrawingColor(this.environment.Environment.EditingShapeColor);
                    graphics.DrawLine(leftBottomMax.X, yCoord, rightTopMax.X, yCoord);
                }

                // Fixed markers sit at both ends of the first and last row lines, drawn in the
                // non-editable color.
                if (rowCount == 0 || rowCount == this.cellGrid.YPositions.Count - 1) {
                    graphics.DrawEditableHotspot(leftBottomMax.X, yCoord, hotspotSize, nonEditableColor);
                    graphics.DrawEditableHotspot(rightTopMax.X, yCoord, hotspotSize, nonEditableColor);
                }
            }

            // draw columns
            for (int index = 0; index < this.cellGrid.XPositions.Count; index++) {
                float xCoord = this.cellGrid.XPositions[index];

                // Column lines follow the same pattern, except that the green color and the thick
                // line are set here only when no row line was highlighted in this pass.
                if (this.mouseMode == Canvas2DMouseMode.MovingColumn && this.mouseOnColumnIndex == index) {
                    if (rowLineDrawingFlag == false) {
                        graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Green));
                        graphics.SetLineThickness(hotspotSize / 4);
                    }

                    graphics.DrawLine(xCoord, leftBottomMax.Y, xCoord, rightTopMax.Y);
                    graphics.SetLineThickness(hotspotSize / 10);
                }
                else if (this.contextMenuPos != null && this.mouseOnColumnIndex == index) {
                    if (rowLineDrawingFlag == false) {
                        graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Green));
                        graphics.SetLineThickness(hotspotSize / 4);
                    }

                    graphics.DrawLine(xCoord, leftBottomMax.Y, xCoord, rightTopMax.Y);
                    graphics.SetLineThickness(hotspotSize / 10);
                }
                else {
                    graphics.SetDrawingColor(this.environment.Environment.EditingShapeColor);
                    graphics.DrawLine(xCoord, leftBottomMax.Y, xCoord, rightTopMax.Y);
                }
            }

            // Draw the numbers inside the cells.
            DrawCellNumbers(graphics);
            this.DrawDataInputGuides(graphics);
            DrawMarkingHeadSelectedCellAreaFace(graphics);
        }

        private void DrawMarkingHeadSelectedCellAreaFace(IShapeDraw graph) {
            // Each selected cell number is mapped back to a row and column. The rectangle between
            // its lines is then filled green at alpha 100 of 255, so the grid stays visible
            // underneath.
            IList<int> cells = this.cellGrid.MarkingHeadSelectedFaceNumberList;

            for (int cellCounter = 0; cellCounter < cells.Count; cellCounter++) {
                int cellNumber = cells[cellCounter];

                int sectionRow = 0;
                int sectionColumn = 0;
                TilingUtil.FindRowColumnIndex(this.cellGrid, cellNumber, ref sectionRow, ref sectionColumn);

                int left = sectionColumn;
                int right = sectionColumn + 1;
                int upper = sectionRow;
                int bottom = sectionRow + 1;

                float x1 = this.cellGrid.XPositions[left];
                float x2 = this.cellGrid.XPositions[right];

                float y1 = this.cellGrid.YPositions[upper];
                float y2 = this.cellGrid.YPositions[bottom];

                int fillColor = IxtadorColor.GetIxtadorColor(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Green));

                // Draw selection highlight.
                graph.SetDrawingColor(fillColor);
                graph.FillRectangle(x1, y1, x2, y2);
            }
        }

        private void DrawCellNumbers(IShapeDraw graph) {
            // Number size is 0.8 of the hotspot size, capped at one eighth of the grid's diagonal.
            // Example: a hotspot of 5 real units gives 4, but a grid diagonal of 24 caps it at 3.
            float hotspotSize = this.environment.DistanceToReal(
                this.environment.Environment.HotspotPixelSize) * 0.8f;

            int numberOfColumns = this.cellGrid.XPositions.Count - 1;
            int numberOfRows = this.cellGrid.YPositions.Count - 1;

            // Compute minimum text size.
            IxtadorPoint leftBottomMax = TilingGridHelper.GetBottomLeft(this.cellGrid);
            IxtadorPoint rightTopMax = TilingGridHelper.GetTopRight(this.cellGrid);

            hotspotSize = Math.Min(PointUtil.Distance(rightTopMax.X, rightTopMax.Y, leftBottomMax.X, leftBottomMax.Y) / 8, hotspotSize);

            graph.SetDrawingColor(IxtadorColor.GetIxtadorColor(System.Drawing.Color.Blue));

            // Each cell's label is its entry in the scan order matrix, indexed [row][column].
            int[][] scanOrder = this.cellGrid.GetTileScanningOrder();

            // During a reorder drag the labels preview the swap. The dragged number follows the
            // anchor position, and the number of the cell under the pointer is drawn at the
            // dragged cell's center. When the pointer is outside every cell, no numbers are drawn
            // at all.
            if (this.mouseMode == Canvas2DMouseMode.ModifyTileHotspotLine) {
                HotspotInfo hit = this.GetTileAt(this.currentMousePos.X, this.currentMousePos.Y);

                if (hit != null) {
                    for (int rowCounter = 0; rowCounter < numberOfRows; rowCounter++) {
                        var py = (this.cellGrid.YPositions[rowCounter] + this.cellGrid.YPositions[rowCounter + 1]) / 2;
                        
                        for (int colCounter = 0; colCounter < numberOfColumns; colCounter++) {
                            var px = (this.cellGrid.XPositions[colCounter] + this.cellGrid.XPositions[colCounter + 1]) / 2;

                            if (this.mouseOnTileHotspot != null) {
                                // The dragged cell is drawn only at the pointer; continue skips
                                // drawing it at its own center.
                                if (this.mouseOnTileHotspot.Column == colCounter &&
                                    this.mouseOnTileHotspot.Row == rowCounter) {
                                    // the dragged number follows the mouse
                                    graph.DrawText(
                                        StringTable.Font_Arial,
                                        System.Drawing.FontStyle.Bold, this.lastMousePos.X - (hotspotSize / 2), this.lastMousePos.Y - (hotspotSize / 2), hotspotSize, 1.5f,
                                        scanOrder[rowCounter][colCounter].ToString(CultureInfo.CurrentCulture));
                                    graph.DrawCircle(this.lastMousePos.X, this.lastMousePos.Y, hotspotSize);
                                    continue;
                                }

                                if (hit.Column == colCounter && hit.Row == rowCounter) {
                                    float hitY = (this.cellGrid.YPositions[this.mouseOnTileHotspot.Row] + this.cellGrid.YPositions[this.mouseOnTileHotspot.Row + 1]) / 2;
                                    float hitX = (this.cellGrid.XPositions[this.mouseOnTileHotspot.Column] + this.cellGrid.XPositions[this.mouseOnTileHotspot.Column + 1]) / 2;

                                    graph.DrawText(
                                        StringTable.Font_Arial,
                                        System.Drawing.FontStyle.Bold, hitX - (hotspotSize / 2), hitY - (hotspotSize / 2), hotspotSize, 1.5f,
                                        scanOrder[hit.Row][hit.Column].ToString(CultureInfo.CurrentCulture));
                                    graph.DrawCircle(hitX, hitY, hotspotSize);
                                }
                                else {
                                    graph.DrawText(
                                        StringTable.Font_Arial,
                                        System.Drawing.FontStyle.Bold, px - (hotspotSize / 2), py - (hotspotSize / 2), hotspotSize, 1.5f,
                                        scanOrder[rowCounter][colCounter].ToString(CultureInfo.CurrentCulture));
                                    graph.DrawCircle(px, py, hotspotSize);
                                }
                            }
                            else {
                                graph.DrawText(
                                    StringTable.Font_Arial,
                                    System.Drawing.FontStyle.Bold, px - (hotspotSize / 2), py - (hotspotSize / 2), hotspotSize, 1.5f,
                                    scanOrder[rowCounter][colCounter].ToString(CultureInfo.CurrentCulture));
                                graph.DrawCircle(px, py, hotspotSize);
                            }
                        }
                    }
                }
            }
            else {
                // Outside a reorder drag, each number sits inside a circle at its cell center.
                for (int rowCounter = 0; rowCounter < numberOfRows; rowCounter++) {
                    var py = (this.cellGrid.YPositions[rowCounter] + this.cellGrid.YPositions[rowCounter + 1]) / 2;

                    for (int colCounter = 0; colCounter < numberOfColumns; colCounter++) {
                        var px = (this.cellGrid.XPositions[colCounter] + this.cellGrid.XPositions[colCounter + 1]) / 2;

                        graph.DrawText(
                            StringTable.Font_Arial,
                            System.Drawing.FontStyle.Bold, px - (hotspotSize / 2), py - (hotspotSize / 2), hotspotSize, 1.5f,
                            scanOrder[rowCounter][colCounter].ToString(CultureInfo.CurrentCulture));
                        graph.DrawCircle(px, py, hotspotSize);
                    }
                }
            }
        }

        /// <summary>
        /// Square test, not circular: both axis distances must be strictly below the selection
        /// distance in real units. Example: with a distance of 2, an offset of (1.9, 1.9) counts as
        /// near, while (2, 0) does not.
        /// </summary>
        private bool IsPointNearTo(float x1, float y1, float x2, float y2) {
            var pixelSize = this.environment.DistanceToReal(this.environment.Environment.SelectionPixelDistance);

            if (Math.Abs(x1 - x2) < pixelSize) {
                if (Math.Abs(y1 - y2) < pixelSize) {
                    return true;
                }
            }

            return false;
        }
        
        private bool IsPointVeryNearTo(float x1, float y1, float x2, float y2) {
            // Same square test with the same distance, used for the cell-number hotspots.
            var pixelSize = this.environment.DistanceToReal(
                this.environment.Environment.SelectionPixelDistance) * 1;

            if (Math.Abs(x1 - x2) < pixelSize) {
                if (Math.Abs(y1 - y2) < pixelSize) {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// True when the point is near any of the four bounding corners built from the bottom-left
        /// and top-right points.
        /// </summary>
        private bool IsNearGridCorner(float xPos, float yPos) {
            IxtadorPoint leftBottomMax = TilingGridHelper.GetBottomLeft(this.cellGrid);
            IxtadorPoint rightTopMax = TilingGridHelper.GetTopRight(this.cellGrid);
            float x = rightTopMax.X;
            float y = rightTopMax.Y;

            if (this.IsPointNearTo(xPos, yPos, leftBottomMax.X, leftBottomMax.Y)) {
                return true;
            }

            if (this.IsPointNearTo(xPos, yPos, x, leftBottomMax.Y)) {
                return true;
            }

            if (this.IsPointNearTo(xPos, yPos, x, y)) {
                return true;
            }

            if (this.IsPointNearTo(xPos, yPos, leftBottomMax.X, y)) {
                return true;
            }

            return false;
        }
        
        private HotspotInfo GetTileHotspotAt(float x, float y) {
            // Hotspots are the cell centers, the same points where DrawCellNumbers puts the
            // numbers; mosaic grids have none. The first center within reach, in row-then-column
            // order, wins. It is stored in mouseOnTileHotspot as well as returned. The field is
            // reset first, so a miss also clears it.
            this.mouseOnTileHotspot = null;

            if (!this.IsMosaicGrid) {
                for (int rowIndex = 0; rowIndex < this.cellGrid.YPositions.Count - 1; rowIndex++) {
                    float py = (this.cellGrid.YPositions[rowIndex] + this.cellGrid.YPositions[rowIndex + 1]) / 2;

                    for (int colIndex = 0; colIndex < this.cellGrid.XPositions.Count - 1; colIndex++) {
                        float px = (this.cellGrid.XPositions[colIndex] + this.cellGrid.XPositions[colIndex + 1]) / 2;

                        if (this.IsPointVeryNearTo(x, y, px, py)) {
                            this.mouseOnTileHotspot = new HotspotInfo(colIndex, rowIndex);
                            return this.mouseOnTileHotspot;
                        }
                    }
                }
            }

            return null;
        }

        private int FindRowIndexOfRow(float x, float y) {
            // Returns the YPositions index of the first line closer to y than half the hotspot
            // size, or -1. x must lie within the grid's horizontal span, widened by a full hotspot
            // size on each side. Rows rejected by IsRowEditable always give -1. Example: a hotspot
            // size of 4 gives a tolerance of 2, so y = 9.5 picks a line at 10 and y = 12 does not.
            int index = -1;

            if (this.IsRowEditable()) {
                float tolerance = this.environment.DistanceToReal(this.environment.Environment.HotspotPixelSize) / 2;
                float margin = 2 * tolerance;
                IxtadorPoint leftBottomMax = TilingGridHelper.GetBottomLeft(this.cellGrid);
                IxtadorPoint rightTopMax = TilingGridHelper.GetTopRight(this.cellGrid);

                if (x > leftBottomMax.X - margin) {
                    if (x < rightTopMax.X + margin) {
                        for (int i = 0; i < this.cellGrid.YPositions.Count; i++) {
                            if (Math.Abs(y - this.cellGrid.YPositions[i]) < tolerance) {
                                index = i;
                                break;
                            }
                        }
                    }
                }
            }

            return index;
        }

        private HotspotInfo GetTileAt(float x, float y) {
            // Finds the half-open interval from YPositions[i-1] up to YPositions[i] that holds y,
            // and likewise for x, assuming ascending positions. A point on the last line or
            // outside the grid gives null. Example: YPositions [0, 10, 20] give row 0 for y = 0,
            // row 1 for y = 15 and no row for y = 20.
            int row = -1;
            int column = -1;

            if (y >= this.cellGrid.YPositions[0]) {
                for (int i = 1; i < this.cellGrid.YPositions.Count; i++) {
                    if (y < this.cellGrid.YPositions[i]) {
                        row = i - 1;
                        break;
                    }
                }
            }

            if (x >= this.cellGrid.XPositions[0]) {
                for (int i = 1; i < this.cellGrid.XPositions.Count; i++) {
                    if (x < this.cellGrid.XPositions[i]) {
                        column = i - 1;
                        break;
                    }
                }
            }

            if (column == -1 || row == -1) {
                return null;
            }

            return new HotspotInfo(column, row);
        }

        private int FindColumnIndexOfColumn(float x, float y) {
            // Mirror of FindRowIndexOfRow for vertical lines: x is compared with XPositions, and y
            // must lie within the widened vertical span.
            int index = -1;

            if (this.IsColumnEditable()) {
                float tolerance = this.environment.DistanceToReal(this.environment.Environment.HotspotPixelSize) / 2;
                float margin = 2 * tolerance;
                IxtadorPoint leftBottomMax = TilingGridHelper.GetBottomLeft(this.cellGrid);
                IxtadorPoint rightTopMax = TilingGridHelper.GetTopRight(this.cellGrid);

                if (y > leftBottomMax.Y - margin) {
                    if (y < rightTopMax.Y + margin) {
                        for (int i = 0; i < this.cellGrid.XPositions.Count; i++) {
                            if (Math.Abs(x - this.cellGrid.XPositions[i]) < tolerance) {
                                index = i;
                                break;
                            }
                        }
                    }
                }
            }

            return index;
        }
        
        private float GetScanAreaRowBoundary(out float rowHeigth) {
            float yCoord = 0.0f;
            float height = 0.0f;

            if (this.mouseOnRowIndex == 0) {
                yCoord = this.cellGrid.YPositions[0];
                height = yCoord - this.currentMousePos.Y;
            }
            else if (this.mouseOnRowIndex > 0) {
                yCoord = this.cellGrid.YPositions[this.mouseOnRowIndex - 1];
                height = this.currentMousePos.Y - yCoord;
            }

            rowHeigth = height;
            return yCoord;
        }

        private float GetScanAreaColumnBoundary(out float columnWidth) {
            // Same rule along x for the column being moved, with the width returned in
            // columnWidth.
            float xCoord = 0.0f;
            float width = 0.0f;

            if (this.mouseOnColumnIndex == 0) {
                xCoord = this.cellGrid.XPositions[0];
                width = xCoord - this.currentMousePos.X;
            }
            else if (this.mouseOnColumnIndex > 0) {
                xCoord = this.cellGrid.XPositions[this.mouseOnColumnIndex - 1];
                width = this.currentMousePos.X - xCoord;
            }

            columnWidth = width;
            return xCoord;
        }

        private void CreateDataEntryBoxes() {
            // Both boxes are 80 pixels wide, show three decimals, accept values within plus or
            // minus the canvas's on-screen maximum, and start hidden. Each names the other as the
            // control to focus on leave, so focus alternates between them. Only positionBox gets
            // the Tab key handler.
            this.sizeBox = new NumericTextBox();
            this.sizeBox.Width = 80;
            this.sizeBox.TextFormat = "f3";
            this.sizeBox.BorderStyle = BorderStyle.FixedSingle;
            this.sizeBox.MinimumAllowed = -this.environment.Environment.OnscreenValueBoxesMaxValue;
            this.sizeBox.MaximumAllowed = this.environment.Environment.OnscreenValueBoxesMaxValue;
            this.sizeBox.ValueEnteringFinished += new CancelEventHandler(sizeBox_ValueEnteringFinished);
            this.sizeBox.ValueEnteringCanceled += new EventHandler(sizeBox_ValueEnteringCanceled);
            this.environment.AddController(this.sizeBox);
            this.sizeBox.Visible = false;

            this.positionBox = new NumericTextBox();
            this.positionBox.Width = 80;
            this.positionBox.TextFormat = "f3";
            this.positionBox.MinimumAllowed = -this.environment.Environment.OnscreenValueBoxesMaxValue;
            this.positionBox.MaximumAllowed = this.environment.Environment.OnscreenValueBoxesMaxValue;
            this.positionBox.BorderStyle = BorderStyle.FixedSingle;
            this.positionBox.TextBoxValue = 0.40f;
            this.positionBox.ControlToFocusOnLeave = this.sizeBox;
            this.sizeBox.ControlToFocusOnLeave = this.positionBox;
            this.positionBox.ValueEnteringFinished += new CancelEventHandler(positionBox_ValueEnteringFinished);
            this.positionBox.ValueEnteringCanceled += new EventHandler(positionBox_ValueEnteringCanceled);
            this.positionBox.KeyDown += new KeyEventHandler(positionBox_KeyDown);
            this.environment.AddController(this.positionBox);
            this.positionBox.Visible = false;
        }

        /// <summary>
        /// Places the data entry boxes next to the mouse and fills in the current values.
        /// </summary>
        private void PositionDataEntryBoxes() {
            float offset = this.environment.Environment.HotspotPixelSize;

            // positionBox is placed half its own height to the right of and below the pointer's
            // pixel position.
            System.Drawing.Point positionLocation = this.environment.ToPixel(this.currentMousePos.X, this.currentMousePos.Y).ToPoint();
            positionLocation.X = positionLocation.X + (int)(this.positionBox.Height * 0.5);
            positionLocation.Y = positionLocation.Y + (int)(this.positionBox.Height * 0.5);
            this.positionBox.Location = positionLocation;

            float size = 0.0f;
            System.Drawing.Point sizeLocation;

            if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                this.positionBox.TextBoxValue = this.cellGrid.YPositions[this.mouseOnRowIndex];
                float yPosition = this.GetScanAreaRowBoundary(out size);
                this.sizeBox.TextBoxValue = size;

                float middle = yPosition + size / 2;
                if (this.mouseOnRowIndex == 0) {
                    middle = yPosition - size / 2;
                }

                sizeLocation = this.environment.ToPixel(this.currentMousePos.X + offset, middle).ToPoint();
                sizeLocation.X = sizeLocation.X - this.positionBox.Width / 2;
                this.sizeBox.Location = sizeLocation;
                return;
            }

            // In a column move the same values and placement are taken along x, using
            // GetScanAreaColumnBoundary.
            if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                this.positionBox.TextBoxValue = this.cellGrid.XPositions[this.mouseOnColumnIndex];
                float xPosition = this.GetScanAreaColumnBoundary(out size);
                this.sizeBox.TextBoxValue = size;

                float middle = xPosition + size / 2;
                if (this.mouseOnColumnIndex == 0) {
                    middle = xPosition - size / 2;
                }

                sizeLocation = this.environment.ToPixel(middle, this.currentMousePos.Y + offset).ToPoint();
                sizeLocation.Y = sizeLocation.Y - this.positionBox.Height / 2;
                this.sizeBox.Location = sizeLocation;
            }
        }

        /// <summary>
        /// Shows the data entry boxes while a row or column is moved and hides them otherwise.
        /// </summary>
        private void UpdateDataEntryBoxesVisibility() {
            if (this.mouseMode == Canvas2DMouseMode.MovingRow || this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                if (!this.positionBox.Visible) {
                    this.positionBox.Visible = true;
                    this.sizeBox.Visible = true;
                }
            }
            else {
                this.positionBox.Visible = false;
                this.sizeBox.Visible = false;
            }
        }

        /// <summary>
        /// Handles the ValueEnteringCanceled event of the positionBox control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void positionBox_ValueEnteringCanceled(object sender, EventArgs e) {
            this.UpdateDataEntryBoxesVisibility();
        }

        /// <summary>
        /// Switches the focus between the data entry boxes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void positionBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Tab) {
                if (this.sizeBox.Focused) {
                    this.positionBox.Focus();
                }

                if (this.positionBox.Focused) {
                    this.sizeBox.Focus();
                }
            }
        }

        /// <summary>
        /// Handles the ValueEnteringCanceled event of the sizeBox control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void sizeBox_ValueEnteringCanceled(object sender, EventArgs e) {
            this.UpdateDataEntryBoxesVisibility();
        }

        /// <summary>
        /// Handles the ValueEnteringFinished event of the sizeBox control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void sizeBox_ValueEnteringFinished(object sender, CancelEventArgs e) {
            var value = this.sizeBox.TextBoxValue;
            // The typed value sets the span next to the dragged line through the helper, undo is
            // recorded, and the move ends. Outside a row or column move nothing is changed, but
            // the mode still resets and the boxes hide.
            TilingAutomationObject before = (TilingAutomationObject) this.automation.Clone();

            if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                TilingGridHelper.SetColumnWidth(this.cellGrid, this.mouseOnColumnIndex, value);
                this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridRowHeightChange);
            }
            else if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                TilingGridHelper.SetRowHeight(this.cellGrid, this.mouseOnRowIndex, value);
                this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridColumnWidthChange);
            }

            this.mouseMode = Canvas2DMouseMode.None;
            this.UpdateDataEntryBoxesVisibility();

            this.environment.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
        }
        
        /// <summary>
        /// Handles the ValueEnteringFinished event of the positionBox control.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void positionBox_ValueEnteringFinished(object sender, CancelEventArgs e) {
            var value = this.positionBox.TextBoxValue;
            // The typed value becomes the absolute coordinate of the dragged line; the rest
            // follows the size box handler.
            TilingAutomationObject before = (TilingAutomationObject) this.automation.Clone();

            if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                TilingGridHelper.SetColumnPosition(this.cellGrid, this.mouseOnColumnIndex, value);
                this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridRowHeightChange);
            }
            else if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                TilingGridHelper.SetRowPosition(this.cellGrid, this.mouseOnRowIndex, value);
                this.CreateUndoInformation(before, UndoRedoStrings.UndoRedoToken_TillingGridColumnWidthChange);
            }

            this.mouseMode = Canvas2DMouseMode.None;
            this.UpdateDataEntryBoxesVisibility();

            this.environment.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            this.environment.InvalidateView(InvalidateViewLevels.Content, false);
        }

        private void DrawDataInputGuides(IShapeDraw graphics) {
            float size;

            graphics.EnableDashMode();
            graphics.SetDrawingColor(this.environment.Environment.ActionGuidesAndTextColor);
            float onePixelSize = this.environment.Environment.HotspotPixelSize;

            if (this.mouseMode == Canvas2DMouseMode.MovingRow) {
                // mouse near the top or bottom boudary?
                float yPosition = this.GetScanAreaRowBoundary(out size);
                float yPosition2 = yPosition + size;

                if (this.mouseOnRowIndex == 0) {
                    yPosition2 = yPosition - size;
                }

                // Draw the delta area.
                float xPos = this.currentMousePos.X;
                graphics.DrawLine(xPos, yPosition, xPos + onePixelSize, yPosition);
                graphics.DrawLine(xPos, yPosition2, xPos + onePixelSize, yPosition2);
                graphics.DrawLine(xPos + onePixelSize, yPosition, xPos + onePixelSize, yPosition2);
            }
            else if (this.mouseMode == Canvas2DMouseMode.MovingColumn) {
                // mouse near the left or right boudary?
                float xPosition = this.GetScanAreaColumnBoundary(out size);
                float xPosition2 = xPosition + size;
                if (this.mouseOnColumnIndex == 0) {
                    xPosition2 = xPosition - size;
                }
                // Draw the delta area.
                float yPos = this.currentMousePos.Y;
                graphics.DrawLine(xPosition, yPos, xPosition, yPos + onePixelSize);
                graphics.DrawLine(xPosition2, yPos, xPosition2, yPos + onePixelSize);
                graphics.DrawLine(xPosition, yPos + onePixelSize, xPosition2, yPos + onePixelSize);
            }

            graphics.DisableDashMode();
        }

        /// <summary>
        /// Sets the project dirty.
        /// </summary>
        /// <param name="gotoOutlineView">if set to <c>true</c> the outline view is shown.</param>
        private void SetProjectDirty(bool gotoOutlineView = false) {
            // Marks the editor dirty and refreshes the automation parameter listener. With true it
            // also switches to the outline view, passing true on to GotoOutlineModeView.
            this.twoDScanProjectVM.ProjectEditorDirty = true;
            this.twoDScanVM.UpdateAutomationParameterListener();

            if (gotoOutlineView) {
                this.twoDScanVM.GotoOutlineModeView(true);
            }
        }
        
        private bool IsMosaicGrid {
            get {
                // Mosaic grids turn off the cell-number hotspots in GetTileHotspotAt.
                return this.automation.TilingGrid.TilingGridType == TilingGridType.MosaicCellTilingGrid;
            }
        }
        
        private bool IsRowEditable() {
            // Row lines can be dragged only on synchronized grids whose rows are size-editable. A
            // linear grid additionally needs a vertical cell arrangement, while rectangular and
            // all other grid types pass.
            var grid = this.automation.TilingGrid as RectangularCellTilingGrid;

            if (grid.IsSynchronizedWithScanImages) {
                if (grid.IsRowSizeEditable) {
                    if (this.automation.TilingGrid.TilingGridType == TilingGridType.RectangularCellTilingGrid) {
                        return true;
                    }
                    else if (this.automation.TilingGrid.TilingGridType == TilingGridType.LinearCellTilingGrid) {
                        return this.automation.TilingGrid.CellGridInfo.CellArrangeMode == CellArrangeMode.Vertical;
                    }
                    else {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsColumnEditable() {
            // Column lines follow the same rule, except that a linear grid needs a horizontal cell
            // arrangement.
            var grid = this.automation.TilingGrid as RectangularCellTilingGrid;

            if (grid.IsSynchronizedWithScanImages) {
                if (grid.IsColumnSizeEditable) {
                    if (this.automation.TilingGrid.TilingGridType == TilingGridType.RectangularCellTilingGrid) {
                        return true;
                    }
                    else if (this.automation.TilingGrid.TilingGridType == TilingGridType.LinearCellTilingGrid) {
                        return this.automation.TilingGrid.CellGridInfo.CellArrangeMode == CellArrangeMode.Horizontal;
                    }
                    else {
                        return true;
                    }
                }
            }

            return false;
        }
        
        private bool IsMouseHit(IxtadorPoint point) {
            // Decides whether MouseDown and MouseMove treat the pointer as over the grid. With no
            // selection or a multi selection, any point counts; with a single selection, only
            // points inside a cell count. A grid that is not rectangular, or a null point, never
            // counts.
            bool retVal = false;
            RectangularCellTilingGrid grid = this.twoDScanVM.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid;

            if (grid != null) {
                CellSelectionMode cellSelectionMode = grid.MarkingHeadSelectionMode;

                if (point != null) {
                    if (cellSelectionMode == CellSelectionMode.None || cellSelectionMode == CellSelectionMode.Multi) {
                        retVal = true;
                    }
                    else if (this.GetTileAt(point.X, point.Y) != null) {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        void IDisposable.Dispose() {
            // Explicit implementation, so callers reach it through an IDisposable reference;
            // finalization is suppressed after the boxes are released.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing) {
            // Both numeric boxes are disposed only on the first call made with disposing set to
            // true.
            if (!this.disposed) {
                if (disposing) {
                    if (this.sizeBox != null) {
                        this.sizeBox.Dispose();
                    }

                    if (this.positionBox != null) {
                        this.positionBox.Dispose();
                    }
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// The column and row of a tile.
        /// </summary>
        private class HotspotInfo {
            private int column;

            private int row;

            /// <summary>
            /// Immutable column and row pair used for tiles and number hotspots; the constructor
            /// takes the column first.
            /// </summary>
            public HotspotInfo(int column, int row) {
                this.column = column;
                this.row = row;
            }

            public int Column {
                get {
                    return this.column;
                }
            }

            public int Row {
                get {
                    return this.row;
                }
            }
        }
    }
}
