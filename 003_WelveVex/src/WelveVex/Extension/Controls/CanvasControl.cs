using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Properties;
using WelveVex.Extension.Shapes;
using WelveVex.Extension.Util;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Controls
{
    /// <summary>
    /// This class is responsible for showing viewer of the shapes.
    /// </summary>
    public partial class CanvasControl : UserControl
    {
        private ShapeDocument m_Document;
        private RulerManager m_RulerManager;
        private List<ShapeBase> m_SelectedShapes;
        private UpdateFlags m_InvalidateFlags;
        private bool m_ShowMode;
        private TreeExplorer m_TreeExplorerObject;
        private float m_ZoomStepFactor;
        private Graphics m_Graphics;
        private CanvasDrawManager m_DrawManager;
        private float m_ZoomInFactor;
        private float m_MaxZoomFactor;
        private float m_MinZoomFactor;
        private ActionBase m_ActiveAction;
        private SelectingAction m_SelectingAction;
        private Layer m_SelectedLayer;
        private Cursor m_NextCursor;
        private CanvasMarkingOrderChangeManager m_JumpInfoManager;
        private CanvasScanPathHandler m_ScanPathHandler;
        private IContainer components;

        #region Events

        /// <summary>
        /// This event is generated after shapes are deleted.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesDeleted;


        /// <summary>
        /// This event is generated after shapes are selected.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesSelected;

        /// <summary>
        /// This event is generated after shapes are added.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapesAdded;

        /// <summary>
        /// This event is generated when a context menu is about to be shown.
        /// </summary>
        public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;

        /// <summary>
        /// This event is generated when properties of a shape is changed.
        /// </summary>
        public event EventHandler<ShapeEventArgs> ShapePropertyChanged;


        #endregion Events


        #region Constructors

        /// <summary>
        /// Constructs an instance of the <see cref="CanvasControl"/> class.
        /// </summary>
        public CanvasControl()
        {
            // These are the zoom limits for the wheel, ZoomIn and ZoomOut, and each step
            // multiplies or divides by 1.2. UpdateViewport applies its zoom factor without these
            // limits.
            m_ZoomInFactor = 1.2f;
            m_MaxZoomFactor = 16.0f;
            m_MinZoomFactor = 0.00015f;

            InitializeComponent();
            MouseWheel += new MouseEventHandler(Canvas_MouseWheel);

            // The draw manager and both viewers must exist before Document is assigned. The
            // Document setter writes to m_DrawManager, and its InvalidateViewers call uses the
            // jump and scan path handlers.
            m_DrawManager = new CanvasDrawManager();
            m_JumpInfoManager = new CanvasMarkingOrderChangeManager(this);
            m_ScanPathHandler = new CanvasScanPathHandler(this);
            m_ScanPathHandler.AnimationEnabled = true;
            m_ScanPathHandler.Invalidate();

            m_SelectedShapes = new List<ShapeBase>();
            Document = new ShapeDocument();

            m_ZoomStepFactor = 20.0f;
            NextCursor = CursorProvider.GetCursor(CursorKind.Default);
            InitializeRulers();

            // Show mode is on for every process except ones named "SDK.Examples" or "QA_Canvas",
            // compared case-insensitively. Outside show mode no selecting action is created,
            // double buffering stays off, resizing doesn't touch the clipping region, and OnPaint
            // draws only a notification.
            string processName = Process.GetCurrentProcess().ProcessName;
            if (string.Compare(processName, "SDK.Examples", StringComparison.OrdinalIgnoreCase) != 0)
            {
                if (string.Compare(Process.GetCurrentProcess().ProcessName, "QA_Canvas", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    m_ShowMode = true;
                }
            }

            if (m_ShowMode)
            {
                // Layers[0] always exists here, because the Document setter adds a layer to an
                // empty document.
                var layer = m_Document.Layers[0];
                SelectedLayer = layer;
                m_SelectingAction = new SelectingAction();
                m_SelectingAction.Initialize(this);
                m_SelectingAction.Completed += Selecting_Completed;

                ActivateSelectingAction();
                DoubleBuffered = true;
            }
        }

        #endregion Constructors

        private UpdateFlags CurrentInvalidateFlags
        {
            get { return m_InvalidateFlags; }
            set { m_InvalidateFlags = value; }
        }

        /// <summary>
        /// Gets or sets the shape document shown by this control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ShapeDocument Document
        {
            get { return m_Document; }
            set
            {
                // A null document is ignored, and the current document stays.
                if (value != null)
                {
                    m_DrawManager.Document = value;
                    m_Document = value;
                    if (m_TreeExplorerObject != null)
                    {
                        m_TreeExplorerObject.SetDocument(m_Document);
                    }

                    // An empty document gets one unnamed layer, so that Layers[0] and
                    // SelectedLayer are always valid. EnsureDefaultLayer adds a named layer
                    // instead.
                    if (m_Document.Layers.Count == 0)
                    {
                        m_Document.Layers.Add(new Layer());
                    }

                    // Assigning a document always resets SelectedLayer to its first layer, while
                    // the shape selection list is left as it is.
                    SelectedLayer = m_Document.Layers[0];
                    InvalidateViewers();
                    Invalidate();
                }
            }
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the grid space.
        /// </summary>
        public float GridSpace
        {
            get { return m_DrawManager.GridSpace; }
            set { m_DrawManager.GridSpace = value; }
        }

        /// <summary>
        /// Gets or sets the X value of the upper boundary of the grid.
        /// </summary>
        public float GridUpperBoundaryX
        {
            get { return m_DrawManager.UpperBoundary.X; }
            set { m_DrawManager.UpperBoundary.X = value; }
        }

        /// <summary>
        /// Gets or sets the Y value of the upper boundary of the grid.
        /// </summary>
        public float GridUpperBoundaryY
        {
            get { return m_DrawManager.UpperBoundary.Y; }
            set { m_DrawManager.UpperBoundary.Y = value; }
        }

        /// <summary>
        /// Gets or sets the X value of the lower boundary of the grid.
        /// </summary>
        public float GridLowerBoundaryX
        {
            get { return m_DrawManager.LowerBoundary.X; }
            set { m_DrawManager.LowerBoundary.X = value; }
        }

        /// <summary>
        /// Gets or sets the Y value of the lower boundary of the grid.
        /// </summary>
        public float GridLowerBoundaryY
        {
            get { return m_DrawManager.LowerBoundary.Y; }
            set { m_DrawManager.LowerBoundary.Y = value; }
        }

        /// <summary>
        /// Gets the cursor object to be used by this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal Cursor NextCursor { get => m_NextCursor; set => m_NextCursor = value; }

        /// <summary>
        /// Gets the X value of the top left corner of the viewer, in real distance.
        /// </summary>
        public float ViewOriginX
        {
            get { return m_DrawManager.ViewOriginX; }
        }

        /// <summary>
        /// Gets the Y value of the top left corner of the viewer, in real distance.
        /// </summary>
        public float ViewOriginY
        {
            get { return m_DrawManager.ViewOriginY; }
        }

        /// <summary>
        /// Gets the zoom factor.
        /// </summary>
        public float ZoomFactor
        {
            get { return m_DrawManager.ZoomFactor; }
        }

        /// <summary>
        /// Gets the zoom step factor.
        /// </summary>
        internal float ZoomStepFactor => this.m_ZoomStepFactor;

        /// <summary>
        /// Gets or sets a value indicating whether a set of axis should be shown on the canvas.
        /// </summary>
        public bool ShowAxis
        {
            get { return m_DrawManager.ShowAxis; }
            set { m_DrawManager.ShowAxis = value; }
        }


        /// <summary>
        /// Gets or sets the color of the axis.
        /// </summary>
        public Color AxisColor
        {
            get { return m_DrawManager.AxisColor; }
            set { m_DrawManager.AxisColor = value; }
        }

        /// <summary>
        /// Gets or sets the canvas background color.
        /// </summary>
        public Color CanvasBackgroundColor
        {
            get { return m_DrawManager.CanvasBackgroundColor; }
            set { m_DrawManager.CanvasBackgroundColor = value; }
        }


        /// <summary>
        /// Gets or sets the color of the grid.
        /// </summary>
        public Color GridColor
        {
            get { return m_DrawManager.GridColor; }
            set { m_DrawManager.GridColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether rulers should be shown.
        /// </summary>
        public bool ShowRuler
        {
            // The getter reports only the horizontal ruler, while the setter switches both rulers
            // together.
            get { return m_RulerManager.ShowRulerX; }
            set { m_RulerManager.ShowRulerX = m_RulerManager.ShowRulerY = value; }
        }

        /// <summary>
        /// Gets or sets the color of the ruler.
        /// </summary>
        public Color RulerColor
        {
            get { return m_RulerManager.RulerBackColor; }
            set { m_RulerManager.RulerBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the layer that is currently selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Layer SelectedLayer
        {
            get { return m_SelectedLayer; }
            set { m_SelectedLayer = value; }
        }

        /// <summary>
        /// Gets a read-only collection of the shapes that are currently selected.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<ShapeBase> SelectedShapes
        {
            // Returns a snapshot copy. Later selection changes don't show up in a collection a
            // caller already holds, and callers can't change the selection through it.
            get { return m_SelectedShapes.ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether laser jump lines should be shown.
        /// </summary>
        public bool ShowJumps
        {
            get { return m_JumpInfoManager.ShowJumps; }
            set
            {
                m_JumpInfoManager.ShowJumps = value;
                m_JumpInfoManager.Invalidate();
                RefreshView();
            }
        }

        /// <summary>
        /// Gets or sets whether the drawing direction marks should be shown or not.
        /// </summary>
        public bool ShowMarkingDirection
        {
            get { return m_JumpInfoManager.ShowMarkingDirection; }
            set
            {
                m_JumpInfoManager.ShowMarkingDirection = value;
                RefreshView();
            }
        }
        #endregion Public properties


        #region Private methods

        private void RefreshView()
        {
            Invalidate();
        }

        /// <summary>
        /// Repaints whenever any flag is pending. Flags added through the one-argument
        /// InvalidateFlags stay pending until the two-argument overload replaces them.
        /// </summary>
        private void CheckSupplyInvalidateFlags()
        {
            if ((int)CurrentInvalidateFlags != 0)
            {
                RefreshView();
            }
        }
        
        private void InitializeRulers()
        {
            m_RulerManager = new RulerManager(this);
            m_RulerManager.RulerBackColor = CanvasDrawManager.GetDefaultColor(0);
            m_RulerManager.RulerChanged += new EventHandler(RulerChanged);
            CalculateCanvasArea();
        }

        private void RulerChanged(object sender, EventArgs e)
        {
            InvalidateFlags(UpdateFlags.Viewport);
            CalculateCanvasArea();
        }

        private void CalculateCanvasArea()
        {
            if (this != null)
            {
                int canvasWidth = Width;
                int canvasHeight = Height;
                System.Drawing.Point rulerOrigin = new System.Drawing.Point();

                if (m_RulerManager.ShowRulerY)
                {
                    canvasWidth -= m_RulerManager.RulerDisplay;
                    rulerOrigin.X = m_RulerManager.RulerDisplay;
                }
                
                if (m_RulerManager.ShowRulerX)
                {
                    canvasHeight -= m_RulerManager.RulerDisplay;
                }
            }
        }

        private void ResizeShapesToUnit(DistanceUnit previousDistanceUnit, DistanceUnit currentDistanceUnit)
        {
            if (previousDistanceUnit != currentDistanceUnit)
            {
                float ratio = DistanceExtension.ConvertDistance(previousDistanceUnit, currentDistanceUnit, 1.0f);
                IList<Layer> layers = m_Document.Layers;
                int layerIndex = 0;
                while (layerIndex < layers.Count)
                {
                    Layer layer = layers[layerIndex];
                    int shapeIndex = 0;
                    while (shapeIndex < layer.Shapes.Count)
                    {
                        layer.Shapes[shapeIndex].Resize(ratio);
                        shapeIndex++;
                    }

                    layerIndex++;
                }
            }
        }

        /// <summary>
        /// ORs the flag into the pending set without repainting. A later CheckSupplyInvalidateFlags
        /// or Invalidate does the painting.
        /// </summary>
        internal void InvalidateFlags(UpdateFlags flag)
        {
            CurrentInvalidateFlags = CurrentInvalidateFlags | flag;
        }

        /// <summary>
        /// This overload replaces the pending flags rather than adding to them, so passing
        /// UpdateFlags.None clears everything pending. With refreshView false, a repaint happens
        /// only if the new flags are non-zero.
        /// </summary>
        internal void InvalidateFlags(UpdateFlags flags, bool refreshView)
        {
            m_InvalidateFlags = flags;
            if (refreshView)
            {
                RefreshView();
            }
            else
            {
                CheckSupplyInvalidateFlags();
            }
        }

        /// <summary>
        /// Adds the shapes of the selecting action to the selection, or removes those that are already selected.
        /// </summary>
        private void ToggleSelectedShapes(SelectingAction action)
        {
            // With Shift held, each hit shape flips: it is added if absent and removed if present,
            // so a shape listed twice among the hits ends where it began. Without Shift, the
            // selection is replaced by the hits.
            if ((Form.ModifierKeys & Keys.Shift) != Keys.None)
            {
                IEnumerator<ShapeBase> enumerator = action.SelectedShapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ShapeBase shape = enumerator.Current;
                        int index = m_SelectedShapes.IndexOf(shape);
                        if (index < 0)
                        {
                            m_SelectedShapes.Add(shape);
                        }
                        else
                        {
                            m_SelectedShapes.RemoveAt(index);
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }

                return;
            }

            m_SelectedShapes.Clear();
            m_SelectedShapes.AddRange(action.SelectedShapes);
        }

        /// <summary>
        /// Returns true as soon as any shape in the list is already in the current selection. An
        /// empty list gives false.
        /// </summary>
        private bool IsSelectedShapesInDocument(IList<ShapeBase> shapeList)
        {
            bool result = false;
            int index = 0;
            while (index < shapeList.Count)
            {
                if (IsSelectedShapesInDocument(shapeList[index]))
                {
                    result = true;
                    break;
                }

                index++;
            }

            return result;
        }

        private bool IsSelectedShapesInDocument(ShapeBase selectedShape)
        {
            bool result = false;
            int index = 0;
            while (index < m_SelectedShapes.Count)
            {
                if (selectedShape == m_SelectedShapes[index])
                {
                    result = true;
                    break;
                }

                index++;
            }

            return result;
        }

        private void RemoveShapesFromDocument(IEnumerable<ShapeBase> shapes)
        {
            // The shapes are copied first, and each ShapePath is looked up fresh. Indices shifted
            // by earlier removals therefore don't matter, and the source may be a list this loop
            // changes.
            List<ShapeBase> removeShapeList = shapes.ToList();
            int index = 0;
            while (index < removeShapeList.Count)
            {
                var shapePath = ShapePath.Create(removeShapeList[index], m_Document);
                if (shapePath != null)
                {
                    m_Document.Layers[shapePath.LayerIndex].Shapes.RemoveAt(shapePath.ShapeIndex);
                }
                else
                {
                    // Throws on the first shape ShapePath can't locate, and shapes removed before
                    // it stay removed. A shape listed twice fails on its second occurrence.
                    throw new InvalidOperationException(Resources.ErrorUnmatchedShapeIndex);
                }

                index++;
            }
        }

        private void ResizeCanvas()
        {
            if (m_ShowMode)
            {
                m_DrawManager.ResizeClippingRegion(this.ClientRectangle.Width, this.ClientRectangle.Height);
                RefreshView();
            }
        }

        private void ShowContextMenu(MouseEventArgs e)
        {
            var infoList = new List<ContextMenuItemInfo>();
            // Handlers fill infoList through the event args. The menu appears only if at least one
            // item was added and no handler set Cancel. Coordinates stay in pixels.
            var requestArgs = new ContextMenuRequestedEventArgs(infoList, this, new Point(e.X, e.Y));
            if (ContextMenuRequested != null)
            {
                ContextMenuRequested.Invoke(this, requestArgs);
            }

            if (infoList != null)
            {
                if (infoList.Count > 0)
                {
                    if (!requestArgs.Cancel)
                    {
                        var menuList = CreateMenuList(requestArgs.Items);
                        var contextMenu = new ContextMenu();
                        contextMenu.MenuItems.AddRange(menuList.ToArray());
                        contextMenu.Show(this, new Point(e.X, e.Y));
                    }
                }
            }
        }
        
        internal void ShowContextMenu(IList<ContextMenuItemInfo> infoList, Point3D showPoint)
        {
            if (infoList != null)
            {
                if (infoList.Count > 0)
                {
                    var menuList = CreateMenuList(infoList);
                    var contextMenu = new ContextMenu();
                    contextMenu.MenuItems.AddRange(menuList.ToArray());
                    // showPoint is in real coordinates and is converted to pixels, truncated to
                    // whole numbers, before the menu is shown. This overload raises no event and
                    // has no Cancel step.
                    var locationInPixel = this.ToPixel(showPoint.X, showPoint.Y, 0.0f);
                    contextMenu.Show(this, new Point((int)locationInPixel.X, (int)locationInPixel.Y));
                }
            }
        }

        private List<System.Windows.Forms.MenuItem> CreateMenuList(IList<ContextMenuItemInfo> menuInfoList)
        {
            List<System.Windows.Forms.MenuItem> subMenuList = new List<System.Windows.Forms.MenuItem>();
            for (int index = 0; index < menuInfoList.Count; index++)
            {
                ContextMenuItemInfo info = menuInfoList[index];
                var subMenu = new System.Windows.Forms.MenuItem();
                subMenu.Text = info.Text;
                subMenu.Checked = info.IsChecked;
                subMenu.Enabled = info.IsEnabled;
                // Every item, including those with sub-items, gets the click handler. Tag must
                // carry the item's info, because SelectMenuItem reads it back from there.
                subMenu.Click += new EventHandler(SelectMenuItem);
                if (info.SubItems != null)
                {
                    List<System.Windows.Forms.MenuItem> subItems = CreateMenuList(info.SubItems);
                    subMenu.MenuItems.AddRange(subItems.ToArray());
                }

                subMenu.Tag = info;
                subMenuList.Add(subMenu);
            }

            return subMenuList;
        }

        private void SelectMenuItem(object sender, EventArgs e)
        {
            var item = sender as System.Windows.Forms.MenuItem;
            if (item != null)
            {
                ContextMenuItemInfo info = item.Tag as ContextMenuItemInfo;
                info.Invoke();
            }
        }

        private void ActivateSelectingAction()
        {
            // Outside show mode m_SelectingAction is null, so after any action completes there is
            // no active action.
            m_ActiveAction = m_SelectingAction;
            NextCursor = CursorProvider.GetCursor(CursorKind.Select);
        }
        
        private void EnsureDefaultLayer()
        {
            // When the document has lost all its layers, a named default layer is recreated and
            // selected. The viewport is marked and repainted either way.
            if (m_Document.Layers.Count == 0)
            {
                Layer layer = new Layer();
                layer.Name = Resources.DefaultLayerName;
                m_Document.Layers.Add(layer);
                this.SelectedLayer = m_Document.Layers[0];
            }

            InvalidateFlags(UpdateFlags.Viewport);
            RefreshView();
        }

        private void UpdateCursor()
        {
            Cursor = m_NextCursor;
        }

        private void CancelActiveAction()
        {
            if (m_ActiveAction != null)
            {
                // The selecting action is the resting state and is never cancelled.
                if (!(m_ActiveAction is SelectingAction))
                {
                    m_ActiveAction.Cancel();
                }
            }
        }

        private void RefreshSelectedShapes()
        {
            m_DrawManager.SetSelectedShapes(m_SelectedShapes);
            if (m_TreeExplorerObject != null)
            {
                m_TreeExplorerObject.SelectShapes(m_SelectedShapes);
            }

            // Refresh paints synchronously, so the new selection highlight is visible before this
            // method returns.
            Refresh();
        }
        
        /// <summary>
        /// Updates the control area whose size is determined by the clipping rectangle.
        /// </summary>
        /// <param name="g">Contains the Graphics object, which is a drawing surface in GDI+.</param>
        private void UpdateClippingRectangle(System.Drawing.Graphics g)
        {
            // Drawing order matters here. The active action's overlay is drawn before the shapes,
            // jump lines and scan path go on top of the shapes, and rulers go last so they cover
            // the canvas edges.
            m_DrawManager.DrawClippingRectangle(g);
            if (m_ActiveAction != null)
            {
                m_ActiveAction.OnDraw(m_DrawManager);
            }

            m_DrawManager.DrawShapes();
            m_JumpInfoManager.OnDraw(m_DrawManager);
            m_ScanPathHandler.OnDraw((ICanvasDraw)m_DrawManager);
            UpdateCanvasComponents(g);
        }

        /// <summary>
        /// Updates the canvas components
        /// </summary>
        /// <param name="g">Graphics context</param>
        private void UpdateCanvasComponents(System.Drawing.Graphics g)
        {
            m_RulerManager.Draw(g);
        }
          
        /// <summary>
        /// Updates the zoom factor and the viewport origin so that the location under the mouse stays in place.
        /// </summary>
        /// <param name="mouseEventArgs">Customized mouse event data.</param>
        private void UpdateCanvas(MouseActionEventArgs mouseEventArgs)
        {
            // One wheel notch (Delta 120) multiplies the zoom factor by m_ZoomInFactor, and a
            // notch the other way divides by it. Fine-grained wheels give fractional powers.
            // Example: zoom 1.0 with Delta 120 gives 1.0 / 1.2^-1 = 1.2, and Delta -240 gives 1.0
            // * 1.2^-2 ≈ 0.694. Results are clamped to m_MaxZoomFactor and m_MinZoomFactor.
            double zoomInBase = m_ZoomInFactor;
            double zoomOutBase = m_ZoomInFactor;
            float newZoomFactor = 1.0f;
            float currentZoomFactor = m_DrawManager.ZoomFactor;
            if (mouseEventArgs.Delta > 0)
            {
                newZoomFactor = (float)(currentZoomFactor / Math.Pow(zoomInBase, -mouseEventArgs.Delta / 120.0));
                if (newZoomFactor > m_MaxZoomFactor)
                {
                    newZoomFactor = m_MaxZoomFactor;
                }
            }
            else if (mouseEventArgs.Delta < 0)
            {
                newZoomFactor = (float)(currentZoomFactor * Math.Pow(zoomOutBase, mouseEventArgs.Delta / 120.0));
                if (newZoomFactor < m_MinZoomFactor)
                {
                    newZoomFactor = m_MinZoomFactor;
                }
            }

            // The mouse position here is in real coordinates, converted by ToReal before this
            // call, and the origin is pulled toward it by the zoom ratio. Example: origin 0, mouse
            // at 10, zoom going from 1 to 2 gives (0 - 10) / 2 + 10 = 5.
            m_DrawManager.ViewOriginX = (m_DrawManager.ViewOriginX - mouseEventArgs.X) / (newZoomFactor / currentZoomFactor) + mouseEventArgs.X;
            m_DrawManager.ViewOriginY = (m_DrawManager.ViewOriginY - mouseEventArgs.Y) / (newZoomFactor / currentZoomFactor) + mouseEventArgs.Y;
            m_DrawManager.ZoomFactor = newZoomFactor;
            // UpdateDrawOrigin runs only after the origin and the zoom factor are both set, so it
            // sees the final pair.
            m_DrawManager.UpdateDrawOrigin();
            InvalidateFlags(UpdateFlags.Viewport);
        }

        private void SelectLayerOfFirstShape(IEnumerator<ShapeBase> enumerator)
        {
            // Only the first shape decides the layer. An empty sequence leaves SelectedLayer
            // unchanged.
            if (enumerator.MoveNext())
            {
                var shapePath = ShapePath.Create(enumerator.Current, m_Document);
                SelectedLayer = m_Document.Layers[shapePath.LayerIndex];
            }
        }

        #endregion Private methods


        #region Event response methods

        private void TreeExplorer_ShapesSelected(object sender, ShapeEventArgs e)
        {
            SelectShapes(e.Shapes);
            // SelectLayerOfFirstShape runs after EnsureDefaultLayer, so the first shape's layer
            // overrides the default layer selection.
            EnsureDefaultLayer();
            SelectLayerOfFirstShape(e.Shapes.GetEnumerator());
            if (ShapesSelected != null)
            {
                ShapesSelected.Invoke(this, e);
            }
        }

        private void TreeExplorer_ShapesChanged(object sender, ShapeEventArgs e)
        {
            Invalidate();
            EnsureDefaultLayer();
            SelectLayerOfFirstShape(e.Shapes.GetEnumerator());
        }

        private void TreeExplorer_LayerChanged(object sender, LayerEventArgs e)
        {
            Invalidate();
            EnsureDefaultLayer();
            SelectedLayer = e.Layer;
        }

        private void TreeExplorer_LayerSelected(object sender, LayerEventArgs e)
        {
            SelectedLayer = e.Layer;
        }

        private void TreeExplorer_ShapePropertyChanged(object sender, ShapeEventArgs e)
        {
            m_JumpInfoManager.Invalidate();
            RefreshView();
        }

        private void TreeExplorer_LayerPropertyChanged(object sender, LayerEventArgs e)
        {
            m_JumpInfoManager.Invalidate();
            RefreshView();
        }

        private void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // Actions receive the position in real coordinates, not pixels.
            var realLocation = this.ToReal(e.X, e.Y, 0);
            MouseActionEventArgs mouseActionEventArgs = new MouseActionEventArgs(e.Button, e.Clicks, e.Delta, realLocation, Form.ModifierKeys);
            PanningAction panningAction;

            // The middle button always starts a new panning action, whatever action was active.
            // When it completes, Action_Completed returns control to the selecting action.
            if (e.Button == MouseButtons.Middle)
            {
                panningAction = new PanningAction();
                this.m_ActiveAction = panningAction;
                panningAction.Completed += Action_Completed;
                panningAction.Initialize(this);
                panningAction.OnMouseDown(mouseActionEventArgs);
            }
            else
            {
                if (this.m_ActiveAction != null)
                {
                    this.m_ActiveAction.OnMouseDown(mouseActionEventArgs);
                }

                // The right button opens the context menu only if the active action didn't mark
                // the event as handled.
                if (!mouseActionEventArgs.Handled)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        ShowContextMenu(e);
                    }
                }
            }

            this.CheckSupplyInvalidateFlags();
            UpdateCursor();
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            var realLocation = this.ToReal(e.X, e.Y, 0);
            MouseActionEventArgs mouseActionEventArgs = new MouseActionEventArgs(e.Button, e.Clicks, e.Delta, realLocation, Form.ModifierKeys);

            if (this.m_ActiveAction != null)
            {
                this.m_ActiveAction.OnMouseMove(mouseActionEventArgs);
            }

            this.CheckSupplyInvalidateFlags();
            UpdateCursor();
        }

        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            var realLocation = this.ToReal(e.X, e.Y, 0);
            MouseActionEventArgs mouseActionEventArgs = new MouseActionEventArgs(e.Button, e.Clicks, e.Delta, realLocation, Form.ModifierKeys);

            if (this.m_ActiveAction != null)
            {
                this.m_ActiveAction.OnMouseUp(mouseActionEventArgs);
            }

            // The ruler manager gets mouse-up only after the active action has handled it.
            m_RulerManager.OnMouseUp(mouseActionEventArgs);
            this.CheckSupplyInvalidateFlags();
            UpdateCursor();
        }

        private void Canvas_MouseWheel(object sender, MouseEventArgs e)
        {
            var realLocation = this.ToReal(e.X, e.Y, 0);
            MouseActionEventArgs mouseActionEventArgs = new MouseActionEventArgs(e.Button, e.Clicks, e.Delta, realLocation, Form.ModifierKeys);
            UpdateCanvas(mouseActionEventArgs);
            // Raising MouseMove after the zoom lets the active action see the cursor at its new
            // real location, because the same pixel now maps to a different real point.
            OnMouseMove(e);
            this.CheckSupplyInvalidateFlags();
            UpdateCursor();
        }

        private void Canvas_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_ActiveAction != null)
            {
                m_ActiveAction.OnKeyDown(e);
            }

            CheckSupplyInvalidateFlags();
            UpdateCursor();
        }

        private void Canvas_SizeChanged(object sender, System.EventArgs e)
        {
            ResizeCanvas();
        }

        private void Canvas_Resize(object sender, System.EventArgs e)
        {
            ResizeCanvas();
        }

        /// <summary>
        /// Paints the canvas, or a notification when the control is not in show mode.
        /// </summary>
        /// <param name="e">The paint event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clearing to Ivory first gives both branches a known background.
            this.m_Graphics = e.Graphics;
            this.m_Graphics.Clear(Color.Ivory);

            if (m_ShowMode)
            {
                base.OnPaint(e);
                UpdateClippingRectangle(this.m_Graphics);
                return;
            }

            base.OnPaint(e);
            this.m_Graphics.DrawString(Resources.ViewerModeNotification, SystemFonts.DefaultFont, Brushes.Red, new System.Drawing.PointF((this.Width / 2) - 150, this.Height / 2));
        }

        private void Action_Completed(object sender, EventArgs e)
        {
            ActivateSelectingAction();
            Invalidate();
        }

        private void Selecting_Completed(object sender, System.EventArgs e)
        {
            // The cast assumes the selecting action is the active one when its Completed event
            // fires.
            SelectingAction selectingAction = (SelectingAction)m_ActiveAction;
            if (selectingAction != null)
            {
                bool replaceSelection = true;
                IList<ShapeBase> hitShapes = selectingAction.SelectedShapes;
                // Shift with hits toggles the hit shapes. A plain click, not a region, on a shape
                // that is already selected starts a MovingShapeAction and keeps the selection.
                // Every other case replaces the selection with the hits, and a click on empty
                // space leaves it empty.
                if (hitShapes.Count > 0)
                {
                    if ((Form.ModifierKeys & Keys.Shift) != Keys.None)
                    {
                        replaceSelection = false;
                        ToggleSelectedShapes(selectingAction);
                    }
                    else
                    {
                        if (!selectingAction.IsRegionSelection)
                        {
                            if (IsSelectedShapesInDocument(selectingAction.SelectedShapes))
                            {
                                replaceSelection = false;
                                MovingShapeAction movingAction = new MovingShapeAction();
                                m_ActiveAction = movingAction;
                                movingAction.Completed += Action_Completed;
                                movingAction.Initialize(this);
                            }
                        }
                    }
                }

                if (replaceSelection)
                {
                    m_SelectedShapes.Clear();
                    m_SelectedShapes.AddRange(selectingAction.SelectedShapes);
                }

                RefreshSelectedShapes();

                if (ShapesSelected != null)
                {
                    ShapeEventArgs args = new ShapeEventArgs(m_SelectedShapes);
                    ShapesSelected.Invoke(this, args);
                }

                // Reset runs on the selecting action itself, even after a moving action has become
                // the active one.
                selectingAction.Reset();
            }

            // Passing None clears every pending flag and forces a repaint.
            InvalidateFlags(UpdateFlags.None, true);
        }
        
        #endregion Event response methods

        /// <summary>
        /// Invalidates the jump and scan path viewers and refreshes the canvas.
        /// </summary>
        public void InvalidateViewers()
        {
            // Both viewers are marked stale first; then pending flags are cleared and the canvas
            // repaints.
            m_JumpInfoManager.Invalidate();
            m_ScanPathHandler.Invalidate();
            InvalidateFlags(UpdateFlags.None, true);
        }

        internal void AddShapeToSelection(ShapeBase shape)
        {
            // There is no duplicate check. The event fires before the canvas repaints the
            // selection.
            m_SelectedShapes.Add(shape);
            if (ShapesSelected != null)
            {
                ShapeEventArgs args = new ShapeEventArgs(m_SelectedShapes);
                ShapesSelected.Invoke(this, args);
            }

            RefreshSelectedShapes();
        }

        internal void NotifyShapePropertyChanged(ShapeBase shape)
        {
            // The repaint is only requested here, so ShapePropertyChanged handlers run before the
            // paint happens.
            Invalidate();
            ShapeEventArgs args = new ShapeEventArgs(shape);
            if (ShapePropertyChanged != null)
            {
                ShapePropertyChanged.Invoke(this, args);
            }
        }

        /// <summary>
        /// Gets the top of the clipping rectangle.
        /// </summary>
        public float ClippingRectangleTop
        {
            get { return m_DrawManager.ClippingRectangleTop; }
        }

        /// <summary>
        /// Gets the bottom of the clipping rectangle.
        /// </summary>
        public float ClippingRectangleBottom
        {
            get
            {
                return m_DrawManager.ClippingRectangleBottom;
            }
        }

        /// <summary>
        /// Gets the left side of the clipping rectangle.
        /// </summary>
        public float ClippingRectangleLeft
        {
            get
            {
                return m_DrawManager.ClippingRectangleLeft;
            }
        }

        /// <summary>
        /// Gets the right side of the clipping rectangle.
        /// </summary>
        public float ClippingRectangleRight
        {
            get
            {
                return m_DrawManager.ClippingRectangleRight;
            }
        }
        
        /// <summary>
        /// Deletes shapes that are currently selected.
        /// </summary>
        public void DeleteSelectedShapes()
        {
            // Removal happens before ShapesDeleted is raised, so handlers see the document without
            // these shapes. If removal throws, no event is raised and the active action is not
            // cancelled.
            RemoveShapesFromDocument(m_SelectedShapes);

            var eventArgs = new ShapeEventArgs(m_SelectedShapes);
            if (ShapesDeleted != null)
            {
                ShapesDeleted.Invoke(this, eventArgs);
            }

            CancelActiveAction();
            InvalidateViewers();
            InvalidateFlags(UpdateFlags.Viewport);
            UpdateDrawing();
        }

        /// <summary>
        /// Sets the shapes in the list as selected.
        /// </summary>
        /// <param name="shapeList">A list of shapes to be selected.</param>
        public void SelectShapes(IEnumerable<ShapeBase> shapeList)
        {
            // Keeps only shapes that are selectable and sit directly in a layer whose IsSelected
            // is false. Any other shape in shapeList is dropped without notice. The old selection
            // is cleared even when nothing qualifies.
            m_SelectedShapes.Clear();
            List<Layer> notSelectedLayerList = new List<Layer>();
            int layerIndex = 0;
            while (layerIndex < m_Document.Layers.Count)
            {
                if (!m_Document.Layers[layerIndex].IsSelected)
                {
                    notSelectedLayerList.Add(m_Document.Layers[layerIndex]);
                }
                layerIndex++;
            }

            IEnumerator<ShapeBase> enumerator = shapeList.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ShapeBase current = enumerator.Current;
                    if (current.IsSelectable)
                    {
                        bool flag = false;
                        layerIndex = 0;
                        while (layerIndex < notSelectedLayerList.Count)
                        {
                            if (notSelectedLayerList[layerIndex].Shapes.Contains(current))
                            {
                                flag = true;
                                break;
                            }

                            layerIndex++;
                        }

                        if (flag)
                        {
                            m_SelectedShapes.Add(current);
                        }
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            RefreshSelectedShapes();
            InvalidateFlags(UpdateFlags.None, true);
        }
        
        /// <summary>
        /// Converts all shape in the document to the specified distance unit.
        /// </summary>
        /// <param name="previousDistanceUnit">The previous distance unit.</param>
        /// <param name="currentDistanceUnit">The current distance unit.</param>
        public void ConvertShapeDocumentToUnit(DistanceUnit previousDistanceUnit, DistanceUnit currentDistanceUnit)
        {
            // The unit is applied before resizing. The ratio is one previous unit expressed in the
            // new unit; millimeters to inches gives about 0.03937. When both units are the same,
            // the resize is skipped but the unit is still applied.
            m_Document.ApplyDistanceUnit(currentDistanceUnit);
            ResizeShapesToUnit(previousDistanceUnit, currentDistanceUnit);
            UpdateDrawing();
        }

        /// <summary>
        /// Creates a new group shape by grouping the shapes that are currently selected.
        /// </summary>
        public void GroupSelectedShapes()
        {
            if (m_SelectedShapes.Count > 0)
            {
                // The group goes into the layer of the first selected shape, or into layer 0 if
                // that shape can't be located.
                int selectedLayerIndex = 0;
                var shapePath = ShapePath.Create(m_SelectedShapes[0], m_Document);

                if (shapePath != null)
                {
                    selectedLayerIndex = shapePath.LayerIndex;
                }

                // The snapshot keeps the grouped shapes fixed, so a ShapesDeleted handler that
                // changes the selection doesn't change which shapes go into the group.
                IList<ShapeBase> selectedShapes = m_SelectedShapes.ToArray();
                this.RemoveShapesFromDocument(m_SelectedShapes);

                var eventArgs = new ShapeEventArgs(m_SelectedShapes);
                if (ShapesDeleted != null)
                {
                    ShapesDeleted.Invoke(this, eventArgs);
                }

                InvalidateViewers();

                Group group = new Group();
                group.AddShapes(selectedShapes);
                // The group is appended at the end of that layer's shape list, after the removals.
                m_Document.Layers[selectedLayerIndex].Shapes.Add(group);
                var newShapeEventArgs = new ShapeEventArgs(group);
                if (ShapesAdded != null)
                {
                    ShapesAdded.Invoke(this, newShapeEventArgs);
                }

                Invalidate();
            }

        }

        /// <summary>
        /// Zooms in the viewer.
        /// </summary>
        public void ZoomIn()
        {
            // Zooms about the draw origin that UpdateDrawOrigin recomputes, not about the cursor.
            // Example: 15 * 1.2 = 18, which is clamped to 16.
            float zoomFactor = m_DrawManager.ZoomFactor * m_ZoomInFactor;
            if (zoomFactor > m_MaxZoomFactor)
            {
                zoomFactor = m_MaxZoomFactor;
            }

            m_DrawManager.ZoomFactor = zoomFactor;
            m_DrawManager.UpdateDrawOrigin();
            InvalidateFlags(UpdateFlags.Viewport);
            Invalidate();
        }

        /// <summary>
        /// Zooms out the viewer.
        /// </summary>
        public void ZoomOut()
        {
            // Example: 0.00016 / 1.2 ≈ 0.000133, which is clamped to 0.00015.
            float zoomFactor = m_DrawManager.ZoomFactor / this.m_ZoomInFactor;
            if (zoomFactor < this.m_MinZoomFactor)
            {
                zoomFactor = this.m_MinZoomFactor;
            }

            this.m_DrawManager.ZoomFactor = zoomFactor;
            this.m_DrawManager.UpdateDrawOrigin();
            InvalidateFlags(UpdateFlags.Viewport);
            Invalidate();
        }

        /// <summary>
        /// Sets the current viewport.
        /// </summary>
        /// <param name="viewOriginX">The x-value at the upper left corner of the viewport.</param>
        /// <param name="viewOriginY">The y-value at the upper left corner of the viewport.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        public void UpdateViewport(float viewOriginX, float viewOriginY, float zoomFactor)
        {
            // No clamping happens here; the zoom factor is used as given.
            m_DrawManager.ViewOriginX = viewOriginX;
            m_DrawManager.ViewOriginY = viewOriginY;
            m_DrawManager.ZoomFactor = zoomFactor;
            m_DrawManager.UpdateDrawOrigin();
            InvalidateFlags(UpdateFlags.Viewport);
            Invalidate();
        }

        /// <summary>
        /// Updates the viewer screen.
        /// You have to call this method when you want to update the viewer.
        /// </summary>
        public void UpdateDrawing()
        {
            Invalidate();
            if (m_TreeExplorerObject != null)
            {
                m_TreeExplorerObject.Reset();
            }
        }

        /// <summary>
        /// Converts the specified distance in real coordinates into a distance in pixel.
        /// </summary>
        /// <param name="realDistance">The distance to convert.</param>
        /// <returns>A value in pixel that represents the converted distance.</returns>
        public float DistanceToPixel(float realDistance)
        {
            return m_DrawManager.DistanceToPixel(realDistance);
        }

        /// <summary>
        /// Converts the specified pixel distance into the real distance.
        /// </summary>
        /// <param name="pixelDistance">The distance in pixel to convert.</param>
        /// <returns>A value in real coordinates that represents the converted distance.</returns>
        public float DistanceToReal(float pixelDistance)
        {
            return m_DrawManager.DistanceToReal(pixelDistance);
        }

        /// <summary>
        /// Converts the specified position in real coordinates into the corresponding position in pixel.
        /// </summary>
        /// <param name="realX">The X value of the position in real coordinates.</param>
        /// <param name="realY">The Y value of the position in real coordinates.</param>
        /// <param name="realZ">The Z value of the position in real coordinates.</param>
        /// <returns>The Point3D structure that represents the converted location.</returns>
        public Point3D ToPixel(float realX, float realY, float realZ)
        {
            return m_DrawManager.ToPixel(realX, realY, realZ);
        }

        /// <summary>
        /// Converts the specified position in pixel into the corresponding position in real coordinates.
        /// </summary>
        /// <param name="pixelX">The X value of the position in pixel.</param>
        /// <param name="pixelY">The Y value of the position in pixel.</param>
        /// <param name="pixelZ">The Z value of the position in pixel.</param>
        /// <returns>The Point3D structure that represents the converted location.</returns>
        public Point3D ToReal(float pixelX, float pixelY, float pixelZ)
        {
            return m_DrawManager.ToReal(pixelX, pixelY, pixelZ);
        }
        /// <summary>
        /// Puts the action of this control into panning mode.
        /// </summary>
        public void StartPanning()
        {
            PanningAction panning = new PanningAction();
            m_ActiveAction = panning;
            panning.Completed += Action_Completed;
            panning.Initialize(this);
        }

        /// <summary>
        /// Puts the action of this control into a mode that starts to move all shapes to the origin.
        /// </summary>
        public void StartMoveShapesToOrigin()
        {
            MovingOriginAction action = new MovingOriginAction(MoveOriginMode.Center);
            m_ActiveAction = action;
            action.Completed += Action_Completed;
            action.Initialize(this);
        }

        /// <summary>
        /// Puts the action of this control into marking order change mode
        /// </summary>
        public void StartMarkingOrderChange()
        {
            ChangeMarkingOrderAction action = new ChangeMarkingOrderAction();
            m_ActiveAction = action;
            action.Completed += Action_Completed;
            action.Initialize(this);
        }

        /// <summary>
        /// Scales all shapes in the specified shape list.
        /// </summary>
        /// <param name="shapeList">A list of shapes to be scaled.</param>
        /// <param name="scaleFactor">The scale factor to be applied to all shape in the list.</param>
        public void ScaleShapes(IEnumerable<ShapeBase> shapeList, float scaleFactor)
        {
            CancelActiveAction();
            // Scaling is about the center of the combined bounding box: move the center to the
            // origin, scale, then move back. Example: with center (10, 5) and factor 2, a point at
            // (12, 5) goes to (2, 0), then (4, 0), then (14, 5). When no bounding box is found,
            // nothing is scaled but the canvas still repaints.
            BoundingBox box = new BoundingBox();
            if (ShapeUtil.GetBoundingBoxOfShapes(shapeList, box))
            {
                Point3D center = box.Center;
                ShapeUtil.MoveShapes(shapeList, -center.X, -center.Y, 0.0f);
                ShapeUtil.ScaleShapes(shapeList, scaleFactor);
                ShapeUtil.MoveShapes(shapeList, center.X, center.Y, 0.0f);
            }

            Invalidate();
        }

        /// <summary>
        /// Moves all shapes in the specified shape list in the specified direction.
        /// </summary>
        /// <param name="shapeList">A list of shapes to be moved.</param>
        /// <param name="dx">The x direction in real distance.</param>
        /// <param name="dy">The y direction in real distance.</param>
        /// <param name="dz">The z direction in real distance</param>
        public void MoveShapes(IEnumerable<ShapeBase> shapeList, float dx, float dy, float dz)
        {
            // Any non-selecting action is cancelled before the shapes change, and every shape gets
            // the same offset.
            CancelActiveAction();
            var enumerator = shapeList.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Move(dx, dy, dz);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Rotates all shapes in the specified shape list by the specified angle.
        /// </summary>
        /// <param name="shapeList">A list of shapes to be rotated.</param>
        /// <param name="angle">The angle of rotation.</param>
        /// <param name="refPointX">The x value of the reference point.</param>
        /// <param name="refPointY">The y value of the reference point.</param>
        public void RotateShapes(IEnumerable<ShapeBase> shapeList, float angle, float refPointX, float refPointY)
        {
            // Every shape turns about the same reference point. Any non-selecting action is
            // cancelled before the shapes change.
            CancelActiveAction();
            var enumerator = shapeList.GetEnumerator();

            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Rotate(angle, refPointX, refPointY);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Rotates all shapes in the specified shape list by the specified angle.
        /// </summary>
        /// <param name="shapeList">A list of shapes to be rotated.</param>
        /// <param name="angle">The angle of rotation.</param>
        public void RotateShapes(IEnumerable<ShapeBase> shapeList, float angle)
        {
            CancelActiveAction();
            // The whole set rotates about the center of its combined bounding box, so the shapes
            // turn as one. With no bounding box nothing rotates, but the canvas still repaints.
            BoundingBox box = new BoundingBox();
            if (ShapeUtil.GetBoundingBoxOfShapes(shapeList, box))
            {
                Point3D center = box.Center;
                ShapeUtil.RotateShapes(shapeList, angle, center.X, center.Y);
            }

            Invalidate();
        }

        /// <summary>
        /// Clears selected shapes.
        /// </summary>
        public void ClearSelectedShapes()
        {
            this.m_SelectedShapes.Clear();
            this.RefreshSelectedShapes();
            InvalidateFlags(UpdateFlags.None, true);
        }
        
        /// <summary>
        /// Cancels the active action unless it is the selecting action.
        /// </summary>
        public void ClearAllActions()
        {
            CancelActiveAction();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                if (this.m_DrawManager != null)
                {
                    // The draw manager and ruler manager are disposed here together with the
                    // designer components.
                    this.m_DrawManager.Dispose();
                }

                if (this.m_RulerManager != null)
                {
                    this.m_RulerManager.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "Canvas";
            this.Size = new System.Drawing.Size(568, 517);
            this.Resize += new System.EventHandler(Canvas_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(Canvas_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(Canvas_MouseDown);
            this.SizeChanged += new System.EventHandler(Canvas_SizeChanged);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(Canvas_MouseMove);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(Canvas_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
