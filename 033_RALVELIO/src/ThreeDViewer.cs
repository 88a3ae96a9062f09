using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ThreeDCore;

namespace RALVELIO
{
    public class ThreeDViewer : UserControl
    {
        #region Event declaration

        #region Delegate declaration

        /// <summary>
        /// These delegate fields stay as members for the lifetime of the control. The native side
        /// holds only function pointers to them, and a delegate with no managed reference left can
        /// be garbage collected while native code still calls it.
        /// </summary>
        private delegate void ZoomPercentageChanged();
        private ThreeDViewer.ZoomPercentageChanged zoomPercentageChanged;

        private delegate void MaximumLightLimitOccuredDelegate();
        private ThreeDViewer.MaximumLightLimitOccuredDelegate maximumLightLimitOccured;

        private delegate void ShapesSelectedDelegate();
        private ThreeDViewer.ShapesSelectedDelegate shapesSelected;

        private delegate void SimulationStoppedDelegate();
        private ThreeDViewer.SimulationStoppedDelegate simulationStopped;

        private delegate void ExtrutionFaceDetected();
        private ThreeDViewer.ExtrutionFaceDetected extrutionFaceDetectedEvent;

        #endregion

        private event EventHandler ZoomValueChangedEvent;

        private event EventHandler SimulationStoppedEvent;

        /// <summary>
        /// Occurs when the zoom percentage of 3D view changes.
        /// </summary>
        public event EventHandler ZoomValueChanged
        {
            add
            {
                this.ZoomValueChangedEvent += value;
            }
            remove
            {
                this.ZoomValueChangedEvent -= value;
            }
        }

        /// <summary>
        /// Occurs when simulation of engraving has stopped.
        /// </summary>
        public event EventHandler SimulationStopped
        {
            add
            {
                this.SimulationStoppedEvent += value;
            }
            remove
            {
                this.SimulationStoppedEvent -= value;
            }
        }

        private EventHandler shapesSelectedEvent;

        /// <summary>
        /// Occurs when some shapes are selected.
        /// </summary>
        public event EventHandler ShapesSelected
        {
            add
            {
                this.shapesSelectedEvent += value;
            }
            remove
            {
                this.shapesSelectedEvent -= value;
            }
        }

        private EventHandler shapesDeletedByShortcutKeyEvent;

        /// <summary>
        /// Occurs when some shapes are deleted by clicked the shortcut key Delete.
        /// </summary>
        public event EventHandler ShapesDeletedByShortcutKey
        {
            add
            {
                this.shapesDeletedByShortcutKeyEvent += value;
            }
            remove
            {
                this.shapesDeletedByShortcutKeyEvent -= value;
            }
        }

        private EventHandler<MouseCoordinatesChangedEventArgs> mouseCoordinatesChangedEvent;

        /// <summary>
        /// Occurs when mouse coordinates are changed.
        /// </summary>
        public event EventHandler<MouseCoordinatesChangedEventArgs> MouseCoordinatesChanged
        {
            add
            {
                this.mouseCoordinatesChangedEvent += value;
            }
            remove
            {
                this.mouseCoordinatesChangedEvent -= value;
            }
        }

        private event EventHandler<KeyEventArgs> KeyUpEvent;

        /// <summary>
        /// Occurs when a key is released.
        /// </summary>
        public event EventHandler<KeyEventArgs> ThreeDViewerKeyUp
        {
            add
            {
                this.KeyUpEvent += value;
            }
            remove
            {
                this.KeyUpEvent -= value;
            }
        }

        private event EventHandler<MouseEventArgs> MouseUpEvent;

        /// <summary>
        /// Occurs when a mouse button is released.
        /// </summary>
        public event EventHandler<MouseEventArgs> ThreeDViewerMouseUp
        {
            add
            {
                this.MouseUpEvent += value;
            }
            remove
            {
                this.MouseUpEvent -= value;
            }
        }

        #endregion

        #region Public Properties

        public bool SuppressMouseEvents { get; set; }

        public bool SuppressKeyEvents { get; set; }

        private Point defaultAngleSelectorLocation = new Point(0, 0);
        public Point DefaultAngleSelectorRightCornerLocation
        {
            get { return defaultAngleSelectorLocation; }
            set { defaultAngleSelectorLocation = value; }
        }

        /// <summary>
        /// Each read asks the native side for the model pointer tied to this control's window
        /// handle, so reading it before the handle exists forces the handle to be created.
        /// </summary>
        public IntPtr DataModel
        {
            get
            {
                return NativeMethods.OnGetDataModel(Handle);
            }
        }

        public ObjectSelectionMode SelectionMode
        {
            get
            {
                return NativeMethods.GetSelectionMode(Handle);
            }
        }

        public double ZoomPercentage
        {
            get
            {
                return NativeMethods.OnGetZoomPercentage(Handle);
            }
        }

        /// <summary>
        /// The native call returns a flat array of string pointers with id and name interleaved:
        /// entry 2*i is the id and 2*i+1 is its name. With 8-byte pointers, pair 1 is read at byte
        /// offsets 16 and 24.
        /// </summary>
        public Dictionary<string, string> NameKeyPairsOfHiddenObjects
        {
            get
            {
                Dictionary<string, string> pairs = new Dictionary<string, string>();
                int noOfValues = 0;
                IntPtr namesAndIdStrings = NativeMethods.GetHiddenObjectsIdNamePair(Handle, out noOfValues);
                for (int i = 0; i < noOfValues; i++)
                {
                    string objectId = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(namesAndIdStrings, (2 * i) * IntPtr.Size));
                    string name = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(namesAndIdStrings, (2 * i + 1) * IntPtr.Size));
                    // When an id repeats, the first name read is kept and later names for that id
                    // are dropped, so Add never throws on a duplicate key.
                    if (!pairs.ContainsKey(objectId))
                    {
                        pairs.Add(objectId, name);
                    }
                }

