namespace WelveVex.Extension.SMAPI.Controls
{
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A .NET Windows Forms user control that displays a SHP file like AutoCAD.
    /// </summary>
    public class CanvasControl : UserControl
    {
        /// <summary>
        /// 文件依托的文档.
        /// </summary>
        private ShapeDocument document;

        /// <summary>
        /// 绘制尺子.
        /// </summary>
        private RulerControl controlRuler;

        /// <summary>
        /// 选择的图形.
        /// </summary>
        private List<ScanShape> selectedShapes;

        /// <summary>
        /// Shape Viewer的更新状态.
        /// </summary>
        private ViewerUpdateState shapeViewerCursorState;

        /// <summary>
        /// Whether the control runs outside of the Visual Studio designer.
        /// </summary>
        private bool isRunTime;

        /// <summary>
        /// The tree explorer that mirrors the document.
        /// </summary>
        private TreeExplorer treeExp;

        /// <summary>
        /// The maximum pixel distance for shape selection.
        /// </summary>
        private float maxPixelDist4SelectShapes;

        /// <summary>
        /// 绘制图形对象.
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// 坐标转换PixelCoordinateHelper.
        /// </summary>
        private PixelCoordinateHelper pch;

        /// <summary>
        /// The mouse zoom scrolling factor.
        /// </summary>
        private float mouseZoomScrollingFactor;

        /// <summary>
        /// The maximum zoom factor.
        /// </summary>
        private float maxZoomFactor;

        /// <summary>
        /// The minimum zoom factor.
        /// </summary>
        private float minZoomFactor;

        /// <summary>
        /// The action that currently handles the mouse and keyboard input.
        /// </summary>
        private ShapeViewerAction currentAction;

        /// <summary>
        /// The shape selection action.
        /// </summary>
        private SelectShapesAction selectShapesAction;

        /// <summary>
        /// 矢量图选择 <see cref="T:WelveVex.ScanDevice.ScanLayer"/>图层.
        /// </summary>
        private ScanLayer selectedLayer;

        /// <summary>
        /// 指针光标.
        /// </summary>
        private Cursor cursor;

        /// <summary>
        /// 绘制图形 <see cref="JumpViewer"/>.
        /// </summary>
        private JumpViewer jumpViewer;

        /// <summary>
        /// 绘制图形 <see cref="AnchorViewer"/>锚点.
        /// </summary>
        private AnchorViewer anchorViewer;

        /// <summary>
        /// 是否禁用图形选中.
        /// </summary>
        private bool disableShapeSelection;

        /// <summary>
        /// The hide context menu.
        /// </summary>
        private bool hideContextMenu;

