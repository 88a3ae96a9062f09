/*
 * Edits one 3D model of a scan project. It keeps three views of the model in step: a native data
 * model handle in the 3D core, a ThreeDViewer control that draws and edits it, and an
 * ObservableCollection of shape view models bound to the UI. The constructor either takes over the
 * model's existing native handle or gets a new one from the viewer, builds the stored shapes into
 * it, subscribes to project, preference and viewer events, applies lighting and fills Shapes.
 * Editor commands come in through ExecuteEditorCommand, which first stops any running viewer
 * operation and then dispatches; most edits end in RecordModification, which pushes a token onto
 * this editor's own undo/redo stack and marks the project dirty. Shape list events from the native
 * side lead to RebuildShapeList, and selection flows both ways under the isRebuilding and
 * isSyncingSelection guards. Deleting, closing or disposing the editor unbinds the events and
 * destroys the native model.
 */
using A;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D;
using ScanMaster.Data.Image3D.Lighting;
using ScanMaster.PropertyViewer.ViewModel.Shapes3D;
using ScanMaster.Scan3D.Misc;
using ScanMaster.Scan3D.Util;
using ScanMaster.Scan3D.View.Dialogs;
using ScanMaster.Scan3D.ViewModel;
using ScanMaster.Scan3D.ViewModel.Lighting;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.License;
using RALVELIO;

namespace ScanMaster.AutoBuild
{
    [DataTemplateView(typeof(XMJ))]
    internal class Model3DEditorVM : EditorVMBase, IDisposable
    {
        /// <summary>
        /// Zoom percentage copied from the viewer. It starts at 100 in the constructor, and
        /// ZoomFactor raises ZoomValueChanged on every set.
        /// </summary>
        private double zoomFactor;
        /// <summary>
        /// Colors, grid spacing, zoom step and zoom direction built from project and application
        /// preferences by CreateViewerConfigurations. It is rebuilt when the designer color
        /// preference changes.
        /// </summary>
        private ViewerConfigurations viewerConfig;
        /// <summary>
        /// True while this class itself changes IsSelected on shape view models or replaces Shapes.
        /// OnShapeSelectionChanged ignores changes made during that time, so a selection read from
        /// the viewer is not sent back to the viewer.
        /// </summary>
        private bool isSyncingSelection;
        /// <summary>
        /// Name used on the last export or rename. LastSavedModelName fills it from the model name
        /// when it is still null.
        /// </summary>
        private string lastSavedModelName;
        /// <summary>
        /// Undo/redo stack owned by this editor alone. Its three events refresh the undo and redo
        /// history lists, and Dispose(true) disposes it.
        /// </summary>
        private UndoRedoStack undoRedoStack;
        /// <summary>
        /// Id returned when this editor registered as a target on undoRedoStack. Every token and
        /// every undo command created here carries it.
        /// </summary>
        private int stackId;
        private UndoRedoHistoryVM undoHistoryData;
        private UndoRedoHistoryVM redoHistoryData;
        private bool disposed;
        /// <summary>
        /// When true, the next shape list change of this model records a canvas operation undo
        /// step. It is set for Rotate and after paste, and cleared at the start of each editor
        /// command, whenever HasOngoingOperation stops an operation, and after each handled shape
        /// list change.
        /// </summary>
        private bool recordCanvasOperation;
        /// <summary>
        /// While true, RebuildShapeList returns at once. BuildShapes and PasteShapes set it around
        /// a batch of native builds so that Shapes is rebuilt once afterwards, not once per shape.
        /// </summary>
        private bool isRebuilding;
        private ScanMaster.Data.Image3D.Model3D model3D;
        private ThreeDViewer threeDViewer;
        private CanvasHelper3D canvasHelper;
        /// <summary>
        /// Handle of this model in the native 3D core. It is passed to ThreeDCoreMain calls, used
        /// to pick out this model's shape list events, and destroyed by DeleteEditor and Dispose.
        /// </summary>
        private IntPtr dataModel;

        public Model3DEditorVM(ScanMaster.Data.Image3D.Model3D model, IScanProjectContext services) : base(services)
        {
            // The zoom starts at 100 percent until OnActivated or a viewer zoom event reads the
            // real value from the viewer.
            zoomFactor = 100.0;
            Model3D = model;
            Shapes = new ObservableCollection<Shape3DViewModel>();
            // Called before any viewer exists, so CreateViewerConfigurations only builds the
            // configuration here and does not push it into a viewer.
            viewerConfig = CreateViewerConfigurations();
            // A model that already has a native handle (DataModelOld) reuses it, and the viewer
            // shows everything shaded. Otherwise the viewer creates a new native model, and its
            // handle becomes DataModel. In both cases DataModel is set before the unit is applied
            // and the events are bound, because those steps use it.
            if (model.DataModelOld != IntPtr.Zero)
            {
                DataModel = model.DataModelOld;
                ThreeDViewerControl = new ThreeDViewer(services.ThreeDCoreProject.Project3D, DataModel, viewerConfig);
                ThreeDViewerControl.DisplayAllShaded();
            }
            else
            {
                ThreeDViewerControl = new ThreeDViewer(services.ThreeDCoreProject.Project3D, viewerConfig);
                DataModel = ThreeDViewerControl.DataModel;
            }
            // The model's unit is written to the native model here, and BindEvents writes it once
            // more.
            ThreeDCore.ThreeDCoreMain.SetModel3DUnit(DataModel, model.Unit);
            BindEvents(model);
            // BuildShapes needs the viewer, because it sets each shape's visibility in it. It
            // builds every stored shape into the native model while RebuildShapeList is blocked.
            BuildShapes();
            PropertyPage = null;
            // DockStyle.Fill makes the WinForms viewer control fill its host.
            ThreeDViewerControl.Dock = DockStyle.Fill;
            CanvasHelper = new CanvasHelper3D();
            CanvasHelper.ThreeDViewerControl = ThreeDViewerControl;
            undoRedoStack = new UndoRedoStack();
            // All three stack events only refresh the two history lists, through
            // UpdateUndoRedoHistory.
            undoRedoStack.AfterUndoAction += OnAfterUndoAction;
            undoRedoStack.AfterRedoAction += OnAfterRedoAction;
            undoRedoStack.ActionTokenReturned += OnActionTokenReturned;
            // The returned id is kept in stackId, and every token and command this editor creates
            // uses it.
            stackId = undoRedoStack.RegisterTarget(this);
            // The click commands receive an int: the number of steps to undo or redo from the
            // history list.
            undoHistoryData = new UndoRedoHistoryVM { UndoRedoHistoryClickCommand = UndoHistoryClickCommand };
            redoHistoryData = new UndoRedoHistoryVM { UndoRedoHistoryClickCommand = RedoHistoryClickCommand };
            ApplyLighting();
            // Fills Shapes and Model3D.Shape3DList in native shape order now that BuildShapes has
            // finished.
            RebuildShapeList();
            // Shape list events raised while loading run OnShapeListChanged, which sets the dirty
            // flag. Clearing it here keeps a freshly opened model from counting as changed.
            ScanProjectVM.ProjectEditorDirty = false;
            recordCanvasOperation = false;
        }