                return pairs;
            }
        }

        /// <summary>
        /// Uses the same interleaved id and name layout as NameKeyPairsOfHiddenObjects, so pair i
        /// sits at pointer slots 2*i and 2*i+1.
        /// </summary>
        public Dictionary<string, string> NameKeyPairsOfSelectedObjects
        {
            get
            {
                Dictionary<string, string> pairs = new Dictionary<string, string>();
                int noOfValues = 0;
                IntPtr namesAndIdStrings = NativeMethods.GetSelectedObjectsIdNamePair(Handle, out noOfValues);
                for (int i = 0; i < noOfValues; i++)
                {
                    string objectId = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(namesAndIdStrings, (2 * i) * IntPtr.Size));
                    string name = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(namesAndIdStrings, (2 * i + 1) * IntPtr.Size));
                    if (!pairs.ContainsKey(objectId))
                    {
                        pairs.Add(objectId, name);
                    }
                }

                return pairs;
            }
        }

        public int NoOfSelectedShapes
        {
            get
            {
                return NativeMethods.GetNoOfSelectedShapes(Handle);
            }
        }

        /// <summary>
        /// Here the native array holds one ANSI string pointer per id. Entry i is read at byte
        /// offset i * IntPtr.Size, for example offset 12 for i = 3 in a 32-bit process. Duplicate
        /// ids are kept as they come.
        /// </summary>
        public Collection<string> HiddenObjectIds
        {
            get
            {
                Collection<string> ids = new Collection<string>();
                int noOfIds = 0;
                IntPtr idsStrings = NativeMethods.GetHiddenObjectIDsOnly(Handle, out noOfIds);
                for (int i = 0; i < noOfIds; i++)
                {
                    string objectId = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(idsStrings, i * IntPtr.Size));
                    ids.Add(objectId);
                }

                return ids;
            }
        }

        /// <summary>
        /// One string pointer per id, read at offset i * IntPtr.Size. The order is whatever the
        /// native side returns.
        /// </summary>
        public Collection<string> SelectedObjectIds
        {
            get
            {
                Collection<string> ids = new Collection<string>();
                int noOfIds = 0;
                IntPtr idsStrings = NativeMethods.GetSelectedObjectIDsOnly(Handle, out noOfIds);
                for (int i = 0; i < noOfIds; i++)
                {
                    string objectId = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(idsStrings, i * IntPtr.Size));
                    ids.Add(objectId);
                }

                return ids;
            }
        }

        /// <summary>
        /// Only selected shapes that are visible are listed, one string pointer per id.
        /// </summary>
        public Collection<string> SelectedVisibleShapeIds
        {
            get
            {
                Collection<string> ids = new Collection<string>();
                int noOfIds = 0;
                IntPtr idsStrings = NativeMethods.GetSelectedVisibleShapeIds(Handle, out noOfIds);
                for (int i = 0; i < noOfIds; i++)
                {
                    string objectId = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(idsStrings, i * IntPtr.Size));
                    ids.Add(objectId);
                }

                return ids;
            }
        }

        /// <summary>
        /// This flag only mirrors the last value passed to SetRulerVisibility. Setting it directly
        /// does not change the native ruler.
        /// </summary>
        public bool RulerVisibility { get; set; }

        /// <summary>
        /// This value only mirrors the last value passed to ChangeMarkingVolumeType. Setting it
        /// directly does not reach the native view.
        /// </summary>
        public MarkingVolumeType MarkingVolumeType { get; set; }

        public int UndoCount
        {
            get { return NativeMethods.GetUndoCount(this.Handle); }
        }

        public int RedoCount
        {
            get { return NativeMethods.GetRedoCount(this.Handle); }
        }
        #endregion

        public const double MinimumZoomFactor = 0.05;
        public const double MaximumZoomFactor = 100000;

        /// <summary>
        /// The angle selector is a child overlay used both for rotating objects about an axis and
        /// for rotating the view about the origin.
        /// </summary>
        AngleSelector angleSelector = new AngleSelector();

        /// <summary>
        /// Sub-viewers share this viewer's process and are keyed by the id the native side assigns
        /// in GetNewViewer.
        /// </summary>
        private Dictionary<int, ThreeDViewer> subViewers = new Dictionary<int, ThreeDViewer>();

        CoordinateSelector startCoordinateSelector = new CoordinateSelector();
        CoordinateSelector endCoordinateSelector = new CoordinateSelector();
        DoubleValueSelector extrusionLengthSelector = new DoubleValueSelector();
        private SuperTooltipInfo extrusionTooltipInfo = new SuperTooltipInfo(string.Empty, string.Empty, LocalizingResources.ThreeDViewer_EnterExtrusionLength, null, null, eTooltipColor.Default, false, false, new Size(90, 90));
        Apply2DImageCanvasButton apply2DImageCanvasButton = new Apply2DImageCanvasButton();
        Custom3DCursors custom3DCursors = new Custom3DCursors();
        private OperationMode operationMode;
        /// <summary>
        /// The last angle reported by the angle selector, used to turn absolute angles into step
        /// changes for view rotation. It is reset to 0 whenever the selector is hidden.
        /// </summary>
        private double oldAngle = 0;
        private SuperTooltip toolTip;
        /// <summary>
        /// When true, the next mouse-up restores mainCursor. StartOperation and MouseDown set it
        /// for operations that change the cursor only while dragging.
        /// </summary>
        private bool changeCursorToMainWhenMouseup = false;
        /// <summary>
        /// mainCursor is the cursor of the current selection mode. Operations fall back to it when
        /// they finish or are cancelled.
        /// </summary>
        private CursorType3D mainCursor;

        public ViewerConfigurations viewConfig;

        #region Constructors

        public ThreeDViewer()
        {
        }

        /// <summary>
        /// Instantiate the control
        /// </summary>
        /// <param name="project3D">Project Pointer</param>
        /// <param name="init">False means no need to initialize view, it will be initialized later</param>
        public ThreeDViewer(IntPtr project3D, bool init)
        {
            InitializeComponent();
            if (init)
            {
                NativeMethods.Init(project3D, Handle);
                this.BindEvents();
            }
            this.SetAngleSelector();
            this.SetSelectorControls();
            this.RulerVisibility = true;
            this.toolTip = new SuperTooltip();
        }

        /// <summary>
        /// Intialize with configurations
        /// </summary>
        /// <param name="project3D">Project pointer</param>
        /// <param name="config">Configurations</param>
        public ThreeDViewer(IntPtr project3D, ViewerConfigurations config)
        {
            this.viewConfig = config;
            NativeMethods.InitWithConfig(project3D, Handle, ref config);
            InitializeComponent();
            this.BindEvents();
            this.SetAngleSelector();
            this.SetSelectorControls();
            this.RulerVisibility = true;
            this.toolTip = new SuperTooltip();
        }

        /// <summary>
        /// Intialize with configurations and model pointer
        /// </summary>
        /// <param name="project3D">Project pointer</param>
        /// <param name="dataModel">Data Model pointer</param>
        /// <param name="config">Configurations</param>
        public ThreeDViewer(IntPtr project3D, IntPtr dataModel, ViewerConfigurations config)
        {
            this.viewConfig = config;
            this.InitializeComponent();
            NativeMethods.InitWithModelAndConfig(project3D, Handle, dataModel, ref config);
            this.BindEvents();
            this.SetAngleSelector();
            this.SetSelectorControls();
            this.RulerVisibility = true;
            this.toolTip = new SuperTooltip();
        }

        /// <summary>
        /// Create new view for active process to share the same dataModel
        /// </summary>
        /// <param name="project3D">Project pointer</param>
        /// <returns>New threedview control of the active process</returns>
        public ThreeDViewer GetNewViewer(IntPtr project3D)
        {
            ThreeDViewer threeDView = new ThreeDViewer();
            int viewerId = NativeMethods.GetNewViewerForProcess(Handle, threeDView.Handle);
            threeDView.InitializeUIControls();
            this.subViewers.Add(viewerId, threeDView);
            return threeDView;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Changes Logo Selection(logo shapes can be independently selected, so only the logo shapes need to be repainted instead of entire model)
        /// </summary>
        /// <param name="dataHolder">DataHolder that represents shape</param>
        /// <param name="select">if true, select shape, if false deselect shape</param>
        private void ChangeLogoSelection(IntPtr dataHolder, bool select)
        {
            NativeMethods.ChangeLogoSelection(Handle, dataHolder, select);
        }

        /// <summary>
        /// Redraws the 3dview
        /// </summary>
        public void RedrawThreeDView()
        {
            NativeMethods.RedrawView(Handle);
        }

        /// <summary>
        /// Activate Grid
        /// </summary>
        /// <param name="gridMode">Grid mode to select a particular grid</param>
        public void ActivateGrid(GridMode gridMode)
        {
            NativeMethods.OnActivateGrid(Handle, gridMode);
        }

        /// <summary>
        /// Starts an operation
        /// </summary>
        /// <param name="operationMode">Operation mode to select a particular operation type</param>
        public void StartOperation(OperationMode operationMode)
        {
            this.operationMode = operationMode;
            if (operationMode == OperationMode.Move || operationMode == OperationMode.Projection2DImagePlacement)
            {
                SetCursor(CursorType3D.Placement);
                changeCursorToMainWhenMouseup = true;
            }
            else if (operationMode == OperationMode.Rotation)
            {
                SetCursor(CursorType3D.Rotation);
                changeCursorToMainWhenMouseup = true;
            }
            else if (operationMode == OperationMode.MouseRotationWithAxis)
            {
                // This places the angle selector so that its right edge sits on the configured
                // corner. With the corner at x = 700 and a 120-pixel-wide selector, its left edge
                // is at x = 580.
                angleSelector.Location = new Point(DefaultAngleSelectorRightCornerLocation.X - angleSelector.Width, DefaultAngleSelectorRightCornerLocation.Y);
                angleSelector.Angle = 0;
                angleSelector.Visible = true;
                // Only axis rotation opens a new core command before the operation starts.
                ThreeDCoreMain.NewCommand(DataModel);
                SetCursor(CursorType3D.Default);
            }
            else if (operationMode == OperationMode.ViewRotationRespectToOrigin)
            {
                // View rotation about the origin shows the same selector but leaves the cursor
                // unchanged.
                angleSelector.Location = new Point(DefaultAngleSelectorRightCornerLocation.X - angleSelector.Width, DefaultAngleSelectorRightCornerLocation.Y); ;
                angleSelector.Angle = 0;
                angleSelector.Visible = true;
            }
            else if (operationMode == OperationMode.ViewRotation)
            {
                SetCursor(CursorType3D.Default);
                changeCursorToMainWhenMouseup = true;
            }
            else if (operationMode == OperationMode.Pan)
            {
                SetCursor(CursorType3D.OpenHand);
            }
            NativeMethods.OnStartOperation(Handle, operationMode);
        }

        /// <summary>
        /// Change View Directions
        /// </summary>
        /// <param name="viewingDirection">View direction</param>
        public void ViewDirection(ViewingDirection viewingDirection)
        {
            NativeMethods.OnViewDirections(Handle, viewingDirection);
        }

        /// <summary>
        /// Zoom In
        /// </summary>
        public void ZoomIn()
        {
            NativeMethods.OnZoomIn(Handle);
        }

        /// <summary>
        /// Zoom Out
        /// </summary>
        public void ZoomOut()
        {
            NativeMethods.OnZoomOut(Handle);
        }

        /// <summary>
        /// Perform zooming with specific factor
        /// </summary>
        /// <param name="value">Value that defines the zoom level</param>
        public void Zoom(double value)
        {
            NativeMethods.OnZoom(Handle, value);
        }

        /// <summary>
        /// Fit the drawing to view port of control
        /// </summary>
        public void FitToScreen()
        {
            NativeMethods.OnFitToScreen(Handle);
        }

        /// <summary>
        /// This will set how according to which axis the Z clipping should be done
        /// </summary>
        /// <param name="type">Z clipping type according to the three axises</param>
        public void SetZClippingType(ZClippingType type)
        {
            NativeMethods.OnSetZClippingType(Handle, type);
        }

        /// <summary>
        /// This will set how much the Z clipping width should be
        /// </summary>
        /// <param name="width">Clipping width according to one axis direction</param>
        public void SetZClippingWidth(float width)
        {
            if (width < 1)
            {
                width = 1;
            }
            NativeMethods.OnSetZClippingWidth(Handle, width);
        }

        /// <summary>
        /// This will set how much the Z clipping depth should be
        /// </summary>
        /// <param name="depth">Clipping depth according to one axis direction</param>
        public void SetZClippingDepth(float depth)
        {
            NativeMethods.OnSetZClippingDepth(Handle, depth);
        }

        /// <summary>
        /// This will return the current Z clipping type along with 2 Z clipping values
        /// </summary>
        /// <param name="depth">Clipping depth according to one axis direction</param>
        /// <param name="width">Clipping width according to one axis direction</param>
        /// <returns></returns>
        public ZClippingType GetZClippingType(ref float depth, ref float width)
        {
            return NativeMethods.OnGetZClippingType(Handle, ref depth, ref width);
        }

        /// <summary>
        /// Sets the selection mode
        /// </summary>
        /// <param name="selectionMode"></param>
        public void SetSelectionMode(ObjectSelectionMode selectionMode)
        {
            switch (selectionMode)
            {
                case ObjectSelectionMode.Neutral:
                    this.SetSelectionModeNeutral();
                    break;
                case ObjectSelectionMode.Vertices:
                    this.SetVerticesSelectionMode();
                    break;
                case ObjectSelectionMode.Faces:
                    this.SetFacesSelectionMode();
                    break;
                case ObjectSelectionMode.Edges:
                    this.SetEdgesSelectionMode();
                    break;
                default:
                    this.SetSelectionModeNeutral();
                    break;
            }
        }

        /// <summary>
        /// Change the display type for whole model to wireframe with edges
        /// </summary>
        public void DisplayAllWireframe()
        {
            NativeMethods.OnDisplayAllWireframe(Handle);
        }

        /// <summary>
        /// Change the display type for selected model to wireframe with edges
        /// </summary>
        public void DisplaySelectedWireframe()
        {
            NativeMethods.OnDisplaySelectedWireframe(Handle);
        }

        public void DisplayVisualStyle(VisualStyle style)
        {
            NativeMethods.OnDisplayVisualStyle(Handle, style);
        }

        /// <summary>
        /// Change the display type of shape to wireframe with edges
        /// </summary>
        public void DisplayWireframe(string objectId)
        {
            NativeMethods.OnDisplayWireframe(Handle, objectId);
        }

        /// <summary>
        /// Change the display type for whole model to shaded 
        /// </summary>
        public void DisplayAllShaded()
        {
            NativeMethods.OnDisplayAllShaded(Handle);
        }

        /// <summary>
        /// Change the display type for selected model to shaded 
        /// </summary>
        public void DisplaySelectedShaded()
        {
            NativeMethods.OnDisplaySelectedShaded(Handle);
        }

        /// <summary>
        /// Change the display type of shape to shaded
        /// </summary>
        public void DisplayShaded(string objectId)
        {
            NativeMethods.OnDisplayShaded(Handle, objectId);
        }

        /// <summary>
        /// Undoes the last executed command
        /// </summary>
        public void Undo()
        {
            NativeMethods.OnUndo(Handle);
        }

        /// <summary>
        /// Redoes the last executed command
        /// </summary>
        public void Redo()
        {
            NativeMethods.OnRedo(Handle);
        }

        /// <summary>
        /// Undoes multiple levels of executed commands
        /// </summary>
        /// <param name="numberOfLevels">number of levels to be undone</param>
        public void UndoMultiple(int numberOfLevels)
        {
            NativeMethods.OnUndoMultiple(Handle, numberOfLevels);
        }

        /// <summary>
        /// Redoes multiple levels of undone commands
        /// </summary>
        /// <param name="numberOfLevels">number of levels to be redone</param>
        public void RedoMultiple(int numberOfLevels)
        {
            NativeMethods.OnRedoMultiple(Handle, numberOfLevels);
        }

        /// <summary>
        /// Selects shapes passed by id
        /// </summary>
        /// <param name="list">list of object ids to be selected</param>
        /// <param name="multipleSelection">true if selection is multiple and false if new selection is to be done</param>
        public void SelectObjects(Collection<string> list, bool multipleSelection)
        {
            bool addToSelection = multipleSelection;
            foreach (string objectId in list)
            {
                NativeMethods.OnSelect(Handle, objectId, addToSelection);
                addToSelection = true;
            }
        }

        /// <summary>
        /// Restore Lights
        /// </summary>
        public void SetDefaultLights()
        {
            NativeMethods.OnSetDefaultLights(Handle);
        }

        /// <summary>
        /// Sets ambient light
        /// </summary>
        /// <param name="color">color of the light</param>
        public void SetAmbientLight(ColorRgb color)
        {
            NativeMethods.OnSetAmbientLight(Handle, color);
        }

        /// <summary>
        /// Sets directional light
        /// </summary>
        /// <param name="targetX">target X</param>
        /// <param name="targetY">target Y</param>
        /// <param name="targetZ">target Z</param>
        /// <param name="positionX">position X</param>
        /// <param name="positionY">position Y</param>
        /// <param name="positionZ">position Z</param>
        /// <param name="color">Rgb value of the color which should be displayed due to this light</param>
        public void SetDirectionalLight(double targetX, double targetY, double targetZ, double positionX, double positionY, double positionZ, ColorRgb color)
        {
            if (positionX != targetX || positionY != targetY || positionZ != targetZ)
            {
                NativeMethods.SetDirectionalLight(Handle, targetX, targetY, targetZ, positionX, positionY, positionZ, color);
            }
        }

        /// <summary>
        /// Turns on the selection mode for vertices
        /// </summary>
        public void SetVerticesSelectionMode()
        {
            NativeMethods.OnSetVerticesSelectionMode(Handle);
            mainCursor = CursorType3D.VertexSelection;
            this.SetCursor(mainCursor);
        }

        /// <summary>
        /// Turns on the selection mode for faces
        /// </summary>
        public void SetFacesSelectionMode()
        {
            NativeMethods.OnSetFacesSelectionMode(Handle);
            mainCursor = CursorType3D.FaceSelection;
            this.SetCursor(mainCursor);
        }

        /// <summary>
        /// Turns on the selection mode for edges
        /// </summary>
        public void SetEdgesSelectionMode()
        {
            NativeMethods.OnSetEdgesSelectionMode(Handle);
            mainCursor = CursorType3D.EdgeSelection;
            this.SetCursor(mainCursor);
        }

        /// <summary>
        /// Turns off the selection mode
        /// </summary>
        public void SetSelectionModeNeutral()
        {
            NativeMethods.OnSetSelectionModeNeutral(Handle);
            mainCursor = CursorType3D.Default;
            this.SetCursor(mainCursor);
        }

        /// <summary>
        /// Views Markable Bounding Box
        /// </summary>
        public void ViewMarkingVolume()
        {
            NativeMethods.OnViewMarkableBoundingBox(Handle, true);
        }

        /// <summary>
        /// Hides Markable Bounding Box
        /// </summary>
        public void HideMarkingVolume()
        {
            NativeMethods.OnViewMarkableBoundingBox(Handle, false);
        }

        /// <summary>
        /// Sets the datamodel for this control
        /// </summary>
        /// <param name="dataModel">data model structure</param>
        public void SetDataModel(IntPtr dataModel)
        {
            NativeMethods.OnSetDataModel(Handle, dataModel);
        }

        /// <summary>
        /// Shows shape
        /// </summary>
        /// <param name="shape">Shape that need to be shown</param>
        public void ShowShape(IntPtr shape)
        {
            NativeMethods.OnShowShape(Handle, shape);
        }

        /// <summary>
        /// Redraws Model
        /// </summary>
        public void RedrawModel()
        {
            NativeMethods.OnRedrawModel(Handle);
        }

        /// <summary>
        /// Destories all of the dependencies used by the plugin
        /// </summary>
        public void Destroy(IntPtr dataModel)
        {
            NativeMethods.OnDestroy(dataModel, Handle);
        }

        /// <summary>
        /// Deselect all shapes
        /// </summary>
        public void DeselectAll()
        {
            NativeMethods.OnClearSelected(Handle);
        }

        /// <summary>
        /// Selects all the shapes
        /// </summary>
        public void SelectAll()
        {
            NativeMethods.OnSelectAll(Handle);
        }

        /// <summary>
        /// Sets the visibility of the specific shape
        /// </summary>
        /// <param name="objectId">ObjectId of the shape whose visibilty is to be set</param>
        /// <param name="visibility">True to Visible and False to Invisible</param>
        public void SetVisibility(string objectId, bool visibility)
        {
            NativeMethods.OnSetVisibility(Handle, objectId, visibility);
        }

        /// <summary>
        /// Redraw grid
        /// </summary>
        public void RedrawGrid()
        {
            NativeMethods.OnDrawGrid(Handle);
        }

        /// <summary>
        /// Shows projected shape
        /// </summary>
        /// <param name="dataHolder">projected shape</param>
        public void ShowProjectedShape(IntPtr dataHolder)
        {
            NativeMethods.OnShowProjectedShape(Handle, dataHolder);
        }

        /// <summary>
        /// Shows 2D Surface Marking image
        /// </summary>
        /// <param name="dataHolderArray">Image parts</param>
        /// <param name="isBoundary">Include Boundary</param>
        public void Show2DSurfaceMarkingImage(IntPtr[] dataHolderArray, bool isBoundary)
        {
            NativeMethods.OnShow2DSurfaceMarkingImage(Handle, dataHolderArray, dataHolderArray.Length, isBoundary);
        }

        /// <summary>
        /// Clears 2d images inlayer
        /// </summary>
        public void Clear2DImageInlayer()
        {
            NativeMethods.OnClear2DImageInLayer(Handle);
        }

        /// <summary>
        /// This will simulate engraved shape on a canvas
        /// </summary>
        /// <param name="dataHolder">Shape for which simulation will be done</param>
        /// <param name="layerType">Type of visibility of layer when simulation is over</param>
        public void SimulateEngraving(IntPtr dataHolder, EngravedLayerVisibility layerType)
        {
            NativeMethods.OnSimulateEngravedShape(Handle, dataHolder, layerType);
        }

        /// <summary>
        /// This will stop simulation if it is being performed
        /// </summary>
        public void StopEngravingSimulation()
        {
            NativeMethods.OnStopEngraveSimulation(Handle);
        }

        /// <summary>
        /// This will show the part of engraved shape on canvas(ex.- figure on a rectangular shape or some layers of such a shape)
        /// </summary>
        /// <param name="dataHolder">Pointer to a shape which is stored in DataModel</param>
        /// <param name="layerId">Part or layer no (ex.- layer 1 whose part should be figure)</param>
        /// <param name="layerType">Type of visibility (ex.- figure is in positive wire layer)</param>
        public void ShowEngravedShapeLayer(IntPtr dataHolder, int layerId, EngravedLayerVisibility layerType)
        {
            if (layerId > 0)
            {
                int layerIndex = layerId - 1;
                NativeMethods.OnShowEngravedShapeLayer(Handle, dataHolder, layerIndex, layerType);
            }
        }

        /// <summary>
        /// This will show all the parts of engraved shape on canvas at a time(ex.- all the layers of shape will be shown at once)
        /// This show all layers functions will be used when we want to show all the parts of an engraved shape at one go.
        /// </summary>
        /// <param name="dataHolder">Pointer to a shape which is stored in DataModel</param>
        /// <param name="layerType">Type of visibility (ex.- figure is in positive wire layer)</param>
        /// <param name="animate">To animate or not to animate</param>
        public void ShowEngravedShapeAllLayers(IntPtr dataHolder, EngravedLayerVisibility layerType, bool animate)
        {
            NativeMethods.OnShowEngravedShapeAllLayers(Handle, dataHolder, layerType, animate);
        }

        /// <summary>
        ///  This will show all the parts of engraved shape at a particular section on canvas.
        ///  This show all layers functions will be used when we want to show all the parts of an engraved shape
        /// at one go with respect to sections.
        /// </summary>
        /// <param name="dataHolder">Pointer to a shape which is stored in DataModel</param>
        /// <param name="sectionIndex"> sectionId </param>
        /// <param name="layerType">Type of visibility (ex.- figure is in positive wire layer)</param>
        /// <param name="animate">To animate or not to animate</param>
        public void ShowEngravedShapeLayersInSection(IntPtr dataHolder, int sectionIndex, EngravedLayerVisibility layerType, bool animate)
        {
            NativeMethods.OnShowEngravedShapeAllLayersInSection(Handle, dataHolder, sectionIndex, layerType, animate);
        }

        /// <summary>
        /// Show Toolpath
        /// </summary>
        /// <param name="dataHolder">pointer to cutting shape</param>
        /// <param name="showBoundingBox">show bounding box of tool path</param>
        public void ShowToolPath(IntPtr dataHolder, bool showBoundingBox)
        {
            NativeMethods.OnShowToolPath(Handle, dataHolder, showBoundingBox);
        }

        /// <summary>
        /// This will return the current viewer directions
        /// </summary>
        /// <param name="directionX">X direction in coordinate frame</param>
        /// <param name="directionY">Y direction in coordinate frame</param>
        /// <param name="directionZ">Z direction in coordinate frame</param>
        /// <param name="moveX">Screen center point x-coordinate in coordinate frame</param>
        /// <param name="moveY">Screen center point y-coordinate in coordinate frame</param>
        public void GetViewerDirection(out double directionX, out double directionY, out double directionZ, out double moveX, out double moveY)
        {
            NativeMethods.OnGetViewerDirection(Handle, out directionX, out directionY, out directionZ, out moveX, out moveY);
        }

        /// <summary>
        /// Gets the ScreenX Direction in 3D world
        /// </summary>
        /// <param name="directionX">X direction in coordinate frame</param>
        /// <param name="directionY">Y direction in coordinate frame</param>
        /// <param name="directionZ">Z direction in coordinate frame</param>
        public void GetScreenXDirIn3D(out double directionX, out double directionY, out double directionZ)
        {
            NativeMethods.OnGetScreenXDirIn3D(Handle, out directionX, out directionY, out directionZ);
        }

        public void SetObjectRotationAxisPoints(double point1X, double point1Y, double point1Z, double point2X, double point2Y, double point2Z)
        {
            NativeMethods.OnSetObjectRotationAxisPoints(Handle, point1X, point1Y, point1Z, point2X, point2Y, point2Z);
        }

        public void SetRulerVisibility(bool visibility)
        {
            NativeMethods.SetRulerVisibility(Handle, visibility);
            this.RulerVisibility = visibility;
        }

        public void RemoveAll()
        {
            NativeMethods.RemoveAll(Handle);
        }

        /// <summary>
        /// The selected face indexes are written into the caller's array and the count is returned.
        /// The native id string is copied into shapeId and then released with FreeString, so the
        /// pointer must not be used after this call.
        /// </summary>
        public int GetSelectedFacesOfOneShape(ref string shapeId, int[] faceIndexes)
        {
            int size;
            IntPtr id = NativeMethods.GetSelectedFaces(Handle, out size, faceIndexes);
            shapeId = Marshal.PtrToStringAnsi(id);
            NativeMethods.FreeString(id);
            return size;
        }

        public void SetWrappingFacesFromIndexes(IntPtr dataHolder, string shapeId, int[] faceIndexes)
        {
            NativeMethods.SetWrappingFacesFromIndexes(Handle, dataHolder, shapeId, faceIndexes, faceIndexes.Length);
        }

        public void SetEdgesToBeFilleted(IntPtr dataHolder)
        {
            NativeMethods.SetEdgesToBeFilleted(Handle, dataHolder);
        }

        public void SetFacesToBeRevolved(IntPtr dataHolder)
        {
            NativeMethods.SetFacesToBeRevolved(Handle, dataHolder);
        }

        public void ChangeMarkingVolumeType(MarkingVolumeType type)
        {
            NativeMethods.ChangeMarkingVolumeType(Handle, type);
            this.MarkingVolumeType = type;
        }

        public void SetSelectionForSurfaceMarkingImage(IntPtr dataHolder, bool isSelected)
        {
            NativeMethods.OnSetSelection(dataHolder, isSelected, this.Handle);
        }

        public void ShowField()
        {
            NativeMethods.ShowField(this.Handle);
        }

        /// <summary>
        /// Deletes all the lights from the scene
        /// </summary>
        public void ClearAllLights()
        {
            NativeMethods.ClearAllLights(this.Handle);
        }

        /// <summary>
        /// Sets a spot light in the document
        /// </summary>
        /// <param name="targetX">target X</param>
        /// <param name="targetY">target Y</param>
        /// <param name="targetZ">target Z</param>
        /// <param name="positionX">position X</param>
        /// <param name="positionY">position Y</param>
        /// <param name="positionZ">position Z</param>
        /// <param name="rgbColor">color</param>
        public void SetSpotLight(double targetX, double targetY, double targetZ, double positionX, double positionY, double positionZ, ColorRgb rgbColor)
        {
            if (positionX != targetX || positionY != targetY || positionZ != targetZ)
            {
                NativeMethods.SetSpotLight(Handle, targetX, targetY, targetZ, positionX, positionY, positionZ, rgbColor);
            }
        }

        /// <summary>
        /// Sets a point light in the document
        /// </summary>
        /// <param name="positionX">position X</param>
        /// <param name="positionY">position Y</param>
        /// <param name="positionZ">position Z</param>
        /// <param name="rgbColor">Color</param>
        public void SetPointLight(double positionX, double positionY, double positionZ, ColorRgb rgbColor)
        {
            NativeMethods.SetPointLight(Handle, positionX, positionY, positionZ, rgbColor);
        }

        /// <summary>
        /// Mark (3D space) measure
        /// </summary>
        public void DrawRuler()
        {
            NativeMethods.DrawRuler(Handle);
        }

        public void RedrawAllViews()
        {
            NativeMethods.RedrawAllViews(Handle);
        }

        /// <summary>
        /// Removes projected shape from camCanvasView
        /// </summary>
        /// <param name="dataHolder"></param>
        public void RemoveProjectedShape(IntPtr dataHolder)
        {
            NativeMethods.RemoveProjectedShape(Handle, dataHolder);
        }

        /// <summary>
        /// Register events
        /// </summary>
        public void BindEvents()
        {
            this.shapesSelected = new ShapesSelectedDelegate(ShapesSelectedEvent);
            this.zoomPercentageChanged = new ZoomPercentageChanged(ThreeDViewer_ZoomValueChangedEvent);
            this.maximumLightLimitOccured = new MaximumLightLimitOccuredDelegate(MaximumLightLimitOccuredEvent);
            this.extrutionFaceDetectedEvent = new ExtrutionFaceDetected(ExtrutionFaceDetectedEvent);
            this.simulationStopped = new SimulationStoppedDelegate(ThreeDViewer_SimulationStoppedEvent);

            NativeMethods.SetShapeSelectedEvent(Handle, shapesSelected);
            NativeMethods.SetZoomPercentageChangedEvent(Handle, zoomPercentageChanged);
            NativeMethods.SetMaximumLightLimitOccuredEvent(Handle, maximumLightLimitOccured);
            NativeMethods.SetExtrutionFaceDetectedEvent(Handle, extrutionFaceDetectedEvent);
            NativeMethods.SetSimulationStoppedEvent(Handle, simulationStopped);
        }

        /// <summary>
        /// Says whether the logo shape is selected or not.
        /// </summary>
        /// <param name="dataHolder">Logo shape</param>
        /// <returns>True if logo shape is selected else false</returns>
        public bool IsLogoSelected(IntPtr dataHolder)
        {
            return NativeMethods.IsLogoSelected(Handle, dataHolder);
        }

        /// <summary>
        /// Orientes one face of selected shape normal to viewer direction
        /// </summary>
        /// <param name="dataHolder"></param>
        public void SetFaceToBeOriented(IntPtr dataHolder)
        {
            NativeMethods.SetFaceToBeOriented(Handle, dataHolder);
        }

        /// <summary>
        /// Sets the control configuration
        /// </summary>
        /// <param name="config">control configuration</param>
        public void SetConfiguration(ViewerConfigurations config)
        {
            NativeMethods.SetConfiguration(Handle, ref config);
        }

        /// <summary>
        /// Sets Antialiasing
        /// </summary>
        /// <param name="value">true turns on antialiasing else false</param>
        public void SetAntiAliasing(bool value)
        {
            NativeMethods.SetAntialiasing(Handle, value);
        }

        /// <summary>
        /// Gets the Screen capture image
        /// </summary>
        /// <returns>Returns the bitmap image of ThreeDView View that has been shot at that instance</returns>
        public Bitmap GetScreenCapture()
        {
            return Bitmap.FromHbitmap(NativeMethods.GetScreenCapture(Handle));
        }

        /// <summary>
        /// Placement and rotation use stock Windows Forms cursors. The other cases use the custom
        /// cursor set, and unknown values fall back to the default cursor.
        /// </summary>
        public void SetCursor(CursorType3D cursorType)
        {
            switch (cursorType)
            {
                case CursorType3D.Extrusion:
                    this.Cursor = this.custom3DCursors.ExtrusionCursor;
                    break;
                case CursorType3D.VertexSelection:
                    this.Cursor = this.custom3DCursors.VertexSelectionCursor;
                    break;
                case CursorType3D.EdgeSelection:
                    this.Cursor = this.custom3DCursors.EdgeSelectionCursor;
                    break;
                case CursorType3D.FaceSelection:
                    this.Cursor = this.custom3DCursors.FaceSelectionCursor;
                    break;
                case CursorType3D.OpenHand:
                    this.Cursor = this.custom3DCursors.OpenHandCursor;
                    break;
                case CursorType3D.ClosedHand:
                    this.Cursor = this.custom3DCursors.ClosedHandCursor;
                    break;
                case CursorType3D.Placement:
                    this.Cursor = Cursors.SizeAll;
                    break;
                case CursorType3D.Rotation:
                    this.Cursor = Cursors.Cross;
                    break;
                default:
                    this.Cursor = Cursors.Default;
                    break;
            }
        }

        public void GetSelectedFaceEdgeVertexCount(out int faceCount, out int edgeCount, out int vertexCount)
        {
            NativeMethods.GetSelectedFaceEdgeVertexCount(Handle, out faceCount, out edgeCount, out vertexCount);
        }

        /// <summary>
        /// Only the managed operationMode is checked here, not the state of the native side.
        /// </summary>
        public bool IsThereAnyOngoingOperation()
        {
            return this.operationMode != OperationMode.None;
        }

        /// <summary>
        /// The overlays are hidden and the cursor reset before the native operation is stopped.
        /// </summary>
        public void StopCurrentOperation()
        {
            HideAllVisibleUserControls();
            SetCursor(this.mainCursor);
            this.operationMode = OperationMode.None;
            NativeMethods.StopCurrentOperation(Handle);
        }

        /// <summary>
        /// Returns the number of shapes deleted. The Delete key raises ShapesDeletedByShortcutKey
        /// only when this is greater than 0.
        /// </summary>
        public int DeleteSelectedShapes()
        {
            return NativeMethods.OnDeleteSelectedShapes(Handle);
        }

        public void SetTransparency(float transparencyValue)
        {
            NativeMethods.SetTransparency(Handle, transparencyValue);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes UI controls to zero and False
        /// </summary>
        private void InitializeUIControls()
        {
            InitializeComponent();
            this.SetAngleSelector();
            this.SetSelectorControls();
            this.RulerVisibility = true;
            this.toolTip = new SuperTooltip();
        }

        private void SetAngleSelector()
        {
            angleSelector.AngleChanged += angleSelector_AngleChanged;
            angleSelector.AngleChangeCompleted += angleSelector_AngleChangeCompleted;
            angleSelector.OperationCanceled += angleSelector_OperationCanceled;
            this.Controls.Add(angleSelector);
            // The selector is anchored to the top and right so it keeps its distance from the
            // right edge when the viewer is resized.
            angleSelector.Visible = false;
            angleSelector.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
        }

        public void SetApply2DImageButton()
        {
            this.Controls.Add(apply2DImageCanvasButton);
            apply2DImageCanvasButton.Visible = false;
            apply2DImageCanvasButton.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
        }

        public void ShowApply2DImageButton(bool isVisible)
        {
            if (isVisible)
                RefreshApply2DImageButtonLocation();
            apply2DImageCanvasButton.Visible = isVisible;
        }

        public void SetApply2DImageButtonEvent(EventHandler buttonEvent)
        {
            apply2DImageCanvasButton.ButtonClicked += buttonEvent;
        }

        /// <summary>
        /// The button's right edge is placed 2 pixels inside ClientRectangle.Right. With Right = 704 and an
        /// 80-pixel-wide button, it sits at x = 622.
        /// </summary>
        public void RefreshApply2DImageButtonLocation()
        {
            Point buttonLocation = new Point(this.ClientRectangle.Right - apply2DImageCanvasButton.Width - 2, this.ClientRectangle.Top);
            apply2DImageCanvasButton.Location = buttonLocation;
        }

        private void SetSelectorControls()
        {
            this.Controls.Add(this.startCoordinateSelector);
            startCoordinateSelector.Visible = false;
            startCoordinateSelector.XCoordinateChanged += startCoordinateSelector_CoordinateChanged;
            startCoordinateSelector.YCoordinateChanged += startCoordinateSelector_CoordinateChanged;
            startCoordinateSelector.ZCoordinateChanged += startCoordinateSelector_CoordinateChanged;

            this.Controls.Add(this.endCoordinateSelector);
            // Only the end selector starts with its events suppressed. Its handler also returns
            // early while the selector is hidden.
            endCoordinateSelector.SuppressEvents = true;
            endCoordinateSelector.Visible = false;
            endCoordinateSelector.XCoordinateChanged += endCoordinateSelector_CoordinateChanged;
            endCoordinateSelector.YCoordinateChanged += endCoordinateSelector_CoordinateChanged;
            endCoordinateSelector.ZCoordinateChanged += endCoordinateSelector_CoordinateChanged;

            this.Controls.Add(this.extrusionLengthSelector);
            extrusionLengthSelector.Visible = false;
            extrusionLengthSelector.ValueEntered += extrusionLengthSelector_ValueEntered;
        }

        private void extrusionLengthSelector_ValueEntered(object sender, EventArgs e)
        {
            // The value is only used while the selector is visible. After a failure the error box
            // follows right-to-left reading when the UI culture needs it. On success or failure,
            // the selector, tooltip, operation and cursor are all reset.
            if (this.extrusionLengthSelector.Visible)
            {
                if (NativeMethods.SetExtrusionDistance(this.Handle, this.extrusionLengthSelector.Value) == OperationResult.ExtrudeOperationError)
                {
                    MessageBoxOptions rtlOption = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : (MessageBoxOptions)0);
                    MessageBox.Show(LocalizingResources.ThreeDViewer_ErrorMsg_ErrorInExtrusionOperation, LocalizingResources.ThreeDViewer_Error, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, rtlOption);
                }
                this.extrusionLengthSelector.Visible = false;
                this.toolTip.HideTooltip();
                this.operationMode = OperationMode.None;
                this.SetCursor(mainCursor);
            }
        }

        /// <summary>
        /// The native call returns a pointer to two ints, the screen x and y of the end point. The
        /// angle selector is placed 5 pixels below and to the right of it, and the mode moves to
        /// axis rotation so angle changes turn the selection.
        /// </summary>
        private void endCoordinateSelector_CoordinateChanged(object sender, EventArgs e)
        {
            if (this.endCoordinateSelector.Visible)
            {
                this.operationMode = OperationMode.EnterRotationAxisEndCoordinates;
                IntPtr location = NativeMethods.SetRotationAxisEndPoint(this.Handle, endCoordinateSelector.X, endCoordinateSelector.Y, endCoordinateSelector.Z);
                int[] intLocation = new int[2];
                Marshal.Copy(location, intLocation, 0, 2);
                endCoordinateSelector.Location = new Point(intLocation[0], intLocation[1]);
                angleSelector.Location = new Point(intLocation[0] + 5, intLocation[1] + 5);
                angleSelector.Angle = 0;
                this.operationMode = OperationMode.MouseRotationWithAxis;
                angleSelector.Visible = true;
            }
        }

        /// <summary>
        /// The native call returns two ints that give the screen position of the start point, and
        /// the selector moves to that position.
        /// </summary>
        private void startCoordinateSelector_CoordinateChanged(object sender, EventArgs e)
        {
            this.operationMode = OperationMode.EnterRotationAxisStartCoordinates;
            IntPtr location = NativeMethods.SetRotationAxisStartPoint(this.Handle, startCoordinateSelector.X, startCoordinateSelector.Y, startCoordinateSelector.Z);
            int[] intLocation = new int[2];
            Marshal.Copy(location, intLocation, 0, 2);
            startCoordinateSelector.Location = new Point(intLocation[0], intLocation[1]);
        }

        private void ThreeDViewerControl_Paint(object sender, PaintEventArgs e)
        {
            NativeMethods.RedrawView(Handle);
        }

        private void ThreeDViewer_Resize(object sender, EventArgs e)
        {
            NativeMethods.ReSizeView(Handle);
        }

        private void ThreeDViewerControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!SuppressMouseEvents)
            {
                // The native call returns a pointer to three doubles, the model coordinates under
                // the cursor, which are copied here.
                IntPtr point = NativeMethods.OnMouseDown(Handle, e.Button, e.Clicks, e.Delta, e.X, e.Y, (int)ModifierKeys);
                double[] coordinates = new double[3];
                Marshal.Copy(point, coordinates, 0, 3);

                bool isCtrlKeyDown = ((ModifierKeys & Keys.Control) == Keys.Control);

                // Any mouse-down outside Rotation mode hides the angle selector and resets
                // oldAngle, so a later view rotation starts from 0.
                if (this.operationMode != OperationMode.Rotation)
                {
                    this.angleSelector.Visible = false;
                    oldAngle = 0;
                }

                // Pan mode, or Ctrl with the middle button, shows the closed-hand cursor while
                // dragging. Mouse-up restores the main cursor.
                if (this.operationMode == OperationMode.Pan || (isCtrlKeyDown && e.Button == MouseButtons.Middle))
                {
                    SetCursor(CursorType3D.ClosedHand);
                    changeCursorToMainWhenMouseup = true;
                }
            }
        }

        private void ThreeDViewerControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (!SuppressMouseEvents)
            {
                IntPtr point = NativeMethods.OnMouseUp(Handle, e.Button, e.Clicks, e.Delta, e.X, e.Y, (int)ModifierKeys);
                double[] coordinates = new double[3];
                Marshal.Copy(point, coordinates, 0, 3);

                // The main cursor is restored before the mode checks below, which may set a
                // different cursor again.
                if (changeCursorToMainWhenMouseup)
                {
                    SetCursor(mainCursor);
                    changeCursorToMainWhenMouseup = false;
                }

                // After picking the rotation axis, the angle selector opens at the mouse position.
                // The start selector is hidden with its events suppressed so hiding it does not
                // change the axis again.
                if (this.operationMode == OperationMode.Rotation || this.operationMode == OperationMode.EnterRotationAxisStartCoordinates)
                {
                    angleSelector.Location = new Point(e.X, e.Y);
                    angleSelector.Angle = 0;
                    this.operationMode = OperationMode.MouseRotationWithAxis;
                    angleSelector.Visible = true;
                    this.startCoordinateSelector.SuppressEvents = true;
                    this.startCoordinateSelector.Visible = false;
                    this.startCoordinateSelector.SuppressEvents = false;
                }
                else if (this.operationMode == OperationMode.Extrusion && this.SelectionMode == ObjectSelectionMode.Faces)
                {
                    this.extrusionLengthSelector.Location = new Point(e.X, e.Y + 5);
                    this.extrusionLengthSelector.Value = 0;
                    this.operationMode = OperationMode.ExtrusionPhase1;
                }
                else
                {
                    // In every other mode, mouse-up ends the operation. The end selector is hidden
                    // with its events suppressed so its handler does not fire.
                    if (this.operationMode == OperationMode.MouseRotationWithAxis || this.operationMode == OperationMode.Move)
                    {
                        this.endCoordinateSelector.SuppressEvents = true;
                        this.endCoordinateSelector.Visible = false;
                        this.endCoordinateSelector.SuppressEvents = false;
                    }
                    HideAllVisibleUserControls();
                    SetCursor(this.mainCursor);
                    this.operationMode = OperationMode.None;
                }

                // ThreeDViewerMouseUp is raised after the internal state has been updated, and
                // never while mouse events are suppressed.
                if (MouseUpEvent != null)
                    this.MouseUpEvent(this, e);
            }
        }

        private void ThreeDViewerControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Three doubles returned by the native side are copied into a new collection in x, y,
            // z order for MouseCoordinatesChanged.
            if (!SuppressMouseEvents)
            {
                Collection<double> coordinatesOfMouse = new Collection<double>();
                IntPtr point = NativeMethods.OnMouseMove(Handle, e.Button, e.Clicks, e.Delta, e.X, e.Y, (int)ModifierKeys);
                double[] coordinates = new double[3];
                Marshal.Copy(point, coordinates, 0, 3);
                for (int i = 0; i < 3; i++)
                {
                    coordinatesOfMouse.Add(coordinates[i]);
                }
                if (this.mouseCoordinatesChangedEvent != null)
                {
                    this.mouseCoordinatesChangedEvent(this, new MouseCoordinatesChangedEventArgs(coordinatesOfMouse));
                }
            }
        }

        private void ThreeDViewerControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!SuppressMouseEvents)
            {
                // The native wheel delta is -direction * Delta. A wheel notch of 120 is sent as
                // 120 when CanvasZoomDirection is true and as -120 when it is false.
                int direction;
                if (this.viewConfig.CanvasZoomDirection)
                {
                    direction = -1;
                }
                else
                {
                    direction = 1;
                }
                NativeMethods.OnMouseWheel(Handle, e.Button, e.Clicks, (-1) * direction * e.Delta, e.X, e.Y, (int)ModifierKeys);
            }
        }

        private void ThreeDViewerControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (!SuppressKeyEvents)
            {
                if (e.Control && e.KeyCode == Keys.Z)
                {
                    //ctrl+Z is pressed
                }
                else if (e.Control && e.KeyCode == Keys.Y)
                {
                    //ctrl+Y is pressed
                }
                else if (e.Control && e.KeyCode == Keys.A)
                {
                    //ctrl+A is pressed
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Escape stops the current operation and also clears the native selection.
                    StopCurrentOperation();
                    NativeMethods.OnClearSelected(this.Handle);
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    if (DeleteSelectedShapes() > 0)
                    {
                        if (this.shapesDeletedByShortcutKeyEvent != null)
                        {
                            this.shapesDeletedByShortcutKeyEvent(this, EventArgs.Empty);
                        }
                    }
                }
                // ThreeDViewerKeyUp is raised for every key, including Escape and Delete, after
                // the built-in handling.
                if (this.KeyUpEvent != null)
                    this.KeyUpEvent(this, e);
            }
        }

        private void HideAllVisibleUserControls()
        {
            angleSelector.Visible = false;
            oldAngle = 0;
            extrusionLengthSelector.Visible = false;
            this.toolTip.HideTooltip();
        }

        /// <summary>
        /// This event will be triggered  when Shapes are selected
        /// </summary>
        private void ShapesSelectedEvent()
        {
            // The handler is copied to a local first so a subscriber removed between the null
            // check and the call does not cause a null call.
            EventHandler tempShapesSelected = this.shapesSelectedEvent;
            if (tempShapesSelected != null)
            {
                tempShapesSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event will be triggered when zoom percentage is changed
        /// </summary>
        private void ThreeDViewer_ZoomValueChangedEvent()
        {
            if (this.ZoomValueChangedEvent != null)
            {
                this.ZoomValueChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event will be triggered when simulation finishes
        /// </summary>
        private void ThreeDViewer_SimulationStoppedEvent()
        {
            if (this.SimulationStoppedEvent != null)
            {
                this.SimulationStoppedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event will be triggered when the light limit has occured while setting lights
        /// </summary>
        private void MaximumLightLimitOccuredEvent()
        {
            // DefaultDesktopOnly shows the box on the active desktop without an owner window,
            // because this is raised from a native callback.
            MessageBox.Show(LocalizingResources.ThreeDViewer_ErrorMsg_ReachTheLimit, LocalizingResources.ThreeDViewer_ClearLights, MessageBoxButtons.OK, MessageBoxIcon.Error,MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Axis rotation receives the absolute angle as a preview. View rotation receives only the
        /// change since the last event: going from 30 to 45 sends 15.
        /// </summary>
        private void angleSelector_AngleChanged(object sender, EventArgs e)
        {
            AngleSelector angleSelector = (AngleSelector)sender;
            if (this.operationMode == OperationMode.MouseRotationWithAxis)
                NativeMethods.RotateSelectedPresentationObjectsWithAngle(Handle, angleSelector.Angle);
            else if (this.operationMode == OperationMode.ViewRotationRespectToOrigin)
                NativeMethods.ViewRotationWithRespectToOriginWithAngle(Handle, angleSelector.Angle - oldAngle);
            oldAngle = angleSelector.Angle;
        }

        /// <summary>
        /// Only when the angle change is complete is the rotation of the selected objects applied,
        /// with the final angle, and the axis operation ended.
        /// </summary>
        private void angleSelector_AngleChangeCompleted(object sender, EventArgs e)
        {
            AngleSelector angleSelector = (AngleSelector)sender;
            if (this.operationMode == OperationMode.MouseRotationWithAxis)
            {
                NativeMethods.RotateSelectedObjectsWithAngle(Handle, angleSelector.Angle);
                angleSelector.Visible = false;
                this.operationMode = OperationMode.None;
            }
        }

        private void angleSelector_OperationCanceled(object sender, EventArgs e)
        {
            StopCurrentOperation();
        }

        /// <summary>
        /// This event will be triggered when extrution face is detected while an extrution operation is going on
        /// </summary>
        private void ExtrutionFaceDetectedEvent()
        {
            // The length box is shown only in face selection mode, together with the extrusion
            // cursor and a tooltip asking for the length.
            if (this.SelectionMode == ObjectSelectionMode.Faces)
            {
                SetCursor(CursorType3D.Extrusion);
                this.extrusionLengthSelector.Visible = true;
                toolTip.SetSuperTooltip(this.extrusionLengthSelector, this.extrusionTooltipInfo);
                this.toolTip.ShowTooltip(this.extrusionLengthSelector as object);
            }
        }
        #endregion

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            // Child overlays and the tooltip are disposed only when components is not null.
            if (disposing && (components != null))
            {
                components.Dispose();
                this.toolTip.Dispose();
                this.angleSelector.Dispose();
                this.startCoordinateSelector.Dispose();
                this.endCoordinateSelector.Dispose();
                this.extrusionLengthSelector.Dispose();
                this.apply2DImageCanvasButton.Dispose();
                this.custom3DCursors.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ThreeDViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ThreeDViewer";
            this.Size = new System.Drawing.Size(704, 425);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ThreeDViewerControl_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ThreeDViewerControl_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ThreeDViewerControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ThreeDViewerControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ThreeDViewerControl_MouseUp);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ThreeDViewerControl_MouseWheel);
            this.Resize += new System.EventHandler(this.ThreeDViewer_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