        /// <summary>
        /// The designer components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasControl"/> class. Default constructor
        /// of the <see cref="CanvasControl"/>.
        /// </summary>
        public CanvasControl()
        {
            // Zoom limits and the scroll factor must be set before anything can trigger zooming.
            // ZoomIn, ZoomOut and the wheel multiply or divide by 1.25 and clamp to 0.01 to 100.
            float mouseZoomScrollingFactor = 1.25F;
            this.mouseZoomScrollingFactor = mouseZoomScrollingFactor;
            float maxZoomFactor = 100.0F;
            this.maxZoomFactor = maxZoomFactor;
            this.minZoomFactor = 0.01F;

            // InitializeComponent wires the Load, Resize, mouse and key handlers. The fields those
            // handlers use are created right below, before any of these events can fire.
            this.InitializeComponent();

            // Apply mouse zoom-in and zoom-out.
            this.MouseWheel += new MouseEventHandler(this.CanvasControl_MouseWheel);

            // Setup the zoom and pan module.
            this.pch = new PixelCoordinateHelper();

            // Setup jump viewer.
            this.jumpViewer = new JumpViewer(this);

            // Setup anchor viewer.
            this.anchorViewer = new AnchorViewer(this);
            // The anchor viewer starts disabled for this feature and empty, so nothing is drawn
            // for it until it is configured.
            this.anchorViewer.EnableFiberMoPA = false;
            this.anchorViewer.Clear();

            // Setup a empty Shape Document.
            this.selectedShapes = new List<ScanShape>();
            // Assigning through the property, not the field, guarantees at least one layer exists
            // and selects it.
            this.Document = new ShapeDocument();
            // The selection hit tolerance is 4 pixels, a screen distance that stays the same at
            // any zoom level.
            this.maxPixelDist4SelectShapes = 4.0F;
            this.ViewerCursor = ViewerCursors.GetCursor(ViewerCursorType.Default);

            // Setup the rulers.
            this.SetupRuler();

            // Axis and jump display start off. The ShowJumps setter also resets the jump viewer
            // and repaints.
            this.ShowAxis = false;
            this.ShowJumps = false;

            // Do not run the following code when using Visual Studio visual component designer.
            string processName = Process.GetCurrentProcess().ProcessName;
            string strTest = "devenv";
            if (string.Compare(processName, strTest, StringComparison.OrdinalIgnoreCase) != 0)
            {
                string exeName = Process.GetCurrentProcess().ProcessName;
                if (string.Compare(exeName, "EditorHost.vshost", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    this.isRunTime = true;
                }
            }

            // Only setup the selection action when this component is being used.
            if (this.isRunTime)
            {
                // Document.Layers[0] always exists here, because the Document setter adds a layer
                // to an empty document.
                this.SelectedLayer = this.document.Layers[0];

                // Setup the selection action for the shape viewer.
                this.selectShapesAction = new SelectShapesAction();
                // The selection action is created once and reused. ResetAction returns to it after
                // every other action completes.
                this.selectShapesAction.Attach(this);
                this.selectShapesAction.Completed += new EventHandler<EventArgs>(this.OnShapesSelectionCompleted);

                // Makes the selection action current and the cursor the default. The
                // DisableShapeSelection setter then runs ResetAction again under the final flag
                // value.
                this.ResetAction();
                this.DisableShapeSelection = false;
            }
        }

        /// <summary>
        /// Occurs when at least one shape has been deleted from the library.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesDeleted;

        /// <summary>
        /// Occurs when at least a shape has been seleted.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesSelected;

        /// <summary>
        /// Occurs when a new shape has been added.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesAdded;

        /// <summary>
        /// Occurs when a context menu is requested.
        /// </summary>
        public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;

        /// <summary>
        /// 图形属性改变事件.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapePropertyChanged;

        /// <summary>
        /// 设置图形选中状态.
        /// </summary>
        public bool DisableShapeSelection
        {
            get
            {
                return this.disableShapeSelection;
            }

            set
            {
                // Changing this flag always resets the current action, so a temporary action in
                // progress is dropped without being cancelled.
                this.disableShapeSelection = value;

                this.ResetAction();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show context menu.
        /// </summary>
        public bool HideContextMenu
        {
            get
            {
                return hideContextMenu;
            }

            set
            {
                hideContextMenu = value;
            }
        }

        /// <summary>
        /// Gets or sets the pending update state of the shape viewer.
        /// </summary>
        private ViewerUpdateState ShapeViewerCursorState
        {
            get
            {
                return this.shapeViewerCursorState;
            }

            set
            {
                this.shapeViewerCursorState = value;
            }
        }

        /// <summary>
        /// Gets or sets the document that is being rendered on the screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ShapeDocument Document
        {
            get
            {
                return this.document;
            }

            set
            {
                // A null document is ignored and the previous document stays in place.
                if (value != null)
                {
                    // This document is the driver for rendering the graphics.
                    this.pch.Document = value;

                    // Assign the document object.
                    this.document = value;

                    if (this.treeExp != null)
                    {
                        // The tree explorer reloads only when one is attached. It is null unless
                        // assigned elsewhere.
                        this.treeExp.LoadDocument(this.document);
                    }

                    // Add the default layer first.
                    if (this.document.Layers.Count == 0)
                    {
                        // Every document handled by this control holds at least one layer, so code
                        // can rely on Layers[0].
                        this.document.Layers.Add(new ScanLayer());
                    }

                    // Select the 1st layer as the default one for marking operations.
                    this.SelectedLayer = this.document.Layers[0];

                    // Refresh the shape viewer window.
                    this.ClearSelectedShapes();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the invisible grid on both horizontal and vertical axis.
        /// </summary>
        public float GridSpace
        {
            get
            {
                return this.pch.GridSpace;
            }

            set
            {
                this.pch.GridSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper boundary of the grid in the horizontal axis (X axis).
        /// </summary>
        public float GridUpperBoundaryX
        {
            get
            {
                return this.pch.GridUpperBoundary.X;
            }

            set
            {
                this.pch.GridUpperBoundary.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper boundary of the grid in the vertical axis (Y axis).
        /// </summary>
        public float GridUpperBoundaryY
        {
            get
            {
                return this.pch.GridUpperBoundary.Y;
            }

            set
            {
                this.pch.GridUpperBoundary.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower boundary of the grid in the horizontal axis (X axis).
        /// </summary>
        public float GridLowerBoundaryX
        {
            get
            {
                return this.pch.GridLowerBoundary.X;
            }

            set
            {
                this.pch.GridLowerBoundary.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower boundary of the grid in the vertical axis (Y axis).
        /// </summary>
        public float GridLowerBoundaryY
        {
            get
            {
                return this.pch.GridLowerBoundary.Y;
            }

            set
            {
                this.pch.GridLowerBoundary.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the cursor that the viewer shows.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Cursor ViewerCursor
        {
            get
            {
                return this.cursor;
            }

            set
            {
                this.cursor = value;
            }
        }

        /// <summary>
        /// Gets the x coordinate of the view origin.
        /// </summary>
        public float ViewOriginX
        {
            get
            {
                return this.pch.ViewOriginX;
            }
        }

        /// <summary>
        /// Gets the y coordinate of the view origin.
        /// </summary>
        public float ViewOriginY
        {
            get
            {
                return this.pch.ViewOriginY;
            }
        }

        /// <summary>
        /// Gets the zoom factor.
        /// </summary>
        public float ZoomFactor
        {
            get
            {
                return this.pch.ZoomFactor;
            }
        }

        /// <summary>
        /// Gets the maximum pixel distance for shape selection.
        /// </summary>
        internal float MaxPixelDist4SelectShapes
        {
            get
            {
                return this.maxPixelDist4SelectShapes;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the axis.
        /// </summary>
        public bool ShowAxis
        {
            get
            {
                return this.pch.ShowAxis;
            }

            set
            {
                this.pch.ShowAxis = value;
            }
        }

        /// <summary>
        /// Gets or sets the axis color.
        /// </summary>
        public Color AxisColor
        {
            get
            {
                return this.pch.AxisColor;
            }

            set
            {
                this.pch.AxisColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the canvas background color.
        /// </summary>
        public Color CanvasBackgroundColor
        {
            get
            {
                return this.pch.CanvasBackgroundColor;
            }

            set
            {
                this.pch.CanvasBackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the grid color.
        /// </summary>
        public Color GridColor
        {
            get
            {
                return this.pch.GridColor;
            }

            set
            {
                this.pch.GridColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the ruler.
        /// </summary>
        public bool ShowRuler
        {
            get
            {
                return this.controlRuler.ShowHorizontalRuler;
            }

            set
            {
                this.controlRuler.ShowHorizontalRuler = value;
                this.controlRuler.ShowVerticalRuler = value;
            }
        }

        /// <summary>
        /// Gets or sets the ruler color.
        /// </summary>
        public Color RulerColor
        {
            get
            {
                return this.controlRuler.Pen.Color;
            }

            set
            {
                this.controlRuler.Pen.Color = value;
            }
        }

        /// <summary>
        /// Gets or sets the scan layer that is selected for shape creation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ScanLayer SelectedLayer
        {
            get
            {
                return this.selectedLayer;
            }

            set
            {
                this.selectedLayer = value;
            }
        }

        /// <summary>
        /// Gets all shapes that are currently selected in the document, if any.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ReadOnlyCollection<ScanShape> SelectedShapes
        {
            get
            {
                // Returns a snapshot copy. Later selection changes do not alter the returned
                // collection, and callers cannot modify the internal list.
                return new List<ScanShape>(this.selectedShapes).AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the running trial.
        /// </summary>
        public bool ShowJumps
        {
            get
            {
                return this.jumpViewer.ShowJumps;
            }

            set
            {
                this.jumpViewer.ShowJumps = value;

                // Reinitialize the viewers.
                this.jumpViewer.Reset();
                // Invalidate(true) also repaints child controls, such as the ruler.
                this.InvalidatePenPath();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show the marking direction.
        /// </summary>
        public bool ShowMarkingDirection
        {
            get
            {
                return this.jumpViewer.ShowMarkingDirection;
            }

            set
            {
                this.jumpViewer.ShowMarkingDirection = value;
                this.InvalidatePenPath();
            }
        }

        /// <summary>
        /// Gets or sets the shape selection color.
        /// </summary>
        public Color ShapeSelectionColor
        {
            get
            {
                return this.pch.ShapeSelectionColor;
            }

            set
            {
                this.pch.ShapeSelectionColor = value;
            }
        }

        /// <summary>
        /// Invalidate the pen path.
        /// </summary>
        private void InvalidatePenPath()
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Checks the state of the shape viewer.
        /// </summary>
        private void CheckShapeViewerState()
        {
            // Repaints only if some update state has been marked since the last check, then clears
            // all flags. Several marks between checks lead to a single repaint.
            if (this.ShapeViewerCursorState != ViewerUpdateState.None)
            {
                this.InvalidatePenPath();
                this.ShapeViewerCursorState = ViewerUpdateState.None;
            }
        }

        /// <summary>
        /// 设置标尺初始状态.
        /// </summary>
        private void SetupRuler()
        {
            this.controlRuler = new RulerControl(this);
            // Ruler pen color comes from the color value 0 via PixelCoordinateHelper.ToColor.
            this.controlRuler.Pen.Color = PixelCoordinateHelper.ToColor(0);
            // A ruler size change marks the Ruler state before recomputing the layout. The actual
            // repaint waits for the next CheckShapeViewerState call.
            this.controlRuler.RulerSizeChanged += new EventHandler(this.OnRulerSizeChanged);
            this.UpdateRulerLocation();
        }

        /// <summary>
        /// Called when [ruler size changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRulerSizeChanged(object sender, EventArgs e)
        {
            this.MarkViewerState(ViewerUpdateState.Ruler);

            this.UpdateRulerLocation();
        }

        /// <summary>
        /// 更新标尺.
        /// </summary>
        private void UpdateRulerLocation()
        {
            if (this != null)
            {
                int width = this.Width;
                int height = this.Height;

                Point location_ = default(Point);

                // The vertical ruler takes RulerSize pixels from the left, so the drawing area
                // shifts right by that amount. The horizontal ruler takes the same from the
                // height.
                if (this.controlRuler.ShowVerticalRuler == true)
                {
                    width = width - this.controlRuler.RulerSize;
                    location_.X = this.controlRuler.RulerSize;
                }

                if (this.controlRuler.ShowHorizontalRuler == true)
                {
                    height = height - this.controlRuler.RulerSize;
                }
            }
        }

        /// <summary>
        /// The convert shape document to unit.
        /// </summary>
        /// <param name="previousUnit">The previous distance unit.</param>
        /// <param name="currentUnit">The current distance unit.</param>
        private void ConvertShapeUnits(DistanceUnit previousUnit, DistanceUnit currentUnit)
        {
            // Equal units mean a factor of 1, so the rescale is skipped.
            if (previousUnit != currentUnit)
            {
                // The factor is the size of one previous unit expressed in the new unit. If the
                // converter returns 10 for 1.0, every coordinate is multiplied by 10.
                float num = DistanceUnitConverter.Convert(previousUnit, currentUnit, 1.0F);

                IList<ScanLayer> layers = this.document.Layers;

                for (int i = 0; i < layers.Count; i++)
                {
                    ScanLayer scanLayer = layers[i];

                    for (int j = 0; j < scanLayer.Shapes.Count; j += 1)
                    {
                        // ScaleShape may return a new object. It replaces the original in the
                        // layer at the same index, which keeps the marking order.
                        ScanShape scanShape = ShapeHelper.ScaleShape(scanLayer.Shapes[j], num);

                        // A null result from ScaleShape leaves the original shape unscaled in
                        // place.
                        if (scanShape != null)
                        {
                            scanLayer.Shapes[j] = scanShape;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a pending update state to the viewer.
        /// </summary>
        /// <param name="state">The update state.</param>
        internal void MarkViewerState(ViewerUpdateState state)
        {
            // States are combined with bitwise OR, so ViewerUpdateState is treated as a flags
            // value and pending updates accumulate.
            this.ShapeViewerCursorState = this.ShapeViewerCursorState | state;
        }

        /// <summary>
        /// Refreshes the viewer.
        /// </summary>
        /// <param name="state">The update state to show.</param>
        /// <param name="refresh">The <see cref="bool" /> to refresh the graphics.</param>
        internal void RefreshViewer(ViewerUpdateState state, bool refresh)
        {
            // Unlike MarkViewerState, this overwrites any pending states with the given one.
            this.shapeViewerCursorState = state;

            // With refresh true, the control repaints right away and the state is left set.
            // Otherwise the control repaints only if the state is not None, and then clears it.
            if (refresh)
            {
                this.InvalidatePenPath();
            }
            else
            {
                this.CheckShapeViewerState();
            }
        }

        /// <summary>
        /// 重置选择的图形.
        /// </summary>
        /// <param name="selectAction">The selection action.</param>
        private void ToggleSelection(SelectShapesAction selectAction)
        {
            // With Shift held, every hit shape flips its membership: unselected shapes are added
            // and selected ones removed. A shape listed twice in the hit list flips twice and ends
            // where it started.
            if ((Control.ModifierKeys & Keys.Shift) > Keys.None)
            {
                foreach (ScanShape shape in selectAction.SelectedShapes)
                {
                    int selectIndex = this.selectedShapes.IndexOf(shape);
                    if (selectIndex < 0)
                    {
                        this.selectedShapes.Add(shape);
                    }
                    else
                    {
                        this.selectedShapes.RemoveAt(selectIndex);
                    }
                }
            }
            else
            {
                // Without Shift, the hit shapes replace the whole selection.
                this.selectedShapes.Clear();
                this.selectedShapes.AddRange(selectAction.SelectedShapes);
            }
        }

        /// <summary>
        /// Checks whether any of the shapes is already selected.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <returns>Success or not.</returns>
        private bool ContainsSelectedShape(IList<ScanShape> shapes)
        {
            bool flag = false;

            for (int i = 0; i < shapes.Count; i = i + 1)
            {
                if (this.IsShapeSelected(shapes[i]))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Checks whether the shape is selected.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>Success or not.</returns>
        private bool IsShapeSelected(ScanShape shape)
        {
            bool flag = false;
            for (int i = 0; i < this.selectedShapes.Count; i = i + 1)
            {
                // Matching uses reference identity, so an equal but distinct shape object does not
                // count as selected.
                if ((object)shape == (object)this.selectedShapes[i])
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Removes the shapes from their layers.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        private void RemoveShapes(IEnumerable<ScanShape> shapeList)
        {
            // Takes a snapshot first, so the loop is independent of the caller's sequence. The
            // caller may pass selectedShapes itself.
            List<ScanShape> list = new List<ScanShape>(shapeList);

            for (int i = 0; i < list.Count; i++)
            {
                // Each shape is looked up again after the previous removals, so the shape indices
                // stay valid as the layer lists shrink.
                ShapeLocation location = ShapeLocation.Find(list[i], this.document);

                if (location != null)
                {
                    this.document.Layers[location.LayerIndex].Shapes.RemoveAt(location.ShapeIndex);
                }
                else
                {
                    // A shape that is not in any layer throws. Shapes removed earlier in the same
                    // call stay removed.
                    throw new InvalidOperationException("The shape cannot be found in any layer in the workspace.");
                }
            }
        }

        /// <summary>
        /// Updates the shape viewer.
        /// </summary>
        private void UpdateShapeViewer()
        {
            if (this.isRunTime)
            {
                // Syncs the renderer's viewport with the client size on Load and on Resize. This
                // happens only at run time.
                this.pch.Resize(this.ClientRectangle.Width, (float)this.ClientRectangle.Height);

                this.InvalidatePenPath();
            }
        }

        /// <summary>
        /// 右键菜单.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void ShowContextMenu(MouseEventArgs e)
        {
            List<ContextMenuItemInfo> extendedItems = new List<ContextMenuItemInfo>();

            // Subscribers add entries to extendedItems through args and may set Handled to show
            // their own menu instead.
            ContextMenuRequestedEventArgs args = new ContextMenuRequestedEventArgs(extendedItems, this, new Point(e.X, e.Y));

            if (this.ContextMenuRequested != null)
            {
                this.ContextMenuRequested(this, args);
            }

            if (extendedItems != null)
            {
                // The built-in menu appears only if a subscriber added at least one item and did
                // not mark the request handled. With no subscribers, no menu is shown.
                if (extendedItems.Count > 0)
                {
                    if (args.Handled == false)
                    {
                        List<MenuItem> menuItems = this.BuildContextMenuItems(args.Items);
                        ContextMenu contextMenu = new ContextMenu();
                        contextMenu.MenuItems.AddRange(menuItems.ToArray());
                        contextMenu.Show(this, new Point(e.X, e.Y));
                    }
                }
            }
        }

        /// <summary>
        /// 创建右键菜单.
        /// </summary>
        /// <param name="itemList">The item list.</param>
        /// <returns>Success or not.</returns>
        private List<MenuItem> BuildContextMenuItems(IList<ContextMenuItemInfo> itemList)
        {
            List<MenuItem> list = new List<MenuItem>();
            for (int i = 0; i < itemList.Count; i++)
            {
                ContextMenuItemInfo item = itemList[i];
                MenuItem menuItem = new MenuItem();
                menuItem.Text = item.Text;
                menuItem.Enabled = item.Enabled;
                menuItem.Checked = item.Checked;
                // Every item, including those that have sub-items, gets the click handler. The
                // info object is stored in Tag so the handler can forward the click.
                menuItem.Click += new EventHandler(this.OnContextMenuItemClicked);
                if (item.SubItems != null)
                {
                    // Builds sub-menus recursively, to any depth. A null SubItems list means a
                    // leaf item.
                    List<MenuItem> subItems = this.BuildContextMenuItems(item.SubItems);
                    menuItem.MenuItems.AddRange(subItems.ToArray());
                }

                menuItem.Tag = item;
                list.Add(menuItem);
            }

            return list;
        }

        /// <summary>
        /// Called when [context menu item clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnContextMenuItemClicked(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem != null)
            {
                (menuItem.Tag as ContextMenuItemInfo).PerformClick();
            }
        }

        /// <summary>
        /// Resets the current action to the selection action.
        /// </summary>
        private void ResetAction()
        {
            // With selection disabled and an action active, the action is cleared and the cursor
            // is left unchanged. In every other case the selection action becomes current again.
            if (this.DisableShapeSelection)
            {
                if (this.currentAction != null)
                {
                    this.currentAction = null;
                    return;
                }
            }

            this.currentAction = this.selectShapesAction;
            this.ViewerCursor = ViewerCursors.GetCursor(ViewerCursorType.Default);
        }

        /// <summary>
        /// Updates the cursor.
        /// </summary>
        private void ApplyCursor()
        {
            this.Cursor = this.cursor;
        }

        /// <summary>
        /// Cancels the current action unless it is the selection action.
        /// </summary>
        private void CancelCurrentAction()
        {
            if (this.currentAction != null)
            {
                // The shared selection action is never cancelled here, only temporary actions such
                // as pan, move or reorder. The current action reference is not reset.
                if (!(this.currentAction is SelectShapesAction))
                {
                    this.currentAction.Cancel();
                }
            }
        }

        /// <summary>
        /// Passes the selected shapes to the renderer and the tree explorer.
        /// </summary>
        private void RefreshSelection()
        {
            // When selection is disabled, neither the renderer nor the tree explorer is told about
            // changes to selectedShapes.
            if (!this.DisableShapeSelection)
            {
                this.pch.SetSelectedShapes(this.selectedShapes);

                if (this.treeExp != null)
                {
                    this.treeExp.SelectShapes(this.selectedShapes);
                }

                // Refresh paints synchronously, unlike the Invalidate calls elsewhere.
                this.Refresh();
            }
        }

        /// <summary>
        /// Paints the components on the graph as defined.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        private void PaintViewers(Graphics graphics)
        {
            // The Graphics object from the current paint event is handed to the renderer for this
            // pass only.
            this.pch.SetGraphics(graphics);

            // The action's overlay is drawn first, followed by the document, jumps, anchors and
            // finally the ruler on top.
            if (this.currentAction != null)
            {
                this.currentAction.Draw(this.pch);
            }

            this.pch.DrawDocument();

            this.jumpViewer.Draw(this.pch);

            this.anchorViewer.Draw((IDraw)this.pch);
            this.PaintRuler(graphics);
        }

        /// <summary>
        /// Paint the rulers.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        private void PaintRuler(Graphics graphics)
        {
            this.controlRuler.Draw(graphics);
        }

        /// <summary>
        /// Zooms the view around the mouse position.
        /// </summary>
        /// <param name="e">The mouse event data.</param>
        private void ZoomAtMouse(ViewerMouseEventArgs e)
        {
            // Scroll-zoom step is mouseZoomScrollingFactor raised to the power Delta/120, so one
            // standard wheel notch (Delta 120) changes the zoom by exactly one factor. Both bases
            // are the same value, kept as separate locals for the in and out branches.
            double num = (double)this.mouseZoomScrollingFactor;
            double num2 = (double)this.mouseZoomScrollingFactor;
            float num3 = 1f;
            float zoomFactor = this.pch.ZoomFactor;

            // Wheel up: zoomFactor / 1.25^(-Delta/120) equals zoomFactor * 1.25^(Delta/120). For
            // example, 2.0 becomes 2.5 after one notch and is capped at maxZoomFactor (100).
            if (e.Delta > 0)
            {
                num3 = (float)(zoomFactor / Math.Pow(num, -e.Delta / 120.0));

                if (num3 > this.maxZoomFactor)
                {
                    num3 = this.maxZoomFactor;
                }
            }
            else
            {
                // Wheel down: zoomFactor * 1.25^(Delta/120) with a negative exponent. For example,
                // 2.0 becomes 1.6 after one notch and is floored at minZoomFactor (0.01). A Delta
                // of 0 leaves num3 at 1, so the zoom is set to 1.
                if (e.Delta < 0)
                {
                    num3 = (float)(zoomFactor * Math.Pow(num2, e.Delta / 120.0));

                    if (num3 < this.minZoomFactor)
                    {
                        num3 = this.minZoomFactor;
                    }
                }
            }

            // Re-anchors the view origin so the point under the mouse stays fixed while zooming.
            // e.X and e.Y are already in real units (ToReal in the wheel handler). With origin 10,
            // mouse 30 and ratio 2, the new origin is (10-30)/2+30 = 20.
            this.pch.ViewOriginX = (this.pch.ViewOriginX - e.X) / (num3 / zoomFactor) + e.X;
            this.pch.ViewOriginY = (this.pch.ViewOriginY - e.Y) / (num3 / zoomFactor) + e.Y;
            // The zoom factor must be assigned after both origin lines, because they divide by the
            // ratio against the old zoomFactor.
            this.pch.ZoomFactor = num3;

            // UpdateTransform rebuilds the mapping from the new origin and zoom, so ToPixel and
            // ToReal reflect them. MarkViewerState only records a pending repaint, which the
            // caller's CheckShapeViewerState then performs.
            this.pch.UpdateTransform();
            this.MarkViewerState(ViewerUpdateState.Zoom);
        }

        /// <summary>
        /// Handles the MouseDown event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void CanvasControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Mouse positions are turned into real document units before reaching the actions, so
            // actions never see pixels.
            Point3D point = this.ToReal(e.X, (float)e.Y, 0f);

            MouseButtons mouseButton = e.Button;

            int numberOfClicks = e.Clicks;

            int delta = e.Delta;

            ViewerMouseEventArgs eventArgs = new ViewerMouseEventArgs(mouseButton, numberOfClicks, delta, point, Control.ModifierKeys);

            // The middle button always starts a new pan action, replacing whatever action was
            // current. When the pan completes, ResetAction returns to selection.
            if (e.Button == MouseButtons.Middle)
            {
                PanAction panAction = new PanAction();
                this.currentAction = panAction;
                panAction.Completed += new EventHandler<EventArgs>(this.OnActionCompleted);
                panAction.Attach(this);
                panAction.OnMouseDown(eventArgs);
            }
            else
            {
                if (this.currentAction != null)
                {
                    this.currentAction.OnMouseDown(eventArgs);
                }

                // The context menu opens only for a right click that the current action did not
                // mark as handled, and only when HideContextMenu is false.
                if (!eventArgs.Handled)
                {
                    if (!this.HideContextMenu)
                    {
                        if (e.Button == MouseButtons.Right)
                        {
                            this.ShowContextMenu(e);
                        }
                    }
                }
            }

            // Every input handler ends by repainting any pending state and then applying the
            // cursor the action may have chosen.
            this.CheckShapeViewerState();
            this.ApplyCursor();
        }

        /// <summary>
        /// Handles the MouseUp event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void CanvasControl_MouseUp(object sender, MouseEventArgs e)
        {
            Point3D point = this.ToReal(e.X, e.Y, 0f);

            ViewerMouseEventArgs eventArgs = new ViewerMouseEventArgs(e.Button, e.Clicks, e.Delta, point, Control.ModifierKeys);

            if (this.currentAction != null)
            {
                this.currentAction.OnMouseUp(eventArgs);
            }

            this.CheckShapeViewerState();
            this.ApplyCursor();
        }

        /// <summary>
        /// Handles the MouseMove event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void CanvasControl_MouseMove(object sender, MouseEventArgs e)
        {
            Point3D point = this.ToReal(e.X, e.Y, 0f);

            ViewerMouseEventArgs eventArgs = new ViewerMouseEventArgs(e.Button, e.Clicks, e.Delta, point, Control.ModifierKeys);

            if (this.currentAction != null)
            {
                this.currentAction.OnMouseMove(eventArgs);
            }

            // The ruler receives the real-unit position so it can mark the cursor location.
            this.controlRuler.UpdateCursorPosition(eventArgs);
            this.CheckShapeViewerState();
            this.ApplyCursor();
        }

        /// <summary>
        /// Handles the MouseWheel event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void CanvasControl_MouseWheel(object sender, MouseEventArgs e)
        {
            Point3D point = this.ToReal(e.X, e.Y, 0f);

            ViewerMouseEventArgs eventArgs = new ViewerMouseEventArgs(e.Button, e.Clicks, e.Delta, point, Control.ModifierKeys);

            this.ZoomAtMouse(eventArgs);
            // Raises a synthetic MouseMove after zooming, so the current action and the ruler see
            // the new real coordinates under the unchanged pixel position.
            this.OnMouseMove(e);
            this.CheckShapeViewerState();
            this.ApplyCursor();
        }

        /// <summary>
        /// Handles the KeyDown event of the ShapeViewer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void CanvasControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.currentAction != null)
            {
                this.currentAction.OnKeyDown(e);
            }

            this.CheckShapeViewerState();
            this.ApplyCursor();
        }

        /// <summary>
        /// Handles the Load event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CanvasControl_Load(object sender, EventArgs e)
        {
            this.UpdateShapeViewer();
        }

        /// <summary>
        /// Handles the Resize event of the CanvasControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CanvasControl_Resize(object sender, EventArgs e)
        {
            this.UpdateShapeViewer();
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Acquire the graphics object that will be needed to draw the image.
            this.graphics = e.Graphics;
            // The background is always cleared to white before any drawing.
            this.graphics.Clear(Color.White);

            if (this.isRunTime)
            {
                base.OnPaint(e);
                this.PaintViewers(this.graphics);
                return;
            }

            // At design time only a placeholder label is drawn, and nothing from the document.
            base.OnPaint(e);
            this.graphics.DrawString("CanvasControl", new Font("Arial", 12.0F), new SolidBrush(Color.Black), new PointF(this.Width / 2 - 50, (float)(this.Height / 2)));
        }

        /// <summary>
        /// Called when an action has been completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnActionCompleted(object sender, EventArgs e)
        {
            // Every temporary action, such as pan, move, reorder or reselection, returns to
            // selection when it completes, then the control repaints.
            this.ResetAction();
            this.Invalidate();
        }

        /// <summary>
        /// Called when the selection action has been completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnShapesSelectionCompleted(object sender, EventArgs e)
        {
            // While selection is disabled, completed selections are ignored entirely and not even
            // redrawn.
            if (!this.DisableShapeSelection)
            {
                // The cast assumes the current action is the selection action, because this
                // handler is only subscribed to that action's Completed event.
                SelectShapesAction selectAction = (SelectShapesAction)this.currentAction;

                if (selectAction != null)
                {
                    // flag true means the hit shapes replace the selection. Shift-toggling and a
                    // click on an already-selected shape both keep the existing selection instead.
                    bool flag = true;
                    IList<ScanShape> selectedShapes = selectAction.SelectedShapes;
                    int count = selectedShapes.Count;

                    if (count > 0)
                    {
                        Keys keyData = Control.ModifierKeys;
                        if ((keyData & Keys.Shift) > Keys.None)
                        {
                            flag = false;
                            this.ToggleSelection(selectAction);
                        }
                        else
                        {
                            // A single click, not a rectangle drag, on a shape that is already
                            // selected keeps the current selection and hands input to a
                            // ShapeReselectionAction. The action returns to selection when it
                            // completes.
                            if (!selectAction.IsRectangleSelection)
                            {
                                IList<ScanShape> hitShapes = selectAction.SelectedShapes;
                                bool alreadySelected = this.ContainsSelectedShape(hitShapes);

                                if (alreadySelected)
                                {
                                    flag = false;
                                    ShapeReselectionAction reselectionAction = new ShapeReselectionAction();

                                    this.currentAction = reselectionAction;
                                    reselectionAction.Completed += new EventHandler<EventArgs>(this.OnActionCompleted);
                                    reselectionAction.Attach(this);
                                }
                            }
                        }
                    }

                    // An empty hit list also ends up here, so clicking empty space clears the
                    // selection.
                    if (flag == true)
                    {
                        this.selectedShapes.Clear();
                        this.selectedShapes.AddRange(selectAction.SelectedShapes);
                    }

                    // ShapesSelected is raised after the renderer and tree are updated. It is
                    // raised even when the selection became empty.
                    this.RefreshSelection();

                    if (this.ShapesSelected != null)
                    {
                        ShapeEventArgs shapeInfo = new ShapeEventArgs(this.selectedShapes);
                        this.ShapesSelected(this, shapeInfo);
                    }

                    // The selection action's hit list is cleared so the next click starts fresh.
                    selectAction.Reset();
                }

                this.RefreshViewer(ViewerUpdateState.Other, false);
            }
        }

        /// <summary>
        /// Clears then refreshes the viewers.
        /// </summary>
        public void InvalidateViewers()
        {
            // Jump and anchor data is recomputed from scratch. RefreshViewer then repaints because
            // the Other state is not None.
            this.jumpViewer.Reset();
            this.anchorViewer.Clear();
            this.RefreshViewer(ViewerUpdateState.Other, false);
        }

        /// <summary>
        /// Shape Viewer中添加选择的图形.
        /// </summary>
        /// <param name="shape">图形.</param>
        internal void AddSelectedShape(ScanShape shape)
        {
            // Duplicates are not checked, so adding a shape that is already selected lists it
            // twice.
            this.selectedShapes.Add(shape);

            if (this.ShapesSelected != null)
            {
                ShapeEventArgs shapeInfo = new ShapeEventArgs(this.selectedShapes);
                this.ShapesSelected(this, shapeInfo);
            }

            this.RefreshSelection();
        }

        /// <summary>
        /// 顺序等属性改变事件.
        /// </summary>
        /// <param name="shape">图形.</param>
        internal void NotifyShapePropertyChanged(ScanShape shape)
        {
            // The repaint is queued before subscribers are notified, so they run before the new
            // paint happens.
            this.Invalidate();

            // Arguments Convert
            ShapeEventArgs shapeInfo = new ShapeEventArgs(shape);

            // Raise an event.
            if (this.ShapePropertyChanged != null)
            {
                this.ShapePropertyChanged(this, shapeInfo);
            }
        }

        /// <summary>
        /// 显示右键菜单.
        /// </summary>
        /// <param name="itemList">The item list.</param>
        /// <param name="location">The point in real unit.</param>
        internal void ShowContextMenu(IList<ContextMenuItemInfo> itemList, Point3D location)
        {
            // A null or empty item list shows nothing.
            if (itemList != null && itemList.Count > 0)
            {
                // 1. build context menu items
                List<MenuItem> menuItems = this.BuildContextMenuItems(itemList);

                // 2. update context menu
                ContextMenu contextMenu = new ContextMenu();
                contextMenu.MenuItems.AddRange(menuItems.ToArray());

                // 3. show menu
                Point3D pixelLocation = this.ToPixel(location.X, location.Y, 0f);
                contextMenu.Show(this, new Point((int)pixelLocation.X, (int)pixelLocation.Y));
            }
        }

        /// <summary>
        /// Gets the top of the Cliping rectangle.
        /// </summary>
        public float ClippingRectangleTop
        {
            get
            {
                return this.pch.ClippingRectangleTop;
            }
        }

        /// <summary>
        /// Gets the bottom of the Cliping rectangle.
        /// </summary>
        public float ClippingRectangleBottom
        {
            get
            {
                return this.pch.ClippingRectangleBottom;
            }
        }

        /// <summary>
        /// Gets the cliping rectangle for the left position.
        /// </summary>
        public float ClippingRectangleLeft
        {
            get
            {
                return this.pch.ClippingRectangleLeft;
            }
        }

        /// <summary>
        /// Gets the cliping rectangle for the right position.
        /// </summary>
        public float ClippingRectangleRight
        {
            get
            {
                return this.pch.ClippingRectangleRight;
            }
        }

        /// <summary>
        /// Deletes the selected shapes from the shape viewer.
        /// </summary>
        public void DeleteSelectedShapes()
        {
            try
            {
                // RemoveShapes runs through FeatureGuard with selectedShapes as its only argument.
                // Any exception propagates unchanged, and nothing after this point runs.
                FeatureGuard.Invoke(GuardedFeature.Canvas, new Action<IEnumerable<ScanShape>>(this.RemoveShapes), new object[] { this.selectedShapes });
            }
            catch
            {
                throw;
            }

            // The deleted shapes are passed before the selection is cleared. Subscribers receive
            // the same list object, which is emptied right afterwards.
            ShapeEventArgs shapeInfo = new ShapeEventArgs(this.selectedShapes);
            if (this.ShapesDeleted != null)
            {
                this.ShapesDeleted(this, shapeInfo);
            }

            // A temporary action may still refer to deleted shapes, so it is cancelled before the
            // selection clears.
            this.CancelCurrentAction();
            this.ClearSelectedShapes();

            // Needs update the viewer in all situations.
            this.MarkViewerState(ViewerUpdateState.Delete);
            this.InvalidateViewers();
        }

        /// <summary>
        /// Selects the shapes in the shape viewer.
        /// </summary>
        /// <param name="shapeList">The shape enumerator.</param>
        public void SelectShapes(IEnumerable<ScanShape> shapeList)
        {
            if (!this.DisableShapeSelection)
            {
                this.selectedShapes.Clear();

                // Shapes on locked layers can never be selected through this method.
                List<ScanLayer> selectableLayerList = new List<ScanLayer>();
                for (int i = 0; i < this.document.Layers.Count; i++)
                {
                    if (!this.document.Layers[i].Locked)
                    {
                        selectableLayerList.Add(this.document.Layers[i]);
                    }
                }

                foreach (ScanShape scanShape in shapeList)
                {
                    // Only select shape that is selectable.
                    if (scanShape.Selectable)
                    {
                        bool found = false;

                        for (int i = 0; i < selectableLayerList.Count; i++)
                        {
                            if (selectableLayerList[i].Shapes.Contains(scanShape))
                            {
                                found = true;

                                break;
                            }
                        }

                        if (found)
                        {
                            // Duplicates in shapeList are added once per occurrence.
                            this.selectedShapes.Add(scanShape);
                        }
                    }
                }

                this.RefreshSelection();

                this.RefreshViewer(ViewerUpdateState.Selection, false);
            }
        }

        /// <summary>
        /// Converts the document from one distance unit to another.
        /// </summary>
        /// <param name="previousDistanceUnit">The previous distance unit.</param>
        /// <param name="currentDistanceUnit">The current distance unit.</param>
        public void ConvertShapeDocumentToUnit(DistanceUnit previousDistanceUnit, DistanceUnit currentDistanceUnit)
        {
            // The unit is set on the document before the shapes are rescaled. Both use the new
            // unit from this point on.
            this.document.DistanceUnit = currentDistanceUnit;

            this.ConvertShapeUnits(previousDistanceUnit, currentDistanceUnit);
            this.InvalidateViewers();
        }

        /// <summary>
        /// Groups the selected shapes. If the selected shapes belong to different layers,
        /// the group shape will be added to the layer that the 1st shape belongs to.
        /// </summary>
        public void GroupSelectedShapes()
        {
            try
            {
                // FeatureGuard is called only for its check. If it throws, nothing below runs.
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Grouping needs at least two selected shapes. Otherwise nothing happens, and no
            // events are raised.
            if (this.selectedShapes.Count > 1)
            {
                // The group goes into the first selected shape's layer. If that shape is in no
                // layer, it falls back to layer 0.
                int layerIndex = 0;
                ShapeLocation firstShapeLocation = ShapeLocation.Find(this.selectedShapes[0], this.document);
                if (firstShapeLocation != null)
                {
                    layerIndex = firstShapeLocation.LayerIndex;
                }

                // Copies are taken before removal, and the group is built from the copies rather
                // than the original objects.
                IList<ScanShape> removedShapeList = ShapeHelper.CopyShapes(this.selectedShapes);

                // RemoveShapes throws if any selected shape is not in a layer. The group is then
                // never created.
                this.RemoveShapes(this.selectedShapes);

                // After removing shape, should call low level layer directly.
                ShapeEventArgs shapeInfo = new ShapeEventArgs(this.selectedShapes);
                if (this.ShapesDeleted != null)
                {
                    this.ShapesDeleted(this, shapeInfo);
                }

                this.ClearSelectedShapes();

                // Create a group shape.
                GroupShape groupShape = new GroupShape();
                foreach (ScanShape scanShape in removedShapeList)
                {
                    groupShape.SubShapes.Add(scanShape);
                }

                // The group is appended at the end of the layer, so it comes last in that layer's
                // order.
                this.document.Layers[layerIndex].Shapes.Add(groupShape);
                ShapeEventArgs args = new ShapeEventArgs(groupShape);
                if (this.ShapesAdded != null)
                {
                    this.ShapesAdded(this, args);
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Zooms in the drawing.
        /// </summary>
        public void ZoomIn()
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Toolbar zoom keeps the view origin, unlike the wheel, which keeps the point under
            // the mouse. Each step uses the same 1.25 factor and the 100 cap.
            float num = this.pch.ZoomFactor * this.mouseZoomScrollingFactor;

            if (num > this.maxZoomFactor)
            {
                num = this.maxZoomFactor;
            }

            this.pch.ZoomFactor = num;

            this.pch.UpdateTransform();
            this.MarkViewerState(ViewerUpdateState.ZoomIn);

            this.InvalidatePenPath();
        }

        /// <summary>
        /// Zooms out the drawing.
        /// </summary>
        public void ZoomOut()
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Divides by 1.25 per step, with a floor of 0.01.
            float num = this.pch.ZoomFactor / this.mouseZoomScrollingFactor;

            if (num < this.minZoomFactor)
            {
                num = this.minZoomFactor;
            }

            this.pch.ZoomFactor = num;

            this.pch.UpdateTransform();
            this.MarkViewerState(ViewerUpdateState.ZoomOut);

            this.InvalidatePenPath();
        }

        /// <summary>
        /// Updates the document renderer to reflect new screen settings.
        /// </summary>
        /// <param name="viewOriginX">The x coordinate of the view origin.</param>
        /// <param name="viewOriginY">The y coordinate of the view origin.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        public void UpdateViewport(float viewOriginX, float viewOriginY, float zoomFactor)
        {
            this.pch.ViewOriginX = viewOriginX;
            this.pch.ViewOriginY = viewOriginY;
            // The values are applied as given, without the min and max zoom clamp.
            this.pch.ZoomFactor = zoomFactor;

            this.pch.UpdateTransform();
            this.MarkViewerState(ViewerUpdateState.Pan);

            this.InvalidatePenPath();
        }

        /// <summary>
        /// 更新绘图状态.
        /// </summary>
        public void UpdateDrawing()
        {
            this.Invalidate();

            if (this.treeExp != null)
            {
                this.treeExp.RefreshTree();
            }
        }

        /// <summary>
        /// Converts distance in real unit to distance in pixel.
        /// </summary>
        /// <param name="realDistance">The length measured in real world unit.</param>
        /// <returns>
        /// The distance measured in pixel.
        /// </returns>
        public float DistanceToPixel(float realDistance)
        {
            return this.pch.DistanceToPixel(realDistance);
        }

        /// <summary>
        /// Converts distance in pixel to distance in real unit.
        /// </summary>
        /// <param name="pixelDistance">The distance measured in pixel.</param>
        /// <returns>
        /// The distance measured in real unit.
        /// </returns>
        public float DistanceToReal(float pixelDistance)
        {
            return this.pch.DistanceToReal(pixelDistance);
        }

        /// <summary>
        /// Translates XYZ coordinates in real unit to XYZ coordinates in pixel .
        /// </summary>
        /// <param name="realX">The x coordinate in real unit.</param>
        /// <param name="realY">The y coordinate in real unit.</param>
        /// <param name="realZ">The z coordinate in real unit.</param>
        /// <returns>
        /// The coordinates measured in pixel.
        /// </returns>
        public Point3D ToPixel(float realX, float realY, float realZ)
        {
            return this.pch.ToPixel(realX, realY, realZ);
        }

        /// <summary>
        /// Translates XYZ coordinates in pixel to XYZ coordinates in real unit.
        /// </summary>
        /// <param name="pixelX">The x coordinate in pixel unit.</param>
        /// <param name="pixelY">The y coordinate in pixel unit.</param>
        /// <param name="pixelZ">The z coordinate in pixel unit.</param>
        /// <returns>The coordinates measured in real unit.</returns>
        public Point3D ToReal(float pixelX, float pixelY, float pixelZ)
        {
            return this.pch.ToReal(pixelX, pixelY, pixelZ);
        }

        /// <summary>
        /// Starts the pan action.
        /// </summary>
        public void StartPanning()
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Panning replaces the current action without cancelling it, and returns to selection
            // when it completes.
            PanAction panAction = new PanAction();
            this.currentAction = panAction;
            panAction.Completed += new EventHandler<EventArgs>(this.OnActionCompleted);
            panAction.Attach(this);
        }

        /// <summary>
        /// Starts moving shape to origin.
        /// </summary>
        public void StartMoveShapesToOrigin()
        {
            try
            {
                FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Moving to the origin is handled by MoveShapesAction in ToOrigin mode. The control
            // only makes it current and resets when it completes.
            MoveShapesAction moveShapesAction = new MoveShapesAction(MoveShapesMode.ToOrigin);

            this.currentAction = moveShapesAction;
            moveShapesAction.Completed += new EventHandler<EventArgs>(this.OnActionCompleted);
            moveShapesAction.Attach(this);
        }

        /// <summary>
        /// Starts the marking order change.
        /// </summary>
        public void StartMarkingOrderChange()
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            MarkingOrderChangeAction markingOrderChangeAction = new MarkingOrderChangeAction();
            this.currentAction = markingOrderChangeAction;
            markingOrderChangeAction.Completed += new EventHandler<EventArgs>(this.OnActionCompleted);
            markingOrderChangeAction.Attach(this);
        }

        /// <summary>
        /// Scale the shapes. All shapes must reside inside one layer.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <returns>The scaled shapes.</returns>
        public IList<ScanShape> ScaleShapes(IEnumerable<ScanShape> shapeList, float scaleFactor)
        {
            // The result is always a list. Callers should use the returned shapes, because scaling
            // may return new objects rather than changing the inputs.
            IList<ScanShape> returnedShapeList = new List<ScanShape>();

            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Cancel the current action first.
            this.CancelCurrentAction();

            BoundingBox bb = new BoundingBox();
            // Scaling happens around the bounding box centre. Shapes are moved so the centre sits
            // at the origin, scaled, then moved back, so the centre stays put. For example, a box
            // centred at (10,10) scaled by 2 still has its centre at (10,10).
            if (ShapeHelper.TryGetBoundingBox(shapeList, bb))
            {
                // Get the mass center of the IEnumerable(ScanShape).
                Point3D massCenter = bb.Center;

                // Move shapes to origin.
                ShapeHelper.MoveShapes(shapeList, -massCenter.X, -massCenter.Y, 0.0F);

                // Scale shapes.
                returnedShapeList = ShapeHelper.ScaleShapes(shapeList, scaleFactor);

                // Move shape back to previous position.
                ShapeHelper.MoveShapes(returnedShapeList, massCenter.X, massCenter.Y, 0.0F);
            }
            else
            {
                // Without a bounding box, for example for an empty list, the inputs come back
                // unscaled and in the same order.
                foreach (ScanShape shape in shapeList)
                {
                    // Copy the same order.
                    returnedShapeList.Add(shape);
                }
            }

            this.Invalidate();
            return returnedShapeList;
        }

        /// <summary>
        /// Moves the selected shapes.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="dx">The horizontal distance that shapes should be moved.</param>
        /// <param name="dy">The vertical distance that shapes should be moved.</param>
        /// <param name="dz">The dz.</param>
        public void MoveShapes(IEnumerable<ScanShape> shapeList, float dx, float dy, float dz)
        {
            try
            {
                FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Cancel the current action first.
            this.CancelCurrentAction();

            // Each shape is moved independently by the same offset. The document's layers are not
            // touched, so the shapes must already be the document's objects for the change to
            // show.
            foreach (ScanShape scanShape in shapeList)
            {
                ShapeHelper.MoveShape(scanShape, dx, dy, dz);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Rotates the selected shapes.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="angle">The angle shapes to be rotated.</param>
        /// <param name="refPointX">The ref point x.</param>
        /// <param name="refPointY">The ref point y.</param>
        public void RotateShapes(IEnumerable<ScanShape> shapeList, float angle, float refPointX, float refPointY)
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            // Cancel the current action first.
            this.CancelCurrentAction();

            foreach (ScanShape scanShape in shapeList)
            {
                ShapeHelper.RotateShape(scanShape, angle, refPointX, refPointY);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Rotates the selected shapes around their mass center.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="angle">The angle shapes to be rotated.</param>
        public void RotateShapes(IEnumerable<ScanShape> shapeList, float angle)
        {
            try
            {
                object _ = FeatureGuard.Invoke(GuardedFeature.Canvas, null, new object[0]);
            }
            catch
            {
                throw;
            }

            this.CancelCurrentAction();

            BoundingBox bb = new BoundingBox();
            // Rotation happens around the bounding box centre. Without a bounding box the shapes
            // stay as they are, but the control still repaints.
            if (ShapeHelper.TryGetBoundingBox(shapeList, bb))
            {
                Point3D massCenter = bb.Center;

                ShapeHelper.RotateShapes(shapeList, angle, massCenter.X, massCenter.Y);
            }

            this.Invalidate();
        }

        /// <summary>
        /// Clears the selected shapes.
        /// </summary>
        public void ClearSelectedShapes()
        {
            // Raises no ShapesSelected event, unlike selection made by mouse.
            this.selectedShapes.Clear();
            this.RefreshSelection();

            this.RefreshViewer(ViewerUpdateState.Selection, false);
        }

        /// <summary>
        /// Clears all actions as well as associated viewers.
        /// </summary>
        public void ClearAllActions()
        {
            this.CancelCurrentAction();
        }

        /// <summary>
        /// Fits the drawing to all items' visible area.
        /// </summary>
        public void FitToAll()
        {
            // Get all visiable shapes.
            List<ScanShape> combinedShapeList = new List<ScanShape>();

            float max = 25.0F;
            float min = 5.0F;

            // Shapes from every layer are gathered, including locked ones, because fitting only
            // reads the extents.
            for (int i = 0; i < this.document.Layers.Count; i++)
            {
                ScanLayer scanLayer = this.document.Layers[i];
                combinedShapeList.AddRange(scanLayer.Shapes);
            }

            float left = 0.0F;
            float top = 0.0F;
            float right = 0.0F;
            float bottom = 0.0F;

            // With no shapes, or no measurable extents, the current clipping rectangle is used
            // instead, so the view is recentred on itself.
            if (combinedShapeList.Count <= 0 || !ShapeHelper.TryGetExtents(combinedShapeList, ref left, ref top, ref right, ref bottom))
            {
                left = this.ClippingRectangleLeft;
                top = this.ClippingRectangleTop;
                right = this.ClippingRectangleRight;
                bottom = this.ClippingRectangleBottom;
            }

            float horizontalDistance = right - left;
            float verticalDistance = bottom - top;

            float toViewOriginX = (right + left) / 2;  // The X position that the Center of the Shape placed in the ViewControl.
            float toViewOriginY = (bottom + top) / 2;  // The Y position that the Center of the Shape placed in the ViewControl.

            // Maps the shapes' extent to two thirds (800/1200) of its size before comparing it
            // with the visible clipping area. For example, an extent 300 wide gives 200.
            float toCenterViewOriginX = horizontalDistance * 800 / 1200;  // 按像素大小约定的ViewControl中  X实际坐标点位置
            float toCenterViewOriginY = verticalDistance * 800 / 1200;  // 按像素大小约定的ViewControl中 Y实际坐标点位置

            // Skips fitting when the extents are zero in either direction, such as a single point
            // or a line, because those would divide by zero below.
            if (toCenterViewOriginX != 0 && toCenterViewOriginY != 0)
            {
                float zoomFactor = 1.0F;
                this.pch.ViewOriginX = toViewOriginX;
                this.pch.ViewOriginY = toViewOriginY;

                // Calculate best zoom factor on the horizonal and vertical axises.
                if ((toCenterViewOriginX / toCenterViewOriginY) > (this.ClippingRectangleRight - this.ClippingRectangleLeft) / (this.ClippingRectangleBottom - this.ClippingRectangleTop))
                {
                    zoomFactor = this.ZoomFactor / toCenterViewOriginX * (this.ClippingRectangleRight - this.ClippingRectangleLeft);
                }
                else
                {
                    zoomFactor = this.ZoomFactor / toCenterViewOriginY * (this.ClippingRectangleBottom - this.ClippingRectangleTop);
                }

                // Fit-to-all zoom is clamped to the range 5 to 25, narrower than the wheel's 0.01
                // to 100 range.
                zoomFactor = zoomFactor > max ? max : (zoomFactor < min ? min : zoomFactor);

                this.pch.ZoomFactor = zoomFactor;
                this.UpdateViewport(this.pch.ViewOriginX, this.pch.ViewOriginY, zoomFactor);

                this.MarkViewerState(ViewerUpdateState.Other);
                this.InvalidatePenPath();
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="CanvasControl"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">Specifies whether to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the objects this control created. Document shapes belong to the
            // document.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.pch != null)
                {
                    this.pch.Dispose();
                }

                if (this.controlRuler != null)
                {
                    this.controlRuler.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the appearance and the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CanvasControl";
            this.Size = new Size(400, 300);
            this.Load += new EventHandler(this.CanvasControl_Load);
            this.MouseMove += new MouseEventHandler(this.CanvasControl_MouseMove);
            this.MouseDown += new MouseEventHandler(this.CanvasControl_MouseDown);
            this.Resize += new EventHandler(this.CanvasControl_Resize);
            this.MouseUp += new MouseEventHandler(this.CanvasControl_MouseUp);
            this.KeyDown += new KeyEventHandler(this.CanvasControl_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
