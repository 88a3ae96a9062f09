namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Forms.Cad;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Image3D;
    using ScanMaster.Data.Image3D.SurfaceMarking;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Project;
    using ScanMaster.Data.SerialNumber;
    using ScanMaster.SerialNumber;
    using ScanMaster.NewStructure;
    using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
    using ScanMaster.Service;
    using ScanMaster.Service.Helper;
    using ScanMaster;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Hardware;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
    using ScriptEditor.Intellisense;
    using ThreeDCore;
    using ScanMaster.Designer.Framework;
    using Unit = Ixtador.Framework.Unit;

    /// <summary>
    /// View model of one opened scan project: its editors (images, models, scripts, wizards,
    /// automation steps, marking processes) and the state the editors share. It is the project's
    /// editor for the designer (IProjectEditor) and the session its editors work in (IScanProjectContext).
    /// </summary>
    internal partial class TwoDScanProjectEditorVM : IProjectEditor, IScanProjectContext, ISerialNumberServices
    {
        private ProjectSaveHelper scan2DProjectFileManager;
        private Scan2DHelper scan2DHelper;
        private ThreeDCoreMain threeDCoreProject;
        private CorrectionContext correction;
        private Collection<ScanScriptFunction> userScriptFunctions;
        private Collection<ProjectVariable> projectVariableList;
        private List<ProjectContextMenuItem> contextMenuItems;
        private bool editorsInitialized;
        private WelveVex.ScanDevice.ScanDocument scanningDocument;

        partial void InitializeEditors(bool isNewProject)
        {
            try
            {
                TwoDScanProjectService = ProjectTypeManager as ITwoDScanProjectService;
                this.scan2DProjectFileManager = new ProjectSaveHelper(this);
                this.threeDCoreProject = new ThreeDCoreMain();
                this.correction = new CorrectionContext();
                this.userScriptFunctions = new Collection<ScanScriptFunction>();
                this.projectVariableList = new Collection<ProjectVariable>();
                this.contextMenuItems = new List<ProjectContextMenuItem>();
                ScanImageVMCollection = new ObservableCollection<ScanImageVM>();
                ScanProjectTreeVM = new ProjectTreeViewModel(this);
                CompositeImageVM = new CompositeImageVM(ScanImageVMCollection, this);
                if (isNewProject)
                {
                    InitializeEditorForNewlyCreatedProject();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, isNewProject);
                throw;
            }
        }

        /// <summary>
        /// The 2D project type manager that made this editor (set again when the editor is added).
        /// </summary>
        public ITwoDScanProjectService TwoDScanProjectService { get; set; }

        TwoDScanProjectEditorVM IScanProjectContext.ProjectEditorVM
        {
            get
            {
                try
                {
                    return this;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The file the project was last saved to or read from.
        /// </summary>
        public string FileName
        {
            get
            {
                try
                {
                    return GetFromStore(() => FileName);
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
                    SetToStore(() => FileName, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        #region Editors

        /// <summary>
        /// The editors of the project's images, kept in the order of the project's list once the
        /// editors are built.
        /// </summary>
        public ObservableCollection<ScanImageVM> ScanImageVMCollection { get; private set; }

        /// <summary>
        /// The hardware profiles the project uses, kept in step with the project's list.
        /// </summary>
        public SyncedCollection<HardwareProfileIdentity, HardwareProfileItemVM> HardwareProfileIdentityVMCollection { get; private set; }

        /// <summary>
        /// The project tree's folder of the hardware profiles.
        /// </summary>
        public ScannerHardwareFolderVM HardwareProfileIdentityGroupVM { get; private set; }

        /// <summary>
        /// The project's images seen as one composite image.
        /// </summary>
        public CompositeImageVM CompositeImageVM { get; private set; }

        public VariableEditorVM VariableEditorVM { get; private set; }

        public ProjectTreeViewModel ScanProjectTreeVM { get; private set; }

        /// <summary>
        /// Set while the project tree selects several editors at once.
        /// </summary>
        public bool MultiEditorSelectionModeEnabled { get; set; }

        /// <summary>
        /// While set, an editor that becomes selected does not become the active editor.
        /// </summary>
        public bool SuspendActiveEditorSelecting { get; set; }

        /// <summary>
        /// The editor the canvas, ribbon and commands act on. The new editor is told it became the
        /// active one (OnActivated), and the ribbon's tiling groups follow it.
        /// </summary>
        public EditorVMBase ActiveEditor
        {
            get
            {
                try
                {
                    return GetFromStore(() => ActiveEditor);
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
                    if (SetToStore(() => ActiveEditor, value))
                    {
                        if (value != null)
                        {
                            value.OnActivated();
                        }
                        if (TwoDScanProjectService != null)
                        {
                            TwoDScanProjectService.RefreshRibbon();
                        }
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
        /// Every editor of the project.
        /// </summary>
        public IEnumerable<EditorVMBase> AllEditors()
        {
            try
            {
                List<EditorVMBase> editors = new List<EditorVMBase>();
                foreach (ScanImageVM editor in ScanImageVMCollection)
                {
                    editors.Add(editor);
                }
                if (VariableEditorVM != null)
                {
                    editors.Add(VariableEditorVM);
                }
                editors.AddRange(Editors3D());
                return editors;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Builds the editors of the project's images, scripts and variables; the first image
        /// becomes the active editor.
        /// </summary>
        public void InitializeEditorForNewlyCreatedProject()
        {
            try
            {
                editorsInitialized = true;
                ScanImageVMCollection = new SyncedCollection<ScanImage, ScanImageVM>(ScanProject.ScanImageList, scanImage => new ScanImageVM(scanImage, this));
                CompositeImageVM = new CompositeImageVM(ScanImageVMCollection, this);
                HardwareProfileIdentityVMCollection = new SyncedCollection<HardwareProfileIdentity, HardwareProfileItemVM>(ScanProject.Hardware, identity => new HardwareProfileItemVM(identity, ProjectTypeManager.ApplicationService.GetHardwareProfile(identity), this));
                HardwareProfileIdentityGroupVM = new ScannerHardwareFolderVM(this, HardwareProfileIdentityVMCollection);
                VariableEditorVM = new VariableEditorVM(this);
                InitializeEditors3D();
                ActiveEditor = FirstScanImageVM();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The editors are built and the project read: the project starts clean.
        /// </summary>
        public void FinishEditorLoading()
        {
            try
            {
                ProjectEditorDirty = false;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Called when the workspace makes this project the active one.
        /// </summary>
        public void OnProjectActivated()
        {
            try
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.OnActivated();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The application's or the type's preferences changed: every editor reads its settings
        /// again.
        /// </summary>
        public void OnPropertiesChanged()
        {
            try
            {
                foreach (ScanImageVM editor in ScanImageVMCollection)
                {
                    editor.RefreshSettings();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the editors for the shape kind the ribbon now shows.
        /// </summary>
        public void UpdateUI(string shapeKind)
        {
            try
            {
                ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                if (imageVM != null)
                {
                    imageVM.RefreshCanvas();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shapeKind);
                throw;
            }
        }

        /// <summary>
        /// The surface marking processes that place the image on a model (a surface marking data
        /// whose associated 2D image is the image).
        /// </summary>
        public IEnumerable<MarkingProcessVM> GetAssociatedImageVMs(ScanImage scanImage)
        {
            try
            {
                List<MarkingProcessVM> associatedProcesses = new List<MarkingProcessVM>();
                foreach (MarkingProcessVM process in MarkingProcessVMCollection)
                {
                    SurfaceMarkingEditorVM surfaceMarkingProcess = process as SurfaceMarkingEditorVM;
                    if (surfaceMarkingProcess != null && GetAssociatedModelData(surfaceMarkingProcess.SurfaceMarkingProcess, scanImage).Count > 0)
                    {
                        associatedProcesses.Add(process);
                    }
                }
                return associatedProcesses;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scanImage);
                throw;
            }
        }

        /// <summary>
        /// The surface marking data that place the image on a model leave their processes.
        /// </summary>
        public void RemoveImageAssociations(ScanImage scanImage)
        {
            try
            {
                foreach (MarkingProcessVM process in MarkingProcessVMCollection)
                {
                    SurfaceMarkingEditorVM surfaceMarkingProcess = process as SurfaceMarkingEditorVM;
                    if (surfaceMarkingProcess != null)
                    {
                        foreach (SurfaceMarkingModelData modelData in GetAssociatedModelData(surfaceMarkingProcess.SurfaceMarkingProcess, scanImage))
                        {
                            surfaceMarkingProcess.SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.Remove(modelData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scanImage);
                throw;
            }
        }

        private static List<SurfaceMarkingModelData> GetAssociatedModelData(SurfaceMarkingProcess process, ScanImage scanImage)
        {
            try
            {
                List<SurfaceMarkingModelData> associatedModelData = new List<SurfaceMarkingModelData>();
                foreach (SurfaceMarkingModelData modelData in process.SurfaceMarkingModelDataCollection)
                {
                    if (modelData.Associated2DImageId == scanImage.Id)
                    {
                        associatedModelData.Add(modelData);
                    }
                }
                return associatedModelData;
            }
            catch (Exception ex)
            {
                QPK.D(ex, process, scanImage);
                throw;
            }
        }

        /// <summary>
        /// The visibility of one image is given to the other selected images.
        /// </summary>
        public void CascadeSelectedScanImageListAttributes(ScanImage scanImage)
        {
            try
            {
                foreach (ScanImageVM imageVM in ScanImageVMCollection)
                {
                    if (imageVM.IsSelected && imageVM.ScanImage != scanImage)
                    {
                        imageVM.ScanImage.ScanImageAttributes = (imageVM.ScanImage.ScanImageAttributes & ~ScanImageAttributes.Hidden) | (scanImage.ScanImageAttributes & ScanImageAttributes.Hidden);
                        imageVM.RefreshCanvas();
                    }
                }
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scanImage);
                throw;
            }
        }

        /// <summary>
        /// Each serial number variable of the project is built again in the serialization engine
        /// from its items (so its state follows them), and the images are redrawn.
        /// </summary>
        public void UpdateSerializationVariableStates()
        {
            try
            {
                foreach (Variable item in ScanProject.VariableList)
                {
                    SerialNumberVariableSettings variable = item as SerialNumberVariableSettings;
                    if (variable != null)
                    {
                        AddVariable(variable);
                    }
                }
                RefreshDesign();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The variable's engine instance is built (again) from its items; false when the engine
        /// gives none.
        /// </summary>
        public bool AddVariable(SerialNumberVariableSettings serializationVariable)
        {
            try
            {
                return SerialNumberNativeMethods.AddSerializationVariable(serializationVariable) != IntPtr.Zero;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, serializationVariable);
                throw;
            }
        }

        /// <summary>
        /// The variable's current text (its engine instance built first when it has none).
        /// </summary>
        public string GetState(SerialNumberVariableSettings serializationVariable, bool ignoreControlChars)
        {
            try
            {
                if (serializationVariable == null || (!serializationVariable.IsVariableHandlerAvaiable && !AddVariable(serializationVariable)))
                {
                    return string.Empty;
                }
                IntPtr state = SerialNumberNativeMethods.GetState(serializationVariable.VariableHandler, ignoreControlChars);
                if (state == IntPtr.Zero)
                {
                    return string.Empty;
                }
                string text = Marshal.PtrToStringAuto(state);
                Marshal.FreeHGlobal(state);
                if (text == null)
                {
                    return string.Empty;
                }
                return text;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, serializationVariable, ignoreControlChars);
                throw;
            }
        }

        public string GetState(int serializationVariableId, bool ignoreControlChars)
        {
            try
            {
                return GetState(FindSerialNumberVariable(serializationVariableId), ignoreControlChars);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, serializationVariableId, ignoreControlChars);
                throw;
            }
        }

        public void MoveNextState(int serializationVariableId)
        {
            try
            {
                SerialNumberVariableSettings variable = FindSerialNumberVariable(serializationVariableId);
                if (variable != null && (variable.IsVariableHandlerAvaiable || AddVariable(variable)))
                {
                    SerialNumberNativeMethods.CreateNextState(variable.VariableHandler);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, serializationVariableId);
                throw;
            }
        }

        public void ResetState(int variableId)
        {
            try
            {
                SerialNumberVariableSettings variable = FindSerialNumberVariable(variableId);
                if (variable != null && (variable.IsVariableHandlerAvaiable || AddVariable(variable)))
                {
                    SerialNumberNativeMethods.ResetState(variable.VariableHandler);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, variableId);
                throw;
            }
        }

        /// <summary>
        /// The image of the active editor, else the first image.
        /// </summary>
        public ScanImage ScanImage
        {
            get
            {
                try
                {
                    ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                    if (imageVM == null)
                    {
                        imageVM = FirstScanImageVM();
                    }
                    return imageVM == null ? null : imageVM.ScanImage;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        private SerialNumberVariableSettings FindSerialNumberVariable(int variableId)
        {
            try
            {
                foreach (Variable item in ScanProject.VariableList)
                {
                    SerialNumberVariableSettings variable = item as SerialNumberVariableSettings;
                    if (variable != null && variable.VariableId == variableId)
                    {
                        return variable;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, variableId);
                throw;
            }
        }

        /// <summary>
        /// The editor of the project's first image (null when the project has none).
        /// </summary>
        private ScanImageVM FirstScanImageVM()
        {
            try
            {
                if (ScanImageVMCollection.Count == 0)
                {
                    return null;
                }
                return ScanImageVMCollection[0];
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        #endregion

        #region Commands of the ribbon and shortcuts

        /// <summary>
        /// An editor command (undo, delete, zoom...) goes to the active editor.
        /// </summary>
        public bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            try
            {
                return ActiveEditor != null && ActiveEditor.CanExecuteEditorCommand(command, parameter);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, command, parameter);
                throw;
            }
        }

        public void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            try
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.ExecuteEditorCommand(command, parameter);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, command, parameter);
                throw;
            }
        }

        /// <summary>
        /// The device commands of the ribbon: disconnecting gives back the selected device, and
        /// stop, abort and disarm stop the running job too; the scan commands have the scan
        /// document builder ScanDocumentBuilder write the project (mode A), the active editor's content (batch
        /// mode B) or its selected shapes (job mode C) into a scan document of the device, as marks
        /// or, for trace and align, as their outline, checking the margins when the preferences
        /// ask to warn of shapes outside the field, and start it, the project becoming the
        /// device's project until the job ends; the pause pauses the started job, or resumes it
        /// when paused, and the download stores the project's job on the device. The basic element, automation, marking process
        /// and hardware commands add their element to the project (the import menu's own command
        /// imports a drawing, as its first entry does); the script assistant starts with the port
        /// of the preferences.
        /// </summary>
        public void PerformOpenScanImageShape(OpenEditorImageTypes imageType, object parameter)
        {
            try
            {
                ScanMasterDesigner.Framework.Scanning.ScanningHelper scanningHelper = Scan2DHelper.ScanningHelper;
                switch (imageType)
                {
                    case OpenEditorImageTypes.HardwareDisconnect:
                    case OpenEditorImageTypes.HardwareStop:
                    case OpenEditorImageTypes.HardwareAbort:
                    case OpenEditorImageTypes.AbortAll:
                    case OpenEditorImageTypes.Disarm:
                        scanningHelper.ReleaseDevice(TwoDScanProjectService.ApplicationService.ScanningService.SelectedDevice);
                        IsMarkingStarted = false;
                        if (scanningDocument != null)
                        {
                            scanningDocument.StopScanning();
                        }
                        scanningDocument = null;
                        break;
                    case OpenEditorImageTypes.ScanProject:
                    case OpenEditorImageTypes.ScanActiveImage:
                    case OpenEditorImageTypes.ScanActiveLayer:
                    case OpenEditorImageTypes.ScanSelectedShapes:
                    case OpenEditorImageTypes.TraceAlignActiveImage:
                    case OpenEditorImageTypes.TraceAlignProject:
                        ScanMasterDesigner.Framework.ApplicationPreference preference = TwoDScanProjectService.ApplicationService.ApplicationPreference;
                        MarkingModeKey markingMode = imageType == OpenEditorImageTypes.ScanSelectedShapes ? MarkingModeKey.C : imageType == OpenEditorImageTypes.ScanProject || imageType == OpenEditorImageTypes.TraceAlignProject ? MarkingModeKey.A : MarkingModeKey.B;
                        ScanDocumentKind documentType = imageType == OpenEditorImageTypes.TraceAlignActiveImage || imageType == OpenEditorImageTypes.TraceAlignProject ? ScanDocumentKind.B : ScanDocumentKind.A;
                        UpdateScriptChunks();
                        WelveVex.ScanDevice.ScanDocument scanDocument = new ScanDocumentBuilder(TwoDScanProjectService, ScanProject, ActiveEditor as IMarkableEditor, scanningHelper, this).BuildScanDocument(markingMode, documentType, !preference.WarnWhenShapesOutsideMarkingField, preference.KeepScanShapesWithLsjFile);
                        if (scanDocument != null)
                        {
                            scanDocument.ScriptMessageReceived += OnScriptMessageReceived;
                            scanDocument.DocumentScanningStatusChanged += OnDocumentScanningStatusChanged;
                            IsMarkingStarted = scanningHelper.StartScanningScanDocument(scanDocument);
                            scanningDocument = IsMarkingStarted ? scanDocument : null;
                            scanningHelper.SetScanDeviceProject(IsMarkingStarted ? this : null);
                        }
                        break;
                    case OpenEditorImageTypes.HardwarePause:
                        if (scanningDocument != null)
                        {
                            if (scanningHelper.ScanningStatus == WelveVex.ScanDevice.DocumentScanningStatus.Paused)
                            {
                                scanningDocument.ResumeScanning();
                            }
                            else
                            {
                                scanningDocument.PauseScanning();
                            }
                        }
                        break;
                    case OpenEditorImageTypes.DownloadJob:
                        DownloadJob(scanningHelper);
                        break;
                    case OpenEditorImageTypes.TwoDImage:
                        AddNewImage();
                        break;
                    case OpenEditorImageTypes.Model3D:
                        AddNewModel();
                        break;
                    case OpenEditorImageTypes.Script:
                        AddNewScript();
                        break;
                    case OpenEditorImageTypes.Import2DImage:
                        ImportImage();
                        break;
                    case OpenEditorImageTypes.Import3DModel:
                        ImportModel();
                        break;
                    case OpenEditorImageTypes.ImportScript:
                        ImportScript();
                        break;
                    case OpenEditorImageTypes.Tiling:
                        AddAutomationObject(ScanMaster.Data.Automation.AutomationObjectType.Tiling);
                        break;
                    case OpenEditorImageTypes.TrayMarking:
                        AddAutomationObject(ScanMaster.Data.Automation.AutomationObjectType.TrayMarking);
                        break;
                    case OpenEditorImageTypes.DatabaseConnectivity:
                        AddAutomationObject(ScanMaster.Data.Automation.AutomationObjectType.DatabaseConnectivity);
                        break;
                    case OpenEditorImageTypes.DllAutomation:
                        AddAutomationObject(ScanMaster.Data.Automation.AutomationObjectType.DllManipulation);
                        break;
                    case OpenEditorImageTypes.Import:
                        ImportImage();
                        break;
                    case OpenEditorImageTypes.ScriptAssistant:
                        TwoDScanProjectService.ApplicationService.StartScriptAssistant();
                        break;
                    case OpenEditorImageTypes.Engraving:
                        AddEngravingProcess();
                        break;
                    case OpenEditorImageTypes.SurfaceMarking:
                        AddSurfaceMarkingProcess();
                        break;
                    case OpenEditorImageTypes.Hardware:
                        AddHardwareProfile();
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, imageType, parameter);
                throw;
            }
        }

        /// <summary>
        /// Whether the command can run: an engraving or a surface marking process marks a 3D
        /// model, so it needs one; the pause needs the job this project started, the download a
        /// connected device; the other elements can always be added.
        /// </summary>
        public bool IsOpenScanImageShapeSelected(OpenEditorImageTypes imageType, object parameter)
        {
            try
            {
                switch (imageType)
                {
                    case OpenEditorImageTypes.Engraving:
                    case OpenEditorImageTypes.SurfaceMarking:
                        return Model3DVMCollection.Count > 0;
                    case OpenEditorImageTypes.HardwarePause:
                        return scanningDocument != null && IsMarkingStarted;
                    case OpenEditorImageTypes.DownloadJob:
                        ScanningDevice device = TwoDScanProjectService.ApplicationService.ScanningService.SelectedDevice;
                        return device != null && device.ConnectionStatus == WelveVex.ScanDevice.ConnectionStatus.Connected;
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, imageType, parameter);
                throw;
            }
        }

        /// <summary>
        /// The upload dialog names the job and where the device keeps it; the project is built
        /// into a scan document of the selected device (mode A) and stored there under that name.
        /// A failed store is reported; the device is released afterwards.
        /// </summary>
        private void DownloadJob(ScanMasterDesigner.Framework.Scanning.ScanningHelper scanningHelper)
        {
            try
            {
                ScanMasterDesigner.Framework.ApplicationPreference preference = TwoDScanProjectService.ApplicationService.ApplicationPreference;
                using (UploadJobDialog dialog = new UploadJobDialog(ProjectName, false, TwoDScanProjectService.ApplicationService.ScanningService.DeviceClasses))
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            UpdateScriptChunks();
                            WelveVex.ScanDevice.ScanDocument scanDocument = new ScanDocumentBuilder(TwoDScanProjectService, ScanProject, ActiveEditor as IMarkableEditor, scanningHelper, this).BuildScanDocument(MarkingModeKey.A, ScanDocumentKind.A, !preference.WarnWhenShapesOutsideMarkingField, preference.KeepScanShapesWithLsjFile);
                            if (scanDocument != null)
                            {
                                scanDocument.StoreScanDocument(new WelveVex.ScanDevice.Base.StoredScanDocumentEntry(dialog.UploadingFile, dialog.DestinationStorageLocation));
                            }
                        }
                        catch (WelveVex.ScanDevice.StoredScanDocumentOperationFailedException ex)
                        {
                            MessageBoxUtil.ShowError(MJJ.ErrorMsg_ScanProjectEditor_JobFileUploadingFailed, ex.Message);
                        }
                        finally
                        {
                            scanningHelper.ReleaseDevice();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, scanningHelper);
                throw;
            }
        }

        /// <summary>
        /// A canvas operation (move, rotate, zoom...) starts on the active editor's canvas.
        /// </summary>
        public void PerformCanvasOperation(CanvasOperation canvasOperation)
        {
            try
            {
                if (ActiveEditor != null && ActiveEditor.Canvas != null)
                {
                    ActiveEditor.Canvas.StartOperation(canvasOperation);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, canvasOperation);
                throw;
            }
        }

        public bool IsCanvasOperationSelected(CanvasOperation canvasOperation)
        {
            try
            {
                return ActiveEditor != null && ActiveEditor.Canvas != null;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, canvasOperation);
                throw;
            }
        }

        /// <summary>
        /// The insertion of a new shape starts on the active editor's canvas.
        /// </summary>
        public void PerformInsertingAction(InsertingAction insertingAction)
        {
            try
            {
                if (ActiveEditor != null && ActiveEditor.Canvas != null)
                {
                    ActiveEditor.Canvas.StartInsertingNewShape(insertingAction);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, insertingAction);
                throw;
            }
        }

        public bool IsInsertingActionSelected()
        {
            try
            {
                return ActiveEditor != null && ActiveEditor.Canvas != null;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Reads a drawing file into a new image of the project.
        /// </summary>
        public void ImportNewDrawingData(string fileName)
        {
            try
            {
                if (Path.GetExtension(fileName).ToLower(System.Globalization.CultureInfo.CurrentCulture) == ".mkh")
                {
                    ((IScanProjectContext)this).AddImageDocument(new ImportHelper().ReadDrawing(fileName), Path.GetFileNameWithoutExtension(fileName));
                    return;
                }
                using (FileReaderHelper reader = new FileReaderHelper(fileName, true, false, false))
                {
                    // The image's defaults, which a drawing file's own image laser properties replace.
                    LaserProperties laserProperties = LaserPropertyUtil.GetLaserProperties(LaserSettings, ScanProject.ProjectSettings.DefaultUnit);
                    ShapeDocument document = reader.ReadFile(ref laserProperties);
                    if (document != null)
                    {
                        ((IScanProjectContext)this).AddImageDocument(document, Path.GetFileNameWithoutExtension(fileName));
                        ScanProject.ScanImageList[ScanProject.ScanImageList.Count - 1].LaserProperties.Copy(laserProperties);
                        UpdateLaserPropertiesOnUI();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, fileName);
                throw;
            }
        }

        /// <summary>
        /// A sensor control file holds a drawing like the drawing files.
        /// </summary>
        public void ImportSensorControlFile(string fileName)
        {
            try
            {
                ImportNewDrawingData(fileName);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, fileName);
                throw;
            }
        }

        #endregion

        #region Saving

        public ProjectSaveHelper Scan2DProjectFileManager
        {
            get
            {
                try
                {
                    return scan2DProjectFileManager;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The scanning helper of the project and its device independent scanning data.
        /// </summary>
        public Scan2DHelper Scan2DHelper
        {
            get
            {
                try
                {
                    if (scan2DHelper == null)
                    {
                        scan2DHelper = new Scan2DHelper(this);
                    }
                    return scan2DHelper;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Ends the editors' running actions, so the shapes they are drawing are in the project, and
        /// the scripts take what their editors hold.
        /// </summary>
        public void BeforeSave()
        {
            try
            {
                foreach (ScanImageVM imageVM in ScanImageVMCollection)
                {
                    imageVM.TerminateCurrentActions();
                }
                UpdateScriptChunks();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The script editors write what was typed into the project's scripts, which saving and
        /// marking read.
        /// </summary>
        private void UpdateScriptChunks()
        {
            try
            {
                if (ScriptEditorVMCollection != null)
                {
                    foreach (ScriptEditorVM editor in ScriptEditorVMCollection)
                    {
                        editor.UpdateScriptChunk();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void AfterSave()
        {
            try
            {
                ProjectEditorDirty = false;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        #endregion

        #region IScanProjectContext / ISessionContext

        /// <summary>
        /// The largest coordinate the active image's canvas takes.
        /// </summary>
        public float CanvasMaximumValue
        {
            get
            {
                try
                {
                    ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                    if (imageVM == null)
                    {
                        imageVM = FirstScanImageVM();
                    }
                    return imageVM == null ? 0f : imageVM.CanvasHelper.CanvasMaximumLimit;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Collection<ScanScriptFunction> UserScriptFunctions
        {
            get
            {
                try
                {
                    return userScriptFunctions;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The names of the project's serial number variables and laser variables.
        /// </summary>
        public ICollection<string> VariableNames
        {
            get
            {
                try
                {
                    List<string> names = new List<string>();
                    foreach (Variable variable in ScanProject.VariableList)
                    {
                        names.Add(variable.VariableName);
                    }
                    names.AddRange(ScanProject.LaserVariables.Keys);
                    return names;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Collection<ProjectVariable> ProjectVariableList
        {
            get
            {
                try
                {
                    return projectVariableList;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public CorrectionContext Correction
        {
            get
            {
                try
                {
                    return correction;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public ThreeDCoreMain ThreeDCoreProject
        {
            get
            {
                try
                {
                    return threeDCoreProject;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Unit CurrentDocumentUnits
        {
            get
            {
                try
                {
                    return ScanProject.ProjectSettings.DefaultUnit;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The project's serial number services: the project editor itself (each image's canvas
        /// helper hands on this one).
        /// </summary>
        public ISerialNumberServices SerialNumberServices
        {
            get
            {
                try
                {
                    return this;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public void RefreshDesign()
        {
            try
            {
                foreach (ScanImageVM imageVM in ScanImageVMCollection)
                {
                    imageVM.RefreshCanvas();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void RequestSnapping(SnappingInfo snappingInfo)
        {
            try
            {
                TwoDScanProjectService.ProjectTypePreference.SnappingInfo = snappingInfo;
                foreach (ScanImageVM imageVM in ScanImageVMCollection)
                {
                    imageVM.CanvasHelper.ApplySnappingInfo();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, snappingInfo);
                throw;
            }
        }

        /// <summary>
        /// The serial number variable of the name counts on from the value.
        /// </summary>
        public void SetSequence(string name, int value)
        {
            try
            {
                ScanMaster.Data.SerialNumber.SerialNumberVariableSettings variable = null;
                foreach (ScanMaster.Data.SerialNumber.Variable item in ScanProject.VariableList)
                {
                    ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serialNumberVariable = item as ScanMaster.Data.SerialNumber.SerialNumberVariableSettings;
                    if (serialNumberVariable != null && serialNumberVariable.VariableName == name)
                    {
                        variable = serialNumberVariable;
                        break;
                    }
                }
                if (variable != null)
                {
                    foreach (ScanMaster.Data.SerialNumber.SerialItemData item in variable.SerializationItemList)
                    {
                        ScanMaster.Data.SerialNumber.NumberSerialItemData number = item as ScanMaster.Data.SerialNumber.NumberSerialItemData;
                        if (number != null)
                        {
                            number.CurrentNumber = value;
                        }
                    }
                    UpdateSerializationVariableStates();
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, name, value);
                throw;
            }
        }

        /// <summary>
        /// Reads the laser properties of a preference file (their XML) into the given ones.
        /// </summary>
        public void ApplyPreference(Unit inputUnit, LaserProperties laserProperties, string preferenceFilePath)
        {
            try
            {
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(preferenceFilePath))
                {
                    laserProperties.XmlDeserialize(reader);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, inputUnit, laserProperties, preferenceFilePath);
                throw;
            }
        }

        /// <summary>
        /// Reads a drawing file into the active image; false when it could not be read.
        /// </summary>
        public bool TryLoadFile(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }
                ImportNewDrawingData(path);
                return true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, path);
                throw;
            }
        }

        public void Reset()
        {
            try
            {
                ActiveEditor = FirstScanImageVM();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Opens a document as a new image of the project.
        /// </summary>
        public void Initialize(ShapeDocument designerRenderer, string di, IEnumerable<DeviceLicenseKey> values)
        {
            try
            {
                ((IScanProjectContext)this).AddImageDocument(designerRenderer, di, new List<DeviceLicenseKey>(values).ToArray());
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, designerRenderer, di, values);
                throw;
            }
        }

        public void ShowWindow(WindowTag windowTag)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, windowTag);
                throw;
            }
        }

        public void OnBeforeStop()
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Hands an image change of the composite image to the project.
        /// </summary>
        void IScanProjectContext.ApplyImageChange(ImageExtensionParams request)
        {
            try
            {
                if (request.ImageIndex >= 0 && request.ImageIndex < ScanImageVMCollection.Count)
                {
                    ScanImageVMCollection[request.ImageIndex].Canvas_CommandCreated(request);
                    ProjectEditorDirty = true;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, request);
                throw;
            }
        }

        /// <summary>
        /// Opens a document in the project under the given name for the given devices.
        /// </summary>
        void IScanProjectContext.AddImageDocument(ShapeDocument document, string name, params DeviceLicenseKey[] licenseKeys)
        {
            try
            {
                ScanImage image = new ScanImage(ScanProject.ProjectSettings);
                image.ShapeDocument = document;
                image.DocumentName = name;
                image.LaserProperties = LaserPropertyUtil.GetLaserProperties(LaserSettings, ScanProject.ProjectSettings.DefaultUnit);
                foreach (DeviceLicenseKey key in licenseKeys)
                {
                    image.RequiredDeviceLicenseKeys.Add(key);
                }
                ScanProject.ScanImageList.Add(image);
                // A project being read gets the editors of all its images once it is loaded.
                if (editorsInitialized)
                {
                    ActiveEditor = ScanImageVMCollection[ScanImageVMCollection.Count - 1];
                }
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, document, name, licenseKeys);
                throw;
            }
        }

        /// <summary>
        /// The project tree and the active editor are refreshed.
        /// </summary>
        void IScanProjectContext.RefreshDesign()
        {
            try
            {
                RefreshDesign();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// An image's canvas started an edit (its undo token) or committed an image change: the
        /// project holds changes not yet saved.
        /// </summary>
        void IScanProjectContext.MarkProjectDirty()
        {
            try
            {
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void UpdateLaserPropertiesOnUI()
        {
            try
            {
                ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                if (imageVM != null)
                {
                    imageVM.LaserPropertiesVM.SelectShapes(imageVM.Canvas.SelectedShapes);
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        #endregion

        #region IProjectEditor

        public void Selecting()
        {
            try
            {
                if (TwoDScanProjectService != null)
                {
                    TwoDScanProjectService.Workspace2DVM.ActiveScanProjectVM = this;
                    TwoDScanProjectService.Activate();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void Selected()
        {
            try
            {
                OnProjectActivated();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public void Deselecting()
        {
            try
            {
                if (TwoDScanProjectService != null)
                {
                    TwoDScanProjectService.Deactivate();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public bool RequestClose(bool isSelfClosed)
        {
            try
            {
                ProjectClosingOption option = ProjectClosingOption.UnSpecified;
                return RequestClose(isSelfClosed, ref option);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, isSelfClosed);
                throw;
            }
        }

        /// <summary>
        /// A dirty project asks whether to save through the save confirmation (SaveConfirmVM); its answer
        /// is handed back to the caller for the next projects when it is to apply to all. A
        /// cancelled answer keeps the project open.
        /// </summary>
        public bool RequestClose(bool isSelfClosed, ref ProjectClosingOption dirtyProjectSavingOption)
        {
            ProjectClosingOption option = dirtyProjectSavingOption;
            try
            {
                if (ProjectEditorDirty)
                {
                    if (option == ProjectClosingOption.UnSpecified)
                    {
                        SaveConfirmVM saveConfirm = new SaveConfirmVM(ProjectName);
                        System.Windows.Forms.DialogResult answer = saveConfirm.ShowDialog();
                        option = answer == System.Windows.Forms.DialogResult.Yes ? ProjectClosingOption.SaveBeforeClosing : answer == System.Windows.Forms.DialogResult.No ? ProjectClosingOption.CloseWithOutSaving : ProjectClosingOption.Cancel;
                        if (saveConfirm.IsApplyDecisionToAll)
                        {
                            dirtyProjectSavingOption = option;
                        }
                    }
                    if (option == ProjectClosingOption.Cancel)
                    {
                        return false;
                    }
                    if (option == ProjectClosingOption.SaveBeforeClosing && !Scan2DProjectFileManager.SaveProject())
                    {
                        return false;
                    }
                }
                foreach (EditorVMBase editor in AllEditors())
                {
                    editor.CloseEditor();
                }
                Scan2DProjectFileManager.RemoveAutoSaveFile();
                ProjectTypeManager.ApplicationService.ProjectEditorManager.RemoveProjectEditor(this);
                if (TwoDScanProjectService != null && TwoDScanProjectService.Workspace2DVM.ActiveScanProjectVM == this)
                {
                    TwoDScanProjectService.Workspace2DVM.ActiveScanProjectVM = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, isSelfClosed, dirtyProjectSavingOption, option);
                throw;
            }
        }

        public void RequestAutoSave()
        {
            try
            {
                Scan2DProjectFileManager.CheckAndAutoSaveScanProject();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Writes the project into the folder without asking anything.
        /// </summary>
        public void SaveProjectOnCrashing(string savingFolder)
        {
            try
            {
                Scan2DProjectFileManager.SaveAs(savingFolder);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, savingFolder);
                throw;
            }
        }

        public System.Windows.Forms.ToolStripItem[] GetTabContextMenuItems()
        {
            try
            {
                return new System.Windows.Forms.ToolStripItem[0];
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The application menu's open, save, save as, export and close commands act on this
        /// project (open asks for a project file to open beside it; save as forgets the file, so
        /// the writer asks for one, and keeps it when none is chosen; export is the active
        /// image's, or saves the active script to a file); shortcut keys run the type manager's command of the same name on this project.
        /// </summary>
        public void DispatchShortcutKeyCommand(string command)
        {
            try
            {
                switch (command)
                {
                    case "OpenCommand":
                        TwoDScanProjectService.ApplicationService.ProjectEditorManager.OpenFile();
                        break;
                    case "SaveCommand":
                        Scan2DProjectFileManager.SaveProjectWithPermission();
                        break;
                    case "SaveAsCommand":
                        string savedFileName = Scan2DProjectFileManager.LastSavedFileName;
                        Scan2DProjectFileManager.LastSavedFileName = null;
                        if (!Scan2DProjectFileManager.SaveProjectWithPermission())
                        {
                            Scan2DProjectFileManager.LastSavedFileName = savedFileName;
                        }
                        break;
                    case "ExportCommand":
                        ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                        ScriptEditorVM scriptVM = ActiveEditor as ScriptEditorVM;
                        if (imageVM != null)
                        {
                            imageVM.ExportCommand.Execute(null);
                        }
                        else if (scriptVM != null && scriptVM.ExportCommand.CanExecute(null))
                        {
                            scriptVM.ExportCommand.Execute(null);
                        }
                        break;
                    case "CloseCommand":
                        RequestClose(true);
                        break;
                    default:
                        TwoDScanProjectService.OpenScanImageShape(command);
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, command);
                throw;
            }
        }

        public bool CanExecuteCommand(string command)
        {
            try
            {
                switch (command)
                {
                    case "SaveCommand":
                    case "SaveAsCommand":
                        return ScanMasterDesigner.License.FeatureManager.Allows(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.SaveScanProject) && ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.SaveProject);
                    case "ExportCommand":
                        ScanImageVM imageVM = ActiveEditor as ScanImageVM;
                        ScriptEditorVM scriptVM = ActiveEditor as ScriptEditorVM;
                        return imageVM != null ? imageVM.CanExecuteExport : scriptVM != null && scriptVM.CanExecuteExport;
                    case "OpenCommand":
                    case "CloseCommand":
                        return true;
                    default:
                        return TwoDScanProjectService.IsShortcutCommandActive(command);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, command);
                throw;
            }
        }

        public ObservableCollection<RibbonTabData> RibbonTabDataCollection
        {
            get
            {
                try
                {
                    return TwoDScanProjectService.Ribbon2DManager.RibbonTabDataCollection;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
        {
            get
            {
                try
                {
                    return TwoDScanProjectService.Ribbon2DManager.ContextualRibbonTabGroupDataCollection;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The 2D workspace shows the active project.
        /// </summary>
        public System.Windows.FrameworkElement View
        {
            get
            {
                try
                {
                    return TwoDScanProjectService.Workspace2DVM.View;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The script whose scan chunk is named (a marked script's chunk takes the script's name)
        /// becomes the active editor, with the error's line marked; a chunk of no script of the
        /// project does nothing.
        /// </summary>
        public void NavigateToScriptError(string chunkName, int lineNumber)
        {
            try
            {
                foreach (ScriptEditorVM scriptEditor in ScriptEditorVMCollection)
                {
                    if (scriptEditor.Name == chunkName)
                    {
                        ActiveEditor = scriptEditor;
                        HighlightScriptError(chunkName, lineNumber);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, chunkName, lineNumber);
                throw;
            }
        }

        /// <summary>
        /// The named script's editor marks the line as an error and brings it into view.
        /// </summary>
        public void HighlightScriptError(string scriptName, int lineNumber)
        {
            try
            {
                foreach (ScriptEditorVM scriptEditor in ScriptEditorVMCollection)
                {
                    if (scriptEditor.Name == scriptName)
                    {
                        scriptEditor.AddBookmark(lineNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, scriptName, lineNumber);
                throw;
            }
        }

        public IList<ProjectContextMenuItem> ContextMenuItems
        {
            get
            {
                try
                {
                    return contextMenuItems;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand CloseProjectCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(() => RequestClose(true));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public string SelectedDeviceUniqueName { get; set; }

        #endregion

        /// <summary>
        /// The project tree's folder of the project's automation object editors.
        /// </summary>
        public AutomationObjectEditorGroupVM AutomationObjectEditorGroupVM { get; private set; }
    }

    /// <summary>
    /// The project's laser settings, units and variable names, as the laser property pages of
    /// its images edit them.
    /// </summary>
    internal partial class TwoDScanProjectEditorVM : ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.ILaserPropertyEditingHelperService
    {
        /// <summary>
        /// An automation object's script: the user script of that tag name takes it, or a new one
        /// is added under the tag.
        /// </summary>
        public void AddAutomationScript(string script, string tagName)
        {
            try
            {
                ScanMaster.Data.Script.ScriptChunk chunk = null;
                foreach (ScanMaster.Data.Script.ScriptChunk item in ScanProject.UserScripts)
                {
                    if (item.Name == tagName)
                    {
                        chunk = item;
                        break;
                    }
                }
                if (chunk != null)
                {
                    chunk.Script = script;
                }
                else
                {
                    ScanProject.UserScripts.Add(new ScanMaster.Data.Script.ScriptChunk(tagName, script));
                }
                ProjectEditorDirty = true;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, script, tagName);
                throw;
            }
        }
    }
}
