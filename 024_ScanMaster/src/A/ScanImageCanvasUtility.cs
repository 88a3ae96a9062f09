/*
 * Hosts the canvas of one scan image as a bindable view model for the ribbon and panels: it holds
 * the snapping, grid, video, cursor and undo-history state, builds the WinForms context menu,
 * edits hatches and arrays with undo, and keeps the side panels in step with the canvas selection.
 * The constructor stores the canvas, project context and panels (ONJ) first, then registers undo
 * targets, adds the jump overlay, subscribes to canvas, undo-stack and preference events, and
 * applies the project settings to the canvas. The snapping switches keep no state of their own and
 * read and write the canvas's Snap object, while the grid style lives in the project type
 * preference. The shared isHandlingCanvasEvent flag stops panel syncing from re-entering itself.
 * Its accessors and methods wrap their bodies in try/catch, pass the exception and their arguments
 * to QPK, and rethrow with throw so the original stack trace is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Forms.CustomShapes.Camera;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ShapeTree;
using Ixtador.Forms.Cad.Dialog;
namespace A
{
    internal sealed partial class ScanImageCanvasUtility : PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive
    {
        /// <summary>
        /// Exposes hostCanvas through the ICanvas interface, and most members reach the canvas this
        /// way; EditSelectedShape uses hostCanvas directly for the dialog factory, InvalidateView
        /// and the IActionReceiver cast.
        /// </summary>
        private Ixtador.Forms.Cad.ICanvas Canvas
        {
            get
            {
                try
                {
                    return hostCanvas;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// ResourceManager.GetString returns null when no resource has the key, and CreateMenuItems
        /// then falls back to the entry's own Text; a null key makes GetString throw
        /// ArgumentNullException, which is passed to QPK and rethrown.
        /// </summary>
        private static string GetLocalizedMenuText(string locKey)
        {
            try
            {
                return ActionResources.ResourceManager.GetString(locKey);
            }
            catch (Exception ex)
            {
                QPK.A(ex, locKey);
                throw;
            }
        }

        /// <summary>
        /// Turns context-menu entries into WinForms items in list order, recursing into sub menus.
        /// For example, an entry with two sub entries becomes one ToolStripMenuItem whose
        /// DropDownItems hold the two items built by the nested call, and only those two leaves get
        /// a Click handler.
        /// </summary>
        private List<ToolStripItem> CreateMenuItems(IList<ContextMenuItemInfo> items)
        {
            // The locals are declared before the try so the catch can pass them all to QPK.E,
            // showing how far the loop got when it failed.
            List<ToolStripItem> result = default;
            int index = default;
            ContextMenuItemInfo info = default;
            ToolStripMenuItem menuItem = default;
            string localizedText = default;
            int position = default;
            List<ToolStripItem> subItems = default;

            try
            {
                result = new List<ToolStripItem>();
                // The loop's start and step, like the string comparisons below, come from ROK
                // lookups rather than literals.
                for (index = ROK.A(19255); index < items.Count; index += ROK.A(19271))
                {
                    info = items[index];
                    // An entry whose Text compares equal to the QOK.A(84452) string becomes a
                    // separator, and its Key, Image, flags and sub entries are ignored.
                    if (string.Compare(info.Text, QOK.A(84452), (StringComparison)ROK.A(19259)) == 0)
                    {
                        result.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        menuItem = new ToolStripMenuItem();
                        // The resource looked up by Key takes precedence, and the entry's own Text
                        // is used only when the lookup gives null or an empty string.
                        localizedText = GetLocalizedMenuText(info.Key);
                        if (!string.IsNullOrEmpty(localizedText))
                        {
                            menuItem.Text = localizedText;
                        }
                        else
                        {
                            menuItem.Text = info.Text;
                        }
                        if (info.Image != null)
                        {
                            menuItem.Image = info.Image;
                        }
                        // Only the first occurrence of the QOK.A(157728) string is changed:
                        // IndexOf returns the first match, and the QOK.A(157731) string is
                        // inserted in front of it, so a text holding the string twice keeps the
                        // second one as it was.
                        if (menuItem.Text.Contains(QOK.A(157728)))
                        {
                            position = menuItem.Text.IndexOf(QOK.A(157728), (StringComparison)ROK.A(19263));
                            menuItem.Text = menuItem.Text.Insert(position, QOK.A(157731));
                        }
                        // Enabled and Visible are copied from the entry when the menu is built; a
                        // change to the entry afterwards doesn't reach an item that is already
                        // shown.
                        menuItem.Enabled = info.Enabled;
                        menuItem.Visible = info.Visible;
                        // An entry with sub entries acts only as a drop-down parent and gets no
                        // Click handler, so clicking it opens its children rather than running a
                        // command.
                        if (info.SubMenuItems.Count > ROK.A(19267))
                        {
                            subItems = CreateMenuItems(info.SubMenuItems);
                            menuItem.DropDownItems.AddRange(subItems.ToArray());
                        }
                        else
                        {
                            menuItem.Click += new System.EventHandler(OnContextMenuItemClick);
                        }
                        // The Tag keeps the source ContextMenuItemInfo on the item, so code
                        // holding the ToolStripMenuItem can get back to the entry it came from.
                        menuItem.Tag = info;
                        result.Add(menuItem);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, items, result, index, info, menuItem, localizedText, position, subItems);
                throw;
            }
        }
        /// <summary>
        /// Forwards the event's shapes together with a constant flag, then calls jumpPathOverlay.RequestRebuild(). Keep this
        /// order: jumpPathOverlay.RequestRebuild() runs only after the shapes have been handled.
        /// </summary>
        private void OnCanvasShapePropertyChanged(object sender, ShapeEventArgs e)
        {
            try
            {
                SyncPanelsWithSelection(e.Shapes, ROK.A(19275) != 0);
                // The overlay rebuild is still requested when SyncPanelsWithSelection returns at
                // once through its isHandlingCanvasEvent guard.
                jumpPathOverlay.RequestRebuild();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// The grid style is stored in the project type preference rather than on the canvas; the
        /// setter writes the preference and raises the change, but doesn't call ApplyGridStyle
        /// itself.
        /// </summary>
        public GridStyle CanvasGridStyle
        {
            get
            {
                try
                {
                    return projectServices.TwoDScanProjectService.ProjectTypePreference.GridStyle;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    projectServices.TwoDScanProjectService.ProjectTypePreference.GridStyle = value;
                    RaisePropertyChanged(() => CanvasGridStyle);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The getter reads the isVideoEnabled field, which the setter doesn't assign directly. On
        /// each set, false included, InitializeCamera runs with the application's camera
        /// preferences before SetVideoEnabled receives the value, and no change notification is
        /// raised here.
        /// </summary>
        public bool IsVideoEnabled
        {
            get
            {
                try
                {
                    return isVideoEnabled;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    InitializeCamera(projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences);
                    SetVideoEnabled(value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A plain stored flag, and setting it raises no change notification, so a binding reads
        /// the new value only when something else refreshes it.
        /// </summary>
        public bool CanEnableVideo
        {
            get
            {
                try
                {
                    return canEnableVideo;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    canEnableVideo = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The IsSnapTo* switches read one flag of Canvas.Snap.ObjectSnappingTypesEnabled with
        /// HasFlag and write the whole mask back through EnumHelper.SetFlag with the value. They
        /// keep no field, so any other reader of the same canvas sees the change at once.
        /// RaiseSnappingChanged refreshes all of them together.
        /// </summary>
        public bool IsSnapToEndPointEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18859));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18863), value);
                    RaisePropertyChanged(() => IsSnapToEndPointEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToMidPointEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18867));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18871), value);
                    RaisePropertyChanged(() => IsSnapToMidPointEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToCenterEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18875));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18879), value);
                    RaisePropertyChanged(() => IsSnapToCenterEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToNodeEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18883));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18887), value);
                    RaisePropertyChanged(() => IsSnapToNodeEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToQuadrantEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18891));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18895), value);
                    RaisePropertyChanged(() => IsSnapToQuadrantEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToIntersectionEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18899));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18903), value);
                    RaisePropertyChanged(() => IsSnapToIntersectionEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsSnapToExtensionEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18907));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18911), value);
                    RaisePropertyChanged(() => IsSnapToExtensionEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsSnapToTrackingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.ObjectSnappingTypesEnabled.HasFlag((ObjectSnappingTypes)ROK.A(18915));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.ObjectSnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.ObjectSnappingTypesEnabled, (ObjectSnappingTypes)ROK.A(18919), value);
                    RaisePropertyChanged(() => IsSnapToTrackingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// IsObjectSnappingEnabled, IsPolarSnappingEnabled and IsGridSnappingEnabled work on the
        /// separate SnapTypes mask Canvas.Snap.SnappingTypesEnabled, not on the ObjectSnappingTypes
        /// mask used by the IsSnapTo* switches.
        /// </summary>
        public bool IsObjectSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18923));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18927), value);
                    RaisePropertyChanged(() => IsObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public bool IsPolarSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18931));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18935), value);
                    RaisePropertyChanged(() => IsPolarSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Setting this switch can also change polar and object snapping: when grid snapping is
        /// enforced and, read again after the write, enabled, both other switches are set from the
        /// value through ROK comparisons. IsPolarObjectSnappingEnabled is raised in either case
        /// because its result depends on this switch.
        /// </summary>
        public bool IsGridSnappingEnabled
        {
            get
            {
                try
                {
                    return Canvas.Snap.SnappingTypesEnabled.HasFlag((SnapTypes)ROK.A(18939));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Snap.SnappingTypesEnabled = EnumHelper.SetFlag(Canvas.Snap.SnappingTypesEnabled, (SnapTypes)ROK.A(18943), value);
                    RaisePropertyChanged(() => IsGridSnappingEnabled);
                    // Both getters are read again after the write, so the cascade uses the canvas
                    // state as it now is rather than the incoming value.
                    if (IsGridSnappingEnforced)
                    {
                        if (IsGridSnappingEnabled)
                        {
                            // Assigning these properties runs their own setters, which already
                            // raise their change notifications, so the two raises that follow
                            // repeat them.
                            IsPolarSnappingEnabled = (value ? 1 : 0) == ROK.A(18947);
                            IsObjectSnappingEnabled = (value ? 1 : 0) == ROK.A(18951);
                            RaisePropertyChanged(() => IsPolarSnappingEnabled);
                            RaisePropertyChanged(() => IsObjectSnappingEnabled);
                        }
                    }
                    // IsPolarObjectSnappingEnabled has no setter and no field, so this raise is
                    // the only way bindings learn it may have changed.
                    RaisePropertyChanged(() => IsPolarObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The enforced mode is kept in Canvas.Environment.SnapInfo.GridSnappingThresholdMode, and
        /// the getter and setter map between it and the bool through ROK comparisons rather than
        /// reading it straight.
        /// </summary>
        public bool IsGridSnappingEnforced
        {
            get
            {
                try
                {
                    return (Canvas.Environment.SnapInfo.GridSnappingThresholdMode ? 1 : 0) == ROK.A(18955);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    Canvas.Environment.SnapInfo.GridSnappingThresholdMode = (value ? 1 : 0) == ROK.A(18959);
                    RaisePropertyChanged(() => IsGridSnappingEnforced);
                    // The same cascade as in the IsGridSnappingEnabled setter: once enforcement is
                    // on and grid snapping is enabled, polar and object snapping are set from the
                    // incoming value.
                    if (IsGridSnappingEnforced)
                    {
                        if (IsGridSnappingEnabled)
                        {
                            IsPolarSnappingEnabled = (value ? 1 : 0) == ROK.A(18963);
                            IsObjectSnappingEnabled = (value ? 1 : 0) == ROK.A(18967);
                            RaisePropertyChanged(() => IsPolarSnappingEnabled);
                            RaisePropertyChanged(() => IsObjectSnappingEnabled);
                        }
                    }
                    RaisePropertyChanged(() => IsPolarObjectSnappingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// A derived, read-only switch: under grid-snapping enforcement it follows
        /// IsGridSnappingEnabled, and otherwise it returns a fixed value from a ROK lookup. The two
        /// snapping setters raise its change because it has no state of its own.
        /// </summary>
        public bool IsPolarObjectSnappingEnabled
        {
            get
            {
                try
                {
                    if (IsGridSnappingEnforced)
                    {
                        return IsGridSnappingEnabled;
                    }
                    return ROK.A(18971) != 0;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// CanvasCursorX and CanvasCursorY read the canvas's current mouse point on each get and
        /// raise nothing themselves; RaiseCursorPositionChanged asks bindings to read them again.
        /// </summary>
        public float CanvasCursorX
        {
            get
            {
                try
                {
                    return Canvas.CurrentMousePointCoordinates.X;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public float CanvasCursorY
        {
            get
            {
                try
                {
                    return Canvas.CurrentMousePointCoordinates.Y;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Both history view models are created once in the constructor, each with its click
        /// command.
        /// </summary>
        public UndoRedoHistoryVM UndoHistoryData
        {
            get
            {
                try
                {
                    return undoHistoryVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public UndoRedoHistoryVM RedoHistoryData
        {
            get
            {
                try
                {
                    return redoHistoryVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Each get returns a new DelegateCommand, and the constructor reads this once to give the
        /// undo history view model its command.
        /// </summary>
        private DelegateCommand<int> UndoHistoryClickCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand<int>(new Action<int>(OnUndoHistoryClick));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        private DelegateCommand<int> RedoHistoryClickCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand<int>(new Action<int>(OnRedoHistoryClick));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter is private and raises no change notification, so bindings see a new count
        /// only when something raises the property.
        /// </summary>
        public int NumberOfModifications
        {
            get
            {
                try
                {
                    return numberOfModifications;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    numberOfModifications = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Hosts an image's canvas: the panels beside it (ONJ), the jump overlay drawn on it, the
        /// undo targets and histories, and the handlers of the canvas's, undo stack's and
        /// preferences' events; the canvas takes the project's grid, colours, snapping and logo
        /// view.
        /// </summary>
        public ScanImageCanvasUtility(IScanProjectContext services, ScanMaster.ViewModel.ScanImageVM scanImageVM, Ixtador.Forms.Canvas canvas)
        {
            try
            {
                // The fields are stored first because the Canvas property returns hostCanvas, and
                // AddCustomShape and the settings calls below go through Canvas.
                projectServices = services;
                hostCanvas = canvas;
                // The panels are built from the image view model, and the constructor's other
                // steps don't use them.
                editorPanels = new ONJ(scanImageVM);
                canvasId = canvas.CanvasId;
                // The index searcher is bound to the canvas's document as it is at construction.
                shapeIndexSearcher = new ShapeCompositeIndexSearcher(canvas.Document);
                // Undo targets are registered once hostCanvas and canvasId are set, and before the
                // undo-stack events are subscribed.
                RegisterUndoRedoTargets();
                // The undo and redo histories share one view-model type and differ only in their
                // click command.
                undoHistoryVM = new UndoRedoHistoryVM { UndoRedoHistoryClickCommand = UndoHistoryClickCommand };
                redoHistoryVM = new UndoRedoHistoryVM { UndoRedoHistoryClickCommand = RedoHistoryClickCommand };
                // The jump overlay is added to the canvas as a custom shape, and
                // OnCanvasShapePropertyChanged asks it to rebuild after a shape's properties
                // change.
                jumpPathOverlay = new JumpPathOverlay(scanImageVM, projectServices.TwoDScanProjectService);
                Canvas.AddCustomShape(jumpPathOverlay);
                // One jumps entry is created here and reused for each context menu; its Tag holds
                // the editor command from a ROK lookup, and its text is refreshed by
                // UpdateJumpsMenuItem each time a menu opens.
                jumpsMenuItem = new ContextMenuItemInfo(string.Empty, string.Empty, new EventHandler(OnContextMenuItemSelected));
                jumpsMenuItem.Tag = (ScanImageEditorCommand)ROK.A(19479);
                // The canvas events are subscribed before the settings below are applied.
                canvas.MouseMove += OnCanvasMouseMove;
                canvas.KeyDown += OnCanvasKeyDown;
                canvas.ViewportChanged += OnCanvasViewportChanged;
                canvas.ShapesDeleted += OnCanvasShapesDeleted;
                canvas.ShapesSelected += OnCanvasShapesSelected;
                canvas.ShapesAdded += OnCanvasShapesAdded;
                canvas.ShapeDocumentChanged += OnCanvasShapeDocumentChanged;
                canvas.ShapePropertyEditDialogRequested += OnCanvasShapePropertyEditDialogRequested;
                canvas.ShapePropertyChanged += OnCanvasShapePropertyChanged;
                canvas.ContextMenuRequested += OnCanvasContextMenuRequested;
                // Undo-stack events report issued tokens and finished undo and redo actions.
                canvas.UndoRedoStack.ActionTokenIssued += OnActionTokenIssued;
                canvas.UndoRedoStack.AfterUndoAction += OnUndoPerformed;
                canvas.UndoRedoStack.AfterRedoAction += OnRedoPerformed;
                // The project type preference and the application preference each raise
                // ApplicationPreferenceChanged, and each goes to its own handler.
                projectServices.TwoDScanProjectService.ProjectTypePreference.ApplicationPreferenceChanged += OnApplicationPreferenceChanged;
                projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += OnCanvasPreferenceChanged;
                // The canvas takes the grid limits, configuration, grid style, snapping and logo
                // view only after all handlers are in place.
                UpdateGridBoxLimits();
                ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasProperties(Canvas);
                ApplyGridStyle();
                ApplySnappingInfo();
                UpdateLogoView();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, services, scanImageVM, canvas);
                throw;
            }
        }

        /// <summary>
        /// The canvas's context menu: the items of its running actions and the jumps toggle, made
        /// into a menu shown where it was asked for.
        /// </summary>
        private void OnCanvasContextMenuRequested(object sender, ContextMenuRequestedEventArgs evnt)
        {
            try
            {
                // A request that is already handled is left alone, so no second menu is built for
                // it.
                if (evnt.Handled)
                {
                    return;
                }
                // The jumps entry is refreshed and then appended after the entries the event
                // already carries, so it appears last in the menu.
                UpdateJumpsMenuItem();
                evnt.Menus.Add(jumpsMenuItem);
                // Any open menu is closed before the field is replaced, so the strip stored in
                // contextMenu is the one on screen.
                CloseContextMenu();
                contextMenu = new ContextMenuStrip();
                contextMenu.Items.AddRange(CreateMenuItems(evnt.Menus).ToArray());
                // The point is taken in the client coordinates of evnt.Control, as
                // ContextMenuStrip.Show(Control, Point) expects.
                contextMenu.Show(evnt.Control, evnt.Point);
                // Marking the request handled tells later handlers, and this one on a repeat, that
                // a menu is already shown.
                evnt.Handled = true;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, evnt);
                throw;
            }
        }

        /// <summary>
        /// The zoom shown on the ribbon follows the canvas's.
        /// </summary>
        private void UpdateRibbonZoom()
        {
            try
            {
                // Forwards this instance's project context and canvas to the static overload.
                UpdateRibbonZoom(projectServices, hostCanvas);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The canvas's zoom factor scaled as ZoomTo scales the typed zoom down, shown in the ribbon's
        /// zoom box with the precision chosen for its size.
        /// </summary>
        internal static void UpdateRibbonZoom(IScanProjectContext viewModel, ICanvas canvas)
        {
            // The zoom is declared before the try so the catch can pass it to QPK.C.
            float zoom = default(float);
            try
            {
                // The format is chosen from the scaled value, so the precision follows the number
                // the ribbon shows rather than the raw ZoomFactor.
                zoom = canvas.ZoomFactor * ROK.esw(19459);
                viewModel.TwoDScanProjectService.Ribbon2DManager.UpdateZoomValue(zoom, GetZoomFormat(zoom));
            }
            catch (Exception ex)
            {
                QPK.C(ex, viewModel, canvas, zoom);
                throw;
            }
        }

        /// <summary>
        /// The snapping and grid switches read the canvas live: bindings are told they may have
        /// changed (the project's snapping is applied to the canvas when it becomes active).
        /// </summary>
        private void RaiseSnappingChanged()
        {
            // Raises each snapping switch, the enforced and derived flags and the grid style, so
            // one call refreshes each binding that reads the canvas snapping state.
            try
            {
                RaisePropertyChanged(() => IsSnapToEndPointEnabled);
                RaisePropertyChanged(() => IsSnapToMidPointEnabled);
                RaisePropertyChanged(() => IsSnapToCenterEnabled);
                RaisePropertyChanged(() => IsSnapToNodeEnabled);
                RaisePropertyChanged(() => IsSnapToQuadrantEnabled);
                RaisePropertyChanged(() => IsSnapToIntersectionEnabled);
                RaisePropertyChanged(() => IsSnapToExtensionEnabled);
                RaisePropertyChanged(() => IsSnapToTrackingEnabled);
                RaisePropertyChanged(() => IsObjectSnappingEnabled);
                RaisePropertyChanged(() => IsPolarSnappingEnabled);
                RaisePropertyChanged(() => IsGridSnappingEnabled);
                RaisePropertyChanged(() => IsGridSnappingEnforced);
                RaisePropertyChanged(() => IsPolarObjectSnappingEnabled);
                RaisePropertyChanged(() => CanvasGridStyle);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// After a change of the document's unit the cursor coordinates read in the new unit.
        /// </summary>
        private void RaiseCursorPositionChanged()
        {
            try
            {
                RaisePropertyChanged(() => CanvasCursorX);
                RaisePropertyChanged(() => CanvasCursorY);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The tree, the property page and the laser panel follow the canvas's selection (the
        /// whole document in the tree when isFull is set), or its current layer when nothing is
        /// selected.
        /// </summary>
        private void SyncPanelsWithSelection(IEnumerable<IxtadorShape> selectedShapes, bool isFull)
        {
            try
            {
                // A re-entry guard: if the panel updates below lead back here, the nested call
                // returns at once instead of syncing again.
                if (isHandlingCanvasEvent)
                {
                    return;
                }
                isHandlingCanvasEvent = true;
                // Laser properties are allowed to show before the selection or layer is handed to
                // the laser panel.
                editorPanels.LaserPropertiesVM.CanShowLaserProperties = true;
                // The panels are fed from Canvas.SelectedShapes at the time of the call. With a
                // selection the tree either marks those shapes or, when isFull is set, marks the
                // whole document.
                if (Canvas.SelectedShapes.Count > 0)
                {
                    if (!isFull)
                    {
                        editorPanels.Shape2DTreeVM.SetSelectedShapes(Canvas.SelectedShapes);
                    }
                    else
                    {
                        editorPanels.Shape2DTreeVM.SetShapeDocumentFullySelect();
                    }
                    editorPanels.LaserPropertiesVM.SelectShapes(Canvas.SelectedShapes);
                }
                else
                {
                    // With nothing selected, the tree and the laser panel both move to the
                    // canvas's current layer.
                    editorPanels.Shape2DTreeVM.SetSelectedLayer(Canvas.CurrentLayer);
                    editorPanels.LaserPropertiesVM.SelectLayer(Canvas.CurrentLayer);
                }
                // The property page gets the selection in either branch, an empty list included,
                // so it doesn't keep showing earlier shapes.
                editorPanels.PropertyPage.SetShapeList(Canvas.SelectedShapes);
                // Commands are asked to re-evaluate only after each panel has been updated, so
                // their checks see the new selection.
                editorPanels.InvalidateCommands();
                // The guard is cleared last, after InvalidateCommands has run.
                isHandlingCanvasEvent = false;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, selectedShapes, isFull);
                throw;
            }
        }

        /// <summary>
        /// The tree shows the layer as the selected one.
        /// </summary>
        private void SelectTreeLayer(IxtadorLayer layer)
        {
            try
            {
                // Only the tree's selection changes here: the laser panel and property page are
                // left as they are, and no re-entry guard applies.
                editorPanels.Shape2DTreeVM.SetSelectedLayer(layer);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, layer);
                throw;
            }
        }

        /// <summary>
        /// The edit dialog of the one selected shape, for the kinds the canvas has a dialog for
        /// (hatch, polar array, rectangular array). On OK the dialog's values are applied and the
        /// change is recorded as one undo step; reselecting pushes it to the panels.
        /// </summary>
        private void EditSelectedShape()
        {
            IxtadorShape shape = default(IxtadorShape);
            IxtadorShape original = default(IxtadorShape);
            ActionToken token = default(ActionToken);
            try
            {
                // Only a single selection is edited, and none or several selected shapes return
                // without doing anything.
                if (Canvas.SelectedShapes.Count != 1)
                {
                    return;
                }
                shape = Canvas.SelectedShapes[0];
                // The clone is taken before any dialog runs, so the undo command gets the shape as
                // it was before the edit.
                original = shape.Clone();
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch hatch = (IxtadorHatch)shape;
                    IHatchEditingDialog dialog = (IHatchEditingDialog)hostCanvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.HatchingEditing);
                    dialog.Initialize(hatch, hostCanvas);
                    // A cancelled dialog returns before any token is issued, so no undo step is
                    // recorded.
                    if (dialog.ShowFormModal() != DialogResult.OK)
                    {
                        return;
                    }
                    ((IxtadorHatch)original).Associativity = hatch.Associativity;
                    // The hatch records its step under its own label, while the two array branches
                    // share the tree-explorer property label.
                    token = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.CanvasHelper_HatchPropertyChanged);
                    // The patterns are replaced with a deep copy of the dialog's list, so the
                    // hatch doesn't share pattern objects with the dialog.
                    hatch.ClearHatchPatterns();
                    hatch.AddHatchPatterns(Ixtador.Framework.Util.HatchUtil.CreateDeepClone(dialog.PatternList));
                    hatch.InvalidateLoadedData();
                    hostCanvas.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    ((IActionReceiver)hostCanvas).ShapePropertyChanged(hatch);
                    // The command pairs the clone taken before the dialog with the edited hatch,
                    // giving undo both states.
                    token.AddCommand(CreateHatchPropertyChangeCommands((IxtadorHatch)original, hatch));
                }
                else if (shape.ShapeType == IxtadorShapeType.PolarArray)
                {
                    IxtadorPolarArray polarArray = (IxtadorPolarArray)shape;
                    IPolarArrayEditingDialog dialog = (IPolarArrayEditingDialog)hostCanvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.PolarArrayEditing);
                    dialog.Initialize(hostCanvas, polarArray);
                    if (dialog.ShowFormModal() != DialogResult.OK)
                    {
                        return;
                    }
                    // In the array branches the token is issued before any property is written,
                    // and the command is added once all of them are set.
                    token = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.UndoRedoToken_TreeExplorer_ShapePropertyChanged);
                    polarArray.AngleBetweenItems = dialog.AngleBetweenItems;
                    polarArray.NumberOfItems = dialog.NumberOfItems;
                    polarArray.ShapeListBasePoint.X = dialog.BasePointX;
                    polarArray.ShapeListBasePoint.Y = dialog.BasePointY;
                    polarArray.RotateEachItem = dialog.RotateEachItem;
                    // The centre is written with Copy on the existing point object instead of
                    // being replaced.
                    polarArray.Center.Copy(dialog.CenterX, dialog.CenterY);
                    hostCanvas.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    ((IActionReceiver)hostCanvas).ShapePropertyChanged(polarArray);
                    token.AddCommand(CreateShapePropertyChangeCommand(original, polarArray));
                }
                else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
                {
                    IxtadorRectangularArray array = (IxtadorRectangularArray)shape;
                    IRectangularArrayEditingDialog dialog = (IRectangularArrayEditingDialog)hostCanvas.CanvasDialogFactory.CreateDialog(CanvasDialogType.RectangularArrayEditing);
                    dialog.Initialize(array, hostCanvas);
                    if (dialog.ShowFormModal() != DialogResult.OK)
                    {
                        return;
                    }
                    token = Canvas.UndoRedoStack.IssueNewToken(canvasId, EMJ.UndoRedoToken_TreeExplorer_ShapePropertyChanged);
                    array.ArrayAngle = dialog.ArrayAngle;
                    array.ColumnCount = dialog.ColumnCount;
                    array.ColumnOffset = dialog.ColumnOffset;
                    array.RowCount = dialog.RowCount;
                    array.RowOffset = dialog.RowOffset;
                    array.ArrayScanDirection = dialog.RectangularArrayScanningDirection;
                    array.CellScanDirection = dialog.RectangularArrayCellScanningDirection;
                    hostCanvas.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    ((IActionReceiver)hostCanvas).ShapePropertyChanged(array);
                    token.AddCommand(CreateShapePropertyChangeCommand(original, array));
                }
                else
                {
                    // Other shape types have no edit dialog here and return without issuing a
                    // token.
                    return;
                }
                // Each accepted branch reaches this line, where the token goes back to the stack
                // and the edit becomes one undo step.
                Canvas.UndoRedoStack.ReturnToken(token);
                // Selecting the same shapes again pushes the edited values through the selection
                // handling to the panels.
                Canvas.SelectShapes(Canvas.SelectedShapes);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, original, token);
                throw;
            }
        }

        /// <summary>
        /// The panels beside the canvas: the tree, property page and laser panel that
        /// SyncPanelsWithSelection updates.
        /// </summary>
        private ONJ editorPanels;
        private IScanProjectContext projectServices;
        /// <summary>
        /// The concrete canvas behind the Canvas property, set once in the constructor.
        /// </summary>
        private Ixtador.Forms.Canvas hostCanvas;
        private ContextMenuItemInfo px;
        private ContextMenuItemInfo B;
        private ContextMenuItemInfo C;
        private ContextMenuItemInfo D;
        private ContextMenuItemInfo E;
        private ContextMenuItemInfo F;
        private ContextMenuItemInfo G;
        private ContextMenuItemInfo H;
        private ContextMenuItemInfo I;
        private ContextMenuItemInfo J;
        private ContextMenuItemInfo K;
        private ContextMenuItemInfo L;
        private ContextMenuItemInfo M;
        private ContextMenuItemInfo N;
        private ContextMenuItemInfo O;
        private ContextMenuItemInfo P;
        private ContextMenuItemInfo Q;
        private ContextMenuItemInfo R;
        private ContextMenuItemInfo S;
        private ContextMenuItemInfo T;
        private ContextMenuItemInfo U;
        private ContextMenuItemInfo V;
        /// <summary>
        /// The single jumps entry that OnCanvasContextMenuRequested appends to each context menu.
        /// </summary>
        private ContextMenuItemInfo jumpsMenuItem;
        private ContextMenuItemInfo X;
        private ContextMenuItemInfo Y;
        private ContextMenuItemInfo Z;
        private ContextMenuItemInfo AB;
        private ContextMenuItemInfo BB;
        private ContextMenuItemInfo CB;
        private ContextMenuItemInfo DB;
        /// <summary>
        /// The strip shown last, replaced each time a context menu is requested.
        /// </summary>
        private ContextMenuStrip contextMenu;
        /// <summary>
        /// The overlay drawn on the canvas, rebuilt when a shape's properties change.
        /// </summary>
        private JumpPathOverlay jumpPathOverlay;
        private ActionToken propertyChangeToken;
        private IxtadorShape shapeSnapshot;
        private IxtadorLayer layerSnapshot;
        private int documentTargetId;
        private int imageTargetId;
        private int projectTargetId;
        private int canvasTargetId;
        /// <summary>
        /// The canvas id, copied once in the constructor and passed with each undo token this class
        /// issues.
        /// </summary>
        private int canvasId;
        private UndoRedoHistoryVM undoHistoryVM;
        private UndoRedoHistoryVM redoHistoryVM;
        private IxtadorShape pathTextPath;
        private List<IxtadorShape> hatchBoundaryShapes;
        private Ixtador.Framework.UndoRedo.ICommand imageChangeCommand;
        private Ixtador.Framework.UndoRedo.ICommand drillShapeChangeCommand;
        /// <summary>
        /// True while SyncPanelsWithSelection runs, and the method returns early when it is set.
        /// </summary>
        private bool isHandlingCanvasEvent;
        /// <summary>
        /// Built once over the canvas document in the constructor.
        /// </summary>
        private ShapeCompositeIndexSearcher shapeIndexSearcher;
        private CameraElement cameraElement;
        private bool isVideoEnabled;
        private ManagementEventWatcher qs;
        private ManagementEventWatcher qt;
        private bool canEnableVideo;
        private int numberOfModifications;
    }

    /// <summary>
    /// The panels beside an image's canvas, as the canvas host reaches them: the image's view
    /// model, its shape tree, property page and laser panel. InvalidateCommands runs after every change the host
    /// hands on: the commands of the ribbon and toolbars are asked again whether they can run.
    /// </summary>
    internal sealed class ONJ : IShapeEditorPanels
    {
        /// <summary>
        /// The view model is stored once and the panel properties read through it.
        /// </summary>
        public ONJ(ScanMaster.ViewModel.ScanImageVM scanImageVM)
        {
            ScanImageVM = scanImageVM;
        }

        public ScanMaster.ViewModel.ScanImageVM ScanImageVM { get; }

        /// <summary>
        /// The panels are expression-bodied and read from ScanImageVM on each access, so a panel
        /// the view model replaces is the one returned.
        /// </summary>
        public MultiSelectShapeTreeVM Shape2DTreeVM => ScanImageVM.Shape2DTreeVM;

        public ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.PropertyPageTwoDViewModel PropertyPage => ScanImageVM.PropertyPage;

        public LaserPropertiesPanelVM LaserPropertiesVM => ScanImageVM.LaserPropertiesVM;

        /// <summary>
        /// The shape tree rebuilds from its own data, and the selection isn't passed in.
        /// </summary>
        public void RefreshShapeTree()
        {
            Shape2DTreeVM.UpdateShapeTree();
        }

        public void RefreshPropertyPage()
        {
            // The property page takes the selection of the canvas that the image view model holds,
            // not one passed by the caller.
            PropertyPage.SetShapeList(ScanImageVM.Canvas.SelectedShapes);
        }

        public void InvalidateCommands()
        {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }
}
