/*
 * Holds the canvas display and editing settings (integer colors, zoom limits, nudge distances,
 * selection rules, permission flags and the grid, snap, ruler and tooltip sub-objects) and reports
 * changes to listeners through one EnvironmentChanged event. The constructor sets the defaults and
 * hooks the grid, ruler and tooltip change events to the same notifier, so a change inside those
 * sub-objects surfaces as an environment change. Most property setters store the value and then
 * notify; Clone and Copy replay values through those setters. Serialize writes a version number
 * followed by a fixed field order, and Deserialize reads that number first and picks the matching
 * order, so the two methods must change together.
 */
using System;
using System.IO;
using System.ComponentModel;

using Ixtador;
using Ixtador.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Forms.Cad.Rulers;
using System.Windows.Media;

namespace Ixtador.Forms.Cad
{
    #region CanvasEnvironmentVariables

    //---------------------------------- Serialization Versions ----------------------------------
    //VERSION 1000 = BASE
    //VERSION 1001 = OnscreenValueBoxesMaxValue
    //VERSION 1002 = SelectionWindowBorderColorInsideShapes and SelectionWindowBackgroundColorInsideShapes
    //VERSION 2103 = CanvasTooltipInfo
    //VERSION 2104 = NudgeDistanceInReal, NudgeMode and CanvasZoomDirection

    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public class CanvasEnvironmentVariables
    {
        /// <summary>
        /// Chooses which Serialize branch runs and is the number written at the head of the stream.
        /// Deserialize picks its layout only from that number, so any change to the written field
        /// order needs a matching new branch in both methods.
        /// </summary>
        [NonSerialized()]
        private const int LatestVersion = 2104;

        /// <summary>
        /// Every instance starts with its own grid, ruler, tooltip and snap objects, so Clone, Copy
        /// and Deserialize can fill them in place instead of replacing them. Fields not assigned
        /// here start at zero or false: filletRadius, offsettingGap, strokeGap,
        /// selectionPixelDistance, hotspotPixelSize, highlightTheShapesSelecting and
        /// canvasZoomDirection.
        /// </summary>
        public CanvasEnvironmentVariables()
        {
            // Defaults are written straight to the fields rather than through the properties, so
            // building an instance never raises EnvironmentChanged; there are no subscribers at
            // this point anyway.
            this.defaultLineThicknessInPixels = 1.0f;
            this.axisLineThicknessInPixels = 1.0f;

            this.gridInfo = new GridInfo();
            // The grid, ruler and tooltip objects each forward their own change event into
            // OnChanged, so listeners on this class hear about edits made deep inside them without
            // subscribing to each one.
            this.gridInfo.GridChanged += new EventHandler(this.OnGridInfoChanged);
            this.rulerInfo = new RulerInfo();
            this.rulerInfo.RulersChanged += new EventHandler(this.OnRulersInfoChanged);
            this.canvasTooltipInfo = new CanvasTooltipInfo();
            this.canvasTooltipInfo.CanvasTooltipInfoChanged += new EventHandler(this.OnCanvasTooltipInfoChanged);

            // SnapInfo gets no change subscription, so edits made inside the snap object do not
            // raise EnvironmentChanged through this class.
            this.snapInfo = new SnapInfo();

            // The zoom range defaults to 0.0005 through 100000 and the step to 1.4. This class
            // only stores these values; nothing here clamps a zoom against them or checks that the
            // minimum stays below the maximum.
            this.maximumZoomFactor = 100000.0f;
            this.minimumZoomFactor = 0.0005f;
            this.zoomInOrOutStep = 1.4f;
            // Both nudge distances are stored side by side together with NudgeMode, which defaults
            // to Real. This class never chooses between the two distances itself.
            this.nudgeDistanceInPixels = 4.0f;
            this.nudgeDistanceInReal = 1.0f;
            this.nudgeMode = NudgeMode.Real;
            this.chamferDistance1 = 7f;
            this.chamferDistance2 = 7f;
            // Colors are kept as Int32 values produced by ToInt. They are either built from four
            // components with FromArgb (alpha first, then red, green, blue) or taken from named
            // System.Drawing colors. Those Int32 values are what the color properties expose and
            // what Serialize writes.
            this.editableHotspotColor = Color.FromArgb(255, 228, 97, 196).ToInt();
            this.editingSelectedHotspotColor = System.Drawing.Color.Orange.ToInt();
            this.insertingShapeColor = System.Drawing.Color.GreenYellow.ToInt();
            this.editingShapeColor = Color.FromArgb(255, 136, 136, 136).ToInt();
            this.axisColor = Color.FromArgb(255, 0, 132, 223).ToInt();
            this.showAxis = true;
            this.allowZoomByMouseWheel = true;
            this.allowPanByMouseWheelButton = true;
            this.selectionWindowBorderColorCrossesOrInsideShapes = System.Drawing.Color.Blue.ToInt();
            // Both selection window backgrounds use an alpha of 40 out of 255, so they are
            // translucent over the drawing, while the matching borders are opaque named colors.
            this.selectionWindowBackgroundColorCrossesOrInsideShapes = Color.FromArgb(40, 127, 233, 255).ToInt();
            // These two InsideShapes colors are only carried by streams of version 1002 and later,
            // so loading an older stream leaves these defaults in place.
            this.selectionWindowBorderColorInsideShapes = System.Drawing.Color.Blue.ToInt();
            this.selectionWindowBackgroundColorInsideShapes = Color.FromArgb(40, 0, 127, 14).ToInt();
            this.nonEditableHotSpotColor = Color.FromArgb(255, 22, 227, 96).ToInt();
            this.shapeHighlightingColor = Color.FromArgb(255, 0, 132, 223).ToInt();
            this.actionGuidesAndTextColor = Color.FromArgb(255, 0, 0, 255).ToInt();
            this.canvasBackgroundColor = Color.FromArgb(255, 200, 50, 146).ToInt();
            this.showOnscreenValueBoxes = true;
            this.allowDeletion = true;
            this.allowSelection = true;
            this.allowEditing = true;
            this.logoView = LogoViewOptions.ShowAllWhenLogoIsSmall;
            this.logoCbnLengthLargeLimit = 300000;
            // The default combines four selection flags and leaves out PolygonalWindow. It
            // therefore satisfies both combination rules that the SelectionMethod setter enforces,
            // even though it is assigned to the field directly.
            this.selectionMethod = CanvasSelectionMethods.ClickOnTheShape | CanvasSelectionMethods.CrossingWindow | CanvasSelectionMethods.ShiftToRemove | CanvasSelectionMethods.ClearSelectionWhenNothingSelected;
            // A version 1000 stream carries no value for this field, so after such a load it keeps
            // whatever value it had before, such as this default.
            this.onscreenValueBoxesMaxValue = 100000f;
        }

        /// <summary>
        /// Raised through OnChanged after a notifying setter stores its value, and whenever the
        /// grid, ruler or tooltip object reports its own change. It always carries EventArgs.Empty,
        /// so handlers cannot tell which setting changed and must reread the properties they care
        /// about.
        /// </summary>
        public event EventHandler EnvironmentChanged;

        #region Properties
        /// <summary>
        /// Unlike most setters here, this one stores without calling OnChanged, so
        /// EnvironmentChanged listeners are not told. The same holds for AxisLineThicknessInPixels,
        /// both chamfer distances, OnscreenValueBoxesMaxValue and the RulerInfo and
        /// CanvasTooltipInfo setters.
        /// </summary>
        public float DefaultLineThicknessInPixels
        {
            get
            {
                return this.defaultLineThicknessInPixels;
            }
            set
            {
                this.defaultLineThicknessInPixels = value;
            }
        }
        /// <summary>
        /// The flags are checked before anything is stored, so a rejected value leaves the previous
        /// one in place and raises no event. For example, ClickOnTheShape | CrossingWindow passes
        /// both checks, CrossingWindow | PolygonalWindow fails the first, and ShiftToRemove |
        /// PolygonalWindow fails the second. PolygonalWindow alone, or with ClickOnTheShape, is
        /// accepted.
        /// </summary>
        public CanvasSelectionMethods SelectionMethod
        {
            get
            {
                return this.selectionMethod;
            }
            set
            {
                // Each test masks out one flag and compares the result with zero, so it is true
                // whenever that bit is set, whatever other bits accompany it.
                if ((value & CanvasSelectionMethods.CrossingWindow) > 0)
                {
                    if ((value & CanvasSelectionMethods.PolygonalWindow) > 0)
                    {
                        throw Ex.Exception("CrossingWindow and PolygonalWindow cannot be combined.");
                    }
                }

                // This rule is independent of the one above, so PolygonalWindow must be free of
                // both CrossingWindow and ShiftToRemove. With all three set, the first rule throws
                // and its message is the one reported.
                if ((value & CanvasSelectionMethods.ShiftToRemove) > 0 && (value & CanvasSelectionMethods.PolygonalWindow) > 0)
                {
                    throw Ex.Exception("ShiftToRemove and PolygonalWindow cannot be combined.");
                }

                // Deserialize writes selectionMethod directly and skips these checks. A loaded
                // combination is therefore validated only when it later passes through this
                // setter, which Clone and Copy both do, and a rejected combination makes them
                // throw part way through.
                this.selectionMethod = value;

                this.OnChanged();
            }
        }
        /// <summary>
        /// Apart from SelectionMethod, no setter in this class range-checks its input. Zero,
        /// negative or very large values are stored as given and then announced.
        /// </summary>
        public float NudgeDistanceInPixels
        {
            get { return this.nudgeDistanceInPixels; }
            set
            {
                this.nudgeDistanceInPixels = value;

                this.OnChanged();
            }
        }
        public float NudgeDistanceInReal
        {
            get { return this.nudgeDistanceInReal; }
            set
            {
                this.nudgeDistanceInReal = value;
                this.OnChanged();
            }
        }
        public NudgeMode NudgeMode
        {
            get { return this.nudgeMode; }
            set
            {
                this.nudgeMode = value;
                this.OnChanged();
            }
        }
        /// <summary>
        /// A plain flag that defaults to false because the constructor never sets it. It is only
        /// read from and written to streams of version 2104 and later.
        /// </summary>
        public Boolean CanvasZoomDirection
        {
            get { return this.canvasZoomDirection; }
            set { this.canvasZoomDirection = value; this.OnChanged(); }
        }
        public Boolean ShowOnscreenValueBoxes
        {
            get { return this.showOnscreenValueBoxes; }
            set { this.showOnscreenValueBoxes = value; this.OnChanged(); }
        }
        public float ZoomInOrOutStep
        {
            get { return this.zoomInOrOutStep; }
            set { this.zoomInOrOutStep = value; this.OnChanged(); }
        }
        /// <summary>
        /// Grid information 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridInfo GridInfo
        {
            // There is no setter, so the instance created in the constructor, with its GridChanged
            // subscription, stays for the object's lifetime. Clone and Copy fill it through
            // GridInfo.Copy rather than swapping it.
            get { return this.gridInfo; }
        }

        /// <summary>
        /// Snap to grid, objects and their hotspots information
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SnapInfo SnapInfo
        {
            // Also getter-only, so this snap object is fixed for the lifetime of the environment.
            // Unlike the grid it is not hooked to OnChanged.
            get { return this.snapInfo; }
        }

        /// <summary>
        /// Content visibility has the designer serialize the ruler's own properties rather than the
        /// reference. The setter assigns the new object without calling OnChanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RulerInfo RulerInfo
        {
            get { return this.rulerInfo; }
            set { this.rulerInfo = value; }
        }
        /// <summary>
        /// The tooltip object is written and read only by streams of version 2103 and later; older
        /// streams leave it as it was.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CanvasTooltipInfo CanvasTooltipInfo
        {
            get { return this.canvasTooltipInfo; }
            set { this.canvasTooltipInfo = value; }
        }
        /// <summary>
        /// Like every color property here, this one takes and returns the Int32 form produced by
        /// ToInt in the constructor, not a color structure.
        /// </summary>
        public int ActionGuidesAndTextColor
        {
            get { return this.actionGuidesAndTextColor; }
            set { this.actionGuidesAndTextColor = value; this.OnChanged(); }
        }
        public float MaximumZoomFactor
        {
            get { return this.maximumZoomFactor; }
            set { this.maximumZoomFactor = value; this.OnChanged(); }
        }
        public float MinimumZoomFactor
        {
            get { return this.minimumZoomFactor; }
            set { this.minimumZoomFactor = value; this.OnChanged(); }
        }

        /// <summary>
        /// The CrossesOrInsideShapes pair and the InsideShapes pair are four independent colors.
        /// The constructor gives both borders the same default, but they are stored, copied and
        /// serialized separately.
        /// </summary>
        public int SelectionWindowBorderColorCrossesOrInsideShapes
        {
            get { return this.selectionWindowBorderColorCrossesOrInsideShapes; }
            set { this.selectionWindowBorderColorCrossesOrInsideShapes = value; this.OnChanged(); }
        }
        public int SelectionWindowBackgroundColorCrossesOrInsideShapes
        {
            get { return this.selectionWindowBackgroundColorCrossesOrInsideShapes; }
            set { this.selectionWindowBackgroundColorCrossesOrInsideShapes = value; this.OnChanged(); }
        }

        public int SelectionWindowBorderColorInsideShapes
        {
            get { return this.selectionWindowBorderColorInsideShapes; }
            set { this.selectionWindowBorderColorInsideShapes = value; this.OnChanged(); }
        }
        public int SelectionWindowBackgroundColorInsideShapes
        {
            get { return this.selectionWindowBackgroundColorInsideShapes; }
            set { this.selectionWindowBackgroundColorInsideShapes = value; this.OnChanged(); }
        }
        public int EditingSelectedHotspotColor
        {
            get { return this.editingSelectedHotspotColor; }
            set { this.editingSelectedHotspotColor = value; this.OnChanged(); }
        }

        /// <summary>
        /// The background color is stored like every other color; changing it raises
        /// EnvironmentChanged but nothing in this class redraws.
        /// </summary>
        public int CanvasBackgroundColor
        {
            get { return this.canvasBackgroundColor; }
            set { this.canvasBackgroundColor = value; this.OnChanged(); }
        }

        public int InsertingShapeColor
        {
            get { return this.insertingShapeColor; }
            set { this.insertingShapeColor = value; this.OnChanged(); }
        }
        public int EditingShapeColor
        {
            get { return this.editingShapeColor; }
            set { this.editingShapeColor = value; this.OnChanged(); }
        }
        /// <summary>
        /// The property name spells Hotspot while its backing field nonEditableHotSpotColor uses a
        /// capital S; both refer to the same value.
        /// </summary>
        public int NonEditableHotspotColor
        {
            get { return this.nonEditableHotSpotColor; }
            set { this.nonEditableHotSpotColor = value; this.OnChanged(); }
        }

        public int AxisColor
        {
            get { return this.axisColor; }
            set { this.axisColor = value; this.OnChanged(); }
        }
        public bool ShowAxis
        {
            get { return this.showAxis; }
            set { this.showAxis = value; this.OnChanged(); }
        }

        public bool AllowZoomByMouseWheel
        {
            get { return this.allowZoomByMouseWheel; }
            set { this.allowZoomByMouseWheel = value; this.OnChanged(); }
        }
        public bool AllowPanByMouseWheelButton
        {
            get { return this.allowPanByMouseWheelButton; }
            set { this.allowPanByMouseWheelButton = value; this.OnChanged(); }
        }

        public int ShapeHighlightingColor
        {
            get { return this.shapeHighlightingColor; }
            set { this.shapeHighlightingColor = value; this.OnChanged(); }
        }

        /// <summary>
        /// Defaults to false because the constructor never assigns it, while the
        /// ShapeHighlightingColor beside it has a default.
        /// </summary>
        public bool HighlightTheShapesSelecting
        {
            get { return this.highlightTheShapesSelecting; }
            set { this.highlightTheShapesSelecting = value; this.OnChanged(); }
        }

        /// <summary>
        /// Shares the default of 1 with DefaultLineThicknessInPixels and, like it, changes silently
        /// without raising EnvironmentChanged.
        /// </summary>
        public float AxisLineThicknessInPixels
        {
            get
            {
                return this.axisLineThicknessInPixels;
            }
            set
            {
                this.axisLineThicknessInPixels = value;
            }
        }
        public int EditableHotspotColor
        {
            get { return this.editableHotspotColor; }
            set { this.editableHotspotColor = value; this.OnChanged(); }
        }
        /// <summary>
        /// Both chamfer distances default to 7 and change without raising EnvironmentChanged,
        /// unlike FilletRadius below.
        /// </summary>
        public float ChamferDistance1
        {
            get { return this.chamferDistance1; }
            set { this.chamferDistance1 = value; }
        }
        public float ChamferDistance2
        {
            get { return this.chamferDistance2; }
            set { this.chamferDistance2 = value; }
        }
        /// <summary>
        /// FilletRadius, OffsettingGap and StrokeGap start at 0 on a new instance because the
        /// constructor leaves them unset; they get other values only through their setters or a
        /// load.
        /// </summary>
        public float FilletRadius
        {
            get { return this.filletRadius; }
            set { this.filletRadius = value; this.OnChanged(); }
        }

        public float OffsettingGap
        {
            get { return this.offsettingGap; }
            set { this.offsettingGap = value; this.OnChanged(); }
        }

        public float StrokeGap
        {
            get { return this.strokeGap; }
            set { this.strokeGap = value; this.OnChanged(); }
        }
        public bool AllowDeletion
        {
            get { return this.allowDeletion; }
            set { this.allowDeletion = value; this.OnChanged(); }
        }

        public bool AllowSelection
        {
            get { return this.allowSelection; }
            set { this.allowSelection = value; this.OnChanged(); }
        }

        public bool AllowEditing
        {
            get { return this.allowEditing; }
            set { this.allowEditing = value; this.OnChanged(); }
        }

        /// <summary>
        /// HotspotPixelSize and SelectionPixelDistance also start at 0 on a freshly constructed
        /// instance, until a setter, Copy or Deserialize supplies a value.
        /// </summary>
        public float HotspotPixelSize
        {
            get { return this.hotspotPixelSize; }
            set { this.hotspotPixelSize = value; this.OnChanged(); }
        }

        public float SelectionPixelDistance
        {
            get { return this.selectionPixelDistance; }
            set { this.selectionPixelDistance = value; this.OnChanged(); }
        }

        public LogoViewOptions LogoView
        {
            get { return this.logoView; }
            set { this.logoView = value; this.OnChanged(); }
        }
        /// <summary>
        /// Stored and written as Int32 directly after LogoView in every stream layout.
        /// </summary>
        public int LogoCbnLengthLargeLimit
        {
            get { return this.logoCbnLengthLargeLimit; }
            set { this.logoCbnLengthLargeLimit = value; this.OnChanged(); }

        }
        /// <summary>
        /// The setter is silent: it stores without OnChanged. The field itself exists in streams
        /// from version 1001 on.
        /// </summary>
        public float OnscreenValueBoxesMaxValue
        {
            get { return this.onscreenValueBoxesMaxValue; }
            set { this.onscreenValueBoxesMaxValue = value; }
        }

        #endregion

        /// <summary>
        /// Every notifying setter and all three sub-object handlers funnel through here. With no
        /// subscribers the null check skips the raise, which is always the case for the fresh
        /// instance inside Clone. The sender is always this object, even when the change came from
        /// the grid, ruler or tooltip.
        /// </summary>
        void OnChanged()
        {
            if (this.EnvironmentChanged != null)
            {
                this.EnvironmentChanged.Raise(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Deserialize compares these numbers against the Int32 read from the stream head. 1002 and
        /// 2103 are not consecutive, so a value in between, such as 1500, is read with the 2103
        /// layout.
        /// </summary>
        [NonSerialized()] private const int Version_1000 = 1000;// BASE
        [NonSerialized()] private const int Version_1001 = 1001;// OnscreenValueBoxesMaxValue
        [NonSerialized()] private const int Version_1002 = 1002;// SelectionWindowBorderColorInsideShapes and SelectionWindowBackgroundColorInsideShapes
        [NonSerialized()] private const int Version_2103 = 2103;// CanvasTooltipInfo
        [NonSerialized()] private const int Version_2104 = 2104;// NudgeDistanceInReal, NudgeMode and CanvasZoomDirection
        /// <summary>
        /// The three handlers ignore their sender and arguments and re-raise as EnvironmentChanged,
        /// so a grid change and a direct property change look identical to listeners.
        /// </summary>
        private void OnGridInfoChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }
        private void OnRulersInfoChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }
        private void OnCanvasTooltipInfoChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        /// <summary>
        /// The reference members are created once in the constructor. The scalar fields are set by
        /// the constructor, the setters and Deserialize, and Serialize writes them in a fixed order
        /// that differs from this declaration order.
        /// </summary>
        private SnapInfo snapInfo;
        private GridInfo gridInfo;
        private RulerInfo rulerInfo;
        private CanvasTooltipInfo canvasTooltipInfo;
        private float zoomInOrOutStep;
        private float maximumZoomFactor;
        private float minimumZoomFactor;
        private float chamferDistance1;
        private float chamferDistance2;
        private float filletRadius;
        private float offsettingGap;
        private float strokeGap;

        private bool allowDeletion;
        private bool allowSelection;
        private bool allowEditing;

        private float selectionPixelDistance;
        private float hotspotPixelSize;
        /// <summary>
        /// Colors are Int32 so that BinaryWriter.Write(Int32) and ReadInt32 move them without
        /// conversion, four bytes each.
        /// </summary>
        private Int32 editableHotspotColor;
        private Int32 editingSelectedHotspotColor;
        private Int32 selectionWindowBorderColorCrossesOrInsideShapes;
        private Int32 selectionWindowBackgroundColorCrossesOrInsideShapes;
        private Int32 selectionWindowBorderColorInsideShapes;
        private Int32 selectionWindowBackgroundColorInsideShapes;
        private Int32 actionGuidesAndTextColor;
        private Int32 insertingShapeColor;
        private Int32 editingShapeColor;
        private Int32 axisColor;

        private bool showAxis;

        private bool allowZoomByMouseWheel;
        private bool allowPanByMouseWheelButton;

        private Int32 shapeHighlightingColor;
        private bool highlightTheShapesSelecting;

        private Int32 canvasBackgroundColor;

        private Int32 nonEditableHotSpotColor;
        private bool showOnscreenValueBoxes;

        /// <summary>
        /// Only streams of version 2104 or later carry nudgeDistanceInReal, nudgeMode and
        /// canvasZoomDirection, so loading an older stream leaves these three untouched.
        /// </summary>
        private float nudgeDistanceInPixels;
        private float nudgeDistanceInReal;
        private NudgeMode nudgeMode;
        private Boolean canvasZoomDirection;

        /// <summary>
        /// Travels through the stream as an Int32 cast of the flags and comes back by casting the
        /// read Int32, with no rule checks on the way in.
        /// </summary>
        private CanvasSelectionMethods selectionMethod;

        private float defaultLineThicknessInPixels;
        private float axisLineThicknessInPixels;

        private LogoViewOptions logoView;
        private int logoCbnLengthLargeLimit;

        private float onscreenValueBoxesMaxValue;

        /// <summary>
        /// Builds a fresh instance, which brings its own defaults and sub-object subscriptions,
        /// then overwrites each value through the public properties. The new object has no
        /// EnvironmentChanged subscribers yet, so the notifying setters raise nothing. The
        /// sub-objects are filled with their own Copy methods instead of sharing references, so the
        /// clone keeps its own grid, snap, ruler and tooltip objects.
        /// </summary>
        public CanvasEnvironmentVariables Clone()
        {
            CanvasEnvironmentVariables result = new CanvasEnvironmentVariables();
            result.DefaultLineThicknessInPixels = this.DefaultLineThicknessInPixels;
            // This goes through the validating setter, so the flag rules described there apply
            // again here.
            result.SelectionMethod = this.SelectionMethod;
            result.NudgeDistanceInPixels = this.NudgeDistanceInPixels;
            result.NudgeDistanceInReal = this.NudgeDistanceInReal;
            result.NudgeMode = this.NudgeMode;
            result.CanvasZoomDirection = this.CanvasZoomDirection;
            result.ShowOnscreenValueBoxes = this.ShowOnscreenValueBoxes;
            result.ZoomInOrOutStep = this.ZoomInOrOutStep;
            // Copying into the clone's existing sub-objects keeps the grid, ruler and tooltip
            // subscriptions that the clone's constructor set up.
            result.GridInfo.Copy(this.GridInfo);
            result.SnapInfo.Copy(this.SnapInfo);
            result.RulerInfo.Copy(this.RulerInfo);
            result.CanvasTooltipInfo.Copy(this.CanvasTooltipInfo);
            result.ActionGuidesAndTextColor = this.ActionGuidesAndTextColor;
            result.MaximumZoomFactor = this.MaximumZoomFactor;
            result.MinimumZoomFactor = this.MinimumZoomFactor;
            result.SelectionWindowBorderColorCrossesOrInsideShapes = this.SelectionWindowBorderColorCrossesOrInsideShapes;
            result.SelectionWindowBackgroundColorCrossesOrInsideShapes = this.SelectionWindowBackgroundColorCrossesOrInsideShapes;
            result.SelectionWindowBorderColorInsideShapes = this.SelectionWindowBorderColorInsideShapes;
            result.SelectionWindowBackgroundColorInsideShapes = this.SelectionWindowBackgroundColorInsideShapes;
            result.EditingSelectedHotspotColor = this.EditingSelectedHotspotColor;
            result.CanvasBackgroundColor = this.CanvasBackgroundColor;
            result.InsertingShapeColor = this.InsertingShapeColor;
            result.EditingShapeColor = this.EditingShapeColor;
            result.NonEditableHotspotColor = this.NonEditableHotspotColor;
            result.AxisColor = this.AxisColor;
            result.ShowAxis = this.ShowAxis;
            result.AllowZoomByMouseWheel = this.AllowZoomByMouseWheel;
            result.AllowPanByMouseWheelButton = this.AllowPanByMouseWheelButton;
            result.ShapeHighlightingColor = this.ShapeHighlightingColor;
            result.HighlightTheShapesSelecting = this.HighlightTheShapesSelecting;
            result.AxisLineThicknessInPixels = this.AxisLineThicknessInPixels;
            result.EditableHotspotColor = this.EditableHotspotColor;
            result.ChamferDistance1 = this.ChamferDistance1;
            result.ChamferDistance2 = this.ChamferDistance2;
            result.FilletRadius = this.FilletRadius;
            result.OffsettingGap = this.OffsettingGap;
            result.StrokeGap = this.StrokeGap;
            result.AllowDeletion = this.AllowDeletion;
            result.AllowSelection = this.AllowSelection;
            result.AllowEditing = this.AllowEditing;
            result.HotspotPixelSize = this.HotspotPixelSize;
            result.SelectionPixelDistance = this.SelectionPixelDistance;
            result.LogoView = this.LogoView;
            result.LogoCbnLengthLargeLimit = this.LogoCbnLengthLargeLimit;
            result.OnscreenValueBoxesMaxValue = this.OnscreenValueBoxesMaxValue;
            return result;
        }
        /// <summary>
        /// Overwrites this instance in place and keeps its own sub-objects and existing
        /// EnvironmentChanged subscribers. Each notifying setter raises the event as it goes, so a
        /// subscriber sees many events for one Copy and may observe a mix of old and new values
        /// between them. A null source throws NullReferenceException on the first line, before
        /// anything changes.
        /// </summary>
        public void Copy(CanvasEnvironmentVariables source)
        {
            this.DefaultLineThicknessInPixels = source.DefaultLineThicknessInPixels;
            // If the validating setter rejects the source's flags, the value copied above stays
            // copied and every later property keeps its old value.
            this.SelectionMethod = source.SelectionMethod;
            this.NudgeDistanceInPixels = source.NudgeDistanceInPixels;
            this.NudgeDistanceInReal = source.NudgeDistanceInReal;
            this.NudgeMode = source.NudgeMode;
            this.CanvasZoomDirection = source.CanvasZoomDirection;
            this.ShowOnscreenValueBoxes = source.ShowOnscreenValueBoxes;
            this.ZoomInOrOutStep = source.ZoomInOrOutStep;
            // The sub-objects are copied into rather than replaced, so the subscriptions set up in
            // the constructor stay attached.
            this.GridInfo.Copy(source.GridInfo);
            this.SnapInfo.Copy(source.SnapInfo);
            this.RulerInfo.Copy(source.RulerInfo);
            this.CanvasTooltipInfo.Copy(source.CanvasTooltipInfo);
            this.ActionGuidesAndTextColor = source.ActionGuidesAndTextColor;
            this.MaximumZoomFactor = source.MaximumZoomFactor;
            this.MinimumZoomFactor = source.MinimumZoomFactor;
            this.SelectionWindowBorderColorCrossesOrInsideShapes = source.SelectionWindowBorderColorCrossesOrInsideShapes;
            this.SelectionWindowBackgroundColorCrossesOrInsideShapes = source.SelectionWindowBackgroundColorCrossesOrInsideShapes;
            this.SelectionWindowBorderColorInsideShapes = source.SelectionWindowBorderColorInsideShapes;
            this.SelectionWindowBackgroundColorInsideShapes = source.SelectionWindowBackgroundColorInsideShapes;
            this.EditingSelectedHotspotColor = source.EditingSelectedHotspotColor;
            this.CanvasBackgroundColor = source.CanvasBackgroundColor;
            this.InsertingShapeColor = source.InsertingShapeColor;
            this.EditingShapeColor = source.EditingShapeColor;
            this.NonEditableHotspotColor = source.NonEditableHotspotColor;
            this.AxisColor = source.AxisColor;
            this.ShowAxis = source.ShowAxis;
            this.AllowZoomByMouseWheel = source.AllowZoomByMouseWheel;
            this.AllowPanByMouseWheelButton = source.AllowPanByMouseWheelButton;
            this.ShapeHighlightingColor = source.ShapeHighlightingColor;
            this.HighlightTheShapesSelecting = source.HighlightTheShapesSelecting;
            this.AxisLineThicknessInPixels = source.AxisLineThicknessInPixels;
            this.EditableHotspotColor = source.EditableHotspotColor;
            this.ChamferDistance1 = source.ChamferDistance1;
            this.ChamferDistance2 = source.ChamferDistance2;
            this.FilletRadius = source.FilletRadius;
            this.OffsettingGap = source.OffsettingGap;
            this.StrokeGap = source.StrokeGap;
            this.AllowDeletion = source.AllowDeletion;
            this.AllowSelection = source.AllowSelection;
            this.AllowEditing = source.AllowEditing;
            this.HotspotPixelSize = source.HotspotPixelSize;
            this.SelectionPixelDistance = source.SelectionPixelDistance;
            this.LogoView = source.LogoView;
            this.LogoCbnLengthLargeLimit = source.LogoCbnLengthLargeLimit;
            this.OnscreenValueBoxesMaxValue = source.OnscreenValueBoxesMaxValue;
        }

        /// <summary>
        /// Expects the reader positioned at the version number written by Serialize, then reads
        /// exactly the field sequence of that version's layout. Fields are assigned directly,
        /// bypassing the setters, so no property here raises EnvironmentChanged and the
        /// SelectionMethod rules are not applied. Fields that an older layout lacks keep whatever
        /// value this instance already had.
        /// </summary>
        public void Deserialize(BinaryReader reader)
        {
            // The Int32 is held in a Single, compared with the int constants and passed on to the
            // sub-objects. The first branch whose test holds wins: exactly 1000 takes the base
            // layout; any other value up to 1001, including those below 1000, takes the 1001
            // layout; 1002 takes its own; 1003 to 2103 take the tooltip layout; and 2104 or more
            // take the latest.
            Single version = reader.ReadInt32();

            if (version == Version_1000)//BASE
            {
                // The sub-objects are read first, in the order snap, grid, ruler, matching
                // Serialize, and each is passed the same version value.
                snapInfo.Deserialize(reader, version);
                gridInfo.Deserialize(reader, version);
                rulerInfo.Deserialize(reader, version);

                this.zoomInOrOutStep = reader.ReadSingle();
                this.maximumZoomFactor = reader.ReadSingle();
                this.minimumZoomFactor = reader.ReadSingle();
                this.chamferDistance1 = reader.ReadSingle();
                this.chamferDistance2 = reader.ReadSingle();
                this.logoView = (LogoViewOptions)reader.ReadInt32();
                this.logoCbnLengthLargeLimit = reader.ReadInt32();
                this.filletRadius = reader.ReadSingle();
                this.offsettingGap = reader.ReadSingle();
                this.strokeGap = reader.ReadSingle();
                this.allowDeletion = reader.ReadBoolean();
                this.allowSelection = reader.ReadBoolean();
                this.allowEditing = reader.ReadBoolean();
                // This Boolean exists only in the 1000 layout. It is read to advance the stream
                // past its byte and then discarded.
                Boolean showDistanceBox = reader.ReadBoolean();
                this.selectionPixelDistance = reader.ReadSingle();
                this.hotspotPixelSize = reader.ReadSingle();
                this.editableHotspotColor = reader.ReadInt32();
                this.editingSelectedHotspotColor = reader.ReadInt32();
                this.selectionWindowBorderColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorCrossesOrInsideShapes = reader.ReadInt32();
                this.actionGuidesAndTextColor = reader.ReadInt32();
                this.insertingShapeColor = reader.ReadInt32();
                this.editingShapeColor = reader.ReadInt32();
                this.axisColor = reader.ReadInt32();
                this.canvasBackgroundColor = reader.ReadInt32();
                this.nonEditableHotSpotColor = reader.ReadInt32();
                this.shapeHighlightingColor = reader.ReadInt32();
                this.highlightTheShapesSelecting = reader.ReadBoolean();
                // A float sits at this slot only in the 1000 layout. It lands in a local that
                // hides the field of the same name and is discarded; the field itself is read four
                // values later.
                float nudgeDistanceInPixels = reader.ReadSingle();
                this.showOnscreenValueBoxes = reader.ReadBoolean();
                this.showAxis = reader.ReadBoolean();
                this.allowZoomByMouseWheel = reader.ReadBoolean();
                this.allowPanByMouseWheelButton = reader.ReadBoolean();
                this.nudgeDistanceInPixels = reader.ReadSingle();
                this.selectionMethod = (CanvasSelectionMethods)reader.ReadInt32();
                this.defaultLineThicknessInPixels = reader.ReadSingle();
                // Nothing more is read for version 1000. The onscreen value box limit, both
                // InsideShapes selection colors, the tooltip object and the three nudge and zoom
                // direction fields keep their prior values.
                this.axisLineThicknessInPixels = reader.ReadSingle();
            }
            else if (version <= Version_1001)//Added [OnscreenValueBoxesMaxValue ]Property
            {
                // This is the 1000 order without the discarded Boolean and float, with
                // onscreenValueBoxesMaxValue appended at the end.
                snapInfo.Deserialize(reader, version);
                gridInfo.Deserialize(reader, version);
                rulerInfo.Deserialize(reader, version);

                this.zoomInOrOutStep = reader.ReadSingle();
                this.maximumZoomFactor = reader.ReadSingle();
                this.minimumZoomFactor = reader.ReadSingle();
                this.chamferDistance1 = reader.ReadSingle();
                this.chamferDistance2 = reader.ReadSingle();
                this.logoView = (LogoViewOptions)reader.ReadInt32();
                this.logoCbnLengthLargeLimit = reader.ReadInt32();
                this.filletRadius = reader.ReadSingle();
                this.offsettingGap = reader.ReadSingle();
                this.strokeGap = reader.ReadSingle();
                this.allowDeletion = reader.ReadBoolean();
                this.allowSelection = reader.ReadBoolean();
                this.allowEditing = reader.ReadBoolean();
                this.selectionPixelDistance = reader.ReadSingle();
                this.hotspotPixelSize = reader.ReadSingle();
                this.editableHotspotColor = reader.ReadInt32();
                this.editingSelectedHotspotColor = reader.ReadInt32();
                this.selectionWindowBorderColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorCrossesOrInsideShapes = reader.ReadInt32();
                this.actionGuidesAndTextColor = reader.ReadInt32();
                this.insertingShapeColor = reader.ReadInt32();
                this.editingShapeColor = reader.ReadInt32();
                this.axisColor = reader.ReadInt32();
                this.canvasBackgroundColor = reader.ReadInt32();
                this.nonEditableHotSpotColor = reader.ReadInt32();
                this.shapeHighlightingColor = reader.ReadInt32();
                this.highlightTheShapesSelecting = reader.ReadBoolean();
                this.showOnscreenValueBoxes = reader.ReadBoolean();
                this.showAxis = reader.ReadBoolean();
                this.allowZoomByMouseWheel = reader.ReadBoolean();
                this.allowPanByMouseWheelButton = reader.ReadBoolean();
                this.nudgeDistanceInPixels = reader.ReadSingle();
                this.selectionMethod = (CanvasSelectionMethods)reader.ReadInt32();
                this.defaultLineThicknessInPixels = reader.ReadSingle();
                this.axisLineThicknessInPixels = reader.ReadSingle();
                // Read last here, matching where the 1001 and 1002 Serialize branches write it;
                // the tooltip object and the 2104 fields are still left untouched.
                this.onscreenValueBoxesMaxValue = reader.ReadSingle();
            }
            else if (version <= Version_1002)//Added [SelectionWindowBorderColorInsideShapes] & [SelectionWindowBackgroundColorInsideShapes] Properties
            {
                // The 1002 layout inserts the two InsideShapes selection colors right after the
                // CrossesOrInsideShapes pair; everything else matches 1001.
                snapInfo.Deserialize(reader, version);
                gridInfo.Deserialize(reader, version);
                rulerInfo.Deserialize(reader, version);

                this.zoomInOrOutStep = reader.ReadSingle();
                this.maximumZoomFactor = reader.ReadSingle();
                this.minimumZoomFactor = reader.ReadSingle();
                this.chamferDistance1 = reader.ReadSingle();
                this.chamferDistance2 = reader.ReadSingle();
                this.logoView = (LogoViewOptions)reader.ReadInt32();
                this.logoCbnLengthLargeLimit = reader.ReadInt32();
                this.filletRadius = reader.ReadSingle();
                this.offsettingGap = reader.ReadSingle();
                this.strokeGap = reader.ReadSingle();
                this.allowDeletion = reader.ReadBoolean();
                this.allowSelection = reader.ReadBoolean();
                this.allowEditing = reader.ReadBoolean();
                this.selectionPixelDistance = reader.ReadSingle();
                this.hotspotPixelSize = reader.ReadSingle();
                this.editableHotspotColor = reader.ReadInt32();
                this.editingSelectedHotspotColor = reader.ReadInt32();
                this.selectionWindowBorderColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBorderColorInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorInsideShapes = reader.ReadInt32();
                this.actionGuidesAndTextColor = reader.ReadInt32();
                this.insertingShapeColor = reader.ReadInt32();
                this.editingShapeColor = reader.ReadInt32();
                this.axisColor = reader.ReadInt32();
                this.canvasBackgroundColor = reader.ReadInt32();
                this.nonEditableHotSpotColor = reader.ReadInt32();
                this.shapeHighlightingColor = reader.ReadInt32();
                this.highlightTheShapesSelecting = reader.ReadBoolean();
                this.showOnscreenValueBoxes = reader.ReadBoolean();
                this.showAxis = reader.ReadBoolean();
                this.allowZoomByMouseWheel = reader.ReadBoolean();
                this.allowPanByMouseWheelButton = reader.ReadBoolean();
                this.nudgeDistanceInPixels = reader.ReadSingle();
                this.selectionMethod = (CanvasSelectionMethods)reader.ReadInt32();
                this.defaultLineThicknessInPixels = reader.ReadSingle();
                this.axisLineThicknessInPixels = reader.ReadSingle();
                this.onscreenValueBoxesMaxValue = reader.ReadSingle();
            }
            else if (version <= Version_2103)//Added CanvasTooltipInfo
            {
                // From 2103 on, the tooltip object is read right after the ruler, and the scalar
                // fields follow in the 1002 order.
                snapInfo.Deserialize(reader, version);
                gridInfo.Deserialize(reader, version);
                rulerInfo.Deserialize(reader, version);
                canvasTooltipInfo.Deserialize(reader, version);

                this.zoomInOrOutStep = reader.ReadSingle();
                this.maximumZoomFactor = reader.ReadSingle();
                this.minimumZoomFactor = reader.ReadSingle();
                this.chamferDistance1 = reader.ReadSingle();
                this.chamferDistance2 = reader.ReadSingle();
                this.logoView = (LogoViewOptions)reader.ReadInt32();
                this.logoCbnLengthLargeLimit = reader.ReadInt32();
                this.filletRadius = reader.ReadSingle();
                this.offsettingGap = reader.ReadSingle();
                this.strokeGap = reader.ReadSingle();
                this.allowDeletion = reader.ReadBoolean();
                this.allowSelection = reader.ReadBoolean();
                this.allowEditing = reader.ReadBoolean();
                this.selectionPixelDistance = reader.ReadSingle();
                this.hotspotPixelSize = reader.ReadSingle();
                this.editableHotspotColor = reader.ReadInt32();
                this.editingSelectedHotspotColor = reader.ReadInt32();
                this.selectionWindowBorderColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBorderColorInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorInsideShapes = reader.ReadInt32();
                this.actionGuidesAndTextColor = reader.ReadInt32();
                this.insertingShapeColor = reader.ReadInt32();
                this.editingShapeColor = reader.ReadInt32();
                this.axisColor = reader.ReadInt32();
                this.canvasBackgroundColor = reader.ReadInt32();
                this.nonEditableHotSpotColor = reader.ReadInt32();
                this.shapeHighlightingColor = reader.ReadInt32();
                this.highlightTheShapesSelecting = reader.ReadBoolean();
                this.showOnscreenValueBoxes = reader.ReadBoolean();
                this.showAxis = reader.ReadBoolean();
                this.allowZoomByMouseWheel = reader.ReadBoolean();
                this.allowPanByMouseWheelButton = reader.ReadBoolean();
                this.nudgeDistanceInPixels = reader.ReadSingle();
                this.selectionMethod = (CanvasSelectionMethods)reader.ReadInt32();
                this.defaultLineThicknessInPixels = reader.ReadSingle();
                this.axisLineThicknessInPixels = reader.ReadSingle();
                this.onscreenValueBoxesMaxValue = reader.ReadSingle();
            }
            else if (version >= Version_2104)//Added NudgeDistanceInReal, NudgeMode, CanvasZoomDirection
            {
                // The 2104 layout adds nudgeDistanceInReal, nudgeMode and canvasZoomDirection
                // directly after nudgeDistanceInPixels and before selectionMethod. This order must
                // match the last Serialize branch exactly.
                snapInfo.Deserialize(reader, version);
                gridInfo.Deserialize(reader, version);
                rulerInfo.Deserialize(reader, version);
                canvasTooltipInfo.Deserialize(reader, version);

                this.zoomInOrOutStep = reader.ReadSingle();
                this.maximumZoomFactor = reader.ReadSingle();
                this.minimumZoomFactor = reader.ReadSingle();
                this.chamferDistance1 = reader.ReadSingle();
                this.chamferDistance2 = reader.ReadSingle();
                this.logoView = (LogoViewOptions)reader.ReadInt32();
                this.logoCbnLengthLargeLimit = reader.ReadInt32();
                this.filletRadius = reader.ReadSingle();
                this.offsettingGap = reader.ReadSingle();
                this.strokeGap = reader.ReadSingle();
                this.allowDeletion = reader.ReadBoolean();
                this.allowSelection = reader.ReadBoolean();
                this.allowEditing = reader.ReadBoolean();
                this.selectionPixelDistance = reader.ReadSingle();
                this.hotspotPixelSize = reader.ReadSingle();
                this.editableHotspotColor = reader.ReadInt32();
                this.editingSelectedHotspotColor = reader.ReadInt32();
                this.selectionWindowBorderColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorCrossesOrInsideShapes = reader.ReadInt32();
                this.selectionWindowBorderColorInsideShapes = reader.ReadInt32();
                this.selectionWindowBackgroundColorInsideShapes = reader.ReadInt32();
                this.actionGuidesAndTextColor = reader.ReadInt32();
                this.insertingShapeColor = reader.ReadInt32();
                this.editingShapeColor = reader.ReadInt32();
                this.axisColor = reader.ReadInt32();
                this.canvasBackgroundColor = reader.ReadInt32();
                this.nonEditableHotSpotColor = reader.ReadInt32();
                this.shapeHighlightingColor = reader.ReadInt32();
                this.highlightTheShapesSelecting = reader.ReadBoolean();
                this.showOnscreenValueBoxes = reader.ReadBoolean();
                this.showAxis = reader.ReadBoolean();
                this.allowZoomByMouseWheel = reader.ReadBoolean();
                this.allowPanByMouseWheelButton = reader.ReadBoolean();
                this.nudgeDistanceInPixels = reader.ReadSingle();
                this.nudgeDistanceInReal = reader.ReadSingle();
                // Enums are read as raw Int32 casts, so a number outside the defined enum values
                // is stored as is.
                this.nudgeMode = (NudgeMode)reader.ReadInt32();
                this.canvasZoomDirection = reader.ReadBoolean();
                this.selectionMethod = (CanvasSelectionMethods)reader.ReadInt32();
                this.defaultLineThicknessInPixels = reader.ReadSingle();
                this.axisLineThicknessInPixels = reader.ReadSingle();
                this.onscreenValueBoxesMaxValue = reader.ReadSingle();
            }
        }
        /// <summary>
        /// Writes the LatestVersion number, then the sub-objects and scalar fields in that
        /// version's layout. With LatestVersion at 2104 only the final branch runs. The earlier
        /// branches lay out the older formats, each mirroring the Deserialize branch for the same
        /// version so that reading the output back lands every value in the same field.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            if (LatestVersion == Version_1000)//BASE
            {
                // The Single is what the sub-objects receive. The header itself is written from
                // the int constant, which selects Write(Int32), so it occupies the four bytes that
                // ReadInt32 reads back.
                Single version = LatestVersion;
                writer.Write(LatestVersion);

                this.snapInfo.Serialize(writer, version);
                this.gridInfo.Serialize(writer, version);
                this.rulerInfo.Serialize(writer, version);

                writer.Write(this.zoomInOrOutStep);
                writer.Write(this.maximumZoomFactor);
                writer.Write(this.minimumZoomFactor);
                writer.Write(this.chamferDistance1);
                writer.Write(this.chamferDistance2);
                writer.Write((Int32)this.logoView);
                writer.Write(this.logoCbnLengthLargeLimit);
                writer.Write(this.filletRadius);
                writer.Write(this.offsettingGap);
                writer.Write(this.strokeGap);
                writer.Write(this.allowDeletion);
                writer.Write(this.allowSelection);
                writer.Write(this.allowEditing);
                // Fills the slot that the 1000 reader reads into showDistanceBox and discards, so
                // the value written here is never kept.
                writer.Write(true);
                writer.Write(this.selectionPixelDistance);
                writer.Write(this.hotspotPixelSize);
                writer.Write(this.editableHotspotColor);
                writer.Write(this.editingSelectedHotspotColor);
                writer.Write(this.selectionWindowBorderColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorCrossesOrInsideShapes);
                writer.Write(this.actionGuidesAndTextColor);
                writer.Write(this.insertingShapeColor);
                writer.Write(this.editingShapeColor);
                writer.Write(this.axisColor);
                writer.Write(this.canvasBackgroundColor);
                writer.Write(this.nonEditableHotSpotColor);
                writer.Write(this.shapeHighlightingColor);
                writer.Write(this.highlightTheShapesSelecting);
                // The int literal selects Write(Int32), four bytes, which the 1000 reader consumes
                // with ReadSingle into a discarded local. The sizes must match or every later
                // field would be read from the wrong offset.
                writer.Write(1);
                writer.Write(this.showOnscreenValueBoxes);
                writer.Write(this.showAxis);
                writer.Write(this.allowZoomByMouseWheel);
                writer.Write(this.allowPanByMouseWheelButton);
                writer.Write(this.nudgeDistanceInPixels);
                writer.Write((Int32)this.selectionMethod);
                writer.Write(this.defaultLineThicknessInPixels);
                writer.Write(this.axisLineThicknessInPixels);
            }
            else if (LatestVersion <= Version_1001)
            {
                // Same order as the 1000 branch without its two discarded slots, ending with
                // onscreenValueBoxesMaxValue.
                Single version = LatestVersion;
                writer.Write(LatestVersion);

                this.snapInfo.Serialize(writer, version);
                this.gridInfo.Serialize(writer, version);
                this.rulerInfo.Serialize(writer, version);

                writer.Write(this.zoomInOrOutStep);
                writer.Write(this.maximumZoomFactor);
                writer.Write(this.minimumZoomFactor);
                writer.Write(this.chamferDistance1);
                writer.Write(this.chamferDistance2);
                writer.Write((Int32)this.logoView);
                writer.Write(this.logoCbnLengthLargeLimit);
                writer.Write(this.filletRadius);
                writer.Write(this.offsettingGap);
                writer.Write(this.strokeGap);
                writer.Write(this.allowDeletion);
                writer.Write(this.allowSelection);
                writer.Write(this.allowEditing);
                writer.Write(this.selectionPixelDistance);
                writer.Write(this.hotspotPixelSize);
                writer.Write(this.editableHotspotColor);
                writer.Write(this.editingSelectedHotspotColor);
                writer.Write(this.selectionWindowBorderColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorCrossesOrInsideShapes);
                writer.Write(this.actionGuidesAndTextColor);
                writer.Write(this.insertingShapeColor);
                writer.Write(this.editingShapeColor);
                writer.Write(this.axisColor);
                writer.Write(this.canvasBackgroundColor);
                writer.Write(this.nonEditableHotSpotColor);
                writer.Write(this.shapeHighlightingColor);
                writer.Write(this.highlightTheShapesSelecting);
                writer.Write(this.showOnscreenValueBoxes);
                writer.Write(this.showAxis);
                writer.Write(this.allowZoomByMouseWheel);
                writer.Write(this.allowPanByMouseWheelButton);
                writer.Write(this.nudgeDistanceInPixels);
                writer.Write((Int32)this.selectionMethod);
                writer.Write(this.defaultLineThicknessInPixels);
                writer.Write(this.axisLineThicknessInPixels);
                writer.Write(this.onscreenValueBoxesMaxValue);
            }
            else if (LatestVersion <= Version_1002)
            {
                Single version = LatestVersion;
                writer.Write(LatestVersion);

                this.snapInfo.Serialize(writer, version);
                this.gridInfo.Serialize(writer, version);
                this.rulerInfo.Serialize(writer, version);

                writer.Write(this.zoomInOrOutStep);
                writer.Write(this.maximumZoomFactor);
                writer.Write(this.minimumZoomFactor);
                writer.Write(this.chamferDistance1);
                writer.Write(this.chamferDistance2);
                writer.Write((Int32)this.logoView);
                writer.Write(this.logoCbnLengthLargeLimit);
                writer.Write(this.filletRadius);
                writer.Write(this.offsettingGap);
                writer.Write(this.strokeGap);
                writer.Write(this.allowDeletion);
                writer.Write(this.allowSelection);
                writer.Write(this.allowEditing);
                writer.Write(this.selectionPixelDistance);
                writer.Write(this.hotspotPixelSize);
                writer.Write(this.editableHotspotColor);
                writer.Write(this.editingSelectedHotspotColor);
                writer.Write(this.selectionWindowBorderColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorCrossesOrInsideShapes);
                // The InsideShapes pair follows the CrossesOrInsideShapes pair, where the 1002
                // reader expects it.
                writer.Write(this.selectionWindowBorderColorInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorInsideShapes);
                writer.Write(this.actionGuidesAndTextColor);
                writer.Write(this.insertingShapeColor);
                writer.Write(this.editingShapeColor);
                writer.Write(this.axisColor);
                writer.Write(this.canvasBackgroundColor);
                writer.Write(this.nonEditableHotSpotColor);
                writer.Write(this.shapeHighlightingColor);
                writer.Write(this.highlightTheShapesSelecting);
                writer.Write(this.showOnscreenValueBoxes);
                writer.Write(this.showAxis);
                writer.Write(this.allowZoomByMouseWheel);
                writer.Write(this.allowPanByMouseWheelButton);
                writer.Write(this.nudgeDistanceInPixels);
                writer.Write((Int32)this.selectionMethod);
                writer.Write(this.defaultLineThicknessInPixels);
                writer.Write(this.axisLineThicknessInPixels);
                writer.Write(this.onscreenValueBoxesMaxValue);
            }
            else if (LatestVersion <= Version_2103)
            {
                Single version = LatestVersion;
                writer.Write(LatestVersion);

                this.snapInfo.Serialize(writer, version);
                this.gridInfo.Serialize(writer, version);
                this.rulerInfo.Serialize(writer, version);
                // From 2103 on, the tooltip object is written right after the ruler and before any
                // scalar field.
                this.canvasTooltipInfo.Serialize(writer, version);

                writer.Write(this.zoomInOrOutStep);
                writer.Write(this.maximumZoomFactor);
                writer.Write(this.minimumZoomFactor);
                writer.Write(this.chamferDistance1);
                writer.Write(this.chamferDistance2);
                writer.Write((Int32)this.logoView);
                writer.Write(this.logoCbnLengthLargeLimit);
                writer.Write(this.filletRadius);
                writer.Write(this.offsettingGap);
                writer.Write(this.strokeGap);
                writer.Write(this.allowDeletion);
                writer.Write(this.allowSelection);
                writer.Write(this.allowEditing);
                writer.Write(this.selectionPixelDistance);
                writer.Write(this.hotspotPixelSize);
                writer.Write(this.editableHotspotColor);
                writer.Write(this.editingSelectedHotspotColor);
                writer.Write(this.selectionWindowBorderColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBorderColorInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorInsideShapes);
                writer.Write(this.actionGuidesAndTextColor);
                writer.Write(this.insertingShapeColor);
                writer.Write(this.editingShapeColor);
                writer.Write(this.axisColor);
                writer.Write(this.canvasBackgroundColor);
                writer.Write(this.nonEditableHotSpotColor);
                writer.Write(this.shapeHighlightingColor);
                writer.Write(this.highlightTheShapesSelecting);
                writer.Write(this.showOnscreenValueBoxes);
                writer.Write(this.showAxis);
                writer.Write(this.allowZoomByMouseWheel);
                writer.Write(this.allowPanByMouseWheelButton);
                writer.Write(this.nudgeDistanceInPixels);
                writer.Write((Int32)this.selectionMethod);
                writer.Write(this.defaultLineThicknessInPixels);
                writer.Write(this.axisLineThicknessInPixels);
                writer.Write(this.onscreenValueBoxesMaxValue);
            }
            else if (LatestVersion >= Version_2104)
            {
                // This is the branch that runs while LatestVersion is 2104 and the layout that the
                // last Deserialize branch reads.
                Single version = LatestVersion;
                writer.Write(LatestVersion);

                this.snapInfo.Serialize(writer, version);
                this.gridInfo.Serialize(writer, version);
                this.rulerInfo.Serialize(writer, version);
                this.canvasTooltipInfo.Serialize(writer, version);

                writer.Write(this.zoomInOrOutStep);
                writer.Write(this.maximumZoomFactor);
                writer.Write(this.minimumZoomFactor);
                writer.Write(this.chamferDistance1);
                writer.Write(this.chamferDistance2);
                writer.Write((Int32)this.logoView);
                writer.Write(this.logoCbnLengthLargeLimit);
                writer.Write(this.filletRadius);
                writer.Write(this.offsettingGap);
                writer.Write(this.strokeGap);
                writer.Write(this.allowDeletion);
                writer.Write(this.allowSelection);
                writer.Write(this.allowEditing);
                writer.Write(this.selectionPixelDistance);
                writer.Write(this.hotspotPixelSize);
                writer.Write(this.editableHotspotColor);
                writer.Write(this.editingSelectedHotspotColor);
                writer.Write(this.selectionWindowBorderColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorCrossesOrInsideShapes);
                writer.Write(this.selectionWindowBorderColorInsideShapes);
                writer.Write(this.selectionWindowBackgroundColorInsideShapes);
                writer.Write(this.actionGuidesAndTextColor);
                writer.Write(this.insertingShapeColor);
                writer.Write(this.editingShapeColor);
                writer.Write(this.axisColor);
                writer.Write(this.canvasBackgroundColor);
                writer.Write(this.nonEditableHotSpotColor);
                writer.Write(this.shapeHighlightingColor);
                writer.Write(this.highlightTheShapesSelecting);
                writer.Write(this.showOnscreenValueBoxes);
                writer.Write(this.showAxis);
                writer.Write(this.allowZoomByMouseWheel);
                writer.Write(this.allowPanByMouseWheelButton);
                writer.Write(this.nudgeDistanceInPixels);
                // nudgeDistanceInReal, nudgeMode as Int32 and canvasZoomDirection sit between
                // nudgeDistanceInPixels and selectionMethod, the same position the 2104 reader
                // expects.
                writer.Write(this.nudgeDistanceInReal);
                writer.Write((Int32)this.nudgeMode);
                writer.Write(this.canvasZoomDirection);
                writer.Write((Int32)this.selectionMethod);
                writer.Write(this.defaultLineThicknessInPixels);
                writer.Write(this.axisLineThicknessInPixels);
                // The layout ends with this float and no end marker. Deserialize knows where to
                // stop only from the field count of the version it read.
                writer.Write(this.onscreenValueBoxesMaxValue);
            }
        }
    }
    #endregion
}