        /// <summary>
        /// Like every member in this class, both accessors wrap their body in a try/catch that
        /// passes the exception and the current values to a QPK method and then uses throw;. That
        /// rethrows the original exception with its stack trace.
        /// </summary>
        public ScanMaster.Data.Image3D.Model3D Model3D
        {
            get
            {
                try
                {
                    return model3D;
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
                    model3D = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public ThreeDViewer ThreeDViewerControl
        {
            get
            {
                try
                {
                    return threeDViewer;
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
                    threeDViewer = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public CanvasHelper3D CanvasHelper
        {
            get
            {
                try
                {
                    return canvasHelper;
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
                    canvasHelper = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public ViewerConfigurations ViewerConfig
        {
            get
            {
                try
                {
                    return viewerConfig;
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
                    viewerConfig = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Set only in the constructor. Outside code can read the native handle but not replace it.
        /// </summary>
        public IntPtr DataModel
        {
            get
            {
                try
                {
                    return dataModel;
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
                    dataModel = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Kept in the base class store through GetFromStore/SetToStore, keyed by the property
        /// expression. RebuildShapeList replaces the whole collection each time rather than editing
        /// it in place.
        /// </summary>
        public ObservableCollection<Shape3DViewModel> Shapes
        {
            get
            {
                try
                {
                    return GetFromStore(() => Shapes);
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
                    SetToStore(() => Shapes, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public override string Name
        {
            get
            {
                try
                {
                    return Model3D.Name;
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
                    // Writes the new name to the model and to lastSavedModelName together, so the
                    // next export suggests the new name. It then raises change notification for
                    // Name. RenameEditor renames through this setter.
                    Model3D.Name = value;
                    lastSavedModelName = value;
                    RaisePropertyChanged(() => Name);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public string LastSavedModelName
        {
            get
            {
                try
                {
                    // Fills the field lazily from the model name on first read. If both are null
                    // it stays null and null is returned. Once set, later changes to Model3D.Name
                    // no longer affect it; only the Name setter, this setter and ExportModel
                    // update it.
                    if (lastSavedModelName == null)
                    {
                        if (Model3D.Name != null)
                        {
                            lastSavedModelName = Model3D.Name;
                        }
                    }
                    return lastSavedModelName;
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
                    lastSavedModelName = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public double ZoomFactor
        {
            get
            {
                try
                {
                    return zoomFactor;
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
                    // ZoomValueChanged is raised on every set, even when the value is unchanged.
                    zoomFactor = value;
                    if (ZoomValueChanged != null)
                    {
                        ZoomValueChanged(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The shape view model shown in the property page, or null. SyncSelection sets it when
        /// exactly one shape is selected, and OnShapeSelectionChanged sets it when a shape is
        /// selected from the list. RebuildShapeList and SyncSelectionFromViewer clear it before
        /// they resync.
        /// </summary>
        public ViewModelBase PropertyPage
        {
            get
            {
                try
                {
                    return GetFromStore(() => PropertyPage);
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
                    SetToStore(() => PropertyPage, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public override bool IsSelected
        {
            get
            {
                try
                {
                    return base.IsSelected;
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
                    // After the base selection changes, the 3D model editor group is told so that
                    // its tree item refreshes.
                    base.IsSelected = value;
                    ScanProjectVM.Model3DEditorGroupVM.NotifyTreeItemChanged();
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public override EditorKind EditorType
        {
            get
            {
                try
                {
                    return EditorKind.I;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public override UndoRedoHistoryVM UndoHistoryData
        {
            get
            {
                try
                {
                    return undoHistoryData;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public override UndoRedoHistoryVM RedoHistoryData
        {
            get
            {
                try
                {
                    return redoHistoryData;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public override bool CodeViewSelected
        {
            get
            {
                try
                {
                    // The getter always returns false and the setter discards its value.
                    return false;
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
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsShapesAddingEnabled
        {
            get
            {
                try
                {
                    // Evaluated on every read, so a change to the user's rights shows up the next
                    // time the binding reads it.
                    return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.AddRemove.ThreeDShapes);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand<Primitive3DShape> AddPrimitiveShapeCommand
        {
            get
            {
                try
                {
                    // Every get returns a new command instance that runs AddPrimitiveShape, which
                    // inserts the shape as an undoable step.
                    return new DelegateCommand<Primitive3DShape>(AddPrimitiveShape);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand Import3DFileCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(ImportFile);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        private DelegateCommand<int> UndoHistoryClickCommand
        {
            get
            {
                try
                {
                    // Used only in the constructor, where it is handed to the undo history list.
                    return new DelegateCommand<int>(OnUndoHistoryClick);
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
                    return new DelegateCommand<int>(OnRedoHistoryClick);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public event EventHandler ZoomValueChanged;

        public ThreeDViewer CreateViewer()
        {
            try
            {
                // Builds a further viewer on the same 3D project through the current viewer. After
                // DeleteEditor or Dispose has set ThreeDViewerControl to null, this call fails.
                return ThreeDViewerControl.GetNewViewer(base.ScanProjectServices.ThreeDCoreProject.Project3D);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            try
            {
                // Undo and Redo follow the stack. View, clipboard and navigation commands are
                // always enabled. Editing commands depend on the ThreeDImage.Modify rule of the
                // current user. Any other command, including Import3DModel and Shape3DExport,
                // reports false here even though ExecuteEditorCommand handles them.
                switch (command)
                {
                    case EditorCommandType.Undo:
                        return undoRedoStack.CanUndo;
                    case EditorCommandType.Redo:
                        return undoRedoStack.CanRedo;
                    case EditorCommandType.Cut:
                    case EditorCommandType.Copy:
                    case EditorCommandType.Paste:
                    case EditorCommandType.ZoomIn:
                    case EditorCommandType.ZoomOut:
                    case EditorCommandType.ZoomWindow:
                    case EditorCommandType.ZoomFit:
                    case EditorCommandType.Shape3DRotateViewport:
                    case EditorCommandType.Shape3DPanViewport:
                    case EditorCommandType.ShowField:
                        return true;
                    case EditorCommandType.Shape3DDelete:
                    case EditorCommandType.Shape3DLighting:
                    case EditorCommandType.Shape3DCanvasOperation:
                    case EditorCommandType.Add3DShape:
                    case EditorCommandType.Shape3DSelectAll:
                        return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.ThreeDImage.Modify);
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, command, parameter);
                throw;
            }
        }

        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            // All locals are declared before the try, so the catch can pass their current values,
            // including nulls for steps not reached, to QPK.
            bool stopOperation = default(bool);
            Primitive3DShape primitiveShape = default(Primitive3DShape);
            LightingDialogVM vm = default(LightingDialogVM);
            LightingDialog lightingDialog = default(LightingDialog);
            bool? nullable = default(bool?);
            ObservableCollection<LightBase> tempData = default(ObservableCollection<LightBase>);
            ActionToken token = default(ActionToken);
            Model3DLightChangeCommand item = default(Model3DLightChangeCommand);
            IEnumerator<LightBaseVM> enumerator = default(IEnumerator<LightBaseVM>);
            LightBaseVM lightBaseVM = default(LightBaseVM);
            try
            {
                // Does nothing once the viewer is gone, that is, after DeleteEditor or Dispose.
                if (ThreeDViewerControl != null)
                {
                    recordCanvasOperation = false;
                    stopOperation = true;
                    // HasOngoingOperation(true) stops the running viewer operation and reports
                    // whether there was one. If an operation such as a window zoom was running,
                    // this call only cancels it, and the command runs on the next request.
                    if (!HasOngoingOperation(stopOperation))
                    {
                        switch (command)
                        {
                            case EditorCommandType.Import3DModel:
                                ImportModel();
                                break;
                            case EditorCommandType.Shape3DExport:
                                bool exported = ExportModel();
                                break;
                            case EditorCommandType.Cut:
                                CutShapes();
                                break;
                            case EditorCommandType.Copy:
                                CopyShapes();
                                break;
                            case EditorCommandType.Paste:
                                PasteShapes();
                                break;
                            case EditorCommandType.Shape3DDelete:
                                // Records a delete step only when the viewer reports that at least
                                // one shape was deleted. Deleting with nothing selected leaves the
                                // history unchanged.
                                if (ThreeDViewerControl.DeleteSelectedShapes() > 0)
                                {
                                    RecordModification(EMJ.UndoRedoToken_Model3D_ShapeDelete);
                                }
                                break;
                            case EditorCommandType.Undo:
                                // After the stack undoes or redoes, its AfterUndoAction or
                                // AfterRedoAction event refreshes the history lists.
                                undoRedoStack.Undo();
                                break;
                            case EditorCommandType.Redo:
                                undoRedoStack.Redo();
                                break;
                            case EditorCommandType.ZoomIn:
                                ThreeDViewerControl.ZoomIn();
                                break;
                            case EditorCommandType.ZoomOut:
                                ThreeDViewerControl.ZoomOut();
                                break;
                            case EditorCommandType.ZoomWindow:
                                // Window zoom, rotation and pan only start an interactive viewer
                                // operation. The viewer finishes it later with the mouse.
                                ThreeDViewerControl.StartOperation(OperationMode.WindowZooming);
                                break;
                            case EditorCommandType.ZoomFit:
                                ThreeDViewerControl.FitToScreen();
                                break;
                            case EditorCommandType.Shape3DRotateViewport:
                                ThreeDViewerControl.StartOperation(OperationMode.ViewRotation);
                                break;
                            case EditorCommandType.Shape3DPanViewport:
                                ThreeDViewerControl.StartOperation(OperationMode.Pan);
                                break;
                            case EditorCommandType.ShowField:
                                ThreeDViewerControl.ShowField();
                                // ShowField changes what the viewer displays, so the model is
                                // redrawn at once.
                                ThreeDViewerControl.RedrawModel();
                                break;
                            case EditorCommandType.Shape3DLighting:
                                // The dialog edits view models built from the current light list
                                // and unit. Its result is read from DialogResult, not from the
                                // ShowDialog return value. A null or false result leaves the
                                // lights untouched.
                                vm = new LightingDialogVM(Model3D.LightList, Model3D.Unit);
                                lightingDialog = new LightingDialog();
                                lightingDialog.DataContext = vm;
                                vm.IsDefaultLightOn = Model3D.KeepDefaultLighting;
                                bool? nullable2 = WindowHelper.ShowDialog(lightingDialog);
                                nullable = lightingDialog.DialogResult;
                                if (nullable.HasValue)
                                {
                                    nullable = lightingDialog.DialogResult;
                                    if (nullable.Value)
                                    {
                                        // Copies the light behind each dialog view model into a
                                        // new collection. The model's LightList is therefore not
                                        // changed until SetLights runs.
                                        tempData = new ObservableCollection<LightBase>();
                                        enumerator = vm.LightList.GetEnumerator();
                                        while (enumerator.MoveNext())
                                        {
                                            lightBaseVM = enumerator.Current;
                                            tempData.Add(lightBaseVM.Light);
                                        }
                                        token = undoRedoStack.IssueNewToken(stackId, EMJ.UndoRedoToken_Model3D_LightsChange);
                                        // The command holds the old light list and default
                                        // lighting flag together with the new ones, so the change
                                        // can be undone as one step.
                                        item = new Model3DLightChangeCommand(stackId, Model3D.LightList, tempData, Model3D.KeepDefaultLighting, vm.IsDefaultLightOn);
                                        token.AddCommand(item);
                                        // The token is returned before the lights are applied. The
                                        // history updates first, then SetLights rewrites the model's
                                        // lights and redraws.
                                        undoRedoStack.ReturnToken(token);
                                        ScanProjectVM.ProjectEditorDirty = true;
                                        this.SetLights(tempData, vm.IsDefaultLightOn);
                                    }
                                }
                                break;
                            case EditorCommandType.Shape3DCanvasOperation:
                                // The parameter must be a Canvas3DOperation. An undo step is
                                // recorded only when ExecuteCanvasOperation both passed its
                                // selection checks and the operation reported success.
                                if (ExecuteCanvasOperation((Canvas3DOperation)parameter))
                                {
                                    RecordCanvasOperation((Canvas3DOperation)parameter);
                                }
                                break;
                            case EditorCommandType.Add3DShape:
                                // The parameter must be a Primitive3DShape, otherwise the cast
                                // throws.
                                primitiveShape = (Primitive3DShape)parameter;
                                InsertPrimitiveShape(primitiveShape);
                                break;
                            case EditorCommandType.Shape3DSelectAll:
                                ThreeDViewerControl.SelectAll();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, command, parameter, stopOperation, primitiveShape, vm, lightingDialog, nullable, tempData, token, item, enumerator, lightBaseVM });
                throw;
            }
        }

        public override void OnActivated()
        {
            try
            {
                // Binds the viewer events again and redraws grid and model, because the viewer may
                // have shown another editor in the meantime.
                ThreeDViewerControl.BindEvents();
                ThreeDViewerControl.RedrawGrid();
                ThreeDViewerControl.RedrawModel();
                ThreeDViewerControl.Clear2DImageInlayer();
                // The viewer's zoom is copied into ZoomFactor, and CanvasHelper is pointed at this
                // editor's viewer, before the selection mode and status bar are synchronized from
                // them.
                ZoomFactor = ThreeDViewerControl.ZoomPercentage;
                CanvasHelper.ThreeDViewerControl = ThreeDViewerControl;
                SyncSelectionMode();
                UpdateZoomStatus();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void SyncSelectionMode()
        {
            try
            {
                // CanvasHelper holds the selection mode. The viewer is changed only when its mode
                // differs.
                if (ThreeDViewerControl.SelectionMode != CanvasHelper.SelectionMode)
                {
                    ThreeDViewerControl.SetSelectionMode(CanvasHelper.SelectionMode);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void RebuildShapeList()
        {
            Collection<ThreeDCore.Shape3D> list = default(Collection<ThreeDCore.Shape3D>);
            ObservableCollection<Shape3DViewModel> VMList = default(ObservableCollection<Shape3DViewModel>);
            Collection<string> selectionIds = default(Collection<string>);
            IEnumerator<ThreeDCore.Shape3D> enumerator = default(IEnumerator<ThreeDCore.Shape3D>);
            ThreeDCore.Shape3D shape3D = default(ThreeDCore.Shape3D);
            Shape3DViewModel shape3DViewModel = default(Shape3DViewModel);
            ThreeDCore.ShapeType shapeType = default(ThreeDCore.ShapeType);
            try
            {
                // Blocked while BuildShapes or PasteShapes builds a batch. PasteShapes calls this
                // again once its batch is done.
                if (!isRebuilding)
                {
                    list = new Collection<ThreeDCore.Shape3D>();
                    // Model3D.Shape3DList is rebuilt from scratch in the native order that
                    // RearrangeShapeList writes into list, so both collections end up in the same
                    // order.
                    Model3D.Shape3DList.Clear();
                    ThreeDCore.ThreeDCoreMain.RearrangeShapeList(DataModel, list);
                    VMList = new ObservableCollection<Shape3DViewModel>();
                    // The viewer's selected ids are read once, before the loop, and applied to
                    // every view model through SyncSelection.
                    selectionIds = ThreeDViewerControl.SelectedObjectIds;
                    PropertyPage = null;
                    enumerator = list.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        shape3D = enumerator.Current;
                        // Existing view models are matched by ShapeId and kept, so their event
                        // handlers stay attached. If two view models in Shapes had the same id,
                        // SingleOrDefault would throw InvalidOperationException.
                        shape3DViewModel = Shapes.SingleOrDefault(s => s.ShapeId == shape3D.ShapeId);
                        if (shape3DViewModel != null)
                        {
                            // A view model that is kept only refreshes its values from the native
                            // shape.
                            shape3DViewModel.FillProperties();
                        }
                        else
                        {
                            shapeType = shape3D.ShapeType;
                            // Each native shape type gets its own view model class, built from the
                            // native shape and the DataModel handle.
                            switch (shapeType)
                            {
                                case ThreeDCore.ShapeType.Box:
                                    shape3DViewModel = new Box3DViewModel(shape3D as ThreeDCore.BoxShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.Cone:
                                    shape3DViewModel = new Cone3DViewModel(shape3D as ThreeDCore.ConeShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.Sphere:
                                    shape3DViewModel = new Sphere3DViewModel(shape3D as ThreeDCore.SphereShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.Cylinder:
                                    shape3DViewModel =
                                        new Cylinder3DViewModel(shape3D as ThreeDCore.CylinderShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.CompoundShape:
                                    shape3DViewModel =
                                        new Compound3DViewModel(shape3D as ThreeDCore.CompoundShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.Mesh:
                                    shape3DViewModel = new Mesh3DViewModel(shape3D as ThreeDCore.MeshShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.GeneralShape:
                                    shape3DViewModel = new General3DViewModel(shape3D as ThreeDCore.GeneralShape3D, DataModel);
                                    break;
                                case ThreeDCore.ShapeType.TwoDExtrude:
                                    shape3DViewModel = new TwoDExtrude3DViewModel(shape3D as ThreeDCore.TwoDExtrudeShape3D, DataModel);
                                    break;
                            }
                            // Only a newly created view model pushes its visibility to the viewer
                            // and gets handlers. Reused ones already have them, so no handler is
                            // attached twice.
                            ThreeDViewerControl.SetVisibility(shape3D.ShapeId, shape3D.Visibility);
                            shape3DViewModel.SelectionChanged += OnShapeSelectionChanged;
                            shape3DViewModel.VisibilityChanged += OnShapeVisibilityChanged;
                            shape3DViewModel.ShapeDeleted += OnShapeDeleted;
                            // This handler is attached to the native shape, not the view model, so
                            // OnShapePropertyChanged receives a Shape3D as sender.
                            shape3DViewModel.Shape.ShapePropertyChange += OnShapePropertyChanged;
                        }
                        SyncSelection(shape3DViewModel, selectionIds);
                        // Every view model, new or kept, gets the model's current unit. This is
                        // how ApplyUnit passes a unit change on to the shapes.
                        shape3DViewModel.Unit = Model3D.Unit;
                        VMList.Add(shape3DViewModel);
                        Model3D.Shape3DList.Add(shape3DViewModel.Shape);
                    }
                    // The flag is set around the swap, so any selection change raised while the
                    // new collection is assigned is ignored by OnShapeSelectionChanged.
                    isSyncingSelection = true;
                    Shapes = VMList;
                    isSyncingSelection = false;
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, list, VMList, selectionIds, enumerator, shape3D, shape3DViewModel, shapeType);
                throw;
            }
        }

        public void SyncSelectionFromViewer()
        {
            Collection<string> val = default(Collection<string>);
            IEnumerator<Shape3DViewModel> enumerator = default(IEnumerator<Shape3DViewModel>);
            Shape3DViewModel item = default(Shape3DViewModel);
            try
            {
                // Runs after the viewer reports a selection. PropertyPage is cleared first;
                // SyncSelection sets it again only when exactly one id is selected.
                val = ThreeDViewerControl.SelectedObjectIds;
                PropertyPage = null;
                enumerator = Shapes.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    item = enumerator.Current;
                    SyncSelection(item, val);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, val, enumerator, item);
                throw;
            }
        }

        public void ApplyLighting()
        {
            IEnumerator<LightBase> enumerator = default(IEnumerator<LightBase>);
            LightBase lightBase = default(LightBase);
            ScanMaster.Data.Image3D.Lighting.DirectionalLight directionalLight = default(ScanMaster.Data.Image3D.Lighting.DirectionalLight);
            ScanMaster.Data.Image3D.Lighting.Spotlight spotlight = default(ScanMaster.Data.Image3D.Lighting.Spotlight);
            ScanMaster.Data.Image3D.Lighting.PointLight pointLight = default(ScanMaster.Data.Image3D.Lighting.PointLight);
            ColorRgb clr = default(ColorRgb);
            System.Windows.Media.Color color = default(System.Windows.Media.Color);
            try
            {
                // Lights are always rebuilt from scratch. The viewer's lights are cleared, the
                // default lights are added when KeepDefaultLighting is set, and then each light in
                // the model's list is added.
                ThreeDViewerControl.ClearAllLights();
                if (Model3D.KeepDefaultLighting)
                {
                    ThreeDViewerControl.SetDefaultLights();
                }
                enumerator = Model3D.LightList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    lightBase = enumerator.Current;
                    ScanMaster.Data.Image3D.Lighting.AmbientLight ambientLight = lightBase as ScanMaster.Data.Image3D.Lighting.AmbientLight;
                    directionalLight = (lightBase as ScanMaster.Data.Image3D.Lighting.DirectionalLight);
                    spotlight = (lightBase as ScanMaster.Data.Image3D.Lighting.Spotlight);
                    pointLight = (lightBase as ScanMaster.Data.Image3D.Lighting.PointLight);
                    // Converts the 0 to 255 byte channels of the light color to 0 to 1 floats. For
                    // example R=255 gives 1.0, R=128 gives about 0.502 and R=0 gives 0.0.
                    clr = default(ColorRgb);
                    color = lightBase.Color;
                    clr.Red = (float)color.R / 255f;
                    color = lightBase.Color;
                    clr.Green = (float)color.G / 255f;
                    color = lightBase.Color;
                    clr.Blue = (float)color.B / 255f;
                    // The type checks run in order and the first match wins. A light that is none
                    // of the four types is skipped but still had its color read.
                    if (ambientLight != null)
                    {
                        ThreeDViewerControl.SetAmbientLight(clr);
                    }
                    else if (directionalLight != null)
                    {
                        // A directional light always starts at (0, 0, 1). Only its target comes
                        // from the light.
                        ThreeDViewerControl.SetDirectionalLight(0.0f, 0.0f, 1.0f, directionalLight.TargetX, directionalLight.TargetY, directionalLight.TargetZ, clr);
                    }
                    else if (spotlight != null)
                    {
                        ThreeDViewerControl.SetSpotLight(spotlight.TargetX, spotlight.TargetY, spotlight.TargetZ, spotlight.PositionX, spotlight.PositionY, spotlight.PositionZ, clr);
                    }
                    else if (pointLight != null)
                    {
                        ThreeDViewerControl.SetPointLight(pointLight.PointX, pointLight.PointY, pointLight.PointZ, clr);
                    }
                }
                // One redraw after all lights are set, rather than one per light.
                ThreeDViewerControl.RedrawThreeDView();
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, enumerator, lightBase, directionalLight, spotlight, pointLight, clr, color);
                throw;
            }
        }

        public override void DeleteEditor()
        {
            bool confirmed = default(bool);
            int index = default(int);
            try
            {
                // A model that any marking process marks on cannot be deleted. An error is shown
                // and the editor is left as it is.
                if (base.ScanProjectServices.ProjectEditorVM.MarkingProcessVMCollection.Any(IsUsedByMarkingProcess))
                {
                    DialogResult ignored = MessageBoxUtil.ShowError(MJJ.Model3D_AssociatedMarkingProcesses);
                    return;
                }
                // When SuppressDeleteMessageShowToUser is true, the delete counts as confirmed
                // without asking. Otherwise the user must answer Yes.
                confirmed = SuppressDeleteMessageShowToUser;
                if (!SuppressDeleteMessageShowToUser)
                {
                    confirmed = MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, MessageBoxButtons.YesNo, new object[] { Name }) == DialogResult.Yes;
                }
                if (confirmed)
                {
                    // The order matters: the native model is destroyed, the model is removed from
                    // the project, and the editor is closed. UnbindEvents still needs
                    // ThreeDViewerControl, so the field is set to null only afterwards.
                    ThreeDViewerControl.Destroy(DataModel);
                    // If the model is not in Model3DList, IndexOf returns -1 and RemoveAt throws
                    // ArgumentOutOfRangeException.
                    index = ScanProjectVM.ScanProject.Model3DList.IndexOf(Model3D);
                    ScanProjectVM.ScanProject.Model3DList.RemoveAt(index);
                    CloseEditor();
                    UnbindEvents();
                    ThreeDViewerControl = null;
                    ScanProjectVM.ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, confirmed, index);
                throw;
            }
        }

        protected override void RenameEditor()
        {
            InputBoxStringDataItem nameItem = default(InputBoxStringDataItem);
            bool? nullable = default(bool?);
            try
            {
                InputBox inputBox =
                    new InputBox
                    {
                        Title = MJJ.ScanMaster_EnterNewName
                    };
                // The input box starts with the current name and checks each entry with
                // ValidateName.
                nameItem = inputBox.AddInputBoxDataItem(MJJ.Entity_Name, Name, ValidateName);
                nullable = WindowHelper.ShowDialog(inputBox);
                // Only a true dialog result renames the model through the Name setter and marks
                // the project dirty.
                if (nullable.Value)
                {
                    Name = nameItem.Value;
                    base.ScanProjectServices.ProjectEditorVM.ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, nameItem, nullable);
                throw;
            }
        }

        public override void ApplyZoom(string zoomText)
        {
            double percentageValue = default(double);
            bool flag = default(bool);
            try
            {
                // Falls back to 100 and "not parsed" for null or empty text, so the status bar is
                // simply refreshed.
                percentageValue = 100.0;
                flag = false;
                if (!string.IsNullOrEmpty(zoomText))
                {
                    // Parsing uses the current culture. A plain number is tried first, then the
                    // text without one trailing "%". For example "150%" fails the first parse and
                    // then gives 150.
                    flag = double.TryParse(zoomText, out percentageValue);
                    if (!flag)
                    {
                        if (zoomText[zoomText.Length - 1] == '%')
                        {
                            flag = double.TryParse(zoomText.Substring(0, zoomText.Length - 1), out percentageValue);
                        }
                    }
                }
                // A parsed value is clamped to 10 to 1000 percent, so "5" zooms to 10 and "2000"
                // to 1000. Text that cannot be parsed, such as "abc", only refreshes the status so
                // that the shown zoom returns to the current value.
                if (flag)
                {
                    percentageValue = (float)Math.Max(percentageValue, 10.0);
                    percentageValue = Math.Min(percentageValue, 1000.0);
                    ThreeDViewerControl.Zoom(percentageValue);
                }
                else
                {
                    UpdateZoomStatus();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, zoomText, percentageValue, flag);
                throw;
            }
        }

        private static string GetZoomMessage(float zoom)
        {
            try
            {
                // Zoom above 100 gives the zoom hint. Above 25 up to 100 gives the pan hint. 25 or
                // below gives the zoom hint again. For example 100 gives pan, 100.5 gives zoom and
                // 25 gives zoom.
                if (zoom > 100.0)
                {
                    return "Hint: Left and Right mouse buttons will zoom in and out.";
                }
                if (zoom > 25.0)
                {
                    return "Hint: Left and Right mouse buttons will pan.";
                }
                return "Hint: Left and Right mouse buttons will zoom in and out.";
            }
            catch (Exception ex)
            {
                QPK.A(ex, zoom);
                throw;
            }
        }

        public void UnbindEvents()
        {
            try
            {
                // Removes exactly the handlers that BindEvents adds to the project and application
                // services and to the viewer. ThreeDViewerControl must still be set when this
                // runs.
                base.ScanProjectServices.ThreeDCoreProject.ShapeListChanged -= OnShapeListChanged;
                base.ScanProjectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged -= OnApplicationPreferenceChanged;
                ThreeDViewerControl.ZoomValueChanged -= OnViewerZoomValueChanged;
                ThreeDViewerControl.ShapesSelected -= OnShapesSelected;
                ThreeDViewerControl.ShapesDeletedByShortcutKey -= OnShapesDeletedByShortcutKey;
                ThreeDViewerControl.MouseCoordinatesChanged -= OnMouseCoordinatesChanged;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public override void OnClosed()
        {
            try
            {
                // Closing calls Dispose(false). The events are unbound and the native model is
                // destroyed, but the undo stack is disposed only by Dispose(true).
                Dispose(false);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public ThreeDCore.BoundingBox GetBoundingBox()
        {
            ThreeDCore.BoundingBox boundingBox = default(ThreeDCore.BoundingBox);
            bool flag = default(bool);
            IEnumerator<Shape3DViewModel> enumerator = default(IEnumerator<Shape3DViewModel>);
            Shape3DViewModel shape3DViewModel = default(Shape3DViewModel);
            try
            {
                // The first shape sets all six bounds, and each later shape only widens them. With
                // an empty Shapes the result is a freshly constructed BoundingBox. For example,
                // boxes spanning x 0..2 and x -1..1 give MinX -1 and MaxX 2.
                boundingBox = new ThreeDCore.BoundingBox();
                flag = true;
                enumerator = Shapes.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    shape3DViewModel = enumerator.Current;
                    if (flag)
                    {
                        boundingBox.MinX = shape3DViewModel.MinX;
                        boundingBox.MinY = shape3DViewModel.MinY;
                        boundingBox.MinZ = shape3DViewModel.MinZ;
                        boundingBox.MaxX = shape3DViewModel.MaxX;
                        boundingBox.MaxY = shape3DViewModel.MaxY;
                        boundingBox.MaxZ = shape3DViewModel.MaxZ;
                        flag = false;
                    }
                    else
                    {
                        if (shape3DViewModel.MinX < boundingBox.MinX)
                        {
                            boundingBox.MinX = shape3DViewModel.MinX;
                        }
                        if (shape3DViewModel.MinY < boundingBox.MinY)
                        {
                            boundingBox.MinY = shape3DViewModel.MinY;
                        }
                        if (shape3DViewModel.MinZ < boundingBox.MinZ)
                        {
                            boundingBox.MinZ = shape3DViewModel.MinZ;
                        }
                        if (shape3DViewModel.MaxX > boundingBox.MaxX)
                        {
                            boundingBox.MaxX = shape3DViewModel.MaxX;
                        }
                        if (shape3DViewModel.MaxY > boundingBox.MaxY)
                        {
                            boundingBox.MaxY = shape3DViewModel.MaxY;
                        }
                        if (shape3DViewModel.MaxZ > boundingBox.MaxZ)
                        {
                            boundingBox.MaxZ = shape3DViewModel.MaxZ;
                        }
                    }
                }
                return boundingBox;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, boundingBox, flag, enumerator, shape3DViewModel);
                throw;
            }
        }

        public void UndoInViewer()
        {
            ObjectSelectionMode objectSelectionMode = default(ObjectSelectionMode);
            try
            {
                // When the selection mode is not Neutral, it is set to Neutral for the viewer's
                // own undo and the redraw, then restored. Otherwise the undo and redraw run
                // directly.
                if (CanvasHelper.SelectionMode != ObjectSelectionMode.Neutral)
                {
                    objectSelectionMode = CanvasHelper.SelectionMode;
                    CanvasHelper.SelectionMode = ObjectSelectionMode.Neutral;
                    ThreeDViewerControl.Undo();
                    ThreeDViewerControl.RedrawModel();
                    CanvasHelper.SelectionMode = objectSelectionMode;
                }
                else
                {
                    ThreeDViewerControl.Undo();
                    ThreeDViewerControl.RedrawModel();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, objectSelectionMode);
                throw;
            }
        }

        /// <summary>
        /// Same as UndoInViewer but for the viewer's redo.
        /// </summary>
        public void RedoInViewer()
        {
            ObjectSelectionMode objectSelectionMode = default(ObjectSelectionMode);
            try
            {
                // The mode saved in objectSelectionMode is restored only after the redraw.
                if (CanvasHelper.SelectionMode != ObjectSelectionMode.Neutral)
                {
                    objectSelectionMode = CanvasHelper.SelectionMode;
                    CanvasHelper.SelectionMode = ObjectSelectionMode.Neutral;
                    ThreeDViewerControl.Redo();
                    ThreeDViewerControl.RedrawModel();
                    CanvasHelper.SelectionMode = objectSelectionMode;
                }
                else
                {
                    ThreeDViewerControl.Redo();
                    ThreeDViewerControl.RedrawModel();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, objectSelectionMode);
                throw;
            }
        }

        internal void ChangeUnit(ThreeDCore.Unit newUnit)
        {
            ThreeDCore.Unit unit = default(ThreeDCore.Unit);
            ActionToken token = default(ActionToken);
            Model3DUnitChangeCommand item = default(Model3DUnitChangeCommand);
            try
            {
                unit = Model3D.Unit;
                // Nothing happens when the unit does not change. Otherwise ApplyUnit changes it
                // first, and then one step holding the old and new unit is pushed. ApplyUnit
                // itself records nothing; only ChangeUnit adds a history step.
                if (unit != newUnit)
                {
                    ApplyUnit(newUnit);
                    token = undoRedoStack.IssueNewToken(stackId, EMJ.UndoRedoToken_Model3D_UnitChange);
                    item = new Model3DUnitChangeCommand(stackId, unit, newUnit);
                    token.AddCommand(item);
                    undoRedoStack.ReturnToken(token);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, newUnit, unit, token, item);
                throw;
            }
        }

        internal void ApplyUnit(ThreeDCore.Unit newUnit)
        {
            ThreeDCore.Unit unit = default(ThreeDCore.Unit);
            try
            {
                unit = Model3D.Unit;
                if (unit != newUnit)
                {
                    // The order matters. Model and native model get the new unit, spot and point
                    // light positions are converted from the old unit, and RebuildShapeList passes
                    // the unit on to every shape view model.
                    Model3D.Unit = newUnit;
                    ThreeDCore.ThreeDCoreMain.SetModel3DUnit(DataModel, newUnit);
                    ConvertLightUnits(unit, newUnit);
                    RebuildShapeList();
                    // Redraws only when this editor is the active one. An inactive editor redraws
                    // when OnActivated activates it.
                    if (base.ScanProjectServices.ProjectEditorVM.ActiveEditor.Equals(this))
                    {
                        ThreeDViewerControl.RedrawGrid();
                        ThreeDViewerControl.RedrawModel();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, newUnit, unit);
                throw;
            }
        }

        internal void SetLights(ObservableCollection<LightBase> lights, bool keepDefaultLighting)
        {
            IEnumerator<LightBase> enumerator = default(IEnumerator<LightBase>);
            LightBase item = default(LightBase);
            try
            {
                // Model3D.LightList is cleared before it is refilled from lights. If lights were
                // that same list, the model would be left with no lights.
                Model3D.LightList.Clear();
                enumerator = lights.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    item = enumerator.Current;
                    Model3D.LightList.Add(item);
                }
                // The default lighting flag is stored before ApplyLighting, which reads it and
                // redraws the view.
                Model3D.KeepDefaultLighting = keepDefaultLighting;
                ApplyLighting();
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, lights, keepDefaultLighting, enumerator, item);
                throw;
            }
        }

        public void ImportModel()
        {
            Import3DModelVM vm = default(Import3DModelVM);
            Import3DModelDialog view = default(Import3DModelDialog);
            bool? nullable = default(bool?);
            Collection<ThreeDCore.Shape3D> collection = default(Collection<ThreeDCore.Shape3D>);
            string tokenString = default(string);
            ThreeDCore.FileType3D fileType3D = default(ThreeDCore.FileType3D);
            try
            {
                // The project is marked dirty as soon as the import dialog opens, even if the user
                // then cancels.
                ScanProjectVM.ProjectEditorDirty = true;
                vm = new Import3DModelVM(base.ScanProjectServices);
                vm.Model = Model3D;
                view = new Import3DModelDialog();
                view.DataContext = vm;
                bool? nullable2 = WindowHelper.ShowDialog(view);
                nullable = view.DialogResult;
                if (nullable.HasValue)
                {
                    nullable = view.DialogResult;
                    if (nullable.Value)
                    {
                        collection = null;
                        // The undo label names a general shape by default. Only an STL import
                        // switches it to mesh.
                        tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                            MJJ.Model3D_ShapeType_GeneralShape);
                        fileType3D = vm.FileType;
                        // IGES, STEP and STL files are opened into DataModel with the dialog's
                        // scale ratio and move-to-origin choice. Any other file type leaves
                        // collection null.
                        switch (fileType3D)
                        {
                            case ThreeDCore.FileType3D.Iges:
                                collection = ThreeDCore.ThreeDCoreMain.OpenIGESFile(DataModel,
                                    vm.FilePath, vm.Ratio, vm.MoveToOrigin);
                                break;
                            case ThreeDCore.FileType3D.Step:
                                collection = ThreeDCore.ThreeDCoreMain.OpenSTEPFile(DataModel,
                                    vm.FilePath, vm.Ratio, vm.MoveToOrigin);
                                break;
                            case ThreeDCore.FileType3D.Stl:
                                collection = ThreeDCore.ThreeDCoreMain.OpenSTLFile(DataModel,
                                    vm.FilePath, vm.Ratio, vm.MoveToOrigin);
                                tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                                    MJJ.Model3D_ShapeType_Mesh);
                                break;
                        }
                        // A step is recorded only when the import added at least one shape. A null
                        // or empty result adds nothing to the history.
                        if (collection != null && collection.Count > 0)
                        {
                            RecordModification(tokenString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, vm, view, nullable, collection, tokenString, fileType3D);
                throw;
            }
        }

        public bool ExportModel()
        {
            ThreeDModelExportHelper export = default(ThreeDModelExportHelper);
            try
            {
                export = new ThreeDModelExportHelper(Model3D);
                // The last saved name is offered as the suggested export name. It is replaced by
                // the helper's name only when the export reports success.
                bool flag = export.Export3DModelAs(LastSavedModelName);
                if (flag)
                {
                    LastSavedModelName = export.LastSavedModelName;
                }
                return flag;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, export);
                throw;
            }
        }

        public void ExtrudeGlyphs(IList<ExtrusionGlyph> glyphs, double depth)
        {
            string tokenString = default(string);
            ActionToken token = default(ActionToken);
            ThreeDViewer myCanvas = default(ThreeDViewer);
            ObjectSelectionMode objectSelectionMode = default(ObjectSelectionMode);
            IEnumerator<ExtrusionGlyph> enumerator = default(IEnumerator<ExtrusionGlyph>);
            ExtrusionGlyph glyphItem = default(ExtrusionGlyph);
            Model3DModifyCommand item = default(Model3DModifyCommand);
            try
            {
                // An empty glyph list does nothing. Otherwise all glyphs share one token, so a
                // single undo removes the whole batch.
                if (glyphs.Count > 0)
                {
                    tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                        "2DExtrude");
                    token = undoRedoStack.IssueNewToken(stackId, tokenString);
                    myCanvas = CanvasHelper.ThreeDViewerControl;
                    objectSelectionMode = CanvasHelper.SelectionMode;
                    // The selection mode is Neutral while the glyphs are extruded and is restored
                    // after the final redraw.
                    CanvasHelper.SelectionMode = ObjectSelectionMode.Neutral;
                    enumerator = glyphs.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        glyphItem = enumerator.Current;
                        // Glyphs without outlines are skipped. Each other glyph is built inside
                        // its own native NewCommand/CommitCommand pair and adds one
                        // Model3DModifyCommand to the shared token.
                        if (glyphItem.Outlines.Count > 0)
                        {
                            ThreeDCore.ThreeDCoreMain.NewCommand(DataModel);
                            // ExtrudeAsSingleUnit sends all outlines to the multi-outline overload
                            // as one extrusion. Otherwise only the first outline is extruded.
                            if (glyphItem.ExtrudeAsSingleUnit)
                            {
                                ExtrudeShapes3D(glyphItem.Outlines, depth, myCanvas);
                            }
                            else
                            {
                                ExtrudeShapes3D(glyphItem.Outlines.FirstOrDefault(), depth, myCanvas);
                            }
                            item = new Model3DModifyCommand(stackId);
                            token.AddCommand(item);
                            ThreeDCore.ThreeDCoreMain.CommitCommand(DataModel);
                        }
                    }
                    ScanProjectVM.ProjectEditorDirty = true;
                    // The token is returned once, after every glyph, and the project is marked
                    // dirty just before that.
                    undoRedoStack.ReturnToken(token);
                    myCanvas.RedrawModel();
                    CanvasHelper.SelectionMode = objectSelectionMode;
                }
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, glyphs, depth, tokenString, token, myCanvas, objectSelectionMode, enumerator, glyphItem, item);
                throw;
            }
        }

        private static void ExtrudeShapes3D(IxtadorPolyline polyline, double depth, ThreeDViewer viewer)
        {
            List<IxtadorPoint> list = default(List<IxtadorPoint>);
            int num = default(int);
            double[] array = default(double[]);
            int num2 = default(int);
            IxtadorRectangle gsirectangle = default(IxtadorRectangle);
            double num3 = default(double);
            List<IxtadorPoint>.Enumerator enumerator = default(List<IxtadorPoint>.Enumerator);
            IxtadorPoint gsipoint = default(IxtadorPoint);
            int index = default(int);
            try
            {
                // A null polyline or one without vertices creates nothing.
                if (polyline != null)
                {
                    list = polyline.Vertices;
                    num = list.Count;
                    if (num > 0)
                    {
                        // The vertices are flattened into x, y, z triples for the native call. For
                        // example three vertices give an array of 9 doubles, with vertex i at
                        // indexes 3i, 3i+1 and 3i+2.
                        array = new double[num * 3];
                        num2 = 0;
                        enumerator = list.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            gsipoint = enumerator.Current;
                            array[num2 * 3] = gsipoint.X;
                            array[num2 * 3 + 1] = gsipoint.Y;
                            array[num2 * 3 + 2] = gsipoint.Z;
                            num2 += 1;
                        }
                        // Each extrusion is named "2DExtrude" followed by a counter that is
                        // increased on every call and written with the invariant culture, for
                        // example "2DExtrude7".
                        index = ThreeDCore.TwoDExtrudeShape3D.IncrementAndGetIndex();
                        string prefixName = "2DExtrude" + index.ToString(CultureInfo.InvariantCulture);
                        gsirectangle = new IxtadorRectangle();
                        bool flag = polyline.Boundary(gsirectangle);
                        // The XY position is the center of the polyline's bounding rectangle.
                        // Because num > 0 here, the depth / 2 start value is always replaced by
                        // the first vertex's Z.
                        num3 = depth / 2.0;
                        if (list.Count > 0)
                        {
                            num3 = list[0].Z;
                        }
                        string str = ThreeDCore.ThreeDCoreMain.Create2DExtrude(prefixName, viewer.DataModel, array, num, depth,
                            gsirectangle.Center.X, gsirectangle.Center.Y, num3);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { polyline, depth, viewer, list, num, array, num2, gsirectangle, num3, enumerator, gsipoint, index });
                throw;
            }
        }

        private static void ExtrudeShapes3D(IReadOnlyCollection<IxtadorPolyline> polylines, double depth, ThreeDViewer viewer)
        {
            List<IxtadorPoint[]> list = default(List<IxtadorPoint[]>);
            double num = default(double);
            double num2 = default(double);
            double num3 = default(double);
            double num4 = default(double);
            double num5 = default(double);
            double num6 = default(double);
            string text = default(string);
            double num7 = default(double);
            IEnumerator<IxtadorPolyline> enumerator = default(IEnumerator<IxtadorPolyline>);
            IxtadorPolyline gsipolyline = default(IxtadorPolyline);
            IxtadorRectangle gsirectangle = default(IxtadorRectangle);
            int index = default(int);
            try
            {
                // A null or empty collection creates nothing.
                if (polylines != null && polylines.Count > 0)
                {
                    list = new List<IxtadorPoint[]>();
                    num = double.MaxValue;
                    num2 = double.MaxValue;
                    num3 = double.MaxValue;
                    num4 = double.MinValue;
                    num5 = double.MinValue;
                    num6 = double.MinValue;
                    enumerator = polylines.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        gsipolyline = enumerator.Current;
                        list.Add(gsipolyline.Vertices.ToArray());
                        gsirectangle = new IxtadorRectangle();
                        bool flag = gsipolyline.Boundary(gsirectangle);
                        // The XY bounds are the union of every polyline's boundary rectangle. The
                        // Z range uses only the first vertex of each polyline, and a polyline with
                        // no vertices leaves Z unchanged.
                        if (num > gsirectangle.LowerLeftPoint.X)
                        {
                            num = gsirectangle.LowerLeftPoint.X;
                        }
                        if (num2 > gsirectangle.LowerLeftPoint.Y)
                        {
                            num2 = gsirectangle.LowerLeftPoint.Y;
                        }
                        if (num4 < gsirectangle.UpperRightPoint.X)
                        {
                            num4 = gsirectangle.UpperRightPoint.X;
                        }
                        if (num5 < gsirectangle.UpperRightPoint.Y)
                        {
                            num5 = gsirectangle.UpperRightPoint.Y;
                        }
                        if (gsipolyline.Vertices.Count > 0)
                        {
                            if (num3 > gsipolyline.Vertices[0].Z)
                            {
                                num3 = gsipolyline.Vertices[0].Z;
                            }
                            if (num6 < gsipolyline.Vertices[0].Z)
                            {
                                num6 = gsipolyline.Vertices[0].Z;
                            }
                        }
                    }
                    index = ThreeDCore.TwoDExtrudeShape3D.IncrementAndGetIndex();
                    text = "2DExtrude" + index.ToString(CultureInfo.InvariantCulture);
                    // The shape is placed at the middle of the combined bounds. For example,
                    // rectangles (0,0)-(2,1) and (3,0)-(5,4) give X 2.5 and Y 2, and first-vertex
                    // Z values 1 and 3 give Z 2.
                    num7 = (num3 + num6) / 2.0;
                    string text2 = ThreeDCore.ThreeDCoreMain.CreateExtrudeForCharacter(list, depth, viewer.DataModel, text,
                        (num + num4) / 2.0, (num2 + num5) / 2.0, num7);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { polylines, depth, viewer, list, num, num2, num3, num4, num5, num6, text, num7, enumerator, gsipolyline, gsirectangle, index });
                throw;
            }
        }

        private void BindEvents(ScanMaster.Data.Image3D.Model3D model)
        {
            try
            {
                ThreeDCore.ThreeDCoreMain.SetModel3DUnit(DataModel, model.Unit);
                // Binds the project to this native model's events so that ShapeListChanged is
                // raised for it. OnShapeListChanged still checks DataModel, because that event is
                // shared by all models of the project.
                base.ScanProjectServices.ThreeDCoreProject.BindDataModelEvents(DataModel);
                base.ScanProjectServices.ThreeDCoreProject.ShapeListChanged += OnShapeListChanged;
                base.ScanProjectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += OnApplicationPreferenceChanged;
                ThreeDViewerControl.ZoomValueChanged += OnViewerZoomValueChanged;
                ThreeDViewerControl.ShapesSelected += OnShapesSelected;
                ThreeDViewerControl.ShapesDeletedByShortcutKey += OnShapesDeletedByShortcutKey;
                ThreeDViewerControl.MouseCoordinatesChanged += OnMouseCoordinatesChanged;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, model);
                throw;
            }
        }

        private ViewerConfigurations CreateViewerConfigurations()
        {
            ViewerConfigurations result = default(ViewerConfigurations);
            try
            {
                // Colors and anti-aliasing come from the project type's designer preferences. Grid
                // spacing and zoom direction come from the application preferences. Grid size 10
                // and zoom step 1.1 are fixed.
                result = new ViewerConfigurations();
                result.DefaultObjectColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.ObjectColor;
                result.RulerColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.RulerColor;
                result.MarkingAreaColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.MarkingAreaColor;
                result.MarkingAreaLineColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.MarkingAreaLineColor;
                result.GradientUpColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.BackgroundGradientTopColor;
                result.GradientDownColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.BackgroundGradientBottomColor;
                result.GridColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.GridColor;
                result.SurfaceMarkingColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.SurfaceMarkingLogoColor;
                result.RulerTextColor = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.RulerTextColor;
                result.GridSpacingInch = base.ScanProjectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.GridSpacingInchModeIn3D;
                result.GridSpacingMM = base.ScanProjectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.GridSpacingMMModeIn3D;
                result.GridSize = 10;
                result.ZoomStep = 1.1;
                result.SetAntiAliasingOn = base.ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.PreferredDesignerColors.IsAntiAliasingEnabled;
                result.CanvasZoomDirection = base.ScanProjectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CanvasZoomDirectionIn3D;
                // When a viewer already exists, the new configuration is assigned to it directly.
                // In the constructor no viewer exists yet, so the result is only returned.
                if (ThreeDViewerControl != null)
                {
                    ThreeDViewerControl.viewConfig = result;
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, result);
                throw;
            }
        }

        private void OnShapeListChanged(object sender, ThreeDCore.ShapeListChangedEventArgs e)
        {
            try
            {
                // The event is raised for every model of the project. Only changes to this
                // editor's DataModel are handled.
                if (e.DataModel == DataModel)
                {
                    if (ThreeDViewerControl != null)
                    {
                        RebuildShapeList();
                    }
                    ScanProjectVM.OnModelChanged(Model3D);
                    // A pending canvas operation, from Rotate or from the move after a paste, is
                    // recorded as one step now that its shape change has arrived. The flag is then
                    // cleared, so the next change does not record again.
                    if (recordCanvasOperation)
                    {
                        RecordModification(EMJ.UndoRedoToken_Model3D_Canvas3DOperation);
                    }
                    recordCanvasOperation = false;
                    ScanProjectVM.ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            ViewerConfigurations config = default(ViewerConfigurations);
            string changedPropertyName = default(string);
            try
            {
                changedPropertyName = e.ChangedPropertyName;
                switch (changedPropertyName)
                {
                    // A designer color change rebuilds the whole configuration, applies it and
                    // redraws. A change of the inch grid spacing only replaces the viewer's
                    // configuration, without a redraw. Other preference names are ignored.
                    case nameof(ScanMaster.NewStructure.TwoDProjectTypePreference.PreferredDesignerColors):
                        config = CreateViewerConfigurations();
                        ThreeDViewerControl.SetConfiguration(config);
                        ThreeDViewerControl.RedrawGrid();
                        ThreeDViewerControl.RedrawModel();
                        break;
                    case nameof(ScanMasterDesigner.Framework.ApplicationPreference.GridSpacingInchModeIn3D):
                        if (ThreeDViewerControl != null)
                        {
                            ThreeDViewerControl.viewConfig = CreateViewerConfigurations();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, sender, e, config, changedPropertyName);
                throw;
            }
        }

        private void OnViewerZoomValueChanged(object sender, EventArgs e)
        {
            double tempValue = default(double);
            try
            {
                // Copies the viewer's zoom into ZoomFactor, which raises ZoomValueChanged, and
                // then refreshes the status bar.
                tempValue = ThreeDViewerControl.ZoomPercentage;
                ZoomFactor = tempValue;
                UpdateZoomStatus();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, tempValue);
                throw;
            }
        }

        private void UpdateZoomStatus()
        {
            string msg = default(string);
            try
            {
                // Passes the zoom as a float, together with the hint for that zoom level, to H of
                // the 2D project service.
                msg = GetZoomMessage((float)ZoomFactor);
                base.ScanProjectServices.TwoDScanProjectService.H((float)ZoomFactor, msg);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, msg);
                throw;
            }
        }

        private void OnMouseCoordinatesChanged(object sender, MouseCoordinatesChangedEventArgs e)
        {
            try
            {
                // The first three elements of Coordinates are taken as x, y and z and narrowed to
                // float.
                CanvasHelper.SetCoordinates((float)e.Coordinates[0], (float)e.Coordinates[1], (float)e.Coordinates[2]);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnShapesSelected(object sender, EventArgs e)
        {
            try
            {
                SyncSelectionFromViewer();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnShapesDeletedByShortcutKey(object sender, EventArgs e)
        {
            try
            {
                // The viewer has already deleted the shapes itself, so only the undo step is
                // recorded here.
                RecordModification(EMJ.UndoRedoToken_Model3D_ShapeDelete);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnShapePropertyChanged(object sender, EventArgs e)
        {
            ThreeDCore.Shape3D shape3D = default(ThreeDCore.Shape3D);
            try
            {
                // The sender is the native Shape3D, because the handler was attached to the view
                // model's Shape. The change is reported to the project, recorded as a step, and
                // then redrawn.
                shape3D = (ThreeDCore.Shape3D)sender;
                ScanProjectVM.OnModelChanged(Model3D);
                RecordShapePropertyChange(shape3D);
                ThreeDViewerControl.RedrawModel();
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, shape3D);
                throw;
            }
        }

        private void OnShapeSelectionChanged(object sender, EventArgs e)
        {
            Shape3DViewModel shapeViewModel = default(Shape3DViewModel);
            Collection<string> ids = default(Collection<string>);
            try
            {
                // Changes made by SyncSelection or RebuildShapeList are ignored. Otherwise
                // selecting a shape in the list selects only that id in the viewer and shows its
                // property page, and deselecting any shape clears the whole viewer selection.
                if (!isSyncingSelection)
                {
                    shapeViewModel = (Shape3DViewModel)sender;
                    if (shapeViewModel.IsSelected)
                    {
                        ids = new Collection<string>();
                        ids.Add(shapeViewModel.ShapeId);
                        ThreeDViewerControl.SelectObjects(ids, true);
                        PropertyPage = shapeViewModel;
                        return;
                    }
                    ThreeDViewerControl.DeselectAll();
                    PropertyPage = null;
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, sender, e, shapeViewModel, ids);
                throw;
            }
        }

        private void OnShapeVisibilityChanged(object sender, EventArgs e)
        {
            Shape3DViewModel shapeViewModel = default(Shape3DViewModel);
            try
            {
                // The visibility change is recorded before it is pushed to the viewer.
                shapeViewModel = (Shape3DViewModel)sender;
                RecordShapePropertyChange(shapeViewModel.Shape);
                ThreeDViewerControl.SetVisibility(shapeViewModel.ShapeId, shapeViewModel.Visibility);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, shapeViewModel);
                throw;
            }
        }

        private void OnShapeDeleted(object sender, EventArgs e)
        {
            Shape3DViewModel shapeViewModel = default(Shape3DViewModel);
            IntPtr holder = default(IntPtr);
            try
            {
                shapeViewModel = (Shape3DViewModel)sender;
                // The shape id is passed through an operation data holder to a Delete operation. A
                // step is recorded only if that operation reports success, but the viewer is
                // always deselected and redrawn.
                holder = ThreeDCore.ThreeDCoreMain.GetOperationDataHolder();
                ThreeDCore.ThreeDCoreMain.AddShapeIdToHolder(holder, shapeViewModel.ShapeId);
                if (ThreeDOperationManager.DoOperation(ThreeDCore.Operation3DType.Delete, holder, ThreeDViewerControl))
                {
                    RecordModification(EMJ.UndoRedoToken_Model3D_ShapeDelete);
                }
                ThreeDViewerControl.DeselectAll();
                ThreeDViewerControl.RedrawModel();
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, sender, e, shapeViewModel, holder);
                throw;
            }
        }

        private void RecordShapePropertyChange(ThreeDCore.Shape3D shape)
        {
            string str = default(string);
            ThreeDCore.ShapeType shapeType = default(ThreeDCore.ShapeType);
            try
            {
                // Box, cone, cylinder, sphere, compound and mesh get their own label in the undo
                // entry. Every other type, such as general or 2D extrude, uses the general shape
                // label.
                str = null;
                shapeType = shape.ShapeType;
                switch (shapeType)
                {
                    case ThreeDCore.ShapeType.Box:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_Box);
                        break;
                    case ThreeDCore.ShapeType.Cone:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_Cone);
                        break;
                    case ThreeDCore.ShapeType.Cylinder:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_Cylinder);
                        break;
                    case ThreeDCore.ShapeType.Sphere:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_Sphere);
                        break;
                    case ThreeDCore.ShapeType.CompoundShape:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_CompoundShape);
                        break;
                    case ThreeDCore.ShapeType.Mesh:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_Mesh);
                        break;
                    default:
                        str = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapePropertyChanged,
                            MJJ.Model3D_ShapeType_GeneralShape);
                        break;
                }
                RecordModification(str);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, str, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Like ApplyZoom, but it does not accept a trailing "%" and makes no status update when parsing
        /// fails.
        /// </summary>
        private void ZoomTo(object value)
        {
            double number = default(double);
            try
            {
                // A value that is not a string becomes null, TryParse fails and nothing happens. A
                // string such as "5" is clamped up to 10 before zooming.
                string text = value as string;
                number = 100.0;
                if (double.TryParse(text, out number))
                {
                    number = Math.Max(number, 10.0);
                    number = Math.Min(number, 1000.0);
                    ThreeDViewerControl.Zoom(number);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, value, number);
                throw;
            }
        }

        private void UndoMultiple(int count)
        {
            bool flag = default(bool);
            try
            {
                // Runs only if the license check for undo/redo passes. Any running operation is
                // stopped first, but unlike ExecuteEditorCommand the multi-step undo runs even
                // when one was running.
                if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
                {
                    flag = true;
                    HasOngoingOperation(flag);
                    undoRedoStack.UndoMultiple(count);
                    base.ScanProjectServices.ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, count, flag);
                throw;
            }
        }

        private void RedoMultiple(int count)
        {
            bool flag = default(bool);
            try
            {
                // The same license check and stop as UndoMultiple, then count redo steps on the
                // stack, and the project is marked dirty.
                if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.UndoRedo))
                {
                    flag = true;
                    HasOngoingOperation(flag);
                    undoRedoStack.RedoMultiple(count);
                    base.ScanProjectServices.ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, count, flag);
                throw;
            }
        }

        private void ConvertLightUnits(ThreeDCore.Unit fromUnit, ThreeDCore.Unit toUnit)
        {
            IEnumerator<LightBase> enumerator = default(IEnumerator<LightBase>);
            LightBase lightBase = default(LightBase);
            ScanMaster.Data.Image3D.Lighting.Spotlight item = default(ScanMaster.Data.Image3D.Lighting.Spotlight);
            ScanMaster.Data.Image3D.Lighting.PointLight item2 = default(ScanMaster.Data.Image3D.Lighting.PointLight);
            try
            {
                enumerator = Model3D.LightList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    lightBase = enumerator.Current;
                    // Only spot and point lights have positions converted to the new unit.
                    // Directional targets and ambient lights are left as they are. Each value is
                    // narrowed to float before conversion.
                    if (lightBase.LightType == ThreeDCore.LightType.Spot)
                    {
                        item = (lightBase as ScanMaster.Data.Image3D.Lighting.Spotlight);
                        item.TargetX = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.TargetX);
                        item.TargetY = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.TargetY);
                        item.TargetZ = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.TargetZ);
                        item.PositionX = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.PositionX);
                        item.PositionY = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.PositionY);
                        item.PositionZ = UnitHelper3D.Convert(fromUnit, toUnit, (float)item.PositionZ);
                    }
                    if (lightBase.LightType == ThreeDCore.LightType.Point)
                    {
                        item2 = (lightBase as ScanMaster.Data.Image3D.Lighting.PointLight);
                        item2.PointX = UnitHelper3D.Convert(fromUnit, toUnit, (float)item2.PointX);
                        item2.PointY = UnitHelper3D.Convert(fromUnit, toUnit, (float)item2.PointY);
                        item2.PointZ = UnitHelper3D.Convert(fromUnit, toUnit, (float)item2.PointZ);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, fromUnit, toUnit, enumerator, lightBase, item, item2);
                throw;
            }
        }

        private void SyncSelection(Shape3DViewModel shapeViewModel, Collection<string> selectedIds)
        {
            IEnumerator<string> enumerator = default(IEnumerator<string>);
            try
            {
                // The flag is set while IsSelected is written, so OnShapeSelectionChanged does not
                // send the change back to the viewer.
                isSyncingSelection = true;
                // With a non-empty selection, the view model is selected if its id matches one of
                // the ids under IsEqual. It becomes PropertyPage only when exactly one id is
                // selected. A view model whose id does not match keeps its current IsSelected.
                if (selectedIds.Count > 0)
                {
                    enumerator = selectedIds.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.IsEqual(shapeViewModel.ShapeId, true))
                        {
                            shapeViewModel.IsSelected = true;
                            if (selectedIds.Count == 1)
                            {
                                PropertyPage = shapeViewModel;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // An empty viewer selection deselects the view model.
                    shapeViewModel.IsSelected = false;
                }
                isSyncingSelection = false;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shapeViewModel, selectedIds, enumerator);
                throw;
            }
        }

        private bool ExecuteCanvasOperation(Canvas3DOperation operation)
        {
            bool result = default(bool);
            int faceCount = default(int);
            int edgeCount = default(int);
            int vertexCount = default(int);
            int visibleCount = default(int);
            IEnumerator<string> idEnumerator = default(IEnumerator<string>);
            string operandId = default(string);
            IEnumerator<Shape3DViewModel> shapeEnumerator = default(IEnumerator<Shape3DViewModel>);
            Shape3DViewModel operand = default(Shape3DViewModel);
            string selectedId = default(string);
            Shape3DViewModel selectedShape = default(Shape3DViewModel);
            try
            {
                // Each operation is checked against the current selection before
                // DoCanvas3DOperation runs. Operations without a case here, such as FaceExtrusion,
                // skip the checks.
                result = true;
                switch (operation)
                {
                    case Canvas3DOperation.Fuse:
                    case Canvas3DOperation.Cut:
                    case Canvas3DOperation.Common:
                        visibleCount = 0;
                        // Fuse, Cut and Common need exactly two selected ids that belong to
                        // visible shapes. For example three selected shapes, one of them hidden,
                        // give a count of 2 and are allowed. Three visible ones give 3 and are
                        // refused.
                        idEnumerator = ThreeDViewerControl.SelectedObjectIds.GetEnumerator();
                        while (idEnumerator.MoveNext())
                        {
                            operandId = idEnumerator.Current;
                            shapeEnumerator = Shapes.GetEnumerator();
                            while (shapeEnumerator.MoveNext())
                            {
                                operand = shapeEnumerator.Current;
                                if (operand.ShapeId.Equals(operandId) && operand.Visibility)
                                {
                                    visibleCount += 1;
                                    break;
                                }
                            }
                        }
                        result = visibleCount == 2;
                        break;
                    case Canvas3DOperation.CenterXAlign:
                    case Canvas3DOperation.CenterYAlign:
                    case Canvas3DOperation.CenterZAlign:
                    case Canvas3DOperation.LeftAlign:
                    case Canvas3DOperation.RightAlign:
                    case Canvas3DOperation.FrontAlign:
                    case Canvas3DOperation.BackAlign:
                    case Canvas3DOperation.TopAlign:
                    case Canvas3DOperation.BottomAlign:
                    case Canvas3DOperation.Rotate:
                    case Canvas3DOperation.Scale:
                    case Canvas3DOperation.Mirror:
                    case Canvas3DOperation.Move:
                        result = false;
                        // Align, rotate, scale, mirror and move need at least one selected id that
                        // belongs to a visible shape. The search stops at the first one.
                        idEnumerator = ThreeDViewerControl.SelectedObjectIds.GetEnumerator();
                        while (idEnumerator.MoveNext())
                        {
                            selectedId = idEnumerator.Current;
                            shapeEnumerator = Shapes.GetEnumerator();
                            while (shapeEnumerator.MoveNext())
                            {
                                selectedShape = shapeEnumerator.Current;
                                if (selectedShape.ShapeId.Equals(selectedId) && selectedShape.Visibility)
                                {
                                    result = true;
                                    break;
                                }
                            }
                            if (result)
                            {
                                break;
                            }
                        }
                        // Rotate is recorded through OnShapeListChanged when the shape change
                        // arrives, so recordCanvasOperation is set here.
                        if (operation == Canvas3DOperation.Rotate)
                        {
                            recordCanvasOperation = true;
                        }
                        break;
                    case Canvas3DOperation.Fillet:
                        CanvasHelper.ThreeDViewerControl.GetSelectedFaceEdgeVertexCount(out faceCount, out edgeCount, out vertexCount);
                        // Fillet needs any selected shape, face or edge. Selected vertices do not
                        // count.
                        result = CanvasHelper.ThreeDViewerControl.NoOfSelectedShapes + faceCount + edgeCount > 0;
                        break;
                    case Canvas3DOperation.FaceRevolve:
                        CanvasHelper.ThreeDViewerControl.GetSelectedFaceEdgeVertexCount(out faceCount, out edgeCount, out vertexCount);
                        // Face revolve needs at least one selected face, and face oriented
                        // alignment needs exactly one.
                        result = faceCount > 0;
                        break;
                    case Canvas3DOperation.FaceOrientedAlignment:
                        CanvasHelper.ThreeDViewerControl.GetSelectedFaceEdgeVertexCount(out faceCount, out edgeCount, out vertexCount);
                        result = faceCount == 1;
                        break;
                }
                if (!result)
                {
                    return false;
                }
                return ThreeDOperationManager.DoCanvas3DOperation(operation, CanvasHelper, Model3D);
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, operation, result, faceCount, edgeCount, vertexCount, visibleCount, idEnumerator, operandId, shapeEnumerator, operand, selectedId, selectedShape });
                throw;
            }
        }

        private void IssueModifyToken(string tokenString)
        {
            ActionToken token = default(ActionToken);
            Model3DModifyCommand item = default(Model3DModifyCommand);
            try
            {
                // Does the same as RecordModification but does not mark the project dirty.
                token = undoRedoStack.IssueNewToken(stackId, tokenString);
                item = new Model3DModifyCommand(stackId);
                token.AddCommand(item);
                undoRedoStack.ReturnToken(token);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, tokenString, token, item);
                throw;
            }
        }

        private void RecordCanvasOperation(Canvas3DOperation operation)
        {
            string tokenString = default(string);
            try
            {
                tokenString = null;
                // Every branch, including the default, sets a label, so a step is always recorded
                // when this runs.
                switch (operation)
                {
                    case Canvas3DOperation.Fuse:
                    case Canvas3DOperation.Cut:
                    case Canvas3DOperation.Common:
                        tokenString = EMJ.UndoRedoToken_Model3D_BooleanOperation;
                        break;
                    case Canvas3DOperation.CenterXAlign:
                    case Canvas3DOperation.CenterYAlign:
                    case Canvas3DOperation.CenterZAlign:
                    case Canvas3DOperation.LeftAlign:
                    case Canvas3DOperation.RightAlign:
                    case Canvas3DOperation.FrontAlign:
                    case Canvas3DOperation.BackAlign:
                    case Canvas3DOperation.TopAlign:
                    case Canvas3DOperation.BottomAlign:
                        tokenString = EMJ.UndoRedoToken_Model3D_AlignShapes;
                        break;
                    case Canvas3DOperation.FaceExtrusion:
                        tokenString = EMJ.UndoRedoToken_Model3D_FaceExtrusion;
                        break;
                    case Canvas3DOperation.FaceOrientedAlignment:
                        tokenString = EMJ.UndoRedoToken_Model3D_FaceOrientedAlignment;
                        break;
                    case Canvas3DOperation.FaceRevolve:
                        tokenString = EMJ.UndoRedoToken_Model3D_FaceRevolve;
                        break;
                    case Canvas3DOperation.Fillet:
                        tokenString = EMJ.UndoRedoToken_Model3D_FilletShapes;
                        break;
                    case Canvas3DOperation.Mirror:
                        tokenString = EMJ.UndoRedoToken_Model3D_MirrorShapes;
                        break;
                    case Canvas3DOperation.Move:
                        tokenString = EMJ.UndoRedoToken_Model3D_MoveShapes;
                        break;
                    case Canvas3DOperation.Rotate:
                        tokenString = EMJ.UndoRedoToken_Model3D_RotateShapes;
                        break;
                    case Canvas3DOperation.Scale:
                        tokenString = EMJ.UndoRedoToken_Model3D_ScaleShapes;
                        break;
                    default:
                        tokenString = EMJ.UndoRedoToken_Model3D_Canvas3DOperation;
                        break;
                }
                if (tokenString != null)
                {
                    RecordModification(tokenString);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, operation, tokenString);
                throw;
            }
        }

        private void RecordModification(string tokenString)
        {
            ActionToken token = default(ActionToken);
            Model3DModifyCommand item = default(Model3DModifyCommand);
            try
            {
                // The pushed command holds only stackId. The token is returned last, after the
                // project has been marked dirty.
                token = undoRedoStack.IssueNewToken(stackId, tokenString);
                item = new Model3DModifyCommand(stackId);
                token.AddCommand(item);
                ScanProjectVM.ProjectEditorDirty = true;
                undoRedoStack.ReturnToken(token);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, tokenString, token, item);
                throw;
            }
        }

        private void OnAfterUndoAction(object sender, UndoRedoEventArgs e)
        {
            try
            {
                UpdateUndoRedoHistory();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnAfterRedoAction(object sender, UndoRedoEventArgs e)
        {
            try
            {
                UpdateUndoRedoHistory();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OnActionTokenReturned(object sender, ActionTokenIssueEventArgs e)
        {
            try
            {
                UpdateUndoRedoHistory();
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void UpdateUndoRedoHistory()
        {
            try
            {
                // Both lists are refreshed from the stack's current undo and redo history every
                // time.
                UndoHistoryData.UpdateHistory(undoRedoStack.UndoHistory);
                RedoHistoryData.UpdateHistory(undoRedoStack.RedoHistory);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds every stored shape into the native model. isRebuilding blocks RebuildShapeList so the shape
        /// list events raised here do not rebuild Shapes before the constructor calls RebuildShapeList.
        /// </summary>
        private void BuildShapes()
        {
            IEnumerator<ThreeDCore.Shape3D> enumerator = default(IEnumerator<ThreeDCore.Shape3D>);
            ThreeDCore.Shape3D shape = default(ThreeDCore.Shape3D);
            try
            {
                isRebuilding = true;
                enumerator = Model3D.Shape3DList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    shape = enumerator.Current;
                    // Each stored shape is built into the native model and its saved visibility is
                    // applied in the viewer.
                    shape.Build(DataModel);
                    ThreeDViewerControl.SetVisibility(shape.ShapeId, shape.Visibility);
                }
                isRebuilding = false;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, enumerator, shape);
                throw;
            }
        }

        private void CutShapes()
        {
            try
            {
                // Does nothing when nothing is selected. The shapes are copied first and then
                // deleted, and a step is recorded only when the delete removed at least one shape.
                if (ThreeDViewerControl.SelectedObjectIds.Count > 0)
                {
                    CopyShapes();
                    if (ThreeDViewerControl.DeleteSelectedShapes() > 0)
                    {
                        RecordModification(EMJ.UndoRedoToken_Model3D_CutShapes);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void CopyShapes()
        {
            Collection<string> selectedIds = default(Collection<string>);
            try
            {
                selectedIds = ThreeDViewerControl.SelectedObjectIds;
                if (selectedIds.Count > 0)
                {
                    // Joins the model's shapes with the selected ids, ignoring case. The result
                    // follows the order of Shape3DList, and a shape whose id was selected twice
                    // would be copied twice. The model's unit is copied along with the shapes.
                    Shape3DClipboard.Copy(new List<ThreeDCore.Shape3D>(
                        from shape in Model3D.Shape3DList
                        from id in selectedIds
                        where shape.ShapeId.Equals(id, StringComparison.OrdinalIgnoreCase)
                        select shape), Model3D.Unit);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, selectedIds);
                throw;
            }
        }

        private void PasteShapes()
        {
            List<ThreeDCore.Shape3D> shapes = default(List<ThreeDCore.Shape3D>);
            Collection<string> ids = default(Collection<string>);
            List<ThreeDCore.Shape3D>.Enumerator enumerator = default(List<ThreeDCore.Shape3D>.Enumerator);
            ThreeDCore.Shape3D shape = default(ThreeDCore.Shape3D);
            try
            {
                shapes = new List<ThreeDCore.Shape3D>();
                // The clipboard fills shapes and returns the unit it was copied in. An empty
                // clipboard does nothing.
                ThreeDCore.Unit unit = Shape3DClipboard.Paste(shapes);
                if (shapes.Count > 0)
                {
                    ids = new Collection<string>();
                    // isRebuilding stops the per-shape list events from rebuilding Shapes halfway.
                    // RebuildShapeList runs once afterwards.
                    isRebuilding = true;
                    // All pasted shapes are built within one native NewCommand/CommitCommand pair.
                    // Each shape reads its properties back from the native model, and its id is
                    // collected for selection.
                    ThreeDCore.ThreeDCoreMain.NewCommand(DataModel);
                    enumerator = shapes.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        shape.Build(DataModel);
                        shape.FillProperties(DataModel);
                        ids.Add(shape.ShapeId);
                    }
                    ThreeDCore.ThreeDCoreMain.CommitCommand(DataModel);
                    isRebuilding = false;
                    RebuildShapeList();
                    // The pasted shapes are selected and the paste is recorded. Then
                    // recordCanvasOperation is set and a Move operation starts, so the move that
                    // follows is recorded as its own step when its shape change arrives.
                    ThreeDViewerControl.SelectObjects(ids, true);
                    RecordModification(EMJ.UndoRedoToken_Model3D_PasteShapes);
                    recordCanvasOperation = true;
                    bool done = ThreeDOperationManager.DoCanvas3DOperation(Canvas3DOperation.Move, CanvasHelper, Model3D);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shapes, ids, enumerator, shape);
                throw;
            }
        }

        private bool HasOngoingOperation(bool stopOperation)
        {
            try
            {
                // Whether an operation was running is read before stopping it, so the result
                // describes the state before this call. With stopOperation false this only
                // queries.
                bool result = CanvasHelper.ThreeDViewerControl.IsThereAnyOngoingOperation();
                if (stopOperation)
                {
                    recordCanvasOperation = false;
                    CanvasHelper.ThreeDViewerControl.StopCurrentOperation();
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, stopOperation);
                throw;
            }
        }

        private void InsertPrimitiveShape(Primitive3DShape primitiveShape)
        {
            string tokenString = default(string);
            try
            {
                // The insertion runs inside a native command. On success the step is recorded and
                // the command committed. On failure the command is aborted and nothing is
                // recorded.
                ThreeDCore.ThreeDCoreMain.NewCommand(DataModel);
                if (ThreeDOperationManager.DoPrimitiveInsertion(primitiveShape, CanvasHelper, Model3D.Unit))
                {
                    tokenString = null;
                    switch (primitiveShape)
                    {
                        case Primitive3DShape.Box:
                            tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                                MJJ.Model3D_ShapeType_Box);
                            break;
                        case Primitive3DShape.Cone:
                            tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                                MJJ.Model3D_ShapeType_Cone);
                            break;
                        case Primitive3DShape.Cylinder:
                            tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                                MJJ.Model3D_ShapeType_Cylinder);
                            break;
                        case Primitive3DShape.Sphere:
                            tokenString = string.Format(CultureInfo.CurrentCulture, EMJ.UndoRedoToken_Model3D_ShapeInsert,
                                MJJ.Model3D_ShapeType_Sphere);
                            break;
                    }
                    RecordModification(tokenString);
                    ThreeDCore.ThreeDCoreMain.CommitCommand(DataModel);
                }
                else
                {
                    ThreeDCore.ThreeDCoreMain.AbortCommand(DataModel);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, primitiveShape, tokenString);
                throw;
            }
        }

        void IDisposable.Dispose()
        {
            try
            {
                // The explicit Dispose passes true, so the undo stack is disposed as well, and
                // finalization is suppressed.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void Dispose(bool disposing)
        {
            try
            {
                // The disposed flag makes later calls do nothing. The viewer part also runs only
                // while ThreeDViewerControl is still set, so a model already destroyed by
                // DeleteEditor is not destroyed again.
                if (!disposed)
                {
                    if (disposing && undoRedoStack != null)
                    {
                        undoRedoStack.Dispose();
                    }
                    if (ThreeDViewerControl != null)
                    {
                        UnbindEvents();
                        ThreeDViewerControl.Destroy(DataModel);
                        ThreeDViewerControl = null;
                    }
                }
                disposed = true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, disposing);
                throw;
            }
        }

        private void AddPrimitiveShape(Primitive3DShape primitiveShape)
        {
            try
            {
                // Reached through AddPrimitiveShapeCommand. This path skips the ongoing-operation
                // check that ExecuteEditorCommand makes.
                InsertPrimitiveShape(primitiveShape);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, primitiveShape);
                throw;
            }
        }

        private void ImportFile()
        {
            try
            {
                // Reached through Import3DFileCommand. This path skips the ongoing-operation check
                // that ExecuteEditorCommand makes.
                ImportModel();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void OnUndoHistoryClick(int count)
        {
            try
            {
                UndoMultiple(count);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, count);
                throw;
            }
        }

        private void OnRedoHistoryClick(int count)
        {
            try
            {
                RedoMultiple(count);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, count);
                throw;
            }
        }

        private bool IsUsedByMarkingProcess(MarkingProcessVM markingProcess)
        {
            try
            {
                // Used by DeleteEditor to block deleting a model that any marking process still
                // marks on.
                return markingProcess.MarksOnModel(Model3D);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, markingProcess);
                throw;
            }
        }

        private string ValidateName(string name)
        {
            string result = default(string);
            try
            {
                // First the general entity name rules run, which set result. Only a name that
                // passes them is then checked against the other models.
                if (UserTextInputValidator.IsValidShapeOrLayerEntityName(name, MJJ.Entity_Model, out result))
                {
                    // The duplicate test is skipped entirely when the new name matches the model's
                    // own current name under IsEqual. For example, with models "Part" and "Base",
                    // renaming "Part" to "Base" gives the duplicate error, while keeping "Part"
                    // passes.
                    if (ScanProjectVM.ScanProject.Model3DList.Any(m => m.Name.IsEqual(name, true) && !Model3D.Name.IsEqual(name, true)))
                    {
                        result = MJJ.ErrorMsg_ScanProjectExplorer_Model3DNameDuplicated;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, name, result);
                throw;
            }
        }
    }
}
